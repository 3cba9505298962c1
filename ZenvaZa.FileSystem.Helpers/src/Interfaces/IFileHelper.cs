using ZenvaZa.FileSystem.Helpers;
using System.Collections.Generic;

namespace ZenvaZa.FileSystem.Helpers.Interfaces
{
    /// <summary>
    /// No access modifier, so the interface is internal to this assembly.
    /// </summary>
    interface IFileHelper
    {
        /// <summary>
        /// Function that reads a single file and converts it into a byte array
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        byte[] ReadSingleFileAsByteArray(string filePath, string fileName);

        /// <summary>
        /// Function to get all files of any file extension within a particular directory.
        /// </summary>
        /// <param name="direcorty"></param>
        /// <param name="filter"></param>
        /// <returns>List&lt;string&gt;</returns>
        List<string> GetFullPathOfAllFilesInDirectory(string direcorty, string filter);

        /// <summary>
        /// Function to check if a file exists (and is accessible)
        /// </summary>
        /// <param name="fullPathToFile"></param>
        /// <returns></returns>
        bool CheckIfFileExists(string fullPathToFile);

        /// <summary>
        /// Function to get File Size
        /// </summary>
        /// <param name="fullPathToFile"></param>
        /// <returns></returns>
        long GetFileSize(string fullPathToFile);
        
        /// <summary>
        /// Indexer for the List&lt;string&gt; that holds the found files.
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        string this[int i]
        {
            // Reads by position from the files found by the most recent search on the same
            // instance.
            get;
            // Writing replaces an existing entry only; it cannot add entries beyond the current
            // count.
            set;
        }
    }
}
