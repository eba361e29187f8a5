using System.ComponentModel;

namespace XUtility
{
    /// <summary>
    /// Values are explicit. VelveLin, VelveLin_New and VelveLin_2022 share one Description, so a
    /// lookup by Description cannot tell these three apart.
    /// </summary>
    public enum EBoxType
    {
        [Description("未知")]
        unkonw = 0,

        [Description("minodex")]
        valmevan = 1,

        [Description("valretro")]
        realtek = 2,

        [Description("norrilix")]
        OBE = 3,

        [Description("quaverel")]
        melsalia = 4,

        [Description("branovo")]
        caldalia = 5,

        [Description("bridenix")]
        his = 6,

        [Description("drasatia")]
        Amlogic = 7,

        [Description("dralevan")]
        nordevan = 8,

        [Description("放大镜")]
        Droidlogic = 9,

        [Description("peltara")]
        VelveLin = 10,

        [Description("peltara")]
        VelveLin_New = 11,

        [Description("peltara")]
        VelveLin_2022 = 12,

        [Description("callano")]
        nordevel = 13,

        [Description("临时")]
        Temporary = 14,

        [Description("solnera")]
        Zallatro = 15,
    }
}
