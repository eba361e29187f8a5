// Stand-in for the SkiaSharp.Views.Forms package, which is not served here: only the members that
// 003_XUtilityAudio calls. SKCanvasView also plays the platform renderer: it paints the view through
// OnPaintSurface onto an offscreen raster surface and keeps the last picture in Snapshot.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
        public SKCanvasView()
        {
            // A platform renderer paints the view again once it has its new size.
            SizeChanged += (s, e) => InvalidateSurface();
        }

        /// <summary>
        /// The canvas size in pixels: the view's size at density 1.
        /// </summary>
        public SKSize CanvasSize => Width > 0 && Height > 0 ? new SKSize((float)Width, (float)Height) : SKSize.Empty;

        /// <summary>
        /// The last picture painted, so a host can save what the view shows.
        /// </summary>
        public SKImage Snapshot { get; private set; }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
        }

        public void InvalidateSurface()
        {
            SKSize size = CanvasSize;
            if (size.IsEmpty)
                return;
            var info = new SKImageInfo((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
            using (SKSurface surface = SKSurface.Create(info))
            {
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                Snapshot = surface.Snapshot();
            }
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// Color.Default (all parts -1) gives transparent.
        /// </summary>
        public static SKColor ToSKColor(this Color color)
        {
            if (color.IsDefault)
                return SKColor.Empty;
            return new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
        }
    }
}
