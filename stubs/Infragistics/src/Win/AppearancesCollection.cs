// Stand-in for Infragistics.Win.AppearancesCollection: the named appearances a control keeps
// beside its own Appearance (UltraControlBase.Appearances); Add creates one and keeps it.
using System.Collections.Generic;

namespace Infragistics.Win
{
    public class AppearancesCollection : List<Appearance>
    {
        public Appearance Add()
        {
            Appearance appearance = new Appearance();
            Add(appearance);
            return appearance;
        }
    }
}
