using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.ViewModels.Phones;
using AdmConfigurator.Models.Configuration.AuthorizationSettings;
using AdmConfigurator.Models.Configuration.Service;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Device
{
    /// <summary>
    /// ViewModel настроек телефонов доступа устройства
    /// </summary>
    internal class DeviceAuthorizedPhoneSettingsViewModel : PhoneSettingsViewModelBase
    {
        /// <summary>
        /// Максимальное количество запоминаемых телефонов доступа устройства
        /// </summary>
        private int _phoneNumberMaxCount;

        public DeviceAuthorizedPhoneSettingsViewModel(IConfigurationService configurationService, IFeatureMap featureMap) 
            : base(configurationService, featureMap)
        {
            PhoneNumberWatermark = Resources.Settings_Device_AuthPhones_PhoneNumber_Prompt;
            
            // Subscribes only to messages sent with this token. The message payload is not used.
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", o => { OnDeviceIdentificationUpdated(); });
        }
        
        /// <summary>
        /// Максимально доступное количество номеров
        /// </summary>
        public override int PhoneMaxCount
        {
            get { return _phoneNumberMaxCount; }
        }

        /// <summary>
        /// Заголовок группы настроек телефона
        /// </summary>
        public override string GroupHeaderTitle
        {
            get { return Resources.Settings_Device_AuthPhones_GroupTitle; }
        }

        /// <summary>
        /// Подсказка для группы
        /// </summary>
        public override string GroupHintText
        {
            get { return Resources.Settings_Device_AuthPhones_Group_Hint; }
        }

        /// <summary>
        /// Текст заголовка списка телефонов
        /// </summary>
        public override string ListHeaderText
        {
            get { return Resources.Settings_Device_AuthPhones_ListHeader_Text; }
        }

        /// <summary>
        /// Сообщение, отображаемое в случае пустого списка телефонов
        /// </summary>
        public override string EmtpyPhoneListMessage
        {
            get { return Resources.Settings_Device_AuthPhones_EmptyList_Message; }
        }

        /// <summary>
        /// Подсказка для кнопки добавления телефона в список
        /// </summary>
        public override string AddPhoneHint
        {
            get { return Resources.Settings_Device_AuthPhones_AddPhoneButton_Tooltip; }
        }

        /// <summary>
        /// Подсказка для кнопки удаления телефона из списка
        /// </summary>
        public override string RemovePhoneHint
        {
            get { return Resources.Settings_Device_AuthPhones_RemovePhoneButton_Tooltip; }
        }

        /// <summary>
        /// Подсказка для кнопки очистки списка телефонов
        /// </summary>
        public override string ClearAllPhonesHint
        {
            get { return Resources.Settings_Device_AuthPhones_ClearPhoneListButton_Tooltip; }
        }

        /// <summary>
        /// Выполняет необходимые действия по завершению обновления идентификационных данных устройства
        /// </summary>
        private void OnDeviceIdentificationUpdated()
        {
            // PhoneMaxCount stays 0 (the field default) until this message arrives. After that it
            // follows FeatureMap.AuthorizedPhonesCount.
            _phoneNumberMaxCount = FeatureMap.AuthorizedPhonesCount;
            RaisePropertyChanged("PhoneMaxCount");
        }

        /// <summary>
        /// Загружает список телефонных номеров из настроек
        /// </summary>
        /// <param name="configuration">Настройки конфигурации</param>
        protected override List<string> LoadConfigNumbers(IConfiguration configuration)
        {
            List<IAuthorizationPhoneNumberSettings> configAuthPhoneSettingsList = configuration.AuthorizationSettings?.AuthorizedPhoneNumbers;
            // Lists shorter than AuthorizedPhonesCount are still accepted. Only a missing list or
            // one with more slots than the device supports is rejected.
            if (configAuthPhoneSettingsList == null || configAuthPhoneSettingsList.Count > FeatureMap.AuthorizedPhonesCount)
            {
                // Перезапишем недопустимые данные последующим сохранением
                return null;
            }

            List<string> numberList = new List<string>();

            int lastNonEmptyPhoneIndex = FindLastNonEmptyPhoneIndex(configAuthPhoneSettingsList);

            // Trailing blank entries are dropped, but blank entries in the middle are kept as
            // empty strings so slot positions are preserved. Example: ["1", "", "2", " ", ""]
            // loads as ["1", "", "2"]. If every entry is blank, the index is -1 and the list is
            // empty.
            for (int phoneIndex = 0; phoneIndex <= lastNonEmptyPhoneIndex; phoneIndex++)
            {
                IAuthorizationPhoneNumberSettings authPhoneSettings = configAuthPhoneSettingsList[phoneIndex];
                // Whitespace-only numbers are normalized to an empty string.
                string phoneNumber = string.IsNullOrWhiteSpace(authPhoneSettings.PhoneNumber) ? string.Empty : authPhoneSettings.PhoneNumber;
                numberList.Add(phoneNumber);
            }

            return numberList;
        }

        /// <summary>
        /// Сохраняет список телефонных номеров в настройках
        /// </summary>
        /// <param name="configuration">Настройки конфигурации</param>
        /// <param name="numberList">Список телефонных номеров</param>
        protected override void SaveConfigNumbers(IConfiguration configuration, List<string> numberList)
        {
            List<IAuthorizationPhoneNumberSettings> configAuthPhoneSettingsList = configuration.AuthorizationSettings?.AuthorizedPhoneNumbers;
            // The rule is the reverse of loading. Saving writes nothing unless the list has at
            // least AuthorizedPhonesCount slots, so a short list is left untouched.
            if (configAuthPhoneSettingsList == null || configAuthPhoneSettingsList.Count < FeatureMap.AuthorizedPhonesCount)
            {
                return;
            }

            // Every existing slot is overwritten. Slots with no matching number are cleared, and
            // numbers beyond the slot count are dropped. Example: 5 slots and ["a", "b"] give "a",
            // "b", "", "", "".
            for (int i = 0; i < configAuthPhoneSettingsList.Count; i++)
            {
                string num = i < numberList.Count ? numberList[i] : string.Empty;
                configAuthPhoneSettingsList[i].PhoneNumber = num;
            }
        }

        /// <summary>
        /// Выполняет поиск индекса последнего непустого элемента списка телефонов доступа
        /// </summary>
        /// <param name="configAuthPhoneSettingsList">Список телефонов доступа устройства</param>
        private static int FindLastNonEmptyPhoneIndex(List<IAuthorizationPhoneNumberSettings> configAuthPhoneSettingsList)
        {
            // Scans from the end and returns -1 when the list is empty or every number is blank or
            // whitespace.
            int setupPhoneIndex = configAuthPhoneSettingsList.Count - 1;

            bool isLoaded = false;

            while ((setupPhoneIndex >= 0) && (!isLoaded))
            {
                var authPhoneSettings = configAuthPhoneSettingsList[setupPhoneIndex];

                isLoaded = !string.IsNullOrWhiteSpace(authPhoneSettings.PhoneNumber); 
                if (!isLoaded)
                {
                    setupPhoneIndex--;
                }
            }

            return setupPhoneIndex;
        }
    }
}
