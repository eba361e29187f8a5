/*
 * Wraps the XAML-defined vSlider. On each resize it places the slider in an AbsoluteLayout with
 * this view's width and height swapped. It also re-raises the slider's ValueChanged and passes
 * Value, Maximum and Minimum through.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XUtility.Audio.Box
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewVSlider : ContentView
    {
        public new EventHandler<ValueChangedEventArgs> ValueChanged;

        public ViewVSlider()
        {
            InitializeComponent();
            init();
        }

        private void init()
        {

            this.SizeChanged += (sender, e) =>
            {
                var h = Math.Round(this.Height);
                var w = Math.Round(this.Width);

                // x centres the slider's current Height across w, and y then becomes h − x.
                var rect = new Rectangle((w - vSlider.Height) / 2, h, h, w);
                rect.Y = rect.Y - rect.X;
                AbsoluteLayout.SetLayoutBounds(vSlider, rect);
            };

            vSlider.ValueChanged += (sender, e) =>
            {
                // Forwards the inner slider as sender, with its args unchanged, so subscribers see
                // exactly what the slider passed.
                ValueChanged?.Invoke(sender, e);
            };
        }


        public double Value
        {
            get => vSlider.Value;
            set
            {
                vSlider.Value = value;
            }
        }

        public double Maximum
        {
            get => vSlider.Maximum;
            set
            {
                vSlider.Maximum = value;
            }
        }

        public double Minimum
        {
            get => vSlider.Minimum;
            set
            {
                vSlider.Minimum = value;
            }
        }
    }
}
