/*
 * Parametric EQ band built on the filter band: adds a Q from 0.27 to 15 (default 4.32), caps slope
 * at 4, and replaces the base's pushed list with Statue, Gain, Frequency, Q and Slope.
 */
using System;

namespace XUtility.Audio.Struct
{
    /// <summary>
    /// 参数均衡
    /// </summary>
    public class SEQ : SHLpf
    {

        public SBase QValue = new SBase() { Increment = 0.01, DecimalPlaces = 2, Type = EStructType.Float };

        public SEQ(int fc, double qMax = 15, double qMin = 0.27, double gainMax = 15, double gainMin = -15) : base(fc, gainMax, gainMin)
        {
            QValue.Max = qMax;
            QValue.Min = qMin;
            QValue.Value = 4.32;
            Slope.Max = 4;
            stuObj.Clear();
            Push(Statue, Gain, Frequency, QValue, Slope);
        }

        public SEQ ExSlope()
        {
            // Drops Slope from the pushed list and returns this for chaining.
            stuObj.Remove(Slope);
            return this;
        }

        public override string ToString()
        {
            return string.Format("Q={0} Gain={1} Frequency={2} Slope={3} Statue={4}",
                 QValue.Value, Gain.Value, Frequency.Value, CEnum.GetDesc(Slope.SlopeEQ), Statue.Enabled);
        }
    }
}
