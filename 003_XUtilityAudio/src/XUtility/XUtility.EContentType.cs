/*
 * Two request body encodings, each with its full Content-Type string in its Description attribute,
 * both using the UTF-8 charset.
 */
using System.ComponentModel;

namespace XUtility
{
    /// <summary>
    /// 内容类型
    /// </summary>
    public enum EContentType
    {
        [Description("application/x-www-form-urlencoded; charset=UTF-8")]
        UrlEncoded,
        [Description("application/json; charset=UTF-8")]
        Json,
    }
}
