/*
 * A user control whose single button asks, through the shared event bus, for OBS to be opened.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TaobaoLiveTools
{
    /// <summary>
    /// Interaction logic for OBSMultipushPage.xaml
    /// </summary>
    public partial class OBSMultipushPage : UserControl
    {
        public OBSMultipushPage()
        {
            InitializeComponent();
            // Registering the control lets the bus deliver its events to this control.
            EventBusSingleton.Instance.eventBus.Register(this);
        }

        #region OBSMultipushPage按钮
        private void OBSMultipush_Click(object sender, RoutedEventArgs e)
        {
            // Posts the "openOBS" event with a zero TimeSpan argument, leaving the work to
            // whatever is registered for that name.
            EventBusSingleton.Instance.eventBus.Post("openOBS", TimeSpan.FromSeconds(0));
        }
        #endregion
    }
}
