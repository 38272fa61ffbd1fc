/*
 * Builds editor windows in code: the form sizes and titles itself, and each Set helper creates one
 * WinForms control at an absolute pixel position, adds it to the form's Controls and returns it so
 * the caller can keep a reference. Callbacks are passed as EventFunc and attached through its
 * Invoke method, whose signature matches EventHandler. Grids are built from DataGridView2 so that
 * they draw with double buffering.
 */
using System.Windows.Forms;
using System.Drawing;
namespace JaldaFen
{
    public class BaseEditorForm : Form
    {
        public BaseEditorForm(int width,int height,string text,bool ismaximized)
        {
            base.Width = width;
            base.Height = height;
            base.Text = text;
            // Location is honoured only when StartPosition is Manual; without this line the system
            // would choose the position and the (0, 0) below would be ignored.
            base.StartPosition = FormStartPosition.Manual;
            base.Location = new Point(0, 0);
            if (ismaximized)
            {
                // Width and Height set above stay as the size the window returns to when the user
                // un-maximizes it.
                base.WindowState = FormWindowState.Maximized;
            }
        }
        public delegate void EventFunc(System.Object sender, System.EventArgs e);
        public System.Windows.Forms.Button SetButton(int p_x,int p_y,int width,int height,string text,EventFunc click_func)
        {
            System.Windows.Forms.Button bt1 = new System.Windows.Forms.Button();
            bt1.Width = width;
            bt1.Height= height;
            bt1.Location= new Point(p_x, p_y);
            bt1.Text = text;
            // Unlike the other helpers there is no null check here, so click_func must be given.
            bt1.Click += click_func.Invoke;
            Controls.Add(bt1);

            return bt1;
        }
        /// <summary>
        /// The grid gets num_column unnamed columns and num_row empty rows. Rows are added only
        /// when there is at least one column and one row, because a DataGridView with no columns
        /// cannot take rows and Rows.Add needs a count of at least one.
        /// </summary>
        public System.Windows.Forms.DataGridView SetDataGridView(int p_x, int p_y, int width, int height, int num_column,int num_row, EventFunc valuechange_func)
        {
            // DataGridView2 is used because DoubleBuffered is protected on Control and can only be
            // switched on from a subclass.
            DataGridView2 bt1 = new DataGridView2();
            bt1.Location= new Point(p_x, p_y);
            bt1.Width = width;
            bt1.Height= height;
            for (int ii = 0; ii < num_column; ii++)
            {
                bt1.Columns.Add("", "");

            }
            if (num_column > 0 && num_row > 0)
            {
                bt1.Rows.Add(num_row);

            }

            if (valuechange_func != null)
            {
                bt1.CellValueChanged += valuechange_func.Invoke;

            }
            Controls.Add(bt1);
            // With both auto-size modes off, column widths and row heights stay as set by code or
            // dragged by the user, while header resizing remains enabled.
            bt1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            bt1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            bt1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            bt1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.EnableResizing;
            return bt1;
        }
        public System.Windows.Forms.TextBox SetTextBox(int p_x, int p_y, int width, int height,bool ismultiline)
        {
            System.Windows.Forms.TextBox bt1 = new System.Windows.Forms.TextBox();
            bt1.Location = new Point(p_x,p_y);
            bt1.Width = width;
            bt1.Height = height;
            bt1.Multiline= ismultiline;
            Controls.Add(bt1);
            return bt1;
        }
        public System.Windows.Forms.ListBox SetListBox(int p_x, int p_y, int width, int height,EventFunc select_func)
        {
            System.Windows.Forms.ListBox bt1 = new System.Windows.Forms.ListBox();
            bt1.Location = new Point(p_x,p_y);
            bt1.Width = width;
            bt1.Height = height;
            if (select_func != null)
            {
                // Hooked to Click, so the callback runs on mouse clicks in the list but not when
                // the selection is changed from the keyboard or by code.
                bt1.Click+= select_func.Invoke;
            }
            Controls.Add(bt1);
            return bt1;
        }
        public System.Windows.Forms.ComboBox SetComboBox(int p_x,int p_y,int width,int height, EventFunc select_func)
        {
            System.Windows.Forms.ComboBox bt1 = new System.Windows.Forms.ComboBox();
            bt1.Location = new Point(p_x, p_y);
            bt1.Width = width;
            bt1.Height = height;
            // DropDownList lets the user only pick from Items, so the shown text always matches an
            // entry and SelectedIndexChanged reports each pick.
            bt1.DropDownStyle = ComboBoxStyle.DropDownList;
            if (select_func != null)
            {
                bt1.SelectedIndexChanged += select_func.Invoke;

            }
            Controls.Add(bt1);

            return bt1;
        }
        public System.Windows.Forms.Label SetLabel(int p_x,int p_y,int width,int height,string text)
        {
            System.Windows.Forms.Label bt1 = new System.Windows.Forms.Label();
            bt1.Location = new Point(p_x,p_y);
            bt1.Width = width;
            bt1.Height = height;
            bt1.Text = text;
            Controls.Add(bt1);

            return bt1;
        }

        public System.Windows.Forms.PictureBox SetPictureBox(int p_x, int p_y, int width, int height)
        {
            System.Windows.Forms.PictureBox bt1 = new System.Windows.Forms.PictureBox();
            bt1.Location = new Point(p_x, p_y);
            bt1.Width = width;
            bt1.Height = height;
            Controls.Add(bt1);
            return bt1;
        }

        /// <summary>
        /// Wraps a TreeView that the constructor places on the given form; callers reach the
        /// control through TView.
        /// </summary>
        public class DdTreeView
        {
            public System.Windows.Forms.TreeView TView;
            public DdTreeView(int x, int y, int width, int height,BaseEditorForm baseform)
            {
                TView = new System.Windows.Forms.TreeView();
                TView.Location = new Point(x, y);
                TView.Width = width;
                TView.Height = height;
                baseform.Controls.Add(TView);

            }
        }
    }
    public class DataGridView2:DataGridView
    {
        public DataGridView2()
        {
            // Double buffering draws the grid off-screen first, which cuts flicker when many cells
            // repaint while scrolling or editing.
            DoubleBuffered = true;

        }
    }

}
