// Stand-in for the loader through which Office reaches the modules of the Excel add-in framework
// (Office loads an add-in through the framework's loader, not the module itself). The host program
// that plays Excel's part calls it:
//   ADXLoader.Connect(addinModule, excel)      sets HostApplication and CurrentInstance, raises
//                                              AddinInitialize, attaches the ADXExcelAppEvents
//                                              components, creates the task panes, raises
//                                              AddinStartupComplete;
//   ADXLoader.Click(addinModule, "B_CONNECT")  clicks a ribbon control, named by its Id or by the
//                                              module's field that holds it (a gallery also takes the
//                                              selected item's Id);
//   ADXLoader.Disconnect(addinModule)          raises AddinBeginShutdown, detaches, closes the panes;
//   ADXLoader.Connect(xllModule, excel)        registers the worksheet functions and returns their names;
//   ADXLoader.CallFunction(xllModule, name, callerCell, args)
//                                              calls one, as Excel does when it calculates the cell.
// RTD server modules need no loader: Excel calls them through IRtdServer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using ObroVik.XL;

namespace ObroVik.MSO
{
    public static class ADXLoader
    {
        /// <summary>The value Excel shows as #VALUE!, as a COM error value.</summary>
        private const int ErrorValue = -2146826273;

        public static void Connect(ADXAddinModule module, object hostApplication)
        {
            module.HostApplication = hostApplication;
            ADXAddinModule.CurrentInstance = module;
            module.RaiseAddinInitialize();
            foreach (object component in Components(module.GetContainer()))
            {
                if (component is ADXExcelAppEvents && hostApplication is Application)
                {
                    ((ADXExcelAppEvents)component).Attach((Application)hostApplication);
                }
                if (component is ADXExcelTaskPanesManager)
                {
                    ((ADXExcelTaskPanesManager)component).CreatePanes();
                }
            }
            module.RaiseAddinStartupComplete();
        }

        public static void Disconnect(ADXAddinModule module)
        {
            module.RaiseAddinBeginShutdown();
            foreach (object component in Components(module.GetContainer()))
            {
                if (component is ADXExcelAppEvents)
                {
                    ((ADXExcelAppEvents)component).Detach();
                }
                if (component is ADXExcelTaskPanesManager)
                {
                    ((ADXExcelTaskPanesManager)component).DestroyPanes();
                }
            }
            module.UninstallControls();
            module.HostApplication = null;
            if (ADXAddinModule.CurrentInstance == module)
            {
                ADXAddinModule.CurrentInstance = null;
            }
        }

        /// <summary>
        /// Clicks an enabled, visible ribbon control; returns false when there is no such control, as
        /// the ribbon offers no way to click it.
        /// </summary>
        public static bool Click(ADXAddinModule module, string control, string selectedId = null)
        {
            ADXRibbonComponent found = null;
            foreach (object component in Components(module.GetContainer()))
            {
                ADXRibbonComponent ribbonControl = component as ADXRibbonComponent;
                if (ribbonControl != null && (ribbonControl.Id == control || FieldName(module, ribbonControl) == control))
                {
                    found = ribbonControl;
                }
            }
            if (found == null || !found.Enabled || !found.Visible)
            {
                return false;
            }
            bool clicked = false;
            module.Run(() => clicked = found.Click(selectedId));
            return clicked;
        }

        private static string FieldName(object module, object value)
        {
            for (Type type = module.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(module) == value)
                    {
                        return field.Name;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Registers the module's worksheet functions: each ADXExcelFunctionDescriptor names a public
        /// static method of the module's nested XLLContainer class; OnBeforeFunctionAdd may veto it.
        /// A descriptor without such a method is left out.
        /// </summary>
        public static IList<string> Connect(ADXXLLModule module, object hostApplication)
        {
            module.HostApplication = hostApplication;
            ADXXLLModule.CurrentInstance = module;
            Dictionary<string, MethodInfo> functions = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
            Type container = module.GetType().GetNestedType("XLLContainer", BindingFlags.Public | BindingFlags.NonPublic);
            foreach (object component in Components(module.GetContainer()))
            {
                ADXExcelFunctionDescriptor descriptor = component as ADXExcelFunctionDescriptor;
                MethodInfo method = descriptor == null || container == null || descriptor.FunctionName == null ? null
                    : container.GetMethod(descriptor.FunctionName, BindingFlags.Public | BindingFlags.Static);
                if (method != null && module.RaiseBeforeFunctionAdd(method))
                {
                    functions[descriptor.FunctionName] = method;
                }
            }
            module.Functions = functions;
            return new List<string>(functions.Keys);
        }

        /// <summary>
        /// Calls a registered function for the cell caller. An argument is a value, Type.Missing, or a
        /// Range: a parameter of type object takes a range as ADXExcelRef, or, when its descriptor says
        /// AcceptAsArray, as its values (a zero-based array; one value comes as a one-element array);
        /// typed parameters take the cell's value converted. An omitted argument comes as "", 0, false,
        /// 30 Dec 1899 or Type.Missing. Errors come back as #VALUE!.
        /// </summary>
        public static object CallFunction(ADXXLLModule module, string functionName, Range caller, object[] args)
        {
            MethodInfo method;
            if (module.Functions == null || !module.Functions.TryGetValue(functionName, out method))
            {
                return new ErrorWrapper(ErrorValue);
            }
            ADXExcelFunctionDescriptor descriptor = null;
            foreach (object component in Components(module.GetContainer()))
            {
                ADXExcelFunctionDescriptor candidate = component as ADXExcelFunctionDescriptor;
                if (candidate != null && string.Equals(candidate.FunctionName, functionName, StringComparison.OrdinalIgnoreCase))
                {
                    descriptor = candidate;
                }
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            Range previousCaller = module.Caller;
            try
            {
                for (int i = 0; i < parameters.Length; i++)
                {
                    bool asArray = descriptor != null && i < descriptor.ParameterDescriptors.Count && descriptor.ParameterDescriptors[i].AcceptAsArray;
                    values[i] = ConvertArgument(i < args.Length ? args[i] : Type.Missing, parameters[i].ParameterType, asArray);
                }
                module.Caller = caller;
                object result = method.Invoke(null, values);
                return result is DateTime ? ((DateTime)result).ToOADate() : result;
            }
            catch (Exception)
            {
                return new ErrorWrapper(ErrorValue);
            }
            finally
            {
                module.Caller = previousCaller;
            }
        }

        private static object ConvertArgument(object argument, Type type, bool asArray)
        {
            Range range = argument as Range;
            if (type == typeof(object))
            {
                if (range != null && !asArray)
                {
                    return new ADXExcelRef(range);
                }
                object value = range != null ? range.Value2 : argument;
                if (!asArray)
                {
                    return value is int ? new ADXExcelError() : value;
                }
                Array cells = value as Array;
                if (cells == null)
                {
                    return new object[] { value is int ? new ADXExcelError() : value };
                }
                object[,] result = new object[cells.GetLength(0), cells.GetLength(1)];
                for (int row = 0; row < cells.GetLength(0); row++)
                {
                    for (int column = 0; column < cells.GetLength(1); column++)
                    {
                        object cell = cells.GetValue(row + cells.GetLowerBound(0), column + cells.GetLowerBound(1));
                        result[row, column] = cell is int ? new ADXExcelError() : cell;
                    }
                }
                return result;
            }
            object scalar = range != null ? range.Value2 : argument;
            if (scalar is Array)
            {
                IEnumerator first = ((Array)scalar).GetEnumerator();
                scalar = first.MoveNext() ? first.Current : null;
            }
            if (scalar is int)
            {
                throw new ArgumentException("error value");
            }
            if (scalar == null || scalar == Type.Missing)
            {
                return type == typeof(string) ? "" : type == typeof(DateTime) ? DateTime.FromOADate(0) : Activator.CreateInstance(type);
            }
            // Text is read as Excel reads it, in the user's culture.
            if (type == typeof(DateTime))
            {
                return scalar is double ? DateTime.FromOADate((double)scalar) : Convert.ToDateTime(scalar, CultureInfo.CurrentCulture);
            }
            return Convert.ChangeType(scalar, type, scalar is string ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
        }

        private static IEnumerable Components(IContainer container)
        {
            return container == null ? (IEnumerable)new object[0] : new ArrayList(container.Components);
        }
    }
}
