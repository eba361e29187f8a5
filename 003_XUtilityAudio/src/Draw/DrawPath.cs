/*
 * Draws filter response curves on top of DrawGrid: one curve per crossover in DataXover and per
 * parametric EQ in DataEQs, their sum, the band handles and, for a selected EQ, two Q handles.
 * calPEQ and calXover fill a band's per-pixel response through CalEQ or CalXover, convert it to
 * screen points with GainScale and GridZroe, and place its handle. calAll adds the enabled bands
 * into doubleAll and pointAll. OnPaintSurface only reads these cached points, so a data change
 * shows only after ReDraw, ReDrawEQ or ReDrawXover. DrawMouse reads and sets SelectItem.
 */
using Xamarin.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using XUtility.Audio.Struct;
using XUtility.Audio.Box;

namespace XUtility.Audio.Draw
{
    public class DrawPath : DrawGrid
    {
        /// <summary>
        /// Handle size before scaling. calRect offsets each side by half of it without applying
        /// Density, while calQ uses half of it times Density as the Q handle's side.
        /// </summary>
        public int FilterRectWH { get; set; } = 20;
        public bool ShowQBland { get; set; } = true;
        /// <summary>
        /// The farthest a Q handle sits from its EQ circle. At Q percentage 0 the handle is this
        /// far out; at 1 it touches the circle.
        /// </summary>
        public int QBlandLen { get; set; } = 70;
        public bool FillPanel { get; set; } = true;
        /// <summary>
        /// When true, only the selected band's fill is drawn; when false, every visible band with
        /// Fill set is drawn.
        /// </summary>
        public bool LightOne { get; set; } = true;

        public SKPaint 总曲线画笔Line = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.Red, StrokeWidth = 2 * SConst.Density, IsAntialias = true };
        public SKPaint 总曲线画笔Fill = new SKPaint() { Style = SKPaintStyle.Fill, Color = SKColors.Red.WithAlpha(80), IsAntialias = true };
        public SKPaint FilterFillPaint = new SKPaint() { Color = SKColors.White.WithAlpha(128), IsAntialias = true };
        public SKPaint FilterStrokePaint = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.White, StrokeWidth = SConst.Density, IsAntialias = true };
        public SKPaint SliderFillPaint = new SKPaint() { Color = SKColors.Black.WithAlpha(200), IsAntialias = true };
        public SKPaint SliderStrokePaint = new SKPaint() { Style = SKPaintStyle.Stroke, Color = SKColors.White, StrokeWidth = SConst.Density * 2, IsAntialias = true };

        /// <summary>
        /// The summed response of all enabled bands, one value per pixel column. It is empty until
        /// a size is allocated, and while it is empty calPEQ and calXover do nothing.
        /// </summary>
        private double[] doubleAll = new double[0];
        /// <summary>
        /// Screen points of the summed curve: X is fixed on resize and Y is rewritten by
        /// double2Float.
        /// </summary>
        private SKPoint[] pointAll = new SKPoint[0];
        protected CSelectItem SelectItem = new CSelectItem();
        /// <summary>
        /// The left [0] and right [1] Q handles of the selected EQ, positioned by calQ.
        /// </summary>
        protected SKRect[] rectQ = new SKRect[2];
 
        public SHLpf[] DataXover = new SHLpf[0];
        public SEQ[] DataEQs = new SEQ[0];

        /// <summary>
        /// All per-pixel buffers are sized to the drawing width, so every curve is recalculated
        /// after a resize. If the width leaves no room between the margins, doubleAll is empty
        /// and the calculations are skipped.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            int drawW = System.Math.Max(0, (int)(Width - MarginGrid.Left - MarginGrid.Right));
            foreach (SHLpf hlp in DataXover)
            {
                hlp.InitLen(drawW, (int)MarginGrid.Left);
            }
            foreach (SEQ eq in DataEQs)
            {
                eq.InitLen(drawW, (int)MarginGrid.Left);
            }
            doubleAll = new double[drawW];
            pointAll = new SKPoint[drawW];
            for (int i = 0; i < drawW; i++)
            {
                // Column i sits i units right of the left margin plus one Density unit. Later
                // steps change only Y.
                pointAll[i].X = i + (int)MarginGrid.Left + SConst.Density;
            }
            ReDraw();
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            SKCanvas canvas = e.Surface.Canvas;

            // A single path is reused for every fill and reset after each one.
            SKPath skPath = new SKPath();
            //滤波器曲线
            for (int i = 0; i < DataXover.Length; i++)
            {
                SHLpf hlp = DataXover[i];
                if (hlp.Visible && hlp.Fill && hlp.纵坐标值p.Length != 0)
                {
                    // Under LightOne, a crossover is filled only while it is the selected HLpf.
                    if (!LightOne || (SelectItem.SelectType == EBandSelectType.HLpf && SelectItem.HLpfIndex == i))
                    {
                        skPath.MoveTo(hlp.纵坐标值p[0]);
                        for (int x = 1; x < hlp.纵坐标值p.Length; x++)
                        {
                            skPath.LineTo(hlp.纵坐标值p[x]);
                        }
                        // The curve is carried to RectDraw's right edge, then down to the bottom
                        // and back along it, so the fill covers everything beneath the curve.
                        skPath.LineTo(RectDraw.Right, hlp.纵坐标值p[hlp.纵坐标值p.Length - 1].Y);
                        skPath.LineTo(RectDraw.Right, RectDraw.Bottom);
                        skPath.LineTo(RectDraw.Left, RectDraw.Bottom);
                        skPath.LineTo(RectDraw.Left, hlp.纵坐标值p[0].Y);
                        skPath.Close();
                        canvas.DrawPath(skPath, hlp.滤波器画笔Fill);
                        skPath.Reset();
                    }
                }
            }

            for (int i = 0; i < DataEQs.Length; i++)
            {
                SEQ eq = DataEQs[i];
                if (eq.Visible && eq.Fill && eq.纵坐标值p.Length != 0)
                {
                    // The test uses DrawQ, so an EQ stays lit while its Q handle is being dragged.
                    if (!LightOne || (SelectItem.DrawQ && SelectItem.EQIndex == i))
                    {
                        skPath.MoveTo(eq.纵坐标值p[0]);
                        for (int x = 1; x < eq.纵坐标值p.Length; x++)
                        {
                            skPath.LineTo(eq.纵坐标值p[x]);
                        }
                        skPath.LineTo(RectDraw.Right, eq.纵坐标值p[eq.纵坐标值p.Length - 1].Y);
                        // EQ fills close at GridZroe, the Y that a zero response maps to, rather
                        // than at the bottom. A boost is shaded above that line and a cut below
                        // it.
                        skPath.LineTo(RectDraw.Right, GridZroe);
                        skPath.LineTo(RectDraw.Left, GridZroe);
                        skPath.LineTo(RectDraw.Left, eq.纵坐标值p[0].Y);
                        skPath.Close();
                        canvas.DrawPath(skPath, eq.滤波器画笔Fill);
                        skPath.Reset();
                    }
                }
            }
            //总曲线
            if (pointAll.Length != 0)
            {
                if (FillPanel)
                {
                    skPath.MoveTo(pointAll[0]);
                    for (int x = 1; x < pointAll.Length; x++)
                    {
                        skPath.LineTo(pointAll[x]);
                    }
                    skPath.LineTo(RectDraw.Right, pointAll[pointAll.Length - 1].Y);
                    skPath.LineTo(RectDraw.Right, RectDraw.Bottom);
                    skPath.LineTo(RectDraw.Left, RectDraw.Bottom);
                    skPath.LineTo(RectDraw.Left, pointAll[0].Y);
                    skPath.Close();
                    canvas.DrawPath(skPath, 总曲线画笔Fill);
                }
                // Polygon mode joins consecutive points into one line. The summed curve is stroked
                // whether or not its fill is drawn.
                canvas.DrawPoints(SKPointMode.Polygon, pointAll, 总曲线画笔Line);
            }
            
            skPath.Dispose();

            //活动的滤波器矩形
            foreach (SHLpf item in DataXover)
            {
                if (item.Visible)
                {
                    canvas.DrawRect(item.Rect, item.滤波器画笔Rect);
                    // Lowering the baseline by half of (TextSize - StrokeMiter) places the title
                    // around the handle's centre.
                    canvas.DrawText(item.Title, item.Rect.MidX, item.Rect.MidY + (item.滤波器画笔Text.TextSize - item.滤波器画笔Text.StrokeMiter) / 2, item.滤波器画笔Text);
                }
            }
            foreach (SEQ item in DataEQs)        //均衡器
            {
                if (item.Visible)
                {
                    // EQ handles are circles inscribed in their Rect, while crossover handles are
                    // plain rectangles.
                    canvas.DrawCircle(item.Rect.MidX, item.Rect.MidY, item.Rect.Width / 2, item.滤波器画笔Rect);
                    canvas.DrawText(item.Title, item.Rect.MidX, item.Rect.MidY + (item.滤波器画笔Text.TextSize - item.滤波器画笔Text.StrokeMiter) / 2, item.滤波器画笔Text);
                }
            }

            // Q handles are drawn only while an EQ or its Q handle is selected and that EQ is
            // visible and enabled.
            if (ShowQBland)
                if (SelectItem.DrawQ && SelectItem.EQIndex < DataEQs.Length && DataEQs[SelectItem.EQIndex].Visible && DataEQs[SelectItem.EQIndex].Enabled)//调整Q带宽
                {
                    for (int i = 0; i < rectQ.Length; i++)
                    {
                        canvas.DrawCircle(rectQ[i].MidX, rectQ[i].MidY, rectQ[i].Width / 2, DataEQs[SelectItem.EQIndex].Q点画笔Fill);
                    }
                }

            PaintFcGrid(canvas);
        }

        /// <summary>
        /// Recomputes only the listed EQs, or all of them when called with no arguments. The sum is
        /// always rebuilt and the view repainted; indexes past the end are skipped by calPEQ.
        /// </summary>
        public void ReDrawEQ(params int[] index)
        {
            if (index.Length != 0)
            {
                foreach (int i in index)
                    calPEQ(i);
            }
            else
            {
                for (int i = 0; i < DataEQs.Length; i++)
                    calPEQ(i);
            }
            calAll();
            InvalidateSurface();
        }

        /// <summary>
        /// Recomputes every band, EQs first and then crossovers, before summing and repainting.
        /// </summary>
        public void ReDraw()
        {
            for (int i = 0; i < DataEQs.Length; i++)
            {
                calPEQ(i);
            }
            for (int i = 0; i < DataXover.Length; i++)
            {
                calXover(i);
            }
            calAll();
            InvalidateSurface();
        }

        private void calPEQ(int i)
        {
            // Nothing happens for an index past the end or before the first size allocation.
            if (i < DataEQs.Length && doubleAll.Length != 0)
            {
                CalEQ.CalPoint(DataEQs[i]);
                DataEQs[i].Double2Float(GainScale, GridZroe);
                calRect(DataEQs[i]);
                // calQ follows the selected EQ, not band i, so the Q handles are laid out again
                // whenever any EQ is recalculated while an EQ or Q is selected.
                if (ShowQBland && SelectItem.DrawQ)
                    calQ();
            }
        }
        private void calQ()
        {
            // FilterRectWH / 2 is integer division: the default 20 gives 10, multiplied by Density
            // for the handle's side.
            float wh = FilterRectWH / 2 * SConst.Density;
            int i = SelectItem.EQIndex;
            // With QBlandLen 70 and a Percentage of 0.25, each handle sits 52.5 units outside the
            // circle.
            float Qlen = (float)((1 - DataEQs[i].QValue.Percentage) * QBlandLen);
            // The left handle ends Qlen left of the circle and the right handle starts Qlen right
            // of it. Both are centred vertically on the circle.
            rectQ[0].Right = DataEQs[i].Rect.Left - Qlen;
            rectQ[0].Top = DataEQs[i].Rect.Top + (DataEQs[i].Rect.Height - wh) / 2;
            rectQ[0].Left = rectQ[0].Right - wh;
            rectQ[0].Bottom = rectQ[0].Top + wh;

            rectQ[1].Left = DataEQs[i].Rect.Right + Qlen;
            rectQ[1].Top = rectQ[0].Top;
            rectQ[1].Right = rectQ[1].Left + wh;
            rectQ[1].Bottom = rectQ[1].Top + wh;
        }

        /// <summary>
        /// Works like ReDrawEQ, but for the crossover bands.
        /// </summary>
        public void ReDrawXover(params int[] index)
        {
            if (index.Length != 0)
            {
                foreach (int item in index)
                {
                    calXover(item);
                }
            }
            else
            {
                for (int i = 0; i < DataXover.Length; i++)
                {
                    calXover(i);
                }
            }
            calAll();
            InvalidateSurface();
        }
        private void calXover(int i)
        {
            if (i < DataXover.Length && doubleAll.Length != 0)
            {
                // The array position is cast to EIndexHLpf, so each slot's index decides which
                // value CalXover receives.
                CalXover.CalPoint(DataXover[i], (EIndexHLpf)i);
                DataXover[i].Double2Float(GainScale, GridZroe);
                calRect(DataXover[i]);
            }
        }
        /// <summary>
        /// Zeroes the sum, then adds the per-pixel values of every band whose Statue is enabled.
        /// Each band's 纵坐标值d must have at least doubleAll.Length entries.
        /// </summary>
        private void calAll()
        {
            //标准化添加
            for (int i = 0; i < doubleAll.Length; i++)
            {
                doubleAll[i] = 0;
            }
            foreach (SHLpf hlp in DataXover)
            {
                if (hlp.Statue.Enabled)
                {
                    for (int i = 0; i < doubleAll.Length; i++)
                    {
                        doubleAll[i] += hlp.纵坐标值d[i];
                    }
                }
            }
            foreach (SEQ eq in DataEQs)
            {
                if (eq.Statue.Enabled)
                {
                    for (int i = 0; i < doubleAll.Length; i++)
                    {
                        doubleAll[i] += eq.纵坐标值d[i];
                    }
                }
            }
            double2Float(doubleAll, pointAll);
        }
        
        /// <summary>
        /// Each value maps to a screen Y as value * GainScale + GridZroe, so 0 lands on GridZroe.
        /// fline must be at least as long as line.
        /// </summary>
        private void double2Float(double[] line, SKPoint[] fline)
        {
            for (int i = 0; i < line.Length; i++)
            {
                fline[i].Y = (float)(line[i] * GainScale + GridZroe);
            }
        }
        
        private void calRect(SHLpf item)
        {
            int wh = FilterRectWH / 2;
            // The frequency is truncated to an int before Fc2Int turns it into an X offset inside
            // RectDraw. SEQ bands are passed here too, so both kinds of handle use this layout.
            double x = RectDraw.Left + SConst.Fc2Int((int)item.Frequency.Value, RectDraw.Width);
            // Handle Y on the grid's linear dB scale, GridMaxdB at the top and GridMindB at the bottom.
            float y = (float)(RectDraw.Top + (GridMaxdB - item.Gain.Value) / (GridMaxdB - GridMindB) * RectDraw.Height);
            // The handle spans wh on each side of the centre; with FilterRectWH 20 it is 20 units
            // square.
            item.Rect.Left = (float)x - wh;
            item.Rect.Top = y - wh;
            item.Rect.Right = (float)x + wh;
            item.Rect.Bottom = y + wh;
        }
    }

    /// <summary>
    /// Holds the current selection. SetItem stores the type and writes the index only into the
    /// matching field, so the other indexes keep their earlier values.
    /// </summary>
    public class CSelectItem
    {
        public EBandSelectType SelectType;
        public int HLpfIndex;
        public int QIndex;
        public int EQIndex;

        public void SetItem(EBandSelectType t, int i)
        {
            switch (SelectType = t)
            {
                case EBandSelectType.HLpf:
                    HLpfIndex = i;
                    break;
                case EBandSelectType.EQ:
                    EQIndex = i;
                    break;
                case EBandSelectType.Q:
                    QIndex = i;
                    break;
            }
        }

        /// <summary>
        /// True while an EQ or one of its Q handles is selected; this controls both the Q handle
        /// layout and their drawing.
        /// </summary>
        public bool DrawQ => SelectType == EBandSelectType.EQ || SelectType == EBandSelectType.Q;
    }
}
