using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;


namespace MarketManager.Data.Web.XmlInterface {

/// <summary>
/// Request class for GIS Certificates
/// </summary>
public class GisCertificateBelrelorParameters : SearchMetadataParameters<GIS_BELRELORCertificates> {

    /// <summary>
    /// Constructor for GIS Certificates request class
    /// </summary>
    /// <param name="id">Request ID</param>
    public GisCertificateBelrelorParameters(string id)
        : base(id) {}
    }
}
