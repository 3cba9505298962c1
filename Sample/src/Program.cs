using System.Linq;

namespace Sample
{
    /// <summary>
    /// Console entry point that runs one merge pass from a fixed configuration file and takes no
    /// input from args.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Loads the merge layout from "MergingConfig\PDFDocumentMerger.xml", a relative path, so
        /// it resolves against the current working directory rather than the executable's folder.
        /// Running from another directory would fail to find the file. The merger is built from
        /// that file before the iTextSharp engine is created. The second argument to MergeDocuments
        /// is the output file name, and it is passed as null here, so nothing in this method
        /// chooses where the merged PDF is saved.
        /// </summary>
        static void Main(string[] args)
        {

            // **************************************
            // 
            // Example base application design:
            // 
            // You have different document types:
            // - Letter
            // - Quote
            // - Confirmation
            // - Invoice
            // 
            // You also have different PDF sources (which came from a report writer or other HTML conversion tools)
            // - Letter converted from a Word document
            // - Quote PDF downloaded from some site
            // - Confirmation from crystal reports
            // - Invoice from another PDF maker
            // 
            // You also have different Layouts or sets of PDFs to be included.
            // - Client Letter Layout
            // - Internal Letter Layout
            // - Client Quote/Contract Layout
            // - Client Confirmation + Client Invoice Layout
            // - Supplier Confirmation + Supplier Invoice Layout
            // 
            // **************************************



            // **************************************
            //
            // imagine this is being made dynamically
            // once you add a PDF to the layout it has the options to define a source and sourcetype= pdffile/pdffile/pdffilepaths/binaryfile/etc
            // 
            //
            // **************************************

            // load up the document merger load from file OR create your own file
            evdeTix.documentmerger docmerger = evdeTix.documentmerger.LoadFromFile("MergingConfig\\PDFDocumentMerger.xml");






            // create a mergingObject dynamically depending on the engine you prefer to use
            evdeTix.PdfDocumentMergerItextSharp mergingObject = new evdeTix.PdfDocumentMergerItextSharp();

            // call the merge function by passing it the doc merger item and the filename to be saved.
            mergingObject.MergeDocuments(docmerger, null);

            // the merge function should handle saving the resulting PDF once its completed
        }
    }
}
