using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Controls.DeviceVisibility
{
	/// <summary>
	/// Интерфейс сервиса, обновляющего видимость элементов управления.
	/// </summary>
	internal interface IConditionalVisibilityService
	{
		/// <summary>
		/// Обновить состояние условной видимости.
		/// </summary>
		/// <param name="featureMap">Карта функций устройства.</param>
		/// <param name="conditionValue">Условие, при котором элемент управления становится видимым.</param>
		/// <param name="conditionType">Тип условия.</param>
		void UpdateVisibilityStrategy(IFeatureMap featureMap, bool conditionValue, VisibilityConditionType conditionType);

		/// <summary>
		/// Обновить состояние условной видимости.
		/// </summary>
		/// <param name="conditionValue">Условие, при котором элемент управления становится видимым.</param>
		/// <param name="conditionType">Тип условия.</param>
		void UpdateVisibilityStrategy(bool conditionValue, VisibilityConditionType conditionType);
	}
}
