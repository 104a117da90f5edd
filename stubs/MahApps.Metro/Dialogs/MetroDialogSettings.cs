// Stand-in for MahApps.Metro (NuGet does not serve it here): holds only what the program calls.
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>Which button closed a message dialog. Affirmative is non-zero so HasFlag works.</summary>
    public enum MessageDialogResult
    {
        Negative = 0,
        Affirmative = 1,
        FirstAuxiliary = 2
    }

    public enum MessageDialogStyle
    {
        Affirmative,
        AffirmativeAndNegative,
        AffirmativeAndNegativeAndSingleAuxiliary
    }

    /// <summary>Kept for the callers; this stand-in has no colour schemes.</summary>
    public enum MetroDialogColorScheme
    {
        Theme
    }

    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";
        public string NegativeButtonText { get; set; } = "Cancel";
        public string FirstAuxiliaryButtonText { get; set; } = "Cancel";

        /// <summary>Kept for the callers; this stand-in has no animation.</summary>
        public bool AnimateShow { get; set; }
        /// <summary>Kept for the callers; this stand-in has no animation.</summary>
        public bool AnimateHide { get; set; }
        /// <summary>Kept for the callers; this stand-in has no colour schemes.</summary>
        public MetroDialogColorScheme ColorScheme { get; set; }

        public MessageDialogResult DefaultButtonFocus { get; set; } = MessageDialogResult.Affirmative;

        /// <summary>Maximum height of the message text; 0 or less means no limit.</summary>
        public double MaximumBodyHeight { get; set; }
    }

    public class LoginDialogSettings : MetroDialogSettings
    {
        /// <summary>Shown as a hint above the password box.</summary>
        public string PasswordWatermark { get; set; }
        /// <summary>Kept for the callers; the plain PasswordBox has no preview.</summary>
        public bool EnablePasswordPreview { get; set; }
        /// <summary>Kept for the callers; this stand-in only asks for a password.</summary>
        public bool ShouldHideUsername { get; set; }
        public Visibility NegativeButtonVisibility { get; set; } = Visibility.Visible;
    }

    public class LoginDialogData
    {
        public string Password { get; internal set; }
    }
}
