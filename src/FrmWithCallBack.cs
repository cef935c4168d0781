using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Sunny.UI;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    /// <summary>A tool window that its Browser calls back once the driver is ready.</summary>
    public abstract class FrmWithCallBack : UIForm
    {
        internal int ToolId = 1;
        internal string ToolCode = "IndonetworkCoId";
        internal string UrlUtama;
        internal bool IsDevelopment;
        internal FrmMenu FrmMenu;
        internal Account Account;
        internal AppSession Session;
        internal Browser Browser;
        internal WebView2DevToolsContext Driver;
        internal DataGrid<Log> Log;
        internal DataGrid<Lead> Result;

        internal string SessionFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ToolCode + ".json");

        internal abstract Task CallBack();

        internal void AddLog(string message, string type, bool scroll)
        {
            Log.AddData(new Log(message, type));
            if (scroll && Log.Rows.Count > 0)
            {
                Log.FirstDisplayedScrollingRowIndex = Log.Rows.Count - 1;
            }
        }

        /// <summary>Writes the session; withData first takes the rows of the Result and Log grids into it.</summary>
        internal void SaveSession(bool withData)
        {
            if (withData)
            {
                Session.SetData(Result.Datas, Log.Datas);
            }
            File.WriteAllText(SessionFile, JsonConvert.SerializeObject(Session, Formatting.Indented));
        }
    }
}
