/*
 * Shows a two-knee dynamics curve over the dB grid and lets the user drag its two threshold
 * handles to edit Data. ReDraw turns Threshole1, Threshole2, Ratio1, Ratio2, Offset1 and Offset2
 * into four handle rectangles. OnPaintSurface joins those rectangles left to right, drawing
 * thresholds as circles and the ratio ends as squares. A press selects a handle, and Move maps the
 * drag point back to a threshold, redraws, raises ValueChange and then runs SetDRCBlound.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using XUtility.Audio.Struct;
using XUtility.Audio.Box;

namespace XUtility.Audio.Draw
{
    public class DrawDRC : DrawLimitGrid
    {
        /// <summary>
        /// Raised after each threshold drag; the sender is Data and the args are null.
        /// </summary>
        public event EventHandler ValueChange;
        /// <summary>
        /// The handles are cached rectangles, so changes made to Data from outside are drawn only
        /// after ReDraw runs.
        /// </summary>
        public SAgc Data = new SAgc(0, -72, 1000, 100, 30, 1);
        /// <summary>
        /// Handle rectangles in pixels, each FilterRectWH × 2 square, listed left to right along
        /// the curve: the lower end, the two knees and the upper end.
        /// </summary>
        private SKRect rectRat1;
        private SKRect rectThr1;
        private SKRect rectThr2;
        private SKRect rectRat2;
        private EAGCSelectType SelectType = EAGCSelectType.None;
        /// <summary>
        /// Offset from the grabbed handle's centre to the press point, kept on both axes so
        /// dragging does not snap the handle to the finger.
        /// </summary>
        private SKPoint pointMouse;

        public DrawDRC() : base()
        {
            // Here Threshole1 is the lower knee (-48) and Threshole2 the upper one (0), the
            // reverse of the assignments in DrawAGC.
            Data.Threshole1.Value = -48;
            Data.Threshole2.Value = 0;
            Data.SetDRCBlound();

            TouchEffect t_touchEffect = new TouchEffect();
            t_touchEffect.TouchAction += OnTouchEffectAction;
            Effects.Add(t_touchEffect);
        }

        /// <summary>
        /// On a press, records this view and point on PreviewView and hit-tests rectRat1, rectThr1,
        /// rectThr2, rectRat2 in that order; the first rectangle that holds the point is selected.
        /// </summary>
        public void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            SKPoint p = SConst.ConvertToPixel(args.Location);
            if (args.Type == TouchActionType.Pressed)
            {
                SelectType = EAGCSelectType.None;
                PreviewView.PreviewKCanvasView = this;
                PreviewView.PreviewLocation = args.Location;
                if (rectRat1.Contains(p))
                {
                    pointMouse.X = p.X - rectRat1.MidX;
                    pointMouse.Y = p.Y - rectRat1.MidY;
                    SelectType = EAGCSelectType.Ratio1;
                    return;
                }
                if (rectThr1.Contains(p))
                {
                    pointMouse.X = p.X - rectThr1.MidX;
                    pointMouse.Y = p.Y - rectThr1.MidY;
                    SelectType = EAGCSelectType.Threshole1;
                    return;
                }
                if (rectThr2.Contains(p))
                {
                    pointMouse.X = p.X - rectThr2.MidX;
                    pointMouse.Y = p.Y - rectThr2.MidY;
                    SelectType = EAGCSelectType.Threshole2;
                    return;
                }
                if (rectRat2.Contains(p))
                {
                    pointMouse.X = p.X - rectRat2.MidX;
                    pointMouse.Y = p.Y - rectRat2.MidY;
                    SelectType = EAGCSelectType.Ratio2;
                    return;
                }
            }
        }

        /// <summary>
        /// For the selected threshold, maps the x fraction across the plot onto
        /// GridMindB..GridMaxdB, then redraws and raises ValueChange; SetDRCBlound runs last on
        /// every call, after the event has already carried Data.
        /// </summary>
        public override void Move(object sender, TouchActionEventArgs args)
        {
            SKPoint pp = SConst.ConvertToPixel(new Point(args.Location.X - PreviewView.PreviewLocation.X, args.Location.Y - PreviewView.PreviewLocation.Y));
            switch (SelectType)
            {
                case EAGCSelectType.Threshole1:
                    {
                        double v = pp.X - pointMouse.X - MarginGrid.Left;
                        v /= Width - MarginGrid.HorizontalThickness;
                        Data.Threshole1.Value = v * (GridMaxdB - GridMindB) + GridMindB;
                        ReDraw();
                        raiseEvent();
                    }
                    break;
                case EAGCSelectType.Threshole2:
                    {
                        double v = pp.X - pointMouse.X - MarginGrid.Left;
                        v /= Width - MarginGrid.HorizontalThickness;
                        Data.Threshole2.Value = v * (GridMaxdB - GridMindB) + GridMindB;
                        ReDraw();
                        raiseEvent();
                    }
                    break;
                case EAGCSelectType.Ratio1:
                    break;
                case EAGCSelectType.Ratio2:
                    break;
            }
            Data.SetDRCBlound();
        }


        /// <summary>
        /// Handles depend on Width and Height, so each new size recomputes them.
        /// </summary>
        protected override void OnSizeAllocated(Double width, Double height)
        {
            base.OnSizeAllocated(width, height);

            ReDraw();
        }

        /// <summary>
        /// The curve path runs through the four handle centres; when Data.Statue.Active it is
        /// extended to the top-right and bottom corners of the plot, closed back to the lower end
        /// and filled.
        /// </summary>
        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);

            SKCanvas canvas = e.Surface.Canvas;

            SKPath path = new SKPath();
            path.MoveTo(rectRat1.MidX, rectRat1.MidY);
            path.LineTo(rectThr1.MidX, rectThr1.MidY);
            path.LineTo(rectThr2.MidX, rectThr2.MidY);
            path.LineTo(rectRat2.MidX, rectRat2.MidY);
            canvas.DrawPath(path, 总曲线画笔Line);

            if (Data.Statue.Active)
            {
                path.LineTo((float)(Width - MarginGrid.Right), (float)(MarginGrid.Top));
                path.LineTo((float)(Width - MarginGrid.Right), (float)(Height - MarginGrid.Bottom));
                path.LineTo((float)(MarginGrid.Left), (float)(Height - MarginGrid.Bottom));
                path.Close();
                canvas.DrawPath(path, 总曲线画笔Fill);
            }

            path.Dispose();
            canvas.DrawRect(rectRat1, SliderStrokePaint);
            canvas.DrawCircle(rectThr1.MidX, rectThr1.MidY, FilterRectWH, SliderStrokePaint);
            canvas.DrawCircle(rectThr2.MidX, rectThr2.MidY, FilterRectWH, SliderStrokePaint);
            canvas.DrawRect(rectRat2, SliderStrokePaint);
        }

        /// <summary>
        /// Computes the four handles in pixels, with H as the plot height. Offset1 and Offset2 are
        /// scaled by their Max into a share of H and shift the lower and upper segments; since y
        /// grows downward, a positive offset moves them down. Example: Value 3, Max 12 and H 200
        /// give 50 px.
        /// </summary>
        public void ReDraw()
        {
            double x, y, z;
            double offset2 = 0, offset1 = 0;
            offset1 = Data.Offset1.Value / Data.Offset1.Max * (Height - MarginGrid.VerticalThickness);
            offset2 = Data.Offset2.Value / Data.Offset2.Max * (Height - MarginGrid.VerticalThickness);

            x = MarginGrid.Left;
            // The lower end starts on the left edge, below Threshole1's diagonal point by
            // Threshole1's share of H divided by Ratio1. Example: a share of 0.4, H 200 and Ratio1
            // 2 put it 40 px below.
            y = (1 - Data.Threshole1.Percentage) * (Height - MarginGrid.VerticalThickness) + MarginGrid.Top;
            y += Data.Threshole1.Percentage * (Height - MarginGrid.VerticalThickness) / Data.Ratio1.Value;
            y += offset1;
            z = Height - MarginGrid.Bottom;
            // If that falls below the plot bottom, the point is lifted to the bottom edge and
            // shifted right by Ratio1 times the overshoot: 10 px past the bottom with Ratio1 2
            // moves it 20 px right.
            if (y > z)
            {
                x += Data.Ratio1.Value * (y - z);
                y = z;
            }
            rectRat1.Left = (float)x - FilterRectWH;
            rectRat1.Top = (float)y - FilterRectWH; ;
            rectRat1.Right = rectRat1.Left + FilterRectWH * 2;
            rectRat1.Bottom = rectRat1.Top + FilterRectWH * 2;

            // Logs the sizes that the lower-end placement used.
            CFile.WriteLog($"Height={Height} Len={Height - MarginGrid.VerticalThickness} Bottom={Height- MarginGrid.Bottom} y={y}", false);

            // The first knee is Threshole1's diagonal point, moved by offset1 like the lower end.
            x = Data.Threshole1.Percentage * (Width - MarginGrid.HorizontalThickness) + MarginGrid.Left;
            y = (1 - Data.Threshole1.Percentage) * (Height - MarginGrid.VerticalThickness) + MarginGrid.Top;
            rectThr1.Left = (float)x - FilterRectWH;
            rectThr1.Top = (float)(y + offset1) - FilterRectWH; ;
            rectThr1.Right = rectThr1.Left + FilterRectWH * 2;
            rectThr1.Bottom = rectThr1.Top + FilterRectWH * 2;
            
            // The upper end starts on the right edge, above Threshole2's diagonal point by that
            // point's distance from the plot top divided by Ratio2. If it would pass above the
            // top, it is clamped there and moved left by Ratio2 times the overshoot.
            x = Width - MarginGrid.Right;
            z = (1 - Data.Threshole2.Percentage) * (Height - MarginGrid.VerticalThickness);
            y = (1 - Data.Threshole2.Percentage) * (Height - MarginGrid.VerticalThickness) + MarginGrid.Top; 
            y -= z / Data.Ratio2.Value;
            y += offset2;
            z = MarginGrid.Top;
            if (y< z)
            {
                x -= Data.Ratio2.Value * (z - y);
                y = z;
            }
            rectRat2.Left = (float)(x - FilterRectWH);
            rectRat2.Top = (float)y - FilterRectWH; ;
            rectRat2.Right = rectRat2.Left + FilterRectWH * 2;
            rectRat2.Bottom = rectRat2.Top + FilterRectWH * 2;

            // The second knee is Threshole2's diagonal point moved by offset2, matching the upper
            // end.
            x = Data.Threshole2.Percentage * (Width - MarginGrid.HorizontalThickness) + MarginGrid.Left;
            y = (1 - Data.Threshole2.Percentage) * (Height - MarginGrid.VerticalThickness) + MarginGrid.Top;            
            rectThr2.Left = (float)x - FilterRectWH;
            rectThr2.Top = (float)(y + offset2) - FilterRectWH; ;
            rectThr2.Right = rectThr2.Left + FilterRectWH * 2;
            rectThr2.Bottom = rectThr2.Top + FilterRectWH * 2;
            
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
