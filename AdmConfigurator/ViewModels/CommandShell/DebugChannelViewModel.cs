/*
 * Represents one device debug channel as a named, selectable item whose selection state is pushed
 * to the device through the device service. LoadChannelState reads the channel's bit from a
 * channel mask and assigns IsSelected, which goes through the same setter and so also calls
 * SwitchDebugChannel whenever the state changes.
 */
using AdmConfigurator.Models.Device;
using AdmConfigurator.MVVM;

namespace AdmConfigurator.ViewModels.CommandShell
{
    internal class DebugChannelViewModel : ViewModelBase
    {
        private string _name;
        private bool _isSelected;

        /// <summary>
        /// Сервис устройства
        /// </summary>
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// Индекс канала
        /// </summary>
        private int _channelIndex;

        /// <summary>
        /// Название канала
        /// </summary>
        public string Name 
        { 
            get 
            { 
                return _name; 
            } 
            set
            {
                if (value == _name)
                {
                    return;
                }
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Состояние канала
        /// </summary>
        public bool IsSelected 
        { 
            get 
            { 
                return _isSelected; 
            } 
            set
            {
                if (value == _isSelected)
                {
                    return;
                }

                _isSelected = value;
                RaisePropertyChanged("IsSelected");

                // The device is switched after the notification, and only when the value actually
                // changed, so reloading an unchanged mask sends nothing.
                _deviceService.SwitchDebugChannel(ChannelIndex, _isSelected);
            }
        }

        /// <summary>
        /// Конктруктор 
        /// </summary>
        /// <param name="deviceService">Сервис устройства</param>
        /// <param name="channelIndex">Индекс канала отладки</param>
        public DebugChannelViewModel(IDeviceService deviceService, int channelIndex, string name)
        {
            _deviceService = deviceService;
            // IsSelected keeps its default false here, so construction sends no switch request to
            // the device.
            ChannelIndex = channelIndex;
            Name = name;
        }

        /// <summary>
        /// Устанавливает состояние канала
        /// </summary>
        /// <param name="debugChannels">Установленные на устройстве каналы логирования</param>
        public void LoadChannelState(int debugChannels)
        {
            // Example: ChannelIndex 3 gives mask 8; debugChannels 10 (binary 1010) gives 10 & 8 =
            // 8, so the channel becomes selected. C# masks an int shift count to five bits, so
            // only indices 0 to 31 map to distinct bits.
            var debugChannelCode = 1 << ChannelIndex;
            IsSelected = System.Convert.ToBoolean(debugChannels & debugChannelCode);
        }

        /// <summary>
        /// Индекс канала
        /// </summary>
        public int ChannelIndex
        {
            get
            {
                return _channelIndex;
            }
            set
            {
                if (value == _channelIndex)
                {
                    return;
                }
                _channelIndex = value;
                RaisePropertyChanged("ChannelIndex");
            }
        }
    }
}
