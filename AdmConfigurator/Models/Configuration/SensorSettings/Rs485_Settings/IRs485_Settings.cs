/*
 * Protobuf-net contract gathering the LLS_Omnicom, Adm20, Adm20V2 and Modbus settings as nested
 * messages under field numbers 1 to 4. Each member is typed by its interface, so reading needs the
 * ProtoInclude on that interface, such as tag 139 for ModbusSettings, to rebuild the concrete
 * object.
 */
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20V2;
using AdmConfigurator.Models.Configuration.SensorSettings.Modbus;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings.LLS_Omnicom;

using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings {
  [ProtoContract]
  [ProtoInclude(113, typeof(Rs485_Settings))]
  internal interface IRs485_Settings {
    [ProtoMember(1, IsRequired = true)]
    ILLS_Omnicom_Rs485_Settings LLS_Omnicom_Settings { get; set; }

    [ProtoMember(2, IsRequired = true)]
    IAdm20Configuration Adm20Configuration { get; set; }

    [ProtoMember(3, IsRequired = true)]
    IAdm20V2Configuration Adm20V2Configuration { get; set; }

    [ProtoMember(4, IsRequired = true)]
    IModbusSettings ModbusSettings { get; set; }
  }
}
