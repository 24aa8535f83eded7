namespace MarketManager.Ui
{
    // Schnittstelle für Controls, die beim Drucken langsam sind. Zur Laufzeit wird das Drucken in eine Metadatei vorgenommen.
    public interface IMetaFilePrintControl
    {
        /// <summary>
        /// True while painting into a metafile for printing.
        /// </summary>
        bool IsMetaFilePaint { get; set; }
    }
}
