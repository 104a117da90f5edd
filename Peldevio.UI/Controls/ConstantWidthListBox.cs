/*
 * Measures one throwaway item container when the list box is initialized and publishes its width
 * as ItemWidth, so layouts can use a single fixed item width.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Peldevio.UI.Controls
{
    public class ConstantWidthListBox : ListBox
    {
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth",
                typeof(double), typeof(ConstantWidthListBox), new PropertyMetadata(0.0));

        public double ItemWidth
        {
            get { return (double) GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public ConstantWidthListBox()
        {
            Initialized += OnInitialized;
        }

        private void OnInitialized(object sender, EventArgs eventArgs)
        {
            // The whole work area is offered as space, so the container can take its natural size.
            var size = new Size(SystemParameters.WorkArea.Width, SystemParameters.WorkArea.Height);
            // No content is set, so the measured width comes from the template and style alone.
            // Left alignment keeps Arrange from stretching the container to the offered width.
            var itemContainer = new ListBoxItem
            {
                ContentTemplate = ItemTemplate,
                Style = ItemContainerStyle,
                HorizontalAlignment = HorizontalAlignment.Left
            };
            itemContainer.Measure(size);
            // Arrange is needed because ActualWidth stays zero until the element has been
            // arranged.
            itemContainer.Arrange(new Rect(size));
            ItemWidth = itemContainer.ActualWidth;
        }
    }
}
