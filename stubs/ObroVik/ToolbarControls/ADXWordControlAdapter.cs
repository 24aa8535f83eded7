// Stand-in for ObroVik.ToolbarControls.ADXWordControlAdapter, a component that places .NET controls on
// Word command bars; the Excel add-in only creates it, so it holds nothing.
using System.ComponentModel;

namespace ObroVik.ToolbarControls
{
    public class ADXWordControlAdapter : Component
    {
        public ADXWordControlAdapter(IContainer container)
        {
            container.Add(this);
        }
    }
}
