/*
 * Paints a black panel with a square dB grid. Each key of GridGainNormal and GridGainLime becomes
 * both a horizontal and a vertical line, placed linearly between GridMindB and GridMaxdB inside
 * MarginGrid. If GridGainLime has entries, its first and last keys set that range and its lines
 * use the brighter paint; otherwise GridGainNormal's keys set it. Non-empty labels are written
 * left of each row and below each column. Every resize invalidates the surface, so the grid is
 * repainted at the new size.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xamarin.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using XUtility.Audio.Box;
using XUtility.Audio.Draw;
using XUtility.Audio.Struct;

namespace XUtility.Audio.Draw
{
    public class DrawLimitGrid : PreviewView
    {
        /// <summary>
        /// Entries with an empty label get a line but no text.
        /// </summary>
        public Dictionary<int, string> GridGainNormal = new Dictionary<int, string>() { { -12, "" }, { -24, "-24 " }, { -36, "" }, { -48, "-48 " }, { -60, "" } };
        /// <summary>
        /// GridMaxdB and GridMindB take the first and last entries as enumerated, so keys are
        /// listed from highest to lowest; with these defaults the scale runs from 0 to -72.
        /// </summary>
        public Dictionary<int, string> GridGainLime = new Dictionary<int, string>() { { 0, "0dB " }, { -72, "-72 " } };
        public Thickness MarginGrid { get; set; } = new Thickness(33, 15, 15, 23); //y轴上下数字大小都为15,而y轴左边的数的高度值一般是15磅，因此要设置减去15，否则压住x轴上的内容。
        public int FilterRectWH { get; set; } = 5;

        /// <summary>
        /// Top of the scale: the first Lime key if Lime has any entry, otherwise the first Normal
        /// key.
        /// </summary>
        protected float GridMaxdB
        {
            get
            {
                return GridGainLime.Count > 0 ? GridGainLime.First().Key : GridGainNormal.First().Key;
            }
        }

        /// <summary>
        /// Bottom of the scale, chosen the same way from the last entry. If it equals GridMaxdB,
        /// the divisions below have a zero denominator.
        /// </summary>
        protected float GridMindB
        {
            get
            {
                return GridGainLime.Count > 0 ? GridGainLime.Last().Key : GridGainNormal.Last().Key;
            }
        }
        public SKPaint PaintBackground = new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Black };
        public SKPaint PaintNormalGrid = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Green, StrokeWidth = SConst.Density };
        public SKPaint PaintLimeGrid = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Lime, StrokeWidth = SConst.Density };
        public SKPaint 总曲线画笔Line = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Red, StrokeWidth = 2 * SConst.Density, IsAntialias = true };
        public SKPaint 总曲线画笔Fill = new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Red.WithAlpha(80), IsAntialias = true };
        public SKPaint SliderStrokePaint = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.White, StrokeWidth = SConst.Density * 2, IsAntialias = true };
        public SKPaint PaintTextY = new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Yellow, TextSize = (float)(Device.GetNamedSize(NamedSize.Micro, typeof(Label)) * SConst.Density), TextAlign = SKTextAlign.Right,  IsAntialias = true };
        public SKPaint PaintTextX = new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Yellow, TextSize = (float)(Device.GetNamedSize(NamedSize.Micro, typeof(Label)) * SConst.Density), TextAlign = SKTextAlign.Center, IsAntialias = true };

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
             InvalidateSurface();
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            SKCanvas canvas = e.Surface.Canvas;
            canvas.DrawRect(0, 0, (float)Width, (float)Height, PaintBackground);

            //绘制网格
            if (e.Info.Width >= 10)
            {
                // Grid height and width between the margins; each key maps to the fraction (key -
                // GridMindB) / (GridMaxdB - GridMindB) of them.
                float GridY = (float)(Height - MarginGrid.Bottom - MarginGrid.Top);
                float GridX = (float)(Width - MarginGrid.Right - MarginGrid.Left);

                foreach (KeyValuePair<int, string> item in GridGainNormal)
                {
                    // Rows are measured down from the top, so the fraction is inverted. With the
                    // default 0 to -72 range, key -24 gives 1 - 48/72 = 1/3 of GridY below the top
                    // margin.
                    SKPoint a = new SKPoint((float)MarginGrid.Left, (1 - (item.Key - GridMindB) / (GridMaxdB - GridMindB)) * GridY + (float)MarginGrid.Top);
                    SKPoint b = new SKPoint((float)(Width - MarginGrid.Right), a.Y);
                    canvas.DrawLine(a, b, PaintNormalGrid);
                    if (!string.IsNullOrEmpty(item.Value))
                    {
                        // Lowering the baseline by half the text size centres the label on the
                        // line. The right-aligned PaintTextY makes the label end at the left
                        // margin.
                        a.Y += PaintTextY.TextSize / 2;
                        canvas.DrawText(item.Value, a, PaintTextY);
                    }

                    // Columns run left to right from GridMindB, so -24 sits 48/72 = 2/3 of the way
                    // across GridX, mirroring the rows.
                    a = new SKPoint((item.Key - GridMindB) / (GridMaxdB - GridMindB) * GridX + (float)MarginGrid.Left, (float)MarginGrid.Top);
                    // The column line extends one Density unit below the bottom margin.
                    b = new SKPoint(a.X, (float)(Height - MarginGrid.Bottom + SConst.Density));
                    canvas.DrawLine(a, b, PaintNormalGrid);
                    if (!string.IsNullOrEmpty(item.Value))
                    {
                        // The column label sits 1.5 text sizes below the line's end and is centred
                        // there by PaintTextX.
                        b.Y += PaintTextY.TextSize * 1.5f;
                        canvas.DrawText(item.Value, b, PaintTextX);
                    }
                }

                // The same drawing as the loop above, using PaintLimeGrid. These lines are painted
                // after the normal ones, so they lie on top where they cross.
                foreach (KeyValuePair<int, string> item in GridGainLime)
                {
                    SKPoint a = new SKPoint((float)MarginGrid.Left, (1 - (item.Key - GridMindB) / (GridMaxdB - GridMindB)) * GridY + (float)MarginGrid.Top);
                    SKPoint b = new SKPoint((float)(Width - MarginGrid.Right), a.Y);
                    canvas.DrawLine(a, b, PaintLimeGrid);
                    if (!string.IsNullOrEmpty(item.Value))
                    {
                        a.Y += PaintTextY.TextSize / 2;
                        canvas.DrawText(item.Value, a, PaintTextY);
                    }

                    a = new SKPoint((item.Key - GridMindB) / (GridMaxdB - GridMindB) * GridX + (float)MarginGrid.Left, (float)MarginGrid.Top);
                    b = new SKPoint(a.X, (float)(Height - MarginGrid.Bottom + SConst.Density));
                    canvas.DrawLine(a, b, PaintLimeGrid);
                    if (!string.IsNullOrEmpty(item.Value))
                    {
                        b.Y += PaintTextY.TextSize * 1.5f;
                        canvas.DrawText(item.Value, b, PaintTextX);
                    }
                }
            }       
        }
    }
}
