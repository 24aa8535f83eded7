namespace MarketManager.Ui.Addin.ComAdvanced
{
	#region Using Directives

	using System;
	using System.Runtime.InteropServices;    

	#endregion Using Directives
	/// <summary>
	/// Information about the Interface
	/// </summary>
	/// <remarks></remarks>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct INTERFACEINFO
    {
		#region Instance Variables (3) 

		/// <summary>
		/// Instance of an unknown
		/// </summary>
		[MarshalAs(UnmanagedType.IUnknown)]
        public Object punk;

		/// <summary>
		/// Unique number of the interface item
		/// </summary>
        public Guid iid;

		/// <summary>
		/// Information about the interface item
		/// </summary>
        public ushort wMethod;

		#endregion Instance Variables 
	}
}
