/*
 * Adds a bindable Document dependency property to RichTextBox, whose change callback copies each
 * new FlowDocument into the base control's own Document.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Peldevio.UI.Controls
{
    public class BindableRichTextBox : RichTextBox
    {
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register("Document", typeof(FlowDocument), typeof(BindableRichTextBox), new FrameworkPropertyMetadata(null, OnDocumentChanged));

        public FlowDocument Document
        {
            get => (FlowDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        /// <summary>
        /// The cast picks the base RichTextBox.Document, which the same-named property here hides.
        /// </summary>
        public static void OnDocumentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((RichTextBox)obj).Document = (FlowDocument)args.NewValue;
        }
    }
}
