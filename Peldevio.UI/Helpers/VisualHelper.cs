using System.Windows;

namespace Peldevio.UI.Helpers
{
    /// <summary>
    /// Помощник по работе с визуальным деревом.
    /// </summary>
    public static class VisualHelper
    {
        /// <summary>
        /// Является ли элемент потомком родительского элемента в визуальном дереве.
        /// </summary>
        /// <param name="parent">Родительский элемент.</param>
        /// <param name="child">Искомый дочерний элемент.</param>
        public static bool HasChild(this UIElement parent, UIElement child)
        {
            // The reference check keeps an element from counting as its own child.
            return !ReferenceEquals(parent, child) && parent.IsAncestorOf(child);
        }
    }
}
