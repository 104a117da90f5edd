// Stand-in for AvalonEdit (ICSharpCode.AvalonEdit), which NuGet does not serve here: holds only what the program calls.
using System;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public static class HighlightingLoader
    {
        /// <summary>
        /// Reads a whole .xshd document (root element &lt;SyntaxDefinition name="..."&gt;) and returns a definition
        /// holding its name. Colours and rules are not kept: this stand-in does not colour text.
        /// </summary>
        public static IHighlightingDefinition Load(XmlReader reader, HighlightingManager resolver)
        {
            ArgumentNullException.ThrowIfNull(reader);
            XElement root = XDocument.Load(reader).Root;
            if (root == null || root.Name.LocalName != "SyntaxDefinition")
                throw new XmlException("Not a highlighting definition: the root element must be <SyntaxDefinition>.");
            return new Definition((string)root.Attribute("name"));
        }

        private sealed class Definition : IHighlightingDefinition
        {
            public Definition(string name) { Name = name; }
            public string Name { get; }
            public override string ToString() => Name;
        }
    }
}
