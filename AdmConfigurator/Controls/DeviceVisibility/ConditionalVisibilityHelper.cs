using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Controls.DeviceVisibility
{
	/// <summary>
	/// Представляет интерфейс для событий изменения видимоти DependencyProperty
	/// в зависимости от некоторого признака устройства или функции устройства.
	/// </summary>
	internal class ConditionalVisibilityHelper
	{
		#region Dependency visibility properties.

		/// <summary>
		/// Зависимая видимость от функции устройства.
		/// </summary>
		public static readonly DependencyProperty FeatureVisibilityProperty =
			DependencyProperty.RegisterAttached("FeatureVisibility", typeof(FeatureType), typeof(ConditionalVisibilityHelper),
				new UIPropertyMetadata(FeatureType.None, FeatureVisibilityPropertyChanged));

		/// <summary>
		/// Зависимая видимость в случае, если устройство не авторизовано.
		/// </summary>
		public static readonly DependencyProperty VisibilityWithoutAuhtorizationProperty =
			DependencyProperty.RegisterAttached("VisibilityWithoutAuhtorization", typeof(Visibility),
				typeof(ConditionalVisibilityHelper),
				new UIPropertyMetadata(Visibility.Visible, VisibilityWithoutAuhtorizationPropertyChanged));

		/// <summary>
		/// Зависимая видимость в режиме отладки.
		/// </summary>
		public static readonly DependencyProperty DebugModeVisibilityProperty =
			DependencyProperty.RegisterAttached("DebugModeVisibility", typeof(Visibility), typeof(ConditionalVisibilityHelper),
				new UIPropertyMetadata(Visibility.Visible, DebugModeVisibilityPropertyChanged));

		#endregion

		/// <summary>
		/// Зависимая видимость, завияящая от видимости дочерних элементов.
		/// </summary>
		public static readonly DependencyProperty VisibilityWithCollapsedChildrenProperty =
			DependencyProperty.RegisterAttached("VisibilityWithCollapsedChildren", typeof(Visibility), typeof(ConditionalVisibilityHelper),
				new UIPropertyMetadata(Visibility.Visible, ParentVisibilityChanged));

		/// <summary>
		/// Указывает на то, требует ли элемент обновления состояния видимости перед отображением.
		/// При true требует, что VisibilityProperty являлся байндингом.
		/// </summary>
		public static readonly DependencyProperty UseDynamicVisibilityUpdateProperty =
			DependencyProperty.RegisterAttached("UseDynamicVisibilityUpdate", typeof(bool), typeof(ConditionalVisibilityHelper),
				new UIPropertyMetadata(false, UseDynamicVisibilityUpdateChanged));

		/// <summary>
		/// Реакция на смену признака видимости по функции устройства.
		/// </summary>
		public static void FeatureVisibilityPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// Owners that are not a UIElement are ignored.
			var element = sender as UIElement;
			if (element != null)
			{
				// WPF calls this only when the value changes. Setting the default FeatureType.None
				// never registers the element, and each later change registers it again with the
				// new feature.
				ConditionalVisibilityService.AddControl((FeatureType)e.NewValue, element);

				var frame = element as FrameworkElement;
				if (frame != null)
				{
					// The binding is read on Loaded, because a Visibility binding set later in
					// XAML may not yet be applied when this callback runs. Loaded can fire again
					// when the element re-enters the tree, and then the binding is passed again.
					frame.Loaded += (o, args) =>
					{
						var binding = BindingOperations.GetBinding(element, UIElement.VisibilityProperty);
						// An element whose Visibility is a plain value, not a binding, is only
						// registered by feature.
						if (binding != null)
						{
							ConditionalVisibilityService.SetVisibilityBinding(element, binding);
						}
					};
				}
			}
		}

		/// <summary>
		/// Для элемента сохраняется состояния видимости до момента авторизации.
		/// </summary>
		private static void VisibilityWithoutAuhtorizationPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// The default Visible raises no change, so only elements with a non-default value are
			// registered here.
			var control = sender as UIElement;
			if (control != null)
			{
				var visibilityValue = (Visibility)e.NewValue;
				ConditionalVisibilityService.AddConditionalVisibilityControl(control, visibilityValue, VisibilityConditionType.Authorization);
			}
		}

		/// <summary>
		/// Для элемента сохраняется состояния видимости в режиме отладки.
		/// </summary>
		private static void DebugModeVisibilityPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var control = sender as UIElement;
			if (control != null)
			{
				var visibilityValue = (Visibility)e.NewValue;
				ConditionalVisibilityService.AddConditionalVisibilityControl(control, visibilityValue, VisibilityConditionType.DebugMode);
			}
		}

		/// <summary>
		/// Для родительского элемента сохраняются детей с условиями видимости,
		/// которые являются дочерними для данного элемента.
		/// </summary>
		private static void ParentVisibilityChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// FrameworkElement is required, because registration waits for Loaded.
			var control = sender as FrameworkElement;
			if (control != null)
			{
				control.Loaded += (o, args) =>
				{
					// The value is captured from this change. Registration happens on Loaded so
					// the children already exist, and it repeats on every Loaded.
					var visibilityValue = (Visibility)e.NewValue;
					ConditionalVisibilityService.AddParentControl(control, visibilityValue);
				};
			}
		}

		/// <summary>
		/// Применяет при загрузке контрола последние изменения всех контролов, подписанных onto
		/// <see cref="ConditionalVisibilityService"/>, чтобы избежать старых состояний видимости контрола,
		/// у которого задано значение свойства UseVisibilityDynamicUpdate, равное true.
		/// </summary>
		private static void UseDynamicVisibilityUpdateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// Only Control instances are handled. Any other element with this property set does
			// nothing.
			var control = sender as Control;
			if (control != null)
			{
				// Setting false adds nothing, and a handler attached by an earlier true stays
				// attached.
				if ((bool)e.NewValue)
				{
					control.Loaded += (o, args) =>
					{
						// Refreshes every control registered in the service, not only this one.
						ConditionalVisibilityService.UpdateVisibilityStrategyToLastValue();
					};
				}
			}
		}

		/// <summary>
		/// Получить зависимое свойство видимости, зависящее от функции устройства.
		/// </summary>
		/// <param name="element"> Элемент, содержащий данное свойство. </param>
		public static FeatureType GetFeatureVisibility(DependencyObject element)
		{
			return (FeatureType)element.GetValue(FeatureVisibilityProperty);
		}

		/// <summary>
		/// Установить зависимое свойство видимости, зависящее от функции устройства.
		/// </summary>
		/// <param name="element"> Элемент, содержащий данное свойство. </param>
		/// <param name="value"> Устанавливаемое значение свойства. </param>
		public static void SetFeatureVisibility(DependencyObject element, FeatureType value)
		{
			element.SetValue(FeatureVisibilityProperty, value);
		}

		/// <summary>
		/// Получить зависимое свойство видимости, ответственное за возможность показать,
		/// если устроство не авторизовано.
		/// </summary>
		/// <param name="element"> Элемент, содержащий данное свойство. </param>
		public static Visibility GetVisibilityWithoutAuhtorization(DependencyObject element)
		{
			return (Visibility)element.GetValue(VisibilityWithoutAuhtorizationProperty);
		}

		/// <summary>
		/// Установить зависимое свойство видимости, ответственное за возможность показать,
		/// если устроство не авторизовано.
		/// </summary>
		/// <param name="element"> Элемент, содержащий данное свойство. </param>
		/// <param name="value"> Устанавливаемое значение свойства. </param>
		public static void SetVisibilityWithoutAuhtorization(DependencyObject element, Visibility value)
		{
			element.SetValue(VisibilityWithoutAuhtorizationProperty, value);
		}

		/// <summary>
		/// Получить зависимое свойство видимости, ответственное за возможность показать,
		/// если включен режим отладки.
		/// </summary>
		/// <param name="element"> Элемент, содержащий данное свойство. </param>
		/// <param name="value"> Значение.</param>
		public static Visibility GetDebugModeVisibility(DependencyObject element, Visibility value)
		{
			return (Visibility)element.GetValue(DebugModeVisibilityProperty);
		}

		/// <summary>
		/// Установить зависимое свойство видимости, ответственное за возможность показать,
		/// если включен режим отладки.
		/// </summary>
		/// <param name="element"> Элемент, содержащий данное свойство. </param>
		/// <param name="value"> Устанавливаемое значение свойства. </param>
		public static void SetDebugModeVisibility(DependencyObject element, Visibility value)
		{
			element.SetValue(DebugModeVisibilityProperty, value);
		}

		/// <summary>
		/// Получить зависимое свойство видимости,
		/// ответственное за возможность скрыть элемент целиком, если все его дочерние элементы скрыты.
		/// </summary>
		/// <param name="element"> Элемент, содержащий данное свойство. </param>
		public static Visibility GetVisibilityWithCollapsedChildren(DependencyObject element)
		{
			return (Visibility)element.GetValue(VisibilityWithCollapsedChildrenProperty);
		}

		/// <summary>
		/// Установить зависимое свойство видимости,
		/// ответственное за возможность скрыть элемент целиком, если все его дочерние элементы скрыты.
		/// </summary>
		/// <param name="element"> Элемент, содержащий данное свойство. </param>
		/// <param name="value"> Устанавливаемое значение свойства. </param>
		public static void SetVisibilityWithCollapsedChildren(DependencyObject element, Visibility value)
		{
			element.SetValue(VisibilityWithCollapsedChildrenProperty, value);
		}

		/// <summary>
		/// Получить зависимое свойство, отвечающее за то, требует ли элемент обновления состояния видимости
		/// перед его отображением. Если true, то значение свойства Visibility должно являться байндингом.
		/// </summary>
		/// <param name="element"> Элемент, содержащий данное свойство. </param>
		public static bool GetUseDynamicVisibilityUpdate(DependencyObject element)
		{
			return (bool)element.GetValue(UseDynamicVisibilityUpdateProperty);
		}

		/// <summary>
		/// Установить зависимое свойство, отвечающее за то, требует ли элемент обновления состояния
		/// видимости перед его отображением. Если true, то значение свойства Visibility должно являться байндингом.
		/// </summary>
		/// <param name="element"> Элемент, содержащий данное свойство. </param>
		/// <param name="value"> Устанавливаемое значение свойства. </param>
		public static void SetUseDynamicVisibilityUpdate(DependencyObject element, bool value)
		{
			element.SetValue(UseDynamicVisibilityUpdateProperty, value);
		}
	}
}
