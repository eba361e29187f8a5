/*
 * Vertical slider on a Skia canvas, inverted so Percentage 1 puts the thumb at the top. A Pressed
 * touch hit-tests the thumb's rows and stores the grab offset; the later Move call turns the
 * finger's y into Data.Percentage, which painting reads back through RectThump. Wheel notches step
 * Value by Data.Increment, and each change fires OnChange and ValueChanged.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using XUtility.Audio.Draw;
using XUtility.Audio.Struct;

namespace XUtility.Audio.Box
{
    public class VSlider : PreviewView
    {
        private bool selected;
        /// <summary>
        /// Vertical offset of the press from the thumb centre, kept so a drag does not make the
        /// thumb jump.
        /// </summary>
        private double mouse;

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
        /// Half the thumb height in pixels: the thumb is 2 × ThumpHeigh tall, and the tracks are
        /// inset by this amount at top and bottom.
        /// </summary>
        public int ThumpHeigh { get; set; } = 15;

        /// <summary>
        /// Also the default width in setHCenter.
        /// </summary>
        public int TrackWidth { get; set; } = 10;

        public VSlider()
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
            var y = args.Location.Y * SConst.Density;
            switch (args.Type)
            {
                case TouchActionType.Pressed:
                    selected = false;
                    PreviewKCanvasView = this;
                    PreviewLocation = args.Location;
                    var rect = RectThump();
                    // Only y is tested, so a press anywhere across the thumb's rows grabs it.
                    if (y >= rect.Top && y <= rect.Bottom)
                    {
                        selected = true;
                        mouse = y - rect.MidY;
                    }
                    break;
                case TouchActionType.Wheeled:
                    // A positive Id steps up; zero or negative steps down.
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
            var y = (args.Location.Y - PreviewLocation.Y) * SConst.Density;
            if (selected)
            {
                double change = y - mouse - ThumpHeigh;
                // Inverted because y grows downward: with MiddleDistance 170, change 0 gives
                // Percentage 1 and change 170 gives 0.
                Data.Percentage = 1 - (change / MiddleDistance);
                // Data is written directly, so the redraw is requested here rather than by Value's
                // setter.
                InvalidateSurface();
                raiseEvent();
            }
        }

        // Slider value change

        public event EventHandler OnChange;
        public new EventHandler<ValueChangedEventArgs> ValueChanged;

        private void raiseEvent()
        {
            CFile.WriteLog("VSlider Raise Event");
            OnChange?.Invoke(this, null);
            // Both delegates get null EventArgs; ValueChanged is a plain delegate field that
            // outside code can also assign.
            ValueChanged?.Invoke(this, null);
        }

        // Paint Surface 

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            var canvas = e.Surface.Canvas;

            canvas.Clear();

            var thumpRect = RectThump();

            // The min track spans the thumb centre's full travel and is drawn first; the max
            // track, from the top inset to the thumb centre, then covers the upper part.
            var minRect = new SKRect(0, ThumpHeigh, e.Info.Width, e.Info.Height - ThumpHeigh);
            var maxRect = new SKRect(0, ThumpHeigh, e.Info.Width, thumpRect.MidY);

            if (BitmapMin != null)
            {
                setHCenter(ref minRect, e.Info.Width);
                canvas.DrawBitmap(BitmapMin, minRect);
            }
            else
            {
                setHCenter(ref minRect, e.Info.Width);
                canvas.DrawRect(minRect, PaintMin);
            }

            // With neither BitmapMax nor PaintMax set, no upper track is drawn.
            if (BitmapMax != null)
            {
                setHCenter(ref maxRect, e.Info.Width);
                canvas.DrawBitmap(BitmapMax, maxRect);
            }
            else if (PaintMax != null)
            {
                setHCenter(ref maxRect, e.Info.Width);
                canvas.DrawRect(maxRect, PaintMax);
            }

            if (BitmapThump != null)
            {
                // A thumb bitmap is resized to its own pixel width and centred; the painted thumb
                // keeps the full view width.
                setHCenter(ref thumpRect, e.Info.Width, BitmapThump.Width);
                canvas.DrawBitmap(BitmapThump, thumpRect);
            }
            else
            {
                canvas.DrawRect(thumpRect, PaintThump);
            }
        }

        /// <summary>
        /// A w of 0 means TrackWidth; for example, maxWidth 60 and w 10 give left 25 and right 35,
        /// with top and bottom kept.
        /// </summary>
        protected void setHCenter(ref SKRect rect, double maxWidth, int w = 0)
        {
            if (w == 0)
            {
                w = TrackWidth;
            }

            rect.Left = (float)(maxWidth - w) / 2;
            rect.Right = rect.Left + w;
        }

        SKRect RectThump()
        {
            // MiddleDistance 170 and Percentage 0.25 put the thumb's top at 127.5 and its bottom
            // at 157.5.
            float y = (float)(MiddleDistance * (1 - Data.Percentage));
            return new SKRect(0, y, (float)Width * SConst.Density, y + ThumpHeigh * 2);
        }

        private double MiddleDistance => Height * SConst.Density - ThumpHeigh * 2;
    }
}
