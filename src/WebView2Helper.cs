using System;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public static class WebView2Helper
    {
        /// <summary>Waits up to timeout milliseconds for the first element that the XPath finds; null when none comes.</summary>
        public static async Task<HtmlElement> WaitElementSafe(WebView2DevToolsContext driver, string xpath, bool safe, int timeout)
        {
            var end = DateTime.Now.AddMilliseconds(timeout);
            while (true)
            {
                var found = await FindElementsSafe(driver, xpath, safe);
                if (found.Length > 0)
                {
                    return found[0];
                }
                if (DateTime.Now >= end)
                {
                    return null;
                }
                await Task.Delay(250);
            }
        }

        /// <summary>With safe, a failing search (a bad expression, no page) finds nothing instead of throwing.</summary>
        public static async Task<HtmlElement[]> FindElementsSafe(WebView2DevToolsContext driver, string xpath, bool safe)
        {
            try
            {
                return await driver.XPathAsync(xpath);
            }
            catch (Exception) when (safe)
            {
                return new HtmlElement[0];
            }
        }
    }
}
