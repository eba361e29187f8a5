/*
 * Places the XAML-defined vProgressBar in an AbsoluteLayout whenever this view resizes, and passes
 * Progress through to it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XUtility.Audio.Box
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewProgressBar : ContentView
    {
        public ViewProgressBar()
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

                // Width and height are swapped; for example, w 50, h 300 and a bar height of 20
                // give x 15, then y 300 − 15 = 285.
                var rect = new Rectangle((w - vProgressBar.Height) / 2, h, h, w);
                rect.Y = rect.Y - rect.X;
                AbsoluteLayout.SetLayoutBounds(vProgressBar, rect);
            };

        }

        public double Progress
        {
            get => vProgressBar.Progress;

            set => vProgressBar.Progress = value;
        }
    }
}
