using System;

namespace XUtility.Audio.Struct
{
    /// <summary>
    /// A numeric value with a range, a step and a display. Value always lies within LBlound..UBlound,
    /// and these lie within Min..Max; they follow Min and Max until set.
    /// </summary>
    public class SBase
    {
        private double mValue;
        private double mMax = 1;
        private double mMin = 0;
        private double? mLBlound;
        private double? mUBlound;

        public EStructType Type { get; set; }
        public double Increment { get; set; } = 1;
        public int DecimalPlaces { get; set; }
        public string Unit { get; set; } = "";

        public double Value
        {
            get { return mValue; }
            set { mValue = Math.Min(UBlound, Math.Max(LBlound, value)); }
        }

        public double Max
        {
            get { return mMax; }
            set
            {
                mMax = value;
                Value = mValue;
            }
        }

        public double Min
        {
            get { return mMin; }
            set
            {
                mMin = value;
                Value = mValue;
            }
        }

        public double LBlound
        {
            get { return inRange(mLBlound ?? mMin); }
            set
            {
                mLBlound = value;
                Value = mValue;
            }
        }

        public double UBlound
        {
            get { return inRange(mUBlound ?? mMax); }
            set
            {
                mUBlound = value;
                Value = mValue;
            }
        }

        public void BloundReset()
        {
            mLBlound = mUBlound = null;
            Value = mValue;
        }

        private double inRange(double v)
        {
            return Math.Min(mMax, Math.Max(mMin, v));
        }

        /// <summary>
        /// (Value - Min) / (Max - Min); setting it sets Value.
        /// </summary>
        public double Percentage
        {
            get { return (Value - Min) / Distance; }
            set { Value = value * Distance + Min; }
        }

        public double Distance => Max - Min;

        /// <summary>
        /// True when Value is Max; setting it gives Max or Min.
        /// </summary>
        public bool Active
        {
            get { return Value == Max; }
            set { Value = value ? Max : Min; }
        }

        public bool Enabled => Active;

        public bool Mute => !Active;

        public ESlopeEQ SlopeEQ => (ESlopeEQ)(byte)Value;

        public ESlopeHLpf SlopeHLpf => (ESlopeHLpf)(byte)Value;

        /// <summary>
        /// Value with DecimalPlaces decimals followed by Unit, e.g. "12.5dB".
        /// </summary>
        public override string ToString()
        {
            return Value.ToString("F" + DecimalPlaces) + Unit;
        }
    }
}
