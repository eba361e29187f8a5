/*
 * A numeric entry box that keeps its number in Data and displays Data's text form. On Completed,
 * the first SConst.NumRegex match in the typed text is parsed; a changed number is stored and
 * ValueChange is raised. Both Completed and Unfocused rewrite the text from Data. A wheel event
 * over the box steps the value by Data.Increment, in the direction given by the sign of args.Id,
 * and also raises ValueChange.
 */
using System;
using Xamarin.Forms;
using XUtility.Audio.Draw;
using XUtility.Audio.Struct;

namespace XUtility.Audio.Box
{
    public class EntryStep : Entry
    {
        public SBase Data = new SBase();
        public EntryStep()
        {
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
            MaxLength = 10;
            Completed += (s, e) =>
              {
                  var match = SConst.NumRegex.Match(Text);
                  // The event fires only when the parsed number differs from the stored one. Text
                  // that yields no parsable number leaves the value as it was, and update restores
                  // the old text.
                  if (match != null && double.TryParse(match.ToString(), out double number) && number != Data.Value)
                  {
                      Data.Value = number;
                      raiseEvent();
                  };
                  update();
              };
            Unfocused += (s, e) =>
              {
                  update();
              };
            TouchEffect effect = new TouchEffect();
            effect.TouchAction += (s, args) =>
            {
                if (args.Type == TouchActionType.Wheeled)
                {
                    // A positive Id steps up by Data.Increment, and a zero or negative Id steps
                    // down.
                    if (args.Id > 0)
                    {
                        Value += Data.Increment;
                    }
                    else
                    {
                        Value -= Data.Increment;
                    }
                    raiseEvent();
                }
            };
            Effects.Add(effect);
        }

        public event EventHandler ValueChange;
        public double Value
        {
            get
            {
                return Data.Value;
            }
            // Setting Value only rewrites the text and raises no event; only the Completed and
            // wheel handlers call raiseEvent.
            set
            {
                Data.Value = value;
                update();
            }
        }
        private void raiseEvent()
        {
            CFile.WriteLog("EntryStep Raise Event");
            ValueChange?.Invoke(this, null);
        }

        private void update()
        {
            Text = Data.ToString();
        }
    }
}
