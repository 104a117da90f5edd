/*
 * Protobuf-net contract for fuel sensor addresses as a byte list, plus a flag stored as its own
 * field; a list with no items writes no bytes, so on reading an empty list and a missing one look
 * the same.
 */
using System.Collections.Generic;

using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings.LLS_Omnicom {
  [ProtoContract]
  [ProtoInclude(115, typeof(LLS_Omnicom_Rs485_Settings))]
  internal interface ILLS_Omnicom_Rs485_Settings {
    [ProtoMember(1, IsRequired = true, OverwriteList = true)]
    List<byte> FuelSensorsAdresses { get; set; }

    [ProtoMember(2, IsRequired = true)]
    bool IsFuelSensorsAdressesEmpty { get; set; }
  }
}
