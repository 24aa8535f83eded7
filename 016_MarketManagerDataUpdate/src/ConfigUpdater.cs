/*
 * Brings a local configuration directory in line with a remote update service. On construction it
 * reads an XML settings file from the databases directory. That file supplies a relative service
 * URL, which is resolved against the application's base URL, and a mandator; without a mandator,
 * updating stays switched off. UpdateFiles hashes every file under the base path and sub path,
 * sends that list gzip-compressed and base64-encoded to the service, and hands the returned files
 * to WriteFiles. WriteFiles stages each file as a copy with a "_c" suffix and checks its MD5 hash,
 * and only replaces the real files once every staged file has passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MarketManager.Data.Update.UpdateService;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using MarketManager.Core;
using MarketManager.Data.Update.Util;

namespace MarketManager.Data.Update
{
    /// <summary>
    /// Uses the inherited service client: the Url, Proxy and EnableDecompression values set here
    /// configure the call that CheckForUpdateCompressed makes.
    /// </summary>
    public class ConfigUpdater : MmfConfigService
    {
        /// <summary>
        /// Base and sub path of the last UpdateFiles call; WriteFiles resolves the returned file
        /// names against m_basePath, so UpdateFiles must set these before calling it.
        /// </summary>
        private string m_basePath;
        private string m_path;
        /// <summary>
        /// Set only by ReadConfig; while it is false, UpdateFiles does nothing and returns false.
        /// </summary>
        private bool m_canUpdate = false;
        /// <summary>
        /// Mandator read from the settings file and sent with every update request.
        /// </summary>
        private string m_mandator;

        public string Mandator
        {
            get { return m_mandator; }
        }
        
        /// <summary>
        /// Settings are read only here, so a changed settings file takes effect only for a new
        /// instance.
        /// </summary>
        public ConfigUpdater() : base()
        {
            this.EnableDecompression = true;
            this.ReadConfig();
        }

        private void ReadConfig()
        {
            string fileName = Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Databases, false), "UpdateConfiguration.xml");
            if (System.IO.File.Exists(fileName))
            {
                try
                {
                    XmlSerializer xs = new XmlSerializer(typeof(Configuration));
                    StreamReader sr = new StreamReader(fileName);
                    Configuration configuration = xs.Deserialize(sr) as Configuration;
                    if (configuration != null)
                    {
                        if (!string.IsNullOrEmpty(configuration.Url))
                        {
                            string marketManagerConfigBasePath = AppUtils.UrlManager.GetBaseUrl(false);
                            if(!string.IsNullOrEmpty(marketManagerConfigBasePath))
                            {
                                Uri marketManagerConfigBaseUri = new Uri(marketManagerConfigBasePath);
                                Uri updateConfigUri = new Uri(marketManagerConfigBaseUri, configuration.Url);
                                
                                this.Url = updateConfigUri.AbsoluteUri;
                                AppUtils.Logger.Info("ConfigUpdater: " + this.Url);
                            }
                            else
                            {
                                // Returning here leaves updating off and skips the proxy setup
                                // below.
                                AppUtils.Logger.Info("ConfigUpdater: Kein BaseUrl vorhanden.");
                                this.m_canUpdate = false;
                                return;
                            }
                        }
                        else
                        {
                            // With no relative URL the inherited Url is left unchanged, and
                            // whether updating runs depends only on the mandator.
                            AppUtils.Logger.Info("ConfigUpdater: Kein relativer Url vorhanden.");
                        }

                        if (!string.IsNullOrEmpty(configuration.Mandator))
                        {
                            AppUtils.Logger.Info("ConfigUpdater: Mandator: '" + configuration.Mandator + "'");
                            this.m_mandator = configuration.Mandator;
                        }
                        else
                        {
                            this.m_canUpdate = false;
                            AppUtils.Logger.Info("ConfigUpdater: mandator in config file is null or not filled");
                        }
                    }
                    else
                    {
                        this.m_canUpdate = false;
                        AppUtils.Logger.Info("ConfigUpdater: could not deserialize config file: " + fileName);
                    }

                    this.Proxy = AppUtils.UrlManager.GetProxy("DEFAULT");
                    // Recomputed from the mandator alone, so this value replaces the earlier
                    // assignments in this try block; only the early return above skips it.
                    this.m_canUpdate = configuration != null && !string.IsNullOrEmpty(configuration.Mandator);
                }
                catch(Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                    this.m_canUpdate = false;
                }
            }
            else
            {
                this.m_canUpdate = false;
                AppUtils.Logger.Info("ConfigUpdater: could not read config file: " + fileName); 
            }
        }

        /// <summary>
        /// Returns false when updating is off or when an exception is thrown while building,
        /// sending or applying the request. Otherwise it returns WriteFiles' result, which is true
        /// only when every returned file was staged and verified, so true means the update was
        /// applied.
        /// </summary>
        public bool UpdateFiles(string user,string basePath, string path)
        {
            if (!this.m_canUpdate)
            {
                return false;
            }

            bool errorOccurred = false;

            Stopwatch sw = new Stopwatch();
            sw.Start();

            this.m_basePath = basePath;
            this.m_path = path;
            // Hashes the local files first; the checksum list tells the service which files the
            // client already has, and files that could not be hashed are left out of it.
            FileUtil fileUtil = new FileUtil(basePath, path);
            fileUtil.ProcessPath();

            UpdateInput input = new UpdateInput();
            input.BasePath = basePath;
            input.Path = path;
            input.Mandator = this.m_mandator;
            input.User = user;
            input.ChecksumList = fileUtil.ChecksumList.ToArray();

            try
            {
                MemoryStream ms = new MemoryStream();
                MemoryStream xmlStream = new MemoryStream();
                // The gzip stream is created with leaveOpen true, so closing it (which writes the
                // gzip trailer) does not also close ms before its bytes are read.
                System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true);
                StreamWriter sw1 = new StreamWriter(xmlStream);
                XmlSerializer xs = new XmlSerializer(typeof(UpdateInput));
                xs.Serialize(xmlStream, input);
                xmlStream.Position = 0;
                byte[] buffer = xmlStream.ToArray();
                zipStream.Write(buffer, 0, buffer.Length);
                // The gzip stream must be closed before ms.ToArray, or the compressed data would
                // lack its final block and trailer.
                zipStream.Close();
                byte[] compressdedData = ms.ToArray();
                string base64 = Convert.ToBase64String(compressdedData);
                ms.Close();
                zipStream.Close();
                xmlStream.Close();

                ms.Dispose();
                zipStream.Dispose();
                xmlStream.Dispose();
                
                ConfigResult result = this.CheckForUpdateCompressed(base64);
                // Time comes from the service result and is logged as the server's duration,
                // separate from the client stopwatch below.
                AppUtils.Logger.Info("Msec for server config update: " + result.Time);
                this.TraceUpdateResult(result);
                errorOccurred = this.WriteFiles(result);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Update for configuration files failed.");
                AppUtils.Logger.Info(ex);
                errorOccurred = false;
            }
            
            sw.Stop();
            AppUtils.Logger.Info("Msec for client config update: " + sw.ElapsedMilliseconds);

            return errorOccurred;
        }

        /// <summary>
        /// Logs one line per returned file, pairing FileName and ChangeReason by index; both arrays
        /// must be at least as long as each other whenever CountChangedFiles is above zero.
        /// </summary>
        private void TraceUpdateResult(ConfigResult result)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("ConfigUpdater::UpdateFiles result:");
            sb.AppendLine("Count changed files: " + result.CountChangedFiles);
            if (result.CountChangedFiles > 0)
            {
                sb.AppendLine("Changed files: ");
                for (int i = 0; i < result.Ouput.FileName.Length; i++)
                {
                    sb.AppendLine("file: " + result.Ouput.FileName[i] + " change reason: " + result.Ouput.ChangeReason[i].ToString());
                }
            }
            
            AppUtils.Logger.Info(sb.ToString());
        }

        /// <summary>
        /// Phase one writes each returned file to its target path plus "_c" and checks the written
        /// file's MD5 hash against the one sent. A file outside the base path, a failed directory
        /// creation or a hash mismatch stops the loop. Phase two runs only when nothing failed: it
        /// copies each staged file over its target, deletes the staged copy and marks the target
        /// read-only. Returns true when phase one had no error.
        /// </summary>
        private bool WriteFiles(ConfigResult fileUpdateResult)
        {
            bool errorOccurred = false;
            // Maps each staged path to its target path; when a name repeats, the first mapping is
            // kept.
            Dictionary<string,string> temptoOriginalFile = new Dictionary<string,string>();

            // When CountChangedFiles is zero the Ouput arrays are not read, nothing is copied and
            // the method returns true.
            if (fileUpdateResult.CountChangedFiles > 0)
            {
                for (int i = 0; i < fileUpdateResult.Ouput.FileName.Length; i++)
                {
                    string fileName = fileUpdateResult.Ouput.FileName[i];
                    byte[] md5Hash = Convert.FromBase64String(fileUpdateResult.Ouput.MD5Hash[i]);
                    byte[] fileData = Convert.FromBase64String(fileUpdateResult.Ouput.FileData[i]);
                    FilesChangeReason changeReason = fileUpdateResult.Ouput.ChangeReason[i];

                    string filePath = string.Empty;
                    // For "cfg\a.xml" under base "C:\mm" the target is "C:\mm\cfg\a.xml" and the
                    // staged copy is "C:\mm\cfg\a.xml_c". A rooted name makes Path.Combine return
                    // the name itself, which the check below rejects unless it lies under the base
                    // path.
                    string tempFilePath = System.IO.Path.Combine(this.m_basePath + System.IO.Path.DirectorySeparatorChar, fileName);
                    filePath = tempFilePath;
                    tempFilePath = tempFilePath + "_c";

                    if (!IsInsideBasePath(this.m_basePath, tempFilePath))
                    {
                        errorOccurred = true;
                        AppUtils.Logger.Info("File '" + fileName + "' from update service is outside of base path '" + this.m_basePath + "'. No update processed");
                        break;
                    }
                    
                    FileInfo fileInfo = new FileInfo(tempFilePath);
                    if (!Directory.Exists(fileInfo.DirectoryName))
                    {
                        try
                        {
                            Directory.CreateDirectory(fileInfo.DirectoryName);
                        }
                        catch(Exception ex)
                        {
                            AppUtils.Logger.Info(ex);
                            errorOccurred = true;
                            break;
                        }
                    }

                    try
                    {
                        if (File.Exists(tempFilePath))
                        {
                            // Clears a read-only flag left on an earlier staged copy so
                            // FileMode.Create can overwrite it.
                            File.SetAttributes(tempFilePath, FileAttributes.Normal);
                        }

                        System.IO.FileStream fs = new System.IO.FileStream(tempFilePath, System.IO.FileMode.Create);
                        fs.Write(fileData, 0, fileData.Length);
                        fs.Flush();
                        fs.Close();

                        // Check files..
                        FileUtil fl = new FileUtil(this.m_basePath, this.m_path);
                        // Re-reads the written file, so the hash compared is that of what landed
                        // on disk rather than the buffer in memory.
                        MD5Result result = FileUtil.CalculateMD5Checksum(tempFilePath);
                        if (!result.FileFound || !FileUtil.MD5Equals(result.MD5Hash, md5Hash))
                        {
                            //File system error
                            errorOccurred = true;
                            AppUtils.Logger.Info("MD5Hash for file '" + tempFilePath + "' is unequally to MD5Hash from update service. No update processed");
                            break;
                        }

                        if(!temptoOriginalFile.ContainsKey(tempFilePath))
                        {
                            temptoOriginalFile.Add(tempFilePath,filePath);
                        }
                        else
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception here marks the run as failed but, unlike the checks above,
                        // does not stop the loop, so later files are still staged.
                        AppUtils.Logger.Info(ex);
                        errorOccurred = true;
                    }
                }
            }

            if(!errorOccurred)
            {
                // Copy all files
                AppUtils.Logger.Info("Copy new files over existing files...");
                foreach(string tempFileName in temptoOriginalFile.Keys)
                {
                    string originalFileName = string.Empty;
                    if(temptoOriginalFile.TryGetValue(tempFileName,out originalFileName))
                    {
                        try
                        {
                            if(File.Exists(originalFileName))
                            {
                                // Targets are left read-only after each update, so the flag is
                                // cleared first; File.Copy with overwrite throws on a read-only
                                // destination.
                                File.SetAttributes(originalFileName, FileAttributes.Normal);
                            }
                            
                            File.Copy(tempFileName,originalFileName,true);
                            File.Delete(tempFileName);
                            File.SetAttributes(originalFileName, FileAttributes.ReadOnly);
                        }
                        catch (Exception ex)
                        {
                            // A copy failure is only logged: it does not change the return value,
                            // and the staged file stays on disk.
                            AppUtils.Logger.Info(ex);
                        }
                    }
                }
            }

            return !errorOccurred;
        }

        /// <summary>
        /// Normalises both paths with GetFullPath, so ".." segments are resolved before comparing,
        /// then compares them case-insensitively. The file path must also be longer than the base
        /// path with its trailing separator. Example: base "C:\mm" and "C:\mm\..\x_c" give "C:\mm\"
        /// and "C:\x_c", so the result is false.
        /// </summary>
        private static bool IsInsideBasePath(string basePath, string filePath)
        {
            string baseFullPath = Path.GetFullPath((basePath ?? string.Empty) + Path.DirectorySeparatorChar);
            // The separator is appended only when missing, so base "C:\mm" cannot match a sibling
            // such as "C:\mmx\a".
            if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseFullPath += Path.DirectorySeparatorChar;
            }

            string fileFullPath = Path.GetFullPath(filePath);
            return fileFullPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase)
                && fileFullPath.Length > baseFullPath.Length;
        }
    }
}
