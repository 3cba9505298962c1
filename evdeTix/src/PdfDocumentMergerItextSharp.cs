/*
 * Splices pages from source documents into destination PDFs using iTextSharp, as described by a
 * documentmerger configuration. For each destination document, MergeDocuments collects the source
 * documents its inserts name. It turns each insert into a temporary PDF in the source's folder,
 * made either from a page list of a PDF or from the images in that folder. It then copies the
 * destination page by page into a new file, and after any page matching an insert's betweenstart
 * it appends every page of that insert's temporary PDF. Temporary readers and files are removed
 * after each destination, and a SAMEDOC destination written beside its input with deleteold set
 * replaces the original.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using NLog;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace evdeTix
{
    /// <summary>
    /// Merges multiple PDF files into one.
    /// </summary>
    public class PdfDocumentMergerItextSharp : IPdfDocumentMerger {

        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Configuration held by the instance and exposed by Merger; MergeDocuments works on the
        /// merger passed to it and does not read this field.
        /// </summary>
        documentmerger _Merger;

        public documentmerger Merger
        {
            get
            {
                return this._Merger;
            }
        }

        /// <summary>
        /// Performs page extraction, image-to-PDF conversion and page counting; one instance serves
        /// every call on this merger.
        /// </summary>
        private PdfDocumentToolsItextSharp _DocumentTools = new PdfDocumentToolsItextSharp();

        public PdfDocumentMergerItextSharp() {

            this._Merger = new documentmerger();
        }

        /// <summary>
        /// Rejects null so Merger never returns null for an instance built this way; the
        /// parameterless constructor creates a new documentmerger instead.
        /// </summary>
        public PdfDocumentMergerItextSharp(documentmerger merger) {

            if (merger == null)
            {
                throw new ArgumentException("Parameter must not be null.", "merger");
            }

            this._Merger = merger;

        }

        /// <summary>
        /// Processes each entry of merger.destinationdocuments in order and writes one output PDF
        /// per destination; protocolFile is not read.
        /// </summary>
        public void MergeDocuments(documentmerger merger, string protocolFile = null) {

            if (merger == null)
            {
                logger.Log(NLog.LogLevel.Fatal, "An instance of documentmerger was null.");
                throw new ArgumentException("Argument must not be null.", "merger");
            }

            logger.Log(NLog.LogLevel.Info,"Starting merging process...");
            
            // Working values copied from the current destination; deleteOld is handed to
            // CheckDeleteOriginalInputFile and currentDocument names the file whose pages are
            // counted.
            string currentInputDir = String.Empty;
            string currentOutputDir = String.Empty;
            string currentDocumentId = String.Empty;
            string currentType = String.Empty;
            bool deleteOld = false;
            string pages = String.Empty;
            string currentDocument = String.Empty;

            int destinationDocumentPages = 0;
            int sourcePageCount = 0;
            int totalPageCount = 0;

            // Source documents that CreateTempPagesPdf may look up; it is declared outside the
            // destination loop, so entries added for earlier destinations remain in it.
            ObservableCollection<documentmergerSourcedocument> insertingSourceDocuments = new ObservableCollection<documentmergerSourcedocument>();

            
            logger.Log(NLog.LogLevel.Info,"Checking for source documents...");

            #region find matching source documents
            foreach (documentmergerDestinationdocument destinationDocument in merger.destinationdocuments)
            {
                
                currentInputDir = destinationDocument.inputdirectory;
                currentOutputDir = destinationDocument.outputdir;
                currentDocumentId = destinationDocument.id;
                currentType = destinationDocument.type;
                deleteOld = destinationDocument.deleteold;
                currentDocument = destinationDocument.docname;
                logger.Log(NLog.LogLevel.Info,"Filtering all source documents for destination document {0}",destinationDocument.docname);
                //find our source documents from our destination documents and store in a list for later processing
                foreach (var i in merger.sourcedocuments)
                {
                    // A source matches when any insert of this destination names its id under an
                    // exact, case-sensitive comparison; it is added once however many inserts name
                    // it, and it counts its page entries, not the pages of its file.
                    var currentsourcedocinsert = destinationDocument.inserts.Where(insert => String.Equals(insert.sourcedocumentid, 
                                                                                                           i.id));
                    
                    if(currentsourcedocinsert.FirstOrDefault() != null)
                    {
                       insertingSourceDocuments.Add(i);
                       sourcePageCount += i.pages.page.Count();
                    }
                }
            #endregion



            #region create temporary files
                List<DocumentMergerHelper> tempFileNames = new List<DocumentMergerHelper>();
                logger.Log(NLog.LogLevel.Info,"Creating Temporary Files from Source Files...");
                
                // Each insert whose source is found yields one DocumentMergerHelper, so two
                // inserts naming the same source produce two temporary files with the same Id.
                foreach (var i in destinationDocument.inserts)
                {
                    pages = CreateTempPagesPdf(pages, tempFileNames, insertingSourceDocuments, i);

                }

                foreach (var tempFile in tempFileNames)
                {
                    if (tempFile.IsImageType)
                    {
                        // The configured page size is upper-cased and looked up among iTextSharp's
                        // named sizes; the images in the source folder that match the listed
                        // extensions are laid out on that size.
                        Rectangle currentPageSize = PageSize.GetRectangle(destinationDocument.pagesize.ToUpper());
                        if(currentPageSize == null){
                            throw new ArgumentNullException("currentPageSize");
                        }
                        _DocumentTools.CreatePdfFromMultipleImageFiles(currentPageSize,
                                                                       tempFile.TemporaryMergeDocumentPath, 
                                                                       tempFile.TemporaryMergeDocumentName, 
                                                                       tempFile.ImageFilePath, 
                                                                       "*.jpeg *.tiff *.gif *.png *.bmp *.jpg");

                        // The reader stays open until the reassembly loop has copied its pages,
                        // and it is closed there or, if no page is reached, in DeleteTempFiles.
                        tempFile.TempDocumentReader = new PdfReader(Path.Combine(tempFile.TemporaryMergeDocumentPath, tempFile.TemporaryMergeDocumentName));
                        logger.Log(NLog.LogLevel.Info,"Creating temporary PDF from image files {0}",tempFile.TemporaryMergeDocumentName);
                    }
                    else
                    {
                        // Writes the pages listed in Pages, such as "1,3,5", from the source PDF
                        // into a temporary file in the same folder.
                        _DocumentTools.ExtractPdfPageRange(tempFile.Pages, 
                                                           tempFile.DocumentToMergeIntoPath, 
                                                           tempFile.DocumentToMergeInto, 
                                                           tempFile.TemporaryMergeDocumentPath, 
                                                           tempFile.TemporaryMergeDocumentName);
                        tempFile.TempDocumentReader = new PdfReader(Path.Combine(tempFile.TemporaryMergeDocumentPath, tempFile.TemporaryMergeDocumentName));
                        logger.Log(NLog.LogLevel.Info,"Creating temporary PDF from existing PDF file {0}",tempFile.TemporaryMergeDocumentName);
                    }
                }

                // Deferred query that is sorted again on each FirstOrDefault call in the
                // reassembly loop; OrderBy is stable, so inserts with equal betweenstart keep
                // their configuration order.
                var orderedCurrentDestinationInserts = destinationDocument.inserts.OrderBy(i => i.betweenstart);
                #endregion


                #region get number of pages in destination docmuent
                // This count bounds the reassembly loop, so an insert whose betweenstart is below
                // 1 or above the page count adds nothing.
                destinationDocumentPages = _DocumentTools.GetPdfPageCount(Path.Combine(destinationDocument.inputdirectory,
                                                                                                currentDocument));
                totalPageCount = destinationDocumentPages + sourcePageCount;
                #endregion


                #region create PDF document where pages are going to be stored on reassembly and overwriting check

                Document mergedPdfDocument = new Document(PageSize.GetRectangle(destinationDocument.pagesize));
                PdfCopy mergedPdfDocumentWriter = null;

                // SAMEDOC with outputdir SAME writes NEW_ plus docname into the input directory,
                // and SAMEDOC with any other outputdir writes NEW_ plus docname into outputdir.
                // Every other type writes newdocname into outputdir. Both checks ignore case, and
                // FileMode.Create overwrites an existing file of that name.
                if (destinationDocument.type.ToUpper().Equals("SAMEDOC"))
                {
                    if (destinationDocument.outputdir.ToUpper().Equals("SAME"))
                    {
                        mergedPdfDocumentWriter = new PdfCopy(mergedPdfDocument, new FileStream(Path.Combine(destinationDocument.inputdirectory,
                                                                                                "NEW_" + destinationDocument.docname),
                                                                                                FileMode.Create));
                        logger.Log(NLog.LogLevel.Info, "Creating final merge pdf {0} in {1}", destinationDocument.docname, destinationDocument.inputdirectory);
                    }
                    else
                    {
                        mergedPdfDocumentWriter = new PdfCopy(mergedPdfDocument, new FileStream(Path.Combine(destinationDocument.outputdir,
                                                                                                "NEW_" + destinationDocument.docname),
                                                                                                FileMode.Create));
                        logger.Log(NLog.LogLevel.Info, "Creating final merge pdf {0} in separate output dir {1}", destinationDocument.docname, destinationDocument.outputdir);
                    }
                }
                else
                {
                    mergedPdfDocumentWriter = new PdfCopy(mergedPdfDocument, new FileStream(Path.Combine(destinationDocument.outputdir,
                                                                           destinationDocument.newdocname),
                                                                           FileMode.Create));
                    logger.Log(NLog.LogLevel.Info, "Creating final merge pdf {0} in separate output dir, as new document {1}", destinationDocument.docname, destinationDocument.outputdir);
                }

                #endregion 
                

                #region reassemble
            // Reads the original destination, whose pages are copied one by one into the output.
            var fileToImportReader = new PdfReader(Path.Combine(destinationDocument.inputdirectory, destinationDocument.docname));

            // The Document must be open before PdfCopy accepts pages.
            mergedPdfDocument.Open();   

            int importedPageCount = 0;


                // Worked example: a three-page destination with one insert at betweenstart 2,
                // whose temporary file has two pages, yields D1, D2, S1, S2, D3.
                for (int i = 1; i <= destinationDocumentPages; i++)
                {
                
                documentmergerDestinationdocumentInsert insert;

                // Only the first insert with this betweenstart is used, so a second insert at the
                // same page adds no pages.
                insert = orderedCurrentDestinationInserts.FirstOrDefault(f => f.betweenstart == i);

                if(insert != null)
                {
                    
                    // The destination page is copied before the inserted pages, so an insert lands
                    // after page betweenstart, not before it.
                    mergedPdfDocumentWriter.AddPage(mergedPdfDocumentWriter.GetImportedPage(fileToImportReader,i));
                    
                    logger.Log(NLog.LogLevel.Info,"Adding page {0} from current destination pdf {1}",i, Path.Combine(destinationDocument.inputdirectory, destinationDocument.docname));

                    // Matches the temporary file by source id ignoring case and takes the first
                    // one, so when two helpers share an Id only the first one's pages are
                    // inserted; with no match only the destination page is kept.
                    DocumentMergerHelper insertTempFile = tempFileNames.Where(t => t.Id.ToUpper().Equals(insert.sourcedocumentid.ToUpper())).FirstOrDefault();

                    if (insertTempFile != null)
                    {

                        importedPageCount = insertTempFile.TempDocumentReader.NumberOfPages;

                        for (int j = 1; j <= importedPageCount; j++)
                        {
                            mergedPdfDocumentWriter.AddPage(mergedPdfDocumentWriter.GetImportedPage(insertTempFile.TempDocumentReader, j));

                            logger.Log(NLog.LogLevel.Info, "Adding page {0} from temporary merge file {1}", j, Path.Combine(insertTempFile.TemporaryMergeDocumentPath, insertTempFile.TemporaryMergeDocumentName));

                        }

                        // Closes the reader once its pages are copied; DeleteTempFiles calls Close
                        // on it again before deleting the file.
                        insertTempFile.TempDocumentReader.Close();

                    }
                    
                }
                else
                {
                    mergedPdfDocumentWriter.AddPage(mergedPdfDocumentWriter.GetImportedPage(fileToImportReader, i));
                    logger.Log(NLog.LogLevel.Info, "Adding page {0} from current destination pdf {1}", i, Path.Combine(destinationDocument.inputdirectory, destinationDocument.docname));
                }

                
                    
            }
            #endregion
            
                
                #region cleanup
                // Closing the Document completes the PdfCopy output before
                // CheckDeleteOriginalInputFile moves the NEW_ file. The original's reader is
                // closed here too, before that same file may be deleted.
                mergedPdfDocument.Close();
                fileToImportReader.Close();
                DeleteTempFiles(tempFileNames);
                #endregion

                CheckDeleteOriginalInputFile(destinationDocument, deleteOld);
               
            }
        }
        /// <summary>
        /// Replaces the original destination with the merged output; if the original no longer
        /// exists nothing happens, and the NEW_ file stays beside it.
        /// </summary>
        private void CheckDeleteOriginalInputFile(documentmergerDestinationdocument currentDestinationDoc, bool deleteOld)
        {
            // The replacement is read from "NEW_" plus docname in the input directory, which only
            // the SAMEDOC type with outputdir SAME writes, so any other destination keeps its
            // original.
            if (deleteOld && currentDestinationDoc.type.ToUpper().Equals("SAMEDOC") && currentDestinationDoc.outputdir.ToUpper().Equals("SAME"))
            {
                if (File.Exists(Path.Combine(currentDestinationDoc.inputdirectory, currentDestinationDoc.docname)))
                {
                    File.Delete(Path.Combine(currentDestinationDoc.inputdirectory, currentDestinationDoc.docname));
                    // The original is deleted first so the move does not hit an existing target.
                    File.Move(Path.Combine(currentDestinationDoc.inputdirectory, "NEW_" + currentDestinationDoc.docname), Path.Combine(currentDestinationDoc.inputdirectory, currentDestinationDoc.docname));
                }

            } 
        }
        

        /// <summary>
        /// Closes each helper's reader and deletes its temporary file, skipping helpers whose file
        /// is already gone; an exception is rethrown, which stops deletion of the remaining files.
        /// </summary>
        private void DeleteTempFiles(List<DocumentMergerHelper> tempFileNames){
            foreach (DocumentMergerHelper tempFile in tempFileNames)
            {
                if(File.Exists(Path.Combine(tempFile.TemporaryMergeDocumentPath, tempFile.TemporaryMergeDocumentName)))
                {
                    try
                    {
                        // Closes the reader of an insert that the reassembly never reached, e.g. one
                        // whose betweenstart is no page of the destination.
                        tempFile.TempDocumentReader.Close();
                        logger.Log(NLog.LogLevel.Info, "Deleting temporary intputfile {0} ", Path.Combine(tempFile.TemporaryMergeDocumentPath, tempFile.TemporaryMergeDocumentName));
                        File.Delete(Path.Combine(tempFile.TemporaryMergeDocumentPath, tempFile.TemporaryMergeDocumentName));
                        logger.Log(NLog.LogLevel.Info, "Deleted temporary intputfile {0} ", Path.Combine(tempFile.TemporaryMergeDocumentPath, tempFile.TemporaryMergeDocumentName));
                        
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    
                }
            }
        }
        
        /// <summary>
        /// Records one helper per found source, whose temporary file gets a random name with
        /// extension tmp in the source's filepath. IsImageType is true only when the source type
        /// equals "image" exactly, case included. Returns String.Empty after adding a helper, and
        /// returns the incoming pages unchanged when no source matches.
        /// </summary>
        private string CreateTempPagesPdf(string pages, List<DocumentMergerHelper> tempFileNames, ObservableCollection<documentmergerSourcedocument> sourceDocuments, documentmergerDestinationdocumentInsert currentInsert)
        {
            int startpage = currentInsert.betweenstart;
            int endpage = currentInsert.betweenend;
            
            // Exact, case-sensitive id comparison, taking the first match.
            documentmergerSourcedocument sourceDocument = sourceDocuments.Where(i => i.id == currentInsert.sourcedocumentid).FirstOrDefault();

            if (sourceDocument != null)
            {

                // Appends every page number with a trailing comma, which the Substring below
                // strips: pages 1, 3 and 5 give "1,3,5,", then "1,3,5". A source with no page
                // entries leaves pages empty, and Substring then throws
                // ArgumentOutOfRangeException.
                foreach (documentmergerSourcedocumentPagesPage pageNumber in sourceDocument.pages.page)
                {
                    pages = pages + pageNumber.number.ToString() + ",";
                }

                //remove extra comma
                pages = pages.Substring(0, (pages.Length - 1));

                tempFileNames.Add(new DocumentMergerHelper() { 
                                          DocumentToMergeInto = sourceDocument.name, 
                                          DocumentToMergeIntoPath = sourceDocument.filepath,
                                          TemporaryMergeDocumentPath = sourceDocument.filepath, 
                                          TemporaryMergeDocumentName = Path.ChangeExtension(Path.GetRandomFileName(), "tmp"), 
                                          Pages = pages, 
                                          IsImageType = sourceDocument.type.Equals("image"), 
                                          ImageFilePath = sourceDocument.filepath,
                                          Id = sourceDocument.id
                });

                pages = String.Empty;
            }
            return pages;
        }


        /// <summary>
        /// Reads a public property by name through reflection; a null src, or a name GetProperty
        /// cannot find so that it returns null, ends in NullReferenceException.
        /// </summary>
        public static object GetPropValue(object src, string propName)
        {
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }
    }
}
