/*
 * Contract for a pluggable store of seven settings: enabled flag, user id, password, port, proxy,
 * user agent and config path. Each getter reports success and delivers the value through an out
 * parameter; each setter reports success.
 */
namespace MarketManager.Core.Util.MscDataCore
{
    public interface IMscDataCoreHelper
    {
        bool GetIsEnabled(out bool value);

        bool SetIsEnabled(bool value);

        bool GetUserId(out string value);

        bool SetUserId(string value);

        bool GetPassword(out string value);

        bool SetPassword(string value);

        bool GetPort(out int value);

        bool SetPort(int value);

        bool GetProxy(out string value);

        bool SetProxy(string value);

        bool GetUserAgent(out string value);

        bool SetUserAgent(string value);

        bool GetConfigPath(out string value);

        bool SetConfigPath(string value);
    }
}
