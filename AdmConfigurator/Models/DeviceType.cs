/*
 * Device models as bit flags, one bit each from Adm100 (1) to AdmP50 (2048); a mask such as Adm100
 * | Adm50 equals 17.
 */
using System;

namespace AdmConfigurator.Models
{
    [Flags]
    internal enum DeviceType
    {
        None = 0,
        Adm100 = 1 << 0,
        Adm300 = 1 << 1,
        Adm600 = 1 << 2,
        Adm700 = 1 << 3,
        Adm50 = 1 << 4,
        Adm007 = 1 << 5,
        Adm007BLE = 1 << 6,
        Adm333 = 1 << 7,
        Adm333BLE = 1 << 8,
        Adm333V2 = 1 << 9,
        Adm500 = 1 << 10,
        AdmP50 = 1 << 11,
        /// <summary>
        /// 0xFFFF sets bits 0–15, which covers all twelve model bits plus four unassigned ones.
        /// </summary>
        All = 0xFFFF
    }
}
