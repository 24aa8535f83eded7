// Stand-in for the product's web server's document downloads (research PDFs and the like): the
// files of the data folder's files/ subfolder, by name.
using System;
using System.IO;
using System.Text;

namespace MarketServer.Http
{
    /// <summary>
    /// Answers GET /files/NAME with the bytes of data/files/NAME, or 404.
    /// </summary>
    public class FileService
    {
        private readonly DataFolder data;

        public FileService(DataFolder data)
        {
            this.data = data;
        }

        public Reply Answer(string path)
        {
            string name = Uri.UnescapeDataString(path.Substring("/files/".Length));
            string file = Path.Combine(data.Folder, "files", Path.GetFileName(name));
            if (!File.Exists(file))
            {
                return new Reply(404, "text/plain", Encoding.UTF8.GetBytes("No file " + name));
            }
            string type = Path.GetExtension(file).Equals(".pdf", StringComparison.OrdinalIgnoreCase) ? "application/pdf" : "application/octet-stream";
            return new Reply(200, type, File.ReadAllBytes(file));
        }
    }
}
