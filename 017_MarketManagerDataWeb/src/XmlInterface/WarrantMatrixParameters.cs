using System;
using System.Collections.Generic;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
    public class WarrantMatrixParameters : InstrumentRequestParameters<WNT_Matrix>
    {
        /// <summary>
        /// Art der Warrants: Call, Put oder beides
        /// </summary>
        public enum WarrantType
        {
            Any,
            Call,
            Put
        };

        private WarrantType warrantType;
        private DateTime? expirationDate;

        #region Konstruktoren
        /// <summary>
        /// gibt alle WNT Warrants zurück, die den Parametern entsprechen 
        /// </summary>
        /// <param name="id">das eindeutige identifizierende Merkmal</param>
        /// <param name="instrument">WKN des gewünschten Instruments</param>
        /// <param name="warrantType"> Filter nach Warrant Typen </param>
        /// <param name="expirationDate">Darüber hinaus kann die WarrantMatrix nach einem Verfalltag gefiltert werden. Zurückgeliefert werden dann nur Warrants, deren Verfalltag über dem angegebenen Verfalltag liegt. </param>
        public WarrantMatrixParameters(string id, string instrument, WarrantType warrantType, DateTime? expirationDate)
            : base(id, instrument, "WNT_Matrix", null)
        {
            this.warrantType = warrantType;
            this.expirationDate = expirationDate;
        }

        /// <summary>
        /// gibt alle WNT Warrants zurück, 
        /// </summary>
        /// <param name="id">das eindeutige identifizierende Merkmal</param>
        /// <param name="instrument">WKN des gewünschten Instruments</param>
        public WarrantMatrixParameters(string id, string instrument)
            : this(id, instrument, WarrantType.Any, null)
        { }
        #endregion

        #region Implementierung Basisklasse

        /// <summary>
        /// fügt die Parameter, die für die WarrantMatrix benötigt werden, ein 
        /// </summary>
        /// <param name="parameters">Parameterliste, die in den Request aufgenommen wird</param>
        protected override void OnAddParameters(
            List<RequestedBlockTypeParameter> parameters)
        {
            // The filter is built as an expression string. The warrant type uses its first letter,
            // "C" or "P", and a second condition is joined with "&&". For example Call with an
            // expiration date gives "warrantType==C&&expirationDate>=..." in the base date format.
            // With no filter, the query parameter is left out.
            string query = string.Empty;

            if (warrantType != WarrantType.Any)
            {
                query = "warrantType==" + warrantType.ToString()[0];
            }
            if (expirationDate != null)
            {
                if (!string.IsNullOrEmpty(query))
                {
                    query += "&&";
                }
                query += "expirationDate>=" + expirationDate.Value.ToString(RequestParametersBase.dateTimeFormatString);
            }
            if (!string.IsNullOrEmpty(query))
            {
                parameters.Add(new RequestedBlockTypeParameter("query", query));
            }

            // Zusätzliche Parameter, die für WNT Warrants gefüllt sein müssen 
            parameters.Add(new RequestedBlockTypeParameter("eurexOnly", "false"));
            // Paging is disabled, so the whole matrix comes back in one response.
            parameters.Add(new RequestedBlockTypeParameter("disablePaging", "true"));
            base.OnAddParameters(parameters);
        }
        #endregion
    }
}
