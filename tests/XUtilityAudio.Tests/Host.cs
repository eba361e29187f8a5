using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using SkiaSharp;
using Xamarin.Forms;
using XUtility;
using XUtility.Audio.Box;
using XUtility.Audio.Draw;
using Xunit;

// The frame buffers, PreviewView and CFile are static: no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XUtilityAudio.Tests
{
    /// <summary>
    /// Plays the host's part: the platform stand-in, and touches delivered the way a platform and its page do.
    /// </summary>
    static class Host
    {
        [ModuleInitializer]
        internal static void Init()
        {
            FormsPlatform.DesktopPlatform.Init();
            CFile.LogFile = Path.Combine(Path.GetTempPath(), "xutility-tests", "log.txt");
        }

        /// <summary>
        /// Renders the view as a platform would: every element gets its renderer, then the view its size.
        /// </summary>
        public static T Laid<T>(T view, double w, double h) where T : VisualElement
        {
            Render(view);
            view.Layout(new Rectangle(0, 0, w, h));
            return view;
        }

        static void Render(Element element)
        {
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (Element child in ((IElementController)element).LogicalChildren)
                Render(child);
        }

        /// <summary>
        /// A press at a view point; the page then turns PreviewLocation into the view's origin (0, 0 here).
        /// </summary>
        public static void Press(View view, double x, double y)
        {
            Touch(view, TouchActionType.Pressed, 1, x, y);
            PreviewView.PreviewLocation = new Point(x - PreviewView.PreviewLocation.X, y - PreviewView.PreviewLocation.Y);
        }

        public static void Move(View view, double x, double y)
        {
            PreviewView.PreviewKCanvasView.Move(view, new TouchActionEventArgs(1, TouchActionType.Moved, new Point(x, y), true));
        }

        public static void Drag(View view, SKPoint from, double toX, double toY)
        {
            Press(view, from.X, from.Y);
            Move(view, toX, toY);
        }

        public static void Wheel(View view, bool up)
        {
            Touch(view, TouchActionType.Wheeled, up ? 1 : -1, 0, 0);
        }

        static void Touch(View view, TouchActionType type, long id, double x, double y)
        {
            view.Effects.OfType<TouchEffect>().Single().OnTouchAction(view, new TouchActionEventArgs(id, type, new Point(x, y), type == TouchActionType.Pressed));
        }

        public static SKColor Pixel(SKImage image, int x, int y)
        {
            using (SKBitmap bitmap = SKBitmap.FromImage(image))
                return bitmap.GetPixel(x, y);
        }
    }
}
