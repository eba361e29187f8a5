/*
 * Draws a right-aligned decibel scale. Each GridGain key is mapped linearly between the top and
 * bottom of the canvas, and its label is drawn at that height. Only every fifth entry carries a
 * number.
 */
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using XUtility.Audio.Struct;

namespace XUtility.Audio.Box
{
    public class VGrid : SKCanvasView
    {
        /// <summary>
        /// Keys are dB levels, highest first. The first and last entries in enumeration order set
        /// the scale's top and bottom, so entries must stay in descending order.
        /// </summary>
        public Dictionary<int, string> GridGain = new Dictionary<int, string>()
        {
            {15,"+15 —" }
            ,{12,"-"}
            ,{9,"-"}
            ,{6,"-"}
            ,{ 3,"-" }
            ,{ 0,"0dB —" }
            ,{ -3,"-" }
            ,{ -6,"-" }
            ,{ -9,"-" }
            ,{ -12,"-"}
            ,{ -15,"-15 —" }
            ,{ -18,"-" }
            ,{ -21,"-" },{ -24,"-" },{ -27,"-" },{ -30,"-30 —" },{ -33,"-" },{ -36,"-" },{ -39,"-" },{ -42,"-" },{ -45,"-45 —" },{ -48,"-" },{ -51,"-" },{ -54,"-" },{ -57,"-" },{ -60,"-60 —" }

        };
        /// <summary>
        /// Text size is the platform Caption size scaled by SConst.Density, and right alignment
        /// anchors each label at the canvas's right edge.
        /// </summary>
        public SKPaint PaintTextdB = new SKPaint
        {
            Style = SKPaintStyle.Fill,
            Color = SKColors.Black,
            TextSize = (float)(Device.GetNamedSize(NamedSize.Caption, typeof(Label)) * SConst.Density),
            TextAlign = SKTextAlign.Right,
            IsAntialias = true
        };

        float GridMaxdB => GridGain.First().Key;
        float GridMindB => GridGain.Last().Key;

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            var canvas = e.Surface.Canvas;

            canvas.Clear(BackgroundColor.ToSKColor());

            if (Height < 10)
            {
                return;
            }

            // Leaves one text height of room so the lowest label's baseline stays on the canvas.
            double legendspace = e.Info.Height - PaintTextdB.TextSize;
            foreach (var item in GridGain)
            {
                // Example: key 0 on the 15 to -60 range gives 1 - 60/75 = 0.2, so its label sits a
                // fifth of the way down.
                float h = (float)((1 - ((item.Key - GridMindB) / (GridMaxdB - GridMindB))) * legendspace);
                canvas.DrawText(item.Value, e.Info.Width, h + PaintTextdB.TextSize, PaintTextdB);
            }
        }
    }
}
