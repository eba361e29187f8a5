/*
 * Each member holds its full HTTP Accept header string in its Description attribute.
 */
using System.ComponentModel;

namespace XUtility
{
    public enum EAccept
    {
        [Description("text/html,application/xhtml+xml,application/xml,image/webp,*/*")]
        Text,

        [Description("application/json, text/javascript, */*")]
        Json,
    }
}
