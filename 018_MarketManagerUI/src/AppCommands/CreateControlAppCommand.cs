/*
 * Asks MainUi to show a control of a given ControlType filled from a DataObject, then records the
 * outcome as a CreateControlAppCommandResult. The two shorter constructors only build the
 * DataObject. One wraps an instrument list into FieldLists, and the other passes an empty
 * DataObject. The queue helper calls IsExecutable before Execute. It is true only while
 * MainUi.Instance exists and the type is one of six chart or quote types. DebugText and the shared
 * GetDisplayText turn the carried data into a short log text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using MarketManager.Core.AppCommands;
using static MarketManager.Core.AppUtils;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.AppCommands
{
    public class CreateControlAppCommand : AppCommandBase
    {
        private const string traceClassId = "CreateControlAppCommand";

        private ControlType controlType;

        private DataObject dataObject;

        /// <summary>
        /// The callback goes to the base class. Both other constructors end up here.
        /// </summary>
        public CreateControlAppCommand(ExecutedCallback callback,
            ControlType controlType, DataObject dataObject)
            : base(callback)
        {
            this.controlType = controlType;
            this.dataObject = dataObject;
        }

        public CreateControlAppCommand(ExecutedCallback callback,
            ControlType controlType, List<string> instruments)
            : this(callback, controlType, GetDataObject(instruments))
        {
        }
        public CreateControlAppCommand(ExecutedCallback callback,
            ControlType controlType)
            : this(callback, controlType, new DataObject())
        {
        }

        /// <summary>
        /// Example: a FullQuote command with the field list "X" holding fields a and b gives
        /// "CreateControl: FullQuote; X: a, b". Without displayable data it gives just
        /// "CreateControl: FullQuote".
        /// </summary>
        public override string DebugText
        {
            get
            {
                string text = "CreateControl: " + controlType.ToString();
                string displayText = GetDisplayText(dataObject);
                if (displayText != null)
                {
                    text += "; " + displayText.ToString();
                }

                return text;
            }
        }

        /// <summary>
        /// A null or empty list yields a DataObject without FieldLists, so GetDisplayText returns
        /// null for it.
        /// </summary>
        private static DataObject GetDataObject(List<string> instruments)
        {
            DataObject dataObject = new DataObject();
            if (instruments != null && instruments.Count > 0)
            {
                dataObject.SetFieldLists(new FieldLists(instruments));
            }
            return dataObject;
        }

        /// <summary>
        /// FieldLists take precedence. When they are present, the FieldMetaDataList is never
        /// consulted. Each list is written as "key: id, id", and lists are joined with "; ".
        /// Example: lists A{x,y} and B{z} give "A: x, y; B: z". Without FieldLists, only the first
        /// metadata Id is returned. A null object, or one carrying neither kind of data, gives
        /// null.
        /// </summary>
        internal static string GetDisplayText(DataObject dataObject)
        {
            if (dataObject != null)
            {
                if (dataObject.ContainsFieldLists())
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    FieldLists fieldLists = dataObject.GetFieldLists();
                    foreach (KeyValuePair<string, FieldList> keyValuePair in fieldLists)
                    {
                        if (stringBuilder.Length > 0)
                        {
                            stringBuilder.Append("; ");
                        }
                        stringBuilder.Append(keyValuePair.Key);
                        stringBuilder.Append(": ");
                        int i = 0;
                        foreach (Field field in keyValuePair.Value)
                        {
                            // The post-increment makes the test false only for the first field, so
                            // no comma comes before it.
                            if (i++ > 0)
                            {
                                stringBuilder.Append(", ");
                            }
                            stringBuilder.Append(field.MetaData.Id);
                        }
                    }
                    return stringBuilder.ToString();
                }
                if (dataObject.ContainsFieldMetaDataList())
                {
                    FieldMetaDataList fieldMetaDataList = dataObject.GetFieldMetaDataList();
                    if (fieldMetaDataList != null && fieldMetaDataList.Count > 0)
                    {
                        return fieldMetaDataList[0].Id;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Every ControlType not listed, Unknown included, reports false. If MainUi.Instance is
        /// missing, all types report false.
        /// </summary>
        public override bool IsExecutable
        {
            get 
            {
                if (MainUi.Instance != null)
                {
                    switch (controlType)
                    {
                        case ControlType.FullQuote:
                        case ControlType.QuoteIndex:
                        case ControlType.QuoteList:
                        case ControlType.HistoricalChart:
                        case ControlType.IntradayChart:
                        case ControlType.ChainChart:
                            return true;
                        default:
                            // ControlType hier nicht beachtet
                            break;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// A result is stored on every path. It holds false and a null control when MainUi is
        /// missing or ShowControl throws. The exception is logged and not passed on.
        /// </summary>
        public override void Execute()
        {
            bool succeeded = false;
            Control control = null;

            if (MainUi.Instance != null)
            {
                try
                {
                    control = MainUi.Instance.ShowControl(controlType, dataObject);
                    succeeded = true;
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }

            // The result is assigned before base.Execute, so the base call runs with this run's
            // outcome already in place.
            result = new CreateControlAppCommandResult(succeeded, control);
            base.Execute();
        }
    }
}
