using System;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.exceptions;
using BadPasswordException = iTextSharp.text.exceptions.BadPasswordException;
using System.Drawing.Imaging;
using System.Collections.Generic;
using ZenvaZa.FileSystem.Helpers;

namespace evdeTix
{
    /// <summary>
    /// The PdfDocumentToolsItextSharp class provides a set of utilities build on the iTextSharp PDF framwork.
    /// </summary>
    public class PdfDocumentToolsItextSharp : IPdfDocumentTools
    {
        private FileHelper _helper = new FileHelper();

        /// <summary>
        /// This method appends a single page to an existing pdf file using the method SetTemplate.
        /// </summary>
        /// <param name="sourceFileDirectory">The source files directory.</param>
        /// <param name="sourceFileName">The source file's name.</param>
        /// <param name="destinationFileDirectory">The destination files directory.</param>
        /// <param name="destinationFileName">The destination filename.</param>
        /// <param name="imageFileName">The full filepath of the image that will be added as another single page at the end.</param>
        /// <exception cref="System.ArgumentException">Parameter must not be null or empty.</exception>
        /// <exception cref="System.IO.FileNotFoundException">File does not exist.</exception>
        public void AppendSingleImageToExistingPdf(string sourceFileDirectory, string sourceFileName, string destinationFileDirectory, string destinationFileName, string imageFileName)
        {
            if (String.IsNullOrEmpty(sourceFileDirectory))
            {
                throw new ArgumentException("Parameter must not be null or empty.", sourceFileDirectory);
            }
            if (String.IsNullOrEmpty(sourceFileName))
            {
                throw new ArgumentException("Parameter must not be null or empty.", sourceFileName);
            }
            if (String.IsNullOrEmpty(destinationFileDirectory))
            {
                throw new ArgumentException("Parameter must not be null or empty.", destinationFileDirectory);
            }
            if (String.IsNullOrEmpty(destinationFileName))
            {
                throw new ArgumentException("Parameter must not be null or empty.", destinationFileName);
            }
            if (String.IsNullOrEmpty(imageFileName))
            {
                throw new ArgumentException("Parameter must not be null or empty.", imageFileName);
            }
            String sourcePdfPath = String.Empty;
            String outputPdfPath = String.Empty;
            // Both input files must exist before any output file is created. A failure here leaves
            // the destination untouched.
            if (!File.Exists(Path.Combine(sourceFileDirectory, sourceFileName)))
            {
                throw new FileNotFoundException("File does not exist.", Path.Combine(sourceFileDirectory, sourceFileName));
            }
            if (!File.Exists(imageFileName))
            {         
                throw new FileNotFoundException("File does not exist.", imageFileName);
            }
            try
            {
                // Path.Combine throws ArgumentException on invalid path characters. The catch
                // passes it on unchanged.
                sourcePdfPath = Path.Combine(sourceFileDirectory, sourceFileName);
                outputPdfPath = Path.Combine(destinationFileDirectory, destinationFileName);
            }
            catch(ArgumentException aex)
            {               
                throw;
            }
            PdfReader reader;
            try
            {
                //Instantiate a new PdfReader object on the existing source pdf.
                reader = new PdfReader(new RandomAccessFileOrArray(sourcePdfPath), null);
            }
            catch (InvalidPdfException ipdfex)
            {              
                throw;
            }
            catch (BadPasswordException bpex)
            {             
                throw;
            }
            catch (IllegalPdfSyntaxException ilpdfex)
            {             
                throw;
            }
            //Construct a new page size for the new source pdf file based on the documents first page size.
            //NOTE at the moment its just the first page... so if the pdf contains multiple pages
            //in different sizes the appended single image will resize to the first one.
            iTextSharp.text.Rectangle size = reader.GetPageSizeWithRotation(1);
            Document document = new Document(size);
            //Instantiate a new FileStream object for the output file.
            FileStream fs = new FileStream(outputPdfPath, FileMode.Create, FileAccess.Write);
            //Instantiate a new PdfWriter objct
            PdfWriter writer = PdfWriter.GetInstance(document, fs);
            //Open the Document
            document.Open();
            // Direct content draws at absolute page coordinates, ignoring the document margins, so
            // (0, 0) is the bottom-left corner of each page.
            PdfContentByte cb = writer.DirectContent;
            int i = 1;
            //Loop thru all pages in the original source pdf file
            for (i = 1; i < reader.NumberOfPages + 1; i++)
            {
                // NewPage comes before each import, so every source page gets its own output page.
                // On the first pass it opens the first page after Open.
                document.NewPage();
                if (i == 1)
                {
                    // An invisible one-space chunk on the first output page carries a local
                    // destination named after the source path. This gives the output a named
                    // target on its first page.
                    Chunk dest = new Chunk(" ");
                    dest.SetLocalDestination(sourcePdfPath);
                    document.Add(dest);
                }
                //Import the current source pdf page into the reader object via its page number.
                PdfImportedPage page = writer.GetImportedPage(reader, i);
                //Get the rotation of the current page, we need this info cause the original pdf might contains
                //different page rotations like portrait and landscape eg.
                int rot = reader.GetPageRotation(i);
                if (rot == 90 || rot == 270)
                {
                    // A page rotated by 90 or 270 degrees is drawn with the matrix (0, -1, 1, 0)
                    // so it turns a quarter turn. It is then shifted up by the rotated page height
                    // so the result lands inside the page instead of below the origin. For
                    // example, a rotated page of 842 x 595 is shifted up by 595.
                    cb.AddTemplate(page, 0, -1f, 1f, 0, 0, reader.GetPageSizeWithRotation(i).Height);
                }
                else
                {
                    // Setting the imported page's width and height to the document's page size
                    // makes every unrotated template use the first page's dimensions, whatever
                    // size the source page has.
                    page.Width = document.PageSize.Width;
                    page.Height = document.PageSize.Height;
                    cb.AddTemplate(page,1f,0,0,1,0,0);
                }
            }
            //Construct a new iTextSharp image object based on the supplied imageFileName
            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(imageFileName);
            // The image is stretched to exactly the first page's width and height, so its aspect
            // ratio is not kept.
            image.ScaleAbsolute(size.Width, size.Height);
            //Start a new page
            document.NewPage();
            //Add the image on the new page and the
            //convert the image's width and height to the destination document's size.
            cb.AddImage(image, size.Width, 0f, 0f, size.Height, 0, 0);
            //Close the document object, the outputstream (fs) and the pdfwriter.
            document.Close();
            fs.Close();
            writer.Close();
            //Close the reader object.
            reader.Close();
        }

       
        /// <summary>
        /// This method produces the same result as the 'AppendSingleImageToExistingPdf' method but uses a PdfStamper instead.
        /// The method name though emphasizes the main difference to the first method by using a PdfCopy object iternally.
        /// </summary>
        /// <param name="sourceFileDirectory">The source files directory.</param>
        /// <param name="sourceFileName">The source file's name.</param>
        /// <param name="destinationFileDirectory">The destination files directory.</param>
        /// <param name="destinationFileName">The destination filename.</param>
        /// <param name="endProduct">The finished file version including the added image file.</param>
        /// <param name="imageFileName">The full filepath of the image that will be added as another single page at the end.</param>
        /// <exception cref="System.ArgumentException">Parameter must not be null or empty.</exception>
        /// <exception cref="System.IO.FileNotFoundException">File does not exist.</exception>
        public void AppendSingleImageToExistingPdfCopyVersion(string sourceFileDirectory, string sourceFileName, string destinationFileDirectory, string destinationFileName, string endProduct, string imageFileName)
        {
            if (String.IsNullOrEmpty(sourceFileDirectory))
            {
                throw new ArgumentException("Parameter must not be null or empty.", sourceFileDirectory);
            }
            if (String.IsNullOrEmpty(sourceFileName))
            {
                throw new ArgumentException("Parameter must not be null or empty.", sourceFileName);
            }
            if (String.IsNullOrEmpty(destinationFileDirectory))
            {
                throw new ArgumentException("Parameter must not be null or empty.", destinationFileDirectory);
            }
            if (String.IsNullOrEmpty(destinationFileName))
            {
                throw new ArgumentException("Parameter must not be null or empty.", destinationFileName);
            }
            if (String.IsNullOrEmpty(imageFileName))
            {
                throw new ArgumentException("Parameter must not be null or empty.", imageFileName);
            }
            String sourcePdfPath = String.Empty;
            String outputPdfPath = String.Empty;
            try
            {
                sourcePdfPath = Path.Combine(sourceFileDirectory, sourceFileName);
                outputPdfPath = Path.Combine(destinationFileDirectory, destinationFileName);
            }
            catch (ArgumentException aex)
            {
                throw;
            }
            if (!File.Exists(sourcePdfPath))
            {
                throw new FileNotFoundException("File does not exist.", sourcePdfPath);
            }
            if (!File.Exists(imageFileName))
            {
                throw new FileNotFoundException("File does not exist.", imageFileName);
            }
            PdfReader reader;
            try
            {
                reader = new PdfReader(new RandomAccessFileOrArray(sourcePdfPath), null);
            }
            catch (InvalidPdfException ipdfex)
            {
                throw;
            }
            catch (BadPasswordException bpex)
            {
                throw;
            }
            catch (IllegalPdfSyntaxException ilpdfex)
            {
                throw;
            }        
            Rectangle size = reader.GetPageSizeWithRotation(1);
            Document document = new Document(size);
            PdfCopy writer = new PdfCopy(document, new FileStream(outputPdfPath, FileMode.Create));
            document.Open();
            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(imageFileName);
            // The image is scaled to the size of the first source page, which is also the size of
            // the blank page it will cover.
            image.ScaleAbsolute(size.Width, size.Height);
            int i = 1;
            // Page numbers in PdfReader start at 1, so the loop runs from 1 to NumberOfPages
            // inclusive.
            while (i < reader.NumberOfPages + 1)
            {
                PdfImportedPage page = writer.GetImportedPage(reader, i);
                writer.AddPage(page);
                i++;
            }
            // This adds a blank last page of the first page's size with rotation 0. The image is
            // stamped onto it in the second pass, because PdfCopy only copies existing pages and
            // cannot draw content.
            writer.AddPage(size,0);
            // The first pass must be closed and fully written before the intermediate file at
            // destinationFileName is read back below.
            document.Close();
            reader.Close();
            writer.Close();
            Document doc = new Document(size);
            // The finished file is written as endProduct in the destination directory. The
            // intermediate file at destinationFileName stays on disk next to it.
            FileStream outputfs = new FileStream(Path.Combine(destinationFileDirectory, endProduct), FileMode.Create, FileAccess.Write);
            PdfReader srcReader = new PdfReader(outputPdfPath);
            PdfStamper stamper = new PdfStamper(srcReader, outputfs);
            // The last page of the intermediate file is always the blank page added above, so the
            // over-content of that page receives the image.
            PdfContentByte cb = stamper.GetOverContent(srcReader.NumberOfPages);
            // The matrix (width, 0, 0, height, 0, 0) draws the image filling the whole page from
            // the bottom-left corner.
            cb.AddImage(image, size.Width, 0f, 0f, size.Height, 0, 0);
            doc.Close();
            stamper.Close();
            outputfs.Close();
            srcReader.Close();
        }

        /// <summary>
        /// Converts a byte array to a bitmap.
        /// </summary>
        /// <param name="byteArray">The image data.</param>
        /// <returns>The bitmap read from the data.</returns>
        public static System.Drawing.Bitmap BytesToBitmap(byte[] byteArray)
        {
            // GDI+ keeps reading from the source stream for as long as an image decoded from it is
            // in use, so the stream is left open for the bitmap.
            MemoryStream ms = new MemoryStream(byteArray);
            return (System.Drawing.Bitmap)System.Drawing.Image.FromStream(ms);
        }
       
        /// <summary>
        /// Converts an image to a PDF file.
        /// </summary>
        /// <param name="imageData">The image data.</param>
        /// <param name="pageSize">The page size.</param>
        /// <returns>A byte array containing the pdf document.</returns>
        public byte[] CreatePdf(byte[] imageData, Rectangle pageSize)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // All margins are zero, so the image placed at (0, 0) and scaled to the page size
                // covers the whole page.
                Document doc = new Document(pageSize, 0, 0, 0, 0);
                PdfWriter wri = PdfWriter.GetInstance(doc, ms);
                doc.Open();

                PdfContentByte cb = wri.DirectContent;

                // Read the image data as a tiff image (.tiff and .tif)
                RandomAccessFileOrArray ra = new RandomAccessFileOrArray(imageData);

                // Only frame 1 of the TIFF data is read. iTextSharp numbers TIFF pages from 1, and
                // further frames of a multi-page TIFF are ignored.
                Image img = iTextSharp.text.pdf.codec.TiffImage.GetTiffImage(ra, 1);
                // Set absolute position and scale the image to page size

                img.SetAbsolutePosition(0, 0);
                // ScaleAbsolute stretches the image to the page's width and height without keeping
                // its aspect ratio.
                img.ScaleAbsolute(pageSize.Width, pageSize.Height);
                cb.AddImage(img);

                // The document is closed before ToArray so that the complete PDF, including the
                // trailer, is in the memory stream.
                doc.Close();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// This method creates a pdf file from any of the supported image formats that iTextSharp
        /// can consume. The importance of this method is the ability to handling multiple files and not only a single one!
        /// (This method/class does not verfy the integrity of the pdf output file.)
        /// </summary>
        /// <param name="size">Size of the document.</param>
        /// <param name="directory">The directory.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="imagePath">The imagepath.</param>
        /// <param name="filter">The filter.</param>
        /// <exception cref="System.ArgumentNullException">Parameter must not be null</exception>
        /// <exception cref="System.ArgumentException">Parameter must not be null or empty</exception>
        /// <exception cref="System.IO.DirectoryNotFoundException"></exception>
        /// <exception cref="System.ArgumentException">Parameter must not be null</exception>
        /// <exception cref="System.ArgumentException">Parameter must not be null.</exception>
        /// <exception cref="System.IO.DirectoryNotFoundException"></exception>
        /// <remarks>
        /// <para>This method throws second layer exceptions. The exceptions that are thrown by iTextSharp will pass into this method's methods and pass automatically up to the caller of this method so nothing is actually caught in this method.
        /// Exceptions that are thrown in this library are possibly directory not found, the parameter could be null or empty, illegal arguments access and memory access violations. As well a possible ITextSharp exception
        /// </para>
        /// </remarks>
        public void CreatePdfFromMultipleImageFiles(Rectangle size, string directory, string fileName, string imagePath, string filter = "*.*")
        {
            if (size == null)
            {
                throw new ArgumentNullException("Parameter must not be null", "size");
            }
            if (String.IsNullOrEmpty(directory))
            {
                throw new ArgumentException("Parameter must not be null or empty", directory);
            }

            if (!Directory.Exists(directory))
            {
                throw new DirectoryNotFoundException(String.Format("Direcory {0} could not be found.", directory));
            }

            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Parameter must not be null", "filename");
            }
            if (String.IsNullOrEmpty(imagePath))
            {
                throw new ArgumentException("Parameter must not be null.", "imagePath");
            }
            if (!Directory.Exists(imagePath))
            {
                throw new DirectoryNotFoundException(String.Format("Image {0} could not be found.", imagePath));
            }
            Document document = new Document(size, 0, 0, 0, 0);
            string fqfn;
            try
            {
                fqfn = Path.Combine(directory, fileName);
            }
            catch (ArgumentException ex)
            {
                throw;
            }

            // The output file is created or truncated before any image is read, so a failing image
            // leaves a partial file behind.
            PdfWriter.GetInstance(document, new FileStream(fqfn, FileMode.Create));
            document.Open();
            // If the directory matches no files, nothing is added to the document.
            document.NewPage();
            List<string> fileNames = _helper.GetFullPathOfAllFilesInDirectory(imagePath, filter);
            foreach (var filename in fileNames)
            {
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(filename);
                // ScaleToFit keeps the aspect ratio and shrinks the image until it fits inside the
                // page. With zero margins, it can use the full page.
                image.ScaleToFit(document.PageSize.Width, document.PageSize.Height);
                document.Add(image);
                // Each image is followed by a page break. iTextSharp ignores NewPage on a page
                // that has no content, so no blank page is left at the end.
                document.NewPage();
            }
            
            document.Close();
        }

        /// <summary>
        /// This method creates a pdf document that contains a single image.
        /// </summary>
        /// <param name="size">Size of the document.</param>
        /// <param name="directory">The directory for the output.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="imagePath">The full path to the image - For example: 'c:\myimages\myimage.png' - needs filename and extension as well.</param>
        /// <param name="overwrite">If true, the pdf document will be created or overwritten - Otherwise an existing file with the same name is opened and written to.</param>
        /// <example>
        /// <para>This method should be used in conjunction with a try catch block: 
        /// <code>Dim pdfUtils As New PdfDocumentTools()
        ///     Try
        ///         pdfUtils.CreatePdfFromSingleImageFile(PageSize.A4, "your directory", "filename.pdf", "full path to image file", True)
        ///     Catch ex As Exception
        ///        
        ///     End Try
        /// </code>
        /// </para>
        /// </example>
        /// <exception cref="System.ArgumentNullException">Parameter must not be null</exception>
        /// <exception cref="System.ArgumentException">Parameter must not be null or empty</exception>
        /// <exception cref="System.IO.DirectoryNotFoundException"></exception>
        /// <exception cref="System.ArgumentException">Parameter must not be null</exception>
        /// <exception cref="System.ArgumentException">Parameter must not be null.</exception>
        /// <exception cref="System.IO.FileNotFoundException"></exception>
        /// <remarks>
        /// <para>This method throws second layer exceptions. The exceptions that are thrown by iTextSharp will pass into this method's methods and pass automatically up to the caller of this method so nothing is actually caught in this method.
        /// Exceptions that are thrown in this library are possibly directory not found, the parameter could be null or empty, illegal arguments access and memory access violations. As well a possible ITextSharp exception
        /// </para>
        /// </remarks>
        public void CreatePdfFromSingleImageFile(Rectangle size, string directory, string fileName, string imagePath, bool overwrite)
        {
            if (size == null)
            {
                throw new ArgumentNullException("Parameter must not be null", "size");
            }
            if (String.IsNullOrEmpty(directory))
            {
                throw new ArgumentException("Parameter must not be null or empty", directory);
            }

            if (!Directory.Exists(directory))
            {
                throw new DirectoryNotFoundException(String.Format("Direcory {0} could not be found.", directory));
            }

            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Parameter must not be null", "filename");
            }
            if (String.IsNullOrEmpty(imagePath))
            {
                throw new ArgumentException("Parameter must not be null.", "imagePath");
            }
            if (!File.Exists(imagePath))
            {
                throw new FileNotFoundException(String.Format("Image {0} could not be found.", imagePath));
            }
            iTextSharp.text.Image image;
            Document document = new Document(size, 0, 0, 0, 0);
            string fqfn = Path.Combine(directory, fileName);
            if (overwrite)
            {              
                // FileMode.Create makes a new file or truncates an existing one.
                PdfWriter.GetInstance(document, new FileStream(fqfn, FileMode.Create));
                image = iTextSharp.text.Image.GetInstance(imagePath);
            }
            else
            {
                // FileMode.Truncate requires the file to exist and throws FileNotFoundException
                // otherwise. The file is emptied before writing, so no old bytes remain.
                PdfWriter.GetInstance(document, new FileStream(fqfn, FileMode.Truncate));
                document.NewPage();
                image = iTextSharp.text.Image.GetInstance(imagePath);
            }
            // The writer is attached before Open, which is the order iTextSharp requires.
            document.Open();
            document.Add(image);
            document.Close();
        }


        /// <summary>
        /// Converts an image to a byte array.
        /// </summary>
        /// <param name="imageIn">The image.</param>
        /// <returns>A byte array containing the image</returns>
        public byte[] ImageToByteArray(System.Drawing.Image imageIn)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Images are saved as TIFF because CreatePdf reads its input only as TIFF data, so
                // the output of this method can be passed straight to it.
                imageIn.Save(ms, ImageFormat.Tiff);
                return ms.ToArray();
            }
        }

       

        /// <summary>
        /// Selects a specific a page range from a source pdf and copies the pages to a new document and file.
        /// </summary>
        /// <param name="pageRanges">The page ranges. Mulitple ranges - 11-33,44-33 - or single range - 22-33 -can be specified.  Single pages can as well be specified - 11,2,3,4,5,6 -</param>
        /// <param name="sourceFileDirectory">The source files directory.</param>
        /// <param name="sourceFilename">The source file's name.</param>
        /// <param name="destinationFileDirectoy">The destination files directory.</param>
        /// <param name="destinationFileName">The destination filename.</param>
        public string ExtractPdfPageRange(string pageRanges, string sourceFileDirectory, string sourceFilename, string destinationFileDirectoy, string destinationFileName)
        {
            if (String.IsNullOrEmpty(pageRanges))
            {
                throw new ArgumentException("Argument must not be null or empty.", "pageRanges");
            }
            if (String.IsNullOrEmpty(sourceFileDirectory))
            {
                throw new ArgumentException("Argument must not be null or empty.", "sourceFileDirectory");
            }
            if (String.IsNullOrEmpty(sourceFilename))
            {
                throw new ArgumentException("Argument must not be null or empty.", "sourceFilename");
            }
            if (String.IsNullOrEmpty(destinationFileName))
            {
                throw new ArgumentException("Argument must not be null or empty.", "destinationFileName");
            }
            if (!System.IO.Directory.Exists(sourceFileDirectory))
            {
                throw new System.IO.DirectoryNotFoundException(String.Format("Directory {0} could not be found.", sourceFileDirectory));
            }
            try
            {
                // File.Exists returns false, rather than throwing, for malformed paths. In that
                // case this also reports a missing file.
                if (!System.IO.File.Exists(Path.Combine(sourceFileDirectory, sourceFilename)))
                {
                    throw new FileNotFoundException("File does not exist.", sourceFilename);
                }
            }
            catch (ArgumentException aex)
            {
                throw;
            }
            //Check if the pageRanges string contains any of the characters '-', ',', '0-9'
            System.Text.RegularExpressions.Regex rge = new System.Text.RegularExpressions.Regex("[,0-9-]");
            // IsMatch succeeds when at least one of these characters appears anywhere in the
            // string. The actual parsing of the ranges is left to SelectPages.
            if (!rge.IsMatch(pageRanges))
            {
                throw new ArgumentException("Argument must only contain the characters ',','-' and '0-9'", pageRanges);
            }
            string sourceFqfn = Path.Combine(sourceFileDirectory, sourceFilename);
            string destinationFqfn = Path.Combine(destinationFileDirectoy, destinationFileName);
            PdfReader reader; 
            try
            {
                //Instantiate a new PdfReader object on the existing source pdf.
                reader = new PdfReader(new RandomAccessFileOrArray(sourceFqfn), null);
            }
            catch(Exception ex)
            {              
                throw;
            }
            //Select the pages from the new/source pdf with the help of the moden selectPages method
            reader.SelectPages(pageRanges);
            PdfCopy writer;
            // The document size comes from the first selected page, not from page 1 of the
            // original file.
            Rectangle size = reader.GetPageSizeWithRotation(1);
            Document document = new Document(size);
            // The count is taken after selection, so it is the number of pages that will be
            // copied.
            int n = reader.NumberOfPages;      
            writer = new PdfCopy(document, new FileStream(destinationFqfn, FileMode.Create));
            document.Open();
            int i = 1; 
                while (i < n + 1)
                {
                    writer.AddPage(writer.GetImportedPage(reader, i));
                    i++;
                }
            // The document is closed before the reader so that the copied pages are written out
            // while their source is still open.
            document.Close();
            reader.Close();
            writer.Close();
            return destinationFqfn;
        }


        public string ConcatenateMultiplePdfFiles(List<string> sourceFiles, string destinationFilePath, string destinationFileName)
        {
            if (String.IsNullOrEmpty(destinationFilePath))
            {
                throw new ArgumentException("Argument must not be null or empty.", "destinationFilePath");
            }
            if (String.IsNullOrEmpty(destinationFileName))
            {
                throw new ArgumentException("Argument must not be null or empty.", "destinationFileName");
            }
            if (sourceFiles == null)
            {
                throw new ArgumentException("Argument must not be null or empty", "sourceFiles");
            }
            if (!(sourceFiles.Count > 0))
            {
                throw new ArgumentException("Argument must contain entries.", "sourceFiles");
            }
            if (!System.IO.Directory.Exists(destinationFilePath))
            {
                throw new System.IO.DirectoryNotFoundException(String.Format("Directory {0} could not be found.", destinationFilePath));
            }
            //Compile the absolut path for the new destination pdf file.
            string destinationAbsolutPath = Path.Combine(destinationFilePath, destinationFileName);        
            // The default page size is only a starting value, because every page sets its own size
            // before it is created.
            Document document = new Document();
            var outputStream = new FileStream(destinationAbsolutPath, FileMode.Create);
            try
            {
                PdfWriter writer = PdfWriter.GetInstance(document, outputStream);
                document.Open();
                PdfContentByte contentByte = writer.DirectContent;
                foreach (string fileName in sourceFiles)
                {
                    // Each source file gets its own reader. Its pages are appended in list order,
                    // after the pages of all earlier files.
                    PdfReader pdfReader = new PdfReader(fileName);
                    int totalReaderPages = pdfReader.NumberOfPages;
                    for (int currentReaderPageNumber = 1; currentReaderPageNumber <= totalReaderPages; currentReaderPageNumber++)
                    {
                        //use the actual source pdf file, manage the pages margins and rotation
                        document.SetPageSize(pdfReader.GetPageSizeWithRotation(currentReaderPageNumber));
                        document.NewPage();
                        PdfImportedPage page = writer.GetImportedPage(pdfReader, currentReaderPageNumber);
                        int rotation = pdfReader.GetPageRotation(currentReaderPageNumber);
                        if (rotation == 90 || rotation == 270)
                        {
                            // Rotated pages are turned a quarter turn and shifted up by the
                            // rotated height, the same way as in AppendSingleImageToExistingPdf.
                            contentByte.AddTemplate(page, 0, -1f, 1f, 0, 0, pdfReader.GetPageSizeWithRotation(currentReaderPageNumber).Height);
                        }
                        else
                        {
                            // The identity matrix copies unrotated pages at their original scale
                            // and position.
                            contentByte.AddTemplate(page, 1f, 0, 0, 1, 0, 0);
                        }
                    }
                    // Writes this file's pages out, so its reader can be closed.
                    writer.FreeReader(pdfReader);
                    pdfReader.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure during merging, including a missing or unreadable source file, is
                // wrapped in a general Exception with the original as its inner exception, once
                // the output stream is closed.
                outputStream.Close();
                throw new Exception("There has an unexpected exception occured during the pdf merging process.", ex);
            }
            // Closing the document writes the trailer and closes the output stream through the
            // writer.
            document.Close();
            return destinationAbsolutPath;
        }

        /// <summary>
        /// This method consumes the full path to an pdf file and returns a page size object based on the file's first page.
        /// </summary>
        /// <param name="fullPathToPdf">The full path to the pdf on disc.</param>
        /// <returns>A page size object - the dimensions of the page</returns>
        public Rectangle GetDocumentPageSize(string fullPathToPdf)
        {
            if (String.IsNullOrEmpty(fullPathToPdf))
            {
                throw new ArgumentException("Parameter must not be null or empty", "fullPathToPdf");
            }
            if (!File.Exists(fullPathToPdf))
            {
                throw new FileNotFoundException("File does not exist.", "fullPathToPdf");
            }
            PdfReader reader = new PdfReader(fullPathToPdf);
            // GetPageSize ignores the page's rotation. A landscape-rotated portrait page therefore
            // reports its unrotated width and height, unlike GetPageSizeWithRotation used
            // elsewhere.
            Rectangle size = reader.GetPageSize(1);
            reader.Close();
            return size;
        }

        /// <summary>
        /// This method consumes the full path to an pdf file and returns the page count.
        /// Returns 0 if the file does not have a pdf extension.
        /// </summary>
        /// <param name="filepath">The filepath.</param> 
        /// <returns>Returns an integer. The documents overall page count.</returns>
        public int GetPdfPageCount(string filepath)
        {
            // Zero is returned for files that are not PDFs, so it cannot be told apart from a
            // failure to count.
            int pageCount = 0;
            try
            {
                //Checks for file extension PDF including .pdf, .Pdf as well as .PDF
                string ext = Path.GetExtension(filepath);
                // The comparison is case-insensitive, so .pdf, .Pdf and .PDF all qualify. Any
                // other extension, or a path without an extension, leaves the count at 0 without
                // opening the file.
                if (ext != null && ext.ToUpper().Equals(".PDF"))
                {
                    var pdf = new PdfReader(filepath);
                    pageCount = pdf.NumberOfPages;
                    pdf.Close();
                }
            }
            catch (PdfException pex)
            {
                // Only PdfException is caught here and rethrown. Other exceptions, such as I/O
                // errors, pass up unchanged.
                throw pex;
            }
            return pageCount;
        }

    }
}
