// Stand-in for AvalonEdit (ICSharpCode.AvalonEdit), which NuGet does not serve here: holds only what the program calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// Text view control. Shows its <see cref="Document"/>'s text in a scroll viewer ("PART_ScrollViewer");
    /// calls <see cref="OnTextChanged"/> whenever the document text changes or another document is set.
    /// </summary>
    public class TextEditor : Control
    {
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
            nameof(Document), typeof(TextDocument), typeof(TextEditor),
            new PropertyMetadata(null, (d, e) => ((TextEditor)d).OnDocumentChanged((TextDocument)e.OldValue, (TextDocument)e.NewValue)));

        private static readonly DependencyProperty ShownTextProperty = DependencyProperty.Register(
            "ShownText", typeof(string), typeof(TextEditor));

        public TextEditor()
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath(ShownTextProperty), RelativeSource = RelativeSource.TemplatedParent });
            var scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer), "PART_ScrollViewer");
            scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.AppendChild(text);
            Template = new ControlTemplate(typeof(TextEditor)) { VisualTree = scrollViewer };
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
            OnDocumentTextChanged(newDocument, EventArgs.Empty);
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            SetValue(ShownTextProperty, Document?.Text);
            OnTextChanged(e);
        }
    }
}
