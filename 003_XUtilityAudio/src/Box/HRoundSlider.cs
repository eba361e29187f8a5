/*
 * Horizontal slider that reuses its base class's touch handling and geometry but replaces the
 * painting, so both tracks get rounded ends. The base painting is not called, so only this drawing
 * appears.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using static XUtility.Audio.Box.HSlider;

namespace XUtility.Audio.Box
{
    public class HRoundSlider : HSlider
    {
        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;

            canvas.Clear();

            var thumpRect = RectThump();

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
                // The corner radius TrackHeight / 2 uses integer division, so a 10-pixel track
                // gets radius 5 and fully round ends.
                canvas.DrawRoundRect(new SKRoundRect(maxRect, TrackHeight / 2), PaintMax);
            }

            if (BitmapMin != null)
            {
                setVCenter(ref minRect, e.Info.Height);
                canvas.DrawBitmap(BitmapMin, minRect);
            }
            else
            {
                setVCenter(ref minRect, e.Info.Height);
                // Drawn after the max track so it covers that track's left part, up to the thumb
                // centre.
                canvas.DrawRoundRect(new SKRoundRect(minRect, TrackHeight / 2), PaintMin);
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
    }
}
