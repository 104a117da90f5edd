/*
 * Wraps a measured WPF element for the elastic wrap panel's layout. The constructor copies the
 * element's desired size, min/max limits and horizontal margin, and keeps a typed reference when
 * the element is a PeldevioElasticWrapDynamicArea. For such an area, ReMeasure has it re-measure
 * and then takes width and height from its horizontal or vertical pair for its current
 * orientation. Arrange passes the final rectangle straight to the wrapped element.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Peldevio.UI.Controls.PeldevioElasticWrapPanel
{
    /// <summary>
    /// Обертка элемента управления для компоновки: его размеры, ограничения размеров и вложенные элементы.
    /// </summary>
    class LayoutElement : ILayoutElement
    {
        private readonly FrameworkElement _element;
        private readonly PeldevioElasticWrapDynamicArea _dynamicArea;

        /// <param name="element">Измеренный элемент управления.</param>
        public LayoutElement(UIElement element)
        {
            // Any element that is not a FrameworkElement throws InvalidCastException here;
            // _dynamicArea stays null for non-area elements, which IsDynamicArea and ReMeasure
            // rely on.
            _element = (FrameworkElement)element;
            _dynamicArea = element as PeldevioElasticWrapDynamicArea;
            EmbeddedElements = new List<ILayoutElement>();
            Width = element.DesiredSize.Width;
            Height = element.DesiredSize.Height;
            ReadSizeLimits();
        }

        public double Width { get; set; }
        public double Height { get; set; }

        public double MinWidth { get; set; }
        public double MaxWidth { get; set; }

        public double MinHeight { get; set; }
        public double MaxHeight { get; set; }

        public double MarginTotalWidth { get; set; }

        public bool IsDynamicArea
        {
            get { return _dynamicArea != null; }
        }

        /// <summary>
        /// Ориентация динамической составляющей; у статического элемента её нет.
        /// </summary>
        public Orientation? Orientation
        {
            get { return _dynamicArea == null ? (Orientation?)null : _dynamicArea.Orientation; }
            set
            {
                // A null value, or a static element, leaves everything unchanged.
                if (_dynamicArea != null && value.HasValue)
                    _dynamicArea.Orientation = value.Value;
            }
        }

        public bool IsEmbedded { get; set; }

        public void Arrange(Rect finalRect)
        {
            _element.Arrange(finalRect);
        }

        public List<ILayoutElement> EmbeddedElements { get; private set; }

        public void AddEmbeddedElement(ILayoutElement embeddedElement)
        {
            EmbeddedElements.Add(embeddedElement);
        }

        /// <summary>
        /// Пересчитывает размеры динамической составляющей для её текущей ориентации.
        /// </summary>
        public void ReMeasure()
        {
            if (_dynamicArea == null)
                return;

            _dynamicArea.ReMeasure();
            ReadSizeLimits();

            // Horizontal takes HorizontalWidth/HorizontalHeight; any other orientation takes the
            // vertical pair.
            bool isHorizontal = _dynamicArea.Orientation == System.Windows.Controls.Orientation.Horizontal;
            Width = isHorizontal ? _dynamicArea.HorizontalWidth : _dynamicArea.VerticalWidth;
            Height = isHorizontal ? _dynamicArea.HorizontalHeight : _dynamicArea.VerticalHeight;
        }

        private void ReadSizeLimits()
        {
            MinWidth = _element.MinWidth;
            MaxWidth = _element.MaxWidth;
            MinHeight = _element.MinHeight;
            MaxHeight = _element.MaxHeight;
            // Only left and right are summed, e.g. Margin 4,0,6,0 gives 10.
            MarginTotalWidth = _element.Margin.Left + _element.Margin.Right;
        }
    }
}
