/*
 * An XML-serializable list of worksheet elements, written under the root element
 * ArrayOfWorksheetElement.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRANODOR.Workspace.Serialize
{
    [Serializable]
    [XmlRoot("ArrayOfWorksheetElement")]
    public class WorksheetElementList : List<WorksheetElement>
    {

    }

}
