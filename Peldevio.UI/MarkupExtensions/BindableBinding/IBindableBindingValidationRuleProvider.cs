/*
 * Declares a settable callback property that takes a WPF ValidationRule.
 */
using System.Windows.Controls;

namespace Peldevio.UI.MarkupExtensions.BindableBinding
{
    public interface IBindableBindingValidationRuleProvider
    {
        System.Action<ValidationRule> ProvideValidationRule { get; set; }
    }
}
