using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Peldevio.UI.Helpers;

namespace AdmConfigurator.Controls.DeviceVisibility
{
	/// <summary>
	/// Контейнер для родительского элемента, у которого есть дочерние элементы с признаком условной видимости.
	/// </summary>
	internal class ConditionalVisibilityParentControl
	{
		/// <summary>
		/// Дочерние элементы с признаком условной видимости.
		/// </summary>
		private readonly List<UIElement> _descendants;

		/// <summary>
		/// Родительский элемент.
		/// </summary>
		public UIElement ParentControl { get; private set; }

		/// <summary>
		/// Конструирует контейнер для родительского элемента управления.
		/// </summary>
		/// <param name="parentControl">Родительский элемент управления</param>
		public ConditionalVisibilityParentControl(UIElement parentControl)
		{
			ParentControl = parentControl;
			_descendants = new List<UIElement>();
		}

		/// <summary>
		/// Устанавливает видимость родительского элемента, исходя из состояния видимости его дочерних элементов.
		/// </summary>
		public void SetConditionalVisibility()
		{
			// Any over an empty list is false, so a parent with no tracked children collapses.
			var visible = _descendants.Any(control => control.Visibility == Visibility.Visible);

			ParentControl.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Добавить дочерний элемент.
		/// </summary>
		/// <param name="control">Элемент управления.</param>
		public void AddDescendant(UIElement control)
		{
			_descendants.Add(control);
		}

		/// <summary>
		/// Убрать из собранных дочерних элементов, потенциальных дочерних элементов.
		/// </summary>
		public void FilterOnlyDirectChilds()
		{
			// Keeps only the outermost tracked elements. An element inside another tracked element
			// is dropped, so the parent depends on its direct conditional children only. Removal
			// waits until both loops finish so the indices stay valid while scanning.
			var toRemove = new List<UIElement>(_descendants.Count);
			for (int i = 0; i < _descendants.Count; i++)
			{
				for (int j = 0; j < _descendants.Count; j++)
				{
					if (i == j)
					{
						continue;
					}

					if (VisualHelper.HasChild(_descendants[i], _descendants[j]))
					{
						toRemove.Add(_descendants[j]);
					}
				}
			}

			foreach (var element in toRemove)
			{
				_descendants.Remove(element);
			}
		}
	}
}
