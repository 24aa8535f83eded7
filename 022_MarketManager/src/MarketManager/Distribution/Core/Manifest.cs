using System;
using System.Data;

using MarketManager.Data.Xml.Schemes;

namespace MarketManager.Distribution.Core
{
    /// <summary>
    /// Typed DataSet of the installation's manifest (Manifest/Manifest.xml): the ManifestInfo row
    /// with the installed version and when it was made, which the splash screen shows.
    /// </summary>
    public class Manifest : SchemeDataSet
    {
        public Manifest()
            : base("Manifest")
        {
            Add(ManifestInfo);
        }

        public ManifestInfoDataTable ManifestInfo { get; } = new ManifestInfoDataTable();

        public class ManifestInfoDataTable : SchemeTable<ManifestInfoRow>
        {
            public ManifestInfoDataTable()
                : base("ManifestInfo", "Version")
            {
                Column("Changed", typeof(DateTime));
            }
        }

        public class ManifestInfoRow : SchemeRow
        {
            internal ManifestInfoRow(DataRowBuilder builder) : base(builder) { }

            public string Version { get { return Get<string>("Version"); } }
            public DateTime Changed { get { return Get<DateTime>("Changed"); } }
        }
    }
}
