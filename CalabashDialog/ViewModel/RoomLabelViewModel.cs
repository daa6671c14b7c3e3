/*
 * Exposes a RemoveLabel command for data binding. Each read of the property builds a new Prism
 * DelegateCommand that takes an object parameter.
 */
using System.Windows.Input;
using Calabash.Dialog.Widget;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Commands;

namespace Calabash.Dialog.ViewModel
{
    public class RoomLabelViewModel
    {
        public RoomLabelViewModel()
        {
        }

        public ICommand RemoveLabel
        {
            get
            {
                return new DelegateCommand<object>(delegate(object obj)
                {
                });
            }
        }
    }
}
