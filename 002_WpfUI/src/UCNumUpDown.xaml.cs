/*
 * User control that hands callers its inner NumericUpDown, num, through a read-only property so
 * they can configure it directly.
 */
using System.Windows.Controls;

namespace WpfUI
{
    /// <summary>
    /// UCNumUpDown.xaml 的交互逻辑
    /// </summary>
    public partial class UCNumUpDown : UserControl
    {
        public UCNumUpDown()
        {
            InitializeComponent();
        }

        public NumericUpDown NumUpDown
        {
            get
            {
                return this.num;
            }
        }
    }
}
