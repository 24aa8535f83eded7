// Written from its callers: the permissioning SOAP proxy's class (the generated proxy file is lost).
// GalsatoPermissionsExtended uses only its Url, Proxy and EnableDecompression; the data itself
// comes through the middleware function GALSATO_USERSTAMM_BY_GALSATO_ID.
namespace MarketManager.Data.MasterData
{
    using System.Web.Services;
    using System.Web.Services.Protocols;

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.6.1586.0")]
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "galsatoPermissionsSoap", Namespace = "http://www.galsato.com/")]
    public partial class galsatoPermissions : SoapHttpClientProtocol
    {
    }
}
