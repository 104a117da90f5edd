using System;

namespace AdmConfigurator.Models.Configuration.Service
{
    /// <summary>
    /// Указывает что сеттер свойства метода должен нотифицировать об изменении конфигурации
    /// </summary>
    internal class NotifyConfigurationChangedAttribute : Attribute { }
}
