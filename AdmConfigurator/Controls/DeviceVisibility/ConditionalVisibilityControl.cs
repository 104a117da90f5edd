using System;
using System.Windows;
using System.Windows.Data;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Controls.DeviceVisibility
{
	/// <summary>
	/// Управляет условной видимостью элемента управления с признаком FeatureType.
	/// </summary>
	internal class ConditionalVisibilityControl
	{
		/// <summary>
		/// Элемент управления.
		/// </summary>
		public UIElement Control { get; private set; }

		/// <summary>
		/// Признак видимости.
		/// </summary>
		public FeatureType FeatureType { get; set; }

		/// <summary>
		/// Видимость в случае, если устройство не авторизовано.
		/// </summary>
		public Visibility VisibilityWithoutAuthentication { get; set; }

		/// <summary>
		/// Видимость в случае, если включен режим отладки.
		/// </summary>
		public Visibility VisibilityInDebugMode { get; set; }

		/// <summary>
		/// Привязка видимости из XAML.
		/// </summary>
		public Binding VisibilityBinding { get; set; }

		/// <summary>
		/// Создает элемент, управляющий условной видимостью элемента управления.
		/// </summary>
		/// <param name="control">Элемент управления.</param>
		/// <param name="featureType">Тип функции устройства.</param>
		public ConditionalVisibilityControl(UIElement control, FeatureType featureType)
		{
			// Both condition visibilities start as Visible, so neither authorization nor debug
			// mode hides the control until configured otherwise.
			Control = control;
			VisibilityWithoutAuthentication = Visibility.Visible;
			VisibilityInDebugMode = Visibility.Visible;
			FeatureType = featureType;
			VisibilityBinding = null;
		}

		/// <summary>
		/// Создает элемент, управляющий условной видимостью элемента управления.
		/// </summary>
		/// <param name="control">Элемент управления.</param>
		/// <param name="visibilityValue">Видимость</param>
		/// <param name="conditionType">Тип условия видимости.</param>
		public ConditionalVisibilityControl(UIElement control, Visibility visibilityValue, VisibilityConditionType conditionType)
		{
			// Only the visibility matching conditionType is assigned below. The other keeps
			// default(Visibility), which is Visible, so that condition never hides the control.
			Control = control;
			FeatureType = FeatureType.None;
			VisibilityBinding = null;

			switch (conditionType)
			{
				case VisibilityConditionType.Authorization:
					{
						VisibilityWithoutAuthentication = visibilityValue;
						break;
					}
				case VisibilityConditionType.DebugMode:
					{
						VisibilityInDebugMode = visibilityValue;
						break;
					}
				default:
					{
						// Unknown condition types are rejected here instead of leaving both
						// visibilities at their defaults.
						throw new ArgumentOutOfRangeException("conditionType", conditionType, null);
					}
			}
		}

		/// <summary>
		/// Установить условную видимость.
		/// </summary>
		/// <param name="featureMap">Карта функций устройства.</param>
		/// <param name="conditionValue">Условие.</param>
		/// <param name="conditionType">Тип условия.</param>
		public void SetConditionalVisibility(IFeatureMap featureMap, bool conditionValue, VisibilityConditionType conditionType)
		{
			// Если устройство не имеет требуемой функции, то элемент всегда скрыт.
			if (FeatureType != FeatureType.None && !featureMap.HasFeature(FeatureType))
			{
				// The feature check comes first, so a missing feature collapses the control
				// whatever the condition value is.
				Control.Visibility = Visibility.Collapsed;
				return;
			}

            bool isVisibilityCondition;
			Visibility visibility;
			switch (conditionType)
			{
				case VisibilityConditionType.Authorization:
					{
                        // Shown when hiding without authentication is not configured, or when the
                        // device is authorized (conditionValue true).
                        isVisibilityCondition = VisibilityWithoutAuthentication == Visibility.Visible || conditionValue;
                        visibility = VisibilityWithoutAuthentication;
						break;
					}
				case VisibilityConditionType.DebugMode:
					{
						// Shown when hiding in debug mode is not configured, or when debug mode is
						// off (conditionValue false).
						isVisibilityCondition = VisibilityInDebugMode == Visibility.Visible || !conditionValue;
						visibility = VisibilityInDebugMode;
						break;
					}
				default:
					{
						throw new ArgumentOutOfRangeException("conditionType", conditionType, null);
					}
			}

			if (isVisibilityCondition)
			{
                if (VisibilityBinding != null)
				{
					// Direct assignments at the collapse and fallback branches replace a one-way
					// binding, so the XAML binding is applied again on every visible outcome.
					BindingOperations.SetBinding(Control, UIElement.VisibilityProperty, VisibilityBinding);
				}
				else
				{
					Control.Visibility = Visibility.Visible;
				}
			}
			else
			{
				Control.Visibility = visibility;
			}
		}
	}
}
