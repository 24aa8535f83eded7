/*
 * Builds a certificate-emission search request of a given type and lazily exposes the instrument
 * of each returned element as an array.
 */
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MarketManager.Data.Web.XmlInterface
{
    public class GisCertificateEmissionParameters : SearchParameters<GIS_IpoInstruments>
    {
        public enum GisCertificateEmissionType { Dz };

        public GisCertificateEmissionParameters(string id, GisCertificateEmissionType type, int offset, int count, string sortBy, bool ascending)
            : base(id, null, offset, count, sortBy, ascending, false)
        {
            // The enum name is lowercased into the "type" parameter, so Dz is sent as "dz".
            this.AdditionalParameters.Add(new RequestedBlockTypeParameter("type", type.ToString().ToLower()));

        }

        private string[] instruments = null;

        public string[] Instruments
        {
            get
            {
                // The array is cached once built; while Result is null it stays null, and the next
                // call tries again.
                if (instruments == null)
                {
                var res = Result;
                if (res != null)
                {
                    List<string> sinstrs =new List<string>();
                    // The foreach casts each element to IFinderElement, so an element of any other
                    // type throws here.
                    foreach (IFinderElement o in res.Elements)
                    {
                        sinstrs.Add(o.Instrument);
                    }
                    instruments = sinstrs.ToArray();
                }
                }
                return instruments;
            }            
        }
    }
}
