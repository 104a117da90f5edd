/*
 * Bit flags marking that the tag packet, the card packet, or both are empty.
 */
using System;
using System.Windows.Controls;

namespace AdmConfigurator.Models.Device.Commands.ADM20V2
{
    [Flags]
    internal enum Adm20InfoEmptinessMask
    {
        None = 0x00,
        
        TagPacketIsEmpty = 0x01,
        CardPacketIsEmpty = 0x02
    }
}
