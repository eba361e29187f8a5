/*
 * Shows an AGC curve over the dB grid and lets the user drag its handles to edit Data. ReDraw
 * turns Data's thresholds and Ratio2 into four handle rectangles, and OnPaintSurface draws the
 * curve and circles from those rectangles. OnTouchEffectAction picks a handle on press so that
 * Move can convert later drag positions back into dB or ratio values. Each change in Move runs
 * ReDraw and then raises ValueChange, so listeners are told after the handles have been
 * repositioned.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using XUtility.Audio.Struct;
using XUtility.Audio.Box;

namespace XUtility.Audio.Draw
{
    public class DrawAGC : DrawLimitGrid
    {
        /// <summary>
        /// Raised after each drag step; the sender is Data itself and the event args are null.
        /// </summary>
        public event EventHandler ValueChange;
        /// <summary>
        /// The model edited by dragging. The handle rectangles are cached, so a change made to Data
        /// from outside is drawn only after ReDraw runs.
        /// </summary>
        public SAgc Data = new SAgc(0, -72, 1000, 100, 30, 1);
        /// <summary>
        /// Handle rectangles in pixels, each 2 × FilterRectWH wide around its point: rectThr is the
        /// knee, rectThrPro the Threshole1 point on the diagonal, rectRat the right-edge end and
        /// rectZero the left-edge start.
        /// </summary>
        private SKRect rectThr;
        private SKRect rectThrPro;
        private SKRect rectRat;
        private SKRect rectZero;
        /// <summary>
        /// Handle picked by the last press; None makes Move skip every case of its switch.
        /// </summary>
        private EAGCSelectType SelectType = EAGCSelectType.None;
        /// <summary>
        /// Offset from the grabbed handle's centre to the press point, so the handle stays where it
        /// was grabbed instead of jumping under the finger; only the axis that handle moves along
        /// is set.
        /// </summary>
        private SKPoint pointMouse;

        public DrawAGC() : base()
        {
            // Threshole2 drives the knee handle and Threshole1 the diagonal handle; both are set
            // before SetAGCBlound runs.
            Data.Threshole2.Value = -48;
            Data.Threshole1.Value = 0;
            Data.SetAGCBlound();

            // Presses reach OnTouchEffectAction through this effect.
            TouchEffect t_touchEffect = new TouchEffect();
            t_touchEffect.TouchAction += OnTouchEffectAction;
            Effects.Add(t_touchEffect);
        }

        /// <summary>
        /// Only Pressed is handled: it clears the old selection, records this view and the press
        /// location on PreviewView, and hit-tests rectThr, rectThrPro, rectRat in that order, so
        /// where two overlap the first wins. rectZero is derived from the knee and is never
        /// selected.
        /// </summary>
        public void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            SKPoint p = SConst.ConvertToPixel(args.Location);
            if (args.Type == TouchActionType.Pressed)
            {
                SelectType = EAGCSelectType.None;
                PreviewView.PreviewKCanvasView = this;
                PreviewView.PreviewLocation = args.Location;
                if (rectThr.Contains(p))
                {
                    pointMouse.X = p.X - rectThr.MidX;
                    SelectType = EAGCSelectType.Threshole2;
                    return;
                }
                if (rectThrPro.Contains(p))
                {
                    pointMouse.X = p.X - rectThrPro.MidX;
                    SelectType = EAGCSelectType.Threshole1;
                    return;
                }
                if (rectRat.Contains(p))
                {
                    pointMouse.Y = p.Y - rectRat.MidY;
                    SelectType = EAGCSelectType.Ratio2;
                    return;
                }
            }
        }

        /// <summary>
        /// Turns the drag point into a new value for the selected handle. For thresholds, the x
        /// fraction across the plot is mapped onto GridMindB..GridMaxdB; for a range of -21 to 21,
        /// a point halfway across gives 0 dB.
        /// </summary>
        public override void Move(object sender, TouchActionEventArgs args)
        {
            // The page sets PreviewLocation to this view's origin, so the point lies in the view.
            SKPoint pp = SConst.ConvertToPixel(new Point(args.Location.X - PreviewView.PreviewLocation.X, args.Location.Y - PreviewView.PreviewLocation.Y));
            switch (SelectType)
            {
                case EAGCSelectType.Threshole2:
                    {
                        double v = pp.X - pointMouse.X - MarginGrid.Left;
                        v /= Width - MarginGrid.HorizontalThickness;
                        Data.Threshole2.Value = v * (GridMaxdB - GridMindB) + GridMindB;
                        ReDraw();
                        raiseEvent();
                    }
                    break;
                case EAGCSelectType.Threshole1:
                    {
                        double v = pp.X - pointMouse.X - MarginGrid.Left;
                        v /= Width - MarginGrid.HorizontalThickness;
                        Data.Threshole1.Value = v * (GridMaxdB - GridMindB) + GridMindB;
                        ReDraw();
                        raiseEvent();
                    }
                    break;
                case EAGCSelectType.Ratio2:
                    {
                        // v first becomes the handle's distance below the plot top, then how far
                        // it sits above Threshole1's height; the ratio is thr1 / v, the inverse of
                        // ReDraw. Example: thr1 of 100 px and a handle 50 px above gives 2; at or
                        // below that height Ratio2 takes its Max.
                        double v = pp.Y - pointMouse.Y - MarginGrid.Top;
                        double thr1 = (1 - Data.Threshole1.Percentage) * (Height - MarginGrid.VerticalThickness);
                        v = thr1 - v;
                        if (v <= 0)
                        {
                            Data.Ratio2.Value = Data.Ratio2.Max;
                        }
                        else
                        {
                            Data.Ratio2.Value = thr1 / v;
                        }
                        ReDraw();
                        raiseEvent();
                    }
                    break;
            }
            // SetAGCBlound runs on every Move, even with no selection, and only after ReDraw and
            // the event have already used Data.
            Data.SetAGCBlound();
        }


        /// <summary>
        /// Handle positions depend on Width and Height, so they are recomputed for each new size.
        /// </summary>
        protected override void OnSizeAllocated(Double width, Double height)
        {
            base.OnSizeAllocated(width, height);

            ReDraw();
        }

        /// <summary>
        /// Draws a polyline from the left-edge start through the knee to the right-edge end; when
        /// Data.Statue.Active, the same path is closed along the bottom of the plot and filled.
        /// </summary>
        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);

            SKCanvas canvas = e.Surface.Canvas;

            SKPath path = new SKPath();
            path.MoveTo(rectZero.MidX, rectZero.MidY);
            path.LineTo(rectThr.MidX, rectThr.MidY);
            path.LineTo(rectRat.MidX, rectRat.MidY);
            canvas.DrawPath(path , 总曲线画笔Line);

            if (Data.Statue.Active)
            {
                path.LineTo((float)(Width - MarginGrid.Right), (float)(Height - MarginGrid.Bottom));
                path.LineTo((float)(MarginGrid.Left), (float)(Height - MarginGrid.Bottom));
                path.Close();
                canvas.DrawPath(path, 总曲线画笔Fill);
            }

            path.Dispose();
            canvas.DrawCircle(rectThrPro.MidX, rectThrPro.MidY, FilterRectWH, SliderStrokePaint);
            canvas.DrawCircle(rectThr.MidX, rectThr.MidY, FilterRectWH, SliderStrokePaint);
            canvas.DrawCircle(rectRat.MidX, rectRat.MidY, FilterRectWH, SliderStrokePaint);
        }

        /// <summary>
        /// Places every handle from Data in pixels. The Threshole1 point lies on the diagonal at
        /// its percentage; the knee sits at Threshole2's x, with its vertical distance from
        /// Threshole1's height divided by Ratio2.
        /// </summary>
        public void ReDraw()
        {
            double mouseX, mouseY;
            mouseX = Data.Threshole1.Percentage * (Width - MarginGrid.HorizontalThickness) + MarginGrid.Left;
            mouseY = (1 - Data.Threshole1.Percentage) * (Height - MarginGrid.VerticalThickness) + MarginGrid.Top;
            rectThrPro.Left = (float)mouseX - FilterRectWH;
            rectThrPro.Top = (float)mouseY - FilterRectWH; ;
            rectThrPro.Right = (float)mouseX + FilterRectWH;
            rectThrPro.Bottom = (float)mouseY + FilterRectWH; ;

            mouseX = Data.Threshole2.Percentage * (Width - MarginGrid.HorizontalThickness) + MarginGrid.Left;
            double thr2 = (1 - Data.Threshole2.Percentage) * (Height - MarginGrid.VerticalThickness) + MarginGrid.Top;
            // Example: with Threshole1's point at y 100 and Threshole2's diagonal point at y 160,
            // a Ratio2 of 2 puts the knee at y 130.
            thr2 = (thr2 - mouseY) / Data.Ratio2.Value + mouseY;
            rectThr.Left = (float)mouseX - FilterRectWH;
            rectThr.Top = (float)thr2 - FilterRectWH; ;
            rectThr.Right = (float)mouseX + FilterRectWH;
            rectThr.Bottom = (float)thr2 + FilterRectWH;

            // The right-edge end rises from Threshole1's height by its distance to the plot top
            // divided by Ratio2: a Ratio2 of 1 reaches the top edge, and a large Ratio2 stays
            // almost level.
            thr2 = (1 - Data.Threshole1.Percentage) * (Height - MarginGrid.VerticalThickness);            
            mouseY -= thr2 / Data.Ratio2.Value;
            rectRat.Left = (float)(Width - MarginGrid.Right - FilterRectWH);
            rectRat.Right = (float)(Width - MarginGrid.Right + FilterRectWH);
            rectRat.Top = (float)(mouseY - FilterRectWH);
            rectRat.Bottom = (float)(mouseY + FilterRectWH);

            // The left-edge start lies below the knee by Threshole2's fraction of the plot height,
            // giving a slope of one between them in plot fractions.
            thr2 = (rectThr.MidX - MarginGrid.Left) / (Width - MarginGrid.HorizontalThickness);
            thr2 *= (Height - MarginGrid.VerticalThickness);
            mouseX = MarginGrid.Left;
            mouseY = rectThr.MidY + thr2;
            rectZero.Left = (float)mouseX - FilterRectWH;
            rectZero.Top = (float)mouseY - FilterRectWH; ;
            rectZero.Right = (float)mouseX + FilterRectWH;
            rectZero.Bottom = (float)mouseY + FilterRectWH; ;

            // Requests a repaint; OnPaintSurface positions everything from these rectangles.
            InvalidateSurface();
        }

        /// <summary>
        /// Logs Data and raises ValueChange with Data as the sender.
        /// </summary>
        private void raiseEvent()
        {
            CFile.WriteLog(String.Format("DrawAGC Raise Event:{0}", Data), false);
            ValueChange?.Invoke(Data, null);
        }
    }
}
