/*
 * Runs PdfDocumentMergerItextSharp on a layout loaded from XML and checks the pages each
 * destination ends up with, where the merged file is written, which originals stay unchanged and
 * that no .tmp files are left behind. It also checks that a null layout is rejected and that
 * GetPropValue reads a layout property by its name.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using evdeTix;
using Xunit;

namespace Tests
{
    public class MergeTests
    {
        /// <summary>
        /// String.Format fills the {0}, {1} and {2} holes with the documents, scans and output
        /// folders. LETTER keeps its original and gets a new file beside it, MEMO is written to
        /// another folder under a new name, and INVOICE inserts after its last page and replaces
        /// its original.
        /// </summary>
        private const string Layout = @"<?xml version=""1.0"" encoding=""utf-8""?>
<documentmerger>
  <sourcedocuments>
    <sourcedocument id=""QUOTE"" name=""Quote.pdf"" filepath=""{0}"" type=""pdf"">
      <pages><page number=""1""/><page number=""3""/></pages>
    </sourcedocument>
    <sourcedocument id=""SCANS"" name="""" filepath=""{1}"" type=""image"">
      <pages><page number=""1""/></pages>
    </sourcedocument>
  </sourcedocuments>
  <destinationdocuments>
    <destinationdocument id=""LETTER"" docname=""Letter.pdf"" inputdirectory=""{0}"" outputdir=""SAME"" type=""SAMEDOC"" pagesize=""A4"" deleteold=""false"">
      <inserts><insert sourcedocumentid=""SCANS"" betweenstart=""1"" betweenend=""2""/><insert sourcedocumentid=""QUOTE"" betweenstart=""2"" betweenend=""3""/></inserts>
    </destinationdocument>
    <destinationdocument id=""MEMO"" docname=""Memo.pdf"" newdocname=""MemoWithQuote.pdf"" inputdirectory=""{0}"" outputdir=""{2}"" type=""NEWDOC"" pagesize=""A4"" deleteold=""true"">
      <inserts><insert sourcedocumentid=""QUOTE"" betweenstart=""1"" betweenend=""2""/></inserts>
    </destinationdocument>
    <destinationdocument id=""INVOICE"" docname=""Invoice.pdf"" inputdirectory=""{0}"" outputdir=""SAME"" type=""SAMEDOC"" pagesize=""A4"" deleteold=""true"">
      <inserts><insert sourcedocumentid=""QUOTE"" betweenstart=""2"" betweenend=""3""/></inserts>
    </destinationdocument>
  </destinationdocuments>
</documentmerger>";

        /// <summary>
        /// Makes a fresh folder with Documents, Scans and Output sub folders, writes the filled
        /// layout there and loads it through documentmerger.LoadFromFile; each test makes its own
        /// PDFs and images.
        /// </summary>
        private static documentmerger LoadLayout(out string documents, out string scans, out string output)
        {
            string folder = TestFiles.NewFolder();
            documents = Directory.CreateDirectory(Path.Combine(folder, "Documents")).FullName;
            scans = Directory.CreateDirectory(Path.Combine(folder, "Scans")).FullName;
            output = Directory.CreateDirectory(Path.Combine(folder, "Output")).FullName;
            string layoutPath = Path.Combine(folder, "PDFDocumentMerger.xml");
            File.WriteAllText(layoutPath, String.Format(Layout, documents, scans, output));
            return documentmerger.LoadFromFile(layoutPath);
        }

        [Fact]
        public void MergeDocuments_InsertsSourcePagesAfterTheGivenPageAndWritesEachDestinationAsItsTypeSays()
        {
            string documents, scans, output;
            documentmerger layout = LoadLayout(out documents, out scans, out output);
            TestFiles.MakePdf(documents, "Letter", 3);
            TestFiles.MakePdf(documents, "Memo", 2);
            TestFiles.MakePdf(documents, "Invoice", 2);
            TestFiles.MakePdf(documents, "Quote", 3);
            TestFiles.MakeImage(Path.Combine(scans, "scan.png"), ImageFormat.Png);
            TestFiles.MakeImage(Path.Combine(scans, "photo.jpg"), ImageFormat.Jpeg);

            new PdfDocumentMergerItextSharp().MergeDocuments(layout, null);

            // Both images of the scans folder land between pages 1 and 2, one page each. Only
            // pages 1 and 3 of Quote, in that order, go between pages 2 and 3. The SAMEDOC result
            // gets the NEW_ prefix in the input folder.
            Assert.Equal(new[] { "Letter-1", "image", "image", "Letter-2", "Quote-1", "Quote-3", "Letter-3" },
                         TestFiles.PageTexts(Path.Combine(documents, "NEW_Letter.pdf")));
            Assert.Equal(new[] { "Memo-1", "Quote-1", "Quote-3", "Memo-2" },
                         TestFiles.PageTexts(Path.Combine(output, "MemoWithQuote.pdf")));
            // With type NEWDOC the source Memo.pdf is expected unchanged, even though deleteold is
            // true.
            Assert.Equal(new[] { "Memo-1", "Memo-2" }, TestFiles.PageTexts(Path.Combine(documents, "Memo.pdf")));
            // Invoice has two pages, so the insert between 2 and 3 is expected at the end. With
            // deleteold true, the merged pages replace Invoice.pdf and no NEW_ file remains.
            Assert.Equal(new[] { "Invoice-1", "Invoice-2", "Quote-1", "Quote-3" },
                         TestFiles.PageTexts(Path.Combine(documents, "Invoice.pdf")));
            Assert.False(File.Exists(Path.Combine(documents, "NEW_Invoice.pdf")));
            Assert.Equal(new[] { "Letter-1", "Letter-2", "Letter-3" }, TestFiles.PageTexts(Path.Combine(documents, "Letter.pdf")));
            Assert.Empty(Directory.GetFiles(documents, "*.tmp"));
            Assert.Empty(Directory.GetFiles(scans, "*.tmp"));
        }

        [Fact]
        public void MergeDocuments_RejectsANullLayout()
        {
            Assert.Throws<ArgumentException>(() => new PdfDocumentMergerItextSharp().MergeDocuments(null));
        }

        [Fact]
        public void GetPropValue_ReadsAPropertyOfALoadedLayoutByName()
        {
            string documents, scans, output;
            documentmerger layout = LoadLayout(out documents, out scans, out output);

            Assert.Equal("Letter.pdf", PdfDocumentMergerItextSharp.GetPropValue(layout.destinationdocuments[0], "docname"));
        }
    }
}
