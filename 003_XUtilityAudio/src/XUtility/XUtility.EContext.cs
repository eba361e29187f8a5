namespace XUtility
{
    /// <summary>
    /// Http响应类型
    /// </summary>
    public enum EContext
    {
        /// <summary>
        /// 字符串
        /// </summary>
        Html,

        /// <summary>
        /// 图片
        /// </summary>
        Bitmap,

        /// <summary>
        /// 文件
        /// </summary>
        File,

        /// <summary>
        /// 直接保存文件
        /// </summary>
        Save,
    }
}
