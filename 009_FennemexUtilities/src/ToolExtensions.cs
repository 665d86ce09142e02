/*
 * Extension methods for strings, points, data rows and readers, nullable values, lists, doubles
 * and byte sequences. Each method is static and stateless and works only on its arguments. List
 * cloning and the rounded comparison rely on PubFuns helpers. The three byte formatters share one
 * pattern: append each byte followed by the separator, then cut the trailing separator when the
 * input is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Text;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Fennemex.Utilities
{

    /// <summary>
    /// 工具扩展方法类
    /// </summary>
    /// <   MEMO>保持PubFuns通用方法类数量尽量少，而针对类型的扩展方法，则放在此类中</  MEMO >
    public static class ToolExtensions
    {
        #region 字符串扩展方法

        public static string TrimEndNewlines(this string inputVal)
        {
            if (inputVal == null)
            {
                return null;
            }
            // TrimEnd strips any run of the characters of Environment.NewLine, in any order, from
            // the end. Trim then also removes leading and trailing whitespace, so "  ab\r\n\r\n"
            // becomes "ab".
            return inputVal.TrimEnd(Environment.NewLine.ToCharArray()).Trim();
        }

        /// <summary>
        /// 使用循环的方法，去掉字符串中的某几个子串。
        /// </summary>
        /// <param name="str">要替换的string</param>
        /// <param name="arr">要替换掉的子串数组</param>
        /// <param name="newValue">用于替换子串的值</param>
        /// <returns></returns>
        public static string Replace(this string str, string[] arr, string newValue)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            string[] bad = arr;
            // Substrings are replaced in array order, so one replacement can create a match for a
            // later one. For example, "abb" with {"ab","bb"} and newValue "b" becomes "bb" and
            // then "b". An empty item makes string.Replace throw ArgumentException.
            foreach (string item in bad)
            {
                str = str.Replace(item, newValue);
            }
            return str;
        }

        //计算a+b
        public static PointF Offset(this PointF p, float x, float y)
        {
            // Adds the offsets componentwise, treating the point as a vector.
            return new PointF(p.X + x, p.Y + y);
        }

        public static PointF Offset(this PointF p, PointF pos)
        {
            return new PointF(p.X + pos.X, p.Y + pos.Y);
        }

        #endregion

        #region DataRow，SqlDataReader读取数据的值方法

        /// <summary>
        /// 获取DataRow当前对象的指定列的值
        /// </summary>
        /// <typeparam name="T">列数据类型</typeparam>
        /// <param name="dtRow">当前DataRow对象</param>
        /// <param name="strColName">列名</param>
        /// <param name="objNullValue">当前行如果为空，要返回的值[为空，则返回default(T)]</param>
        /// <returns>值</returns>
        public static T GetDRValue<T>(this DataRow dtRow, string strColName, T objNullValue)
        {
            // IsNull throws if the column is not in the table. The (T) cast unboxes, so T must
            // match the stored type exactly; an Int32 column read as long throws
            // InvalidCastException.
            if (!dtRow.IsNull(strColName))
            {
                return (T)dtRow[strColName];
            }
            else
            {
                return objNullValue;
            }
        }

        /// <summary>
        /// 获取SqlDataReader指定列的值
        /// </summary>
        /// <typeparam name="T">列数据类型</typeparam>
        /// <param name="drReport">当前SqlDataReader</param>
        /// <param name="strColName">列名</param>
        /// <param name="objNullValue">当前行如果为空，要返回的值[为空，则返回default(T)]</param>
        /// <returns>值</returns>
        public static T GetSDRValue<T>(this SqlDataReader drReport, string strColName, T objNullValue)
        {
            // GetOrdinal throws IndexOutOfRangeException for an unknown column name. As with
            // GetDRValue, T must match the exact boxed column type.
            if (!drReport.IsDBNull(drReport.GetOrdinal(strColName)))
            {
                return (T)drReport[strColName];
            }
            else
            {
                return objNullValue;
            }
        }

        /// <summary>
        /// Maps a null nullable to DBNull.Value so it can be used as a database parameter value.
        /// Otherwise it returns the boxed underlying value.
        /// </summary>
        public static Object ToDBValue<T>(this T? value) where T : struct
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            else
            {
                return value.Value;
            }
        }

        #endregion

        #region List对象扩展方法

        public static List<T> Clone<T>(this List<T> srcList)
        {
            List<T> list = new List<T>();
            // Each element is passed through PubFuns.DeepClone. The new list keeps the same count
            // and order.
            for (int i = 0; i < srcList.Count; i++)
            {
                T t = PubFuns.DeepClone<T>(srcList[i]);
                list.Add(t);
            }
            return list;
        }
        /// <summary>
        /// 浅Clone 相对于深Clone来说，就是一个创建和赋值的过程，我们只要
        /// 创建一个相同字段的类再赋值过去就可以了，不过最好不要用反射，肯定会损
        /// </summary>
        /// <typeparam name="T">泛型</typeparam>
        /// <param name="srcList">原始list</param>
        /// <returns>返回新的list对象</returns>
        public static List<T> ShallowClone<T>(this List<T> srcList) where T : new()
        {
            List<T> list = new List<T>();

            foreach (var info in srcList)
            {
                // Requires a parameterless constructor. Each element is copied by
                // PubFuns.CloneObject with an empty string array.
                T info2 = PubFuns.CloneObject<T>(info, Array.Empty<string>());
                list.Add(info2);
            }
            return list;
        }

        /// <summary>
        /// 释放List中的Image图片
        /// </summary>
        /// <param name="imageList"></param>
        public static void Dispose(this List<Image> imageList)
        {
            // A null or empty list is a no-op. The list is not cleared, so the disposed images
            // stay in it.
            if (imageList == null || imageList.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < imageList.Count; i++)
            {
                imageList[i]?.Dispose();
            }
        }
        #endregion

        #region double数字 扩展方法

        /// <summary>
        /// <para>按照保留小数点与目标比较，也即将inputVal按目标的小数位数四舍五入，然后比较</para>
        /// </summary>
        /// <param name="inputVal"></param>
        /// <param name="targetVal"></param>
        /// <returns></returns>
        public static int CompareWithFixedLength(this double inputVal, double targetVal)
        {
            double curVal = inputVal;
            // With a zero target, inputVal is compared unrounded, so 0.001 against 0 returns 1.
            // Otherwise inputVal is rounded to the decimal places PubFuns reports for the target.
            // If that is 2, then 1.236 against 1.24 rounds to 1.24 and returns 0.
            if (targetVal != 0)
            {
                int intPlaces = PubFuns.GetNumberOfDecimalPlaces(targetVal);
                curVal = Math.Round(inputVal, intPlaces, MidpointRounding.AwayFromZero);
            }
            return curVal.CompareTo(targetVal);
        }

        #endregion

        #region byte转换 扩展方法

        public static string ToBinaryStr(this byte[] bytes, string splitStr = "")
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (bytes != null)
            {
                // Bytes are written last-to-first, each as 8 padded binary digits. With " " as
                // separator, {1, 2} gives "00000010 00000001".
                for (int i = bytes.Length - 1; i >= 0; i--)
                {
                    stringBuilder.Append(Convert.ToString(bytes[i], 2).PadLeft(8, '0')).Append(splitStr);
                }
                if (bytes.Length > 0)
                {
                    // Removes the separator appended after the final byte; an empty separator
                    // removes nothing.
                    stringBuilder.Remove(stringBuilder.Length - splitStr.Length, splitStr.Length);
                }
            }
            return stringBuilder.ToString();
        }

        public static string ToDecStr(this byte[] bytes, string splitStr = "")
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (bytes != null)
            {
                // Bytes are written in their given order as unpadded decimal values, so {1, 255}
                // with "," gives "1,255".
                for (int i = 0; i < bytes.Length; i++)
                {
                    stringBuilder.Append(bytes[i]).Append(splitStr);
                }
                if (bytes.Length > 0)
                {
                    stringBuilder.Remove(stringBuilder.Length - splitStr.Length, splitStr.Length);
                }
            }
            return stringBuilder.ToString();
        }

        public static string ToHexStr(this IList<byte> bytes, string splitStr = "")
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Count; i++)
                {
                    // "X2" gives two uppercase hex digits per byte, so {10, 255} with "-" gives
                    // "0A-FF". Taking IList lets arrays and lists both be formatted.
                    stringBuilder.Append(bytes[i].ToString("X2")).Append(splitStr);
                }
                if (bytes.Count > 0)
                {
                    stringBuilder.Remove(stringBuilder.Length - splitStr.Length, splitStr.Length);
                }
            }
            return stringBuilder.ToString();
        }

        #endregion
    }
}
