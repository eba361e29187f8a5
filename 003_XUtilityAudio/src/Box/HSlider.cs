/*
 * Horizontal slider on a Skia canvas: a Pressed touch hit-tests the thumb and stores the grab
 * offset, and the later Move call turns the finger's x into Data.Percentage, which painting reads
 * back through RectThump. Wheel notches step Value by Data.Increment. Each change is reported
 * through OnChange and ValueChanged.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using XUtility.Audio.Draw;
using XUtility.Audio.Struct;

namespace XUtility.Audio.Box
{
    public class HSlider : PreviewView
    {
        /// <summary>
        /// True only when the last press hit the thumb; Move ignores drags otherwise.
        /// </summary>
        private bool selected;
        /// <summary>
        /// Offset of the press from the thumb centre, kept during a drag so the thumb does not
        /// jump.
        /// </summary>
        private double mouse;

        /// <summary>
        /// Increment is the step each wheel notch adds or subtracts.
        /// </summary>
        public SBase Data = new SBase()
        {
            Increment = 0.001,
            DecimalPlaces = 3
        };


        public double Maximum
        {
            get => Data.Max;
            set => Data.Max = value;
        }

        public double Minimum
        {
            get => Data.Min;
            set => Data.Min = value;
        }

        public double Value
        {
            get => Data.Value;
            set
            {
                Data.Value = value;
                this.InvalidateSurface();
            }
        }


        public SKPaint PaintMin = new SKPaint()
        {
            Color = Color.Red.ToSKColor(),
            IsAntialias = true
        };
        public SKPaint PaintThump = new SKPaint()
        {
            Color = Color.Yellow.ToSKColor()
        };
        public SKPaint PaintMax = new SKPaint()
        {
            Color = Color.Blue.ToSKColor(),
            IsAntialias = true
        };

        public SKBitmap BitmapThump { get; set; }
        public SKBitmap BitmapMin { get; set; }
        public SKBitmap BitmapMax { get; set; }

        /// <summary>
        /// Half the thumb width in pixels: the thumb is 2 × ThumpWidth wide, and the tracks are
        /// inset by ThumpWidth at each end.
        /// </summary>
        public int ThumpWidth { get; set; } = 15;

        public int TrackHeight { get; set; } = 10;

        public HSlider()
        {
            var touchEffect = new TouchEffect
            {
                Capture = true
            };

            touchEffect.TouchAction += OnTouchEffectAction;
            Effects.Add(touchEffect);
        }


        // Touch effect action

        public void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            var x = args.Location.X * SConst.Density;
            switch (args.Type)
            {
                case TouchActionType.Pressed:
                    selected = false;
                    // The shared statics are set on every press, even when the thumb is missed.
                    PreviewKCanvasView = this;
                    PreviewLocation = args.Location;
                    var rect = RectThump();
                    // Only x is tested, so a press at any height in the thumb's column grabs it.
                    if (x >= rect.Left && x <= rect.Right)
                    {
                        selected = true;
                        mouse = x - rect.MidX;
                    }
                    break;
                case TouchActionType.Wheeled:
                    if (args.Id > 0)
                    {
                        Value += Data.Increment;
                    }
                    else
                    {
                        Value -= Data.Increment;
                    }
                    raiseEvent();
                    break;
            }
        }

        public override void Move(object sender, TouchActionEventArgs args)
        {
            // The page sets PreviewLocation to this view's origin, so x is the finger's place in
            // the view, in pixels.
            var x = (args.Location.X - PreviewLocation.X) * SConst.Density;
            if (selected)
            {
                // Subtracts the grab offset and one thumb width (the half-width of the thumb in
                // pixels) to turn the finger's place into the thumb's left edge.
                var change = x - mouse - ThumpWidth;
                // Example: Width 100 at density 2 gives MiddleDistance 170; mouse 10 and x 130
                // give change 105 and Percentage about 0.62.
                Data.Percentage = change / MiddleDistance;
                // Data is written directly, bypassing Value's setter, so the redraw is requested
                // here.
                InvalidateSurface();
                raiseEvent();
            }
        }


        // Slider value change

        public event EventHandler OnChange;
        public new EventHandler<ValueChangedEventArgs> ValueChanged;

        private void raiseEvent()
        {
            CFile.WriteLog("HSlider Raise Event");
            // Both handlers receive null EventArgs.
            OnChange?.Invoke(this, null);
            ValueChanged?.Invoke(this, null);
        }


        // Paint Surface 

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            var canvas = e.Surface.Canvas;

            canvas.Clear();

            var thumpRect = RectThump();

            // The max track spans the thumb centre's whole travel and is drawn first; the min
            // track, from the left inset to the thumb centre, then covers its left part.
            var minRect = new SKRect(ThumpWidth, 0, thumpRect.MidX, e.Info.Height);
            var maxRect = new SKRect(ThumpWidth, 0, e.Info.Width - ThumpWidth, e.Info.Height);

            if (BitmapMax != null)
            {
                setVCenter(ref maxRect, e.Info.Height);
                canvas.DrawBitmap(BitmapMax, maxRect);
            }
            else if (PaintMax != null)
            {
                setVCenter(ref maxRect, e.Info.Height);
                canvas.DrawRect(maxRect, PaintMax);
            }

            if (BitmapMin != null)
            {
                setVCenter(ref minRect, e.Info.Height);
                canvas.DrawBitmap(BitmapMin, minRect);
            }
            else
            {
                setVCenter(ref minRect, e.Info.Height);
                canvas.DrawRect(minRect, PaintMin);
            }

            if (BitmapThump != null)
            {
                canvas.DrawBitmap(BitmapThump, thumpRect);
            }
            else
            {
                canvas.DrawRect(thumpRect, PaintThump);
            }
        }

        /// <summary>
        /// Keeps left and right and makes a TrackHeight-tall band centred in h; h 40 and
        /// TrackHeight 10 give top 15 and bottom 25.
        /// </summary>
        protected void setVCenter(ref SKRect rect, double h)
        {
            rect.Top = ((float)h - TrackHeight) / 2;
            rect.Bottom = rect.Top + TrackHeight;
        }

        protected SKRect RectThump()
        {
            // Percentage 0.5 with MiddleDistance 170 gives a thumb from 85 to 115, centred at 100.
            var x = (float)(MiddleDistance * Data.Percentage);

            return new SKRect(x, 0, x + ThumpWidth * 2, (float)Height * SConst.Density);
        }

        /// <summary>
        /// Travel of the thumb's left edge: the view width scaled by SConst.Density, minus the full
        /// thumb width.
        /// </summary>
        private double MiddleDistance => Width * SConst.Density - ThumpWidth * 2;
    }
}
