/*
 * Exercises the interactive curve views through the simulated presses and moves in Host: the EQ
 * and crossover editor, and the limiter, AGC and DRC transfer-curve editors. A drag is a press on
 * a handle followed by a single move. The view then sets the band's values from the new pixel,
 * raises its change event and redraws. Expected values are worked back from the grid geometry
 * given in each class, and the picture tests read pixels from the view's rendered snapshot.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;
using XUtility.Audio.Draw;
using XUtility.Audio.Struct;
using Xunit;

namespace XUtilityAudio.Tests
{
    public class DrawMouseTests
    {
        // 850 x 400 with margins 35, 15, 15, 23: the grid runs from x 35 to 835 and y 15 to 377, 0 dB at y 196.
        readonly SHLpf hpf = new SHLpf(80);
        readonly SHLpf lpf = new SHLpf(12000);
        readonly SEQ eq = new SEQ(1000);
        readonly SEQ eq2 = new SEQ(4000);
        readonly DrawMouse view;
        /// <summary>
        /// Each field holds the sender of the last change event, or null when no event was raised.
        /// </summary>
        object eqSender, xoverSender;

        public DrawMouseTests()
        {
            view = new DrawMouse() { DataXover = new[] { hpf, lpf }, DataEQs = new[] { eq, eq2 } };
            view.EQChange += (s, e) => eqSender = s;
            view.XoverChange += (s, e) => xoverSender = s;
            Host.Laid(view, 850, 400);
        }

        /// <summary>
        /// Handles are grabbed at their centres.
        /// </summary>
        static SKPoint Mid(SKRect r) => new SKPoint(r.MidX, r.MidY);

        [Fact]
        public void DraggingACrossoverHandleChangesItsFrequency()
        {
            Host.Drag(view, Mid(hpf.Rect), 300, 100);
            // Int2Fc maps a pixel x back to hertz over the grid's span from 35 to 835.
            Assert.Equal(SConst.Int2Fc(300f, 835, 35), hpf.Frequency.Value, 6);
            // The handle is placed from the whole hertz.
            Assert.InRange(hpf.Rect.MidX, 299, 300.01);
            Assert.Same(hpf, xoverSender);
            // A crossover handle raises only the crossover event.
            Assert.Null(eqSender);
        }

        [Fact]
        public void DraggingAnEqPointChangesFrequencyAndGainUnlessTheFrequencyIsLocked()
        {
            SKPoint start = Mid(eq.Rect);
            // The grid covers 42 dB in 362 pixels, so moving up 5 / 42 x 362, about 43.1 px, adds
            // 5 dB.
            Host.Drag(view, start, start.X + 50, start.Y - 5 / 42.0 * 362);
            Assert.Equal(SConst.Int2Fc(start.X + 50, 835, 35), eq.Frequency.Value, 6);
            Assert.Equal(5, eq.Gain.Value, 3);
            Assert.Same(eq, eqSender);

            view.LockFcMove = true;
            double fc = eq.Frequency.Value;
            // With LockFcMove set, the 80 px sideways move is ignored, while dropping at y 196,
            // the 0 dB line, brings the gain back to 0.
            Host.Drag(view, Mid(eq.Rect), eq.Rect.MidX + 80, 196);
            Assert.Equal(fc, eq.Frequency.Value);
            Assert.Equal(0, eq.Gain.Value, 6);
        }

        [Fact]
        public void OnAGridOf12ToMinus24DbAnEqPointSitsAndMovesOnItsDbLines()
        {
            var band = new SEQ(1000);
            var grid = new DrawMouse() { DataEQs = new[] { band }, GridGainLime = new Dictionary<int, string>() { { 12, "" }, { -24, "" } } };
            Host.Laid(grid, 850, 400);
            // 0 dB lies 12 / 36 of the way down the 362-pixel grid.
            Assert.Equal(15 + 362 / 3.0, band.Rect.MidY, 3);
            // A drag that ends where it starts leaves the gain at 0 dB, and dragging to y 15, the
            // grid top, gives the top value of 12.
            Host.Drag(grid, Mid(band.Rect), band.Rect.MidX, band.Rect.MidY);
            Assert.Equal(0, band.Gain.Value, 3);
            Host.Drag(grid, Mid(band.Rect), band.Rect.MidX, 15);
            Assert.Equal(12, band.Gain.Value, 3);
        }

        [Fact]
        public void AViewNarrowerThanItsMarginsLaysOutWithoutCurves()
        {
            var narrow = new DrawMouse() { DataXover = new[] { new SHLpf(80) }, DataEQs = new[] { new SEQ(1000) } };
            Host.Laid(narrow, 40, 400);
            // The 35 and 15 pixel side margins add up to 50, more than the 40-pixel width. Layout
            // must still succeed, and the picture stays black at (20, 200).
            Assert.Equal(SKColors.Black, Host.Pixel(narrow.Snapshot, 20, 200));
        }

        [Fact]
        public void DraggingAQHandleOfTheSelectedBandChangesItsQ()
        {
            // A press and a move to the same point select the band without changing it.
            Host.Drag(view, Mid(eq.Rect), eq.Rect.MidX, eq.Rect.MidY);
            // With Q 4.32 the right handle (10 x 10) sits (1 - 0.275) x 70 = 50.75 past the circle.
            var grab = new SKPoint(eq.Rect.Right + 55, eq.Rect.MidY);
            // Grabbing the handle without moving it leaves Q at 4.32.
            Host.Drag(view, grab, grab.X, grab.Y);
            Assert.Equal(4.32, eq.QValue.Value, 4);
            // 10 px outward takes 10 / 70 of the range off Q.
            Host.Drag(view, grab, grab.X + 10, grab.Y);
            // 10 / 70 x 14.73 is about 2.10, so Q falls to about 2.22.
            Assert.Equal(4.32 - 10 / 70.0 * (15 - 0.27), eq.QValue.Value, 4);
            Host.Drag(view, new SKPoint(grab.X + 10, grab.Y), eq.Rect.Right + 200, eq.Rect.MidY);
            // Dragging far outward stops Q at its lowest value, 0.27.
            Assert.Equal(0.27, eq.QValue.Value, 6);
        }

        [Fact]
        public void APressOnEmptySpaceMovesNothing()
        {
            // The point (600, 60) hits no handle, so the drag moves nothing and raises no event.
            Host.Drag(view, new SKPoint(600, 60), 300, 300);
            Assert.Equal(80, hpf.Frequency.Value);
            Assert.Equal(1000, eq.Frequency.Value);
            Assert.Equal(0, eq.Gain.Value);
            Assert.Null(eqSender);
            Assert.Null(xoverSender);
        }

        /// <summary>
        /// The y of the red total curve in column x of the picture.
        /// </summary>
        int TotalY(double fc)
        {
            // Fc2Int gives the column within the 800-pixel-wide grid, offset here from the grid's
            // left edge at 35. The scan runs from y 16 up to, but not including, 377.
            int x = (int)Math.Round(SConst.Fc2Int((int)fc, 800)) + 36;
            for (int y = 16; y < 377; y++)
            {
                SKColor c = Host.Pixel(view.Snapshot, x, y);
                // A strongly red pixel marks the total curve. A result of -1 means the column has
                // none, which fails every range check.
                if (c.Red > 200 && c.Green < 80 && c.Blue < 80)
                    return y;
            }
            return -1;
        }

        [Fact]
        public void ThePictureShowsTheGridAndATotalOfTheEnabledBandsOnly()
        {
            eq.Gain.Value = 6;
            eq2.Gain.Value = 6;
            // eq2 is inactive, so the total at 4 kHz stays near the 0 dB line at 196 even though
            // its gain is 6.
            eq2.Statue.Active = false;
            view.ReDraw();
            // 6 dB sits on the grid's 6 dB line, 15 + (1 - 27 / 42) x 362 = 144.3, the stroke from 143.
            Assert.InRange(TotalY(1000), 143, 145);
            Assert.InRange(TotalY(4000), 194, 198);
            // At 10 kHz a lime grid line crosses y 60, while the left margin shows only black
            // background.
            Assert.Equal(SKColors.Lime, Host.Pixel(view.Snapshot, (int)SConst.Fc2Int(10000, 800) + 35, 60));
            Assert.Equal(SKColors.Black, Host.Pixel(view.Snapshot, 2, 200));

            eq2.Statue.Active = true;
            view.ReDraw();
            // Once active again, eq2 lifts the total at 4 kHz to the 6 dB line as well.
            Assert.InRange(TotalY(4000), 143, 147);
        }
    }

    public class CurveEditorTests
    {
        // 400 x 300 with margins 33, 15, 15, 23: a grid of 352 x 262 from (33, 15) for -72..0 dB on both axes.
        static double X(double db) => (db + 72) / 72 * 352 + 33;
        static double Y(double db) => (1 - (db + 72) / 72) * 262 + 15;

        static SKPoint At(double x, double y) => new SKPoint((float)x, (float)y);

        [Fact]
        public void LimiterThresholdAndRatioHandles()
        {
            var view = Host.Laid(new DrawLimiter(), 400, 300);
            int changes = 0;
            // Every change event carries the edited data as its sender.
            view.ValueChange += (s, e) => { Assert.Same(view.Data, s); changes++; };
            // The threshold handle starts at the (0, 0) dB corner and moves along the diagonal to
            // -36.
            Host.Drag(view, At(X(0), Y(0)), X(-36), Y(-36));
            Assert.Equal(-36, view.Data.Threshole2.Value, 4);

            // The ratio handle sits on the right edge, at the top while the ratio is 1.
            Host.Drag(view, At(X(0), 15), X(0), 15 + 131 / 2.0);
            Assert.Equal(2, view.Data.Ratio2.Value, 4);
            // With ratio 2 the handle sits 65.5 pixels above the -36 dB point. Dropping it at
            // Y(-50), below the threshold, sets the ratio to 30.
            Host.Drag(view, At(X(0), Y(-36) - 131 / 2.0), X(0), Y(-50));
            Assert.Equal(30, view.Data.Ratio2.Value);
            // Each drag raises one change event, three in all.
            Assert.Equal(3, changes);
        }

        [Fact]
        public void AgcHandlesKeepTheLowerThresholdBelowTheUpper()
        {
            var view = Host.Laid(new DrawAGC(), 400, 300);
            int changes = 0;
            view.ValueChange += (s, e) => changes++;
            Host.Drag(view, At(X(0), Y(0)), X(-36), Y(-36));
            Assert.Equal(-36, view.Data.Threshole1.Value, 4);

            Host.Drag(view, At(X(0), 15), X(0), 15 + 131 / 2.0);
            Assert.Equal(2, view.Data.Ratio2.Value, 4);

            // With ratio 2 the lower handle sits halfway up from its diagonal place to the upper threshold.
            Host.Drag(view, At(X(-48), (Y(-48) + Y(-36)) / 2), X(-60), 200);
            Assert.Equal(-60, view.Data.Threshole2.Value, 4);
            Host.Drag(view, At(X(-60), (Y(-60) + Y(-36)) / 2), X(-10), 200);
            // -10 would lie above the upper threshold at -36, so the lower threshold stops at -36.
            Assert.Equal(-36, view.Data.Threshole2.Value, 4);
            Assert.Equal(4, changes);
        }

        [Fact]
        public void DrcThresholdsStayInOrderAndTheRatioHandlesChangeNothing()
        {
            var view = Host.Laid(new DrawDRC(), 400, 300);
            int changes = 0;
            view.ValueChange += (s, e) => changes++;
            // In the DRC view the handle starting at -48 on the diagonal moves Threshole1, the
            // lower threshold.
            Host.Drag(view, At(X(-48), Y(-48)), X(-24), Y(-24));
            Assert.Equal(-24, view.Data.Threshole1.Value, 4);
            Host.Drag(view, At(X(0), Y(0)), X(-60), Y(-60));
            // -60 would fall below the lower threshold at -24, so the upper threshold stops there.
            Assert.Equal(-24, view.Data.Threshole2.Value, 4);
            Assert.Equal(2, changes);

            string before = view.Data.ToString();
            // The left ratio handle stands on the left edge, at the bottom while the ratio is 1.
            Host.Drag(view, At(33, 277), 100, 100);
            // The data's text form is unchanged and no event is raised, so the drag moved nothing.
            Assert.Equal(before, view.Data.ToString());
            Assert.Equal(2, changes);
        }
    }
}
