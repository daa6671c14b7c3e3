/*
 * Shows one selectable platform as an image with a radio button. Initializate fills both from
 * Platform when the control loads or when PlatformBlock_Init is called. Checking the radio button,
 * directly or by clicking the image, raises Picked with the radio button as sender.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace Calabash.Dialog.Widget
{
    public partial class PlatformBlock : UserControl
    {
        public Model.PlatformCellExtention Platform { get; set; }
        
        public event RoutedEventHandler Picked;

        public PlatformBlock()
        {
            this.InitializeComponent();
        }

        private void PlatformBlock_Loaded(object sender, RoutedEventArgs e)
        {
            this.Initializate();
        }

        private void SecnePlatformSelectRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.Picked != null)
            {
                this.Picked(sender, e);
            }
        }

        private void SecnePlatformSelectImage_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Setting IsChecked when it is already true raises no Checked event, so Picked does
            // not fire again.
            this.PlatformRadioButton.IsChecked = true;
        }

        /// <summary>
        /// Reapplies Platform on demand, for example after Platform is replaced on a control that
        /// has already loaded.
        /// </summary>
        public void PlatformBlock_Init()
        {
            this.Initializate();
        }

        private void Initializate()
        {
            if (null == this.Platform)
            {
                return;
            }
            // Handlers of Picked can read the platform name from the sender's Tag.
            this.PlatformRadioButton.Tag = this.Platform.Name;
            System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(this.Platform.Icon, UriKind.RelativeOrAbsolute);
            image.EndInit();
            this.PlatformImage.Source = image;
        }
    }
}
