using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Peldevio.Localization.Properties;

namespace Peldevio.UI.Converters
{
    /// <summary>
    /// Конвертер перечисления в текст его атрибута <see cref="DescriptionAttribute"/>:
    /// локализованную строку, если описание является ключом ресурса, иначе само описание.
    /// </summary>
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        /// <param name="type">Тип перечисления.</param>
        public EnumDescriptionTypeConverter(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// Преобразует значение перечисления в текст его описания.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                // An undefined value or a combination of flags has no field of that name. Then
                // there is no description, and the base converter's text is returned.
                FieldInfo field = value.GetType().GetField(value.ToString());
                var description = field == null ? null : field.GetCustomAttribute<DescriptionAttribute>(false);
                if (description != null)
                    return Resources.ResourceManager.GetString(description.Description, Resources.Culture) ?? description.Description;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
