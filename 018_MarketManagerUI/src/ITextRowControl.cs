using MarketManager.Ui.ColumnAndRowAppearance;
using MarketManager.Ui.Look;

namespace MarketManager.Ui
{
    // Schnittstelle für Controls, die mit austauschbarer TextRowAppearance angezeigt werden
    public interface ITextRowControl
    {
        // Benutzerdefinierte Darstellung
        ColumnAndRowAppearanceSettings UserAppearanceSettings { get; set; }

        // Defaultdarstellung
        ITableTextRowAppearance DefaultAppearance { get; set; }

        // aktuelle Darstellung
        TextRowAppearance DisplayAppearance { get; }
   }
}
