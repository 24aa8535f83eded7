namespace GALSATO.MarketServer.Core
{
	// Thread process model for socket connectors.
	// Indicates whether connector is running in-process or out-of process.
	// Out-of-Process (fork) is default!
	//
	// In-Process: All connector thread model will behave in EventMode
	// Out-Of-Process: Note that it is possible to use the Poll Model even with an
	// outprocess connection !

	public enum enumThreadingModel
	{
		/// <summary>
		/// OutProcess is the stated default although InProcess is zero.
		/// </summary>
		InProcess = 0,
		OutProcess = 1,
		MT_MULTITHREADED = OutProcess
	};
}
