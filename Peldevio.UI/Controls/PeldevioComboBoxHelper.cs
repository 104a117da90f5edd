/*
 * Attached properties that let a ComboBox reopen a separate Popup each time its drop-down closes.
 * Setting DropDownPopup on a ComboBox subscribes a DropDownClosed handler. When the drop-down
 * closes, that handler opens the stored popup only if IsDropDownPopupEnabled is true at that
 * moment. Both properties are read at close time, so changing them after attachment takes effect
 * on the next close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Peldevio.UI.Controls
{
    public class PeldevioComboBoxHelper : DependencyObject
    {
        public static DependencyProperty DropDownPopupProperty =
              DependencyProperty.RegisterAttached("DropDownPopup", typeof(Popup), typeof(PeldevioComboBoxHelper),
                new FrameworkPropertyMetadata(null,
                  new PropertyChangedCallback(OnDropDownPopupChanged)));

        public static DependencyProperty IsDropDownPopupEnabledProperty =
              DependencyProperty.RegisterAttached("IsDropDownPopupEnabled", typeof(bool), typeof(PeldevioComboBoxHelper),
                new FrameworkPropertyMetadata(false));

        public static void SetDropDownPopup(DependencyObject dp, Popup value)
        {
            dp.SetValue(DropDownPopupProperty, value);
        }

        public static Popup GetDropDownPopup(DependencyObject dp)
        {
            return (Popup)(dp.GetValue(DropDownPopupProperty));
        }

        public static void SetIsDropDownPopupEnabled(DependencyObject dp, bool value)
        {
            dp.SetValue(IsDropDownPopupEnabledProperty, value);
        }

        public static bool GetIsDropDownPopupEnabled(DependencyObject dp)
        {
            return (bool)(dp.GetValue(IsDropDownPopupEnabledProperty));
        }

        private static void OnDropDownPopupChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Only a ComboBox gets the handler. On any other element the property just stores the
            // Popup.
            var cb = d as ComboBox;
            if (cb != null)
                cb.DropDownClosed += ComboBoxOnDropDownClosed;
        }

        private static void ComboBoxOnDropDownClosed(object sender, EventArgs eventArgs)
        {
            var cb = sender as ComboBox;
            if (cb == null)
                return;

            // A null popup or a false flag means nothing opens when the drop-down closes.
            bool isEnabled = GetIsDropDownPopupEnabled(cb);
            var popup = GetDropDownPopup(cb);
            if (isEnabled && popup != null)
                popup.IsOpen = true;
        }
    }
}
