/*
 * A settings dialog that loads the page and detail interval bounds and the URL filter from an
 * AppSettings into its controls.
 */
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmIndonetworkCoIdSetting : UIEditForm
    {
        public FrmIndonetworkCoIdSetting(AppSettings cfg)
        {
            InitializeComponent();
            IntervalNextPageMin.Value = cfg.IntervalNextPageMin;
            IntervalNextPageMax.Value = cfg.IntervalNextPageMax;
            IntervalDetailMin.Value = cfg.IntervalDetailMin;
            IntervalDetailMax.Value = cfg.IntervalDetailMax;
            FilterUrls.Text = cfg.FilterUrls;
            // Values go back into cfg only when OK is clicked. Closing any other way leaves the
            // passed settings object as it was.
            BtnOK.Click += (s, e) =>
            {
                cfg.IntervalNextPageMin = (int)IntervalNextPageMin.Value;
                cfg.IntervalNextPageMax = (int)IntervalNextPageMax.Value;
                cfg.IntervalDetailMin = (int)IntervalDetailMin.Value;
                cfg.IntervalDetailMax = (int)IntervalDetailMax.Value;
                cfg.FilterUrls = FilterUrls.Text;
            };
        }
    }
}
