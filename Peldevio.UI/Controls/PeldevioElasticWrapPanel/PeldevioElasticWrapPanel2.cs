/*
 * Wrap panel that lays visible children out in a grid. Static children fill rows left to right by
 * minimum width. The first dynamic child is then fitted into the height gap under a shorter
 * neighbour; failing that, static rows get equal heights and dynamic children are placed in a
 * second pass. Each row's leftover width is then shared among its cells. MeasureOverride rebuilds
 * _layoutTable and _adjustedRowsCount and ArrangeOverride only reads them, so arrange depends on
 * the preceding measure. Children that cannot be placed raise IndexOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Peldevio.UI.Controls.PeldevioElasticWrapPanel
{
    public class PeldevioElasticWrapPanel2 : Panel
    {
        /// <summary>
        /// Rebuilt from scratch on every measure pass; it holds the placement that arrange later
        /// reads.
        /// </summary>
        private readonly ILayoutTable _layoutTable;
        /// <summary>
        /// Number of table rows in use, shared by measure and arrange.
        /// AdjustDynamicContentInsideStatic increments this field directly when it adds a row for
        /// an embedded element.
        /// </summary>
        private int _adjustedRowsCount;

        public PeldevioElasticWrapPanel2()
        {
            _layoutTable = new LayoutTable();
        }

        protected override Size MeasureOverride(Size availableSize)
        {            
            // Clearing first keeps a previous pass's elements out of the table, since placement
            // resumes after any cells already in row 0.
            _layoutTable.Clear();

            List<ILayoutElement> childrenSizeList = MeasureChildren(InternalChildren, availableSize);
            // The first pass places static children only; dynamic ones are left for the embedding
            // step or the second pass.
            _adjustedRowsCount = AdjustContentByMinWidth(availableSize, childrenSizeList, _layoutTable, false);

            bool isAligned = AdjustDynamicContentInsideStatic(childrenSizeList, _layoutTable, _adjustedRowsCount);

            // Runs when no gap could take the dynamic child or there is none. Static rows then get
            // a common height, dynamic children are appended after the static ones, and the larger
            // row count wins. When embedding succeeds, only that one dynamic child is placed.
            if (!isAligned)
            {
                AlignStaticContentByHeight(_layoutTable, _adjustedRowsCount);
                _adjustedRowsCount = Math.Max(_adjustedRowsCount,
                    AdjustContentByMinWidth(availableSize, childrenSizeList, _layoutTable, true));
            }

            // Under unbounded width the widest row's width is used instead, so the leftover-width
            // step has a finite target.
            if (double.IsInfinity(availableSize.Width))
                availableSize.Width = GetLayoutWidth();

            AlignLayoutByRemainedWidth(availableSize, _layoutTable, _adjustedRowsCount);
            // Width is returned as given or as computed above, while height comes from the stacked
            // rows.
            availableSize.Height = GetLayoutHeight();

            return availableSize;
        }

        /// <summary>
        /// Places each row's cells left to right, each starting where the previous cell's width
        /// ends, and below the cells above it in its column. A row stops at its first empty cell,
        /// and the final size is returned unchanged.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            for (var rowIndex = 0; rowIndex < _adjustedRowsCount; rowIndex++)
            {
                double columnHorizontalOffset = 0;

                for (var columnIndex = 0; columnIndex < _layoutTable.ColumnCount; columnIndex++)
                {
                    var curElement = _layoutTable.GetElement(rowIndex, columnIndex);

                    if (curElement == null) break;

                    var elementHOffset = columnHorizontalOffset;
                    // Example: with a 60-high cell above in this column, the cell starts at y =
                    // 60.
                    var elementVOffset = GetColumnPartHeight(rowIndex, columnIndex);

                    var elementRect = new Rect(elementHOffset, elementVOffset, curElement.Width, curElement.Height);
                    curElement.Arrange(elementRect);
                    columnHorizontalOffset += curElement.Width;
                }
            }

            return finalSize;
        }

        /// <summary>
        /// Hidden and collapsed children are skipped, so they take no cell. Each visible child is
        /// measured against the full available size before being wrapped.
        /// </summary>
        private List<ILayoutElement> MeasureChildren(UIElementCollection children, Size availableSize)
        {
            var result = new List<ILayoutElement>();

            foreach (UIElement child in children)
            {
                if (child.Visibility != Visibility.Visible) continue;

                child.Measure(availableSize);
                result.Add(new LayoutElement(child));
            }

            return result;
        }

        /// <summary>
        /// Greedy fill: the current row's remaining width drops by each placed element's MinWidth
        /// plus margins, and an element that does not fit moves to the next row. The fill resumes
        /// in row 0 after its existing cells, which matters in the second pass, where static
        /// elements already occupy it. Returns the last row index plus one, so a pass that stays in
        /// row 0 returns 1 even with nothing placed.
        /// </summary>
        private int AdjustContentByMinWidth(Size availableSize, IEnumerable<ILayoutElement> layoutElements,
            ILayoutTable layoutTable, bool alignDynamicContent)
        {
            var rowIndex = 0;
            var columnIndex = 0;
            double rowRemainedSize = availableSize.Width;

            for (columnIndex = 0; columnIndex < layoutTable.ColumnCount; columnIndex++)
            {
                var element = layoutTable.GetElement(rowIndex, columnIndex);

                if (element == null) break;

                rowRemainedSize -= element.Width;
            }

            foreach (ILayoutElement element in layoutElements)
            {
                if (alignDynamicContent)
                {
                    if (!element.IsDynamicArea) continue;
                }
                else
                {
                    if (element.IsDynamicArea) continue;
                }

                bool isPlaced = false;

                // Each iteration either places the element or advances a row. Reaching ColumnCount
                // in a row ends the loop without wrapping, which leads to the throw below.
                while (!isPlaced && rowIndex < layoutTable.RowCount && columnIndex < layoutTable.ColumnCount)
                {
                    if (CheckElementMinWidth(element, rowRemainedSize, rowIndex))
                    {
                        // Example: with 300 remaining, MinWidth 200 and margins of 10 leave 90 for
                        // the next element.
                        rowRemainedSize -= element.MinWidth + element.MarginTotalWidth;

                        layoutTable.AddElement(element, rowIndex, columnIndex);
                        columnIndex++;

                        isPlaced = true;
                    }
                    else
                    {
                        // A new row starts at column 0, with the full width less the widths of any
                        // cells it already holds.
                        columnIndex = 0;
                        rowRemainedSize = availableSize.Width;
                        rowIndex++;

                        for (var colIndex = 0; colIndex < layoutTable.ColumnCount; colIndex++)
                        {
                            var tempElement = layoutTable.GetElement(rowIndex, colIndex);

                            if (tempElement == null) break;

                            rowRemainedSize -= tempElement.Width;
                        }

                        // An element too wide for a fresh row's space fails at once rather than
                        // walking through every remaining row.
                        if (element.MinWidth >= rowRemainedSize)
                        {
                            throw new IndexOutOfRangeException(
                                "Объект слишком большой для расположения в окне данного размера. Строка сетки слишком мала для элемента.");
                        }
                    }
                }

                if (!isPlaced)
                    throw new IndexOutOfRangeException(
                        "Размер сетки недостаточен для расположения в ней элемента интерфейса");
            }
            
            return rowIndex + 1;
        }

        /// <summary>
        /// Static elements fit when MinWidth plus margins is strictly below the remaining width.
        /// Dynamic elements are tried in both orientations, with a ReMeasure before each MinWidth
        /// read. If both fit, the row's emptiness decides; otherwise the one that fits is used. The
        /// chosen orientation stays set on the element, and a failed check leaves it vertical.
        /// </summary>
        private bool CheckElementMinWidth(ILayoutElement layoutElement, double rowRemainedSize, int rowIndex)
        {
            if (!layoutElement.IsDynamicArea)
                return layoutElement.MinWidth + layoutElement.MarginTotalWidth < rowRemainedSize;
            
            var canPlaceHorizontally = false;
            layoutElement.Orientation = Orientation.Horizontal;
            layoutElement.ReMeasure();

            if (layoutElement.MinWidth + layoutElement.MarginTotalWidth < rowRemainedSize)
                canPlaceHorizontally = true;

            var canPlaceVertically = false;
            layoutElement.Orientation = Orientation.Vertical;
            layoutElement.ReMeasure();

            if (layoutElement.MinWidth + layoutElement.MarginTotalWidth < rowRemainedSize)
                canPlaceVertically = true;
         
            if (canPlaceHorizontally && canPlaceVertically)
            {
                layoutElement.Orientation = SelectDynamicContentBestOrientation(rowIndex);
                layoutElement.ReMeasure();

                return true;
            }   

            if (canPlaceHorizontally)
            {
                layoutElement.Orientation = Orientation.Horizontal;
                layoutElement.ReMeasure();

                return true;
            }

            if (canPlaceVertically)
            {
                layoutElement.Orientation = Orientation.Vertical;
                layoutElement.ReMeasure();

                return true;
            }
            
            return false;
        }

        /// <summary>
        /// An empty row gets the horizontal form, and a row that already has a cell gets the
        /// vertical one.
        /// </summary>
        private Orientation SelectDynamicContentBestOrientation(int rowIndex)
        {
            bool isRowEmpty = true;

            for (int columnIndex = 0; columnIndex < _layoutTable.ColumnCount; columnIndex++)
            {
                if (_layoutTable.GetElement(rowIndex, columnIndex) == null) continue;
                isRowEmpty = false;
                break;
            }

            return isRowEmpty ? Orientation.Horizontal : Orientation.Vertical;
        }

        /// <summary>
        /// Walks adjacent cell pairs row by row and takes the first gap under the shorter cell
        /// whose height, and the left cell's width, both exceed the dynamic child's horizontal
        /// minimums plus margins. The child then takes exactly the gap's size, is marked embedded,
        /// is attached to the shorter cell and is placed in the next row under it. Example: heights
        /// 100 and 60 give a 40-high gap under the right cell. The first empty cell in a pair ends
        /// the search with false, and equal heights give no gap.
        /// </summary>
        private bool AdjustDynamicContentInsideStatic(List<ILayoutElement> layoutElements, ILayoutTable layoutTable, int adjustedRowsCount)
        {
            ILayoutElement dynamicContentElement = layoutElements.FirstOrDefault(element => element.IsDynamicArea);

            if (dynamicContentElement == null)
                return false;

            var remainedDeltaSize = new Size(0 ,0);

            for (var rowIndex = 0; rowIndex < adjustedRowsCount; rowIndex++)
            {
                for (var columnIndex = 1; columnIndex < layoutTable.ColumnCount; columnIndex++)
                {
                    var rightElement = _layoutTable.GetElement(rowIndex, columnIndex);
                    var leftElement = _layoutTable.GetElement(rowIndex, columnIndex - 1);
              
                    if (leftElement == null || rightElement == null)
                        return false;

                    remainedDeltaSize.Width = leftElement.Width;
                    remainedDeltaSize.Height = Math.Abs(rightElement.Height - leftElement.Height);

                    int placingColumnIndex;
                    ILayoutElement shorterElement;
                
                    if (leftElement.Height < rightElement.Height)
                    {
                        placingColumnIndex = columnIndex - 1;
                        shorterElement = leftElement;
                    }
                    else
                    {
                        placingColumnIndex = columnIndex;
                        shorterElement = rightElement;
                    }

                    dynamicContentElement.Orientation = Orientation.Horizontal;
                    dynamicContentElement.ReMeasure();

                    if (remainedDeltaSize.Height > dynamicContentElement.MinHeight + dynamicContentElement.MarginTotalWidth
                        && remainedDeltaSize.Width > dynamicContentElement.MinWidth + dynamicContentElement.MarginTotalWidth)
                    {
                        dynamicContentElement.Height = remainedDeltaSize.Height ;
                        dynamicContentElement.Width = remainedDeltaSize.Width;
                        dynamicContentElement.IsEmbedded = true;
                        shorterElement.AddEmbeddedElement(dynamicContentElement);

                        _layoutTable.AddElement(dynamicContentElement, rowIndex + 1, placingColumnIndex);
                        _adjustedRowsCount++;

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Raises every static cell in a row to the height of the row's tallest static cell; e.g.
        /// heights 80 and 120 both become 120. Each row's scan stops at its first empty or dynamic
        /// cell.
        /// </summary>
        private void AlignStaticContentByHeight(ILayoutTable layoutTable, int adjustedRowsCount)
        {
            for (var rowIndex = 0; rowIndex < adjustedRowsCount; rowIndex++)
            {
                double curElementMaxHeight = 0;

                for (var columnIndex = 0; columnIndex < layoutTable.ColumnCount; columnIndex++)
                {
                    var staticElement = _layoutTable.GetElement(rowIndex, columnIndex);

                    if (staticElement == null || staticElement.IsDynamicArea) break;

                    if (staticElement.Height > curElementMaxHeight)
                        curElementMaxHeight = staticElement.Height;
                }

                for (var columnIndex = 0; columnIndex < _layoutTable.ColumnCount; columnIndex++)
                {
                    var element = _layoutTable.GetElement(rowIndex, columnIndex);

                    if (element == null || element.IsDynamicArea) break;

                    element.Height = curElementMaxHeight;
                }
            }
        }

        /// <summary>
        /// Shares each row's leftover width equally, rounded down, among its leading non-embedded
        /// cells. E.g. 500 available with widths 150 and 200 adds 75 to each, while an overfull row
        /// gives a negative share. Widths are capped at MaxWidth and copied to attached embedded
        /// elements, so these stay as wide as the cell above them.
        /// </summary>
        private void AlignLayoutByRemainedWidth(Size availableSize, ILayoutTable layoutTable, int adjustedRowsCount)
        {
            for (var rowIndex = 0; rowIndex < adjustedRowsCount; rowIndex++)
            {
                double layoutTotalElementWidth = 0;
                var elementsCount = 0;
                var columnIndex = 0;

                for (columnIndex = 0; columnIndex < layoutTable.ColumnCount; columnIndex++)
                {
                    var element = _layoutTable.GetElement(rowIndex, columnIndex);

                    if (element == null || element.IsEmbedded) break;

                    layoutTotalElementWidth += element.Width;
                    elementsCount++;
                }

                // A row whose first cell is empty or embedded has a zero count; the double
                // division then gives a non-finite value, but the loop below runs zero times.
                var sizeAddition = Math.Floor((availableSize.Width - layoutTotalElementWidth) / elementsCount);
                
                for (columnIndex = 0; columnIndex < elementsCount; columnIndex++)
                {
                    var element = _layoutTable.GetElement(rowIndex, columnIndex);

                    if (element.IsEmbedded) break;

                    element.Width += sizeAddition;

                    if (element.Width > element.MaxWidth)
                        element.Width = element.MaxWidth;

                    foreach (ILayoutElement embeddedElement in element.EmbeddedElements)
                    {
                        embeddedElement.Width = element.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Sums, over rows, the tallest stack of a cell plus its embedded elements. Rows whose
        /// first cell is empty or embedded add nothing, because their height is already counted in
        /// the cell above. Example: cells of 100 and 60 with a 40-high embedded element under the
        /// second give a row height of 100.
        /// </summary>
        private double GetLayoutHeight()
        {
            double layoutHeight = 0;

            for (var rowIndex = 0; rowIndex < _adjustedRowsCount; rowIndex++)
            {
                double maxColumnPartHeight = 0;

                for (var columnIndex = 0; columnIndex < _layoutTable.ColumnCount; columnIndex++)
                {
                    var element = _layoutTable.GetElement(rowIndex, columnIndex);

                    if (element == null || element.IsEmbedded) break;

                    var columnPartHeight = element.Height;

                    foreach (ILayoutElement embeddedElement in element.EmbeddedElements)
                    {
                        columnPartHeight += embeddedElement.Height;
                    }

                    if (columnPartHeight > maxColumnPartHeight)
                        maxColumnPartHeight = columnPartHeight;
                }

                layoutHeight += maxColumnPartHeight;
            }

            return layoutHeight;
        }

        /// <summary>
        /// Returns the widest row, summing the widths of each row's filled cells, embedded ones
        /// included.
        /// </summary>
        private double GetLayoutWidth()
        {
            double layoutWidth = 0;

            for (var rowIndex = 0; rowIndex < _adjustedRowsCount; rowIndex++)
            {
                double rowWidth = 0;

                for (var columnIndex = 0; columnIndex < _layoutTable.ColumnCount; columnIndex++)
                {
                    var element = _layoutTable.GetElement(rowIndex, columnIndex);

                    if (element == null) break;

                    rowWidth += element.Width;
                }

                if (layoutWidth < rowWidth)
                    layoutWidth = rowWidth;
            }

            return layoutWidth;
        }

        /// <summary>
        /// Sums the heights of the cells above in the given column, rows 0 to rowIndex - 1. Where
        /// that column is empty, the row's first cell stands in, and rows whose first cell is empty
        /// or embedded add nothing.
        /// </summary>
        private double GetColumnPartHeight(int rowIndex, int columnIndex)
        {
            double columnPartHeight = 0;

            for (var rowPartIndex = 0; rowPartIndex < rowIndex; rowPartIndex++)
            {
                var rowPartElement = _layoutTable.GetElement(rowPartIndex, columnIndex);

                // a shorter row above: its cells share one height (AlignStaticContentByHeight)
                if (rowPartElement == null)
                {
                    rowPartElement = _layoutTable.GetElement(rowPartIndex, 0);
                    if (rowPartElement == null || rowPartElement.IsEmbedded) continue;
                }

                columnPartHeight += rowPartElement.Height;
            }

            return columnPartHeight;
        }
    }
}
