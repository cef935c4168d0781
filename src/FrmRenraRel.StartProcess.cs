using Microsoft.CSharp.RuntimeBinder;
using Sunny.UI;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Obsalin
{
	public partial class FrmRenraRel : FrmWithCallBack
	{
		private static CallSite<Action<CallSite, object, Account, string>> frmMenuCallSite;

		private async void StartProcess()
		{
			int step = 0;
			try
			{
				step = 1;
				if (string.IsNullOrEmpty(SaveToList.Text))
				{
					ShowWarningDialog(BaseConfig<CT>.Current.SelectListBeforeStart, false);
					return;
				}
				step = 2;
				BtnProses.Enabled = false;
				step = 3;
				Session.Category = Category.Text;
				Session.TargetLimit = Convert.ToInt32(LimitResults.Text);
				Session.IsDebug = IsDebug.Checked;
				Session.IsLoadImage = IsLoadImages.Checked;
				step = 4;
				Session.LastProcess = Module1.SERT("", 1319321859);
				AddLog(BaseConfig<CT>.Current.Starting, Module1.SERT("\uF5C0\uF5E7\uF5EF\uF5E6", 1032648073), true);
				if (frmMenuCallSite == null)
				{
					frmMenuCallSite = CallSite<Action<CallSite, object, Account, string>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, Module1.SERT("", 543985825), null, typeof(FrmRenraRel), new CSharpArgumentInfo[]
					{
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
						CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
					}));
				}
				frmMenuCallSite.Target(frmMenuCallSite, FrmMenu, Account, Module1.SERT("\u016B", 692846939));
				Log.ClearData();
				Result.ClearData();
				Session.Targets.Clear();
				if (LimitResults.Text == Module1.SERT("\uE409", 1121444921))
				{
					LimitResults.Text = Module1.SERT("\uF422\uF423", 40956947);
				}
				Session.SearchKeyword = "";
				Session.Category = Category.Text;
				Session.TargetLimit = Convert.ToInt32(LimitResults.Text);
				Session.ListIds = TreeviewHelper.Descendants(SaveToList.Nodes).Where(n => n.Checked).Select(n => n.Name)
					.ToList();
				Session.ListIdsStr = TreeviewHelper.Descendants(SaveToList.Nodes).Where(n => n.Checked).Select(n => n.Text)
					.ToList();
				Session.IsDebug = IsDebug.Checked;
				Category.Enabled = false;
				LimitResults.Enabled = false;
				SaveToList.Enabled = false;
				BtnAddList.Enabled = false;
				BtnRefreshList.Enabled = false;
				BtnOtherOptions.Enabled = false;
				BtnActions.Enabled = false;
				Progres.Visible = false;
				BtnExportToExcel.Visible = Result.Datas.Count > 0;
				Session.Page = 1;
				Session.ScrollKe = 1;
				Session.IsProcessing = true;
				Session.IsStopScroll = false;
				BtnProses.Text = BaseConfig<CT>.Current.Stop;
				Session.JmlInsert = 0;
				Session.JmlUpdate = 0;
				Session.JmlIgnored = 0;
				step = 5;
				timerSaveSetting.Enabled = true;
				timerSaveToDb.Enabled = true;
				Session.LastUpdate = DateTime.Now;
				SaveSession(false);
				step = 6;
				await Browser.InitDriver("");
			}
			catch (Exception ex)
			{
				string message = string.Format(Module1.SERT("", 122540829), step, ex.Message);
				AddLog(message, Module1.SERT("\uEFFD\uEFCA\uEFCA\uEFD7\uEFCA", 1012330424), true);
				StopScrape();
			}
		}
	}

	public class RequestPost
	{
		public string url { get; set; }

		public string id { get; set; }

		public string text { get; set; }

		public string type { get; set; }
	}

	public class DataList
	{
		public string Name { get; set; }

		public string Url { get; set; }

		public string Location { get; set; }
	}
}

namespace Obsalin.RenraRel.Properties
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					string baseName = "‒″‾″․\u2072„‵‾‵‷‽\u200E\u2029\u2072\u200C\u202E″\u202C‹\u202E\u2028‵‹\u202F\u2072\u200E‹\u202F″\u2029\u202E‿‹\u202F";
					ResourceManager resourceManager = new ResourceManager(Module1.SERT(baseName, 425861212), typeof(Resources).Assembly);
					resourceMan = resourceManager;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
	}
}
