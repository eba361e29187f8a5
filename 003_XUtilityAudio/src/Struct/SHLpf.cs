/*
 * Filter band holding Frequency, Slope, Statue and Gain settings plus drawing state for its
 * response curve. InitLen sizes the curve arrays and sets each point's X. Double2Float turns curve
 * values into Y pixels. The paints draw the curve, its fill and the Q point in one color.
 * Newtonsoft.Json skips the fields marked JsonIgnore, so only the settings are serialized.
 */
using Newtonsoft.Json;
using SkiaSharp;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XUtility.Audio.Struct
{
    /// <summary>
    /// 高通低通
    /// </summary>
    public class SHLpf : SByte
    {
        [JsonIgnore] public SKRect Rect;
        [JsonIgnore] public string Title = "";
        [JsonIgnore] public bool Visible = true;
        [JsonIgnore] public bool Enabled = true;
        [JsonIgnore] public bool Fill = true;
        [JsonIgnore] public double[] 纵坐标值d = new double[0];
        [JsonIgnore] public SKPoint[] 纵坐标值p = new SKPoint[0];

        /// <summary>
        /// Stroke width and text size are multiplied by SConst.Density.
        /// </summary>
        [JsonIgnore] public SKPaint 滤波器画笔Rect = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.White, StrokeWidth = SConst.Density * 2, IsAntialias = true };
        [JsonIgnore] public SKPaint 滤波器画笔Text = new SKPaint() { Style = SKPaintStyle.StrokeAndFill, Color = SKColors.White, TextSize = (float)(Device.GetNamedSize(NamedSize.Caption, typeof(Label)) * SConst.Density), TextAlign = SKTextAlign.Center, IsAntialias = true };
        [JsonIgnore] public SKPaint 滤波器画笔Fill = new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.White.WithAlpha(80), IsAntialias = true };
        [JsonIgnore] public SKPaint Q点画笔Fill = new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.White, IsAntialias = true };
        public SBase Frequency = new SBase() { Unit = "Hz", Max = SConst.FcMax, Min = SConst.FcMin, Type = EStructType.Int };
        public SBase Slope = new SBase() { Max = 15, Min = 0, Type = EStructType.Int };
        public SBase Statue = new SBase() { Max = 1, Min = 0, Active = true, Type = EStructType.Int };
        public SBase Gain = new SBase() { Unit = "dB", Increment = 0.1, DecimalPlaces = 1, Type = EStructType.Float };

        public SHLpf(int fc, double gainMax = 15, double gainMin = -15)
        {
            // Only Frequency, Slope and Statue are pushed here; Gain is not, while SEQ pushes it.
            Push(Frequency, Slope, Statue);
            Gain.Max = gainMax;
            Gain.Min = gainMin;
            Frequency.Value = fc;
        }

        public void InitLen(int len, int left)
        {
            纵坐标值d = new double[len];
            纵坐标值p = new SKPoint[len];
            for (int a = 0; a < 纵坐标值p.Length; a++)
            {
                // X is index plus left plus density: len 3, left 10, density 2 gives 12, 13, 14.
                纵坐标值p[a].X = a + left + SConst.Density;
            }
        }

        public SHLpf InitColor(SKColor color)
        {
            Q点画笔Fill.Color = 滤波器画笔Rect.Color = color;
            // The fill uses the same color at alpha 80 of 255.
            滤波器画笔Fill.Color = color.WithAlpha(80);
            return this;
        }

        /// <summary>
        /// Multiplies each curve value by scale and adds zero to give a Y pixel, e.g. 3 dB at scale
        /// -2 and zero line 100 gives Y 94.
        /// </summary>
        public void Double2Float(float scale, double zero)
        {
            for (int a = 0; a < 纵坐标值d.Length && a < 纵坐标值p.Length; a++)
            {
                纵坐标值p[a].Y = (float)(纵坐标值d[a] * scale + zero);
            }
        }

        public void SetBlound(double fc)
        {
            // A high-pass band gets an upper bound on its frequency; any other band gets a lower
            // bound.
            if (Index == SConst.IndexHighPass)
                Frequency.UBlound = fc;
            else
                Frequency.LBlound = fc;
        }

        public void ReleaseBlound()
        {
            Frequency.BloundReset();
        }

        public override string ToString()
        {
            return string.Format("Frequency={0} Slope={1} Statue={2} Gain={3}",
                Frequency.Value, CEnum.GetDesc(Slope.SlopeHLpf), Statue.Enabled, Gain.Value);
        }
    }
}
