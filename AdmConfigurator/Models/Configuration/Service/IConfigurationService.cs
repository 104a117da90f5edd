/*
 * Declares ConfigurationDiff, which names the ways a configuration file and the device
 * configuration can differ, and the configuration service contract. The service holds three
 * configuration snapshots, reads, writes and verifies the device configuration while reporting
 * through an IProgressReporter, loads Admcfg and text files, and saves to a path. View models are
 * attached and detached through the INotifyPropertyChanged subscribe pair, and user edits surface
 * as ConfigurationChangedByUser.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

using AdmConfigurator.MVVM.Dialogs;

namespace AdmConfigurator.Models.Configuration.Service {
  /// <summary>
  /// Типы различий файла конфигурации и конфигурации устройства, влияющих на качество и возможность обработки telematics логов.
  /// </summary>
  [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
  internal enum ConfigurationDiff {
    None,
    ProtocolDiff,
    DmodeDiff,
    /// <summary>
    /// Values are implicit 0 to 3, so this member is 3, the bitwise OR of ProtocolDiff (1) and
    /// DmodeDiff (2), though the enum has no Flags attribute.
    /// </summary>
    ProtocolAndDmodeDiff,
  }

  internal interface IConfigurationService {
    IConfiguration CurrentConfiguration { get; }

    IConfiguration DeviceConfiguration { get; }

    IConfiguration DeviceConfigurationFromFile { get; }

    void ClearConfiguration();

    Task ReadConfigurationAsync(IProgressReporter progressReporter);

    Task<bool> WriteConfigurationAsync(IProgressReporter progressReporter);

    Task<string[]> VerifyWrittenConfiguration(IProgressReporter progressReporter);

    void LoadLastWrittenConfiguration();

    Task LoadAdmcfgConfigurationFileAsync(string path);

    Task LoadTxtConfigurationFileAsync(string path);

    Task SaveConfigurationAsync(string path);

    void SaveUIConfigurationToCurrent();

    string ConfigurationFileExtension { get; }

    bool ValidateConfigurationFileName(string fileName, out AdmConfigurationExtensions extension);

    event EventHandler ConfigurationChangedByUser;

    void NotifyConfigurationParameterChanged();

    void SubscribePropertyChangedEvent(INotifyPropertyChanged viewModel);

    void UnsubscribePropertyChangedEvent(INotifyPropertyChanged viewModel);

    void SetLoadingFinishedFlag();
  }
}
