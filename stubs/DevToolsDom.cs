// Stand-in for the WebView2.DevTools.Dom members this project calls, over the Selenium driver of the CoreWebView2 stand-in.
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;

namespace WebView2.DevTools.Dom
{
    public static class CoreWebView2Extensions
    {
        public static Task<WebView2DevToolsContext> CreateDevToolsContextAsync(this CoreWebView2 core)
        {
            return Task.FromResult(new WebView2DevToolsContext(core.Driver));
        }
    }

    public class WebView2DevToolsContext
    {
        readonly ChromeDriver driver;

        internal WebView2DevToolsContext(ChromeDriver driver)
        {
            this.driver = driver;
        }

        /// <summary>
        /// Runs the Selenium search at once and returns an already finished task; the library sends
        /// the query to the browser and completes later.
        /// </summary>
        public Task<HtmlElement[]> XPathAsync(string expression)
        {
            return Task.FromResult(driver.FindElements(By.XPath(expression)).Select(e => new HtmlElement(driver, e)).ToArray());
        }
    }

    public class HtmlElement
    {
        readonly ChromeDriver driver;
        readonly IWebElement element;

        internal HtmlElement(ChromeDriver driver, IWebElement element)
        {
            this.driver = driver;
            this.element = element;
        }

        /// <summary>As in the browser, an expression that starts with // searches the whole document.</summary>
        public Task<HtmlElement[]> XPathAsync(string expression)
        {
            return Task.FromResult(element.FindElements(By.XPath(expression)).Select(e => new HtmlElement(driver, e)).ToArray());
        }

        public Task EvaluateFunctionAsync(string script, params object[] args)
        {
            return EvaluateFunctionAsync<object>(script, args);
        }

        /// <summary>Calls the function with this element first, then the arguments.</summary>
        public Task<T> EvaluateFunctionAsync<T>(string script, params object[] args)
        {
            var all = new object[] { element }.Concat(args.Select(a => a is HtmlElement h ? h.element : a)).ToArray();
            return Task.FromResult((T)driver.ExecuteScript($"return ({script}).apply(null, arguments)", all));
        }

        public Task<string> GetInnerTextAsync()
        {
            return EvaluateFunctionAsync<string>("e => e.innerText");
        }

        public Task<string> GetAttributeAsync(string name)
        {
            return EvaluateFunctionAsync<string>("(e, n) => e.getAttribute(n)", name);
        }
    }
}
