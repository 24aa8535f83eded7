// Stand-in for ObroVik.RTD.ADXRefreshData_EventHandler: the RTD topic's RefreshData event (001); the
// handler returns the topic's new value.
namespace ObroVik.RTD
{
    public delegate object ADXRefreshData_EventHandler(object sender);
}
