/*
 * Tests of the StructLibrary extension helpers: hex text, byte reversal, distance and delay unit
 * conversions, enum descriptions, and decimal separators. They also check that block text keeps
 * '.' as the decimal point whatever the current culture.
 */
using System.ComponentModel;
using System.Globalization;
using StructLibrary;
using Xunit;

namespace StructLibrary.Tests
{
    public class UnitityTests
    {
        enum ESample
        {
            [Description("Low shelf")]
            LoSlv,
            Plain,
        }

        [Fact]
        public void HexTextAndBytes()
        {
            var bytes = new byte[] { 0x0A, 0xFF, 0x10 };
            // Each byte is written as two uppercase hex digits, with single spaces between bytes.
            // The argument 2 limits the output to the first two bytes.
            Assert.Equal("0A FF 10", bytes.ToHexString());
            Assert.Equal("0A FF", bytes.ToHexString(2));
            // Spaces at the start and end of the text are ignored when it is parsed.
            Assert.Equal(bytes, " 0A FF 10 ".StringToHex());
        }

        [Fact]
        public void ReverseCopiesAndReverse2WorksInPlace()
        {
            var bytes = new byte[] { 1, 2, 3, 4 };
            // Reverse(1, 2) returns a new array holding bytes 1..2 reversed and leaves the source
            // array untouched.
            Assert.Equal(new byte[] { 3, 2 }, bytes.Reverse(1, 2));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, bytes);
            // Reverse2(1, 3) reverses {2,3,4} in place and returns the same array.
            Assert.Same(bytes, bytes.Reverse2(1, 3));
            Assert.Equal(new byte[] { 1, 4, 3, 2 }, bytes);
        }

        [Fact]
        public void DistanceAndDelayUnits()
        {
            // 100 cm gives 2.887 ms once rounded to three decimal places.
            Assert.Equal(2.887m, decimal.Round(100m.CM2MS(), 3));
            // 100 inches is 254 cm, so the two conversions must agree.
            Assert.Equal(254m.CM2MS(), 100m.IN2MS());
            // The round trips are compared after rounding to six places, because the decimal
            // division leaves a remainder.
            Assert.Equal(100m, decimal.Round(100m.IN2MS().MS2IN(), 6));
            Assert.Equal(50m, decimal.Round(50m.CM2MS().MS2CM(), 6));
            Assert.Equal(2m, 24m.IN2FT());
            Assert.Equal(36m, 3m.FT2IN());
            Assert.Equal(2.5m, 250m.CM2M());
            Assert.Equal(250m, 2.5m.M2CM());
        }

        [Fact]
        public void EnumDescriptionOrName()
        {
            // A Description attribute wins; a member without one gives its name.
            Assert.Equal("Low shelf", ESample.LoSlv.GetEnumDesc());
            Assert.Equal("Plain", ESample.Plain.GetEnumDesc());
            Assert.Equal("Out", EInOut.Out.GetEnumDesc());
        }

        [Fact]
        public void DecimalPointFollowsTheCulture()
        {
            Assert.Equal("1.5", "1,5".Douhao2Dian());
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // Dian2Douhao gives the current culture's decimal separator: '.' for the invariant
                // culture and ',' for de-DE.
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                Assert.Equal("1.5", "1.5".Dian2Douhao());
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("1,5", "1.5".Dian2Douhao());

                var delay = new CDelay();
                delay.Ms.Value = 2.5f;
                // Under de-DE a block still writes '.', and it reads "7.25" back correctly.
                Assert.Equal("2.5,False", delay.ToString());
                var back = new CDelay();
                back.FromString("7.25,True");
                Assert.Equal(7.25f, back.Ms.Value);
            }
            finally
            {
                // CurrentCulture belongs to the thread, so it is restored for the tests that run
                // afterwards.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
