/*
 * Log viewer built on the AvalonEdit text editor. On its first Loaded event it builds its syntax
 * highlighting from an embedded XSHD template, after replacing two placeholder tags with the
 * DebugModeEnabledMessage and DebugModeDisabledMessage values. It then keeps the view scrolled to
 * the end as the text changes. The two message properties must be set before the control loads,
 * because later changes do not rebuild the highlighting.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

namespace Peldevio.UI.Controls.PeldevioCommandLogView
{
    public class PeldevioCommandLogViewer : TextEditor
    {
        private const string DebugModeEnabledMessageTag = "debugModeEnabledMessage";
        private const string DebugModeDisabledMessageTag = "debugModeDisabledMessage";

        public static readonly DependencyProperty DebugModeEnabledMessageProperty = DependencyProperty.Register(
            "DebugModeEnabledMessage", typeof (string), typeof (PeldevioCommandLogViewer), new PropertyMetadata(null));

        public static readonly DependencyProperty DebugModeDisabledMessageProperty = DependencyProperty.Register(
            "DebugModeDisabledMessage", typeof (string), typeof (PeldevioCommandLogViewer), new PropertyMetadata(null));

        /// <summary>
        /// Set only after the highlighting loads successfully. A failed load is therefore retried
        /// on the next Loaded event, while repeat Loaded events from the control re-entering the
        /// visual tree skip the work.
        /// </summary>
        private bool _isHighlightSchemeInitialized;

        public string DebugModeEnabledMessage
        {
            get { return (string)GetValue(DebugModeEnabledMessageProperty); }
            set { SetValue(DebugModeEnabledMessageProperty, value); }
        }

        public string DebugModeDisabledMessage
        {
            get { return (string)GetValue(DebugModeDisabledMessageProperty); }
            set { SetValue(DebugModeDisabledMessageProperty, value); }
        }

        public PeldevioCommandLogViewer()
        {
            _isHighlightSchemeInitialized = false;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_isHighlightSchemeInitialized)
                return;

            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("Peldevio.UI.Controls.PeldevioCommandLogView.CustomHighlighting.xshd"))
            {
                if (s == null)
                    throw new System.InvalidOperationException("Could not find embedded resource");
                
                using (var reader = new StreamReader(s))
                {
                    string xshdTemplate = reader.ReadToEnd();

                    // Plain text substitution over the whole template. A null message removes the
                    // tag, since string.Replace treats a null new value as empty.
                    xshdTemplate = xshdTemplate.Replace(DebugModeEnabledMessageTag, DebugModeEnabledMessage);
                    xshdTemplate = xshdTemplate.Replace(DebugModeDisabledMessageTag, DebugModeDisabledMessage);

                    // The edited template is re-encoded as UTF-8 so HighlightingLoader can parse
                    // it as XML.
                    using (var xshdStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xshdTemplate)))
                    using (XmlReader xmlReader = new XmlTextReader(xshdStream))
                    {
                        SyntaxHighlighting = HighlightingLoader.Load(xmlReader, HighlightingManager.Instance);
                    }

                    _isHighlightSchemeInitialized = true;
                }
            }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            // Every text change scrolls to the bottom so the newest log lines stay visible.
            this.ScrollToEnd();
        }
    }
}
