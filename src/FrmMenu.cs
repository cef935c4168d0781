/*
 * Start window whose one button opens a new FrmRenraRel on each click, passing a fresh Account and
 * urlUtama.
 */
using System.Windows.Forms;

namespace Obsalin
{
    public class FrmMenu : Form
    {
        public FrmMenu(string urlUtama)
        {
            Text = "Menu";
            var button = new Button { Text = "Leads", Dock = DockStyle.Fill };
            button.Click += (s, e) => new FrmRenraRel(this, new Account(), urlUtama).Show();
            Controls.Add(button);
        }
    }
}
