/*
 * Picks the StackPanel orientation in each measure pass. When NeedToChangeOrientation is true,
 * items run horizontally only if the available width exceeds ItemWidth times ItemCount, and
 * otherwise vertically. HasEnoughSpace records that outcome so bindings can react to it. ItemWidth
 * and ItemCount are set from outside and are only read here.
 */
using System.Windows;
using System.Windows.Controls;

namespace Peldevio.UI.Controls
{
    public class PeldevioAdaptiveStackPanel : StackPanel
    {
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth",
                typeof(double), typeof(PeldevioAdaptiveStackPanel), new PropertyMetadata(0.0));

        public static readonly DependencyProperty ItemCountProperty =
            DependencyProperty.Register("ItemCount",
                typeof(int), typeof(PeldevioAdaptiveStackPanel), new PropertyMetadata(0));

        public static readonly DependencyProperty HasEnoughSpaceProperty =
            DependencyProperty.Register("HasEnoughSpace",
                typeof(bool), typeof(PeldevioAdaptiveStackPanel), new PropertyMetadata(false));

        public static readonly DependencyProperty NeedToChangeOrientationProperty =
            DependencyProperty.Register("NeedToChangeOrientation",
                typeof(bool), typeof(PeldevioAdaptiveStackPanel), new PropertyMetadata(false));

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public int ItemCount
        {
            get { return (int)GetValue(ItemCountProperty); }
            set { SetValue(ItemCountProperty, value); }
        }

        public bool HasEnoughSpace
        {
            get { return (bool)GetValue(HasEnoughSpaceProperty); }
            set { SetValue(HasEnoughSpaceProperty, value); }
        }
        
        public bool NeedToChangeOrientation
        {
            get { return (bool)GetValue(NeedToChangeOrientationProperty); }
            set { SetValue(NeedToChangeOrientationProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (NeedToChangeOrientation)
            {
                // The test is strictly greater. With ItemWidth 120 and ItemCount 4 the row needs
                // 480, so 480 available gives vertical and 481 gives horizontal. With the defaults
                // 0 and 0, any positive width counts as enough.
                HasEnoughSpace = availableSize.Width > ItemWidth * ItemCount;
                Orientation = HasEnoughSpace ? Orientation.Horizontal : Orientation.Vertical;
            }
            else
            {
                // With adaptation off the panel is always horizontal, and HasEnoughSpace is
                // reported false even when the items would fit.
                Orientation = Orientation.Horizontal;
                HasEnoughSpace = false;
            }

            // Orientation is set before the base measure, so this same pass already stacks the
            // children in the chosen direction.
            return base.MeasureOverride(availableSize);
        }
    }
}
