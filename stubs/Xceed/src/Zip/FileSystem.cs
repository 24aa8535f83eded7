// Stand-in for Xceed FileSystem (DiskFile, DiskFolder): plain paths on disk, written from the calls
// that 022's MainForm makes to save and load .wss workspaces.
using System.IO;

namespace Xceed.FileSystem
{
    /// <summary>A file on disk, named by its path.</summary>
    public class DiskFile
    {
        public DiskFile(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }

        public string Name
        {
            get { return Path.GetFileName(FullName); }
        }

        /// <summary>Copies this file into the archive under its own name.</summary>
        public void CopyTo(Xceed.Zip.ZipArchive archive, bool overwrite)
        {
            archive.Add(Name, File.ReadAllBytes(FullName), overwrite);
        }
    }

    /// <summary>A folder on disk, named by its path.</summary>
    public class DiskFolder
    {
        public DiskFolder(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }
    }
}
