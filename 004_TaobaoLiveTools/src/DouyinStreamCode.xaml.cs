using System.Windows.Controls;

namespace TaobaoLiveTools
{
    public partial class DouyinStreamCode : UserControl
    {
        public DouyinStreamCode()
        {
            // Named elements declared in the XAML stay null until this runs.
            InitializeComponent();
        }
    }
}
