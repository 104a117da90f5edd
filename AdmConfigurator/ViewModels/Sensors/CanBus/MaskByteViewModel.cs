/*
 * Holds a byte position and a selection flag for one mask byte; each setter raises PropertyChanged
 * only when the value differs.
 */
namespace AdmConfigurator.ViewModels.Sensors.CanBus
{
    internal class MaskByteViewModel : ViewModelBase
    {
        private int _byteIndex;
        private bool _isSelected;

        public int ByteIndex
        {
            get { return _byteIndex; }
            set
            {
                if (value == _byteIndex)
                    return;
                _byteIndex = value;
                RaisePropertyChanged("ByteIndex");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected)
                    return;
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Every instance starts unselected; both fields already default to 0 and false, so these
        /// assignments raise no notification unless byteIndex is nonzero.
        /// </summary>
        public MaskByteViewModel(int byteIndex)
        {
            ByteIndex = byteIndex;
            IsSelected = false;
        }
    }
}
