namespace XUtility.Audio.Struct
{
    /// <summary>
    /// AGC and DRC: two thresholds, two ratios and two offsets.
    /// </summary>
    public class SAgc : SByte
    {
        public SBase Threshole1 = new SBase() { Unit = "dB", Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };
        public SBase Threshole2 = new SBase() { Unit = "dB", Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };
        public SBase Attack = new SBase() { Unit = "ms", Type = EStructType.Int };
        public SBase Release = new SBase() { Unit = "ms", Type = EStructType.Int };
        public SBase Ratio1 = new SBase() { Unit = ":1", Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };
        public SBase Ratio2 = new SBase() { Unit = ":1", Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };
        public SBase Offset1 = new SBase() { Unit = "dB", Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };
        public SBase Offset2 = new SBase() { Unit = "dB", Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };
        public SBase Statue = new SBase() { Max = 1, Min = 0, Type = EStructType.Int };

        /// <summary>
        /// The offsets span the threshold range either way, so n dB of offset moves a point n dB on the grid.
        /// </summary>
        public SAgc(double thrMax, double thrMin, double attMax, double relMax, double ratMax, double ratMin) : base()
        {
            Threshole1.Max = Threshole2.Max = thrMax;
            Threshole1.Min = Threshole2.Min = thrMin;
            Attack.Max = attMax;
            Attack.Min = 1;
            Release.Max = relMax;
            Release.Min = 1;
            Ratio1.Max = Ratio2.Max = ratMax;
            Ratio1.Min = Ratio2.Min = ratMin;
            Offset1.Max = Offset2.Max = thrMax - thrMin;
            Offset1.Min = Offset2.Min = -(thrMax - thrMin);
            Push(Threshole1, Threshole2, Attack, Release, Ratio1, Ratio2, Offset1, Offset2, Statue);
        }

        /// <summary>
        /// In the AGC Threshole2 is the lower threshold.
        /// </summary>
        public void SetAGCBlound()
        {
            Threshole2.UBlound = Threshole1.Value;
            Threshole1.LBlound = Threshole2.Value;
        }

        /// <summary>
        /// In the DRC Threshole1 is the lower threshold.
        /// </summary>
        public void SetDRCBlound()
        {
            Threshole1.UBlound = Threshole2.Value;
            Threshole2.LBlound = Threshole1.Value;
        }

        public override string ToString()
        {
            return string.Format("Threshole1={0} Threshole2={1} Attack={2} Release={3} Ratio1={4} Ratio2={5} Offset1={6} Offset2={7} Statue={8}",
                Threshole1.Value, Threshole2.Value, Attack.Value, Release.Value, Ratio1.Value, Ratio2.Value, Offset1.Value, Offset2.Value, Statue.Enabled);
        }
    }
}
