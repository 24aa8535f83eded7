// Stand-in for the framework's toolbox attribute (ObroVik.Projects.Common.ADXToolBoxItemAttribute):
// names the component type and its toolbox bitmaps; design-time only.
using System;

namespace ObroVik.Projects.Common
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ADXToolBoxItemAttribute : Attribute
    {
        public ADXToolBoxItemAttribute(Type componentType, string[] bitmaps)
        {
        }
    }
}
