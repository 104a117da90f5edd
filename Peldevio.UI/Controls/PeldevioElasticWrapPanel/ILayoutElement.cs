/*
 * Contract for a wrapper around one child element that the wrap panel sizes, orients and arranges.
 * An element can be marked embedded and attached to another element, whose EmbeddedElements list
 * the panel uses to keep their widths in step and stack their heights.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Peldevio.UI.Controls.PeldevioElasticWrapPanel
{
    /// <summary>
    /// Обертка ответственная за компоновку элементов управление
    /// </summary>
    interface ILayoutElement
    {
        double Width { get; set; }
        double Height { get; set; }

        double MinWidth { get; set; }
        double MaxWidth { get; set; }

        double MinHeight { get; set; }
        double MaxHeight { get; set; }

        double MarginTotalWidth { get; set; }

        bool IsDynamicArea { get; }
        Orientation? Orientation { get; set; }
        bool IsEmbedded { get; set; }

        void Arrange(Rect finalRect);

        List<ILayoutElement> EmbeddedElements { get; }
        void AddEmbeddedElement(ILayoutElement embeddedElement);

        void ReMeasure();
    }
}
