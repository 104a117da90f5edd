/*
 * Provides the phone-list settings view for alarm numbers, with a limit of four numbers and
 * localized texts for the base class's abstract members. The base class reads the list through
 * LoadConfigNumbers and writes it back through SaveConfigNumbers, and both go through the
 * EventSettings section of a configuration. The input watermark is not set at construction. It is
 * chosen from the device feature map only after a "DeviceIsPreparedForWork" message arrives.
 */
using System.Collections.Generic;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.ViewModels.Phones;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;

namespace AdmConfigurator.ViewModels.Events
{
    /// <summary>
    /// Виртуальная машина для окна настроек цифровых входов, связанных с отправкой сообщений на указанные телефонные
    /// номера.
    /// </summary>
    internal class EventAlarmPhoneSettingsViewModel : PhoneSettingsViewModelBase
    {
        /// <summary>
        /// Fixed at four numbers for this window, whatever the device reports.
        /// </summary>
        public override int PhoneMaxCount
        {
            get { return 4; }
        }

        public override string GroupHeaderTitle
        {
            get { return Peldevio.Localization.Properties.Resources.Settings_Event_AlarmNumber_GroupTitle; }
        }

        public override string GroupHintText
        {
            get { return Peldevio.Localization.Properties.Resources.Settings_Event_AlarmNumberGroup_Hint; }
        }

        public override string ListHeaderText
        {
            get { return Peldevio.Localization.Properties.Resources.Settings_Event_AlarmNumberList_Label; }
        }

        public override string EmtpyPhoneListMessage
        {
            get { return Peldevio.Localization.Properties.Resources.Settings_Event_EmptyAlarmList_Message; }
        }

        public override string AddPhoneHint
        {
            get { return Peldevio.Localization.Properties.Resources.Settings_Event_AddButton_Enabled_ToolTip; }
        }

        public override string RemovePhoneHint
        {
            get { return Peldevio.Localization.Properties.Resources.Settings_Event_DeleteAlarmNumber_ButtonToolTip; }
        }

        public override string ClearAllPhonesHint
        {
            get { return Peldevio.Localization.Properties.Resources.Settings_Event_ClearAlarmNumberList_ButtonToolTip; }
        }

        public EventAlarmPhoneSettingsViewModel(IConfigurationService configurationService, IFeatureMap featureMap)
            : base(configurationService, featureMap)
        {
            // The token limits the handler to messages sent with the same string. Until such a
            // message arrives, PhoneNumberWatermark keeps its previous value, so the prompt
            // depends on the device becoming prepared after this view model exists.
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", o => OnDeviceIsPreparedForWork());
        }

        protected override List<string> LoadConfigNumbers(IConfiguration configuration)
        {
            // Yields null instead of throwing when the configuration has no event section.
            // Otherwise it returns the stored list itself.
            return configuration.EventSettings == null ? null : configuration.EventSettings.AlarmTelephoneNumbers;
        }

        protected override void SaveConfigNumbers(IConfiguration configuration, List<string> numberList)
        {
            // Without an event section the edited list is dropped silently, and no section is
            // created to hold it.
            if (configuration.EventSettings != null)
            {
                configuration.EventSettings.AlarmTelephoneNumbers = numberList;
            }
        }

        private void OnDeviceIsPreparedForWork()
        {
            // The checks are ordered. A device reporting both EventListCommandV2 and
            // ShortEventNumbers gets the "short plus" prompt, a device with ShortEventNumbers
            // alone gets the short prompt, and any other device gets the full prompt.
            if (FeatureMap.HasFeature(FeatureType.EventListCommandV2))
            {
                PhoneNumberWatermark = Peldevio.Localization.Properties.Resources.Settings_Event_AlarmNumber_Prompt_Short_Plus;
            }
            else if (FeatureMap.HasFeature(FeatureType.ShortEventNumbers))
            {
                PhoneNumberWatermark = Peldevio.Localization.Properties.Resources.Settings_Event_AlarmNumber_Prompt_Short;
            }
            else
            {
                PhoneNumberWatermark = Peldevio.Localization.Properties.Resources.Settings_Event_AlarmNumber_Prompt;
            }
        }
    }
}
