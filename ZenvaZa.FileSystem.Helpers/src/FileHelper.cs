using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using ZenvaZa.FileSystem.Helpers.Interfaces;

namespace ZenvaZa.FileSystem.Helpers
{
    /// <summary>
    /// Keeps the paths from the last directory search so callers can read them by position through
    /// the indexer.
    /// </summary>
    public class FileHelper : IFileHelper
    {
        #region Fields
        /// <summary>
        /// Starts empty, so the indexer throws ArgumentOutOfRangeException until a search has found
        /// files.
        /// </summary>
        private List<string> _filesFound = new List<string>();
        #endregion

        #region Public Methods
        /// <summary>
        /// Function returning a file as a byte array.
        /// </summary>
        /// <param name="filePath">filePath required.</param>
        /// <param name="fileName">fileName required.</param>
        /// <returns></returns>
        public byte[] ReadSingleFileAsByteArray(string filePath, string fileName)
        {
            byte[] bReturn;

            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("Parameter must not be null or empty.", "filePath");
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Parameter must not be null or empty.", "fileName");
            }
            
            // FileMode.Open throws FileNotFoundException if the combined path does not exist; the
            // file is never created here.
            using (FileStream fs = new FileStream(Path.Combine(filePath, fileName), FileMode.Open, FileAccess.Read))
            {
                bReturn = new byte[fs.Length];
                // Reads once into a buffer sized to the whole file; files over int.MaxValue bytes
                // cannot fit, and the cast to int would overflow.
                fs.Read(bReturn, 0, (int)fs.Length);
            }

            return bReturn;
        }

        /// <summary>
        /// Function returning a list containing all files in a directory.
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<string> GetFullPathOfAllFilesInDirectory(string directory, string filter)
        {
            List<string> listOfFilters;

            if (string.IsNullOrEmpty(directory))
            {
                throw new ArgumentException("Parameter must not be null or empty", "directory");
            }

            if (string.IsNullOrEmpty(filter))
            {
                throw new ArgumentException("Parameter must not be null or empty.", "filter");
            }

            if (!Directory.Exists(directory))
            {
                throw new DirectoryNotFoundException(string.Format("Directory {0}, does not exist", directory));
            }

            // Patterns are split on single spaces, so "*.pdf *.tif" gives two patterns; two spaces
            // in a row yield an empty pattern.
            listOfFilters = filter.Split(' ').ToList();

            // One pattern or several, the search covers all subfolders too.
            if (listOfFilters != null && listOfFilters.Count > 1)
            {
                // Each call replaces the stored list, so the indexer only ever reaches the results
                // of the latest search.
                _filesFound = GetFiles(directory, listOfFilters); //if there are more than 1 in list, then start processing them
            }
            else
            {
                _filesFound = Directory.GetFiles(directory, filter, System.IO.SearchOption.AllDirectories).ToList<string>();
            }

            return _filesFound;
        }

        /// <summary>
        /// Function to get list of all files in a directory. Valid for one or more search patterns.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="listOfSearchPatterns"></param>
        /// <returns></returns>
        public List<string> GetFiles(string path, List<string> listOfSearchPatterns)
        {
            List<string> returnList = new List<string>();

            foreach (var searchPattern in listOfSearchPatterns)
            {
                // Patterns are searched one after another and results appended, so a file matching
                // two patterns appears twice, in pattern order.
                returnList.AddRange(Directory.GetFiles(path, searchPattern, System.IO.SearchOption.AllDirectories));
            }

            return returnList;
        }

        /// <summary>
        /// Function to check if a file exists (and is accessible).
        /// </summary>
        /// <param name="fullPathToFile"></param>
        /// <returns></returns>
        public bool CheckIfFileExists(string fullPathToFile)
        {
            if (string.IsNullOrEmpty(fullPathToFile))
            {
                throw new ArgumentException("Parameter must not be null or empty.", "fullPathToFile");
            }

            // File.Exists returns false rather than throwing when the file is missing or cannot be
            // checked.
            if (File.Exists(fullPathToFile))
            {
                return true; //unless we cant access it..
            }

            return false;
        }

        /// <summary>
        /// Function to get file size in bytes
        /// </summary>
        /// <param name="fullPathToFile"></param>
        /// <returns></returns>
        public long GetFileSize(string fullPathToFile)
        {
            if (string.IsNullOrEmpty(fullPathToFile))
            {
                throw new ArgumentException("Argument must not be null or empty.", "fullPathToFile");
            }

            // The existence check runs first so a missing file surfaces as FileNotFoundException
            // carrying the path.
            if (File.Exists(fullPathToFile))
            {
                FileInfo f = new FileInfo(fullPathToFile);

                return f.Length; //in bytes
            }
            else
            {
                throw new FileNotFoundException("File does not exist.", fullPathToFile);
            }
        }

        /// <summary>
        /// Function that creates a temporary file.
        /// </summary>
        /// <returns></returns>
        private static string CreateTmpFile()
        {
            try
            {
                // GetTempFileName creates a zero-byte file on disk and returns its full path.
                var tmpFile = Path.GetTempFileName();
                FileInfo info = new FileInfo(tmpFile);
                // Assigning replaces all existing attributes with Temporary alone.
                info.Attributes = FileAttributes.Temporary;
                return tmpFile;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Indexer for the _filesFound list.
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public string this[int i]
        {
            get
            {
                // Reads by position from the latest search; an index outside 0 to Count minus one
                // throws ArgumentOutOfRangeException.
                return _filesFound[i];
            }
            set
            {
                // Overwrites an entry in the stored list in place; this changes the list the last
                // search returned.
                _filesFound[i] = value;
            }
        }

        #endregion
    }
}
