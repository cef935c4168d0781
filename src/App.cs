using System.Collections.Generic;

namespace Obsalin
{
    /// <summary>Selector codes by tool; a name without a stored code is its own code.</summary>
    public static class App
    {
        static readonly Dictionary<string, string> codes = new Dictionary<string, string>();

        public static void IsiListKode(int toolId, int type, string name, string code)
        {
            codes[toolId + ":" + name] = code;
        }

        public static string ProsesCode(int toolId, string name)
        {
            return codes.TryGetValue(toolId + ":" + name, out var code) ? code : name;
        }
    }
}
