/*
 * A WebView2 control that starts its engine, builds a DevTools DOM driver, hands it to its
 * FrmWithCallBack form and awaits that form's CallBack. InitFilterUrl needs CoreWebView2, so it
 * works only after InitDriver.
 */
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public class Browser : Microsoft.Web.WebView2.WinForms.WebView2
    {
        /// <summary>Starts the browser (proxy "" = none), makes the form's Driver and calls the form back.</summary>
        public async Task InitDriver(string proxy)
        {
            if (!string.IsNullOrEmpty(proxy))
            {
                // Creation properties take effect only when set before the engine is started
                // below.
                CreationProperties = new CoreWebView2CreationProperties { AdditionalBrowserArguments = "--proxy-server=" + proxy };
            }
            await EnsureCoreWebView2Async();
            var form = (FrmWithCallBack)FindForm();
            form.Driver = await CoreWebView2.CreateDevToolsContextAsync();
            await form.CallBack();
        }

        public void InitFilterUrl(string[] urls, CoreWebView2WebResourceContext context)
        {
            foreach (var url in urls)
            {
                CoreWebView2.AddWebResourceRequestedFilter(url, context);
            }
        }
    }
}
