using System.Collections.Generic;
using System.IO;

namespace MarketManager.Core
{
    /// <summary>
    /// The user agent strings by key, from Properties/UserAgents.xml beside the program.
    /// </summary>
    public class UserAgents : Dictionary<string, string>
    {
        internal UserAgents(string directory)
        {
            SettingsBase.ReadFile(Path.Combine(directory, "UserAgents.xml"), this);
        }
    }
}
