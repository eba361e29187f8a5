/*
 * Byte-sized control codes for the Valbefen protocol.
 */
namespace XUtility.Audio.Frame
{
    public enum EValbefenControl : byte
    {
        Unused = 0x00,
        Gain = 0xB7,
        InputEqA = 0xB8,
        /// <summary>
        /// Members without a value count up by one, so InputEqB is 0xB9 and Fs is 0xC1.
        /// </summary>
        InputEqB,
        InputEqC,
        InputEqD,
        InputAgc,
        InputLimiter,
        InputHpf,
        InputLpf,
        Mix,
        Fs,
        Priority = 0xC5,
        APEQ = 0xC6,
    }
}
