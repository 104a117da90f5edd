/*
 * Row and column grid of layout elements that the wrap panel fills and reads row by row, treating
 * a null cell as the end of a row.
 */
namespace Peldevio.UI.Controls.PeldevioElasticWrapPanel
{
    interface ILayoutTable
    {
        int RowCount { get; }
        int ColumnCount { get; }

        ILayoutElement GetElement(int rowIndex, int columnIndex);

        void AddElement(ILayoutElement element, int rowIndex, int columnIndex);

        int GetFreeRowIndex();

        void Clear();
    }
}
