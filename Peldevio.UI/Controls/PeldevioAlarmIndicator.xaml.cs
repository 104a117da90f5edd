/*
 * Code-behind for a UserControl that exposes alarm text, three colors and an IsAlarm flag as
 * dependency properties for its markup to use. This code holds only those properties and a
 * constructor that sets IsAlarm to false before loading the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Peldevio.UI.Controls
{
    /// <summary>
    /// Interaction logic for PeldevioAlarmIndicator.xaml
    /// </summary>
    public partial class PeldevioAlarmIndicator : UserControl
    {
        private bool _isLoaded;

        public static readonly DependencyProperty AlarmTextProperty = 
            DependencyProperty.Register("AlarmText", typeof(string), 
                typeof(PeldevioAlarmIndicator), new PropertyMetadata(null));

        /// <summary>
        /// When unset, this color and the two below default to default(Color), in which every
        /// channel, alpha included, is zero.
        /// </summary>
        public static readonly DependencyProperty AlarmColorBeginProperty =
            DependencyProperty.Register("AlarmColorBegin", typeof(Color), typeof(PeldevioAlarmIndicator),
                new PropertyMetadata(default(Color)));

        public static readonly DependencyProperty AlarmColorEndProperty =
            DependencyProperty.Register("AlarmColorEnd", typeof(Color), typeof(PeldevioAlarmIndicator),
                new PropertyMetadata(default(Color)));

        public static readonly DependencyProperty AlarmColorNormalProperty =
            DependencyProperty.Register("AlarmColorNormal", typeof(Color), typeof(PeldevioAlarmIndicator),
                new PropertyMetadata(default(Color)));

        public static readonly DependencyProperty IsAlarmProperty = DependencyProperty.Register("IsAlarm", 
            typeof(bool), typeof(PeldevioAlarmIndicator),
            new UIPropertyMetadata(false, TextChangedCallback));

        /// <summary>
        /// Runs on each IsAlarm change and writes the new value back with SetCurrentValue, which
        /// leaves any binding on IsAlarm in place. A value that is not a bool becomes false.
        /// </summary>
        private static void TextChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ai = (PeldevioAlarmIndicator)d;
            if (ai != null) ai.SetCurrentValue(IsAlarmProperty, e.NewValue as bool? ?? false);
        }

        public string AlarmText
        {
            get { return (string)GetValue(AlarmTextProperty); }
            set { SetValue(AlarmTextProperty, value); }
        }

        public Color AlarmColorBegin
        {
            get { return (Color)GetValue(AlarmColorBeginProperty); }
            set { SetValue(AlarmColorBeginProperty, value); }
        }

        public Color AlarmColorEnd
        {
            get { return (Color)GetValue(AlarmColorEndProperty); }
            set { SetValue(AlarmColorEndProperty, value); }
        }

        public Color AlarmColorNormal
        {
            get { return (Color)GetValue(AlarmColorNormalProperty); }
            set { SetValue(AlarmColorNormalProperty, value); }
        }

        public bool IsAlarm
        {
            get { return (bool) GetValue(IsAlarmProperty); }
            set { SetValue(IsAlarmProperty, value); }
        }

        public PeldevioAlarmIndicator()
        {
            // SetCurrentValue does not create a local value, so a later style or binding on
            // IsAlarm can still take effect.
            SetCurrentValue(IsAlarmProperty, false);
            _isLoaded = false;
            Loaded += OnLoaded;
            // The Loaded handler is attached before the XAML is loaded.
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
