/*
 * An XML-serializable list of unlinked worksheet elements, written under the root element
 * ArrayOfUnlinkedWorksheetElement.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRANODOR.Workspace.Serialize
{
    [Serializable]
    [XmlRoot("ArrayOfUnlinkedWorksheetElement")]
    public class UnlinkedWorksheetElementList : List<UnlinkedWorksheetElement>
    {

    }

}
