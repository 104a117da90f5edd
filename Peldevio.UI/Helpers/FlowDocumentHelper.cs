using System;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace Peldevio.UI.Helpers
{
    /// <summary>
    /// Помощник по наполнению FlowDocument.
    /// </summary>
    public static class FlowDocumentHelper
    {
        private static readonly Regex UrlRegex = new Regex(@"(?:https?://|www\.)\S*[\w/]", RegexOptions.IgnoreCase);

        /// <summary>
        /// Добавляет в документ абзац с текстом, в котором ссылки выделены гиперссылками.
        /// </summary>
        /// <param name="document">Документ.</param>
        /// <param name="text">Текст.</param>
        /// <param name="onUrlClick">Действие при нажатии на ссылку, получает её адрес.</param>
        public static void AddTextWithHighlightedHyperlinks(this FlowDocument document, string text, Action<string> onUrlClick)
        {
            var paragraph = new Paragraph();
            int position = 0;

            foreach (Match match in UrlRegex.Matches(text))
            {
                // Plain text between the previous link and this one; it may be empty.
                paragraph.Inlines.Add(new Run(text.Substring(position, match.Index - position)));

                string url = match.Value;
                var hyperlink = new Hyperlink(new Run(url));
                hyperlink.Click += (sender, args) => onUrlClick(url);
                paragraph.Inlines.Add(hyperlink);

                position = match.Index + match.Length;
            }

            // The text after the last link, or the whole text when there are no links.
            paragraph.Inlines.Add(new Run(text.Substring(position)));
            document.Blocks.Add(paragraph);
        }
    }
}
