/*
 * Holds the debug trace switches as public fields, all off by default, plus a lock flag and a
 * maximum log file size, with helpers that set the switches together.
 */
namespace GALSATO.MarketServer.Core {
/// <summary>
/// TraceOptions holds the debug trace switches
/// </summary>
public class TraceOptions {

	public bool		DebugAdmin = false;
	public bool		DebugAPI = false;
	public bool		DebugCore	= false;
	public bool		DebugParser	= false;
	public bool		DebugProtocol	= false;
	public bool		DebugRawProtocol	= false;
	public bool		DebugPermissions = false;
	public bool		DebugPublisher = false;
	public bool		DebugSubscriber	= false;
	public bool		DebugApplication = false;
	public bool		DebugUpdates = false;
	public bool		Locked = false;
	public long   MaxLogFileSize = 10485760L;

	public TraceOptions() {}

  public void SetAllOn()
  {
    SetAll(true);
  }

  public void SetAllOff()
  {
    SetAll(false);
  }

	/// <summary>
	/// Writes nine switches; DebugProtocol, DebugRawProtocol, Locked and MaxLogFileSize keep their
	/// current values.
	/// </summary>
	public void SetAll(bool fFlag)
  {
		DebugAdmin	        = fFlag;
		DebugAPI	          = fFlag;
		DebugCore	          = fFlag;
		DebugParser	        = fFlag;
		DebugPermissions	  = fFlag;
		DebugPublisher	    = fFlag;
		DebugSubscriber	    = fFlag;
		DebugApplication    = fFlag;
		DebugUpdates        = fFlag;
  }
}
}
