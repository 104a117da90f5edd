/*
 * Holds the name and address of one found Bluetooth device for binding; each setter raises
 * PropertyChanged only when the new value differs, so assigning the same string twice notifies
 * once.
 */
namespace AdmConfigurator.ViewModels.Sensors.Bluetooth
{
    internal class BluetoothFoundDeviceViewModel : ViewModelBase
    {
        private string _name;
        private string _address;

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Address
        {
            get { return _address; }
            set
            {
                if (_address == value)
                    return;
                _address = value;
                RaisePropertyChanged("Address");
            }
        }

        /// <summary>
        /// Both values go through the setters; a null name or address equals the null default
        /// field, so no notification is raised for it.
        /// </summary>
        public BluetoothFoundDeviceViewModel(string name, string address)
        {
            Name = name;
            Address = address;
        }
    }
}
