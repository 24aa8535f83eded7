' Stand-in for the Excel interop declarations (Microsoft.Office.Interop.Excel): the interfaces, events
' and enums that the add-ins call, with the members they call. The in-memory Excel (../InMemoryExcel)
' implements them. Optional parameters that a caller leaves out arrive as Type.Missing. Members of type
' Object are marked dynamic, as C# sees them when the interop types are embedded in the add-in.
Imports System.Collections
Imports System.Runtime.CompilerServices
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Interop.Excel
    ''' <summary>
    ''' Declares only delegates, COM interfaces and enums in Excel's interop namespace, with no code
    ''' of its own; any behaviour behind these members comes from whatever object implements the
    ''' interfaces.
    ''' </summary>
    Public Delegate Sub AppEvents_NewWorkbookEventHandler(Wb As Workbook)
    Public Delegate Sub AppEvents_SheetCalculateEventHandler(Sh As Object)
    Public Delegate Sub AppEvents_SheetChangeEventHandler(Sh As Object, Target As Range)

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0001"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface _Application
        ReadOnly Property ActiveWorkbook As Workbook
        <Dynamic> ReadOnly Property ActiveSheet As Object
        ReadOnly Property ActiveCell As Range
        ReadOnly Property Workbooks As Workbooks
        ReadOnly Property Sheets As Sheets
        ReadOnly Property Range(Cell1 As Object, <[Optional]> Cell2 As Object) As Range
        ReadOnly Property Ready As Boolean
        ReadOnly Property RTD As RTD
        Function Run(<[Optional]> Macro As Object, <[Optional]> Arg1 As Object, <[Optional]> Arg2 As Object, <[Optional]> Arg3 As Object, <[Optional]> Arg4 As Object, <[Optional]> Arg5 As Object, <[Optional]> Arg6 As Object, <[Optional]> Arg7 As Object, <[Optional]> Arg8 As Object, <[Optional]> Arg9 As Object, <[Optional]> Arg10 As Object) As <Dynamic> Object
        Sub Calculate()
        Function Evaluate(Name As Object) As <Dynamic> Object
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0002"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface Application
        Inherits _Application
        Event NewWorkbook As AppEvents_NewWorkbookEventHandler
        Event SheetCalculate As AppEvents_SheetCalculateEventHandler
        Event SheetChange As AppEvents_SheetChangeEventHandler
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C000A"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface RTD
        Property ThrottleInterval As Integer
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0003"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface Workbooks
        Inherits IEnumerable
        Function Add(<[Optional]> Template As Object) As Workbook
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0004"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface Workbook
        ReadOnly Property Worksheets As Sheets
        <Dynamic> ReadOnly Property ActiveSheet As Object
        <Dynamic> ReadOnly Property CustomDocumentProperties As Object
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0005"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface Sheets
        Inherits IEnumerable
        Function Add(<[Optional]> Before As Object, <[Optional]> After As Object, <[Optional]> Count As Object, <[Optional]> Type As Object) As <Dynamic> Object
        ReadOnly Property Count As Integer
        <Dynamic> Default ReadOnly Property Item(Index As Object) As Object
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0006"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface _Worksheet
        Property Name As String
        ReadOnly Property Index As Integer
        ReadOnly Property Cells As Range
        ReadOnly Property UsedRange As Range
        ReadOnly Property Rows As Range
        ReadOnly Property CustomProperties As CustomProperties
        ReadOnly Property ProtectContents As Boolean
        ReadOnly Property ProtectDrawingObjects As Boolean
        ReadOnly Property ProtectScenarios As Boolean
        ReadOnly Property Range(Cell1 As Object, <[Optional]> Cell2 As Object) As Range
        Default ReadOnly Property Item(Cell1 As Object, <[Optional]> Cell2 As Object) As Range
        Sub Activate()
        Function Evaluate(Name As Object) As <Dynamic> Object
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0007"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface Worksheet
        Inherits _Worksheet
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0008"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface Range
        Inherits IEnumerable
        <Dynamic> Property Value2 As Object
        <Dynamic> Property Formula As Object
        <Dynamic> Property NumberFormat As Object
        <Dynamic> ReadOnly Property HasFormula As Object
        ReadOnly Property Row As Integer
        ReadOnly Property Column As Integer
        ReadOnly Property Count As Integer
        ReadOnly Property Cells As Range
        ReadOnly Property Rows As Range
        ReadOnly Property Columns As Range
        ReadOnly Property EntireRow As Range
        ReadOnly Property Worksheet As Worksheet
        ReadOnly Property Interior As Interior
        ReadOnly Property Offset(<[Optional]> RowOffset As Object, <[Optional]> ColumnOffset As Object) As Range
        ReadOnly Property Address(<[Optional]> RowAbsolute As Object, <[Optional]> ColumnAbsolute As Object, <[Optional]> ReferenceStyle As Object, <[Optional]> External As Object, <[Optional]> RelativeTo As Object) As String
        ReadOnly Property AddressLocal(<[Optional]> RowAbsolute As Object, <[Optional]> ColumnAbsolute As Object, <[Optional]> ReferenceStyle As Object, <[Optional]> External As Object, <[Optional]> RelativeTo As Object) As String
        <Dynamic> Default Property Item(RowIndex As Object, <[Optional]> ColumnIndex As Object) As Object
        Function Find(What As Object, <[Optional]> After As Object, <[Optional]> LookIn As Object, <[Optional]> LookAt As Object, <[Optional]> SearchOrder As Object, <[Optional]> SearchDirection As Object, <[Optional]> MatchCase As Object, <[Optional]> MatchByte As Object, <[Optional]> SearchFormat As Object) As Range
        Function FindNext(<[Optional]> After As Object) As Range
        Function Activate() As <Dynamic> Object
        Function Clear() As <Dynamic> Object
        Function ClearContents() As <Dynamic> Object
        Function AutoFormat(<[Optional]> Format As Object, <[Optional]> Number As Object, <[Optional]> Font As Object, <[Optional]> Alignment As Object, <[Optional]> Border As Object, <[Optional]> Pattern As Object, <[Optional]> Width As Object) As <Dynamic> Object
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C000B"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface CustomProperties
        Inherits IEnumerable
        Function Add(Name As String, Value As Object) As CustomProperty
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C000C"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface Interior
        <Dynamic> Property Color As Object
    End Interface

    <ComImport(), Guid("6C1B1C70-8E51-4F53-9E55-3A6B1B6C0009"), InterfaceType(ComInterfaceType.InterfaceIsDual)>
    Public Interface CustomProperty
        ReadOnly Property Name As String
        <Dynamic> Property Value As Object
    End Interface

    Public Enum XlReferenceStyle
        xlA1 = 1
        xlR1C1 = -4150
    End Enum

    Public Enum XlFindLookIn
        xlFormulas = -4123
        xlValues = -4163
    End Enum

    Public Enum XlLookAt
        xlWhole = 1
        xlPart = 2
    End Enum

    Public Enum XlSearchOrder
        xlByRows = 1
        xlByColumns = 2
    End Enum

    Public Enum XlSearchDirection
        xlNext = 1
        xlPrevious = 2
    End Enum

    Public Enum XlHAlign
        xlHAlignCenter = -4108
    End Enum

    Public Enum XlRangeAutoFormat
        xlRangeAutoFormatClassic1 = 1
        xlRangeAutoFormatTable1 = 21
    End Enum
End Namespace
