namespace AdmConfigurator.ViewModels.Sensors.Adm20V2
{
    using System;
    using System.Collections.ObjectModel;

    using AdmConfigurator.Models;
    using AdmConfigurator.Models.Configuration;
    using AdmConfigurator.Models.Configuration.SensorSettings.Adm20V2;
    using AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings;
    using AdmConfigurator.Models.Device;
    using AdmConfigurator.Models.Device.Commands.ADM20V2;
    using AdmConfigurator.Models.Device.Features;

    using global::AdmConfigurator.Models.Configuration.Service;

    using GalaSoft.MvvmLight.Messaging;

    /// <summary>
    /// View-Model ADM20 v2.
    /// </summary>
    internal class Adm20V2SettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Признак того, что от ADM20 не пришло информации.
        /// </summary>
        private const string NoDataInAdm20ResponseString = "—";

        /// <summary>
        /// Режим работы ридера.
        /// </summary>
        private Adm20ReaderMode _selectedReaderMode;
        
        #region fields
        
        /// <summary>
        /// Элементы коллекции режимов выхода DataOut.
        /// </summary>
        private ObservableCollection<Adm20OutMode> _outModesCollection;

        /// <summary>
        /// Коллекция режимов обнаружения карточек.
        /// </summary>
        private ObservableCollection<Adm20ReaderMode> _cardDetectionModes;

        /// <summary>
        /// Текущий выбранный режим обнаружения карточек.
        /// </summary>
        private Adm20ReaderMode _selectedCardDetectionMode;

        /// <summary>
        /// Текущий режим выхода.
        /// </summary>
        private Adm20OutMode _selectedOutputMode;

        /// <summary>
        /// Состояние выхода DataOut при срабатывании.
        /// </summary>
        private ActivityState _selectedActivityState;
        
        /// <summary>
        /// Режимы выхода DataOut.
        /// </summary>
        private ObservableCollection<ActivityState> _outSignalStateModes;
        
        /// <summary>
        /// Признак использования SN режима.
        /// </summary>
        private bool _selectedUseSnMode;

        /// <summary>
        /// Предыдущий адрес.
        /// </summary>
        private byte _prevAddress;

        /// <summary>
        /// Адрес.
        /// </summary>
        private byte _address;

        /// <summary>
        /// Признак включенного обнаружения карт.
        /// </summary>
        private bool _isCardDetectionEnabled;

        /// <summary>
        /// Признак включенного обнаружения tag.
        /// </summary>
        private bool _isTagDetectionEnabled;

        /// <summary>
        /// Признак видимого первого блока настроек.
        /// </summary>
        private bool _isReaderEnabled;

        /// <summary>
        /// UId карточки.
        /// </summary>
        private uint _cardUid;

        /// <summary>
        /// Id тега.
        /// </summary>
        private uint _tagId;

        /// <summary>
        /// Серийный номер тега.
        /// </summary>
        private uint _tagSn;

        /// <summary>
        /// Уровень сигнала тега.
        /// </summary>
        private int _tagRssi;

        /// <summary>
        /// Уровень заряда батареи тега.
        /// </summary>
        private double _tagAdcInVolts;

        /// <summary>
        /// Время передачи тегом данных.
        /// </summary>
        private uint _tagPeriodInSec;

        /// <summary>
        /// Информация пакета тега или карты отсутствует (пакет мог еще не прийти).
        /// </summary>
        private Adm20InfoEmptinessMask _adm20InfoEmptinessMask;

        /// <summary>
        /// Признак отсутствия карточки в ADM20.
        /// </summary>
        private bool _isThereNoCardsInAdm20;

        /// <summary>
        /// Признак отсутствия тэга в ADM20.
        /// </summary>
        private bool _isThereNoTagsInAdm20;


        /// <summary>
        /// Строка, хранящая NoCard в случае отсутствия карты в ADM20.
        /// </summary>
        private string _noCardsInAdm20;

        /// <summary>
        /// Строка, хранящая NoTag в случае отсутствия тэга в ADM20.
        /// </summary>
        private string _noTagsInAdm20;

        /// <summary>
        /// Признак того, что ADM20V2 поддерживает прием информации об одной карточки и одном теге.
        /// </summary>
        private bool _isAdm20InfoSupported;
        #endregion

        #region field

        /// <summary>
        /// Информация об устройстве.
        /// </summary>
        private readonly IFeatureMap _featureMap;

        /// <summary>
        /// Интерфейс конфигурации.
        /// </summary>
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Настройки.
        /// </summary>
        private IAdm20V2Settings _adm20V2Settings;

        #endregion

        #region properies

        /// <summary>
        /// Режим работы ридера.
        /// </summary>
        [NotifyConfigurationChanged]
        public Adm20ReaderMode SelectedReaderMode
        {
            get
            {
                return _selectedReaderMode;
            }

            set
            {
                if (value == _selectedReaderMode)
                {
                    return;
                }

                // Assigned before the detection flags are derived. Their setters write
                // SelectedReaderMode back, and that nested call has to start from this new value.
                _selectedReaderMode = value;
                // Card detection counts as on when either card bit is set. If it switches on here,
                // its setter ORs the current SelectedCardDetectionMode in. So a mode holding
                // RfidGarantSending while RfidPeriodicPolling is the selected card mode ends up
                // with both card bits until SelectedCardDetectionMode is set again.
                IsCardDetectionEnabled = _selectedReaderMode.HasFlag(Adm20ReaderMode.RfidPeriodicPolling)
                                         || _selectedReaderMode.HasFlag(Adm20ReaderMode.RfidGarantSending);
                IsTagDetectionEnabled = _selectedReaderMode.HasFlag(Adm20ReaderMode.Adm21RadioTag);
                RaisePropertyChanged("SelectedReaderMode");
            }
        }

        /// <summary>
        /// Элементы коллекции режимов выхода DataOut.
        /// </summary>
        public ObservableCollection<Adm20OutMode> OutModesCollection
        {
            get
            {
                return _outModesCollection;
            }

            set
            {
                if (Equals(value, _outModesCollection))
                {
                    return;
                }

                _outModesCollection = value;
                RaisePropertyChanged("OutModesCollection");
            }
        }

        /// <summary>
        /// Коллекция режимов обнаружения карточек.
        /// </summary>
        public ObservableCollection<Adm20ReaderMode> CardDetectionModes
        {
            get
            {
                return _cardDetectionModes;
            }

            set
            {
                if (Equals(value, _cardDetectionModes))
                {
                    return;
                }

                _cardDetectionModes = value;
                RaisePropertyChanged("CardDetectionModes");
            }
        }

        /// <summary>
        /// Текущий выбранный режим обнаружения карточек.
        /// </summary>
        [NotifyConfigurationChanged]
        public Adm20ReaderMode SelectedCardDetectionMode
        {
            get
            {
                return _selectedCardDetectionMode;
            }

            set
            {
                if (value == _selectedCardDetectionMode)
                {
                    return;
                }

                if (value.HasFlag(Adm20ReaderMode.RfidGarantSending)
                    && value.HasFlag(Adm20ReaderMode.RfidGarantSending))
                {
                    _selectedCardDetectionMode = Adm20ReaderMode.RfidGarantSending;
                }
                else
                {
                    // Any other value loses the radio-tag bit, so the card mode never carries
                    // Adm21RadioTag.
                    _selectedCardDetectionMode = value & ~Adm20ReaderMode.Adm21RadioTag;
                }

                // Only the two card bits are replaced; the radio-tag bit is kept. Example:
                // RfidPeriodicPolling | Adm21RadioTag with RfidGarantSending chosen becomes
                // RfidGarantSending | Adm21RadioTag. SelectedReaderMode derives
                // IsCardDetectionEnabled from these bits, so choosing a card mode also switches
                // card detection on.
                var mode = SelectedReaderMode;
                mode &= ~(Adm20ReaderMode.RfidPeriodicPolling | Adm20ReaderMode.RfidGarantSending);
                mode |= _selectedCardDetectionMode;
                SelectedReaderMode = mode;
                RaisePropertyChanged("SelectedCardDetectionMode");
            }
        }

        /// <summary>
        /// Текущий режим выхода.
        /// </summary>
        [NotifyConfigurationChanged]
        public Adm20OutMode SelectedOutputMode
        {
            get
            {
                return _selectedOutputMode;
            }

            set
            {
                if (value == _selectedOutputMode)
                {
                    return;
                }

                _selectedOutputMode = value;
                RaisePropertyChanged("SelectedOutputMode");
            }
        }

        /// <summary>
        /// Состояние выхода DataOut при срабатывании.
        /// </summary>
        [NotifyConfigurationChanged]
        public ActivityState SelectedActivityState
        {
            get
            {
                return _selectedActivityState;
            }

            set
            {
                if (value == _selectedActivityState)
                {
                    return;
                }

                _selectedActivityState = value;
                RaisePropertyChanged("SelectedActivityState");
            }
        }

        /// <summary>
        /// Режимы выхода DataOut.
        /// </summary>
        public ObservableCollection<ActivityState> OutSignalStateModes
        {
            get
            {
                return _outSignalStateModes;
            }

            set
            {
                if (Equals(value, _outSignalStateModes))
                {
                    return;
                }

                _outSignalStateModes = value;
                RaisePropertyChanged("OutSignalStateModes");
            }
        }

        /// <summary>
        /// Признак использования SN режима.
        /// </summary>
        [NotifyConfigurationChanged]
        public bool SelectedUseSnMode
        {
            get
            {
                return _selectedUseSnMode;
            }

            set
            {
                if (value == _selectedUseSnMode)
                {
                    return;
                }

                // The value is taken only while the reader mode has the radio-tag bit. Otherwise
                // it is dropped without a notification and the previous value stays. Callers must
                // set SelectedReaderMode first.
                if (SelectedReaderMode.HasFlag(Adm20ReaderMode.Adm21RadioTag))
                {
                    _selectedUseSnMode = value;
                    RaisePropertyChanged("SelectedUseSnMode");
                }
            }
        }

        /// <summary>
        /// Адрес.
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
                if (value == _address)
                {
                    return;
                }

                // The old address is saved before IsReaderEnabled is updated. When leaving 255,
                // _prevAddress becomes 255, so the nested IsReaderEnabled setter does not restore
                // an older address over the new one.
                _prevAddress = _address;
                // 255 means the reader is off. Switching the reader off re-enters this setter
                // through IsReaderEnabled with 255. The nested call stops at its IsReaderEnabled
                // step because the flag is already false, then both calls store 255 and Address is
                // notified twice.
                IsReaderEnabled = value != 255;
                _address = value;
                RaisePropertyChanged("Address");
            }
        }

        /// <summary>
        /// Признак включенного обнаружения карт.
        /// </summary>
        [NotifyConfigurationChanged]
        public bool IsCardDetectionEnabled
        {
            get
            {
                return _isCardDetectionEnabled;
            }

            set
            {
                if (value == _isCardDetectionEnabled)
                {
                    return;
                }

                // Assigned before SelectedReaderMode is touched, so that setter's re-derivation of
                // this flag finds the same value and stops. Only the bit of the currently selected
                // card mode is added or removed; SelectedCardDetectionMode itself is kept for the
                // next enable.
                _isCardDetectionEnabled = value;

                if (_isCardDetectionEnabled)
                {
                    SelectedReaderMode |= SelectedCardDetectionMode;
                }
                else
                {
                    SelectedReaderMode &= ~SelectedCardDetectionMode;
                }

                RaisePropertyChanged("IsCardDetectionEnabled");
            }
        }

        /// <summary>
        /// Признак включенного обнаружения tag.
        /// </summary>
        [NotifyConfigurationChanged]
        public bool IsTagDetectionEnabled
        {
            get
            {
                return _isTagDetectionEnabled;
            }

            set
            {
                if (value == _isTagDetectionEnabled)
                {
                    return;
                }

                // Assigned first for the same reason as in IsCardDetectionEnabled. Only
                // Adm21RadioTag is toggled; the card bits are untouched.
                _isTagDetectionEnabled = value;

                if (_isTagDetectionEnabled)
                {
                    SelectedReaderMode |= Adm20ReaderMode.Adm21RadioTag;
                }
                else
                {
                    SelectedReaderMode &= ~Adm20ReaderMode.Adm21RadioTag;
                }

                RaisePropertyChanged("IsTagDetectionEnabled");
            }
        }

        /// <summary>
        /// Признак видимого первого блока настроек.
        /// </summary>
        [NotifyConfigurationChanged]
        public bool IsReaderEnabled
        {
            get
            {
                return _isReaderEnabled;
            }

            set
            {
                if (value != _isReaderEnabled)
                {
                    // Assigned before Address changes, so the Address setter's call back into this
                    // property ends at the equality check. Off sets Address to 255. On restores
                    // the saved address only when one exists (not 255) and Address is still 255.
                    // After the constructor _prevAddress is 0, so the first switch-on yields
                    // address 0.
                    _isReaderEnabled = value;
                    if (!_isReaderEnabled)
                    {
                        Address = 255;
                    }
                    else if (_prevAddress != 255 && Address == 255)
                    {
                        Address = _prevAddress;
                    }

                    RaisePropertyChanged("IsReaderEnabled");
                }
            }
        }

        /// <summary>
        /// Признак того, что ADM20V2 поддерживает прием информации об одной карточки и одном теге.
        /// </summary>
        public bool IsAdm20InfoSupported
        {
            get
            {
                return _isAdm20InfoSupported;
            }

            private set
            {
                if (value == _isAdm20InfoSupported)
                {
                    return;
                }
                _isAdm20InfoSupported = value;
                RaisePropertyChanged("IsAdm20InfoSupported");
            }
        }

        /// <summary>
        /// UId карты.
        /// </summary>
        public uint CardUid
        {
            get
            {
                return _cardUid;
            }

            set
            {
                if (value == _cardUid)
                {
                    return;
                }

                _cardUid = value;
                RaisePropertyChanged("CardUid");
            }
        }

        /// <summary>
        /// Id тега.
        /// </summary>
        public uint TagId
        {
            get
            {
                return _tagId;
            }
            set
            {
                if (value == _tagId)
                {
                    return;
                }

                _tagId = value;
                RaisePropertyChanged("TagId");
            }
        }

        /// <summary>
        /// Серийный номер тега.
        /// </summary>
        public uint TagSn
        {
            get
            {
                return _tagSn;
            }

            set
            {
                if (value == _tagSn)
                {
                    return;
                }
                
                _tagSn = value;
                RaisePropertyChanged("TagSn");
            }
        }

        /// <summary>
        /// Уровень сигнала тега.
        /// </summary>
        public int TagRssi
        {
            get
            {
                return _tagRssi;
            }

            set
            {
                if (value == _tagRssi)
                {
                    return;
                }

                _tagRssi = value;
                RaisePropertyChanged("TagRssi");
            }
        }

        /// <summary>
        /// Напряжение батареи тега, В.
        /// </summary>
        public double TagAdcInVolts
        {
            get
            {
                return _tagAdcInVolts;
            }

            set
            {
                // CompareTo is used instead of ==, so NaN compares equal to NaN and a repeated NaN
                // raises no notification.
                if (value.CompareTo(_tagAdcInVolts) == 0)
                {
                    return;
                }

                _tagAdcInVolts = value;
                RaisePropertyChanged("TagAdcInVolts");
            }
        }

        /// <summary>
        /// Время передачи тегом данных.
        /// </summary>
        public uint TagPeriodInSec
        {
            get
            {
                return _tagPeriodInSec;
            }

            set
            {
                if (value == _tagPeriodInSec)
                {
                    return;
                }

                _tagPeriodInSec = value;
                RaisePropertyChanged("TagPeriodInSec");
            }
        }

        /// <summary>
        /// Информация пакета тега или карты отсутствует (пакет мог еще не прийти).
        /// </summary>
        public Adm20InfoEmptinessMask Adm20InfoEmptinessMask
        {
            get
            {
                return _adm20InfoEmptinessMask;
            }

            set
            {
                if (value == _adm20InfoEmptinessMask)
                {
                    return;
                }

                // The flags and strings follow the mask. A set bit gives the dash string; a
                // cleared bit sets the string back to null.
                _adm20InfoEmptinessMask = value;
                IsThereNoTagsInAdm20 = _adm20InfoEmptinessMask.HasFlag(Adm20InfoEmptinessMask.TagPacketIsEmpty);
                IsThereNoCardsInAdm20 = _adm20InfoEmptinessMask.HasFlag(Adm20InfoEmptinessMask.CardPacketIsEmpty);
                NoTagsInAdm20 = IsThereNoTagsInAdm20 ? NoDataInAdm20ResponseString : null;
                NoCardsInAdm20 = IsThereNoCardsInAdm20 ? NoDataInAdm20ResponseString : null;
                RaisePropertyChanged("Adm20InfoEmptinessMask");
            }
        }

        /// <summary>
        /// Признак отсутствия карточки в ADM20.
        /// </summary>
        public bool IsThereNoCardsInAdm20
        {
            get
            {
                return _isThereNoCardsInAdm20;
            }

            set
            {
                if (value == _isThereNoCardsInAdm20)
                {
                    return;
                }

                _isThereNoCardsInAdm20 = value;
                RaisePropertyChanged("IsThereNoCardsInAdm20");
            }
        }

        /// <summary>
        /// Признак отсутствия тэга в ADM20.
        /// </summary>
        public bool IsThereNoTagsInAdm20
        {
            get
            {
                return _isThereNoTagsInAdm20;
            }

            set
            {
                if (value == _isThereNoTagsInAdm20)
                {
                    return;
                }

                _isThereNoTagsInAdm20 = value;
                RaisePropertyChanged("IsThereNoTagsInAdm20");
            }
        }

        /// <summary>
        /// Строка, хранящая NoCard в случае отсутствия карты в ADM20.
        /// </summary>
        public string NoCardsInAdm20
        {
            get
            {
                return _noCardsInAdm20;
            }

            set
            {
                if (value == _noCardsInAdm20)
                {
                    return;
                }

                _noCardsInAdm20 = value;
                RaisePropertyChanged("NoCardsInAdm20");
            }
        }

        /// <summary>
        /// Строка, хранящая NoTag в случае отсутствия тэга в ADM20.
        /// </summary>
        public string NoTagsInAdm20
        {
            get
            {
                return _noTagsInAdm20;
            }

            set
            {
                if (value == _noTagsInAdm20)
                {
                    return;
                }

                _noTagsInAdm20 = value;
                RaisePropertyChanged("NoTagsInAdm20");
            }
        }
        #endregion

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="Adm20V2SettingsViewModel"/>. 
        /// </summary>
        /// <param name="configurationService">
        /// Сервис конфигураций.
        /// </param>
        /// <param name="featureMap">
        /// Информация об устройстве.
        /// </param>
        public Adm20V2SettingsViewModel(IConfigurationService configurationService, IFeatureMap featureMap) : base(configurationService)
        {
            // Collections are assigned before the selections that refer to them.
            _adm20V2Settings = new Adm20V2Settings();

            OutSignalStateModes = new ObservableCollection<ActivityState>
            {
                ActivityState.Active,
                ActivityState.InActive
            };
            SelectedActivityState = ActivityState.InActive;

            CardDetectionModes = new ObservableCollection<Adm20ReaderMode>
            {
                Adm20ReaderMode.RfidPeriodicPolling,
                Adm20ReaderMode.RfidGarantSending
            };
            // This sets RfidPeriodicPolling in SelectedReaderMode and switches card detection on.
            // IsCardDetectionEnabled = false below clears the bit again, while the card mode is
            // still remembered.
            SelectedCardDetectionMode = Adm20ReaderMode.RfidPeriodicPolling;

            OutModesCollection = new ObservableCollection<Adm20OutMode>
            {
                Adm20OutMode.None,
                Adm20OutMode.FromCards,
                Adm20OutMode.FromTag,
                Adm20OutMode.FromAll
            };
            SelectedOutputMode = Adm20OutMode.FromCards;
            
            _configurationService = configurationService;
            _featureMap = featureMap;
            // 255 keeps the reader off (see Address).
            Address = 255;

            _selectedReaderMode = Adm20ReaderMode.RfidPeriodicPolling;
            // Clears the card bit from SelectedReaderMode. After the constructor the reader mode
            // has no card or tag bit, and both detection flags are false.
            IsCardDetectionEnabled = false;
            IsTagDetectionEnabled = false;
            SelectedOutputMode = Adm20OutMode.FromCards;
            CardUid = 0;
            TagId = 0;
            TagSn = 0;
            TagRssi = 0;
            TagAdcInVolts = 0;
            TagPeriodInSec = 0;
            // Both parts start empty, so both dash strings are set until the first
            // Adm20InfoUpdated message arrives.
            Adm20InfoEmptinessMask = Adm20InfoEmptinessMask.TagPacketIsEmpty |
                                     Adm20InfoEmptinessMask.CardPacketIsEmpty;

            IsAdm20InfoSupported = featureMap.HasFeature(FeatureType.Adm20Info);

            // The configuration messages are registered with receiveDerivedMessagesToo, so any
            // IConfiguration implementation is delivered. The info message is delivered only for
            // the exact type Adm20InfoV2Answer.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
            Messenger.Default.Register<Adm20InfoV2Answer>(this, "Adm20InfoUpdated", OnAdm20InfoUpdated);
        }

        /// <summary>
        /// Пересчитывает полученное "сырое" значение в RSSI (единицы измерения - db).
        /// </summary>
        /// <param name="rawRssi">
        /// Значение мощности сигнала.
        /// </param>
        /// <returns>
        /// RSSI.
        /// </returns>
        private int ConverteAdm20TagRssi(uint rawRssi)
        {
            // The raw value is read as a signed byte (128..255 become -128..-1). It is halved with
            // integer division, which truncates toward zero, and 74 is subtracted. Examples: 200
            // gives (200 − 256) / 2 − 74 = −102; 100 gives 50 − 74 = −24; 129 gives −127 / 2 − 74
            // = −63 − 74 = −137. Expects input in the byte range.
            int rssi = 0;
            if (rawRssi >= 128)
            {
                rssi = (Convert.ToInt32(rawRssi) - 256) / 2 - 74;
            }
            else
            {
                rssi = Convert.ToInt32(rawRssi) / 2 - 74;
            }
            return rssi;
        }

        /// <summary>
        /// Пересчитывает полученное "сырое" значение в В.
        /// </summary>
        /// <param name="rawVoltage">
        /// Значение напряжения.
        /// </param>
        /// <returns>
        /// Напряжение в В.
        /// </returns>
        private double ConverteAdm20VoltageToVolts(uint rawVoltage)
        {
            // 0.017 V per raw unit. Example: 200 gives 3.4 V and 0 gives 0 V.
            return rawVoltage * 0.017d;
        }

        /// <summary>
        /// Событие, вызываемое при получении данных о теге или карте от ADM-20 v2.
        /// </summary>
        /// <param name="adm20InfoV2Answer">
        /// Пакет ответа от ADMv2.
        /// </param>
        private void OnAdm20InfoUpdated(Adm20InfoV2Answer adm20InfoV2Answer)
        {
            // Every value is overwritten from the packet even when the mask marks that part empty.
            // The mask is assigned last.
            CardUid = adm20InfoV2Answer.CardUId;
            TagId = adm20InfoV2Answer.TagId;
            TagSn = adm20InfoV2Answer.TagSn;
            TagRssi = ConverteAdm20TagRssi(adm20InfoV2Answer.TagRssi);
            TagAdcInVolts = ConverteAdm20VoltageToVolts(adm20InfoV2Answer.TagAdc);
            // TagPeriod counts 5-second steps. Example: 12 gives 60 s.
            TagPeriodInSec = adm20InfoV2Answer.TagPeriod * 5;
            Adm20InfoEmptinessMask = adm20InfoV2Answer.EmptinessMask;
        }

        /// <summary>
        /// Получить данные о настройках ADM-20 v2.
        /// </summary>
        /// <param name="configuration">
        /// Конфигурация Адм.
        /// </param>
        /// <returns>
        /// Данные о настройках ADM-20 v2.
        /// </returns>
        private IAdm20V2Settings GetAdm20V2Reader(IConfiguration configuration)
        {
            // Null when the configuration or any section on the path is missing. Callers then
            // change nothing.
            return configuration?.SensorSettings?.Rs485_Settings?.Adm20V2Configuration?.Adm20V2Reader;
        }

        /// <summary>
        /// Событие, вызываемое перед загрузкой конфигурации.
        /// </summary>
        /// <param name="configuration">
        /// Конфигурация.
        /// </param>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            // Read before the null check, so the flag follows the feature map on every load, even
            // without an ADM20 v2 section.
            IsAdm20InfoSupported = _featureMap.HasFeature(FeatureType.Adm20Info);
            var adm20V2Reader = GetAdm20V2Reader(configuration);
            if (adm20V2Reader == null)
            {
                return;
            }

            // Address goes first because it sets IsReaderEnabled. SelectedReaderMode must come
            // before SelectedUseSnMode, whose setter ignores the value unless the radio-tag bit is
            // set.
            Address = adm20V2Reader.Address;
            SelectedReaderMode = adm20V2Reader.ReaderMode;
            // Setting SelectedReaderMode can OR the previous card mode back in through
            // IsCardDetectionEnabled. So the card bits are handed to SelectedCardDetectionMode,
            // which rewrites both card bits in SelectedReaderMode from the chosen mode. With no
            // card bit (0), the previous card mode is kept.
            var cardDetectionMode = SelectedReaderMode & ~Adm20ReaderMode.Adm21RadioTag;
            if (cardDetectionMode != 0)
            {
                SelectedCardDetectionMode = cardDetectionMode;
            }

            SelectedOutputMode = adm20V2Reader.OutputMode;
            SelectedActivityState = adm20V2Reader.OutputSignalState;
            // Ignored when the loaded reader mode has no radio-tag bit. The old value then stays
            // and is written back on save.
            SelectedUseSnMode = adm20V2Reader.UseSnMode;
        }

        /// <summary>
        /// Событие, вызываемое перед сохранением конфигурации.
        /// </summary>
        /// <param name="configuration">
        /// Конфигурация.
        /// </param>
        private void OnConfigurationSaving(IConfiguration configuration)
        {
            var adm20V2Reader = GetAdm20V2Reader(configuration);
            if (adm20V2Reader == null)
            {
                return;
            }

            // Nothing is written when the section is missing. SelectedUseSnMode is saved as held,
            // even when the reader mode has no radio-tag bit.
            adm20V2Reader.Address = Address;
            adm20V2Reader.OutputMode = SelectedOutputMode;
            adm20V2Reader.ReaderMode = SelectedReaderMode;
            adm20V2Reader.UseSnMode = SelectedUseSnMode;
            adm20V2Reader.OutputSignalState = SelectedActivityState;
        }
    }
}
