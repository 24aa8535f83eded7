// Stand-in for ObroVik.MSO.ADXXLLModule, the base of an add-in's worksheet-function (XLL) module. Its
// functions are the public static methods of its nested XLLContainer class, each named by an
// ADXExcelFunctionDescriptor in the module's container. ADXLoader registers them with the host
// (OnBeforeFunctionAdd may veto one) and calls them by name, converting Excel's arguments.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Office.Interop.Excel;

namespace ObroVik.MSO
{
    public delegate void ADXExcelFunctionAdd_EventHandler(object sender, ADXExcelFunctionAddEventArgs e);

    public class ADXExcelFunctionAddEventArgs : EventArgs
    {
        public ADXExcelFunctionAddEventArgs(MethodInfo method)
        {
            this.Method = method;
        }

        public MethodInfo Method { get; private set; }

        public bool Cancel { get; set; }
    }

    /// <summary>The Excel C API calls that CallWorksheetFunction takes.</summary>
    public enum ADXExcelWorksheetFunction
    {
        xlfCaller,
        xlfActiveCell
    }

    public class ADXXLLModule : Component
    {
        /// <summary>The module the loader connected last.</summary>
        public static ADXXLLModule CurrentInstance { get; internal set; }

        public object HostApplication { get; internal set; }

        /// <summary>The in-memory Excel has no function wizard.</summary>
        public bool IsInFunctionWizard
        {
            get { return false; }
        }

        /// <summary>The registered functions by name, set by ADXLoader.</summary>
        internal Dictionary<string, MethodInfo> Functions { get; set; }

        /// <summary>The cell whose formula is being calculated, while ADXLoader calls a function.</summary>
        internal Range Caller { get; set; }

        public event ADXExcelFunctionAdd_EventHandler OnBeforeFunctionAdd;

        public virtual IContainer GetContainer()
        {
            return null;
        }

        // Registration of the XLL with Excel: the in-memory Excel loads modules through ADXLoader.
        public static void RegisterXLLInternal(Type t)
        {
        }

        public static void UnregisterXLLInternal(Type t)
        {
        }

        /// <summary>
        /// xlfCaller gives the calling cell, xlfActiveCell the active cell, as an ADXExcelRef; null
        /// when there is none (a call that does not come from a cell).
        /// </summary>
        public object CallWorksheetFunction(ADXExcelWorksheetFunction function)
        {
            Range cell = null;
            if (function == ADXExcelWorksheetFunction.xlfCaller)
            {
                cell = this.Caller;
            }
            else if (function == ADXExcelWorksheetFunction.xlfActiveCell && this.HostApplication is _Application)
            {
                cell = ((_Application)this.HostApplication).ActiveCell;
            }
            return cell == null ? null : new ADXExcelRef(cell);
        }

        internal bool RaiseBeforeFunctionAdd(MethodInfo method)
        {
            ADXExcelFunctionAddEventArgs args = new ADXExcelFunctionAddEventArgs(method);
            if (this.OnBeforeFunctionAdd != null)
            {
                this.OnBeforeFunctionAdd(this, args);
            }
            return !args.Cancel;
        }
    }
}
