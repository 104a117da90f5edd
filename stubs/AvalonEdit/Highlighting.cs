// Stand-in for AvalonEdit (ICSharpCode.AvalonEdit), which NuGet does not serve here: holds only what the program calls.
namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>A highlighting definition read by the HighlightingLoader.</summary>
    public interface IHighlightingDefinition
    {
    }

    /// <summary>Registry of highlighting definitions; here only the object passed to the loader.</summary>
    public class HighlightingManager
    {
        public static HighlightingManager Instance { get; } = new HighlightingManager();
    }
}
