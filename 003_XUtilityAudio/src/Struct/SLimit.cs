/*
 * Limiter setting: threshold in dB from -60 to 10, attack 1 to 1000 ms, release 1 to 10000 ms,
 * ratio 1 to 30 in 0.1 steps, and an on/off state.
 */
namespace XUtility.Audio.Struct
{
    public class SLimit : SByte
    {
        public SBase Threshole2 = new SBase() { Unit = "dB", Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };
        public SBase Attack = new SBase() { Unit = "ms", Type = EStructType.Int };
        public SBase Release = new SBase() { Unit = "ms", Type = EStructType.Int };
        public SBase Ratio2 = new SBase() { Unit = ":1", Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };
        public SBase Statue = new SBase() { Max = 1, Min = 0, Type = EStructType.Int };

        public SLimit(double thrMax = 10, double thrMin = -60, double attMax = 1000, double relMax = 10000, double ratMax = 30) : base()
        {
            Threshole2.Max = thrMax;
            Threshole2.Min = thrMin;
            Attack.Max = attMax;
            Attack.Min = 1;
            Release.Max = relMax;
            Release.Min = 1;
            Ratio2.Max = ratMax;
            Ratio2.Min = 1;
            // Pushed with Statue first, then threshold, ratio, attack and release, not in field
            // order.
            Push(Statue, Threshole2, Ratio2, Attack, Release);
        }

        public override string ToString()
        {
            return string.Format("Threshole={0} Attack={1} Release={2} Ratio={3} Statue={4}", Threshole2.Value, Attack.Value, Release.Value, Ratio2.Value, Statue.Enabled);
        }
    }
}
