/*
 * Checks the crossover and EQ response curves that a DrawPath computes once it is laid out. It
 * reads each band's per-column values and turns them into decibels at chosen frequencies. Each
 * test builds its bands, lays out one view holding them, and compares the dB at a few points with
 * the textbook shape of that filter type.
 */
using System;
using XUtility.Audio.Draw;
using XUtility.Audio.Struct;
using Xunit;

namespace XUtilityAudio.Tests
{
    /// <summary>
    /// CalXover and CalEQ, through the curves a DrawPath computes for its bands (log10 of the gain).
    /// </summary>
    public class CurveTests
    {
        static double DbAt(SHLpf band, int fc)
        {
            // The array holds one log10 gain per column. Fc2Int maps the frequency to a fractional
            // column for that length, which is rounded to the nearest index, and 20 times the
            // value gives dB.
            int n = band.纵坐标值d.Length;
            return 20 * band.纵坐标值d[(int)Math.Round(SConst.Fc2Int(fc, n))];
        }

        static void Draw(SHLpf[] xover, params SEQ[] eqs)
        {
            // Laying the view out at 850 by 400 is what fills each band's curve array.
            Host.Laid(new DrawPath() { DataXover = xover, DataEQs = eqs }, 850, 400);
        }

        static SHLpf Filter(int fc, ESlopeHLpf slope)
        {
            var f = new SHLpf(fc);
            // Slope is stored as a byte, so the enum member is cast.
            f.Slope.Value = (byte)slope;
            return f;
        }

        [Fact]
        public void ButterworthIsDown3dBAtItsCutOffAndLinkwitz6dB()
        {
            var hpf = Filter(1000, ESlopeHLpf.Lnkwtz24);
            var lpf = Filter(1000, ESlopeHLpf.Bworth24);
            Draw(new[] { hpf, lpf });
            Assert.Equal(0, DbAt(lpf, 100), 1);
            Assert.Equal(-3, DbAt(lpf, 1000), 0);
            // One octave above a fourth-order Butterworth cut-off the gain is 1 / sqrt(1 + 2^8),
            // about -24.1 dB.
            Assert.Equal(-24, DbAt(lpf, 2000), 0);
            Assert.Equal(-6, DbAt(hpf, 1000), 0);
            Assert.Equal(0, DbAt(hpf, 10000), 1);
        }

        [Fact]
        public void EverySlopeFallsByItsOrderInBothDirections()
        {
            foreach (ESlopeHLpf slope in Enum.GetValues(typeof(ESlopeHLpf)))
            {
                string name = slope.ToString();
                // Each slope name ends in its dB per octave, so Lnkwtz24 gives 24 / 6 = order 4.
                int order = int.Parse(name.Substring(name.Length - 2)) / 6;
                var hpf = Filter(2000, slope);
                // Cut-offs at 2000 and 500 put the measured octaves two octaves into each stop
                // band: 2 to 4 kHz for the low-pass and 500 down to 250 Hz for the high-pass.
                var lpf = Filter(500, slope);
                Draw(new[] { hpf, lpf });
                Assert.Equal(0, DbAt(lpf, 50), 0);
                Assert.Equal(0, DbAt(hpf, 20000), 0);
                // Far from the cut-off each order adds 6 dB per octave.
                Assert.InRange(DbAt(lpf, 2000) - DbAt(lpf, 4000), 6 * order - 1.5, 6 * order + 1.5);
                Assert.InRange(DbAt(hpf, 500) - DbAt(hpf, 250), 6 * order - 1.5, 6 * order + 1.5);
            }
        }

        [Fact]
        public void EqTypesShapeTheirCurves()
        {
            var peq = new SEQ(1000);
            var low = new SEQ(300);
            var high = new SEQ(5000);
            var apf = new SEQ(1000);
            peq.Gain.Value = low.Gain.Value = high.Gain.Value = apf.Gain.Value = 6;
            low.Slope.Value = (byte)ESlopeEQ.LoSlv;
            high.Slope.Value = (byte)ESlopeEQ.HiSlv;
            apf.Slope.Value = (byte)ESlopeEQ.Apf;
            // With no crossover bands each EQ curve is computed alone. The all-pass must stay at 0
            // dB to nine places at its centre.
            Draw(new SHLpf[0], peq, low, high, apf);
            Assert.Equal(6, DbAt(peq, 1000), 0);
            Assert.Equal(0, DbAt(peq, 20), 1);
            // The shelves reach their full 6 dB far from the corner: 25 Hz below the 300 Hz low
            // shelf and 20 kHz above the 5 kHz high shelf.
            Assert.Equal(6, DbAt(low, 25), 0);
            Assert.Equal(0, DbAt(low, 15000), 1);
            Assert.Equal(6, DbAt(high, 20000), 0);
            Assert.Equal(0, DbAt(high, 30), 1);
            Assert.Equal(0, DbAt(apf, 1000), 9);
        }
    }
}
