/*
 * xUnit tests drive the Leads window end to end against a local Python static server that serves
 * stubs/site. Each test deletes the session and lists files, optionally writes a session, opens
 * the window through the menu's button and then pumps the WinForms message loop with Until while
 * the browser works. Dialogs are answered by a timer that finds the modal form while the click's
 * ShowDialog is running. One Site instance serves the whole class, so its request log spans tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin;
using Sunny.UI;
using Xunit;

public class Site : IDisposable
{
    public const string Url = "http://localhost:18765/";
    public readonly List<string> Requests = new List<string>();
    readonly Process server;

    public Site()
    {
        var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/site");
        // http.server logs each request to standard error, so Requests collects those lines and
        // tests read them to see what the browser fetched.
        server = Process.Start(new ProcessStartInfo("python3", "-m http.server 18765 --bind 127.0.0.1")
        { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true });
        server.ErrorDataReceived += (s, e) => { lock (Requests) Requests.Add(e.Data); };
        server.BeginErrorReadLine();
        // A fixed one-second pause gives the server time to bind before the first test connects.
        Thread.Sleep(1000);
    }

    public void Dispose()
    {
        server.Kill();
    }
}

public class FrmRenraRelTests : IClassFixture<Site>, IDisposable
{
    static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
    static readonly string SessionFile = Path.Combine(Dir, "IndonetworkCoId.json");
    readonly Site site;
    FrmRenraRel frm;

    public FrmRenraRelTests(Site site)
    {
        this.site = site;
        // With a WinForms context, awaits in the form code resume on this thread, where Until
        // pumps messages to run them.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        // Starting with no session or lists file keeps each test independent of the others.
        File.Delete(SessionFile);
        File.Delete(Path.Combine(Dir, "lists.json"));
    }

    public void Dispose()
    {
        frm.Dispose();
    }

    /// <summary>Opens the tool window from the menu, as the program does, on the given saved session.</summary>
    void Open(AppSession session)
    {
        if (session != null)
        {
            // The name matches SessionFile for ToolCode IndonetworkCoId, so the window opens on
            // this session.
            File.WriteAllText(SessionFile, JsonConvert.SerializeObject(session));
        }
        var menu = new FrmMenu(Site.Url);
        menu.Show();
        // The menu has one button, so Single finds it; its click shows a new FrmRenraRel.
        menu.Controls.OfType<Button>().Single().PerformClick();
        // Last picks the window just opened even if an earlier one is still open.
        frm = Application.OpenForms.OfType<FrmRenraRel>().Last();
    }

    static AppSession Saved(int interval, params string[] ids)
    {
        // Equal min and max make the detail interval fixed, in seconds as the settings form labels
        // it.
        var session = new AppSession("IndonetworkCoId", "Leads", new AppSettings { IntervalDetailMin = interval, IntervalDetailMax = interval });
        session.Targets.AddRange(ids.Select(id => new LeadTarget(id, "Company " + id, $"{Site.Url}company-{id}/", "IndonetworkCoId", "")));
        return session;
    }

    static void Until(Func<bool> done)
    {
        var end = DateTime.Now.AddSeconds(60);
        // Pumps messages every 10 ms so timers, events and awaited continuations run; after 60 s
        // the final assert fails if the condition is still false.
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    /// <summary>Answers the next dialog that opens while click runs.</summary>
    static void Answer(Action<Form> answer, Action click)
    {
        // A WinForms timer still ticks inside the modal loop of ShowDialog, so it can find and
        // answer the dialog that click opens, then disposes itself after the first hit.
        var timer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
        timer.Tick += (s, e) =>
        {
            // Modal is true only for a form shown with ShowDialog, so this picks the newest
            // dialog.
            var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (dialog != null)
            {
                timer.Dispose();
                answer(dialog);
            }
        };
        click();
    }

    static IEnumerable<Control> Descendants(Control control)
    {
        return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }

    void IsReady()
    {
        // Ready means not processing and the main button showing the Start caption again; the
        // inputs must then be enabled and the progress bar hidden.
        Until(() => !frm.Session.IsProcessing && frm.BtnProses.Text == BaseConfig<CT>.Current.Start);
        Assert.True(frm.BtnProses.Enabled && frm.Category.Enabled && frm.SaveToList.Enabled && frm.BtnOtherOptions.Enabled);
        Assert.False(frm.Progres.Visible);
    }

    [Fact]
    public void WithoutSessionOpensReadyAndStartWantsATickedList()
    {
        Open(null);
        IsReady();
        string warning = null;
        // The stub's warning dialog adds its Label straight to the form, so Single finds the
        // message.
        Answer(d => { warning = d.Controls.OfType<Label>().Single().Text; ((UIEditForm)d).BtnOK.PerformClick(); }, frm.BtnProses.PerformClick);
        Assert.Equal(BaseConfig<CT>.Current.SelectListBeforeStart, warning);
        IsReady();

        // A ticked list is what the first click lacked; with it Start logs the Starting message
        // first.
        frm.SaveToList.Nodes.Add("1", "List").Checked = true;
        frm.BtnProses.PerformClick();
        Assert.Equal(BaseConfig<CT>.Current.Starting, frm.Log.Datas.First().Message);
        IsReady();
    }

    [Fact]
    public void SavedSessionResumesItsDetailPhase()
    {
        Open(Saved(0, "101", "102", "103"));
        Until(() => frm.Result.Datas.Count == 3);
        IsReady();
        Assert.Equal(new[] { "+62 21 5550101", "", "+62 361 5550103" }, frm.Result.Datas.Select(l => l.Phone));
        Assert.Equal("Jl. Pahlawan 7, Surabaya", frm.Result.Datas[1].Address);
        // Progress counts the finished targets: 3 of 3.
        Assert.Equal(3, frm.Progres.Value);
        Assert.Equal(3, frm.Progres.Maximum);
        Assert.Contains(site.Requests, r => r.Contains("logo.svg"));
        Assert.True(frm.BtnExportToExcel.Visible);
    }

    [Fact]
    public void StopKeepsTheTargetsWithoutLeads()
    {
        // A 2-second detail wait leaves time to press the button, then reading Stop, after the
        // first lead.
        Open(Saved(2, "101", "102", "103"));
        Until(() => frm.Result.Datas.Count == 1);
        frm.BtnProses.PerformClick();
        IsReady();
        // The saved file keeps all three targets but only the one lead found before stopping.
        var saved = JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile));
        Assert.Equal(3, saved.Targets.Count);
        Assert.Single(saved.Results);
    }

    [Fact]
    public void FilterUrlsBlocksTheImage()
    {
        // The fixture shares Requests across tests, so it is cleared to check only this run.
        lock (site.Requests) site.Requests.Clear();
        var session = Saved(0, "103");
        // The test expects the page to load while the image matching this pattern is never
        // requested.
        session.Cfg.FilterUrls = "*logo.svg";
        Open(session);
        Until(() => frm.Result.Datas.Count == 1);
        Assert.Equal("+62 361 5550103", frm.Result.Datas[0].Phone);
        Assert.Contains(site.Requests, r => r.Contains("company-103"));
        Assert.DoesNotContain(site.Requests, r => r.Contains("logo.svg"));
    }

    [Fact]
    public void SettingsDialogWritesOnOkOnly()
    {
        Open(null);
        // OK stores the value in Session.Cfg and writes the session as indented JSON, hence the
        // space after the colon below.
        Answer(d => { ((FrmIndonetworkCoIdSetting)d).IntervalDetailMax.Value = 9; ((UIEditForm)d).BtnOK.PerformClick(); }, frm.BtnOtherOptions.PerformClick);
        Assert.Equal(9, frm.Session.Cfg.IntervalDetailMax);
        Assert.Contains("\"IntervalDetailMax\": 9", File.ReadAllText(SessionFile));
        // Cancel must leave FilterUrls at its empty default.
        Answer(d => { ((FrmIndonetworkCoIdSetting)d).FilterUrls.Text = "*.png"; ((UIEditForm)d).BtnCancel.PerformClick(); }, frm.BtnOtherOptions.PerformClick);
        Assert.Equal("", frm.Session.Cfg.FilterUrls);
    }

    [Fact]
    public void AddedListShowsAndComesBackOnRefresh()
    {
        Open(null);
        // The stub's input dialog adds its panel after the button bar, so the last FlowLayoutPanel
        // holds the TextBox.
        Answer(d => { d.Controls.OfType<FlowLayoutPanel>().Last().Controls.OfType<TextBox>().Single().Text = "Jakarta"; ((UIEditForm)d).BtnOK.PerformClick(); }, frm.BtnAddList.PerformClick);
        // Clearing the tree first shows that Refresh itself brings the added list back.
        frm.SaveToList.Nodes.Clear();
        frm.BtnRefreshList.PerformClick();
        Assert.Equal("Jakarta", frm.SaveToList.Nodes.Cast<TreeNode>().Single().Text);
    }

    [Fact]
    public void ExportWritesTheLeads()
    {
        Open(Saved(0, "101"));
        Until(() => frm.Result.Datas.Count == 1);
        var file = Path.Combine(Dir, "leads.csv");
        File.Delete(file);
        Answer(d =>
        {
            var all = Descendants(d).ToList();
            // Descendants searches the dialog's nested controls for the file-name box offered as
            // leads.csv and for its Save button.
            all.OfType<ComboBox>().First(c => c.Text == "leads.csv").Text = file;
            all.OfType<Button>().First(b => b.Text == "Save").PerformClick();
        }, frm.BtnExportToExcel.PerformClick);
        // Expected CSV: a header, then one quoted row per lead; the comma in the address stays
        // inside its quotes.
        Assert.Equal(new[] { "Name,Phone,Address,Url", $"\"Company 101\",\"+62 21 5550101\",\"Jl. Merdeka 1, Jakarta\",\"{Site.Url}company-101/\"" }, File.ReadAllLines(file));
    }
}
