/*
 * Scans a directory below a base path and computes an MD5 hash for each file in it, producing the
 * checksum list that the update request carries. ProcessPath must run before ChecksumList is read.
 * It rebuilds the list and sets Valid to false when a path is missing or a file could not be
 * hashed. CalculateMD5Checksum and MD5Equals are static helpers that are also used to verify files
 * after they are written. MD5Result carries the hash, the file content and whether the file
 * existed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using MarketManager.Core;
using MarketManager.Data.Update.UpdateService;

namespace MarketManager.Data.Update.Util
{
    public class FileUtil
    {
        private List<MarketManager.Data.Update.UpdateService.FileChecksum> m_checksumList;
        private string m_subPath = null;
        private string m_basePath = null;
        /// <summary>
        /// False until ProcessPath runs and finds both paths and a hash for every file.
        /// </summary>
        private bool m_valid = false;

        public List<MarketManager.Data.Update.UpdateService.FileChecksum> ChecksumList
        {
            get { return m_checksumList; }
        }

        public string SubPath
        {
            get { return m_subPath; }
        }
        
        public string BasePath
        {
            get { return m_basePath; }
        }
        
        public bool Valid
        {
            get { return m_valid; }
        }
        public FileUtil(string basePath, string path)
        {
            m_subPath = path;
            m_basePath = basePath;
            m_valid = false;
        }

        /// <summary>
        /// Copies the paths and the validity flag and takes a new list holding the same
        /// FileChecksum objects. The source must have run ProcessPath, or its null ChecksumList
        /// makes the List constructor throw.
        /// </summary>
        public FileUtil(FileUtil cachedFileUtil)
        {
            this.m_subPath = cachedFileUtil.SubPath;
            this.m_basePath = cachedFileUtil.BasePath;
            this.m_valid = cachedFileUtil.Valid;
            this.m_checksumList = new List<FileChecksum>(cachedFileUtil.ChecksumList);
        }

        public void ProcessPath()
        {
            // Each call starts a fresh list and assumes validity until a check below fails.
            this.m_checksumList = new List<FileChecksum>();
            this.m_valid = true;
            
            DirectoryInfo directoryInfo = new DirectoryInfo(this.m_basePath);
            
            if (!string.IsNullOrEmpty(this.m_basePath)
                    && !string.IsNullOrEmpty(this.m_subPath)
                    && directoryInfo.Exists)
            {
                string requestedPath = Path.Combine(this.m_basePath,this.m_subPath);
                DirectoryInfo requestedDir = new DirectoryInfo(requestedPath);
                if (requestedDir.Exists)
                {
                    DirectoryInfo rooteDir = new DirectoryInfo(requestedPath);
                    System.IO.FileInfo[] files = rooteDir.GetFiles("*.*", SearchOption.AllDirectories);
                    foreach (System.IO.FileInfo file in files)
                    {
                        MarketManager.Data.Update.UpdateService.FileChecksum item = new FileChecksum();
                        // Strips the base path text to make the name relative: with base "C:\mm",
                        // file "C:\mm\cfg\a.xml" becomes "\cfg\a.xml". That is still rooted, so
                        // its root "\" is cut to leave "cfg\a.xml".
                        item.FileName = file.FullName.Replace(this.m_basePath, "");
                        if (Path.IsPathRooted(item.FileName))
                        {
                            string root = Path.GetPathRoot(item.FileName);
                            item.FileName = item.FileName.Substring(root.Length); 
                        }
                        
                        MD5Result md5Result = CalculateMD5Checksum(file.FullName);
                        // A file without a hash (unreadable, or over Int32.MaxValue bytes) is left
                        // out of the list and makes Valid false, but the scan continues.
                        if (md5Result.MD5Hash != null && md5Result.MD5Hash.Length > 0)
                        {
                            item.Md5Hash = md5Result.MD5Hash;
                            item.IsValid = true;
                            this.m_checksumList.Add(item);
                        }
                        else
                        {
                            this.m_valid = false;
                        }
                    }
                }
                else
                {
                    AppUtils.Logger.Info("MarketManager.Data.Update.Util.FileUtil: File '" + requestedPath + "' does not exists.");
                    this.m_valid = false;
                }
            }
            else
            {
                AppUtils.Logger.Info("MarketManager.Data.Update.Util.FileUtil: BasePath '" + this.m_basePath + "' does not exists.");
                this.m_valid = false;
            }
        }
        
        /// <summary>
        /// Same scan as ProcessPath but returns full paths without hashing; a missing path yields
        /// an empty list.
        /// </summary>
        public List<string> ListDirectoriesFiles()
        {
            List<string> dirFiles = new List<string>();

            DirectoryInfo directoryInfo = new DirectoryInfo(this.m_basePath);
            
            if(!string.IsNullOrEmpty(this.m_basePath)
                    && !string.IsNullOrEmpty(this.m_subPath)
                    && directoryInfo.Exists)
            {
                string requestedPath = Path.Combine(this.m_basePath,this.m_subPath);
                DirectoryInfo requestedDir = new DirectoryInfo(requestedPath);
                if (requestedDir.Exists)
                {
                    DirectoryInfo rooteDir = new DirectoryInfo(requestedPath);
                    System.IO.FileInfo[] files = rooteDir.GetFiles("*.*", SearchOption.AllDirectories);
                    foreach (System.IO.FileInfo file in files)
                    {
                        dirFiles.Add(file.FullName);
                    }
                }
            }

            return dirFiles;
        }
        
        /// <summary>
        /// Reads the whole file into memory and hashes it, returning the bytes as Data as well.
        /// FileFound is true once the file exists even if reading then fails, so callers must also
        /// check MD5Hash for null. Files larger than Int32.MaxValue bytes are not hashed.
        /// </summary>
        public static MD5Result CalculateMD5Checksum(string fileName)
        {
            byte[] md5hash = null;
            byte[] data = null;
            bool fileFound = false;
            MD5Result result;
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(fileName);
                    fileFound = true;
                    long fileSize = fileInfo.Length;

                    if (fileSize <= System.Int32.MaxValue)
                    {
                        data = new byte[fileSize];
                        FileStream fileStream = File.OpenRead(fileName);
                        fileStream.Read(data, 0, (int)fileSize);
                        fileStream.Close();

                        MD5 md5 = MD5.Create();
                        md5hash = md5.ComputeHash(data);
                    }
                    else
                    {
                        AppUtils.Logger.Info("File '" + fileName + "' is greater than " + System.Int32.MaxValue + ". Could not process file.");
                    }
                }
                catch(Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                }
            }

            result = new MD5Result(md5hash, data);
            result.FileFound = fileFound;
            return result;
        }

        // Compare the Hash-Codes
        public static bool MD5Equals(byte[] md5Hash1, byte[] md5Hash2)
        {
            // Assume that the hashes are equal until 
            // proven false.
            bool areEqual = true;

            // Two null hashes count as equal; a single null or a length difference counts as
            // unequal before any byte is compared.
            if (md5Hash1 == null && md5Hash2 == null)
            {
                return true;
            }
            else if (md5Hash1 == null && md5Hash2 != null)
            {
                return false;
            }
            else if (md5Hash1 != null && md5Hash2 == null)
            {
                return false;
            }
            else if (md5Hash1 != null && md5Hash2 != null
                    && md5Hash1.Length != md5Hash2.Length)
            {
                return false;
            }

            // Step through each byte in the hashes, looking for differences.
            for (int i = 0; i < md5Hash1.Length; i++)
            {
                // Stops at the first differing byte; equal length plus no difference means equal.
                if (!md5Hash1[i].Equals(md5Hash2[i]))
                {
                    areEqual = false;
                    break;
                }
            }

            return areEqual;
        }
    }

    /// <summary>
    /// Result of CalculateMD5Checksum; MD5Hash and Data are null when the file is missing, too
    /// large or could not be read.
    /// </summary>
    public class MD5Result
    {
        private bool m_fileFound = false;
        private byte[] m_MD5Hash;
        private byte[] m_data;
        
        public bool FileFound
        {
            get { return m_fileFound; }
            set { m_fileFound = value;}
        }
        
        public byte[] MD5Hash
        {
            get { return m_MD5Hash; }
        }
        
        public byte[] Data
        {
            get { return m_data; }
        }
        
        public MD5Result(byte[] md5hash, byte[] data)
        {
            m_MD5Hash = md5hash;
            m_data = data;
        }
    }
}
