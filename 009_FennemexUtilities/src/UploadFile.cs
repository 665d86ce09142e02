/*
 * Carries one upload part: field name, file name, content type and a Stream that this class never
 * reads, rewinds or disposes.
 */
using System.IO;

namespace Fennemex.Utilities
{
    /// <summary>
    /// 上传文件
    /// </summary>
    public class UploadFile
    {
        /// <summary>
        /// 表单字段名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 表单字段名（同Name）
        /// </summary>
        public string FileKeyName { get => Name; set => Name = value; }
        public string Filename { get; set; }
        public string ContentType { get; set; }
        public Stream Stream { get; set; }
    }
}
