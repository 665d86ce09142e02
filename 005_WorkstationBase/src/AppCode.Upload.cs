/*
 * Uploads an ECG data file to a remote server and turns the JSON reply into a result code. It also
 * works on a tagged binary ECG buffer. It reads selected fields into a TORTEFENFileInfo, and it
 * rewrites string or int fields in place. The two update methods turn the hex key into an int and
 * look up the field's byte offset in the supplied dictionary. At that offset they expect a 4-byte
 * length followed by the value bytes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Fennemex.Common;
using Fennemex.Utilities;
using Fennemex.DAL;


using System.Text;
using System.Linq;


namespace Workstation.Base
{
    public partial class AppCode
    {

        /// <summary>
        /// 上传心电图数据文件
        /// </summary>
        /// <param name="remoteUrl">远程服务器的url</param>
        /// <param name="rptInfo">就诊信息</param>
        /// <param name="respMessage">返回的消息</param>
        /// <returns>-1上传出错，0失败，1成功</returns>
        public static int UploadTortefen(string remoteUrl, PropertyReportInfo rptInfo, out string respMessage)
        {
            // Starts at -1 and ends as -1 on a transport error, 0 on a rejected or unreadable
            // reply, and 1 on success.
            int flag = -1;
            List<UploadFile> files;
            NameValueCollection parameters;
            string responstText;
            string dataFileId = string.Empty;
            string uploadMessage = string.Empty;

            respMessage = string.Empty;

            files = new List<UploadFile>();
            // The file is opened for reading only, while other processes may still read or write
            // it.
            files.Add(new UploadFile()
            {
                FileKeyName = ZQConfig.UPLOAD_ECG_DATA_FILE_ID,
                Filename = Path.GetFileName(rptInfo.FilePath),
                ContentType = "application/octet-stream",
                Stream = File.Open(rptInfo.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
            });

            parameters = new NameValueCollection();
            parameters.Add(ZQConfig.UPLOAD_ECG_NO, $"{rptInfo.Id}");

            // A non-empty uploadMessage from the upload call is treated as a transport error,
            // whatever responstText holds.
            responstText = HttpService.UploadFiles(remoteUrl, ZQConfig.UPLOAD_ECG_DATE_FILE_URL, files, parameters, out uploadMessage);

            if (string.IsNullOrWhiteSpace(uploadMessage))
            {
                dataFileId = string.Empty;
                if (!string.IsNullOrWhiteSpace(responstText))
                {
                    // A reply that is not a JSON object, or that lacks a key, is swallowed here.
                    // dataFileId then keeps whatever it held when the exception was thrown.
                    try
                    {
                        var resultData = (JObject)JsonConvert.DeserializeObject(responstText);
                        dataFileId = resultData[ZQConfig.UPLOAD_ECG_DATE_ID].ToString();
                        respMessage = resultData[ZQConfig.UPLOAD_ECG_DATE_MESSAGE].ToString();
                    }
                    catch { }
                }

                // Success only when the id field is exactly the text "0". Any other value,
                // including an empty one after a failed parse, gives 0.
                if (string.Equals("0", dataFileId))
                {
                    flag = 1;
                }
                else
                {
                    flag = 0;
                }
            }
            else
            {
                flag = -1;
                // The transport error text is passed back to the caller in place of a server
                // message.
                respMessage = uploadMessage;
            }
            return flag;
        }

        /// <summary>
        /// 将二进制转换成ECG解析数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static TORTEFENFileInfo ConvertBytesToECGFileData(object data)
        {
            // data must really be a byte[], because every read below casts it and a wrong type
            // throws InvalidCastException.
            TORTEFENFileInfo result = null;
            // 心电图数据文件关键字
            var eccgNos = TORTEFENConfig.EcgNos;

            // 循环读取数据
            result = new TORTEFENFileInfo();
            // Each key listed in TORTEFENConfig.EcgNos is copied from the buffer into the result,
            // before the special-case fields below.
            for (var i = 0; i < eccgNos.Length; i++) {
                SetEcgOptionBytes(result, eccgNos[i], GetEcgOption(eccgNos[i], data));
            }

            // 获取版本数据
            var baseLayout = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_BASE_LAYOUT, (byte[])data);
            if (!string.IsNullOrWhiteSpace(baseLayout))
            {
                // 设置版本
                TORTEFENParseUtils.SetOpt(result, TORTEFENConfig.ECG_NO_BASE_LAYOUT, baseLayout + "");
            }

            // 获取类型
            var type = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_TYPE, (byte[])data);
            // The rhythm index field is copied only when the base type value is 7.
            if (type == 7)
            {
                SetEcgOptionBytes(result, TORTEFENConfig.ECG_NO_C_RHYINDEX, GetEcgOption(TORTEFENConfig.ECG_NO_C_RHYINDEX, data));
            }

            // 生日
            var birthday = TORTEFENParseUtils.GetDate(TORTEFENConfig.ECG_NO_PATIENT_BIRTHDAY, (byte[])data);
            if (!string.IsNullOrWhiteSpace(birthday))
            {
                // Parsed with the current culture, so the same text can give different dates on
                // different machines. Text that does not parse throws a FormatException that is
                // not caught here.
                var br = DateTime.Parse(birthday, CultureInfo.CurrentCulture);
                TORTEFENParseUtils.SetOpt(result, TORTEFENConfig.ECG_NO_PATIENT_BIRTHDAY, br);
            }

            var patientRace = TORTEFENParseUtils.GetString(TORTEFENConfig.ECG_NO_PATIENT_RACE, (byte[])data);
            // Uses IsNullOrEmpty, so a whitespace-only race is still stored, unlike the trimmed
            // text fields around it.
            if (!string.IsNullOrEmpty(patientRace))
            {
                TORTEFENParseUtils.SetOpt(result, TORTEFENConfig.ECG_NO_PATIENT_RACE, patientRace);
            }

            // 科室
            var depairments = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_PATIENT_DEPARTMENTS, (byte[])data);
            if (!string.IsNullOrWhiteSpace(depairments))
            {
                TORTEFENParseUtils.SetOpt(result, TORTEFENConfig.ECG_NO_PATIENT_DEPARTMENTS, depairments + "");
            }

            // 病床号
            var bedNo = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_PATIENT_BED_NUMBER, (byte[])data);
            if (!string.IsNullOrWhiteSpace(bedNo))
            {
                TORTEFENParseUtils.SetOpt(result, TORTEFENConfig.ECG_NO_PATIENT_BED_NUMBER, bedNo + "");
            }

            // 体检结论
            var ecgResult = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_RESULT_ADVICE, (byte[])data);
            // Minnesota医嘱/结论/诊断
            var ecgResultMinnesota = TORTEFENParseUtils.GetCutString(TORTEFENConfig.ECG_NO_RESULT_MINNESOTA, (byte[])data);
            // 获取导联系统数据
            var lead = TORTEFENParseUtils.GetInt(TORTEFENConfig.ECG_NO_BASE_LEAD_SYSTEM, (byte[])data);

            // The advice text is stored only when the lead system value is 0. With any other lead
            // system it is dropped even if present.
            if (!string.IsNullOrWhiteSpace(ecgResult) && lead == 0)
            {
                TORTEFENParseUtils.SetOpt(result, TORTEFENConfig.ECG_NO_RESULT_ADVICE, ecgResult + "");
            }

            // The Minnesota text is kept whenever it is not empty, whatever the lead system.
            if (!string.IsNullOrEmpty(ecgResultMinnesota))
            {
                TORTEFENParseUtils.SetOpt(result, TORTEFENConfig.ECG_NO_RESULT_MINNESOTA, ecgResultMinnesota + "");
            }

            return result;
        }



        /// <summary>
        /// 更新字符串数据
        /// </summary>
        /// <param name="dic">数据字典</param>
        /// <param name="no"></param>
        /// <param name="by"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] UpdateEcgStringData(Dictionary<int, int> dic, string no, ref byte[] by, string data)
        {
            var offset = 0;
            // 判断是否存在键值
            if (dic.ContainsKey(ByteUtils.HexToInt(no)))
            {
                offset = dic[ByteUtils.HexToInt(no)];
                // 获取数据长度
                var len = BitConverter.ToInt32(by, offset);

                var byteList = ((byte[])by).ToList<byte>();
                // Removes the old value bytes that follow the 4-byte prefix.
                byteList.RemoveRange(offset + 4, len);

                // 重新编码数据
                var byData = Encoding.UTF8.GetBytes(data);

                // 数据长度重新赋值
                var byDataLen = ByteUtils.IntToBytes(byData.Length);

                // The old prefix is swapped for the new length, then the UTF-8 bytes go in after
                // it. The buffer grows or shrinks as a result. For example, replacing a 6-byte
                // value with "AB" (2 bytes) moves every later byte 4 positions earlier, so offsets
                // in dic past this field no longer match.
                byteList.RemoveRange(offset, 4);
                byteList.InsertRange(offset, (IEnumerable<byte>)byDataLen);
                byteList.InsertRange(offset + 4, byData);
                by = byteList.ToArray();
            }

            // Returns the same array now held in by.
            return by;
        }

        /// <summary>
        /// 更新int数据
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="no"></param>
        /// <param name="by"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] UpdateEcgIntData(Dictionary<int, int> dic, string no, ref byte[] by, int data)
        {
            var offset = 0;
            if (dic.ContainsKey(ByteUtils.HexToInt(no)))
            {
                offset = (int)dic[ByteUtils.HexToInt(no)];
                var byInt = ByteUtils.IntToBytes(data);
                // Writes a length of 4 and then the 4 value bytes in place. The array keeps its
                // size, so the field is assumed to already hold 4 bytes.
                int intLen = 4;
                Array.Copy(ByteUtils.IntToBytes(intLen), 0, by, offset, 4);
                Array.Copy(byInt, 0, by, offset + 4, intLen);
            }

            // Returns the array that was modified in place, or returns it unchanged when the key
            // is absent.
            return by;
        }
    }
}
