/*
 * Response whose Result holds a MetaData object; the XmlElement attribute fixes that declared type
 * for XML serialization.
 */
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;
using System.Xml.Serialization;
using Galsato.Middleware.Common.DataModel.Navigator;

namespace Galsato.Middleware.DataModel.Navigator
{
    public class CreateUserNodeIfNotExistsResponse : Response
    {
        [XmlElement(typeof(MetaData))]
        public MetaData Result { get; set; }
    }
}
