namespace GALSATO.MarketServer.Core
{
	// Mode in which a thread will operate.
	//
	// - In EventMode the thread will process data as soon as it is available.
	// The blocking call SocketEndpoint_Poll.Poll() is used to wait for the read event.
	// The call to Socket.Send() is assumed to be threadsafe, processing is done once
	// the thread manages to receive the write lock.
	//
	// In EventMode you must start the thread prior to the first use, otherwise the thread will
	// block.
	//
	// - In PollMode the thread will check every x milli seconds wether there is incoming data
	// and process it if there is so. Processing of any other data must happen in the main loop
	// always locking the thread before doing so.
	public enum enumEventMode
	{
		/// <summary>
		/// See the note above: in this mode the thread must be started before first use.
		/// </summary>
		EventMode = 0,
		PollMode = 1,
		EventModeHighFrequency = EventMode, MODE_ASYNCHRONOUS = EventMode
	}
}
