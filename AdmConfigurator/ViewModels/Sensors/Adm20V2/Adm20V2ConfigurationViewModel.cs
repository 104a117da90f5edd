namespace AdmConfigurator.ViewModels.Sensors.Adm20V2
{
    /// <summary>
    /// Класс настроек для считывателей адм20 второй версии
    /// </summary>
    class Adm20V2ConfigurationViewModel
    {

    }
}
