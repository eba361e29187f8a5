/*
 * Canvas base class whose static fields, shared by all instances, hold the last pressed view and
 * its point.
 */
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using XUtility.Audio.Draw;

namespace XUtility.Audio.Box
{
    public class PreviewView : SKCanvasView
    {
        public static PreviewView PreviewKCanvasView;

        public static Point PreviewLocation;

        public virtual void Move(object sender, TouchActionEventArgs args)
        {
        }
    }
}
