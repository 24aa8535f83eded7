/*
 * Names the index, market and certificate lists a top instruments request can ask for; Unknown
 * comes first, so it has the value 0 and is the enum's default.
 */
namespace MarketManager.Data.Web.XmlInterface {
    
    /// <summary>
    /// Kind of a top instruments request.
    /// </summary>
    public enum TopInstrumentsType {
        Unknown,
        FTSE100,
        FTSE250,
        DOW_JONES,
        SPI,
        FOREXXXTRA,
        COMMODITIES,
        GOLD,
        CertificateBonus,
        CertificateDiscount,
        CertificateDeepDiscount,
        CertificateReverseConvertible,
        CertificateIndex,
        CertificateTurbo,
        CertificateMiniFuture
    }
}
