/*
 * Level bar drawn as a filled capsule that runs from a height set by Data.Percentage down to the
 * bottom of the canvas.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using XUtility.Audio.Struct;

namespace XUtility.Audio.Box
{
    public class VLevel : SKCanvasView
    {
        public SBase Data = new SBase()
        {
            Increment = 0.001,
            DecimalPlaces = 3
        };

        public SKPaint PaintBackground = new SKPaint
        {
            Style = SKPaintStyle.Fill,
            Color = SKColors.Black,
            IsAntialias = true
        };

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            var canvas = e.Surface.Canvas;

            canvas.Clear();

            // Views under 10 units tall are left blank after the clear.
            if (Height < 10)
            {
                return;
            }

            // Top edge is Percentage × the canvas height, so a larger percentage shows a shorter bar.
            var level = new SKRect(0, (float)(Data.Percentage * e.Info.Height), e.Info.Width, e.Info.Height);

            // A corner radius of half the width rounds both ends fully; for example, height 200
            // and Percentage 0.25 give a bar from 50 to 200.
            canvas.DrawRoundRect(new SKRoundRect(level, e.Info.Width / 2f), PaintBackground);
        }
    }
}
