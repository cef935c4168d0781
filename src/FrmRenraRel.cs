using Mapster;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Sunny.UI;
using System;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmRenraRel : FrmWithCallBack
    {
        void ApplyByStatus()
        {
            BtnContinue.Visible = false;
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
            BtnExportToExcel.Visible = Result.Datas.Count > 0;
            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled = false;
            Session.LastUpdate = DateTime.Now;
            SaveSession(false);
        }

        void DoProgress()
        {
            Progres.Value = Progres.Value + 1;
        }

    }
}
