/*
 * Holds the two address strings behind a download-video browser view: Address is the committed
 * address and AddressEditable is the text the user is typing. GoCommand commits the typed text
 * into Address. Any change to Address, whether from Go or set from outside, is copied back into
 * AddressEditable, so the edit box always shows the committed address afterwards.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace TaobaoLiveTools
{
    class DownloadVideoBrowserViewModel : ViewModelBase
    {
        private string address;
        public string Address
        {
            get { return address; }
            set { Set(ref address, value); }
        }

        private string addressEditable;
        public string AddressEditable
        {
            get { return addressEditable; }
            set { Set(ref addressEditable, value); }
        }

        #region GoCommand
        public ICommand GoCommand { get; private set; }
        #endregion

        public DownloadVideoBrowserViewModel(string address)
        {
            this.Address = address;
            // The PropertyChanged handler is only attached further down, so the first copy has to
            // be done by hand here.
            this.AddressEditable = this.Address;

            GoCommand = new RelayCommand(Go, () => true);
            this.PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            switch (e.PropertyName)
            {
                case "Address":
                    {
                        // When Go triggers this, the value is already equal, so Set raises no
                        // further change and the handlers do not loop.
                        AddressEditable = Address;
                        break;
                    }
            }
        }

        #region View's Event
        private void Go()
        {
            Address = AddressEditable;
            // Clearing keyboard focus takes the caret out of the address box once the address is
            // committed.
            Keyboard.ClearFocus();
        }
        #endregion
    }
}
