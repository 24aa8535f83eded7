/*
 * Abstract base for info objects that carry a settable IsHandled flag, initially false.
 */
namespace MarketManager.Core.AppInfos
{
    public abstract class AppInfoBase
    {
        bool isHandled = false;

        public bool IsHandled
        {
            get { return isHandled; }
            set { isHandled = value; }
        }
    }
}
