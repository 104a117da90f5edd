using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.CanBus;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using Peldevio.Localization.Properties;
using NLog;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace AdmConfigurator.ViewModels.Sensors.CanBus
{
	/// <summary>
	/// Модель представления окна 'Сканирование CAN-шины'
	/// </summary>
	internal class CanBusScanViewModel: ViewModelBase
	{
		/// <summary>
		/// Минимальное время, затрачиваемое на сканирование CAN-шины, миллисекунд
		/// </summary>
		private const int MinScanTimeMilliseconds = 3000;

		/// <summary>
		/// Минимальное время, затрачиваемое на сканирование CAN-шины, секунд (значение константы)
		/// </summary>
		private const int MinScanTimeSecondsConstant = 3;

		/// <summary>
		/// Максимальное время, затрачиваемое на сканирование CAN-шины, секунд (значение константы)
		/// </summary>
		private const int MaxScanTimeSecondsConstant = 20;

		/// <summary>
		/// Интервал срабатывания таймера сканирования, миллисекунд
		/// </summary>
		private const int ScanTimerTickIntervalMilliseconds = 50;

		/// <summary>
		/// Минимальное время, затрачиваемое на сканирование CAN-шины, секунд
		/// </summary>
		public int MinScanTimeSeconds
		{
			get
			{
				return MinScanTimeSecondsConstant;
			}
		}

		/// <summary>
		/// Максимальное время, затрачиваемое на сканирование CAN-шины, секунд
		/// </summary>
		public int MaxScanTimeSeconds
		{
			get
			{
				return MaxScanTimeSecondsConstant;
			}
		}

		/// <summary>
		/// Команда 'Начать сканирование CAN-шины'
		/// </summary>
		private ICommand _startCanBusScanCommand;

		/// <summary>
		/// Команда 'Сохранить результат сканирования в файл'
		/// </summary>
		private ICommand _saveScanResultToFileCommand;

		/// <summary>
		/// Состояние сканирования CAN-шины
		/// </summary>
		private CanBusScanState _canBusScanState;
		public CanBusScanState CanBusScanState
		{
			get
			{
				return _canBusScanState;
			}

			set
			{
				if (value == _canBusScanState)
				{
					return;
				}

				_canBusScanState = value;
				RaisePropertyChanged(() => CanBusScanState);
			}
		}

		/// <summary>
		/// Результаты сканирования CAN-шины
		/// </summary>
		private ObservableCollection<CantTagViewModel> _canBusScanResults;
		public ObservableCollection<CantTagViewModel> CanBusScanResults
		{
			get
			{
				return _canBusScanResults;
			}

			set
			{
				if (Object.Equals(value, _canBusScanResults))
				{
					return;
				}

				_canBusScanResults = value;
				RaisePropertyChanged(() => CanBusScanResults);
			}
		}

		/// <summary>
		/// Значение маски по умолчанию для CAN-тэгов
		/// </summary>
		private const byte DefaultCanTagMask = 0;

		/// <summary>
		/// Маска для получения ID FMS-тэга из ID CAN-тэга
		/// </summary>
		private const uint FmsTagIdMask = 0x00FFFF00; // 0b00000000_11111111_11111111_00000000

		/// <summary>
		/// Время, затрачиваемое на сканирование CAN-шины, миллисекунд	
		/// </summary>
		private int _scanTimeMilliseconds;
		public int ScanTimeMilliseconds
		{
			get
			{
				return _scanTimeMilliseconds;
			}

			set
			{
				if (value == _scanTimeMilliseconds)
				{
					return;
				}

				_scanTimeMilliseconds = value;
				RaisePropertyChanged(() => ScanTimeMilliseconds);

				// Changing the scan duration restarts the progress from zero.
				ScanTimeElapsedMilliseconds = 0;
			}
		}

		/// <summary>
		/// Время, прошедшее с начала сканирования CAN-шины, миллисекунд
		/// </summary>
		private int _scanTimeElapsedMilliseconds;
		public int ScanTimeElapsedMilliseconds
		{
			get
			{
				return _scanTimeElapsedMilliseconds;
			}

			set
			{
				if (value == _scanTimeElapsedMilliseconds)
				{
					return;
				}

				_scanTimeElapsedMilliseconds = value;
				RaisePropertyChanged(() => ScanTimeElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Таймер для получения времени, затраченного с начала сканирования CAN-шины
		/// </summary>
		private readonly DispatcherTimer _scanTimeElapsedTimer;

		/// <summary>
		/// Количество тэгов обнаруженных на CAN-шине
		/// </summary>
		private int _tagsFoundedCount;
		public int TagsFoundedCount
		{
			get
			{
				return _tagsFoundedCount;
			}

			set
			{
				if (value == _tagsFoundedCount)
				{
					return;
				}

				_tagsFoundedCount = value;
				RaisePropertyChanged(() => TagsFoundedCount);
			}
		}

		/// <summary>
		/// Выбранный в списке результатов сканирования CAN-тэг
		/// </summary>
		private CantTagViewModel _selectedCanTag;
		public CantTagViewModel SelectedCanTag
		{
			get
			{
				return _selectedCanTag;
			}

			set
			{
				if (value == _selectedCanTag)
				{
					return;
				}

				_selectedCanTag = value;
				RaisePropertyChanged(() => SelectedCanTag);

				if (_selectedCanTag != null)
				{
					// Only non-null selections are broadcast; clearing the selection sends
					// nothing.
					Messenger.Default.Send(_selectedCanTag.TagValue, "CanBusScanResultSelectedItemChanged");
				}
			}
		}

		/// <summary>
		/// Результаты сканирования CAN-шины, отфильтрованные согласно выбранного параметра 'Отобразить только FMS тэги'
		/// </summary>
		public ICollectionView CanBusScanFilteredResults
		{
			get
			{
				// GetDefaultView returns the same view for the same collection, so each get
				// returns one shared view with the same filter. Replacing CanBusScanResults yields
				// a new view.
				var collection = CollectionViewSource.GetDefaultView(CanBusScanResults);
				collection.Filter = FilterFmsCanTag;

				return collection;
			}
		}

		/// <summary>
		/// Можно ли выполнять сканирование
		/// </summary>
		private bool _canRunScan;
		public bool CanRunScan
		{
			get
			{
				return _canRunScan;
			}

			set
			{
				if (value == _canRunScan)
				{
					return;
				}

				_canRunScan = value;
				RaisePropertyChanged(() => CanRunScan);
			}
		}

		/// <summary>
		/// Перечень поддерживаемых FMS CAN-тэгов
		/// </summary>
		private readonly List<CanTag> _fmsTagFilter;

		/// <summary>
		/// Отображать только FMS-тэги
		/// </summary>
		private bool _displayOnlyFmsTags;
		public bool DisplayOnlyFmsTags
		{
			get
			{
				return _displayOnlyFmsTags;
			}

			set
			{
				if (value == _displayOnlyFmsTags)
				{
					return;
				}

				_displayOnlyFmsTags = value;
				RaisePropertyChanged(() => DisplayOnlyFmsTags);

				// Re-runs FilterFmsCanTag over all items; without it the list keeps the old filter
				// result.
				CanBusScanFilteredResults.Refresh();
			}
		}

		/// <summary>
		/// Сервис для получения данных от устройства
		/// </summary>
		private readonly IDeviceService _deviceService;

		/// <summary>
		/// Менеджер всплывающих окон
		/// </summary>
		private readonly IMetroDialogManager _metroDialogManager;

		/// <summary>
		/// Начать сканирование CAN-шины
		/// </summary>
		public ICommand StartCanBusScanCommand
		{
			get
			{
				return _startCanBusScanCommand ?? (_startCanBusScanCommand = new RelayCommand(StartCanBusScan));
			}
		}

		/// <summary>
		/// Сохранить результат сканирования в файл
		/// </summary>
		public ICommand SaveScanResultToFileCommand
		{
			get
			{
				return _saveScanResultToFileCommand ?? (_saveScanResultToFileCommand = new RelayCommand(SaveScanResultToFile));
			}
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		public CanBusScanViewModel(IDeviceService deviceService, IMetroDialogManager metroDialogManager)
		{
			_deviceService = deviceService;
			_metroDialogManager = metroDialogManager;

			CanRunScan = true;
			// This equals the default, so the setter returns before Refresh. Setting true here,
			// before CanBusScanResults exists, would ask for the default view of a null
			// collection.
			DisplayOnlyFmsTags = false;
			// The setter also resets ScanTimeElapsedMilliseconds.
			ScanTimeMilliseconds = MinScanTimeMilliseconds;
			ScanTimeElapsedMilliseconds = 0;
			CanBusScanState = CanBusScanState.BeforeFirstScan;

			_scanTimeElapsedTimer = new DispatcherTimer(DispatcherPriority.Normal);
			_scanTimeElapsedTimer.Interval = TimeSpan.FromMilliseconds(50.0);
			_scanTimeElapsedTimer.Tick += ScanTimeElapsedTimerTick;

			TagsFoundedCount = 0;

			_fmsTagFilter = ConstructFmsTagFilter();
			CanBusScanResults = new ObservableCollection<CantTagViewModel>();

			Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);
			Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);
		}

		/// <summary>
		/// Загружены пользовательские настройки приложения
		/// </summary>
		/// <param name="userApplicationSettings">Пользовательские настройки приложения</param>
		private void OnUserApplicationSettingsLoading(IUserApplicationSettings userApplicationSettings)
		{
			// The directory is restored from user settings and written back on saving. It is
			// passed to the save dialog as its starting directory.
			_canBusScanResultDirectory = userApplicationSettings.CanBusScanResultDirectory;
		}

		/// <summary>
		/// Пользовательские настройки приложения сохраняются
		/// </summary>
		/// <param name="userApplicationSettings">Пользовательские настройки приложения</param>
		private void OnUserApplicationSettingsSaving(IUserApplicationSettings userApplicationSettings)
		{
			userApplicationSettings.CanBusScanResultDirectory = _canBusScanResultDirectory;
		}

		/// <summary>
		/// Начать сканирование CAN-шины
		/// </summary>
		private async void StartCanBusScan()
		{
			CanRunScan = false;
			TagsFoundedCount = 0;
			CanBusScanState = CanBusScanState.ScanRunning;

			ScanTimeElapsedMilliseconds = 0;
			SelectedCanTag = null;
			// Cleared before starting so results of the previous scan never mix with new ones. The
			// selection is cleared first.
			CanBusScanResults.Clear();

			// The device takes whole seconds: 3000 ms gives 3, and 3500 would also give 3.
			await _deviceService.SetCanBusScanTimeAsync(ScanTimeMilliseconds / 1000);
			await _deviceService.StartCanBusScanAsync();

			// Started only after both device calls complete, so the shown progress excludes their
			// round trip.
			_scanTimeElapsedTimer.Start();
		}

		/// <summary>
		/// Срабатывание таймера сканирования CAN-шины
		/// </summary>
		private async void ScanTimeElapsedTimerTick(object sender, EventArgs eventArgs)
		{
			// Progress counts ticks, not wall-clock time. Each tick adds 50 ms, so the default
			// 3000 ms takes 60 ticks to reach 3000 and stops on the 61st. Real elapsed time can be
			// longer when the dispatcher is busy.
			if(ScanTimeElapsedMilliseconds < ScanTimeMilliseconds)
			{
				ScanTimeElapsedMilliseconds += ScanTimerTickIntervalMilliseconds;

				return;
			}

			// Прекращаем таймер
			_scanTimeElapsedTimer.Stop();

			// The timer is stopped before the await below, so further ticks cannot request the
			// results again while the reply is pending.
			CanBusScanState = CanBusScanState.ReceivingResult;

			var scanResultTagIds = await _deviceService.StopCanBusScanAsync();

			// Если результат получить не получилось, тогда что-то пошло не так и выходим...
			if(scanResultTagIds == null)
			{
				// With no result the list stays empty and scanning is allowed again.
				CanBusScanState = CanBusScanState.ReceivingResultError;

				CanRunScan = true;

				return;
			}

			// Отображение только уникальных тэгов
			foreach(var canTagId in scanResultTagIds)
			{
				// Не отображаем найденный ранее тэг
				if(CanBusScanResults.Any(vm => vm.Id == canTagId))
				{
					continue;
				}
			
				// The lookup uses the FMS part, but the stored tag keeps the full CAN ID.
				var canTagFmsId = GetFmsId(canTagId);
			
				// Отображаем все тэги. Необходимо подставить значение маски и описание для отображения в результатах сканирования.
				var matchedFilterTag = _fmsTagFilter.FirstOrDefault(tag => tag.Id == canTagFmsId);

				// FirstOrDefault takes the first match, so for an FMS ID listed more than once
				// only the first entry's mask and description are used.
				CanTag canTag;
				if(matchedFilterTag != null)
				{
					canTag = new CanTag
					{
						Id = canTagId,
						Mask = matchedFilterTag.Mask,
						Description = matchedFilterTag.Description
					};
				}
				else
				{
					// Unknown tags get mask 0 and no description, so SaveScanResultToFile writes
					// only their ID.
					canTag = new CanTag 
					{
						Id = canTagId, 
						Mask = DefaultCanTagMask
					};
				}

				CanBusScanResults.Add(new CantTagViewModel(canTag));
			}
			
			// Counts unique IDs only, because duplicates were skipped above.
			TagsFoundedCount = CanBusScanResults.Count;
			CanBusScanState = CanBusScanState.ResultReceived;

			// Сканирование закончено
			CanRunScan = true;
		}

		/// <summary>
		/// Получить ID FMS тэга из ID CAN-тэга
		/// </summary>
		/// <param name="canTagId">ID CAN-тэга</param>
		/// <returns>ID FMS-тэга</returns>
		private uint GetFmsId(uint canTagId)
		{
			// ИНФОРМАЦИЯ: Получение ID FMS тэга
			// Из ID CAN-тэга маской отбрасываются первый и последний байты,
			// оставшиеся два байта сдвигаются вправо на один байт.

			return (canTagId & FmsTagIdMask) >> 8;
		}

		/// <summary>
		/// Содержит ли параметр идентификатор FMS CAN-тэга
		/// </summary>
		private bool FilterFmsCanTag(object parameter)
		{
			var canTagViewModel = parameter as CantTagViewModel;
			if(canTagViewModel == null)
			{
				// Items added by this class are always CantTagViewModel, so this throws only if
				// other objects enter the collection.
				throw new InvalidCastException("Не удалось преобразовать тип параметра к типу ViewModel'и результата сканирования CAN-шины");
			}

			// Example: 0x12345678 & 0x00FFFF00 = 0x00345600, and shifting right by 8 gives 0x3456.
			var canTagFmsId = GetFmsId(canTagViewModel.Id);

			// Если выбрано отображать все CAN-тэги
			if(DisplayOnlyFmsTags == false)
			{
				return true;
			}

			// Matches by FMS ID only, so any CAN ID whose two middle bytes equal a listed ID
			// passes.
			return _fmsTagFilter.Any(tag => tag.Id == canTagFmsId);
		}

		/// <summary>
		/// Создать фильтр, согласно которому отбираются тэги для отображения в результатах сканирования при выборе фильтра 'Отобразить только FMS-тэги'
		/// </summary>
		private List<CanTag> ConstructFmsTagFilter()
		{
			// Ids here are compared with GetFmsId results, the two middle bytes of a CAN ID. Mask
			// and Description are copied into matching scan results.
			return new List<CanTag>
			{
				new CanTag
				{
					Id = 65265, // 0xFEF1
					Mask = 6,
					Description = Resources.Sensor_CanBus_Scan_Fms_Speeed
				},
				new CanTag
				{
					Id = 65265, // 0xFEF1
					Mask = 6,
					Description = Resources.Sensor_CanBus_Scan_Fms_AcceleratorPedal
				},
				new CanTag
				{
					Id = 65257, // 0xFEE9
					Mask = 240,
					Description = Resources.Sensor_CanBus_Scan_Fms_TotalFuelConsumption
				},

				new CanTag { Id = 65276, Mask = 2, Description = Resources.Sensor_CanBus_Scan_Fms_FuelLevel }, // 0xFEFC

				new CanTag { Id = 61444, Mask = 24, Description = Resources.Sensor_CanBus_Scan_Fms_Tachometer_1 }, // 0xF004
				new CanTag { Id = 65253, Mask = 15, Description = Resources.Sensor_CanBus_Scan_Fms_EngineWorkingTime }, // 0xFEE5
				new CanTag { Id = 65260, Mask = 255, Description = Resources.Sensor_CanBus_Scan_Fms_VehicleId }, // 0xFEEC
				new CanTag { Id = 65217, Mask = 15, Description = Resources.Sensor_CanBus_Scan_Fms_Odometer }, // 0xFEC1
				new CanTag { Id = 65262, Mask = 1, Description = Resources.Sensor_CanBus_Scan_Fms_EngineTemperature_1 }, // 0xFEEE
				new CanTag { Id = 65269, Mask = 24, Description = Resources.Sensor_CanBus_Scan_Fms_EnvironmentTemperature }, // 0xFEF5
				new CanTag { Id = 65266, Mask = 3, Description = Resources.Sensor_CanBus_Scan_Fms_FuelConsumption}, // 0xFEF2
				new CanTag { Id = 64777, Mask = 240, Description = Resources.Sensor_CanBus_Scan_Fms_TotalFuelConsumptionAccurate} // 0xFD09
			};
		}

		/// <summary>
		/// Имя файла в который по умолчанию сохраняется результат сканирования CAN-шины
		/// </summary>
		private string DefaultScanResultFileName = "CanBusScanLog.txt";

		/// <summary>
		/// Директория с файлами, в которую было сохранено последний результат сканирования CAN-шины
		/// </summary>
		private string _canBusScanResultDirectory;

		/// <summary>
		/// Логгер ошибок
		/// </summary>
		private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");
		
		/// <summary>
		/// Сохранить результат сканирования в файл
		/// </summary>
		private async void SaveScanResultToFile()
		{
			var saveFileDialog = _metroDialogManager.ShowSaveFileDialog(
				ApplicationGlobalSettings.TextFileFilter,
				_canBusScanResultDirectory,
				DefaultScanResultFileName);

			// A null dialog or an empty file name means nothing is written.
			if(saveFileDialog == null)
			{
				return;
			}

			var filePath = saveFileDialog.FileName;

			if(String.IsNullOrWhiteSpace(filePath))
			{
				return;
			}

			// Сообщить о сохранении файла
			var saveStatusDialogController = await _metroDialogManager.ShowProgressDialogAsync(Resources.Sensor_CanBus_MessageDialog_Header, Resources.Sensor_CanBus_Scan_SavingResultToFile_DialogMessage, false);
			saveStatusDialogController.SetIndeterminate();

			// Запись в файл перечня найденных идентификаторов
			try
			{
				// StreamWriter(path) overwrites an existing file.
				using(var streamWriter = new StreamWriter(filePath))
				{
					// Writes all results, ignoring the FMS-only filter.
					foreach(var canTag in CanBusScanResults)
					{
						// IDs are written in hex without a prefix, e.g. 65265 becomes "FEF1",
						// followed by " - " and the description when there is one.
						var canTagLogString = !String.IsNullOrWhiteSpace(canTag.Description) ? String.Format("{0:X} - {1}", canTag.Id, canTag.Description) : String.Format("{0:X}", canTag.Id);

						streamWriter.WriteLine(canTagLogString);
					}
				}
			}
			catch(Exception exception)
			{
				// The error is only logged, not shown. The progress dialog is closed below in
				// either case.
				_errorLogger.Error(exception, "Не удалось сохранить результаты сканирования CAN-шины в файл");
			}

			await saveStatusDialogController.CloseSafeAsync();
		}
	}
}
