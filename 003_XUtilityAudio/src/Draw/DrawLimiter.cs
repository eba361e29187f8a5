/*
 * Shows a limiter curve over the dB grid with two draggable handles: a threshold on the diagonal
 * and an end point on the right edge. ReDraw computes both handle rectangles from Data.Threshole2
 * and Data.Ratio2, and OnPaintSurface draws the line from the plot's bottom-left corner through
 * them. A press picks a handle, and Move turns each drag position back into a threshold in dB or a
 * ratio, redraws and raises ValueChange.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using XUtility.Audio.Struct;
using XUtility.Audio.Box;

namespace XUtility.Audio.Draw
{
    public class DrawLimiter : DrawLimitGrid
    {
        /// <summary>
        /// Raised after each drag step with Data as sender and null args.
        /// </summary>
        public event EventHandler ValueChange;
        /// <summary>
        /// Of Data's values, Threshole2, Ratio2 and Statue.Active shape the drawing.
        /// </summary>
        public SLimit Data = new SLimit(0, -72, 1000, 10000, 30);
        private SKRect rectThr;
        private SKRect rectRat;
        private EAGCSelectType SelectType = EAGCSelectType.None;
        /// <summary>
        /// Offset from the grabbed handle's centre to the press point, on the axis that handle
        /// moves along.
        /// </summary>
        private SKPoint pointMouse;

        public DrawLimiter() : base()
        {
            TouchEffect t_touchEffect = new TouchEffect();
            t_touchEffect.TouchAction += OnTouchEffectAction;
            Effects.Add(t_touchEffect);
        }

        /// <summary>
        /// A press hit-tests the threshold before the ratio handle and records this view and point
        /// on PreviewView for Move.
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
                if (rectRat.Contains(p))
                {
                    pointMouse.Y = p.Y - rectRat.MidY;
                    SelectType = EAGCSelectType.Ratio2;
                    return;
                }
            }
        }

        /// <summary>
        /// Threshold drags map the x fraction across the plot onto GridMindB..GridMaxdB; ratio
        /// drags turn the handle's height above the threshold into Ratio2.
        /// </summary>
        public override void Move(object sender, TouchActionEventArgs args)
        {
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
                        break;
                    }
                case EAGCSelectType.Ratio2:
                    {
                        // Example: a plot 200 px high with Threshole2.Percentage 0.75 puts the
                        // threshold 50 px below the top. A handle dragged to 10 px above the
                        // threshold gives Ratio2 5; at or below the threshold, Ratio2 takes its
                        // Max.
                        double v = pp.Y - pointMouse.Y - MarginGrid.Top;
                        double thr1 = (1 - Data.Threshole2.Percentage) * (Height - MarginGrid.VerticalThickness);
                        v = thr1 - v;
                        if (v<=0)
                        {
                            Data.Ratio2.Value = Data.Ratio2.Max;
                        }
                        else
                        {
                            Data.Ratio2.Value = thr1 / v;
                        }
                        ReDraw();
                        raiseEvent();
                        break;
                    }
            }
        }

        /// <summary>
        /// Each new size moves the handles, so they are recomputed.
        /// </summary>
        protected override void OnSizeAllocated(Double width, Double height)
        {
            base.OnSizeAllocated(width, height);

            ReDraw();
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);

            SKCanvas canvas = e.Surface.Canvas;

            // The curve starts at the bottom-left corner; when Data.Statue.Active, the path is
            // closed through the bottom-right corner and filled.
            SKPath path = new SKPath();
            path.MoveTo((float)MarginGrid.Left, (float)(Height - MarginGrid.Bottom));
            path.LineTo(rectThr.MidX, rectThr.MidY);
            path.LineTo(rectRat.MidX, rectRat.MidY);
            canvas.DrawPath(path, 总曲线画笔Line);            

            if (Data.Statue.Active)
            {
                path.LineTo((float)(Width - MarginGrid.Right), (float)(Height - MarginGrid.Bottom));
                path.Close();
                canvas.DrawPath(path, 总曲线画笔Fill);
            }

            path.Dispose();
            canvas.DrawCircle(rectThr.MidX, rectThr.MidY, FilterRectWH, SliderStrokePaint);
            canvas.DrawCircle(rectRat.MidX, rectRat.MidY, FilterRectWH, SliderStrokePaint);
        }

        /// <summary>
        /// The threshold sits on the diagonal at Threshole2's percentage. The right-edge handle
        /// rises from it by its distance to the plot top divided by Ratio2, so a Ratio2 of 1
        /// reaches the top edge.
        /// </summary>
        public void ReDraw()
        {
            double mouseX, mouseY;
            mouseX = Data.Threshole2.Percentage * (Width - MarginGrid.HorizontalThickness) + MarginGrid.Left;
            mouseY = (1 - Data.Threshole2.Percentage) * (Height - MarginGrid.VerticalThickness) + MarginGrid.Top;
            rectThr.Left = (float)mouseX - FilterRectWH;
            rectThr.Top = (float)mouseY - FilterRectWH; ;
            rectThr.Right = (float)mouseX + FilterRectWH;
            rectThr.Bottom = (float)mouseY + FilterRectWH; ;

            double thr1 = (1 - Data.Threshole2.Percentage) * (Height - MarginGrid.VerticalThickness);
            mouseY -= thr1 / Data.Ratio2.Value;
            rectRat.Left = (float)(Width - MarginGrid.Right - FilterRectWH);
            rectRat.Right = (float)(Width - MarginGrid.Right + FilterRectWH);
            rectRat.Top = (float)(mouseY - FilterRectWH);
            rectRat.Bottom = (float)(mouseY + FilterRectWH);

            InvalidateSurface();
        }

        private void raiseEvent()
        {
            CFile.WriteLog($"DrawLimiter Raise Event", false);
            ValueChange?.Invoke(Data, null);
        }
    }

}
