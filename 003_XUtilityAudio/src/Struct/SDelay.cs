/*
 * Delay setting: a value from 0 to the given maximum in 0.1 steps with one decimal, and an on/off
 * state, pushed in that order.
 */
namespace XUtility.Audio.Struct
{
    /// <summary>
    /// 延时
    /// </summary>
    public class SDelay : SByte
    {
        public SBase Millisecond = new SBase() { Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };
        public SBase Statue = new SBase() { Max = 1, Min = 0 };

        public SDelay(double max) : base()
        {
            Millisecond.Max = max;
            Millisecond.Min = 0;
            Push(Millisecond, Statue);
        }

        public override string ToString()
        {
            return string.Format("Millisecond={0} Statue={1}", Millisecond.Value, Statue.Enabled);
        }
    }
}
