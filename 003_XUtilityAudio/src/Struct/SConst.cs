/*
 * Shared constants and helpers for the audio controls: frequency limits, sample rate, a
 * screen-density factor, and extension methods that map frequencies to positions on a logarithmic
 * axis and convert drawing coordinates for SkiaSharp.
 */
using Newtonsoft.Json;
using SkiaSharp;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace XUtility.Audio.Struct
{
    public static class SConst
    {
        public const int FcMax = 22000;
        public const int FcMin = 20;
        public const int FS = 48000;//当前使用的采样率
        public const double PI = 3.141592653589793;
        public const int IndexHighPass = 0;
        public const int IndexLowPass = 1;
        public static bool 大端 { get; set; } = false;
        /// <summary>
        /// WPF and GTK use 1; other platforms use the display density from Xamarin.Essentials.
        /// </summary>
        public static float Density {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.WPF:
                    case Device.GTK:
                        return 1;
                    default:
                        return (float)DeviceDisplay.MainDisplayInfo.Density;
                }
            }
        }

        /// <summary>
        /// Maps fc onto start..end by its log10 position between 20 Hz and 22 kHz: 20 gives start,
        /// 22000 gives end.
        /// </summary>
        public static double Fc2Int(this int fc, double end, double start = 0)
        {
            return ((System.Math.Log10(fc) - LogMin) / (LogMax - LogMin) * (end - start)) + start;
        }

        /// <summary>
        /// Inverse of Fc2Int: with start 0 and end 1000, 500 gives 10^((log 20 + log 22000) / 2),
        /// about 663 Hz.
        /// </summary>
        public static double Int2Fc(this float val, double end, double start = 0)
        {
            return System.Math.Pow(10, ((val - start) / (end - start)) * (LogMax - LogMin) + LogMin);
        }

        public static double Int2Fc(this int val, double end, double start = 0)
        {
            return Int2Fc((float)val, end, start);
        }

        /// <summary>
        /// SKPath.LineTo takes floats; the drawing code works in double Rectangle coordinates.
        /// </summary>
        public static void LineTo(this SKPath path, double x, double y)
        {
            path.LineTo((float)x, (float)y);
        }

        public static SKPoint ConvertToPixel(this Point pt)
        {
            return new SKPoint((float)pt.X * Density, (float)pt.Y * Density);
        }

        public static readonly double LogMax = System.Math.Log10(FcMax);
        public static readonly double LogMin = System.Math.Log10(FcMin);

        /// <summary>
        /// Matches an optional sign, digits and an optional decimal part at the start; trailing
        /// text is allowed.
        /// </summary>
        public static Regex NumRegex = new Regex(@"^[+-]?\d+([.]\d+)?");
    }
}
