// Stand-in for Excel's RTD callback (ObroVik.RTD.IRTDUpdateEvent): a server calls UpdateNotify when it
// holds new values, and Excel then calls IRtdServer.RefreshData.
namespace ObroVik.RTD
{
    public interface IRTDUpdateEvent
    {
        void UpdateNotify();
    }
}
