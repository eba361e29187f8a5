/*
 * Checks the value models. SBase clamps its Value inside the bounds LBlound and UBlound, which
 * themselves stay inside Min and Max. The gain, delay, limiter, EQ, filter and AGC models build on
 * it with their own ranges, text forms and limits tied to another value. SEQProbe subclasses SEQ
 * only to expose its protected item list.
 */
using System.Collections.Generic;
using XUtility.Audio.Struct;
using Xunit;

namespace XUtilityAudio.Tests
{
    public class StructTests
    {
        class SEQProbe : SEQ
        {
            public SEQProbe() : base(1000) { }
            /// <summary>
            /// stuObj is the protected list of the model's SBase items.
            /// </summary>
            public List<SBase> Items => stuObj;
        }

        [Fact]
        public void SBaseKeepsValueInsideBoundsThatStayInsideTheRange()
        {
            var s = new SBase() { Max = 10, Min = -10, DecimalPlaces = 1, Unit = "dB" };
            // 20 is above Max, so Value stops at 10.
            s.Value = 20;
            Assert.Equal(10, s.Value);
            // Lowering UBlound below Value pulls Value down to 5.
            s.UBlound = 5;
            Assert.Equal(5, s.Value);
            // -50 is below Min, so LBlound stays at -10. After Min drops to -20, LBlound reads
            // -20.
            s.LBlound = -50;
            Assert.Equal(-10, s.LBlound);
            s.Min = -20;
            Assert.Equal(-20, s.LBlound);
            // A Value of -30 stops at the lower bound of -20.
            s.Value = -30;
            Assert.Equal(-20, s.Value);
            // After BloundReset, 8 is accepted, which the earlier upper bound of 5 would have
            // refused.
            s.BloundReset();
            s.Value = 8;
            Assert.Equal(8, s.Value);
            // Lowering Max below Value pulls Value down too. ToString shows one decimal place
            // followed by the unit.
            s.Max = 4;
            Assert.Equal(4, s.Value);
            Assert.Equal("4.0dB", s.ToString());
        }

        [Fact]
        public void SBasePercentageAndActive()
        {
            var s = new SBase() { Max = 10, Min = -10, Value = 5 };
            // Percentage is (5 - -10) / 20 = 0.75, and 0.25 maps back to -10 + 0.25 x 20 = -5.
            Assert.Equal(0.75, s.Percentage);
            Assert.Equal(20, s.Distance);
            s.Percentage = 0.25;
            Assert.Equal(-5, s.Value);
            // Active is false at -5. Setting it true moves Value to Max, and setting it false
            // moves Value to Min.
            Assert.False(s.Active);
            s.Active = true;
            Assert.Equal(10, s.Value);
            Assert.True(s.Enabled);
            Assert.False(s.Mute);
            s.Active = false;
            Assert.Equal(-10, s.Value);
            // SlopeHLpf and SlopeEQ read Value as an enum member.
            Assert.Equal(ESlopeHLpf.Bworth24, new SBase() { Max = 15, Value = 7 }.SlopeHLpf);
            Assert.Equal(ESlopeEQ.HiSlv, new SBase() { Max = 4, Value = 2 }.SlopeEQ);
        }

        [Fact]
        public void ModelsHaveTheirRangesAndText()
        {
            var gain = new SGain();
            gain.Volume.Value = 20;
            // Volume stops at 12 above and at -60 below, and at -60 the text reports Mute=True.
            Assert.Equal(12, gain.Volume.Value);
            gain.Volume.Value = -100;
            Assert.Equal("Volume=-60 Mute=True Polarity(-)=False", gain.ToString());

            var delay = new SDelay(500);
            delay.Millisecond.Value = 600;
            // The delay set to 600 ms stops at 500 and prints with one decimal place.
            Assert.Equal("500.0", delay.Millisecond.ToString());

            var limit = new SLimit();
            Assert.Equal(1, limit.Ratio2.Value);
            limit.Threshole2.Value = 20;
            // The limiter ratio starts at 1, and its threshold stops at 10.
            Assert.Equal("Threshole=10 Attack=1 Release=1 Ratio=1 Statue=False", limit.ToString());

            var eq = new SEQProbe();
            Assert.Equal("Q=4.32 Gain=0 Frequency=1000 Slope=PEQ Statue=True", eq.ToString());
            // The EQ model holds five items. After ExSlope, which returns the same object, Slope
            // is not among them.
            Assert.Equal(5, eq.Items.Count);
            Assert.Same(eq, eq.ExSlope());
            Assert.DoesNotContain(eq.Slope, eq.Items);
        }

        [Fact]
        public void HLpfBoundKeepsHighAndLowPassApart()
        {
            var hpf = new SHLpf(100) { Index = SConst.IndexHighPass };
            var lpf = new SHLpf(5000) { Index = SConst.IndexLowPass };
            // Each filter's bound comes from the other's frequency, so the high-pass cannot rise
            // above 5000 and the low-pass cannot fall below 100.
            hpf.SetBlound(lpf.Frequency.Value);
            lpf.SetBlound(hpf.Frequency.Value);
            hpf.Frequency.Value = 8000;
            lpf.Frequency.Value = 50;
            Assert.Equal(5000, hpf.Frequency.Value);
            Assert.Equal(100, lpf.Frequency.Value);
            Assert.Equal("Frequency=5000 Slope=Butterworth-06dB Statue=True Gain=0", hpf.ToString());
            // ReleaseBlound lifts the bound, so 8000 is then accepted.
            hpf.ReleaseBlound();
            hpf.Frequency.Value = 8000;
            Assert.Equal(8000, hpf.Frequency.Value);
        }

        [Fact]
        public void AgcAndDrcKeepTheirThresholdsInOrder()
        {
            var agc = new SAgc(0, -72, 1000, 100, 30, 1);
            // Offset1 reaches up to 72, Offset2 down to -72, and Offset1 starts at 0.
            Assert.Equal(72, agc.Offset1.Max);
            Assert.Equal(-72, agc.Offset2.Min);
            Assert.Equal(0, agc.Offset1.Value);
            agc.Threshole2.Value = -48;
            // SetAGCBlound is called with Threshole1 at 0 and Threshole2 at -48. Afterwards
            // Threshole2 stops at 0 going up, and Threshole1 stops at -48 going down.
            agc.SetAGCBlound();
            agc.Threshole2.Value = 10;
            agc.Threshole1.Value = -60;
            Assert.Equal(0, agc.Threshole2.Value);
            Assert.Equal(-48, agc.Threshole1.Value);

            var drc = new SAgc(0, -72, 1000, 100, 30, 1);
            drc.Threshole1.Value = -48;
            // SetDRCBlound swaps the roles. With Threshole1 at -48 and Threshole2 at 0, Threshole1
            // then stops at 0 going up and Threshole2 at -48 going down.
            drc.SetDRCBlound();
            drc.Threshole1.Value = 5;
            drc.Threshole2.Value = -60;
            Assert.Equal(0, drc.Threshole1.Value);
            Assert.Equal(-48, drc.Threshole2.Value);
            // The text lists both thresholds, then attack, release and both ratios.
            Assert.StartsWith("Threshole1=0 Threshole2=-48 Attack=1 Release=1 Ratio1=1 Ratio2=1", drc.ToString());
        }
    }
}
