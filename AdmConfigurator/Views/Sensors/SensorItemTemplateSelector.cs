/*
 * Chooses a WPF data template for each port item based on its port type. The four template
 * properties are set by the owner before selection runs, and a template left unset is returned as
 * null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AdmConfigurator.ViewModels.Sensors;

namespace AdmConfigurator.Views.Sensors
{
    internal class SensorItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Rs232_Template { get; set; }
        public DataTemplate Rs485_Template { get; set; }
        public DataTemplate CanBus_Template { get; set; }
        public DataTemplate Input_Template { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var viewModel = item as IPortViewModel;
            // Any item that does not implement IPortViewModel, including null, throws here instead
            // of getting a fallback template.
            if (viewModel == null) throw new NullReferenceException("Не удалось выполнить преобразование ViewModel порта");
            switch (viewModel.PortType)
            {
                case ViewModels.Sensors.PortType.Rs232:
                    return Rs232_Template;
                case ViewModels.Sensors.PortType.Rs485:
                    return Rs485_Template;
                case ViewModels.Sensors.PortType.CanBus:
                    return CanBus_Template;
                case ViewModels.Sensors.PortType.Input:
                    return Input_Template;
                default:
                    // Any PortType value that has no case above throws here, for example a value
                    // cast from an undefined number.
                    throw new NotSupportedException(
                        string.Format("Неизвестный тип датчика: {0}", viewModel.PortType));
            }
        }
    }
}
