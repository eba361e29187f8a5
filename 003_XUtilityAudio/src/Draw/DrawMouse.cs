/*
 * Adds touch editing to the filter plot drawn by DrawPath. A press hit-tests the handles in a
 * fixed order: crossover rectangles, then the two Q handles, then visible and enabled EQ circles.
 * It records the hit in SelectItem, keeps the finger's offset from the handle, and stores this
 * view and the press location in PreviewView's static fields. Move converts the pointer into a new
 * frequency, gain or Q for the selected item, recalculates that band and raises XoverChange or
 * EQChange. TouchEffect and TouchActionEventArgs carry the touch events that reach
 * OnTouchEffectAction.
 */
using System;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using XUtility.Audio.Box;
using XUtility.Audio.Struct;

namespace XUtility.Audio.Draw
{
    public class DrawMouse : DrawPath
    {
        /// <summary>
        /// When set, dragging an EQ handle changes only its gain.
        /// </summary>
        public bool LockFcMove { get; set; }
        public event EventHandler EQChange;
        public event EventHandler XoverChange;
        /// <summary>
        /// The pointer's offset from the grabbed handle, captured on press and subtracted during
        /// Move so the handle does not jump under the finger.
        /// </summary>
        private SKPoint mouse;
        public DrawMouse()
        {
            TouchEffect te = new TouchEffect();
            te.TouchAction += OnTouchEffectAction;
            Effects.Add(te);
        }

        public void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            SKPoint p = SConst.ConvertToPixel(args.Location);
            if (args.Type == TouchActionType.Pressed)
            {
                // The selection is cleared first, so a press that hits nothing leaves nothing
                // selected and Move then changes nothing.
                SelectItem.SelectType = EBandSelectType.None;
                PreviewView.PreviewKCanvasView = this;
                PreviewView.PreviewLocation = args.Location;

                for (int i = 0; i < DataXover.Length; i++)
                {
                    if (DataXover[i].Rect.Contains(p))  //高通
                    {
                        SelectItem.SetItem(EBandSelectType.HLpf, i);
                        // Only X is kept, because Move changes a crossover's frequency alone.
                        mouse.X = p.X - DataXover[i].Rect.MidX;
                        return;
                    }
                }
                // The Q handles are tested before the EQ circles, so they win where the two
                // overlap. Selecting a Q handle leaves EQIndex untouched, and Move edits the EQ
                // whose handles calQ last laid out.
                if (ShowQBland)
                    for (int i = 0; i < rectQ.Length; i++)//调整Q宽
                    {
                        if (rectQ[i].Contains(p))
                        {
                            SelectItem.SetItem(EBandSelectType.Q, i);
                            // The offset from the handle's inner edge, the one that sits Qlen outside the circle.
                            mouse.X = p.X - (i == 0 ? rectQ[i].Right : rectQ[i].Left);
                            return;
                        }
                    }

                for (int i = 0; i < DataEQs.Length; i++)//参量均衡
                {
                    // Hidden or disabled bands can't be grabbed; where handles overlap, the first
                    // in array order wins.
                    if (DataEQs[i].Visible && DataEQs[i].Enabled && DataEQs[i].Rect.Contains(p))
                    {
                        SelectItem.SetItem(EBandSelectType.EQ, i);
                        mouse.X = p.X - DataEQs[i].Rect.MidX;
                        mouse.Y = p.Y - DataEQs[i].Rect.MidY;
                        return;
                    }
                }
            }
        }
        public override void Move(object sender,TouchActionEventArgs args)
        {
            // Convert X and Y coordinates to appropriate area within view
            SKPoint p = SConst.ConvertToPixel(new Point(args.Location.X - PreviewView.PreviewLocation.X, args.Location.Y - PreviewView.PreviewLocation.Y));

            switch (SelectItem.SelectType)
            {
                case EBandSelectType.HLpf:
                    if (SelectItem.HLpfIndex < DataXover.Length)
                    {
                        // Int2Fc turns the handle's X, between RectDraw.Left and RectDraw.Right,
                        // into a frequency that is written straight into the band before it is
                        // redrawn.
                        DataXover[SelectItem.HLpfIndex].Frequency.Value = SConst.Int2Fc(p.X - mouse.X, RectDraw.Right, RectDraw.Left);
                        ReDrawXover(SelectItem.HLpfIndex);
                        raiseXover(DataXover[SelectItem.HLpfIndex]);
                    }
                    break;
                case EBandSelectType.EQ:
                    if (SelectItem.EQIndex < DataEQs.Length)
                    {
                        SEQ eq = DataEQs[SelectItem.EQIndex];
                        if (!LockFcMove)
                        {
                            eq.Frequency.Value = SConst.Int2Fc(p.X - mouse.X, RectDraw.Right, RectDraw.Left);
                        }
                        // This inverts calRect's Y mapping. A handle centre halfway down RectDraw,
                        // with a 0 to -72 scale, gives 0 - 0.5 * 72 = -36.
                        eq.Gain.Value = GridMaxdB - (p.Y - mouse.Y - RectDraw.Top) / RectDraw.Height * (GridMaxdB - GridMindB);
                        ReDrawEQ(SelectItem.EQIndex);
                        raiseEQ(eq);
                    }
                    break;
                case EBandSelectType.Q:
                    if (ShowQBland && SelectItem.EQIndex < DataEQs.Length)
                    {
                        SEQ eq = DataEQs[SelectItem.EQIndex];
                        // dt is the gap between the circle's edge and the handle's inner edge, the
                        // same on either side because of Abs. With QBlandLen 70, a gap of 35 gives
                        // 0.5, the middle of the Q range; a gap of 70 or more clamps to
                        // QValue.Min, and a gap of 0 or an overlap clamps to Min + Distance.
                        float dt = Math.Abs(eq.Rect.MidX - (p.X - mouse.X)) - eq.Rect.Width / 2f;
                        dt = 1 - dt / QBlandLen;
                        dt = Math.Min(1, Math.Max(0, dt));
                        eq.QValue.Value = dt * eq.QValue.Distance + eq.QValue.Min;
                        ReDrawEQ(SelectItem.EQIndex);
                        raiseEQ(eq);
                    }
                    break;
            }           
        }

        /// <summary>
        /// The sender is the changed band rather than this view, and the event args are null.
        /// </summary>
        private void raiseEQ(SEQ obj)
        {
            CFile.WriteLog("DrawMouse EQ Raise Event");
            EQChange?.Invoke(obj, null);
        }
        private void raiseXover(SHLpf obj)
        {
            CFile.WriteLog("DrawMouse Xover Raise Event");
            XoverChange?.Invoke(obj, null);
        }

        /// <summary>
        /// Scales a length in view units by CanvasSize.Width / Width, the canvas's pixels per view
        /// unit.
        /// </summary>
        private float convertToPixel(float fl)
        {
            return (float)(CanvasSize.Width * fl / Width);
        }
    }
    /// <summary>
    /// Read-only touch data. EntryStep reads the sign of Id as the wheel direction for Wheeled
    /// events.
    /// </summary>
    public class TouchActionEventArgs : EventArgs
    {
        public TouchActionEventArgs(long id, TouchActionType type, Point location,
                                    bool isInContact)
        {
            Id = id;
            Type = type;
            Location = location;
            IsInContact = isInContact;
        }

        public long Id { private set; get; }

        public TouchActionType Type { private set; get; }

        public Point Location { private set; get; }

        public bool IsInContact { private set; get; }
    }

    /// <summary>
    /// A RoutingEffect resolved by the name XamarinDocs.TouchEffect. Whatever calls OnTouchAction
    /// has each event forwarded to the TouchAction subscribers, with the element as the sender.
    /// </summary>
    public class TouchEffect : RoutingEffect
    {
        public event TouchActionEventHandler TouchAction;

        public TouchEffect() :
            base("XamarinDocs.TouchEffect")
        {
        }

        public bool Capture { set; get; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            TouchAction?.Invoke(element, args);
        }
    }
}
