/*
 * Defines the byte codes for filter and EQ settings. It covers the slope shapes for high- and
 * low-pass filters, which of those two filters is meant, the EQ band types and the size kinds for
 * struct fields.
 */
using System.ComponentModel;

namespace XUtility.Audio.Struct
{
    /// <summary>
    /// Codes run from 0x00 to 0x0F with no gaps. Linkwitz appears only at 12, 24, 36 and 48 dB, so
    /// families do not alternate evenly.
    /// </summary>
    public enum ESlopeHLpf : byte
    {
        [Description("Butterworth-06dB")]
        Bworth06 = 0x00,

        [Description("Bessel-06dB")]
        Bessel06 = 0x01,

        [Description("Butterworth-12dB")]
        Bworth12 = 0x02,

        [Description("Bessel-12dB")]
        Bessel12 = 0x03,

        [Description("Linkwitz-12")]
        Lnkwtz12 = 0x04,

        [Description("Butterworth-18dB")]
        Bworth18 = 0x05,

        [Description("Bessel-18dB")]
        Bessel18 = 0x06,

        [Description("Butterworth-24dB")]
        Bworth24 = 0x07,

        [Description("Bessel-24dB")]
        Bessel24 = 0x08,

        [Description("Linkwitz-24dB")]
        Lnkwtz24 = 0x09,

        [Description("Butterworth-36dB")]
        Bworth36 = 0x0A,

        [Description("Bessel-36dB")]
        Bessel36 = 0x0B,

        [Description("Linkwitz-36dB")]
        Lnkwtz36 = 0x0C,

        [Description("Butterworth-48dB")]
        Bworth48 = 0x0D,

        [Description("Bessel-48dB")]
        Bessel48 = 0x0E,

        [Description("Linkwitz-48dB")]
        Lnkwtz48 = 0x0F,
    }

    /// <summary>
    /// HighPass is 0 and LowPass is 1.
    /// </summary>
    public enum EIndexHLpf : byte
    {
        HighPass,

        LowPass
    }

    /// <summary>
    /// PEQ is 0 and the values count up to Pol, which is 4.
    /// </summary>
    public enum ESlopeEQ : byte
    {
        PEQ,
        LoSlv,
        HiSlv,
        Apf,
        Pol
    }

    /// <summary>
    /// Byte is 0 and Float is 3.
    /// </summary>
    public enum EStructType : byte
    {
        Byte,
        Short,
        Int,
        Float
    }
}
