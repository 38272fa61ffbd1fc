// STAND-IN, not Windows Forms. The program's Windows Forms calls (MsgBox, the cursor,
// Application.StartupPath and the debug data editor Dd_EDIT) need System.Windows.Forms, which runs
// on Linux only under Mono, and MonoGame's builds don't run under Mono. So this assembly, named
// System.Windows.Forms, holds exactly the members the program uses: nothing is drawn, MessageBox
// writes its text to standard error and answers OK, dialogs answer Cancel, and controls keep the
// values the code sets and reads (a grid keeps its columns, rows and cell values).
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms
{
    public enum DialogResult { None, OK, Cancel }
    public enum FormStartPosition { Manual }
    public enum FormWindowState { Normal, Maximized }
    public enum FormBorderStyle { None, FixedSingle }
    public enum ComboBoxStyle { DropDown, DropDownList }
    public enum ToolStripRenderMode { System }
    public enum DataGridViewAutoSizeColumnsMode { None }
    public enum DataGridViewAutoSizeRowsMode { None }
    public enum DataGridViewColumnHeadersHeightSizeMode { EnableResizing }
    public enum DataGridViewRowHeadersWidthSizeMode { EnableResizing }

    public class MouseEventArgs : EventArgs { }
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public static class MessageBox
    {
        public static DialogResult Show(string text)
        {
            Console.Error.WriteLine(text);
            return DialogResult.OK;
        }
    }

    public static class Cursor
    {
        /// <summary>
        /// Both do nothing here, while Windows Forms hides and shows the mouse pointer.
        /// </summary>
        public static void Hide() { }
        public static void Show() { }
    }

    public static class Application
    {
        public static string StartupPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
    }

    public class Control : IDisposable
    {
        public int Width, Height;
        public Point Location;
        public bool Visible = true;
        public virtual string Text { get; set; } = "";
        public List<Control> Controls = new List<Control>();
        /// <summary>
        /// Nothing here raises Click, MouseDown, MouseUp or MouseDoubleClick; Windows Forms raises
        /// them on user input.
        /// </summary>
        public event EventHandler Click;
        public event MouseEventHandler MouseDown, MouseUp, MouseDoubleClick;
        /// <summary>
        /// Dispose only clears Visible here, while Windows Forms also destroys the control's window
        /// handle.
        /// </summary>
        public virtual void Dispose() { Visible = false; }
    }

    public class Form : Control
    {
        public FormStartPosition StartPosition;
        public FormWindowState WindowState;
        public FormBorderStyle FormBorderStyle;
        public void Show() { Visible = true; }
        public void Close() { Dispose(); }
        public DialogResult ShowDialog() { return DialogResult.Cancel; }
    }

    public class Button : Control { }
    public class Label : Control { }
    public class PictureBox : Control { }
    public class TreeView : Control { }
    public class TextBox : Control { public bool Multiline; }

    public class ListBox : Control
    {
        public List<object> Items = new List<object>();
        /// <summary>
        /// A plain field here: setting it checks no range and raises no event, unlike Windows
        /// Forms.
        /// </summary>
        public int SelectedIndex = -1;
    }

    public class ComboBox : Control
    {
        public ComboBoxStyle DropDownStyle;
        public List<object> Items = new List<object>();
        public event EventHandler SelectedIndexChanged;
        int selected = -1;
        public int SelectedIndex
        {
            get { return selected < Items.Count ? selected : -1; }
            // Any value is stored here and SelectedIndexChanged fires on every set, even without a
            // change; Windows Forms throws ArgumentOutOfRangeException outside -1 to Items.Count -
            // 1 and fires the event only when the index changes.
            set { selected = value; SelectedIndexChanged?.Invoke(this, EventArgs.Empty); }
        }
        public object SelectedItem => SelectedIndex == -1 ? null : Items[SelectedIndex];
    }

    public class CommonDialog : IDisposable
    {
        public DialogResult ShowDialog() { return DialogResult.Cancel; }
        public void Dispose() { }
    }
    public class FolderBrowserDialog : CommonDialog { public string Description, SelectedPath; }
    public class SaveFileDialog : CommonDialog { public string FileName, Filter, InitialDirectory, Title; public bool RestoreDirectory; }
    public class OpenFileDialog : SaveFileDialog { }

    public class ToolStripItem { public string Text; public event EventHandler Click; }
    public class ToolStripItemCollection : List<ToolStripItem>
    {
        public ToolStripItem Add(string text) { ToolStripItem t = new ToolStripItem { Text = text }; Add(t); return t; }
    }
    public class ToolStripMenuItem : ToolStripItem { public ToolStripItemCollection DropDownItems = new ToolStripItemCollection(); }
    public class MenuStrip : Control
    {
        public ToolStripRenderMode RenderMode;
        public List<ToolStripMenuItem> Items = new List<ToolStripMenuItem>();
    }

    public class DataGridViewCell
    {
        public object Value;
        public bool Selected;
        public int RowIndex, ColumnIndex;
    }
    public class DataGridViewColumn { public string Name, HeaderText; public bool ReadOnly; public int Width = 100; }
    public class DataGridViewRow
    {
        public int Height = 20;
        public DataGridViewCell HeaderCell = new DataGridViewCell();
        public List<DataGridViewCell> Cells = new List<DataGridViewCell>();
    }

    public class DataGridView : Control
    {
        public DataGridViewAutoSizeColumnsMode AutoSizeColumnsMode;
        public DataGridViewAutoSizeRowsMode AutoSizeRowsMode;
        public DataGridViewColumnHeadersHeightSizeMode ColumnHeadersHeightSizeMode;
        public DataGridViewRowHeadersWidthSizeMode RowHeadersWidthSizeMode;
        public int ColumnHeadersHeight, RowHeadersWidth;
        protected bool DoubleBuffered;
        public event EventHandler CellValueChanged, CellClick;
        public ColumnCollection Columns;
        public RowCollection Rows;
        public DataGridViewCell CurrentCell;

        public DataGridView() { Columns = new ColumnCollection(this); Rows = new RowCollection(this); }

        public DataGridViewCell this[int col, int row] => Rows[row].Cells[col];
        public int RowCount => Rows.Count;
        public List<DataGridViewCell> SelectedCells
        {
            get
            {
                List<DataGridViewCell> l = new List<DataGridViewCell>();
                foreach (DataGridViewRow r in Rows) { foreach (DataGridViewCell c in r.Cells) { if (c.Selected) { l.Add(c); } } }
                return l;
            }
        }
        public bool BeginEdit(bool selectall) { return CurrentCell != null; }
        public bool EndEdit() { return true; }
        void Renumber()
        {
            for (int r = 0; r < Rows.Count; r++)
            {
                for (int c = 0; c < Rows[r].Cells.Count; c++) { Rows[r].Cells[c].RowIndex = r; Rows[r].Cells[c].ColumnIndex = c; }
            }
        }

        public class ColumnCollection : List<DataGridViewColumn>
        {
            DataGridView Grid;
            public ColumnCollection(DataGridView g) { Grid = g; }
            public int Add(string name, string header)
            {
                Add(new DataGridViewColumn { Name = name, HeaderText = header });
                foreach (DataGridViewRow r in Grid.Rows) { r.Cells.Add(new DataGridViewCell()); }
                Grid.Renumber();
                return Count - 1;
            }
            public new void RemoveAt(int i)
            {
                base.RemoveAt(i);
                foreach (DataGridViewRow r in Grid.Rows) { r.Cells.RemoveAt(i); }
                if (Count == 0) { Grid.Rows.Clear(); Grid.CurrentCell = null; }
                Grid.Renumber();
            }
        }

        public class RowCollection : List<DataGridViewRow>
        {
            DataGridView Grid;
            public RowCollection(DataGridView g) { Grid = g; }
            public int Add(int count)
            {
                if (Grid.Columns.Count == 0) { throw new InvalidOperationException("No row can be added to a DataGridView control that has no columns."); }
                for (int i = 0; i < count; i++)
                {
                    DataGridViewRow r = new DataGridViewRow();
                    for (int c = 0; c < Grid.Columns.Count; c++) { r.Cells.Add(new DataGridViewCell()); }
                    Add(r);
                }
                Grid.Renumber();
                return Count - 1;
            }
        }
    }
}
