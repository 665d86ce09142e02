/*
 * Static helpers send HTTP requests through HttpWebRequest and return either the reply text or a
 * code string. They report failures through the out parameter errMsg instead of throwing.
 * GetWebRequest sends an optional UTF-8 JSON body with custom headers and reads the reply as text.
 * UploadFiles builds a multipart/form-data body by hand from form fields and file streams.
 * DownloadFile streams the reply into a temporary file and copies it to the destination; on an
 * error reply it passes the body to getResponseData, which parses it with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Fennemex.Utilities
{
    /// <summary>
    /// Http web 服务
    /// </summary>
    public class HttpService
    {
        /// <summary>
        /// get请求
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="method"></param>
        /// <param name="lstHeader"></param>
        /// <param name="json"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public static string GetWebRequest(string uri, string method, List<KeyValueParam> lstHeader, string json, out string errMsg)
        {
            // errMsg starts empty so a caller can test it for failure, and result stays empty on
            // every path that fails before the reply is read.
            errMsg = "";
            string result = string.Empty;
            try
            {
                // WebRequest.Create picks the request type from the URI scheme, so a non-HTTP
                // scheme fails the cast and the general catch turns it into errMsg.
                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(uri);
                if (webReq != null)
                {
                    // With default credentials, the current Windows identity is offered when the
                    // server asks for authentication.
                    webReq.UseDefaultCredentials = true;
                    // The verb is upper-cased, so "post" is sent as "POST"; a null method throws
                    // here and ends in the general catch.
                    webReq.Method = method.ToUpper();
                    webReq.ContentType = "application/json";
                    //header
                    if (lstHeader != null && lstHeader.Count > 0)
                    {
                        foreach (KeyValueParam keyValueParam in lstHeader)
                        {
                            // The indexer replaces any earlier value, so a key repeated in
                            // lstHeader keeps its last value; headers that HttpWebRequest reserves
                            // throw ArgumentException here and are caught below.
                            webReq.Headers[keyValueParam.Key] = keyValueParam.Value;
                        }
                    }
                    //传输内容
                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        // A null, empty or whitespace-only json sends no body at all.
                        byte[] buf = Encoding.UTF8.GetBytes(json);
                        if (buf != null && buf.Length > 0)
                        {
                            // ContentLength counts bytes, not characters: for example "é" is one
                            // character but two UTF-8 bytes.
                            webReq.ContentLength = buf.Length;
                            // The body must be written and its stream closed before GetResponse is
                            // called.
                            Stream reqStream = webReq.GetRequestStream();
                            reqStream.Write(buf, 0, buf.Length);
                            reqStream.Close();
                        }
                    }
                    // GetResponse throws WebException for error statuses such as 404 or 500, so
                    // only successful replies reach the reading code.
                    using (HttpWebResponse resp = (HttpWebResponse)webReq.GetResponse())
                    {
                        using (Stream stream = resp.GetResponseStream())
                        {
                            // The reply is always decoded as UTF-8, whatever charset the server
                            // declares.
                            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                            result = reader.ReadToEnd();
                            reader.Close();
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // ex.Response is null when no reply arrived, for example on a timeout or a name
                // lookup failure; the null-conditional then yields a null stream, which using
                // accepts. An error body is written to the console and is not returned.
                using (Stream stream = (ex.Response as HttpWebResponse)?.GetResponseStream())
                {
                    if (stream != null)
                    {
                        StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                        Console.WriteLine(reader.ReadToEnd());
                        reader.Close();
                        stream.Close();
                    }
                }
                // errMsg joins the exception message with a stack trace, and the method returns
                // the empty result.
                var trace = new StackTrace().ToString();
                errMsg = ex.Message + Environment.NewLine + trace;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message + Environment.NewLine + ex.StackTrace;
            }
            return result;
        }

        /// <summary>
        /// 文件上传
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="method"></param>
        /// <param name="files"></param>
        /// <param name="values"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public static string UploadFiles(string uri, string method, List<UploadFile> files, NameValueCollection values, out string errMsg)
        {
            // As in GetWebRequest, an empty errMsg marks success and an empty result marks
            // failure.
            errMsg = "";
            string result = "";
            try
            {
                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(uri);
                if (webReq != null)
                {
                    webReq.UseDefaultCredentials = true;
                    // The verb is used exactly as given here, without upper-casing.
                    webReq.Method = method;
                    // The boundary is a run of dashes followed by the current tick count in
                    // hexadecimal. It changes with every call, and the header declares it without
                    // the two extra leading dashes.
                    string boundary = "-----------------------------" + DateTime.Now.Ticks.ToString("x", System.Globalization.NumberFormatInfo.InvariantInfo);
                    webReq.ContentType = "multipart/form-data; boundary=" + boundary;
                    // In the body, each part starts with "--" followed by the declared boundary,
                    // so the prefix is added only after the header has been set.
                    boundary = "--" + boundary;
                    using (Stream stream = webReq.GetRequestStream())
                    {
                        if (values != null)
                        {
                            // Each field is written as a delimiter line, a Content-Disposition
                            // header, a blank line, then the value and a line break.
                            foreach (string key in values.Keys)
                            {
                                byte[] formitembytes = Encoding.UTF8.GetBytes(boundary + Environment.NewLine);
                                stream.Write(formitembytes, 0, formitembytes.Length);
                                formitembytes = Encoding.UTF8.GetBytes(string.Format("Content-Disposition: form-data; name=\"{0}\"{1}{1}", key, Environment.NewLine));
                                stream.Write(formitembytes, 0, formitembytes.Length);
                                formitembytes = Encoding.UTF8.GetBytes(values[key] + Environment.NewLine);
                                stream.Write(formitembytes, 0, formitembytes.Length);
                            }
                        }
                        // Each file part carries a filename and a Content-Type header, then the
                        // raw bytes of file.Stream from its current position. A null files list
                        // throws here.
                        foreach (var file in files)
                        {
                            byte[] filesbytes = Encoding.UTF8.GetBytes(boundary + Environment.NewLine);
                            stream.Write(filesbytes, 0, filesbytes.Length);
                            filesbytes = Encoding.UTF8.GetBytes(string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"{2}", file.Name, file.Filename, Environment.NewLine));
                            stream.Write(filesbytes, 0, filesbytes.Length);
                            filesbytes = Encoding.UTF8.GetBytes(string.Format("Content-Type: {0}{1}{1}", file.ContentType, Environment.NewLine));
                            stream.Write(filesbytes, 0, filesbytes.Length);
                            file.Stream.CopyTo(stream);
                            filesbytes = Encoding.UTF8.GetBytes(Environment.NewLine);
                            stream.Write(filesbytes, 0, filesbytes.Length);
                        }
                        // The final delimiter is the boundary followed by "--", which ends the
                        // multipart body.
                        byte[] endbytes = Encoding.UTF8.GetBytes(boundary + "--");
                        stream.Write(endbytes, 0, endbytes.Length);
                        stream.Close();
                        stream.Dispose();
                    }
                    // The whole reply is buffered in memory and then decoded as UTF-8.
                    using (WebResponse resp = webReq.GetResponse())
                    {
                        using (Stream stream = resp.GetResponseStream())
                        {
                            using (MemoryStream memStream = new MemoryStream())
                            {
                                stream.CopyTo(memStream);
                                result = Encoding.UTF8.GetString(memStream.ToArray());
                            }
                        }
                    }
                }
                // Success returns the reply text with errMsg still empty.
                return result;
            }
            catch (WebException ex)
            {
                // As in GetWebRequest, any error body goes to the console only.
                using (Stream stream = (ex.Response as HttpWebResponse)?.GetResponseStream())
                {
                    if (stream != null)
                    {
                        StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                        Console.WriteLine(reader.ReadToEnd());
                        reader.Close();
                        stream.Close();
                    }
                }
                var trace = new StackTrace().ToString();
                errMsg = ex.Message + Environment.NewLine + trace;
                // Every failure path returns an empty string together with a filled errMsg.
                result = "";
                return result;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message + Environment.NewLine + ex.StackTrace;
                result = "";
                return result;
            }
            finally
            {
                // This runs on success and on failure alike, so each caller-supplied stream is
                // closed once the upload ends and cannot be reused.
                foreach (var file in files)
                {
                    file.Stream.Close();
                    file.Stream.Dispose();
                }
            }

        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="method"></param>
        /// <param name="destFilePath"></param>
        /// <param name="json"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public static string DownloadFile(string uri, string method, string destFilePath, string json, out string errMsg)
        {
            // respCode is the only return value; a failure is signalled through it and through
            // errMsg.
            string respCode = "";
            errMsg = "";
            try
            {
                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(uri);
                string tempPath = Path.GetTempPath();
                // A new GUID as the temporary file name keeps concurrent downloads from writing to
                // the same file.
                string tempFile = Guid.NewGuid().ToString();
                if (webReq != null)
                {
                    webReq.UseDefaultCredentials = true;
                    webReq.Method = method;
                    webReq.ContentType = "application/json-x;charset=gbk";
                    //传输内容
                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        byte[] buf = Encoding.UTF8.GetBytes(json);
                        if (buf != null && buf.Length > 0)
                        {
                            webReq.ContentLength = buf.Length;
                            Stream reqStream = webReq.GetRequestStream();
                            reqStream.Write(buf, 0, buf.Length);
                            reqStream.Close();
                        }
                    }
                    string dir = string.Empty;
                    long total = 0;
                    string tempfilename = Path.Combine(tempPath, tempFile);
                    // FileMode.Append creates the file when it is missing; because the GUID name
                    // is new, writing starts at offset zero.
                    FileStream fs = new FileStream(tempfilename, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    try
                    {
                        Stream respStream = (webReq.GetResponse() as HttpWebResponse).GetResponseStream();
                        try
                        {
                            // Copies the reply in 1024-byte chunks until Read returns 0, while
                            // total counts the bytes so that an empty reply can be told apart
                            // afterwards.
                            byte[] bytes = new byte[1024];
                            int size = respStream.Read(bytes, 0, bytes.Length);
                            while (size > 0)
                            {
                                total += size;
                                fs.Write(bytes, 0, size);
                                size = respStream.Read(bytes, 0, bytes.Length);
                            }
                            respStream.Close();
                        }
                        finally
                        {
                            if (respStream != null)
                            {
                                respStream.Dispose();
                            }
                        }
                        fs.Close();
                    }
                    finally
                    {
                        if (fs != null)
                        {
                            fs.Dispose();
                        }
                    }
                    // The destination is written only when at least one byte arrived. For example,
                    // a reply of 0 bytes leaves destFilePath untouched.
                    if (total > 0)
                    {
                        // A path with no directory part gives an empty or null dir here, and then
                        // no directory is created.
                        dir = Path.GetDirectoryName(destFilePath);
                        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                        {
                            Directory.CreateDirectory(dir);
                        }
                        // The copy overwrites any existing destination file, and the temporary
                        // file is deleted only after the copy succeeds.
                        File.Copy(tempfilename, destFilePath, true);
                        File.Delete(tempfilename);
                        respCode = "状态码";
                    }
                    else
                    {
                        respCode = "状态码";
                    }
                }
            }
            catch (WebException ex)
            {
                // For an error status, the reply body is read so that a code can be taken from it.
                HttpWebResponse state = ex.Response as HttpWebResponse;
                if (state != null)
                {
                    Stream respStream = state.GetResponseStream();
                    if (respStream != null)
                    {
                        StreamReader reader = new StreamReader(respStream, Encoding.UTF8);
                        string str = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(str))
                        {
                            // The body of the failed reply is parsed as JSON, and the value under
                            // "ret" becomes the return code. Parse errors here leave the code
                            // empty.
                            try
                            {
                                // Passing the literal code as conditionCode selects the first
                                // branch of getResponseData, which returns the value under "ret"
                                // only when the reply's marker field matches.
                                respCode = getResponseData(str, "ret", "状态码");
                            }
                            catch (Exception)
                            {
                                respCode = "";
                            }
                        }
                        reader.Close();
                        respStream.Close();
                    }
                }
                // When the error body gave no code, or no body could be read, a literal code is
                // returned instead.
                if (string.IsNullOrEmpty(respCode))
                {
                    respCode = "状态码";
                }
                var trace = new StackTrace().ToString();
                errMsg = ex.Message + Environment.NewLine + trace;
            }
            catch (Exception ex)
            {
                // Non-web failures, for example an invalid path or a failed file copy, return a
                // literal code with errMsg filled.
                errMsg = ex.Message + Environment.NewLine + ex.StackTrace;
                respCode = "状态码";
            }
            return respCode;
        }

        /// <summary>
        /// 获取响应返回值
        /// </summary>
        /// <param name="jsonResult"></param>
        /// <param name="key"></param>
        /// <param name="conditionCode"></param>
        /// <returns></returns>
        private static string getResponseData(Object jsonResult, Object key, string conditionCode = "200")
        {
            string val = "";
            // The cast fails with InvalidCastException when the top-level JSON is an array or a
            // plain value, and text that is not JSON throws while parsing; DownloadFile catches
            // both.
            JObject data = (JObject)JsonConvert.DeserializeObject((string)jsonResult);
            // In this branch the marker field's trimmed text is compared with conditionCode. Only
            // on a match is the value under key returned; otherwise the result stays "". A missing
            // marker field makes ToString throw NullReferenceException.
            if ("状态码" == conditionCode)
            {
                string ret = data["表明"].ToString();
                if (conditionCode == ret.Trim())
                {
                    var value = data[(string)key];
                    if (value == null)
                    {
                        // A present marker with no property named key gives null rather than "",
                        // and DownloadFile treats both the same way through IsNullOrEmpty.
                        val = null;
                    }
                    else
                    {
                        val = value.ToString();
                    }
                }
                return val;
            }
            // For any other conditionCode, the marker field's text, when present, is returned
            // directly and key is ignored.
            if (data["表明"] != null)
            {
                val = data["表明"].ToString();
                return val;
            }
            // The key lookup here ignores case, so key "ret" also matches a property named "RET".
            var retValue = data.GetValue((string)key, StringComparison.InvariantCultureIgnoreCase);
            string retStr = retValue == null ? null : retValue.ToString();
            // When the value matches the literal pattern, only the text before the first ':' is
            // kept: "abc:def" yields "abc", and a value with no ':' is kept whole. A value that
            // does not match leaves the result "".
            if (!string.IsNullOrEmpty(retStr) && Regex.IsMatch(retStr, "身份证号验证正则"))
            {
                //判断是否包含特殊符号':'
                string[] values = retStr.Split(':');
                val = values[0];
            }
            return val;
        }
    }

}
