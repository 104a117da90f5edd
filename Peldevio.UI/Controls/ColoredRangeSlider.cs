/*
 * Extends the MahApps RangeSlider with a SliderColor brush property that defaults to null.
 */
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls;

namespace Peldevio.UI.Controls
{
    public class ColoredRangeSlider : RangeSlider
    {
        public static readonly DependencyProperty SliderColorProperty =
            DependencyProperty.Register("SliderColor", typeof(Brush), typeof(ColoredRangeSlider), new UIPropertyMetadata((Brush)null));

        public Brush SliderColor
        {
            get
            {
                return (Brush)GetValue(SliderColorProperty);
            }
            set
            {
                SetValue(SliderColorProperty, value);
            }
        }

        public ColoredRangeSlider()
        {
            // Pointing DefaultStyleKey at this type makes WPF look up a theme style keyed to
            // ColoredRangeSlider instead of the base slider's style.
            DefaultStyleKey = typeof(ColoredRangeSlider);
        }
    }
}
