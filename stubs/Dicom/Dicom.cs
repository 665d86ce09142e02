// Stand-in for the DICOM library fo-dicom (namespace Dicom), which is not served here.
// Only what 005 AppCode.ExportToDicom and its helpers call: DicomDataset.Add, DicomSequence,
// DicomUID, DicomUIDGenerator, DicomVR.OW, DicomFile.Save. DicomFile.Save writes a DICOM
// Part-10 file: 128-byte preamble, "DICM", group 0002 file meta information, then the dataset
// in explicit VR little endian, elements sorted by tag, values padded to even length (space
// for text, NUL for UIDs and binary values), sequences and items of undefined length.
// Text is encoded as UTF-8 (the caller declares ISO_IR 192) unless an encoding is given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Dicom
{
    public sealed class DicomVR
    {
        internal readonly string Code;
        // OB, OW and SQ carry two reserved bytes and a 4-byte length; the others a 2-byte length.
        internal readonly bool LongLength;
        internal readonly byte Padding;
        // Type of each binary value; null for text VRs.
        internal readonly Type ValueType;

        private DicomVR(string code, bool longLength, byte padding, Type valueType)
        {
            Code = code;
            LongLength = longLength;
            Padding = padding;
            ValueType = valueType;
        }

        internal static readonly DicomVR AS = new DicomVR("AS", false, 0x20, null);
        internal static readonly DicomVR CS = new DicomVR("CS", false, 0x20, null);
        internal static readonly DicomVR DA = new DicomVR("DA", false, 0x20, null);
        internal static readonly DicomVR DS = new DicomVR("DS", false, 0x20, null);
        internal static readonly DicomVR DT = new DicomVR("DT", false, 0x20, null);
        internal static readonly DicomVR IS = new DicomVR("IS", false, 0x20, null);
        internal static readonly DicomVR LO = new DicomVR("LO", false, 0x20, null);
        internal static readonly DicomVR LT = new DicomVR("LT", false, 0x20, null);
        internal static readonly DicomVR PN = new DicomVR("PN", false, 0x20, null);
        internal static readonly DicomVR SH = new DicomVR("SH", false, 0x20, null);
        internal static readonly DicomVR ST = new DicomVR("ST", false, 0x20, null);
        internal static readonly DicomVR TM = new DicomVR("TM", false, 0x20, null);
        internal static readonly DicomVR UI = new DicomVR("UI", false, 0x00, null);
        internal static readonly DicomVR UL = new DicomVR("UL", false, 0x00, typeof(uint));
        internal static readonly DicomVR US = new DicomVR("US", false, 0x00, typeof(ushort));
        internal static readonly DicomVR OB = new DicomVR("OB", true, 0x00, typeof(byte));
        public static readonly DicomVR OW = new DicomVR("OW", true, 0x00, typeof(ushort));
        internal static readonly DicomVR SQ = new DicomVR("SQ", true, 0x00, null);

        // Values as stored: text joined by backslashes; binary values little endian, where a
        // string value is read as backslash-separated numbers.
        internal byte[] Encode<T>(T[] values, Encoding encoding)
        {
            var bytes = new List<byte>();
            if (ValueType == null)
            {
                string text = string.Join("\\", values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
                bytes.AddRange((this == UI ? Encoding.ASCII : encoding).GetBytes(text));
            }
            else
            {
                foreach (object value in values)
                {
                    object[] parts = value is string ? ((string)value).Split('\\').Where(s => s.Trim().Length > 0).ToArray<object>() : new[] { value };
                    foreach (object part in parts)
                    {
                        object v = Convert.ChangeType(part is string ? ((string)part).Trim() : part, ValueType, CultureInfo.InvariantCulture);
                        if (v is byte) bytes.Add((byte)v);
                        else if (v is ushort) bytes.AddRange(BitConverter.GetBytes((ushort)v));
                        else bytes.AddRange(BitConverter.GetBytes((uint)v));
                    }
                }
            }
            if (bytes.Count % 2 != 0)
            {
                bytes.Add(Padding);
            }
            return bytes.ToArray();
        }
    }

    public sealed class DicomUID
    {
        internal readonly string UID;

        internal DicomUID(string uid)
        {
            UID = uid;
        }

        public override string ToString()
        {
            return UID;
        }
    }

    public static class DicomUIDGenerator
    {
        // "2.25." and a new random UUID read as one unsigned 128-bit number in decimal (PS3.5 B.2).
        public static DicomUID GenerateDerivedFromUUID()
        {
            var digits = new List<int> { 0 }; // decimal digits, least significant first
            foreach (char c in Guid.NewGuid().ToString("N"))
            {
                int carry = Convert.ToInt32(c.ToString(), 16);
                for (int i = 0; i < digits.Count; i++)
                {
                    int v = digits[i] * 16 + carry;
                    digits[i] = v % 10;
                    carry = v / 10;
                }
                for (; carry > 0; carry /= 10)
                {
                    digits.Add(carry % 10);
                }
            }
            while (digits.Count > 1 && digits[digits.Count - 1] == 0)
            {
                digits.RemoveAt(digits.Count - 1);
            }
            digits.Reverse();
            return new DicomUID("2.25." + string.Concat(digits));
        }
    }

    public abstract class DicomItem
    {
        internal readonly DicomTag Tag;
        internal readonly DicomVR VR;

        internal DicomItem(DicomTag tag, DicomVR vr)
        {
            Tag = tag;
            VR = vr;
        }

        internal abstract void Write(BinaryWriter writer);

        internal void WriteHeader(BinaryWriter writer, uint length)
        {
            writer.Write(Tag.Group);
            writer.Write(Tag.Element);
            writer.Write(Encoding.ASCII.GetBytes(VR.Code));
            if (VR.LongLength)
            {
                writer.Write((ushort)0);
                writer.Write(length);
            }
            else
            {
                writer.Write((ushort)length);
            }
        }
    }

    internal sealed class DicomElement : DicomItem
    {
        internal readonly byte[] Data;

        internal DicomElement(DicomTag tag, DicomVR vr, byte[] data) : base(tag, vr)
        {
            Data = data;
        }

        internal override void Write(BinaryWriter writer)
        {
            WriteHeader(writer, (uint)Data.Length);
            writer.Write(Data);
        }
    }

    public class DicomSequence : DicomItem
    {
        private readonly List<DicomDataset> _items;

        public DicomSequence(DicomTag tag, params DicomDataset[] items) : base(tag, DicomVR.SQ)
        {
            _items = new List<DicomDataset>(items);
        }

        internal override void Write(BinaryWriter writer)
        {
            WriteHeader(writer, 0xFFFFFFFF);
            foreach (DicomDataset item in _items)
            {
                WriteDelimiter(writer, 0xE000, 0xFFFFFFFF); // Item
                item.Write(writer);
                WriteDelimiter(writer, 0xE00D, 0);          // Item Delimitation Item
            }
            WriteDelimiter(writer, 0xE0DD, 0);              // Sequence Delimitation Item
        }

        private static void WriteDelimiter(BinaryWriter writer, ushort element, uint length)
        {
            writer.Write((ushort)0xFFFE);
            writer.Write(element);
            writer.Write(length);
        }
    }

    public class DicomDataset
    {
        private readonly SortedDictionary<DicomTag, DicomItem> _items = new SortedDictionary<DicomTag, DicomItem>();

        public DicomDataset Add<T>(DicomTag tag, params T[] values)
        {
            return Add(tag.DictionaryVR, tag, values);
        }

        public DicomDataset Add<T>(DicomVR vr, DicomTag tag, params T[] values)
        {
            return Add(new DicomElement(tag, vr, vr.Encode(values, Encoding.UTF8)));
        }

        public DicomDataset Add(DicomTag tag, Encoding encoding, params string[] values)
        {
            return Add(new DicomElement(tag, tag.DictionaryVR, tag.DictionaryVR.Encode(values, encoding)));
        }

        // Like the library, a tag can be added only once to a dataset.
        public DicomDataset Add(params DicomItem[] items)
        {
            foreach (DicomItem item in items)
            {
                if (_items.ContainsKey(item.Tag))
                {
                    throw new ArgumentException("Item already exists in the dataset: " + item.Tag);
                }
                _items.Add(item.Tag, item);
            }
            return this;
        }

        internal string GetString(DicomTag tag)
        {
            DicomItem item;
            return _items.TryGetValue(tag, out item) ? Encoding.UTF8.GetString(((DicomElement)item).Data).TrimEnd('\0', ' ') : string.Empty;
        }

        internal void Write(BinaryWriter writer)
        {
            foreach (DicomItem item in _items.Values)
            {
                item.Write(writer);
            }
        }
    }

    public class DicomFile
    {
        private const string ExplicitVRLittleEndian = "1.2.840.10008.1.2.1";
        private const string ImplementationClassUID = "2.25.169874425917493153061383393340542081843";

        private readonly DicomDataset _dataset;

        public DicomFile(DicomDataset dataset)
        {
            _dataset = dataset;
        }

        /// <summary>
        /// This stub ignores the options argument and always writes explicit VR little endian with
        /// undefined-length sequences, unlike the library, whose writer applies the options it is
        /// given.
        /// </summary>
        public void Save(string fileName, IO.Writer.DicomWriteOptions options = null)
        {
            var meta = new DicomDataset();
            meta.Add(DicomVR.OB, DicomTag.FileMetaInformationVersion, (byte)0, (byte)1);
            meta.Add(DicomTag.MediaStorageSOPClassUID, _dataset.GetString(DicomTag.SOPClassUID));
            meta.Add(DicomTag.MediaStorageSOPInstanceUID, _dataset.GetString(DicomTag.SOPInstanceUID));
            // The transfer syntax is fixed here, whereas the library takes it from the dataset's
            // own transfer syntax when it builds the file meta information.
            meta.Add(DicomTag.TransferSyntaxUID, ExplicitVRLittleEndian);
            meta.Add(DicomTag.ImplementationClassUID, ImplementationClassUID);
            using (var ms = new MemoryStream())
            {
                meta.Write(new BinaryWriter(ms));
                meta.Add(DicomTag.FileMetaInformationGroupLength, (uint)ms.Length);
            }

            using (var writer = new BinaryWriter(File.Create(fileName)))
            {
                writer.Write(new byte[128]);
                writer.Write(Encoding.ASCII.GetBytes("DICM"));
                meta.Write(writer);
                _dataset.Write(writer);
            }
        }
    }
}

namespace Dicom.IO.Writer
{
    // Options of DicomFile.Save; none is set by the callers, so the file is always written as above.
    public class DicomWriteOptions
    {
    }
}

// Namespaces of the library that 005 names in using lines; nothing from them is called.
namespace Dicom.IO.Buffer
{
}

namespace Dicom.Imaging
{
}
