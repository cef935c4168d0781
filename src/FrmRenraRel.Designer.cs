using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmRenraRel
    {
        internal TextBox Category = new TextBox();
        internal TextBox LimitResults = new TextBox { Text = "10", Width = 40 };
        internal UITreeView SaveToList = new UITreeView { Height = 60 };
        internal CheckBox IsDebug = new CheckBox { Text = "Debug", AutoSize = true };
        internal CheckBox IsLoadImages = new CheckBox { Text = "Load images", AutoSize = true };
        internal Button BtnProses = new Button { Text = BaseConfig<CT>.Current.Start };
        internal Button BtnAddList = new Button { Text = "Add list", AutoSize = true };
        internal Button BtnRefreshList = new Button { Text = "Refresh lists", AutoSize = true };
        internal Button BtnOtherOptions = new Button { Text = "Other options", AutoSize = true };
        internal Button BtnActions = new Button { Text = "Actions" };
        internal Button BtnExportToExcel = new Button { Text = "Export", Visible = false };
        internal Button BtnContinue = new Button { Text = "Continue", Visible = false };
        internal ProgressBar Progres = new ProgressBar { Visible = false };
        internal Label Waiting = new Label { Text = "Please wait...", AutoSize = true };
        internal Timer timerSaveSetting = new Timer { Interval = 10000 };
        internal Timer timerSaveToDb = new Timer { Interval = 30000 };
        internal Timer TimerWaiting = new Timer { Interval = 1000, Enabled = true };

        void InitializeComponent()
        {
            Browser = new Browser { Dock = DockStyle.Right, Width = 300 };
            Result = new DataGrid<Lead> { Dock = DockStyle.Fill };
            Log = new DataGrid<Log> { Dock = DockStyle.Bottom, Height = 150 };
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.AddRange(new Control[] { new Label { Text = "Category", AutoSize = true }, Category,
                new Label { Text = "Limit", AutoSize = true }, LimitResults, SaveToList, BtnAddList, BtnRefreshList, IsDebug, IsLoadImages,
                BtnOtherOptions, BtnActions, BtnProses, BtnContinue, BtnExportToExcel, Progres, Waiting });
            Controls.AddRange(new Control[] { Result, Log, Browser, top });
            Text = "Leads";
            ClientSize = new Size(1100, 600);
            BtnProses.Click += BtnProses_Click;
            BtnAddList.Click += BtnAddList_Click;
            BtnRefreshList.Click += (s, e) => LoadLists();
            BtnOtherOptions.Click += BtnOtherOptions_Click;
            BtnExportToExcel.Click += BtnExportToExcel_Click;
            timerSaveSetting.Tick += (s, e) => SaveSession(false);
            timerSaveToDb.Tick += (s, e) => SaveSession(true);
            TimerWaiting.Tick += (s, e) => HandleWaiting();
        }
    }
}
