using MarketManager.Ui.Addin.VBA;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using Galsato.DataAnalyticsXL.Logging;
using INTERFACEINFO = MarketManager.Ui.Addin.ComAdvanced.INTERFACEINFO;

using MarketManager.Ui.Addin.Helpers;


using Galsato.DataAnalyticsXL.Data.Web.Data;
using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Data;
using Galsato.DataAnalyticsXL.UI.Forms;


using MarketManager.Ui.Addin.Contribution;

using MarketManager.Data.Contribution;


using MarketManager.Data;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace MarketManager.Ui.Addin.ComAdvanced
{
	#region Using Directives

	using System;
	using System.Runtime.InteropServices;
	using System.Security.Permissions;
	using System.Windows.Forms;




	using MarketManager.Core;
	using MarketManager.Data;
	using MarketManager.Data.Update;

	using global::Galsato.DataAnalyticsXL.Data;
	using global::Galsato.DataAnalyticsXL.Data.Web.Data;
	using global::Galsato.DataAnalyticsXL.UI;
	using global::Galsato.DataAnalyticsXL.UI.Data;
	using global::Galsato.DataAnalyticsXL.UI.Forms;
	using global::Galsato.DataAnalyticsXL.UI.Interfaces;

	using MarketManager.Ui.Addin.Contribution;
	using Microsoft.Office.Interop.Excel;
	using Extensibility;

	using MarketManager.Data.Contribution;
	using MarketManager.Data.Contribution.Interfaces;
	using MarketManager.Ui.Addin;
	using MarketManager.Ui.Addin.Data;
	using MarketManager.Ui.Addin.Helpers;

	using global::Galsato.DataAnalyticsXL.UI.Controls;

	using MarketManager.Ui.Addin.Properties;
	using global::Galsato.DataAnalyticsXL.UI.Interfaces;

	#endregion Using Directives

	/// <summary>
	/// Message Filter used by ExcelAddin
	/// </summary>
	/// <remarks></remarks>
	[ComImport]
    [ComConversionLoss()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("00000016-0000-0000-C000-000000000046")]
	public interface IMessageFilter
	{
		#region Methods (3) 

		// Public Methods (3) 

		/// <summary>
		/// Event will be fired whenever the calling application receives a remote procedure call
		/// initiated by another application.
		/// </summary>
		/// <param name="dwCallType"></param>
		/// <param name="htaskCaller"></param>
		/// <param name="dwTickCount"></param>
		/// <param name="lpInterfaceInfo"></param>
		/// <returns></returns>
		[PreserveSig]
		int HandleInComingCall([In] uint dwCallType, [In] IntPtr htaskCaller, [In] uint dwTickCount, [In, MarshalAs(UnmanagedType.LPArray)] INTERFACEINFO[] lpInterfaceInfo);

		/// <summary>
		/// Event fires when the calling application has been rejected in its attempts to make a remote procedure call.
		/// </summary>
		/// <param name="htaskCallee"></param>
		/// <param name="dwTickCount"></param>
		/// <param name="dwRejectType"></param>
		/// <returns></returns>
		[PreserveSig]
		int RetryRejectedCall([In] IntPtr htaskCallee, [In] uint dwTickCount, [In] uint dwRejectType);

		/// <summary>
		/// Event will fire when the calling application has placed a message in its own message queue.
		/// This happens, for example, when messages are sent between multiple user interface threads
		/// in the calling application.
		/// </summary>
		/// <param name="htaskCallee"></param>
		/// <param name="dwTickCount"></param>
		/// <param name="dwPendingType"></param>
		/// <returns></returns>
		[PreserveSig]
		int MessagePending([In] IntPtr htaskCallee, [In] uint dwTickCount, [In] uint dwPendingType);

		#endregion Methods 
	}
}
