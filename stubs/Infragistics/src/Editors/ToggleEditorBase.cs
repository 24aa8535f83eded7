// Stand-in for Infragistics.Win.ToggleEditorBase: the editor behind check editors; only its
// AfterCheckStateChanged handler type is named by the code.
namespace Infragistics.Win
{
    public abstract class ToggleEditorBase : EmbeddableEditorBase
    {
        public delegate void AfterCheckStateChangedHandler(object sender, System.EventArgs e);
    }
}
