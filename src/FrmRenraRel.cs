/*
 * Collects leads by opening target pages in an embedded WebView2 browser and reading each page's
 * address and phone into a session that persists between runs. The constructor restores the
 * session from its file, or creates a new one, and binds the result and log grids to its lists.
 * CallBack fills the target list through ProcessAsync when it is empty, then GetDetail visits each
 * remaining target. When the form is shown, ApplyByStatus resumes a run whose LastProcess matches
 * the detail-stage marker. ApplyStopped resets the controls and saves the session.
 */
using Mapster;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmRenraRel : FrmWithCallBack
    {
        /// <summary>
        /// Named lists are stored as JSON next to the executable, mapping a generated key to the
        /// display name.
        /// </summary>
        string ListFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lists.json");

        public FrmRenraRel(FrmMenu frmMenu, Account account, string urlUtama)
        {
            InitializeComponent();
            FrmMenu = frmMenu;
            Account = account;
            UrlUtama = urlUtama;
            Session = File.Exists(SessionFile)
                ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile))
                : new AppSession(ToolCode, Text, new AppSettings());
            // The grids share the session's own collections, so adding a lead updates the grid and
            // the session together.
            Result.Datas = Session.Results;
            Log.Datas = Session.Logs;
            LoadLists();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ApplyByStatus();
        }

        internal override async Task CallBack()
        {
            SetFilterByConfig();
            // Targets are collected only once, so a resumed session goes straight to reading
            // details.
            if (Session.Targets.Count == 0)
            {
                Browser.CoreWebView2.Navigate(UrlUtama);
                await ProcessAsync();
            }
            GetDetail();
        }

        /// <summary>Reads the page of each target that has no lead yet, then ends the run.</summary>
        async void GetDetail()
        {
            try
            {
                // A target counts as done when a lead with the same ExtId exists, so resuming
                // skips pages already read.
                var todo = Session.Targets.Where(t => !Result.Datas.Any(l => l.ExtId == t.ExtId)).ToList();
                // With pages left but no driver, it starts the driver and returns without reading
                // any page.
                if (todo.Count > 0 && Driver == null)
                {
                    await Browser.InitDriver("");
                    return;
                }
                // This marker is what ApplyByStatus compares against to resume the detail stage
                // after a restart.
                Session.LastProcess = Module1.SERT("", 38108556);
                Progres.Maximum = Session.Targets.Count;
                Progres.Value = Progres.Maximum - todo.Count;
                foreach (var target in todo)
                {
                    if (!Session.IsProcessing)
                    {
                        // Returning here skips StopScrape, because the stop action has already
                        // applied the stopped state.
                        return;
                    }
                    Browser.CoreWebView2.Navigate(target.Url);
                    var address = await WebView2Helper.WaitElementSafe(Driver, App.ProsesCode(ToolId, "//*[@class='address']"), true, 30000);
                    var phones = await WebView2Helper.FindElementsSafe(Driver, App.ProsesCode(ToolId, "//*[@class='phone']"), true);
                    // Mapster copies the target's matching properties into the lead before the
                    // scraped fields are added.
                    var lead = target.Adapt<Lead>();
                    // Only the first phone element is kept, and a page with none gets an empty
                    // string.
                    lead.Phone = phones.Length > 0 ? await phones[0].GetInnerTextAsync() : "";
                    lead.Address = address == null ? "" : await address.GetInnerTextAsync();
                    Result.AddData(lead);
                    DoProgress();
                    // The pause is a random number of seconds between the configured minimum and
                    // maximum, converted to milliseconds.
                    await Task.Delay(new RandomGenerator().RandomNumber(Session.Cfg.IntervalDetailMin, Session.Cfg.IntervalDetailMax) * 1000);
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the whole loop, and the run is still stopped and saved below.
                AddLog(ex.Message, "Error", true);
            }
            StopScrape();
        }

        void StopScrape()
        {
            ApplyStopped();
        }

        void BtnProses_Click(object sender, EventArgs e)
        {
            if (Session.IsProcessing)
            {
                StopScrape();
            }
            else
            {
                StartProcess();
            }
        }

        void LoadLists()
        {
            SaveToList.Nodes.Clear();
            foreach (var list in ReadLists())
            {
                // Each entry adds a tree node whose key is the stored key and whose text is the
                // list name.
                SaveToList.Nodes.Add(list.Key, list.Value);
            }
        }

        Dictionary<string, string> ReadLists()
        {
            return File.Exists(ListFile)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(ListFile))
                : new Dictionary<string, string>();
        }

        void BtnAddList_Click(object sender, EventArgs e)
        {
            string name = "";
            if (InputStringDialog(ref name, "List name") && !name.IsNullOrEmpty())
            {
                var lists = ReadLists();
                // A new hyphen-free GUID key keeps each entry separate, so two lists can have the
                // same name.
                lists[Guid.NewGuid().ToString("N")] = name;
                File.WriteAllText(ListFile, JsonConvert.SerializeObject(lists, Formatting.Indented));
                LoadLists();
            }
        }

        void BtnOtherOptions_Click(object sender, EventArgs e)
        {
            using (var frm = new FrmIndonetworkCoIdSetting(Session.Cfg))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    SaveSession(false);
                }
            }
        }

        void BtnExportToExcel_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "CSV|*.csv", FileName = "leads.csv" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Each value is quoted with inner quotes doubled, so a"b becomes "a""b" and
                    // null becomes "".
                    Func<string, string> cell = v => "\"" + (v ?? "").Replace("\"", "\"\"") + "\"";
                    var rows = Result.Datas.Select(l => string.Join(",", new[] { l.Name, l.Phone, l.Address, l.Url }.Select(cell)));
                    File.WriteAllLines(dialog.FileName, new[] { "Name,Phone,Address,Url" }.Concat(rows));
                }
            }
        }

        void ApplyByStatus()
        {
            BtnContinue.Visible = false;
            // Only a session saved during the detail stage resumes by itself, with inputs locked
            // and timers running.
            if (Session.LastProcess == Module1.SERT("", 38108556))
            {
                Category.Enabled = false;
                LimitResults.Enabled = false;
                SaveToList.Enabled = false;
                BtnOtherOptions.Enabled = false;
                BtnActions.Enabled = false;
                Progres.Visible = true;
                BtnExportToExcel.Visible = false;
                Session.IsProcessing = true;
                Session.IsStopScroll = true;
                BtnProses.Text = BaseConfig<CT>.Current.Stop;
                BtnProses.Enabled = true;
                timerSaveSetting.Enabled = true;
                timerSaveToDb.Enabled = true;
                GetDetail();
            }
        }

        void HandleWaiting()
        {
            TimerWaiting.Stop();
            Waiting.Visible = false;
        }

        void SetFilterByConfig()
        {
            if (!string.IsNullOrEmpty(Session.Cfg.FilterUrls))
            {
                // StringSplitOptions.None keeps empty pieces, so a separator at either end adds an
                // empty filter entry.
                var cutUrl = Session.Cfg.FilterUrls.Split(Module1.SERT("\uDEF9", 1027202693), StringSplitOptions.None);
                Browser.InitFilterUrl(cutUrl, CoreWebView2WebResourceContext.All);
            }
        }

        void ApplyStopped()
        {
            Session.IsStopScroll = true;
            Session.IsProcessing = false;
            Category.Enabled = true;
            LimitResults.Enabled = true;
            SaveToList.Enabled = true;
            BtnAddList.Enabled = true;
            BtnRefreshList.Enabled = true;
            BtnOtherOptions.Enabled = true;
            BtnActions.Enabled = true;
            BtnProses.Text = BaseConfig<CT>.Current.Start;
            BtnProses.Enabled = true;
            Progres.Visible = false;
            // Export is offered only once at least one lead exists.
            BtnExportToExcel.Visible = Result.Datas.Count > 0;
            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled = false;
            // Saving after each stop keeps the stop time, flags and results on disk for the next
            // start.
            Session.LastUpdate = DateTime.Now;
            SaveSession(false);
        }

        void DoProgress()
        {
            Progres.Value = Progres.Value + 1;
        }

    }
}
