// Stand-in for AvalonEdit (ICSharpCode.AvalonEdit), which NuGet does not serve here: holds only what the program calls.
using System;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// Text view control. Shows its <see cref="Document"/> through the control template (none is supplied here);
    /// calls <see cref="OnTextChanged"/> whenever the document text changes or another document is set.
    /// </summary>
    public class TextEditor : Control
    {
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
            nameof(Document), typeof(TextDocument), typeof(TextEditor),
            new PropertyMetadata(null, (d, e) => ((TextEditor)d).OnDocumentChanged((TextDocument)e.OldValue, (TextDocument)e.NewValue)));

        public TextEditor()
        {
            SetCurrentValue(DocumentProperty, new TextDocument());
        }

        public TextDocument Document
        {
            get => (TextDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        public IHighlightingDefinition SyntaxHighlighting { get; set; }

        /// <summary>Called whenever the document text changes or another document is set; derived controls override it.</summary>
        protected virtual void OnTextChanged(EventArgs e)
        {
        }

        /// <summary>Scrolls the template's "PART_ScrollViewer" (if any) to the end.</summary>
        public void ScrollToEnd() => (GetTemplateChild("PART_ScrollViewer") as ScrollViewer)?.ScrollToEnd();

        private void OnDocumentChanged(TextDocument oldDocument, TextDocument newDocument)
        {
            if (oldDocument != null)
                oldDocument.TextChanged -= OnDocumentTextChanged;
            if (newDocument != null)
                newDocument.TextChanged += OnDocumentTextChanged;
            OnTextChanged(EventArgs.Empty);
        }

        private void OnDocumentTextChanged(object sender, EventArgs e) => OnTextChanged(e);
    }
}
