// Stand-in for Infragistics.Shared.PropChangeInfo: tells which property of a sub-object changed.
namespace Infragistics.Shared
{
    public class PropChangeInfo
    {
        public PropChangeInfo(object source, object propId)
        {
            Source = source;
            PropId = propId;
        }

        public object Source { get; private set; }

        public object PropId { get; private set; }
    }
}
