using System;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Base of the attributes that tell ThemeValuesBase.Initialize how a theme element property is
    /// filled from the values of a value set. ParentName, where given, limits the attribute to the
    /// element held under that property name (for example "ToolBarButton").
    /// </summary>
    public abstract class ThemeValuesAttributeBase : Attribute
    {
        protected ThemeValuesAttributeBase(ThemeValuesId id, string parentName)
        {
            this.Id = id;
            this.ParentName = parentName;
        }

        public ThemeValuesId Id { get; private set; }

        public string ParentName { get; private set; }

        public bool AppliesTo(ThemeValuesId id)
        {
            return (this.Id & id) != 0;
        }
    }
}
