using System.ComponentModel;
using AdmConfigurator.Models.Language;
using AdmConfigurator.ViewModels.Device;
using Peldevio.UI.Converters;
using Xunit;

namespace AdmConfigurator.Tests.UI
{
    public class EnumDescriptionTests
    {
        [Fact]
        public void ResourceKeyDescriptionGivesTheLocalizedString()
        {
            // as BleAdmSensorViewModel names its sensor
            var converter = new EnumDescriptionTypeConverter(typeof(BleAdmSensorType));
            // The enum's description is a resource key; the converter returns the string looked up
            // with it, not the key.
            Assert.Equal("ADM31", converter.ConvertTo(BleAdmSensorType.Adm31BlackBox, typeof(string)));
        }

        [Fact]
        public void PlainDescriptionIsShownAsItIs()
        {
            // the converter the enum names in its [TypeConverter], as WPF finds it
            Assert.Equal("Español", TypeDescriptor.GetConverter(typeof(SupportedLanguage)).ConvertToString(SupportedLanguage.Spanish));
        }
    }
}
