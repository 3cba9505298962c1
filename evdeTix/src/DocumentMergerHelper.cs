/*
 * Holds the settings for one document merge: the name and folder of a temporary merge file, the
 * target document's name and folder, a page selection kept as text, an image flag and image path,
 * an identifier and a PdfReader. Each property is a plain get and set with no checks, so nothing
 * here validates, opens or closes anything.
 */
#region Using Statements

using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Net.Security;
using NLog;
using ZenvaZa.FileSystem.Helpers;

#endregion

namespace evdeTix
{
    internal class DocumentMergerHelper
    {
        #region Properties

        private string _temporaryMergeDocumentPath;
        public string TemporaryMergeDocumentPath
        {
            get { return _temporaryMergeDocumentPath; }
            set { _temporaryMergeDocumentPath = value; }
        }

        private string _temporaryMergeDocumentName;
        public string TemporaryMergeDocumentName
        {
            get { return _temporaryMergeDocumentName; }
            set { _temporaryMergeDocumentName = value; }
        }

        private string _documentToMergeInto;
        public string DocumentToMergeInto
        {
            get { return _documentToMergeInto; }
            set { _documentToMergeInto = value; }
        }

        private string _documentToMergeIntoPath;
        public string DocumentToMergeIntoPath
        {
            get { return _documentToMergeIntoPath; }
            set { _documentToMergeIntoPath = value; }
        }

        /// <summary>
        /// Kept as raw text; nothing here parses or checks its format, and null or empty values
        /// pass through unchanged.
        /// </summary>
        private string _pages;
        public string Pages
        {
            get { return _pages; }
            set { _pages = value; }
        }

        /// <summary>
        /// Independent of ImageFilePath: setting one neither sets nor clears the other.
        /// </summary>
        private bool _isImageType;
        public bool IsImageType
        {
            get { return _isImageType; }
            set { _isImageType = value; }
        }

        private string _imageFilePath;
        public string ImageFilePath
        {
            get { return _imageFilePath; }
            set { _imageFilePath = value; }
        }

        private string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// The reader is stored exactly as assigned; this class never creates or disposes it.
        /// </summary>
        private iTextSharp.text.pdf.PdfReader _tempDocumentReader;
        public iTextSharp.text.pdf.PdfReader TempDocumentReader
        {
            get { return _tempDocumentReader; }
            set { _tempDocumentReader = value; }
        }
        #endregion

    }
}
