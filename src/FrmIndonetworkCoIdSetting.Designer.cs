using System.Drawing;
using System.Windows.Forms;

namespace Obsalin
{
    partial class FrmIndonetworkCoIdSetting
    {
        internal NumericUpDown IntervalNextPageMin = new NumericUpDown { Maximum = 3600 };
        internal NumericUpDown IntervalNextPageMax = new NumericUpDown { Maximum = 3600 };
        internal NumericUpDown IntervalDetailMin = new NumericUpDown { Maximum = 3600 };
        internal NumericUpDown IntervalDetailMax = new NumericUpDown { Maximum = 3600 };
        internal TextBox FilterUrls = new TextBox { Width = 300 };

        void InitializeComponent()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.AddRange(new Control[] {
                new Label { Text = "Next page interval (s), min / max", AutoSize = true }, IntervalNextPageMin, IntervalNextPageMax,
                new Label { Text = "Detail interval (s), min / max", AutoSize = true }, IntervalDetailMin, IntervalDetailMax,
                new Label { Text = "Filter URLs", AutoSize = true }, FilterUrls });
            Controls.Add(panel);
            panel.BringToFront();
            Text = "Other options";
            ClientSize = new Size(330, 330);
        }
    }
}
