/*
 * Draws the frequency-by-gain grid behind the audio views: a black background, horizontal lines
 * per dB key and vertical lines per frequency key. The Lime tables are drawn after the Normal ones
 * in a brighter colour. OnSizeAllocated turns the margins into the plot rectangle RectDraw and
 * fills the gridX and gridY caches with pixel positions. OnPaintSurface and PaintFcGrid only read
 * those caches, so a size must be allocated before they run. GridMaxdB and GridMindB give
 * subclasses the dB range that the horizontal lines use.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using System.Collections.Generic;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using XUtility.Audio.Struct;
using XUtility.Audio.Box;

namespace XUtility.Audio.Draw
{
    //***************************************************************** 满格控件 *********************************************************//
    public class DrawGrid : PreviewView
    {
        //面板
        public Thickness MarginGrid { get; set; } = new Thickness(35, 15, 15, 23);
        /// <summary>
        /// Plot area in pixels: MarginGrid scaled by SConst.Density and inset from the view's
        /// edges, set in OnSizeAllocated.
        /// </summary>
        protected Rectangle RectDraw;
        //频率区域
        protected Rectangle RectFcGrid;

        /// <summary>
        /// Negative because y grows downward. Example: a 42 dB range over 420 px gives -20 / 42 ×
        /// 420 = -200.
        /// </summary>
        protected float GainScale;
        // y=0 坐标
        protected Double GridZroe;
        /// <summary>
        /// Pixel x per frequency key and pixel y per dB key, shared by the Normal and Lime tables,
        /// so a key in both tables has a single entry.
        /// </summary>
        private Dictionary<int, Single> gridX = new Dictionary<int, float>();
        private Dictionary<int, Single> gridY = new Dictionary<int, float>();
        /// <summary>
        /// Frequencies in Hz for thin grid lines; only entries with a non-empty string also get a
        /// label under the plot.
        /// </summary>
        public Dictionary<int, string> GridFcNormal = new Dictionary<int, string>()
        {
            { 30,  "" },
            { 40,  "" },
            { 50,  "50" },
            { 60,  "" },
            { 70,  "" },
            { 80,  "" },
            { 90,  "" },
            { 200, "" },
            { 300, "" },
            { 400, "" },
            { 600, "" },
            { 500, "500" },
            { 700, "" },
            { 800, "" },
            { 900, "" },
            { 2000, "" },
            { 3000, "" },
            { 4000,"" },
            { 6000, "" },
            { 5000, "5k" },
            { 7000, "" },
            { 8000, "" },
            { 9000, "" },
            { 20000, "20k" }};
        /// <summary>
        /// Frequencies drawn as brighter lines over the normal ones; 22000 gets a line but no
        /// label.
        /// </summary>
        public Dictionary<int, string> GridFcLime = new Dictionary<int, string>()
        {
            { 20,   "20Hz" },
            { 100,   "100" },
            { 1000,   "1k"},
            { 10000,   "10k"},
            { 22000,   ""}
        };
        /// <summary>
        /// dB values for thin horizontal lines; labels are right-aligned so they end at the plot's
        /// left edge.
        /// </summary>
        public Dictionary<int, string> GridGainNormal = new Dictionary<int, string>()
        {
            { 18, "18 " },
            { 15,  "" },
            { 12, "12 " },
            { 9,  "" },
            { 6, "6 " },
            { 3,  "" },
            { 0, "0dB " },
            { -3,  "" },
            { -6, "-6 " },
            { -9,  "" },
            { -12,"-12 " },
            { -15, "" },
            { -18,"-18 " }
        };
        /// <summary>
        /// dB values for bright lines. Their first and last keys also set GridMaxdB and GridMindB,
        /// so 21 and -21 fall on the top and bottom edges of the plot.
        /// </summary>
        public Dictionary<int, string> GridGainLime = new Dictionary<int, string>()
        {
            { 21, ""},
            {-21, ""}
        };

        /// <summary>
        /// Top of the dB range: the first key of GridGainLime, or of GridGainNormal when
        /// GridGainLime is empty, so each table has to be listed from highest to lowest dB.
        /// </summary>
        protected float GridMaxdB
        {
            get
            {
                if (GridGainLime.Count > 0)
                {
                    return GridGainLime.First().Key;
                }
                return GridGainNormal.First().Key;
            }
        }

        /// <summary>
        /// Bottom of the dB range, from the last key of the same table that GridMaxdB uses.
        /// </summary>
        protected float GridMindB
        {
            get
            {
                if (GridGainLime.Count > 0)
                {
                    return GridGainLime.Last().Key;
                }
                return GridGainNormal.Last().Key;
            }
        }

        public SKPaint PaintBackground = new SKPaint
        {
            Style = SKPaintStyle.Fill,
            Color = SKColors.Black,
        };

        /// <summary>
        /// Stroke widths and text sizes are multiplied by SConst.Density so they keep their size in
        /// DIPs on the pixel canvas.
        /// </summary>
        public SKPaint PaintNormalGrid = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Green,
            StrokeWidth = 1 * SConst.Density,
        };
        public SKPaint PaintLimeGrid = new SKPaint
        {
            Style = SKPaintStyle.Stroke,
            Color = SKColors.Lime,
            StrokeWidth = 1 * SConst.Density,
        };
        public SKPaint PaintTextFc = new SKPaint
        {
            Style = SKPaintStyle.Fill,
            Color = SKColors.Yellow,
            TextSize = (float)(Device.GetNamedSize(NamedSize.Caption, typeof(Label)) * SConst.Density),
            TextAlign = SKTextAlign.Center,
            IsAntialias = true,// 文字平滑显示
        };
        public SKPaint PaintTextdB = new SKPaint
        {
            Style = SKPaintStyle.Fill,
            Color = SKColors.Yellow,
            TextSize = (float)(Device.GetNamedSize(NamedSize.Caption, typeof(Label)) * SConst.Density),
            TextAlign = SKTextAlign.Right,
            IsAntialias = true,// 文字平滑显示
        };

        public DrawGrid() : base()
        {

        }

        protected override void OnSizeAllocated(Double width, Double height)
        {
            base.OnSizeAllocated(width, height);

            // X and Y are set before Right and Bottom because the Right and Bottom setters size
            // the rectangle from its current X and Y.
            RectDraw.X = MarginGrid.Left * SConst.Density;
            RectDraw.Y = MarginGrid.Top * SConst.Density;
            RectDraw.Right = (width - MarginGrid.Right) * SConst.Density;
            RectDraw.Bottom = (height - MarginGrid.Bottom) * SConst.Density;

            RectFcGrid.Y = RectDraw.Bottom;
            RectFcGrid.Right = width;
            RectFcGrid.Bottom = height;

            // Both values come from the dB range. With -21..21, GridZroe is the vertical middle of
            // RectDraw, the 0 dB line. The curves hold log10 of the amplitude, so one unit is 20 dB.
            GainScale = -20 / (GridMaxdB - GridMindB) * (float)RectDraw.Height;
            GridZroe = RectDraw.Top + ((1 + GridMindB / (GridMaxdB - GridMindB)) * RectDraw.Height);

            // Frequency x positions come from SConst.Fc2Int over the plot's left and right bounds
            // in DIPs, then are scaled to pixels.
            foreach (int fc in GridFcNormal.Keys)
            {
                gridX[fc] = SConst.Density * (float)SConst.Fc2Int(fc, width - MarginGrid.Right, MarginGrid.Left);
            }
            foreach (int fc in GridFcLime.Keys)
            {
                gridX[fc] = SConst.Density * (float)SConst.Fc2Int(fc, width - MarginGrid.Right, MarginGrid.Left);
            }

            // Each dB key maps linearly from GridMaxdB at RectDraw.Top to GridMindB at the bottom.
            // Example: with a range of -21..21 and RectDraw.Height 420, key 12 gives (12 + 21) /
            // 42 ≈ 0.786, so y = Top + 90.
            foreach (int db in GridGainNormal.Keys)
            {
                gridY[db] = (float)((RectDraw.Top) + (1 - (db - GridMindB) / (GridMaxdB - GridMindB)) * RectDraw.Height);
            }

            foreach (int db in GridGainLime.Keys)
            {
                gridY[db] = (float)((RectDraw.Top) + (1 - (db - GridMindB) / (GridMaxdB - GridMindB)) * RectDraw.Height);
            }
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);

            SKCanvas canvas = e.Surface.Canvas;
            // The whole surface is cleared first, so a view under 50 DIPs on either side shows
            // only the background.
            canvas.DrawRect(0, 0, e.Info.Width, e.Info.Height, PaintBackground);
            if (Width < 50 || Height < 50)
            {
                return;
            }

            // Normal gain lines with their labels; the baseline is lowered by half the text size
            // so the text sits roughly centred on its line.
            foreach (KeyValuePair<int, string> db in GridGainNormal)
            {
                {
                    canvas.DrawLine((float)RectDraw.Left, gridY[db.Key], (float)RectDraw.Right, gridY[db.Key], PaintNormalGrid);
                    if (db.Value.Length > 0)
                    {
                        canvas.DrawText(db.Value, (float)RectDraw.Left, gridY[db.Key] + PaintTextdB.TextSize / 2, PaintTextdB);
                    }
                }
            }

            // Normal frequency lines reach one Density past the plot bottom.
            foreach (int fc in GridFcNormal.Keys)
            {
                if (gridX.ContainsKey(fc))
                {
                    canvas.DrawLine(gridX[fc], (float)RectDraw.Top, gridX[fc], (float)RectDraw.Bottom + SConst.Density, PaintNormalGrid);
                }
            }

            // Lime lines are drawn after the Normal ones so they lie on top where they meet.
            foreach (KeyValuePair<int, string> db in GridGainLime)
            {
                canvas.DrawLine((float)RectDraw.Left, gridY[db.Key], (float)RectDraw.Right, gridY[db.Key], PaintLimeGrid);
                if (db.Value.Length > 0)
                {
                    canvas.DrawText(db.Value, (float)RectDraw.Left, gridY[db.Key] + PaintTextdB.TextSize / 2, PaintTextdB);
                }
            }

            foreach (int fc in GridFcLime.Keys)
            {
                if (gridX.ContainsKey(fc))
                {
                    canvas.DrawLine(gridX[fc], (float)RectDraw.Top, gridX[fc], (float)RectDraw.Bottom + SConst.Density, PaintLimeGrid);
                }
            }
        }
        /// <summary>
        /// Covers the margin strips above and below the plot with background, hiding anything
        /// already drawn there. It then writes each labelled frequency centred under its line, 1.3
        /// text sizes below the plot bottom.
        /// </summary>
        protected void PaintFcGrid(SKCanvas canvas)
        {
            canvas.DrawRect(0, 0, (float)Width * SConst.Density, (float)RectDraw.Top - SConst.Density, PaintBackground);
            canvas.DrawRect(0, (float)RectDraw.Bottom + SConst.Density, (float)Width * SConst.Density, (float)MarginGrid.Bottom * SConst.Density, PaintBackground);

            foreach (KeyValuePair<int, string> fc in GridFcNormal)
            {
                if (fc.Value.Length > 0 && gridX.ContainsKey(fc.Key))
                {
                    canvas.DrawText(fc.Value, gridX[fc.Key], (float)RectDraw.Bottom + PaintTextFc.TextSize * 1.3f, PaintTextFc);
                }
            }
            foreach (KeyValuePair<int, string> fc in GridFcLime)
            {
                if (fc.Value.Length > 0 && gridX.ContainsKey(fc.Key))
                {
                    canvas.DrawText(fc.Value, gridX[fc.Key], (float)RectDraw.Bottom + PaintTextFc.TextSize * 1.3f, PaintTextFc);
                }
            }
        }
    }

}
