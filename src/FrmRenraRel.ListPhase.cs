/*
 * Scrapes a paged list of results in a WebView2 page into Session.Targets, one page per pass of an
 * endless loop. Each pass resolves its XPath expressions through App.ProsesCode and waits for the
 * first row. It reads a name and link from each row and adds new targets until Session.TargetLimit
 * is reached. Then it locates the last page link, builds an XPath for the next page number and
 * clicks it. It stops when rows, cards or the next link are missing, and logs the last step
 * reached if anything throws.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public partial class FrmRenraRel : FrmWithCallBack
    {
        /// <summary>
        /// The loop ends through a return or a break, or through the catch; a continue happens only
        /// after the next page has been activated.
        /// </summary>
        private async Task ProcessAsync()
        {
            // Updated before each stage so that the catch block can report how far the current
            // page got when an exception occurred.
            int step = 0;

            // Created once and reused for every row; only Name and Url are assigned when a row has
            // a link, so the values from an earlier row stay in place when a later row has none.
            DataList item = new DataList();

            try
            {
                while (true)
                {
                    step = 2;

                    // In development mode, entries under code 201 are registered for ToolId before
                    // the XPath lookups below.
                    if (IsDevelopment)
                    {
                        App.IsiListKode(ToolId, 201, "class", "btn btn-sm btn-primary link-block");
                        App.IsiListKode(ToolId, 201, "class", "btn--UQDNP");
                        App.IsiListKode(ToolId, 201, Module1.SERT("⤔⤶⤧⤟⤺⤠⤧⤌⤝⤲⤾⤲⤆⤡⤿", 6039891), "Layout-sc-1xcs6mc-0 jPQQOo");
                        App.IsiListKode(ToolId, 201, Module1.SERT("\u0991\u09B3ঢচিথঢউআষ\u09B1িসষঢিহস", 1070664150), "15");
                        App.IsiListKode(ToolId, 201, "maxlength", "140");
                    }

                    // Each lookup result is used as an XPath; a null or empty result is replaced
                    // by an empty string, so later calls never receive null.
                    string rowsXPath = App.ProsesCode(ToolId, "//*[contains(concat(' ', @class, ' '),' c2fa36411fa54b6396ce2c91df309b79 ')]//ancestor::tr[1]//following-sibling::tr");
                    if (rowsXPath.IsNullOrEmpty())
                    {
                        rowsXPath = "";
                    }

                    string itemsXPath = App.ProsesCode(ToolId, Module1.SERT("฿ฝฌิฑซฌวิฑซฌัฌฝต", 360975992));
                    if (itemsXPath.IsNullOrEmpty())
                    {
                        itemsXPath = "";
                    }

                    string nameXPath = App.ProsesCode(ToolId, "//*[contains(concat(' ', @class, ' '),' c2fa36411fa54b6396ce2c91df309b79 ')]//ancestor::tr[1]//following-sibling::tr//a");
                    if (nameXPath.IsNullOrEmpty())
                    {
                        nameXPath = "";
                    }

                    string cardsXPath = App.ProsesCode(ToolId, "//*[contains(concat(' ', @class, ' '),' d35a6645bcbf49f3a4bf9885ef5db5ee ')]//div//div[contains(concat(' ', @class, ' '),' srp-card__content ')]");
                    if (cardsXPath.IsNullOrEmpty())
                    {
                        cardsXPath = "";
                    }

                    string pageLinksXPath = App.ProsesCode(ToolId, "//*[contains(concat(' ', @class, ' '),' d588d36df2b64ed69448cd0072a01deb ')]//a");
                    if (pageLinksXPath.IsNullOrEmpty())
                    {
                        pageLinksXPath = "";
                    }

                    step = 3;
                    // Waits for the first row, passing 30000 as the limit; a null result means the
                    // list never appeared, so scraping is stopped and the method returns.
                    var firstRow = await WebView2Helper.WaitElementSafe(Driver, rowsXPath, true, 30000);
                    if (firstRow == null)
                    {
                        AddLog(Module1.SERT("硥硠硖硧硥", 1098607417), Module1.SERT("⭃⭤⭬⭥", 303246090), true);
                        StopScrape();
                        return;
                    }
                    // Row items are searched relative to the first row, not to the whole document.
                    var items = await firstRow.XPathAsync(itemsXPath);

                    // No items on the page also stops scraping, the same way a missing first row
                    // does.
                    if (items.Length == 0)
                    {
                        AddLog(Module1.SERT("覧見覴覸覥", 1386196092), Module1.SERT("ﶵﶒﶚﶓ", 1911881212), true);
                        StopScrape();
                        return;
                    }

                    step = 4;
                    foreach (var listItem in items)
                    {
                        // Checked before each row, so no more than TargetLimit targets are
                        // collected, even partway through a page.
                        if (Session.Targets.Count >= Session.TargetLimit)
                            break;

                        await listItem.EvaluateFunctionAsync(Module1.SERT("讧讳讽讻讧讯", 446033516));

                        step = 5;
                        var names = await listItem.XPathAsync(nameXPath);
                        if (names.Length > 0)
                        {
                            item.Name = await names[0].GetInnerTextAsync();
                            item.Url = await names[0].GetAttributeAsync(Module1.SERT("耎耔考耀", 1694269542));
                        }

                        step = 7;
                        // Rows without a link are skipped; when the link text is empty, the Url
                        // serves as the name.
                        if (!string.IsNullOrEmpty(item.Url))
                        {
                            if (item.Name.IsNullOrEmpty())
                            {
                                item.Name = item.Url;
                            }

                            string extId = item.Url;

                            // ExtId is the part after the first separator when the Url contains
                            // one, otherwise the whole Url; for example a Url made of A, the
                            // separator and B gives B.
                            if (!string.IsNullOrEmpty(extId))
                            {
                                string[] urlParts = extId.Split(Module1.SERT("뚴", 2059450009), StringSplitOptions.None);
                                if (urlParts.Length > 1)
                                {
                                    extId = urlParts[1];
                                }
                            }

                            step = 8;
                            // Duplicates are detected by ExtId only, so the same entry seen again
                            // on a later page is not added twice.
                            if (Session.Targets.Where(t => t.ExtId == extId).Count() == 0)
                            {
                                // Links starting with the given prefix are treated as relative and
                                // prefixed with UrlUtama before the target is stored.
                                if (item.Url.StartsWith(Module1.SERT("\uFFD1", 761004030)))
                                {
                                    item.Url = $"{UrlUtama}{item.Url}";
                                }
                                Session.Targets.Add(new LeadTarget(extId, item.Name, item.Url, ToolCode, Session.SearchKeyword));
                            }
                        }
                    }

                    step = 9;
                    // Debug-only summary of the page number, the rows found on this page and the
                    // running total of targets.
                    if (Session.IsDebug) AddLog(
                    string.Format(Module1.SERT("䤧䤴䤦䤫䤢䤩䤤ㄧ㔴{0}中串丩丠串丣丨丩ㄧ၄ህ䤴䤦䤫䤢䤩䤤{1}中串一丩与串丨 {2}", 688797037), Session.Page, items.Length, Session.Targets.Count),
                    Module1.SERT("辭辊辂辋", 1382060004), true);

                    step = 10;
                    var cards = await WebView2Helper.FindElementsSafe(Driver, cardsXPath, true);

                    // Without any cards the limit message is logged and the method returns without
                    // calling StopScrape.
                    if (cards.Length == 0)
                    {
                        AddLog(Sunny.UI.BaseConfig<CT>.Current.LimitResults, Module1.SERT("辈辯辧辮", 183734209), true);
                        return;
                    }

                    step = 11;
                    // Pagination is attempted only while fewer targets than TargetLimit have been
                    // collected.
                    if (Session.Targets.Count < Session.TargetLimit)
                    {
                        step = 12;
                        var pageLinks = await cards.Last().XPathAsync(pageLinksXPath);
                        if (pageLinks.Length > 0)
                        {
                            step = 13;
                            var lastPageLink = pageLinks.Last();

                            // The script runs on the last page link and receives the first page
                            // link as its argument; its string result is taken as the current page
                            // number.
                            string pageNo = await lastPageLink.EvaluateFunctionAsync<string>(
                                    Module1.SERT("ᖋᗎᗓᗐᗎᖋᗀᖇᖀᖀᖋᖜᖺᖋᖖᖚ", 440407534),
                                    new object[] { pageLinks[0] }
                                );

                            step = 14;
                            // Advances the page number, for example "3" becomes "4"; a non-numeric
                            // result makes int.Parse throw, and the catch reports step 14.
                            pageNo = (int.Parse(pageNo) + 1).ToString();

                            if (IsDevelopment)
                            {
                                App.IsiListKode(ToolId, 201, Module1.SERT("", 25174186), Module1.SERT("", 1453562094));
                            }

                            // The next-page XPath contains a placeholder that is replaced by the
                            // new page number, both in the configured value and in the fallback.
                            string nextPageXPath = App.ProsesCode(ToolId, Module1.SERT("", 2076030538));
                            if (nextPageXPath.IsNullOrEmpty())
                            {
                                nextPageXPath = Module1.SERT("", 1555361096);
                                nextPageXPath = nextPageXPath.Replace(Module1.SERT("ႛႰႁႇႅႩႎႝ", 2073039072), pageNo);
                            }
                            else
                            {
                                nextPageXPath = nextPageXPath.Replace(Module1.SERT("", 561302838), pageNo);
                            }

                            step = 15;
                            // The next-page link is searched inside the last card only; if none
                            // matches, the limit message is logged and the loop breaks.
                            var itemArrayNext = await cards.Last().XPathAsync(nextPageXPath);
                            if (itemArrayNext.Length > 0)
                            {
                                step = 16;
                                var itemNext = itemArrayNext[0];

                                await itemNext.EvaluateFunctionAsync(
                                    Module1.SERT("瑧瑳瑵瑶问资ค代险陥陨险陳陬陥陳陪" +
                                    "徬妌奋娒奏她奄奉婈婇婏婍婙婌", 1804989259));

                                // Pauses for a random number of seconds between the configured
                                // minimum and maximum, multiplied by 1000 to get milliseconds,
                                // between the two scripts run on the link.
                                await Task.Delay(new RandomGenerator().RandomNumber(Session.Cfg.IntervalNextPageMin, Session.Cfg.IntervalNextPageMax) * 1000);

                                await itemArrayNext[0].EvaluateFunctionAsync(
                                    Module1.SERT("婤婁婘婚婤婆婈婐婐婤媄媌婤媂媄完婰婂婓婝" +
                                    "婚", 368197030));

                                // A fixed three-second wait lets the next page load before the
                                // loop looks for its first row again.
                                await Task.Delay(3000);

                                // Session.Page is incremented only after the next page has been
                                // activated.
                                Session.Page += 1;
                                continue;
                            }

                            AddLog(Sunny.UI.BaseConfig<CT>.Current.LimitResults, Module1.SERT("桶桑桙桐", 434792511), true);
                        }
                    }

                    break;
                }
            }
            catch (Exception ex)
            {
                // The step and the exception message are logged, and the method ends without
                // calling StopScrape.
                AddLog(string.Format(Module1.SERT("ﶡﶂﶊﶃﶡﶆﶌﶌﶡﶆﶛﶛﶡ﶐ﶓﶜﶓﶄﶛﶓﶜﶖ", 586673774), step, ex.Message), Module1.SERT("\uE9A6\uE991\uE991\uE98C\uE991", 1352853987), true);
            }
        }
    }
}
