using System;

namespace AdmConfigurator.Models.Update.Configurator
{
    /// <summary>
    /// Аргументы эвента о доступности обновления конфигуратора
    /// </summary>
    internal class ConfiguratorUpdateAvailableArgs : EventArgs
    {
        /// <summary>
        /// Версия доступной обновления
        /// </summary>
        public Version ActualConfiguratorVersion { get; private set; }


        /// <summary>
        /// Stored as given: a null version is not rejected and reaches subscribers unchanged.
        /// </summary>
        public ConfiguratorUpdateAvailableArgs(Version actualConfiguratorVersion)
        {
            ActualConfiguratorVersion = actualConfiguratorVersion;
        }
    }
}
