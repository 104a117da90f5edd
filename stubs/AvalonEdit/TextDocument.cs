// Stand-in for AvalonEdit (ICSharpCode.AvalonEdit), which NuGet does not serve here: holds only what the program calls.
using System;
using System.Text;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>Text buffer shown by a TextEditor. Not thread-safe: use it from one thread (the UI thread).</summary>
    public sealed class TextDocument
    {
        private readonly StringBuilder _text = new StringBuilder();

        public string Text
        {
            get => _text.ToString();
            set
            {
                ArgumentNullException.ThrowIfNull(value);
                _text.Clear().Append(value);
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int TextLength => _text.Length;

        public void Insert(int offset, string text)
        {
            ArgumentNullException.ThrowIfNull(text);
            ArgumentOutOfRangeException.ThrowIfNegative(offset);
            ArgumentOutOfRangeException.ThrowIfGreaterThan(offset, _text.Length);
            if (text.Length == 0)
                return;
            _text.Insert(offset, text);
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler TextChanged;
    }
}
