/*
 * A WPF control that puts a text box beside an up button and a down button and keeps a number
 * within Minimum..Maximum. Every change, whether from a button, from typed text or from code, goes
 * through the Value setter: it clamps the number, rewrites the text, and raises ValueChanged only
 * when the clamped number differs from the stored one. Typed text takes effect through apply,
 * either on Enter or when the box loses focus. Changing Minimum or Maximum later does not re-clamp
 * a value that is already stored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace WpfUI
{
    /// <summary>
    /// A text box with an up and a down button; Value stays within Minimum..Maximum.
    /// </summary>
    public class NumericUpDown : UserControl
    {
        private readonly TextBox text = new TextBox() { VerticalContentAlignment = VerticalAlignment.Center };
        /// <summary>
        /// Starts at 0 and is written only by the Value setter.
        /// </summary>
        private double mValue;

        public event EventHandler ValueChanged;

        public double Minimum { get; set; } = 0;
        public double Maximum { get; set; } = 100;
        public double Increment { get; set; } = 1;

        public double Value
        {
            get { return mValue; }
            set
            {
                // With Minimum 0 and Maximum 100, setting 120 stores 100 and setting -5 stores 0.
                double v = Math.Min(Maximum, Math.Max(Minimum, value));
                bool changed = v != mValue;
                mValue = v;
                // The text is rewritten even when nothing changed, so typing 150 over a stored 100
                // shows 100 again and raises no event.
                text.Text = mValue.ToString();
                if (changed)
                    ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public NumericUpDown()
        {
            RepeatButton up = new RepeatButton() { Content = "▲", FontSize = 8 };
            RepeatButton down = new RepeatButton() { Content = "▼", FontSize = 8 };
            // A RepeatButton raises Click again and again while it is held. Each click goes
            // through the clamping setter, so from 99.5 with Increment 1 the up button gives 100
            // and then stays there.
            up.Click += (s, e) => Value += Increment;
            down.Click += (s, e) => Value -= Increment;
            // Typed text counts on Enter or when the box loses focus; text that does not parse shows the value again.
            text.KeyDown += (s, e) => { if (e.Key == Key.Enter) apply(); };
            text.LostFocus += (s, e) => apply();

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // The Auto width keeps the button column as narrow as the arrows, so the star-sized
            // first column gives the rest of the width to the text box.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            Grid.SetRowSpan(text, 2);
            Grid.SetColumn(up, 1);
            Grid.SetColumn(down, 1);
            Grid.SetRow(down, 1);
            grid.Children.Add(text);
            grid.Children.Add(up);
            grid.Children.Add(down);
            Content = grid;
            // Shows the starting 0 without going through the setter, so no event fires.
            text.Text = mValue.ToString();
        }

        private void apply()
        {
            // double.TryParse uses the current culture. A parsed number is clamped by the setter.
            if (double.TryParse(text.Text, out double v))
                Value = v;
            else
                text.Text = mValue.ToString();
        }
    }
}
