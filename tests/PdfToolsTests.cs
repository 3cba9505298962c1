/*
 * Checks PdfDocumentToolsItextSharp on PDFs made by TestFiles, whose pages show text like
 * "Letter-2". It covers extracting page ranges, joining files, appending an image, building PDFs
 * from images and bytes, reading page counts and sizes, and the exceptions for bad arguments. Each
 * test gets a new instance, so the constructor gives it a fresh folder holding Letter.pdf with
 * three pages and Quote.pdf with two.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using evdeTix;
using iTextSharp.text;
using Xunit;

namespace Tests
{
    public class PdfToolsTests
    {
        private readonly PdfDocumentToolsItextSharp _tools = new PdfDocumentToolsItextSharp();
        private readonly string _folder = TestFiles.NewFolder();

        public PdfToolsTests()
        {
            TestFiles.MakePdf(_folder, "Letter", 3);
            TestFiles.MakePdf(_folder, "Quote", 2);
        }

        private string In(string name)
        {
            return Path.Combine(_folder, name);
        }

        [Fact]
        public void ExtractPdfPageRange_CopiesTheGivenPagesInTheGivenOrder()
        {
            // The range "3,1-2" keeps its order, so page 3 comes first; the method returns the
            // full path it wrote.
            string written = _tools.ExtractPdfPageRange("3,1-2", _folder, "Letter.pdf", _folder, "Extract.pdf");

            Assert.Equal(In("Extract.pdf"), written);
            Assert.Equal(new[] { "Letter-3", "Letter-1", "Letter-2" }, TestFiles.PageTexts(written));
        }

        [Fact]
        public void ConcatenateMultiplePdfFiles_AppendsEveryPageOfEachFileInListOrder()
        {
            string written = _tools.ConcatenateMultiplePdfFiles(new List<string> { In("Quote.pdf"), In("Letter.pdf") }, _folder, "All.pdf");

            Assert.Equal(new[] { "Quote-1", "Quote-2", "Letter-1", "Letter-2", "Letter-3" }, TestFiles.PageTexts(written));
        }

        [Fact]
        public void AppendSingleImage_AddsTheImageAsTheLastPage()
        {
            string image = TestFiles.MakeImage(In("stamp.png"), ImageFormat.Png);

            _tools.AppendSingleImageToExistingPdf(_folder, "Quote.pdf", _folder, "Appended.pdf", image);
            // The copy version takes two output names; only the last one, Stamped.pdf, is checked
            // here.
            _tools.AppendSingleImageToExistingPdfCopyVersion(_folder, "Quote.pdf", _folder, "Copied.pdf", "Stamped.pdf", image);

            Assert.Equal(new[] { "Quote-1", "Quote-2", "image" }, TestFiles.PageTexts(In("Appended.pdf")));
            Assert.Equal(new[] { "Quote-1", "Quote-2", "image" }, TestFiles.PageTexts(In("Stamped.pdf")));
        }

        [Fact]
        public void ImagesToPdf_GivesAPageForEachImageInThePageSizeAsked()
        {
            string images = Directory.CreateDirectory(In("images")).FullName;
            string png = TestFiles.MakeImage(Path.Combine(images, "a.png"), ImageFormat.Png);
            TestFiles.MakeImage(Path.Combine(images, "b.jpg"), ImageFormat.Jpeg);
            TestFiles.MakeImage(Path.Combine(images, "c.gif"), ImageFormat.Gif);

            // The filter holds two space-separated patterns, so c.gif is skipped and two pages
            // result.
            _tools.CreatePdfFromMultipleImageFiles(PageSize.A4, _folder, "Images.pdf", images, "*.png *.jpg");
            _tools.CreatePdfFromSingleImageFile(PageSize.A5, _folder, "Single.pdf", png, true);
            // Letter.pdf already exists from the constructor; with false the test still expects it
            // to be replaced by a one-page A5 image PDF.
            _tools.CreatePdfFromSingleImageFile(PageSize.A5, _folder, "Letter.pdf", png, false);
            // Round trip from PNG bytes to a Bitmap, back to bytes and into an A5 PDF, whose bytes
            // are written to Bytes.pdf.
            File.WriteAllBytes(In("Bytes.pdf"), _tools.CreatePdf(_tools.ImageToByteArray(PdfDocumentToolsItextSharp.BytesToBitmap(File.ReadAllBytes(png))), PageSize.A5));

            Assert.Equal(new[] { "image", "image" }, TestFiles.PageTexts(In("Images.pdf")));
            foreach (string made in new[] { "Single.pdf", "Bytes.pdf", "Letter.pdf" })
            {
                Assert.Equal(new[] { "image" }, TestFiles.PageTexts(In(made)));
                Rectangle size = _tools.GetDocumentPageSize(In(made));
                Assert.Equal(new[] { PageSize.A5.Width, PageSize.A5.Height }, new[] { size.Width, size.Height });
            }
        }

        [Fact]
        public void Inspect_CountsPagesOfPdfFilesOnly()
        {
            File.Copy(In("Letter.pdf"), In("Letter.txt"));

            Assert.Equal(3, _tools.GetPdfPageCount(In("Letter.pdf")));
            // Letter.txt holds the same bytes as the three-page Letter.pdf, so the count of 0
            // rests on the extension alone.
            Assert.Equal(0, _tools.GetPdfPageCount(In("Letter.txt")));
            Assert.Equal(PageSize.A4.Height, _tools.GetDocumentPageSize(In("Letter.pdf")).Height);
        }

        [Fact]
        public void Tools_RejectBadArguments()
        {
            // A range with no numbers and an empty file list are expected to raise
            // ArgumentException. A missing image raises FileNotFoundException in both append
            // methods.
            Assert.Throws<ArgumentException>(() => _tools.ExtractPdfPageRange("first", _folder, "Letter.pdf", _folder, "Bad.pdf"));
            Assert.Throws<ArgumentException>(() => _tools.ConcatenateMultiplePdfFiles(new List<string>(), _folder, "Bad.pdf"));
            Assert.Throws<FileNotFoundException>(() => _tools.AppendSingleImageToExistingPdf(_folder, "Quote.pdf", _folder, "Bad.pdf", In("missing.png")));
            Assert.Throws<FileNotFoundException>(() => _tools.AppendSingleImageToExistingPdfCopyVersion(_folder, "Quote.pdf", _folder, "Bad.pdf", "End.pdf", In("missing.png")));
        }
    }
}
