/*
 * Lays out the visible children in a single row or a single column, depending on Orientation.
 * MeasureOverride measures each visible child, fills the four size properties with row and column
 * totals, and caches one layout wrapper per child in _layoutElements. ArrangeOverride then places
 * those cached wrappers, so it depends on the list built by the most recent measure pass. In a
 * row, each item starts at its minimum width plus horizontal margins, shares the leftover width
 * equally, and is capped at its MaxWidth. In a column, each item is stretched to the full width
 * and stacked by its height.
 */
using System;
using System.Collections.Generic;

using System.Windows;

using System.Windows.Controls;


namespace Peldevio.UI.Controls.PeldevioElasticWrapPanel
{
    /// <summary>
    /// Динамическая составляющая. тогда для неё конечный размер рассчитывается с учётом, первоначальных пропоций.
    /// в остальном методы mesure и arrange идентичны
    /// </summary> 
    public class PeldevioElasticWrapDynamicArea : Panel
    {

        /// <summary>
        /// Cleared and rebuilt on every measure pass with only the visible children, in Children
        /// order; the arrange methods place only what this list holds.
        /// </summary>
        private readonly List<ILayoutElement> _layoutElements;

        /// <summary>
        /// All four sizes are zeroed and recomputed in MeasureOverride. Vertical values describe a
        /// column (summed desired heights, widest MinWidth plus margins); Horizontal values
        /// describe a row (tallest desired height, summed MinWidths).
        /// </summary>
        public double VerticalHeight { get; private set; }

        public double HorizontalHeight { get; private set; }

        public double VerticalWidth { get; private set; }

        public double HorizontalWidth { get; private set; }


        public Orientation Orientation { get; set; }

        public PeldevioElasticWrapDynamicArea()
        {
            Orientation = Orientation.Horizontal;
            _layoutElements = new List<ILayoutElement>();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            _layoutElements.Clear();
            VerticalHeight = 0;
            HorizontalHeight = 0;
            VerticalWidth = 0;
            HorizontalWidth = 0;

            var totalSize = new Size(0, 0);

            foreach(UIElement child in Children)
            {
                if (child.Visibility == Visibility.Visible)
                { 
                    // Every child is offered the whole available size rather than a share of it;
                    // its DesiredSize then feeds the height totals below.
                    child.Measure(availableSize);

                    FrameworkElement childFE = child as FrameworkElement;

                    // A visible child that is not a FrameworkElement throws, because MinWidth and
                    // Margin are read from it.
                    if (childFE == null)
                        throw new NullReferenceException("Не удалось преобразовать элемент интерфейса к типу FrameworkElement");

                    VerticalHeight += child.DesiredSize.Height;

                    if (child.DesiredSize.Height > HorizontalHeight)
                        HorizontalHeight = child.DesiredSize.Height;

                    // The row width adds only MinWidth, with no margins.
                    HorizontalWidth += childFE.MinWidth;

                    var measureWidth = childFE.MinWidth + childFE.Margin.Left + childFE.Margin.Right;
                    if (measureWidth > VerticalWidth)
                        VerticalWidth = measureWidth;

                    _layoutElements.Add(new LayoutElement(child));
                }
            }



            // Example: two children with desired heights 20 and 30 and MinWidths 50 and 70 report
            // 120 by 30 horizontally; vertically they report 50 high by the widest MinWidth plus
            // margins.
            if (Orientation == Orientation.Horizontal)
            {
                totalSize.Height = HorizontalHeight;
                totalSize.Width = HorizontalWidth;
            }
            else
            {
                totalSize.Height = VerticalHeight;
                totalSize.Width = VerticalWidth;
            }


            return totalSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    return ArrangeHorizontal(finalSize);
                case Orientation.Vertical:
                    return ArrangeVertical(finalSize);
                default:
                    throw new NotSupportedException(string.Format(
                        "Не известный экземпляр типа Orientation: {0}", Orientation));
            }

        }

        /// <summary>
        /// Zeroes the panel's own Min and Max limits and then rebuilds them from the visible
        /// children's limits. Because these are the panel's own properties, the result constrains
        /// its next layout pass.
        /// </summary>
        public void ReMeasure()
        {
            MinWidth = 0;
            MaxWidth = 0;
            MinHeight = 0;
            MaxHeight = 0;

            switch (Orientation)
            {
                case Orientation.Horizontal:
                    MeasureHorizontal();
                    break;
                case Orientation.Vertical:
                    MeasureVertical();
                    break;
                default:
                    throw new NotSupportedException(string.Format(
                        "Не известный экземпляр типа Orientation: {0}", Orientation));
            }

        }

        private void MeasureHorizontal()
        {
            foreach (UIElement child in Children)
            {
                if (child.Visibility == Visibility.Visible)
                {
                    FrameworkElement childFE = child as FrameworkElement;

                    if (childFE == null)
                        throw new NullReferenceException("Не удалось преобразовать элемент интерфейса к типу FrameworkElement");

                    // Along a row, width limits add up while height limits take the largest child
                    // value.
                    MinWidth += childFE.MinWidth;
                    MaxWidth += childFE.MaxWidth;

                    if (MinHeight < childFE.MinHeight)
                        MinHeight = childFE.MinHeight;

                    if (MaxHeight < childFE.MaxHeight)
                        MaxHeight = childFE.MaxHeight;
                }
            }
        }

        private void MeasureVertical()
        {
            foreach (UIElement child in Children)
            {
                if (child.Visibility == Visibility.Visible)
                {
                    FrameworkElement childFE = child as FrameworkElement;

                    if (childFE == null)
                        throw new NullReferenceException("Не удалось преобразовать элемент интерфейса к типу FrameworkElement");

                    // Along a column, height limits add up while width limits take the widest
                    // child, including horizontal margins.
                    MinHeight += childFE.MinHeight;
                    MaxHeight += childFE.MaxHeight;

                    var marginTotalWidth = childFE.Margin.Left + childFE.Margin.Right;
                    var measureMinWidth = childFE.MinWidth + marginTotalWidth;

                    if (MinWidth < measureMinWidth)
                        MinWidth = measureMinWidth;

                    var measureMaxWidth = childFE.MaxWidth + marginTotalWidth;
                    if (MaxWidth < measureMaxWidth)
                        MaxWidth = measureMaxWidth;
                }
            }
        }

        private Size ArrangeHorizontal(Size finalSize)
        {

            // Sets each item's Width before placement; heights are left as the wrappers report
            // them.
            AllignHorizontalItemProportions(finalSize, _layoutElements);

            double xOffset = 0;
            foreach (ILayoutElement layoutElement in _layoutElements)
            {
                // Items are placed side by side from x = 0, each advancing the offset by its own
                // width.
                layoutElement.Arrange(new Rect(xOffset, 0, layoutElement.Width, layoutElement.Height));
                xOffset += layoutElement.Width;
            }

            return finalSize;
        }

        private Size ArrangeVertical(Size finalSize)
        {
            double yOffset = 0;
            foreach (ILayoutElement layoutElement in _layoutElements)
            {

                // Each item is stretched to the panel's final width before it is placed.
                layoutElement.Width = finalSize.Width;

                layoutElement.Arrange(new Rect(0, yOffset, layoutElement.Width, layoutElement.Height));
               

                yOffset += layoutElement.Height;
            }

            return finalSize;
        }

        /// <summary>
        /// Example: final width 300 and two items with MinWidth 50 and 70, each with 10 of margins,
        /// start at 60 and 80, which leaves 160. Each item gets 80 more, giving 140 and 160, and
        /// then each is capped at its MaxWidth. Width removed by a cap is not handed to the other
        /// items.
        /// </summary>
        private void AllignHorizontalItemProportions(Size finalSize, List<ILayoutElement> layoutElements)
        {
            var currentFinalWidth = finalSize.Width;
            foreach (ILayoutElement layoutElement in layoutElements)
            {
                layoutElement.Width = layoutElement.MinWidth + layoutElement.MarginTotalWidth;
                currentFinalWidth -= layoutElement.Width;
            }
            // If the minimum widths exceed the final width, this share is negative and the items
            // shrink below their minimums.
            var aproximateValue = currentFinalWidth / _layoutElements.Count;

            foreach (ILayoutElement layoutElement in layoutElements)
            {
                layoutElement.Width += aproximateValue;
                if(layoutElement.Width > layoutElement.MaxWidth)
                        layoutElement.Width = layoutElement.MaxWidth;
            }

        }

    }
}
