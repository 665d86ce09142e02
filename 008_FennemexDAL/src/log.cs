using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Fennemex.DAL
{
    public class log
    {
        /// <summary>
        /// 事件id
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 日志类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 事件
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 请求IP
        /// </summary>
        public string remote_addr { get; set; }
        /// <summary>
        /// 请求URI
        /// </summary>
        public string request_uri { get; set; }
        /// <summary>
        /// 操作方式
        /// </summary>
        public string method { get; set; }
        /// <summary>
        /// 提交参数
        /// </summary>
        public string parameters { get; set; }
        /// <summary>
        /// 异常信息
        /// </summary>
        public string exception { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? operate_date { get; set; }
        /// <summary>
        /// 耗时
        /// </summary>
        public string duration { get; set; }
        /// <summary>
        /// 操作用户id
        /// </summary>
        public string userId { get; set; }
        /// <summary>
		/// 访问返回值
		/// </summary>
		public string result { get; set; }
        /// <summary>
		/// 记录日志
		/// </summary>
		/// <param name="title">事件</param>
		/// <param name="parameters">提交参数</param>
		/// <param name="exception">异常信息</param>
		/// <param name="duration">请求耗时(以秒为单位)</param>
		/// <param name="userid">用户id</param>
		/// <param name="result">返回值</param>
		/// <param name="reqUri">请求uri</param>
		/// <param name="method">请求类型</param>
		/// <param name="logType">日志类型 info,log,error</param>
		public static void logParam(string title, string parameters, string exception, double duration, string userId, string result,
          string reqUri, string method = "post", string logType = "info")
        {
            try
            {
                // When the setting turns recording off, nothing is built or saved.
                if (Common.CommonValues.IsSaveOperateLog == false)
                {
                    return;
                }

                // remote_addr gets the first IPv4 address of this machine's host name, not the
                // client's address; null falls back to "unknown".
                IPAddress serverIP = getLocalIP();

                log mylog = new log();
                // The type is always stored as "info", whatever logType is passed.
                mylog.type = "info";
                mylog.title = title;
                mylog.remote_addr = serverIP != null ? serverIP.ToString() : "unknown";
                mylog.request_uri = reqUri;
                mylog.method = method;
                mylog.parameters = parameters;
                mylog.exception = exception;
                mylog.operate_date = DateTime.Now;
                // Convert.ToInt32 rounds to the nearest whole second, with halves going to the
                // even number, so 2.5 becomes "耗时2秒" and 3.7 becomes "耗时4秒".
                mylog.duration = string.Format("耗时{0}秒", Convert.ToInt32(duration));
                mylog.result = result;
                mylog.userId = userId;
                log_add(mylog);
            }
            catch (System.Exception ex)
            {
                // Any failure is only logged with the last argument false, so the caller is never
                // interrupted.
                Common.Logger.CreateLog(ex, "记录操作日志报错", false);
            }
        }

        /// <summary>
        /// 保存日志
        /// </summary>
        /// <param name="info">日志对象信息</param>
        public static bool log_add(log info)
        {
            bool result = false;
            try
            {
                // This uses the shared FennemexEntities.Instance context, so SaveChanges also
                // writes any other pending changes tracked on it.
                DAL.FennemexEntities.Instance.log.Add(info);
                FennemexEntities.Instance.SaveChanges();
                result = true;
            }
            catch (Exception ex)
            {
                // A failed Add or SaveChanges is logged and reported as false instead of being
                // thrown.
                Common.Logger.CreateLog(ex, "记录操作日志报错", false);
            }
            return result;
        }

        /// <summary>
        /// 获取本机IP
        /// </summary>
        private static IPAddress getLocalIP()
        {
            IPAddress returnIp = null;
            try
            {
                // Only IPv4 is accepted; a host with only IPv6 addresses yields null.
                returnIp = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
            }
            catch (Exception)
            {

            }
            // A DNS lookup failure is swallowed and gives null.
            return returnIp;
        }
    }
}
