/*
 * Checks that TextCommandSerializer ends each text command with the suffix of its current protocol
 * type: CR LF by default, and a single zero byte once switched to ADMConfigurator.
 */
using System.Text;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using Xunit;

namespace AdmConfigurator.Tests.Device
{
    public class FramingTests
    {
        [Fact]
        public void TextCommandEndsWithTheSuffixOfItsProtocol()
        {
            var serializer = new TextCommandSerializer();
            Assert.Equal("WHO\r\n", Encoding.ASCII.GetString(serializer.Serialize("WHO")));

            serializer.SetCommandProtocolType(CommandProtocolType.ADMConfigurator);
            Assert.Equal("WHO\0", Encoding.ASCII.GetString(serializer.Serialize("WHO")));
        }
    }
}
