/*
 * A worksheet element identified only by its control's type, with empty file name, key and parent
 * name, plus saved AppWindowProperties.
 */
using BRANODOR.Serialize;
using System;

namespace BRANODOR.Workspace.Serialize
{
    [Serializable]
    public class UnlinkedWorksheetElement : WorksheetElement
    {
        public UnlinkedWorksheetElement()
        {

        }

        public UnlinkedWorksheetElement(object type)
            : base(type, string.Empty, string.Empty, string.Empty)
        {

        }

        public AppWindowProperties WindowProperties { get; set; }

    }

}
