/*
 * Bindable description of one discovered Bluetooth meter; each setter goes through
 * RaiseAndSetIfChanged, so bound views are told of changes. The search screen fills these from
 * discovery events and lists them for the user to choose from.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public class BluetoothDeviceInfoViewModel : ViewModelBase
    {
         private string _name;
        
         public string Name
        {
            get { return _name; }
            set { RaiseAndSetIfChanged(ref _name, value); }
        }

        private string _modelNumber;
        public string ModelNumber
        {
            get { return _modelNumber; }
            set { RaiseAndSetIfChanged(ref _modelNumber, value); }
        }

        private string _serialNumber;
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { RaiseAndSetIfChanged(ref _serialNumber, value); }
        }

        /// <summary>
        /// Its Value string is the key the search screen uses to skip repeat discoveries of the
        /// same meter.
        /// </summary>
        private MacAddress _macAddress;
        public MacAddress MacAddress
        {
            get { return _macAddress; }
            set { RaiseAndSetIfChanged(ref _macAddress, value); }
        }
    }
}
