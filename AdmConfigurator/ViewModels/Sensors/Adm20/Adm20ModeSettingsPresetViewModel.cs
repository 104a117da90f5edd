/*
 * Wraps an IAdm20ModeSettingsPreset as a bindable view model that implements the same interface,
 * so it can be used wherever a preset is expected. The constructor copies both descriptions, which
 * raise PropertyChanged when set later, and keeps the preset's ModeSettings object, which cannot
 * be reassigned from outside.
 */
using AdmConfigurator.Models.Adm20Presets;
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;

namespace AdmConfigurator.ViewModels.Sensors.Adm20
{
    class Adm20ModeSettingsPresetViewModel : ViewModelBase, IAdm20ModeSettingsPreset
    {
        #region Private fields

        private string _shortDescription;
        private string _detailedDescription;

        #endregion

        #region Properties
        public string ShortDescription
        {
            get { return _shortDescription; }
            set
            {
                if (value == _shortDescription)
                    return;

                _shortDescription = value;
                RaisePropertyChanged("ShortDescription");
            }
        }

        public string DetailedDescription
        {
            get { return _detailedDescription; }
            set
            {
                if (value == _detailedDescription)
                    return;

                _detailedDescription = value;
                RaisePropertyChanged("DetailedDescription");
            }
        }

        public IAdm20ModeSettings ModeSettings { get; private set; }

        #endregion

        #region Constructors

        public Adm20ModeSettingsPresetViewModel(IAdm20ModeSettingsPreset preset)
        {
            ShortDescription = preset.ShortDescription;
            DetailedDescription = preset.DetailedDescription;
            // Reader view models compare against and load from this same object, so it is shared
            // with the preset rather than copied.
            ModeSettings = preset.ModeSettings;
        }

        #endregion
    }
}
