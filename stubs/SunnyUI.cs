// Stand-in for the Sunny.UI members this project calls (no registry serves Sunny.UI): plain WinForms underneath.
using System.Linq;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class BaseConfig<T> where T : new()
    {
        public static T Current { get; } = new T();
    }

    public class UIForm : Form
    {
        /// <summary>
        /// The showMask argument is ignored here, unlike Sunny.UI, where it shades the owner form
        /// behind the dialog.
        /// </summary>
        public void ShowWarningDialog(string message, bool showMask)
        {
            ShowDialogWith(new Label { Text = message, AutoSize = true }, "Warning", false);
        }

        public bool InputStringDialog(ref string value, string description)
        {
            var box = new TextBox { Text = value, Width = 250 };
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            panel.Controls.AddRange(new Control[] { new Label { Text = description, AutoSize = true }, box });
            if (!ShowDialogWith(panel, description, true)) return false;
            value = box.Text;
            return true;
        }

        bool ShowDialogWith(Control body, string title, bool cancel)
        {
            using (var f = new UIEditForm { Text = title })
            {
                f.Controls.Add(body);
                f.BtnCancel.Visible = cancel;
                return f.ShowDialog(this) == DialogResult.OK;
            }
        }
    }

    /// <summary>A dialog with OK and Cancel at its bottom.</summary>
    public class UIEditForm : UIForm
    {
        public Button BtnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
        public Button BtnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public UIEditForm()
        {
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            bar.Controls.AddRange(new Control[] { BtnCancel, BtnOK });
            Controls.Add(bar);
            AcceptButton = BtnOK;
            CancelButton = BtnCancel;
            StartPosition = FormStartPosition.CenterParent;
        }
    }

    /// <summary>A check-box tree whose Text names the ticked nodes.</summary>
    public class UITreeView : TreeView
    {
        public UITreeView()
        {
            CheckBoxes = true;
        }

        public override string Text
        {
            get { return string.Join(", ", Nodes.Cast<TreeNode>().Where(n => n.Checked).Select(n => n.Text)); }
            set { }
        }
    }
}
