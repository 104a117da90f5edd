/*
 * Holds the editable state of one polled fuel level sensor: its address, whether it is used, the
 * latest fuel level and temperature readings, and a calibration table whose rows pair a sensor
 * value with a fuel level. Rows come from three sources: AddCalibrationValue, which captures the
 * current reading; the delete and clear commands, which edit the table; and the stream load and
 * save methods. Saving writes a block made of a caption line, a header, one semicolon-separated
 * line per row and a closing blank line. Loading skips two lines and reads rows until the first
 * blank line, so blocks for several sensors can follow each other in one stream.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Input;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.MVVM;
using NLog;

namespace AdmConfigurator.ViewModels.Sensors.LLS
{
    /// <summary>
    /// Класс, описывающий модель представления обычных опросных датчиков уровня топлива.
    /// Для RS485 конфигуратора
    /// </summary>
    internal class LLS_Common_SensorViewModel : ViewModelBase
    {
        #region Const fileds

        /// <summary>
        /// Written as the second line of every saved block; loading skips that line without
        /// checking its text.
        /// </summary>
        private const string CalibrationTableHeader = "№;Значение датчика;Уровень топлива";

        #endregion Const fileds

        #region Private fields

        /// <summary>
        /// Not anchored, so it can match anywhere in the line, and it accepts a comma or a
        /// semicolon as the separator; for example "3;1200;45" yields index 3, sensorValue 1200 and
        /// fuelLevel 45. Only unsigned digit runs match, so a line with a minus sign or a letter in
        /// a field fails the match.
        /// </summary>
        private readonly Regex _calibrationTableRowRegex = new Regex(@"(?<index>\d+)[,;](?<sensorValue>\d+)[,;](?<fuelLevel>\d+)");
        /// <summary>
        /// Taken from NLog by the name "errorLogger", so the logging configuration decides where
        /// load and save errors end up.
        /// </summary>
        private readonly ILogger _errorLogger = LogManager.GetLogger("errorLogger");
        private bool _isUsed;
        private ICommand _deleteRowCommand;
        private ICommand _clearTableCommand;
        /// <summary>
        /// Stays false from construction until a successful LoadCalibrationTableFromCsv sets it to
        /// true.
        /// </summary>
        private bool _isCalibrationEnabled;
        private ObservableCollection<LLS_Common_CalibrationUnitViewModel> _calibrationTable;
        private LLS_Common_CalibrationUnitViewModel _selectedCalibrationUnit;
        private int _sensorIndex;
        private byte _address;
        private uint _sensorFuelLevel;
        private int _temperature;

        #endregion Private fields

        #region Properties

        /// <summary>
        /// Признак доступности тарировочной таблицы для настройки
        /// </summary>
        public bool IsCalibrationEnabled
        {
            get
            {
                return _isCalibrationEnabled;
            }

            set
            {
                if (_isCalibrationEnabled == value)
                {
                    return;
                }

                _isCalibrationEnabled = value;
                RaisePropertyChanged("IsCalibrationEnabled");
            }
        }

        /// <summary>
        /// Тарировочная таблица датчика уровня топлива
        /// </summary>
        public ObservableCollection<LLS_Common_CalibrationUnitViewModel> CalibrationTable
        {
            get
            {
                return _calibrationTable;
            }

            set
            {
                if (_calibrationTable == value)
                {
                    return;
                }

                _calibrationTable = value;
                RaisePropertyChanged("CalibrationTable");
            }
        }

        /// <summary>
        /// Выбранная запись тарировочной таблицы
        /// </summary>
        public LLS_Common_CalibrationUnitViewModel SelectedCalibrationUnit
        {
            get
            {
                return _selectedCalibrationUnit;
            }

            set
            {
                if (_selectedCalibrationUnit == value)
                {
                    return;
                }

                _selectedCalibrationUnit = value;
                RaisePropertyChanged("SelectedCalibrationUnit");
            }
        }

        /// <summary>
        /// Порядковый номер датчика
        /// </summary>
        public int SensorIndex
        {
            get
            {
                return _sensorIndex;
            }
            set
            {
                if (_sensorIndex == value)
                {
                    return;
                }

                _sensorIndex = value;
                RaisePropertyChanged("SensorIndex");
            }
        }

        /// <summary>
        /// Адрес датчика
        /// </summary>
        [NotifyConfigurationChanged]
        public byte Address
        {
            get
            {
                return _address;
            }
            set
            {
                if (_address == value)
                {
                    return;
                }

                _address = value;
                RaisePropertyChanged("Address");
            }
        }

        /// <summary>
        /// Значение уровня топлива, полученное от датчика
        /// </summary>
        public uint SensorFuelLevel
        {
            get
            {
                return _sensorFuelLevel;
            }
            set
            {
                if (_sensorFuelLevel == value)
                {
                    return;
                }

                _sensorFuelLevel = value;
                RaisePropertyChanged("SensorFuelLevel");
            }
        }

        /// <summary>
        /// Значение температуры, полученное от датчика
        /// </summary>
        public int Temperature
        {
            get
            {
                return _temperature;
            }
            set
            {
                if (_temperature == value)
                {
                    return;
                }

                _temperature = value;
                RaisePropertyChanged("Temperature");
            }
        }

        /// <summary>
        /// Признак использования датчика в протоколе подключения
        /// </summary>
        [NotifyConfigurationChanged]
        public bool IsUsed 
        {
            get
            {
                return _isUsed;
            }

            set
            {
                if (value == _isUsed)
                {
                    return;
                }

                _isUsed = value;
                RaisePropertyChanged("IsUsed");
            }
        }

        /// <summary>
        /// Команда удаления выбранного элемента из тарировочной таблицы
        /// </summary>
        public ICommand DeleteRowCommand
        {
            get
            {
                // The command is created on first access and then reused, so every binding shares
                // the same instance.
                return _deleteRowCommand ?? (_deleteRowCommand = new RelayCommand(delegate { DeleteCalibrationTableItem(); }, null));
            }
        }

        /// <summary>
        /// Команда очистки таблицы
        /// </summary>
        public ICommand ClearTableCommand
        {
            get
            {
                return _clearTableCommand ?? (_clearTableCommand = new RelayCommand(delegate { ClearCalibrationTable(); }, null));
            }
        }

        #endregion Properties

        /// <summary>
        /// The table starts empty and calibration starts disabled.
        /// </summary>
        public LLS_Common_SensorViewModel(int sensorIndex, IConfigurationService configurationService)
            : base(configurationService)
        {
            SensorIndex = sensorIndex;
            IsCalibrationEnabled = false;
            CalibrationTable = new ObservableCollection<LLS_Common_CalibrationUnitViewModel>();
        }

        /// <summary>
        /// Метод освобождения ресурсов
        /// </summary>
        public override void CleanUp()
        {
            // Each row is cleaned up before the collection is emptied; the null check covers a
            // table that was replaced with null through the setter.
            base.CleanUp();

            if (CalibrationTable == null)
            {
                return;
            }

            foreach (var sensor in CalibrationTable)
            {
                sensor.CleanUp();
            }
            CalibrationTable.Clear();
        }

        /// <summary>
        /// Добавление в тарировочную таблицу строки со значением, принятым от датчика, и заданным индексом строки
        /// </summary>
        /// <param name="indexToAdd">Индекс добавляемой строки</param>
        public void AddCalibrationValue(int indexToAdd)
        {
            // The row takes the current SensorFuelLevel reading as its sensor value. The caller
            // chooses the row index, and nothing checks it against Count or against existing rows.
            CalibrationTable.Add(new LLS_Common_CalibrationUnitViewModel(indexToAdd, SensorFuelLevel));
        }

        /// <summary>
        /// Метод удаления выбранной пользователем записи из калибровочной таблицы
        /// </summary>
        private void DeleteCalibrationTableItem()
        {
            // IndexOf returns -1 when nothing is selected or when the selected row is no longer in
            // the table, and in that case deletion does nothing.
            var index = CalibrationTable.IndexOf(SelectedCalibrationUnit);
            if (index < 0)
            {
                return;
            }
            _calibrationTable.Remove(SelectedCalibrationUnit);
            // Renumbers only the rows after the removed one, so each keeps Index equal to its
            // position; for example, deleting the row at position 1 from rows 0, 1, 2 and 3 turns
            // the former rows 2 and 3 into 1 and 2.
            for (var i = index; i < CalibrationTable.Count; i++)
            {
                CalibrationTable[i].Index = i;
            }
        }

        /// <summary>
        /// Очищает тарировочную таблицу
        /// </summary>
        private void ClearCalibrationTable()
        {
            // Unlike CleanUp, this does not call CleanUp on the removed rows and does not reset
            // SelectedCalibrationUnit.
            CalibrationTable.Clear();
        }


        /// <summary>
        /// Чтение тарировочной таблицы из файла
        /// </summary>
        public bool LoadCalibrationTableFromCsv(StreamReader tableReader)
        {
            try
            {
                // The old rows are discarded before anything is read, so after a failed load the
                // table holds only the rows parsed before the error.
                CalibrationTable.Clear();

                // Skips the caption line and the header line that SaveCalibrationTableToCsv
                // writes. The sensor number in the caption is not compared with SensorIndex.
                tableReader.ReadLine();
                tableReader.ReadLine();
                var line = tableReader.ReadLine();
                // Reading stops at the end of the stream, where ReadLine returns null, at a blank
                // line, or at the first line that does not match. This leaves the reader just past
                // the closing blank line of the block, ready for the next block.
                while (!string.IsNullOrWhiteSpace(line))
                {
                    var values = _calibrationTableRowRegex.Match(line);
                    if (!values.Success)
                    {
                        break;
                    }

                    var indexString = values.Groups["index"].Value;
                    // A value that is all digits but too large for its type makes Parse throw
                    // OverflowException, which the catch below handles.
                    var index = string.IsNullOrWhiteSpace(indexString) ? 0 : int.Parse(indexString);

                    var sensorValueString = values.Groups["sensorValue"].Value;
                    var sensorValue = string.IsNullOrWhiteSpace(sensorValueString) ? 0 : uint.Parse(sensorValueString);

                    var fuelLevelString = values.Groups["fuelLevel"].Value;
                    var realFuelLevel = string.IsNullOrWhiteSpace(fuelLevelString) ? 0 : uint.Parse(fuelLevelString);

                    var calibrationUnit = new LLS_Common_CalibrationUnitViewModel(index, sensorValue, realFuelLevel);

                    CalibrationTable.Add(calibrationUnit);

                    line = tableReader.ReadLine();
                }

                // Set even when zero rows were read, for example when the third line is already
                // blank.
                IsCalibrationEnabled = true;

                return true;
            }
            catch (Exception exc)
            {
                // Every exception is logged and reported as false; IsCalibrationEnabled keeps its
                // previous value.
                _errorLogger.Error(exc, @"Ошибка при чтении тарировочной таблицы из файла *.csv");
                return false;
            }
        }

        /// <summary>
        /// Сохранение тарировочной таблицы в файл
        /// </summary>
        public void SaveCalibrationTableToCsv(StreamWriter tableWriter)
        {
            try
            {
                // Produces the caption line that loading skips; for example, SensorIndex 2 gives
                // "Датчик 2".
                tableWriter.WriteLine("Датчик {0}", SensorIndex);
                tableWriter.WriteLine(CalibrationTableHeader);
                foreach (var element in CalibrationTable)
                {
                    // Semicolons between the three numbers match the separators the row regex
                    // accepts, so saved rows load back with the same index, sensor value and fuel
                    // level.
                    tableWriter.WriteLine("{0};{1};{2}", element.Index, element.SensorValue, element.RealFuelLevel);
                }
                // This blank line ends the block for the loading loop; without it, loading would
                // continue into the next sensor's caption line.
                tableWriter.WriteLine();
            }
            catch (Exception exc)
            {
                // Write errors are logged and swallowed, so the caller gets no result and the
                // stream may hold an incomplete block.
                _errorLogger.Error(exc, @"Ошибка при записи тарировочной таблицы из файла *.csv");
            }
        }
    }
}
