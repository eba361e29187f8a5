/*
 * Tests of CObject<T>, whose constructor takes Max, Min and then a starting value. They check how
 * Value is clamped to UBound and LBound, and how Enabled and CopyTo behave in relation to those
 * bounds.
 */
using StructLibrary;
using Xunit;

namespace StructLibrary.Tests
{
    public class CObjectTests
    {
        [Fact]
        public void ValueClampsToBoundsThatStayInsideMinMax()
        {
            var o = new CObject<int>(10, 0, 5);
            o.LBound = 2;
            o.UBound = 8;
            // 10 is clamped to UBound 8, and the following -3 is clamped to LBound 2.
            o.Value = 10;
            Assert.Equal(8, o.Value);
            o.Value = -3;
            Assert.Equal(2, o.Value);

            o.LBound = -5;
            o.UBound = 50;
            // Bounds set outside Min..Max read back as 10 and 0. Widening the bounds leaves Value
            // at 2.
            Assert.Equal("{Max:10 Min:0 UBound:10 LBound:0 Value:2}", o.ToHumanString());

            o.UBound = 4;
            // ResetBound drops the UBound of 4, so 10 can now reach Max.
            o.ResetBound();
            o.Value = 10;
            Assert.Equal(10, o.Value);
        }

        [Fact]
        public void EnabledSwitchesBetweenMaxAndMinEvenOutsideTheBounds()
        {
            var o = new CObject<byte>(1, 0, 0);
            // UBound is 0, but setting Enabled still gives Max, 1, because Enabled ignores the
            // bounds.
            o.UBound = 0;
            o.Enabled = true;
            Assert.Equal(1, o.Value);
            Assert.True(o.Enabled);
            o.Enabled = false;
            Assert.Equal(0, o.Value);
            Assert.False(o.Enabled);
        }

        [Fact]
        public void CopyToClampsToTheTargetsBounds()
        {
            var from = new CObject<float>(100f, -80f, 40f);
            var to = new CObject<float>(100f, -80f);
            to.UBound = 10f;
            // The source value 40 is clamped by the target's UBound, giving 10.
            from.CopyTo(to);
            Assert.Equal(10f, to.Value);
        }
    }
}
