using iTextSharp.text;

namespace evdeTix
{
    /// <summary>
    /// The PDF tools that a merger works with.
    /// </summary>
    public interface IPdfDocumentTools
    {
        void CreatePdfFromMultipleImageFiles(Rectangle size, string directory, string fileName, string imagePath, string filter = "*.*");

        string ExtractPdfPageRange(string pageRanges, string sourceFileDirectory, string sourceFilename, string destinationFileDirectoy, string destinationFileName);

        int GetPdfPageCount(string filepath);
    }
}
