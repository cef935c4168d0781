/*
 * Binds the grid to a List<T> through a BindingSource; callers change rows through AddData and
 * ClearData, which refresh the view.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>A read-only grid that shows the rows of Datas.</summary>
    public class DataGrid<T> : DataGridView
    {
        readonly BindingSource source = new BindingSource { DataSource = new List<T>() };

        public DataGrid()
        {
            DataSource = source;
            ReadOnly = true;
            AllowUserToAddRows = false;
        }

        public List<T> Datas
        {
            get { return (List<T>)source.DataSource; }
            set { source.DataSource = value; }
        }

        public void AddData(T data)
        {
            Datas.Add(data);
            // A plain List raises no change events, so the grid shows the new row only after this
            // reset.
            source.ResetBindings(false);
        }

        public void ClearData()
        {
            Datas.Clear();
            source.ResetBindings(false);
        }
    }
}
