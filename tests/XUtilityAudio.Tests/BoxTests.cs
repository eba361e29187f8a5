/*
 * Tests of the XUtility.Audio views, painted offscreen through SKCanvasView. The slider tests
 * drive each slider with Host.Drag and Host.Wheel, then check Value, the event counts and single
 * pixels of Snapshot. The EntryStep test checks completed text and wheel steps. The meter tests
 * check where VGrid and VLevel draw, and the rotated-view tests check that ViewVSlider and
 * ViewProgressBar pass values to the Xamarin control inside them and size it.
 */
using System.Linq;
using SkiaSharp;
using Xamarin.Forms;
using XUtility.Audio.Box;
using XUtility.Audio.Draw;
using Xunit;

namespace XUtilityAudio.Tests
{
    public class SliderTests
    {
        [Fact]
        public void HSliderFollowsItsThumbAndTheWheel()
        {
            // 200 wide with a 30-pixel thumb leaves 170 of travel.
            var slider = Host.Laid(new HSlider(), 200, 30);
            // OnChange and ValueChanged are counted separately, so the test can show that they
            // fire together.
            int changes = 0, valueChanges = 0;
            slider.OnChange += (s, e) => changes++;
            slider.ValueChanged += (s, e) => valueChanges++;
            // At Value 0 the yellow thumb covers the left end, x from 0 to 30.
            Assert.Equal(SKColors.Yellow, Host.Pixel(slider.Snapshot, 15, 2));

            Host.Drag(slider, new SKPoint(15, 15), 100, 0);
            Assert.Equal(0.5, slider.Value, 6);
            Assert.Equal(SKColors.Yellow, Host.Pixel(slider.Snapshot, 100, 2));
            // After the drag, the track is red left of the thumb and blue right of it.
            Assert.Equal(SKColors.Red, Host.Pixel(slider.Snapshot, 50, 15));
            Assert.Equal(SKColors.Blue, Host.Pixel(slider.Snapshot, 150, 15));

            // The thumb is now centred near x=100, so pressing at 160 misses it: the value stays
            // at 0.5 and no event fires.
            Host.Drag(slider, new SKPoint(160, 15), 20, 0);
            Assert.Equal(0.5, slider.Value, 6);

            // Each wheel notch moves the value by 0.001: 0.5 becomes 0.501, and then two notches
            // down give 0.499.
            Host.Wheel(slider, true);
            Assert.Equal(0.501, slider.Value, 6);
            Host.Wheel(slider, false);
            Host.Wheel(slider, false);
            Assert.Equal(0.499, slider.Value, 6);
            // Four is one drag plus three notches; the drag that missed the thumb adds nothing.
            Assert.Equal(4, changes);
            Assert.Equal(4, valueChanges);
        }

        [Fact]
        public void VSliderFollowsItsThumbAndTheWheel()
        {
            var slider = Host.Laid(new VSlider(), 30, 200);
            int changes = 0;
            slider.OnChange += (s, e) => changes++;
            // Here both events go to the same counter, so 4 means two changes, the first drag and
            // one wheel notch, with two events each.
            slider.ValueChanged += (s, e) => changes++;
            // At Value 0 the thumb sits at the bottom end of the vertical slider.
            Assert.Equal(SKColors.Yellow, Host.Pixel(slider.Snapshot, 15, 190));

            Host.Drag(slider, new SKPoint(15, 185), 0, 100);
            Assert.Equal(0.5, slider.Value, 6);
            Assert.Equal(SKColors.Yellow, Host.Pixel(slider.Snapshot, 2, 100));

            // Pressing at y=20 is away from the thumb, so the value stays at 0.5.
            Host.Drag(slider, new SKPoint(15, 20), 0, 190);
            Assert.Equal(0.5, slider.Value, 6);

            Host.Wheel(slider, false);
            Assert.Equal(0.499, slider.Value, 6);
            Assert.Equal(4, changes);
        }

        [Fact]
        public void HRoundSliderPaintsRoundedTracks()
        {
            // Value is set before layout, and the paint that follows the size change shows it.
            var slider = Host.Laid(new HRoundSlider() { Value = 0.5 }, 200, 30);
            Assert.Equal(SKColors.Yellow, Host.Pixel(slider.Snapshot, 100, 2));
            Assert.Equal(SKColors.Red, Host.Pixel(slider.Snapshot, 50, 15));
            Assert.Equal(SKColors.Blue, Host.Pixel(slider.Snapshot, 180, 15));
            // The track's rounded end leaves its corner clear.
            Assert.Equal(SKColors.Empty, Host.Pixel(slider.Snapshot, 184, 10));
        }
    }

    public class EntryStepTests
    {
        [Fact]
        public void EnterAndTheWheelChangeTheValue()
        {
            var entry = new EntryStep();
            entry.Data.Max = 20;
            entry.Data.Min = -20;
            entry.Data.DecimalPlaces = 1;
            entry.Data.Unit = "dB";
            int changes = 0;
            // Counts only changes that take effect.
            entry.ValueChange += (s, e) => changes++;

            entry.Text = "12.5dB";
            ((IEntryController)entry).SendCompleted();
            Assert.Equal(12.5, entry.Value);
            Assert.Equal(1, changes);

            // Empty text, a word and the bare number each leave the value at 12.5 and raise no
            // event. The text goes back to the formatted "12.5dB".
            foreach (string text in new[] { "", "loud", "12.5" })
            {
                entry.Text = text;
                ((IEntryController)entry).SendCompleted();
                Assert.Equal("12.5dB", entry.Text);
            }
            Assert.Equal(1, changes);

            entry.Text = "99";
            ((IEntryController)entry).SendCompleted();
            Assert.Equal(20, entry.Value);

            // One notch down steps 20 to 19, and the text is rewritten with one decimal and the
            // unit. That makes three changes: 12.5, 20 and 19.
            Host.Wheel(entry, false);
            Assert.Equal(19, entry.Value);
            Assert.Equal("19.0dB", entry.Text);
            Assert.Equal(3, changes);
        }
    }

    public class MeterTests
    {
        /// <summary>
        /// Checks columns x0 to x1-1 and rows y0 to y1-1 for any pixel that is not fully
        /// transparent.
        /// </summary>
        static bool Inked(SKImage image, int x0, int y0, int x1, int y1)
        {
            for (int x = x0; x < x1; x++)
                for (int y = y0; y < y1; y++)
                    if (Host.Pixel(image, x, y).Alpha > 0)
                        return true;
            return false;
        }

        [Fact]
        public void VGridDrawsItsLabels()
        {
            var grid = Host.Laid(new VGrid(), 60, 300);
            // 0 dB lies 15/75 of the way down the 288 pixels left after one text height: baseline 69.6.
            Assert.True(Inked(grid.Snapshot, 20, 60, 60, 70));
            // Nothing is drawn in the leftmost 15 columns at that height, so the labels sit to the
            // right.
            Assert.False(Inked(grid.Snapshot, 0, 60, 15, 70));
        }

        [Fact]
        public void VLevelFillsFromPercentageTimesHeightDown()
        {
            var level = Host.Laid(new VLevel(), 20, 200);
            // 0.25 of the height 200 is 50, so rows above 50 stay empty and the fill runs from
            // there to the bottom.
            level.Data.Value = 0.25;
            // Snapshot changes only when the view is painted again, so a repaint is asked for
            // after the value is set.
            level.InvalidateSurface();
            Assert.Equal(SKColors.Empty, Host.Pixel(level.Snapshot, 10, 45));
            Assert.Equal(SKColors.Black, Host.Pixel(level.Snapshot, 10, 60));
            Assert.Equal(SKColors.Black, Host.Pixel(level.Snapshot, 10, 180));
        }
    }

    public class RotatedViewTests
    {
        [Fact]
        public void ViewVSliderPassesValuesAndEventsToTheInnerSlider()
        {
            var view = new ViewVSlider() { Maximum = 10, Minimum = 2, Value = 5 };
            var inner = (Slider)((AbsoluteLayout)view.Content).Children.Single();
            Assert.Equal(new[] { 10.0, 2, 5 }, new[] { inner.Maximum, inner.Minimum, inner.Value });
            double got = 0;
            // The inner slider's new value comes through in the view's event, and the view's Value
            // follows it.
            view.ValueChanged += (s, e) => got = e.NewValue;
            inner.Value = 7;
            Assert.Equal(7, got);
            Assert.Equal(7, view.Value);

            Host.Laid(view, 20, 200);
            // The rotated slider's length is the view's height.
            Assert.Equal(200, inner.Bounds.Width);
            // The inner slider is turned by -90 degrees, so its width is laid along the view's
            // height.
            Assert.Equal(-90, inner.Rotation);
        }

        [Fact]
        public void ViewProgressBarPassesProgressAndLaysOutTheRotatedBar()
        {
            var view = new ViewProgressBar() { Progress = 0.4 };
            var inner = (ProgressBar)((AbsoluteLayout)view.Content).Children.Single();
            Assert.Equal(0.4, inner.Progress);
            Host.Laid(view, 10, 150);
            // The bar's width equals the view's height of 150.
            Assert.Equal(150, inner.Bounds.Width);
        }
    }
}
