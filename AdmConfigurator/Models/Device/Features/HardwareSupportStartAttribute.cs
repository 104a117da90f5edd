using System;
using System.Collections.Generic;
using System.Globalization;

namespace AdmConfigurator.Models.Device.Features
{
    /// <summary>
    /// Аттрибут, маркирующий возможность устройства началом поддержки конкретных типов устройств с их минимальными версиями прошивок
    /// Существует также соответсвующий маркер HardwareSupportEndAttribute, для указания минимальных версий, НЕ поддерживающих возможность
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class HardwareSupportStartAttribute : Attribute
    {
        /// <summary>
        /// Конструктор, получающий список требований к устройству.
        /// Каждое требование зашифровано в HardwareRequirement в виде ТипУстройства_ВерсияHex.
        /// </summary>
        /// <param name="requirements">Список требований к минимальным поддерживаемым типоразмером устройств</param>
        public HardwareSupportStartAttribute(params HardwareRequirement[] requirements)
        {
            // Requirements are parsed when the attribute object is created (for example by
            // reflection), so a malformed requirement throws there and not at compile time.
            Devices = ParseRequirements(requirements);
        }

        /// <summary>
        /// Парсинг списка требований по минимальным типоразмерам устройств
        /// </summary>
        /// <param name="requirements">Список требований к типоразмерам</param>
        /// <returns>Словарь "тип устройства => минимальная версия прошивки"</returns>
        private Dictionary<DeviceType, uint> ParseRequirements(HardwareRequirement[] requirements)
        {
            var result = new Dictionary<DeviceType, uint>();

            // An empty requirement list gives an empty dictionary.
            foreach (var requirement in requirements)
            {
                // Парсинг требования
                var requirementParts = requirement.ToString().Split('_');
                // Each requirement name must hold exactly one underscore: the device type name
                // before it and a hex version after it. For example, "Type_0x1A" gives a minimal
                // version of 26.
                if (requirementParts.Length != 2)
                {
                    throw new IndexOutOfRangeException("Не удалось распарсить требования к устройству");
                }

                // Enum.Parse is case-sensitive and throws if the first part is not a DeviceType
                // member name.
                DeviceType deviceType = (DeviceType)Enum.Parse(typeof(DeviceType), requirementParts[0]);
                // The "0x" prefix is removed because AllowHexSpecifier accepts only bare hex
                // digits.
                uint firmwareVersionMinimalBound = UInt32.Parse(requirementParts[1].Replace("0x", String.Empty), NumberStyles.AllowHexSpecifier);
                
                // Add throws on a duplicate device type in the same attribute.
                result.Add(deviceType, firmwareVersionMinimalBound);
            }

            return result;
        }

        /// <summary>
        /// Типоразмеры устройства, на которых поддерживается данная возможность
        /// </summary>
        public Dictionary<DeviceType, uint> Devices { get; }
    }
}
