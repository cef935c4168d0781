// Stand-in for the Microsoft.Web.WebView2 members this project calls: the Edge WebView2 runtime can't be had here,
// so CoreWebView2 drives Debian's chromium headless through chromium-driver with Selenium.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using OpenQA.Selenium.Chrome;

namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2WebResourceContext { All }

    public class CoreWebView2
    {
        public readonly ChromeDriver Driver;
        readonly List<string> blocked = new List<string>();

        internal CoreWebView2(string arguments)
        {
            var service = ChromeDriverService.CreateDefaultService();
            service.HideCommandPromptWindow = true;
            service.SuppressInitialDiagnosticInformation = true;
            var options = new ChromeOptions();
            options.AddArguments("headless", "no-sandbox", "disable-gpu", "no-first-run", "disable-background-networking", "disable-component-update", "disable-sync");
            if (!string.IsNullOrEmpty(arguments)) options.AddArguments(arguments.Split(' '));
            Driver = new ChromeDriver(service, options);
        }

        /// <summary>
        /// Selenium waits here until the page has loaded, while WebView2's Navigate returns at
        /// once.
        /// </summary>
        public void Navigate(string uri)
        {
            Driver.Navigate().GoToUrl(uri);
        }

        /// <summary>The stand-in blocks every request that a filter matches.</summary>
        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext context)
        {
            // Each filter here blocks matching requests outright and ignores the context; in
            // WebView2 a filter blocks nothing and only raises WebResourceRequested for matching
            // requests.
            blocked.Add(uri);
            Driver.ExecuteChromeCommand("Network.enable", new Dictionary<string, object>());
            Driver.ExecuteChromeCommand("Network.setBlockedURLs", new Dictionary<string, object> { ["urls"] = blocked.ToArray() });
        }
    }

    public class CoreWebView2CreationProperties
    {
        public string AdditionalBrowserArguments { get; set; }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        public CoreWebView2 CoreWebView2 { get; private set; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public Task EnsureCoreWebView2Async()
        {
            if (CoreWebView2 == null) CoreWebView2 = new CoreWebView2(CreationProperties?.AdditionalBrowserArguments);
            return Task.FromResult(0);
        }

        protected override void Dispose(bool disposing)
        {
            CoreWebView2?.Driver.Quit();
            CoreWebView2 = null;
            base.Dispose(disposing);
        }
    }
}
