// Stand-in for ObroVik.Projects.Common.EquatableList<T> of the Excel add-in framework: the list that
// holds an RTD topic's strings (001). A plain List<T>.
using System.Collections.Generic;

namespace ObroVik.Projects.Common
{
    public class EquatableList<T> : List<T>
    {
    }
}
