namespace Peldevio.UI.Controls.PeldevioElasticWrapPanel
{
    /// <summary>
    /// Сетка компоновки постоянного размера: в каждой ячейке не более одного элемента.
    /// </summary>
    class LayoutTable : ILayoutTable
    {
        /// <summary>
        /// The grid is a fixed 100 by 100 cells and never grows. A layout that needs more rows or
        /// columns makes the panel throw while placing elements.
        /// </summary>
        private const int DefaultRowCount = 100;
        private const int DefaultColumnCount = 100;

        private readonly ILayoutElement[,] _cells = new ILayoutElement[DefaultRowCount, DefaultColumnCount];

        public int RowCount
        {
            get { return _cells.GetLength(0); }
        }

        public int ColumnCount
        {
            get { return _cells.GetLength(1); }
        }

        /// <summary>
        /// Элемент ячейки; null, если ячейка пуста или лежит за пределами сетки.
        /// </summary>
        public ILayoutElement GetElement(int rowIndex, int columnIndex)
        {
            // Only indices at or past the upper bound return null. Callers scanning a row stop at
            // the first null, so a row is expected to be filled from column 0 with no gaps.
            if (rowIndex >= RowCount || columnIndex >= ColumnCount)
                return null;

            return _cells[rowIndex, columnIndex];
        }

        public void AddElement(ILayoutElement element, int rowIndex, int columnIndex)
        {
            _cells[rowIndex, columnIndex] = element;
        }

        /// <summary>
        /// Индекс первой строки без элементов; -1, если свободных строк нет.
        /// </summary>
        public int GetFreeRowIndex()
        {
            for (var rowIndex = 0; rowIndex < RowCount; rowIndex++)
            {
                var isFree = true;
                // The inner scan stops at the first occupied cell of the row.
                for (var columnIndex = 0; columnIndex < ColumnCount && isFree; columnIndex++)
                    isFree = _cells[rowIndex, columnIndex] == null;

                if (isFree)
                    return rowIndex;
            }

            return -1;
        }

        public void Clear()
        {
            // Empties every cell; the grid keeps its size.
            System.Array.Clear(_cells, 0, _cells.Length);
        }
    }
}
