' Stand-in for the Office interop declarations (Microsoft.Office.Core) that the add-ins call: a
' workbook's custom document properties.
Imports System.Collections
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Core
    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0102"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface DocumentProperties
        Inherits IEnumerable
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0103"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface DocumentProperty
        ReadOnly Property Name As String
        <System.Runtime.CompilerServices.Dynamic> ReadOnly Property Value As Object
    End Interface
End Namespace
