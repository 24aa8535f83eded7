namespace MarketManager.Data.ReutersDataService
{
    using System.CodeDom.Compiler;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [GeneratedCode("System.Web.Services", "4.6.1586.0")]
    public delegate void GenericRequestCompletedEventHandler(object sender,
        GenericRequestCompletedEventArgs e);
}
