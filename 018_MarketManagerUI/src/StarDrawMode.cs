/*
 * Four star drawing modes, with Unknown first and thus the default value.
 */
namespace MarketManager.Ui
{
    public enum StarDrawMode
    {
        Unknown,
        Default,
        Edg,
        MorningStar
    }
}
