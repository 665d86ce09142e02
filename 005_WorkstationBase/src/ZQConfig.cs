namespace Workstation.Base
{
    /// <summary>
    /// 心电数据上传的字段名（HttpService.UploadFiles 的表单字段及返回JSON的键）
    /// </summary>
    public static class ZQConfig
    {
        //上传的心电文件字段
        public const string UPLOAD_ECG_DATA_FILE_ID = "file";
        //心电记录编号字段
        public const string UPLOAD_ECG_NO = "ecgNo";
        //上传请求的方法
        public const string UPLOAD_ECG_DATE_FILE_URL = "POST";
        //返回的结果编号，"0"为成功
        public const string UPLOAD_ECG_DATE_ID = "id";
        //返回的消息
        public const string UPLOAD_ECG_DATE_MESSAGE = "message";
    }
}
