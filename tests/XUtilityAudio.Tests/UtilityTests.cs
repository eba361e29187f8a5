/*
 * Unit tests that pin down shared utility behaviour: the logarithmic frequency-to-position mapping
 * and its inverse, point-to-pixel conversion, the number-extracting regex, enum description
 * lookup, and concurrent log appending. The logging test swaps the static log path and restores it
 * in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;
using XUtility;
using XUtility.Audio.Frame;
using XUtility.Audio.Struct;
using Xunit;

namespace XUtilityAudio.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void LogFrequencyAxisRunsFrom20HzTo22kHz()
        {
            Assert.Equal(0, SConst.Fc2Int(20, 1000), 9);
            Assert.Equal(1000, SConst.Fc2Int(22000, 1000), 9);
            Assert.Equal(150, SConst.Fc2Int(20, 1000, 150), 9);
            // The midpoint of a 1000-wide axis lands at the geometric mean of the end frequencies,
            // sqrt(20 × 22000) ≈ 663 Hz.
            Assert.Equal(663, SConst.Int2Fc(500f, 1000), 0);
            Assert.Equal(22000, SConst.Int2Fc(1000, 1000), 6);
            // Round trip through both mappings with an 800-wide axis and an offset of 35 must
            // return 1000 Hz.
            Assert.Equal(1000, SConst.Int2Fc((float)SConst.Fc2Int(1000, 800, 35), 800, 35), 3);
        }

        [Fact]
        public void DensityPixelsAndNumbers()
        {
            Assert.Equal(1, SConst.Density);
            Assert.Equal(new SKPoint(12.5f, 3), new Point(12.5, 3).ConvertToPixel());
            Assert.Equal("-12.5", SConst.NumRegex.Match("-12.5dB").Value);
            Assert.Equal("3", SConst.NumRegex.Match("3:1").Value);
            Assert.DoesNotMatch(SConst.NumRegex, "dB");
        }

        [Fact]
        public void GetDescGivesDescriptionNameOrNumber()
        {
            Assert.Equal("读取电平", CEnum.GetDesc(EDataType.Level));
            Assert.Equal("Unused", CEnum.GetDesc(EDataType.Unused));
            Assert.Equal("Linkwitz-24dB", CEnum.GetDesc(ESlopeHLpf.Lnkwtz24));
            // An undefined value (0x77) falls back to its decimal number.
            Assert.Equal("119", CEnum.GetDesc((EDataType)0x77));
        }

        [Fact]
        public void WriteLogAppendsLinesFromSeveralThreads()
        {
            string file = CFile.LogFile;
            // A unique temporary file keeps parallel runs apart and leaves the real log untouched.
            CFile.LogFile = Path.Combine(Path.GetTempPath(), "xutility-tests", Guid.NewGuid() + ".log");
            try
            {
                Parallel.For(0, 20, i => CFile.WriteLog("line " + i, i % 2 == 0));
                CFile.WriteLog("failed:", new InvalidOperationException("boom"), false);
                string[] lines = File.ReadAllLines(CFile.LogFile);
                // All 20 concurrent writes must survive without lost lines.
                Assert.Equal(20, lines.Count(l => l.Contains(" line ")));
                Assert.Contains(lines, l => l.EndsWith("failed: boom"));
                Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} line \d+$", lines[0]);
            }
            finally
            {
                // Restoring the static path keeps later tests writing where they expect.
                CFile.LogFile = file;
            }
        }
    }
}
