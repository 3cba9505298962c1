using System.IO;
using System.Xml.Serialization;

namespace evdeTix
{
    /// <summary>
    /// The merge layout: the source documents, and the destination documents they are inserted into.
    /// </summary>
    public class documentmerger
    {
        [XmlArrayItem("sourcedocument")]
        public documentmergerSourcedocument[] sourcedocuments { get; set; }

        [XmlArrayItem("destinationdocument")]
        public documentmergerDestinationdocument[] destinationdocuments { get; set; }

        /// <summary>
        /// Reads a merge layout from an XML file.
        /// </summary>
        public static documentmerger LoadFromFile(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return (documentmerger)new XmlSerializer(typeof(documentmerger)).Deserialize(stream);
            }
        }
    }

    /// <summary>
    /// A PDF, or a folder of images when type is "image", whose pages are inserted.
    /// </summary>
    public class documentmergerSourcedocument
    {
        public documentmergerSourcedocumentPages pages { get; set; }

        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string filepath { get; set; }

        [XmlAttribute]
        public string type { get; set; }
    }

    public class documentmergerSourcedocumentPages
    {
        [XmlElement("page")]
        public documentmergerSourcedocumentPagesPage[] page { get; set; }
    }

    public class documentmergerSourcedocumentPagesPage
    {
        [XmlAttribute]
        public int number { get; set; }
    }

    /// <summary>
    /// A PDF that receives the inserts, and where its merged version is written.
    /// </summary>
    public class documentmergerDestinationdocument
    {
        [XmlArrayItem("insert")]
        public documentmergerDestinationdocumentInsert[] inserts { get; set; }

        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string docname { get; set; }

        [XmlAttribute]
        public string newdocname { get; set; }

        [XmlAttribute]
        public string inputdirectory { get; set; }

        [XmlAttribute]
        public string outputdir { get; set; }

        [XmlAttribute]
        public string type { get; set; }

        [XmlAttribute]
        public string pagesize { get; set; }

        [XmlAttribute]
        public bool deleteold { get; set; }
    }

    public class documentmergerDestinationdocumentInsert
    {
        [XmlAttribute]
        public string sourcedocumentid { get; set; }

        [XmlAttribute]
        public int betweenstart { get; set; }

        [XmlAttribute]
        public int betweenend { get; set; }
    }
}
