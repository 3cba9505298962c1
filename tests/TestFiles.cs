using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Tests
{
    /// <summary>
    /// Makes the PDFs and images that the tests work on, in a temp folder of their own, and reads
    /// back what a PDF's pages show.
    /// </summary>
    internal static class TestFiles
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "evdeTix-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes an A4 PDF whose pages show their name and number, e.g. "Letter-1".
        /// </summary>
        public static void MakePdf(string folder, string name, int pages)
        {
            using (FileStream stream = new FileStream(Path.Combine(folder, name + ".pdf"), FileMode.Create))
            {
                Document document = new Document(PageSize.A4);
                PdfWriter.GetInstance(document, stream);
                document.Open();
                for (int i = 1; i <= pages; i++)
                {
                    document.NewPage();
                    document.Add(new Paragraph(name + "-" + i));
                }
                document.Close();
            }
        }

        public static string MakeImage(string path, ImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(40, 30))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.SteelBlue);
                }
                bitmap.Save(path, format);
            }
            return path;
        }

        /// <summary>
        /// What each page shows: its text, e.g. "Letter-1", or "image" for a page that draws an
        /// image. Imported pages are looked into, since they draw their content as a form.
        /// </summary>
        public static List<string> PageTexts(string path)
        {
            List<string> texts = new List<string>();
            PdfReader reader = new PdfReader(path);
            for (int i = 1; i <= reader.NumberOfPages; i++)
            {
                texts.Add(Describe(reader.GetPageN(i).GetAsDict(PdfName.Resources), reader.GetPageContent(i)));
            }
            reader.Close();
            return texts;
        }

        private static string Describe(PdfDictionary resources, byte[] content)
        {
            Match text = Regex.Match(Encoding.ASCII.GetString(content), @"\(([^)]*)\)\s*Tj");
            if (text.Success && text.Groups[1].Value.Trim() != "")
            {
                return text.Groups[1].Value;
            }
            PdfDictionary xobjects = resources == null ? null : resources.GetAsDict(PdfName.Xobject);
            if (xobjects != null)
            {
                foreach (PdfName key in xobjects.Keys)
                {
                    PrStream stream = (PrStream)PdfReader.GetPdfObject(xobjects.Get(key));
                    if (PdfName.Image.Equals(stream.Get(PdfName.Subtype)))
                    {
                        return "image";
                    }
                    string inner = Describe(stream.GetAsDict(PdfName.Resources), PdfReader.GetStreamBytes(stream));
                    if (inner != "")
                    {
                        return inner;
                    }
                }
            }
            return "";
        }
    }
}
