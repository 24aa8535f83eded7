' Stand-in for the add-in connection interface of Office (Extensibility): the calls that Office makes on
' a COM add-in, named as the add-in (019 AddinModule) implements them.
Imports System
Imports System.Runtime.InteropServices

Namespace Extensibility
    Public Enum ext_ConnectMode
        ext_cm_AfterStartup = 0
        ext_cm_Startup = 1
    End Enum

    Public Enum ext_DisconnectMode
        ext_dm_HostShutdown = 0
        ext_dm_UserClosed = 1
    End Enum

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0201"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface IDTExtensibility2
        Sub OnConnection(Application As Object, ConnectMode As ext_ConnectMode, AddInInst As Object, ByRef custom As Array)
        Sub OnDisconnection(RemoveMode As ext_DisconnectMode, ByRef custom As Array)
        Sub OnAddTeldetraUpdate(ByRef custom As Array)
        Sub OnStartupComplete(ByRef custom As Array)
        Sub OnBeginShutdown(ByRef custom As Array)
    End Interface
End Namespace
