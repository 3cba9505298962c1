/*
 * Checks FileHelper against a fresh temp folder that holds a.pdf and b.tif at its top and c.pdf in
 * a sub folder. It covers searching by one or several patterns, reading a file's bytes, existence
 * and size, and the exceptions for missing files, a missing folder and an empty filter.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZenvaZa.FileSystem.Helpers;

namespace Tests
{
    public class FileHelperTests
    {
        private readonly FileHelper _helper = new FileHelper();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own new folder and the
        /// three files the constructor writes.
        /// </summary>
        private readonly string _folder = TestFiles.NewFolder();

        public FileHelperTests()
        {
            File.WriteAllText(Path.Combine(_folder, "a.pdf"), "top pdf");
            File.WriteAllText(Path.Combine(_folder, "b.tif"), "top tif");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(_folder, "sub")).FullName, "c.pdf"), "sub pdf");
        }

        [Fact]
        public void GetFullPathOfAllFilesInDirectory_SearchesSubfoldersForOnePatternAndForSeveral()
        {
            Assert.Equal(new[] { "a.pdf", "c.pdf" }, _helper.GetFullPathOfAllFilesInDirectory(_folder, "*.pdf").Select(Path.GetFileName).OrderBy(n => n));
            // The single "*" pattern counts three files: the file in sub is found, while the sub
            // folder itself is not counted.
            Assert.Equal(3, _helper.GetFullPathOfAllFilesInDirectory(_folder, "*").Count);

            Assert.Equal(new[] { "a.pdf", "b.tif", "c.pdf" }, _helper.GetFullPathOfAllFilesInDirectory(_folder, "*.pdf *.tif").Select(Path.GetFileName).OrderBy(n => n));
            // The indexer is expected to read the list from the latest search. With the pdf
            // pattern first, the tif comes third, and index 3 is past the end of the three paths.
            Assert.Equal("b.tif", Path.GetFileName(_helper[2]));
            Assert.Throws<ArgumentOutOfRangeException>(() => _helper[3]);
        }

        [Fact]
        public void ReadsAFilesBytesExistenceAndSize()
        {
            string path = Path.Combine(_folder, "a.pdf");

            Assert.Equal(File.ReadAllBytes(path), _helper.ReadSingleFileAsByteArray(_folder, "a.pdf"));
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.Equal(7, _helper.ReadSingleFileAsByteArray(_folder, "a.pdf").Length);
            }
            Assert.True(_helper.CheckIfFileExists(path));
            Assert.False(_helper.CheckIfFileExists(Path.Combine(_folder, "missing.pdf")));
            Assert.Equal(7, _helper.GetFileSize(path));
        }

        [Fact]
        public void RejectsMissingFilesAndFolderAndAnEmptyFilter()
        {
            Assert.Throws<FileNotFoundException>(() => _helper.GetFileSize(Path.Combine(_folder, "missing.pdf")));
            Assert.Throws<ArgumentException>(() => _helper.GetFullPathOfAllFilesInDirectory(_folder, ""));
            Assert.Throws<DirectoryNotFoundException>(() => _helper.GetFullPathOfAllFilesInDirectory(Path.Combine(_folder, "missing"), "*.pdf"));
        }
    }
}
