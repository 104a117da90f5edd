using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Instrumentation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using AdmConfigurator.Models.Device.Features;
using Peldevio.UI.Helpers;

namespace AdmConfigurator.Controls.DeviceVisibility
{
	/// <summary>
	/// Сервис, обновляющий видимость элементов управления.
	/// </summary>
	internal class ConditionalVisibilityService : IConditionalVisibilityService
	{
		/// <summary>
		/// Элементы управления с условной видимостью.
		/// </summary>
		private static readonly List<ConditionalVisibilityControl> ControlsCollection;

		/// <summary>
		/// Родительские элементы управления, у которых есть дочерние элементы с признаком условной видимости.
		/// </summary>
		private static readonly List<ConditionalVisibilityParentControl> ParentControlsCollection;

		/// <summary>
		/// Текущий featureMap
		/// </summary>
		private static IFeatureMap _lastFeatureMap;

		/// <summary>
		/// Последнее состояния авторизации.
		/// </summary>
		private static bool _lastUsedAuthorizationStatus;

		/// <summary>
		/// Последнее значение признака состояния режима отладки. <see cref="_lastUsedAuthorizationStatus"/>
		/// </summary>
		private static bool _lastDebugModeState;

		#region Ctor & Dtor

		/// <summary>
		/// All state is static and shared by every service instance and by the static registration
		/// methods.
		/// </summary>
		static ConditionalVisibilityService()
		{
			ControlsCollection = new List<ConditionalVisibilityControl>();
			ParentControlsCollection = new List<ConditionalVisibilityParentControl>();
			_lastUsedAuthorizationStatus = false;
			_lastDebugModeState = false;
		}

		public ConditionalVisibilityService()
		{
			// Creating any instance clears the feature map remembered for all of them.
			_lastFeatureMap = null;
		}

		#endregion

		/// <summary>
		/// Обновить состояние условной видимости.
		/// </summary>
		/// <param name="featureMap">Карта функций устройства.</param>
		/// <param name="conditionValue">Условие, при котором элемент управления становится видимым.</param>
		/// <param name="conditionType">Признак условия.</param>
		public void UpdateVisibilityStrategy(IFeatureMap featureMap, bool conditionValue, VisibilityConditionType conditionType)
		{
			// The map is stored before the update so the two-argument overload and
			// UpdateVisibilityStrategyToLastValue can reuse it. It stays stored even if the
			// condition type then throws.
			_lastFeatureMap = featureMap;
			UpdateLastConditionValue(conditionValue, conditionType);
			UpdateVisibilityStrategInternal(featureMap, conditionValue, conditionType);
		}

		/// <summary>
		/// Обновить состояние условной видимости с последней использованной картой функций устройства.
		/// </summary>
		/// <param name="conditionValue">Условие, при котором элемент управления становится видимым.</param>
		/// <param name="conditionType">Тип условия.</param>
		public void UpdateVisibilityStrategy(bool conditionValue, VisibilityConditionType conditionType)
		{
			UpdateLastConditionValue(conditionValue, conditionType);
			// Before the three-argument overload has been called, the map here is null. Any
			// control with a feature type then calls HasFeature on null.
			UpdateVisibilityStrategInternal(_lastFeatureMap, conditionValue, conditionType);
		}

		/// <summary>
		/// Обновляет condition value и api state до его последнего вызова.
		/// </summary>
		public static void UpdateVisibilityStrategyToLastValue()
		{
			// Only the authorization condition is replayed, and only when a map is known and debug
			// mode was last reported off.
			if (_lastFeatureMap != null && !_lastDebugModeState)
			{
				UpdateVisibilityStrategInternal(_lastFeatureMap, _lastUsedAuthorizationStatus, 
                    VisibilityConditionType.Authorization);
			}
		}

		#region Methods
		/// <summary>
		/// Добавить элемент управления с условной видимостью.
		/// </summary>
		/// <param name="control">Элемент управления.</param>
		/// <param name="visibilityValue">Видимость.</param>
		/// <param name="visibilityConditionType">Тип условия видимости.</param>
		public static void AddConditionalVisibilityControl(UIElement control, Visibility visibilityValue, VisibilityConditionType visibilityConditionType)
		{
			// Equals keeps one entry per control. Registering again only overwrites the visibility
			// for this condition type, so one entry can carry both conditions and a feature type.
			var collectionItem = ControlsCollection.FirstOrDefault(item => item.Control.Equals(control));
			if (collectionItem == null)
			{
				ControlsCollection.Add(new ConditionalVisibilityControl(control, visibilityValue, visibilityConditionType));
			}
			else
			{
				switch (visibilityConditionType)
				{
					case VisibilityConditionType.Authorization:
						{
							collectionItem.VisibilityWithoutAuthentication = visibilityValue;
							break;
						}
					case VisibilityConditionType.DebugMode:
						{
							collectionItem.VisibilityInDebugMode = visibilityValue;
							break;
						}
					default:
						{
							throw new ArgumentOutOfRangeException("visibilityConditionType", visibilityConditionType, null);
						}
				}
			}
		}

		/// <summary>
		/// Добавить элемент управления с условной видимостью по функции устройству.
		/// </summary>
		/// <param name="featureType">Тип функции устройства.</param>
		/// <param name="control">Элемент управления.</param>
		public static void AddControl(FeatureType featureType, UIElement control)
		{
			// Shares the entry with AddConditionalVisibilityControl, so a feature type can be
			// added to a control already registered for a condition, and the reverse.
			var collectionItem = ControlsCollection.FirstOrDefault(visibilityControl => visibilityControl.Control.Equals(control));
			if (collectionItem == null)
			{
				ControlsCollection.Add(new ConditionalVisibilityControl(control, featureType));
			}
			else
			{
				collectionItem.FeatureType = featureType;
			}
		}

		/// <summary>
		/// Добавить родительский элемент управления с дочерними элементами с условной видимостью.
		/// </summary>
		/// <param name="control">Элемент управления.</param>
		/// <param name="value">Устанавливаемое значение видимости.</param>
		public static void AddParentControl(UIElement control, Visibility value)
		{
			// A parent is registered only once; repeat calls return without change. Children must
			// already be registered, or the parent throws below.
			if (!ParentControlsCollection.Any(container => container.ParentControl.Equals(control)))
			{
				var isParentControlHaveChilds = false;
				var parentControl = new ConditionalVisibilityParentControl(control);
				foreach (var conditionalControl in ControlsCollection)
				{
					var childControl = conditionalControl.Control;
					if (control.HasChild(childControl))
					{
						parentControl.AddDescendant(childControl);
						isParentControlHaveChilds = true;
					}
					else
					{
						// When no child is found from the parent itself, the search is repeated
						// from a ContentControl's Content if that is a FrameworkElement.
						var contentControl = control as ContentControl;
						if (contentControl != null)
						{
							var childrenContainerControl = contentControl.Content as FrameworkElement;
							if (childrenContainerControl != null && childrenContainerControl.HasChild(childControl))
							{
								parentControl.AddDescendant(childControl);
								isParentControlHaveChilds = true;
							}
						}
					}
				}

				if (!isParentControlHaveChilds)
				{
					throw new InstanceNotFoundException(string.Format("Не удалось найти ни одного дочернего элемента " +
						"у родительского элемента {0} с условной видимостью.", control));
				}

				// Nested children are filtered out before storing, so only direct conditional
				// children decide the parent's visibility.
				parentControl.FilterOnlyDirectChilds();
				ParentControlsCollection.Add(parentControl);
			}
		}

		/// <summary>
		/// Задать привязку видимости элемента управления по умолчанию.
		/// </summary>
		/// <param name="control">Элемент управления.</param>
		/// <param name="visibilityBinding">Привязка видимости.</param>
		public static void SetVisibilityBinding(UIElement control, Binding visibilityBinding)
		{
			// Controls not registered yet are ignored, so the binding must be set after the
			// control is added.
			var container = ControlsCollection.FirstOrDefault(conditionalVisibilityControl => conditionalVisibilityControl.Control == control);
			if (container != null)
			{
				container.VisibilityBinding = visibilityBinding;
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Обновить видимость элементов управления, исходя из переданного условия.
		/// </summary>
		/// <param name="featureMap">Карта функций устройства.</param>
		/// <param name="conditionValue">Условие.</param>
		/// <param name="conditionType">Тип условия.</param>
		private static void UpdateVisibilityStrategInternal(IFeatureMap featureMap, bool conditionValue, VisibilityConditionType conditionType)
		{
			// Children are updated before parents because parent visibility reads the children's
			// resulting Visibility.
			foreach (var item in ControlsCollection)
			{
				item.SetConditionalVisibility(featureMap, conditionValue, conditionType);
			}

			foreach (var item in ParentControlsCollection)
			{
				item.SetConditionalVisibility();
			}
		}

		/// <summary>
		/// Обновить значение новой последнего условия сообразно его типу.
		/// </summary>
		/// <param name="conditionValue">Значение условия.</param>
		/// <param name="conditionType">Тип условия.</param>
		private void UpdateLastConditionValue(bool conditionValue, VisibilityConditionType conditionType)
		{
			// Unknown types throw before any visibility is changed.
			switch (conditionType)
			{
				case VisibilityConditionType.Authorization:
					{
						_lastUsedAuthorizationStatus = conditionValue;
						break;
					}
				case VisibilityConditionType.DebugMode:
					{
						_lastDebugModeState = conditionValue;
						break;
					}
				default:
					{
						throw new ArgumentOutOfRangeException("conditionType", conditionType, null);
					}
			}
		}
		#endregion
	}

	/// <summary>
	/// Тип условия видимости.
	/// </summary>
	internal enum VisibilityConditionType
	{
		/// <summary>
		/// Авторизация.
		/// </summary>
		Authorization,

		/// <summary>
		/// Режим отладки.
		/// </summary>
		DebugMode
	}
}
