/*
 * Plain data holders for an ECG file's parts. ECGMarks carries a byte array, a digest string and a
 * catalogue count. ECGCatalog gives a chapter number and a page count. ECGContent holds a size and
 * a byte block, and ECGData joins one catalogue entry with one content block. Every property reads
 * or writes its field directly, with no checks.
 */
namespace Fennemex.Common
{
    public class ECGMarks
    {
        private byte[] marks;
        public byte[] Marks
        {
            get { return marks; }
            set { marks = value; }
        }

        private string md5;
        public string Md5
        {
            get { return md5; }
            set { md5 = value; }
        }

        private int catalog_count;
        public int Catalog_count
        {
            get { return catalog_count; }
            set { catalog_count = value; }
        }

        public ECGMarks()
        {
            // Marks starts as 8 zero bytes, but the setter accepts any array, including null or
            // one of another length, so readers should not assume 8.
            Marks = new byte[8];
        }
    }

    public class ECGCatalog
    {
        private int chapter;
        public int Chapter
        {
            get { return chapter; }
            set { chapter = value; }
        }

        private int pages;

        public int Pages
        {
            get { return pages; }
            set { pages = value; }
        }
    }

    public class ECGContent
    {
        /// <summary>
        /// Size is stored apart from Data and never derived from Data.Length, so code that fills
        /// one must set the other to match.
        /// </summary>
        int size;
        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        private byte[] data;
        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }
    }

    /// <summary>
    /// Pairs a catalogue entry with its content block; both are created with the pair.
    /// </summary>
    public class ECGData
    {
        public ECGData()
        {
            _catalog = new ECGCatalog();
            _content = new ECGContent();
        }

        ECGCatalog _catalog;
        public ECGCatalog Catalog
        {
            get { return _catalog; }
            set { _catalog = value; }
        }

        private ECGContent _content;
        public ECGContent Content
        {
            get { return _content; }
            set { _content = value; }
        }
    }
}
