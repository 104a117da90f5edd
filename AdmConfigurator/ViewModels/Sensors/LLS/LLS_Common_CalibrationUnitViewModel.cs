namespace AdmConfigurator.ViewModels.Sensors.LLS
{
    /// <summary>
    /// Строка тарировочной таблицы датчика уровня топлива: значение датчика и соответствующий ему уровень топлива
    /// </summary>
    internal class LLS_Common_CalibrationUnitViewModel : ViewModelBase
    {
        #region Private fields

        private int _index;
        private uint _sensorValue;
        private uint _realFuelLevel;

        #endregion Private fields

        #region Properties

        /// <summary>
        /// Номер строки таблицы
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                // Skipping equal values keeps the view from getting PropertyChanged notifications
                // when nothing changed. The other two setters follow the same rule.
                if (_index == value)
                {
                    return;
                }

                _index = value;
                RaisePropertyChanged("Index");
            }
        }

        /// <summary>
        /// Значение, полученное от датчика
        /// </summary>
        public uint SensorValue
        {
            get
            {
                return _sensorValue;
            }
            set
            {
                if (_sensorValue == value)
                {
                    return;
                }

                _sensorValue = value;
                RaisePropertyChanged("SensorValue");
            }
        }

        /// <summary>
        /// Действительный уровень топлива, соответствующий значению датчика
        /// </summary>
        public uint RealFuelLevel
        {
            get
            {
                return _realFuelLevel;
            }
            set
            {
                if (_realFuelLevel == value)
                {
                    return;
                }

                _realFuelLevel = value;
                RaisePropertyChanged("RealFuelLevel");
            }
        }

        #endregion Properties

        /// <summary>
        /// Строка со значением датчика; уровень топлива вводит пользователь
        /// </summary>
        public LLS_Common_CalibrationUnitViewModel(int index, uint sensorValue)
            : this(index, sensorValue, 0)
        {
        }

        /// <summary>
        /// Assigning through the properties raises PropertyChanged during construction. Nothing can
        /// be subscribed yet, so those notifications reach no one.
        /// </summary>
        public LLS_Common_CalibrationUnitViewModel(int index, uint sensorValue, uint realFuelLevel)
        {
            // Index comes from the caller or the file as given. The row never checks it against
            // its position in the table.
            Index = index;
            SensorValue = sensorValue;
            RealFuelLevel = realFuelLevel;
        }
    }
}
