/*
 * Reads and writes a tagged binary record format. Its layout is a header with marks, an MD5 hex
 * digest and an entry count at byte 41, then a catalog of 8-byte (tag, offset) pairs from byte
 * 128, then items each stored as a 4-byte length followed by data. The SetOpt overloads and
 * AddTagData queue tagged items on a TORTEFENFileInfo, and ConvertECGFileDataToBytes lays them out
 * and fixes every offset. The readers go the other way: ReadCatalogContent maps tags to offsets,
 * GetOpt slices one item, and the typed getters decode it. The waveform helpers turn interleaved
 * 16-bit sample frames into per-lead PointD arrays and back into short arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using Fennemex.Utilities;

namespace Fennemex.Common
{
    /// <summary>
    /// 经典数据解析工具
    /// </summary>
    public static class TORTEFENParseUtils
    {
        /// <summary>
        /// 经典数据是否加密
        /// </summary>
        public static bool IsEncrypted = false;

        /// <summary>
        /// 读取目录内容数量
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static int ReadCatalogCount(byte[] bytes)
        {
            // Takes the four bytes at 41..44, where ConvertECGFileDataToBytes writes the count
            // most significant byte first. A buffer shorter than 45 bytes makes Array.Copy throw.
            byte[] cnt = new byte[4];

            Array.Copy(bytes, 41, cnt, 0, 4);
            return ByteUtils.BytesToInt2(cnt);
        }

        /// <summary>
        /// 获取目录内容
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns>key：Tag；value：偏移</returns>
        public static Dictionary<int, int> ReadCatalogContent(byte[] bytes)
        {
            // The header count is trusted only up to how many whole 8-byte pairs fit after byte
            // 128. The loop stops at whichever limit comes first.
            int cnt = ReadCatalogCount(bytes);
            Dictionary<int, int> ret = new Dictionary<int, int>();
            int cur = 0;
            int start = 0;
            int tag = 0;
            int size = 0;

            // The bound (Length - 136) / 8 keeps start + 8 within the buffer. For a 144-byte
            // buffer it gives 1, so pairs at 128..135 and 136..143 are read.
            for (cur = 0; cur < cnt && cur <= (bytes.Length - 128 - 8) / 8; cur++)
            {
                start = 128 + cur * 8;
                byte[] tagByte = new byte[4];
                Array.Copy(bytes, start, tagByte, 0, 4);
                tag = ByteUtils.BytesToInt(tagByte);
                // The second four bytes of each pair hold the absolute offset of the item's length
                // prefix, despite the variable name.
                start = 128 + cur * 8 + 4;
                byte[] sizeBt = new byte[4];
                Array.Copy(bytes, start, sizeBt, 0, 4);
                size = ByteUtils.BytesToInt(sizeBt);
                // A repeated tag overwrites the earlier one, so the last catalog entry wins.
                // Writers append duplicates without checking.
                ret[tag] = size;
            }
            return ret;
        }

        /// <summary>
        /// 获取选项
        /// </summary>
        /// <param name="no"></param>
        /// <param name="by"></param>
        /// <returns></returns>
        public static byte[] GetOpt(string no, byte[] by)
        {
            byte[] ret = null;
            int start = 0;
            byte[] cnt;
            int size = 0;

            // The catalog is parsed outside the try, so an exception there reaches the caller
            // instead of being logged.
            Dictionary<int, int> catalog = ReadCatalogContent(by);
            try
            {
                // The key string is turned into the numeric tag through ByteUtils.HexToInt, while
                // the writers encode it with Convert.ToInt32(no, 16).
                if (catalog.ContainsKey(ByteUtils.HexToInt(no)))
                {
                    start = catalog[ByteUtils.HexToInt(no)];//获取目录中偏移
                    // The offset must leave room for the 4-byte length prefix.
                    if (start < 0 || start > by.Length - 4)
                    {
                        Logger.CreateLog("键:" + no + "---偏移超出范围:" + start);
                        return null;
                    }
                    cnt = new byte[4];
                    Array.Copy(by, start, cnt, 0, 4);
                    size = ByteUtils.BytesToInt(cnt);

                    // Example: offset 200, length 10 and a 300-byte buffer pass because 10 <= 300
                    // - 200 - 4 = 96. Bytes 204..213 are then returned.
                    if (size < 0 || size > by.Length - start - 4)
                    {
                        Logger.CreateLog("键:" + no + "---长度超出范围:" + size);
                        return null;
                    }

                    ret = new byte[size];
                    Array.Copy(by, start + 4, ret, 0, size);
                }
            }
            catch (Exception e)
            {
                // Any other failure is logged and yields null, the same as a missing tag.
                Logger.CreateLog("键:" + no + "---" + e);
            }

            return ret;
        }

        /// <summary>
        /// 获取整形数据
        /// </summary>
        /// <param name="no"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int? GetInt(string no, byte[] b)
        {
            // A missing or out-of-range item gives null rather than 0, so callers can tell
            // "absent" apart from a stored zero.
            byte[] ret = GetOpt(no, b);

            if (ret != null)
            {
                return ByteUtils.BytesToInt(ret);
            }
            return null;
        }

        /// <summary>
        /// 获取浮点型数据
        /// </summary>
        /// <param name="no"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static float? GetFloat(String no, byte[] b)
        {
            byte[] ret = GetOpt(no, b);

            if (ret != null)
            {
                return ByteUtils.ByteToFloat(ret);
            }
            return null;
        }

        /// <summary>
        /// 获取日期
        /// </summary>
        /// <param name="no"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static string GetDate(String no, byte[] b)
        {
            // Expects the six-int layout that SetOpt(DateTime) writes. Failures come back as an
            // empty string from ByteToDate.
            return ByteToDate(GetOpt(no, b));
        }

        /// <summary>
        /// 获取编码后的文本
        /// </summary>
        /// <param name="no"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static string GetCutString(String no, byte[] b)
        {
            // The raw string is passed through ByteUtils.StrCut before any decryption.
            string ret = ByteUtils.StrCut(GetString(no, b));

            // Only these two keys are decrypted, and only while IsEncrypted is set. The match is
            // exact string equality, so the key text must be identical to the config constants.
            if (IsEncrypted && (no == TORTEFENConfig.ECG_NO_PATIENT_ID || no == TORTEFENConfig.ECG_NO_PATIENT_NAME))//已加密的患者ID和患者姓名，则解密
            {
                return AESEncrypt.DecryptFromBase64(ret, "");
            }

            return ret;
        }

        /// <summary>
        /// 获取文本
        /// </summary>
        /// <param name="no"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static string GetString(String no, byte[] b)
        {
            return ByteUtils.ByteToString(GetOpt(no, b));
        }

        /// <summary>
        /// 字节数组时间解析
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteToDate(byte[] bytes)
        {
            // Every failure in the block below is swallowed, so the result is either a formatted
            // date or an empty string.
            string date = "";
            try
            {
                List<String> year = new List<String>();
                int ele;
                // The six ints are stored second, minute, hour, day, month, year, as written by
                // SetOpt(DateTime).
                for (int i = 0; i < 6; i++)
                {
                    ele = ByteUtils.BytesToInt(bytes, i * 4);
                    // Index 4 is the month, which is stored zero-based. Stored 4 becomes 5 and is
                    // padded to "05".
                    if (i == 4)
                    {
                        ele += 1;
                    }
                    // Only values 0..9 get a leading zero. Years, two-digit values and negatives
                    // are used as they are.
                    if (ele < 0 || ele > 9)
                    {
                        year.Add(ele.ToString());
                        continue;
                    }
                    year.Add("0" + ele);
                }
                // Reversing puts year, month and day first. The first three become the date part
                // and the remaining hour, minute and second become the time part.
                year.Reverse();
                string[] dates = new string[] { year[0], year[1], year[2] };
                year.RemoveRange(0, 3);

                date = date + string.Join("-", dates) + " " + string.Join(":", year.ToArray());
                // A result starting with "0" is treated as unset. An all-zero field gives
                // "00-01-00 00:00:00" and is cleared to "".
                if (date.StartsWith("0"))
                {
                    date = "";
                }
            }
            catch (Exception)
            {

            }

            return date;
        }

        /// <summary>
        /// 获取波形信息，根据心电图类型区分导联数（导联数 = 数组第一维个数）
        /// </summary>
        /// <param name="waveformBytes"></param>
        /// <param name="leadCnt"></param>
        /// <param name="timeMs"></param>
        /// <param name="ecgType"></param>
        /// <param name="machineType"></param>
        /// <param name="samplingRate"></param>
        /// <param name="rhythmLeadIndex">节律波导联编号，主要针对多导和十五导，默认为0</param>
        /// <returns></returns>
        public static Dictionary<int, PointD[]> GetWaveformData(byte[] waveformBytes, int leadCnt, int timeMs, int ecgType, int machineType, int samplingRate, int rhythmLeadIndex = 0)
        {
            // A non-positive lead count gives null, while null waveform bytes give an empty
            // dictionary.
            if (leadCnt <= 0)
                return null;

            Dictionary<int, PointD[]> ret = new Dictionary<int, PointD[]>();
            if (waveformBytes != null)
            {
                // Sample count per lead. For example, 10000 ms at 500 Hz gives 5000 samples.
                int dataCount = timeMs * samplingRate / 1000;

                // For ecgType 6 or 7 only one lead is returned, keyed by rhythmLeadIndex. The
                // buffer layout is inferred from its length.
                if (ecgType == 6 || ecgType == 7)//节律波
                {
                    PointD[] rData = new PointD[dataCount];

                    // One 16-bit value per sample with no status word, so PointD gets only the
                    // value.
                    if (waveformBytes.Length == dataCount * 2)//单导波形数据
                    {
                        for (int i = 0; i < dataCount; i++)
                        {
                            rData[i] = new PointD(ByteUtils.ByteToShort(waveformBytes, i * 2));
                        }
                    }
                    else if (waveformBytes.Length == dataCount * 13 * 2)//十三导波形数据
                    {
                        int id = 13 * 2;
                        for (int i = 0; i < dataCount; i++)
                        {
                            int idOffset = i * id;
                            int lead2 = ByteUtils.ByteToShort(waveformBytes, idOffset + 24);
                            rData[i] = new PointD(ByteUtils.ByteToShort(waveformBytes, idOffset + rhythmLeadIndex * 2), lead2, ECG.CHECK_STATU_PACE(lead2));
                        }
                    }
                    else if (waveformBytes.Length >= dataCount * 2 * 2)//十五导波形数据
                    {
                        int dataLeads = dataCount * 2;
                        for (int i = 0; i < dataCount; i++)
                        {
                            int lead2 = ByteUtils.ByteToShort(waveformBytes, i * 2);
                            rData[i] = new PointD(ByteUtils.ByteToShort(waveformBytes, dataLeads + i * 2), lead2, ECG.CHECK_STATU_PACE(lead2));
                        }
                    }

                    ret.Add(rhythmLeadIndex, rData);
                    return ret;
                }

                int reLeadCount;
                //根据导联数量创建数组
                for(int i = 0; i < leadCnt; i++)
                {
                    reLeadCount = i;
                    // For 15 leads, leads 12..14 are stored under keys 15..17, which leaves 12..14
                    // unused. ConvertEcgDataToShort then uses key 18 for status.
                    if (leadCnt == 15 && i >= 12)//特殊处理十五导波形数据
                        reLeadCount += 3;
                    ret[reLeadCount] = new PointD[dataCount];
                }

                int oneByteCnt;
                // Each sample frame holds leadCnt values followed by one status short. With 12
                // leads that is 26 bytes, with the status at byte 24 of each frame. The buffer
                // length is not checked, so it must hold dataCount full frames.
                oneByteCnt = (leadCnt + 1) * 2;

                for(int i = 0; i < dataCount; i++)
                {
                    //每个采样点的数据信息
                    int id = i * oneByteCnt;

                    //获取脉冲标记
                    int j = ByteUtils.ByteToShort(waveformBytes, id + (leadCnt) * 2);
                    //根据j检测是否是起搏点
                    bool p = ECG.CHECK_STATU_PACE(j);

                    for (int k = 0; k < leadCnt; k++)
                    {
                        int reK = k;
                        if (leadCnt == 15 && k >= 12)
                            reK += 3;

                        // Every lead's point for this sample carries the same status word and pace
                        // flag.
                        ret[reK][i] = new PointD(ByteUtils.ByteToShort(waveformBytes, id + k * 2), j, p);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// 将实时数据转换成十二导联波形数据
        /// </summary>
        /// <param name="rawData">实时数据，长度必须是19的倍数</param>
        /// <param name="relatedLeads">受影响的导联</param>
        /// <param name="convertToShort">转换成short</param>
        /// <returns></returns>
        public static Dictionary<int, PointD[]> GetLeadWaveData(int[] rawData, short[] dataArray, Lead[] relatedLeads, bool convertToShort = true)
        {
            Dictionary<int, PointD[]> ret = new Dictionary<int, PointD[]>();

            // The input must be whole groups of 19 ints, one status followed by lead values. A
            // partial tail group would index past the result arrays.
            int counts = rawData.Length / 19;
            for (int i = 0; i < rawData.Length; i += 19)
            {
                int val = 0;
                bool isPace = false;
                // The status is masked to 15 bits and mirrored into dataArray at the same
                // position. dataArray must be at least as long as rawData.
                dataArray[i] = (short)(rawData[i] & 0x7FFF);
                val = dataArray[i];
                isPace = ECG.CHECK_STATU_PACE(val);
                foreach (Lead l in relatedLeads)
                {
                    // The lead slot is the last two decimal digits of Index. For example, Index
                    // 101 gives slot 1, which for i = 38 reads rawData[40] into sample 38 / 19 =
                    // 2.
                    int leadOpt = l.Index % 100;
                    if (!ret.ContainsKey(leadOpt))
                    {
                        ret.Add(leadOpt, new PointD[counts]);
                    }
                    int cur = i + 1 + leadOpt;
                    // Values are clamped to the short range before the cast. The clamped value is
                    // also written back into the caller's rawData.
                    if (rawData[cur] < -32768)
                        rawData[cur] = -32768;
                    else if (rawData[cur] > 32767)
                        rawData[cur] = 32767;

                    dataArray[cur] = (short)rawData[cur];
                    PointD f = new PointD(dataArray[cur], val, isPace);
                    ret[leadOpt][i / 19] = f;
                }
            }
            return ret;
        }

        /// <summary>
        /// 转换波形数据为本地数组
        /// </summary>
        /// <param name="leadsData"></param>
        /// <returns></returns>
        public static Dictionary<int, short[]> ConvertEcgDataToShort(Dictionary<int, PointD[]> leadsData, bool includeStatus = false)
        {
            Dictionary<int, short[]> ret = new Dictionary<int, short[]>();

            foreach (KeyValuePair<int, PointD[]> lead in leadsData)
            {
                // Keeps only each point's Val and drops status and pace information.
                short[] pos = Array.ConvertAll(lead.Value, pData => pData.Val);
                ret[lead.Key] = pos;
            }

            if (includeStatus)
            {
                // The status row is taken from whichever lead the dictionary enumerates first, so
                // leadsData must not be empty. It is stored under key 18, past the 15-lead remap
                // range.
                PointD[] stNum = leadsData.ElementAt(0).Value;
                int pointCnt = stNum.Length;
                ret[18] = new short[pointCnt];
                for (int i = 0; i < pointCnt; i++)
                {
                    short j = (short)stNum[i].Statu;
                    ret[18][i] = j;
                }
            }

            return ret;
        }

        /// <summary>
        /// 设置文本值
        /// </summary>
        /// <param name="ecgFile"></param>
        /// <param name="ecgNo"></param>
        /// <param name="data"></param>
        public static void SetOpt(TORTEFENFileInfo ecgFile, string ecgNo, string data)
        {
            // Each overload appends one item in call order. The hex key becomes the catalog tag,
            // for example "0A" becomes 10.
            ECGData ecgData = new ECGData();
            ((ECGCatalog)ecgData.Catalog).Chapter = Convert.ToInt32(ecgNo, 16);
            ((ECGContent)ecgData.Content).Data = Encoding.UTF8.GetBytes(data);
            ((ECGContent)ecgData.Content).Size = ((byte[])((ECGContent)ecgData.Content).Data).Length;
            // Size counts UTF-8 bytes, not characters, so a non-ASCII character adds more than
            // one.
            ecgFile.DataList.Add(ecgData);
        }

        /// <summary>
        /// 设置整形值
        /// </summary>
        /// <param name="ecgFile"></param>
        /// <param name="ecgNo"></param>
        /// <param name="data"></param>
        public static void SetOpt(TORTEFENFileInfo ecgFile, string ecgNo, int data)
        {
            ECGData ecgData = new ECGData();
            ((ECGCatalog)ecgData.Catalog).Chapter = Convert.ToInt32(ecgNo, 16);
            ((ECGContent)ecgData.Content).Data = ByteUtils.IntToBytes(data);
            ((ECGContent)ecgData.Content).Size = 4;
            ecgFile.DataList.Add(ecgData);
        }

        /// <summary>
        /// 设置浮点型值
        /// </summary>
        /// <param name="ecgFile"></param>
        /// <param name="ecgNo"></param>
        /// <param name="data"></param>
        public static void SetOpt(TORTEFENFileInfo ecgFile, String ecgNo, float data)
        {
            ECGData ecgData = new ECGData();
            ((ECGCatalog)ecgData.Catalog).Chapter = Convert.ToInt32(ecgNo, 16);
            ((ECGContent)ecgData.Content).Data = BitConverter.GetBytes(data);
            ((ECGContent)ecgData.Content).Size = 4;
            // Uses BitConverter's machine byte order, unlike the int overloads, which go through
            // ByteUtils.IntToBytes.
            ecgFile.DataList.Add(ecgData);
        }

        /// <summary>
        /// 设置时间值
        /// </summary>
        /// <param name="ecgFile"></param>
        /// <param name="ecgNo"></param>
        /// <param name="data"></param>
        public static void SetOpt(TORTEFENFileInfo ecgFile, String ecgNo, DateTime data)
        {
            ECGData ecgData = new ECGData();

            byte[] year = ByteUtils.IntToBytes(data.Year);

            // The month is stored zero-based. ByteToDate adds the 1 back.
            byte[] month = ByteUtils.IntToBytes(data.Month - 1);

            byte[] date = ByteUtils.IntToBytes(data.Day);

            byte[] hour = ByteUtils.IntToBytes(data.Hour);

            byte[] minute = ByteUtils.IntToBytes(data.Minute);

            byte[] second = ByteUtils.IntToBytes(data.Second);

            // The order is second, minute, hour, day, month, year, giving 24 bytes in total, which
            // ByteToDate reverses when reading.
            byte[] time = second.Concat(minute.Concat(hour.Concat(date.Concat(month.Concat(year)))
                    )).ToArray();
            ((ECGCatalog)ecgData.Catalog).Chapter = Convert.ToInt32(ecgNo, 16);
            ((ECGContent)ecgData.Content).Data = time;
            ((ECGContent)ecgData.Content).Size = 6 * 4;
            ecgFile.DataList.Add(ecgData);
        }

        /// <summary>
        /// 设置波形值
        /// </summary>
        /// <param name="ecgFile"></param>
        /// <param name="ecgNo"></param>
        /// <param name="data"></param>
        public static void SetOpt(TORTEFENFileInfo ecgFile, String ecgNo, short[] data)
        {
            ECGData ecgData = new ECGData();
            byte[] val;
            int countTo;
            byte[] valSt;
            int stCount;

            ((ECGCatalog)ecgData.Catalog).Chapter = Convert.ToInt32(ecgNo, 16);
            // Two bytes per sample in BitConverter order, packed contiguously.
            val = new byte[data.Length * 2];

            countTo = 0;
            for (stCount = 0; stCount < data.Length; stCount++)
            {
                valSt = BitConverter.GetBytes(data[stCount]);
                val[countTo] = valSt[0];
                val[countTo + 1] = valSt[1];
                countTo += 2;
            }
            ((ECGContent)ecgData.Content).Data = val;
            ((ECGContent)ecgData.Content).Size = data.Length * 2;
            ecgFile.DataList.Add(ecgData);
        }

        /// <summary>
        /// 设置二进制值
        /// </summary>
        /// <param name="ecgFile"></param>
        /// <param name="ecgNo"></param>
        /// <param name="data"></param>
        public static void SetOpt(TORTEFENFileInfo ecgFile, String ecgNo, byte[] data)
        {
            ECGData ecgData = new ECGData();

            // A null array adds nothing, so the tag is simply missing on read.
            if (data != null)
            {
                ((ECGCatalog)ecgData.Catalog).Chapter = Convert.ToInt32(ecgNo, 16);
                ((ECGContent)ecgData.Content).Data = data;
                ((ECGContent)ecgData.Content).Size = ((byte[])((ECGContent)ecgData.Content).Data).Length;
                ecgFile.DataList.Add(ecgData);
            }
        }

        /// <summary>
        /// 生成文件内容：头部标记、MD5、目录数量（大端，偏移41），目录自128起（标签、偏移），随后各项（长度、数据）
        /// </summary>
        /// <param name="ecgFile"></param>
        /// <returns></returns>
        public static byte[] ConvertECGFileDataToBytes(TORTEFENFileInfo ecgFile)
        {
            int count = ecgFile.DataList.Count;
            // Item data starts right after the 128-byte header and the catalog of 8 bytes per
            // entry.
            int offset = 128 + count * 8;
            using (MemoryStream content = new MemoryStream())
            {
                foreach (ECGData data in ecgFile.DataList)
                {
                    // Each entry's offset points at its length prefix. With two entries and a
                    // first item of 10 bytes, the offsets are 144 and 158. Running the method
                    // again recomputes them.
                    data.Catalog.Pages = offset + (int)content.Length;
                    content.Write(ByteUtils.IntToBytes(data.Content.Size), 0, 4);
                    // Writes exactly Size bytes, so Size must not exceed the Data length.
                    content.Write(data.Content.Data, 0, data.Content.Size);
                }
                byte[] body = content.ToArray();
                using (MD5 md5 = MD5.Create())
                {
                    // The digest covers only the item bytes, not the header or catalog. It is
                    // stored as 32 lowercase hex characters.
                    ecgFile.Marks.Md5 = string.Concat(md5.ComputeHash(body).Select(b => b.ToString("x2")));
                }
                ecgFile.Marks.Catalog_count = count;

                byte[] ret = new byte[offset + body.Length];
                // At most 8 mark bytes are copied. Byte 8 and bytes 45..127 stay zero.
                Array.Copy(ecgFile.Marks.Marks, 0, ret, 0, Math.Min(8, ecgFile.Marks.Marks.Length));
                // The ASCII digest occupies bytes 9..40, ending just before the count at 41.
                Encoding.ASCII.GetBytes(ecgFile.Marks.Md5, 0, 32, ret, 9);
                ret[41] = (byte)(count >> 24);
                ret[42] = (byte)(count >> 16);
                ret[43] = (byte)(count >> 8);
                ret[44] = (byte)count;
                for (int i = 0; i < count; i++)
                {
                    // Tags and offsets go through IntToBytes, matching the BytesToInt calls in
                    // ReadCatalogContent.
                    Array.Copy(ByteUtils.IntToBytes(ecgFile.DataList[i].Catalog.Chapter), 0, ret, 128 + i * 8, 4);
                    Array.Copy(ByteUtils.IntToBytes(ecgFile.DataList[i].Catalog.Pages), 0, ret, 128 + i * 8 + 4, 4);
                }
                Array.Copy(body, 0, ret, offset, body.Length);
                return ret;
            }
        }

        /// <summary>
        /// 添加标签数据
        /// </summary>
        /// <param name="ecgFile"></param>
        /// <param name="ecgNo"></param>
        /// <param name="data"></param>
        public static void AddTagData(this TORTEFENFileInfo ecgFile, String ecgNo, byte[] data)
        {
            ECGData ecgData;
            // Same as SetOpt(byte[]), but callable as an extension method. Size comes directly
            // from data.Length.
            if (data != null)
            {
                ecgData = new ECGData();
                ((ECGCatalog)ecgData.Catalog).Chapter = Convert.ToInt32(ecgNo, 16);
                ((ECGContent)ecgData.Content).Data = data;
                ((ECGContent)ecgData.Content).Size = data.Length;

                ecgFile.DataList.Add(ecgData);
            }
        }
    }
}
