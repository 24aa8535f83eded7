/*
 * Holds one static, settable IMainUi reference shared across the application.
 */
namespace MarketManager.Ui
{
    public class MainUi
    {
        public static IMainUi Instance;

        public MainUi()
        {
        }
    }
}
