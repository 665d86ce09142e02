/*
 * Plain key/value pair; neither property is validated and both may be null.
 */
namespace Fennemex.Utilities
{
    /// <summary>
    /// 请求头键值
    /// </summary>
    public class KeyValueParam
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
