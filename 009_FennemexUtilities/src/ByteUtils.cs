/*
 * Static helpers that convert between byte arrays and integers, floats and strings, in both
 * little- and big-endian byte order. IntToBytes writes the layout that the four-byte path of
 * BytesToInt reads back. ByteToString and StrCut together turn a NUL-padded byte field into text.
 */
using System;
using System.Text;

namespace Fennemex.Utilities
{
    public class ByteUtils
    {
        /// <summary>
        /// Little-endian: four bytes from offset where the array holds them, otherwise only two, so
        /// {0x01,0x02} gives 0x0201 = 513. Null gives 0.
        /// </summary>
        public static int BytesToInt(byte[] src, int offset = 0)
        {
            if (src == null)
            {
                return 0;
            }

            // The two-byte fallback still needs offset+2 bytes, or the indexing throws
            // IndexOutOfRangeException.
            if (src.Length >= offset + 4)
            {
                return src[offset] & 0xFF
                | (src[offset + 1] & 0xFF) << 8
                | (src[offset + 2] & 0xFF) << 16
                | (src[offset + 3] & 0xFF) << 24;
            }

            return src[offset] & 0xFF
                   | (src[offset + 1] & 0xFF) << 8;
        }


        /// <summary>
        /// Big-endian counterpart of BytesToInt: {0x00,0x00,0x02,0x01} gives 513. Unlike
        /// BytesToInt, it always needs four bytes from offset.
        /// </summary>
        public static int BytesToInt2(byte[] src, int offset = 0)
        {
            if (src == null)
            {
                return 0;
            }

            return (int)(((src[offset] & 0xFF) << 24)
                    | ((src[offset + 1] & 0xFF) << 16)
                    | ((src[offset + 2] & 0xFF) << 8)
                    | (src[offset + 3] & 0xFF));
        }




        /// <summary>
        /// Parses base-16 text as a 32-bit two's-complement value, so "1F" gives 31 and "FFFFFFFF"
        /// gives -1. Text that is not hex throws FormatException.
        /// </summary>
        public static int HexToInt(string strHex)
        {
            return Convert.ToInt32(strHex, 16);
        }

        /// <summary>
        /// Little-endian 16-bit read. For example, {0xFF,0x7F} gives 32767, while {0x00,0x80} gives
        /// -32768 after the Int16 cast.
        /// </summary>
        public static Int16 ByteToShort(Byte[] b, int offset)
        {
            return (Int16)(((b[offset]) & 255) | (((b[1 + offset]) << 8) & 65280));
        } 

        /// <summary>
        /// BitConverter uses the machine's byte order, not a fixed one.
        /// </summary>
        public static float ByteToFloat(Byte[] b, int offset = 0)
        {
            return BitConverter.ToSingle(b, offset);
        }

        /// <summary>
        /// Trailing NUL bytes survive the decode, so StrCut can be applied afterwards.
        /// </summary>
        public static string ByteToString(Byte[] b)
        {
            if (b == null)
            {
                return "";
            }

            return Encoding.UTF8.GetString(b);
        }

        /// <summary>
        /// Returns the text before the first NUL character, e.g. "AB\0CD" gives "AB". Null or empty
        /// gives an empty string.
        /// </summary>
        public static string StrCut(string str)
        {


            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }

            int hex = str.IndexOf('\0');
            // The loop body returns on its first pass, so it acts as a single check.
            while (hex >= 0)
            {
                return str.Substring(0,hex);
            }
            return str;
        }


        /// <summary>
        /// The least significant byte comes first, so 513 gives {0x01,0x02,0x00,0x00}.
        /// </summary>
        public static byte[] IntToBytes(int value)
        {
            byte[] src = new byte[4];
            src[3] = (byte)((value >> 24) & 0xFF);
            src[2] = (byte)((value >> 16) & 0xFF);
            src[1] = (byte)((value >> 8) & 0xFF);
            src[0] = (byte)(value & 0xFF);
            return src;
        }
    }
}
