/*
 * Gain setting: volume in dB, by default -60 to 12 in 0.1 steps, plus a mute state and a polarity
 * flag.
 */
namespace XUtility.Audio.Struct
{
    public class SGain : SByte
    {
        /// <summary>
        /// 音量
        /// </summary>
        public SBase Volume = new SBase() { Unit = "dB", Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };
        /// <summary>
        /// 是否反转
        /// </summary>
        public SBase Polarity = new SBase() { Max = 1, Min = 0 };
        public SBase Statue = new SBase() { Max = 1, Min = 0 };

        public SGain(double max = 12, double min = -60) : base()
        {
            Volume.Max = max;
            Volume.Min = min;
            // Pushed as Volume, Statue, Polarity, not in field order.
            Push(Volume, Statue, Polarity);
        }

        public override string ToString()
        {
            return string.Format("Volume={0} Mute={1} Polarity(-)={2}", Volume.Value, Statue.Mute, Polarity.Active);
        }
    }
}
