// Stand-in for Xceed Zip's ZipArchive: a zip file on disk whose work is handed on to
// System.IO.Compression. Written from the calls 022's MainForm makes to save and load .wss workspaces.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Xceed.FileSystem;

namespace Xceed.Zip
{
    public class ZipArchive
    {
        private readonly DiskFile zipFile;
        private readonly List<KeyValuePair<string, byte[]>> pending = new List<KeyValuePair<string, byte[]>>();
        private int updateLevel;

        public ZipArchive(DiskFile zipFile)
        {
            this.zipFile = zipFile;
        }

        /// <summary>Batches the following changes until EndUpdate writes them.</summary>
        public void BeginUpdate()
        {
            updateLevel++;
        }

        public void EndUpdate()
        {
            if (updateLevel > 0 && --updateLevel == 0)
            {
                Flush();
            }
        }

        internal void Add(string entryName, byte[] content, bool overwrite)
        {
            if (!overwrite && Exists(entryName))
            {
                throw new IOException("The archive already holds " + entryName);
            }
            pending.Add(new KeyValuePair<string, byte[]>(entryName, content));
            if (updateLevel == 0)
            {
                Flush();
            }
        }

        private bool Exists(string entryName)
        {
            if (!File.Exists(zipFile.FullName))
            {
                return false;
            }
            using (var zip = System.IO.Compression.ZipFile.OpenRead(zipFile.FullName))
            {
                return zip.GetEntry(entryName) != null;
            }
        }

        private void Flush()
        {
            if (pending.Count == 0)
            {
                return;
            }
            string directory = Path.GetDirectoryName(Path.GetFullPath(zipFile.FullName));
            Directory.CreateDirectory(directory);
            using (var stream = new FileStream(zipFile.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            using (var zip = new System.IO.Compression.ZipArchive(stream, ZipArchiveMode.Update))
            {
                foreach (var item in pending)
                {
                    var old = zip.GetEntry(item.Key);
                    if (old != null)
                    {
                        old.Delete();
                    }
                    using (var entry = zip.CreateEntry(item.Key).Open())
                    {
                        entry.Write(item.Value, 0, item.Value.Length);
                    }
                }
            }
            pending.Clear();
        }

        /// <summary>Extracts the archive's files into the folder.</summary>
        public void CopyFilesTo(DiskFolder destination, bool recursive, bool overwrite)
        {
            Directory.CreateDirectory(destination.FullName);
            using (var zip = System.IO.Compression.ZipFile.OpenRead(zipFile.FullName))
            {
                foreach (var entry in zip.Entries)
                {
                    if (!recursive && entry.FullName.IndexOfAny(new[] { '/', '\\' }) >= 0)
                    {
                        continue;
                    }
                    string target = Path.Combine(destination.FullName, entry.FullName);
                    if (entry.Name.Length == 0)
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, overwrite);
                }
            }
        }
    }
}
