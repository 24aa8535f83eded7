using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using BRANODOR.Workspace;
using MarketManager.Core;
using MarketManager.Ui.Frame.Controls;
using MarketManager.Ui.Frame.Workspace.Serialize;

namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// A worksheet layout (.wsl file in the Layouts folder): the windows of a worksheet with their
    /// settings but without bookmark, style and instrument key (ControlData), the dock manager's
    /// layout (DockData), and the preview of the panes that the layout dialog draws.
    /// </summary>
    [Serializable]
    public class WorksheetLayout
    {
        public string ControlData { get; set; }

        public string DockData { get; set; }

        public WorksheetLayoutPreview Preview { get; set; }

        /// <summary>
        /// The file the layout was read from.
        /// </summary>
        [XmlIgnore]
        public string FileName { get; set; }

        /// <summary>
        /// The layout of the file, or null when the file is no layout.
        /// </summary>
        public static WorksheetLayout ReadXml(string fileName)
        {
            try
            {
                using (Stream stream = File.OpenRead(fileName))
                {
                    WorksheetLayout layout = new XmlSerializer(typeof(WorksheetLayout)).Deserialize(stream) as WorksheetLayout;
                    if (layout != null)
                    {
                        layout.FileName = fileName;
                        if (layout.Preview == null)
                        {
                            layout.Preview = new WorksheetLayoutPreview();
                        }
                        if (layout.Preview.Rectangles == null)
                        {
                            layout.Preview.Rectangles = new System.Drawing.RectangleF[0];
                        }
                    }
                    return layout;
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("WorksheetLayout: " + fileName + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes the layout of the worksheet (its windows' layout only) to the file.
        /// </summary>
        public static void WriteXml(Worksheet worksheet, string fileName)
        {
            SaveWorksheetAnswer answer = SaveWorksheetAnswer.None;
            List<Exception> exceptions;
            SingleWorksheetElement element = worksheet.SerializeCompleteWorksheet(false, true, ref answer, false, out exceptions);
            WorksheetLayout layout = new WorksheetLayout();
            layout.ControlData = element.ControlData;
            layout.DockData = element.DockData;
            layout.Preview = new WorksheetLayoutPreview(worksheet);
            using (Stream stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(WorksheetLayout)).Serialize(stream, layout);
            }
            layout.FileName = fileName;
        }
    }
}
