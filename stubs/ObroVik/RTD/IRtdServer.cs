// Stand-in for the RTD server interface that Excel calls (ObroVik.RTD.IRtdServer, as 019's RTD modules
// name it): the six calls of Excel's real-time-data protocol.
using System;

namespace ObroVik.RTD
{
    public interface IRtdServer
    {
        int ServerStart(IRTDUpdateEvent callbackObject);

        object ConnectData(int TopicID, ref Array Strings, ref bool GetNewValues);

        Array RefreshData(ref int TopicCount);

        void DisconnectData(int TopicID);

        int Heartbeat();

        void ServerTerminate();
    }
}
