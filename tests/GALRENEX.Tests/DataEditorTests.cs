using System.IO;
using GALRENEX;
using JaldaFen;
using Dd_EDIT;
using Xunit;
using OP = GALRENEX.OpeningEndingTask.Mode;
using STATUS = JaldaFen.DdMain.STATUS_PROGRAM;

namespace GALRENEX.Tests
{
    /// <summary>
    /// The data editor of the DEBUG status, built before the game window and holding the game's
    /// live data set. Its window can't show on the Windows Forms stand-in, so the tests call what
    /// its lists, buttons and menu items call.
    /// </summary>
    public class DataEditorTests
    {
        static GridEditorForm Start(GameRun run)
        {
            run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE);
            return CL17D.Editor;
        }

        // A press on a format, then on one of its tables.
        static void Select(GridEditorForm ed, FORMAT f, int table)
        {
            ed.FList.FormatListBox.SelectedIndex = (int)f;
            ed.FList.Func_MouseDown(null, null);
            ed.FList.Func_MouseUp(null, null);
            ed.DataLList.DataLargeListBox.SelectedIndex = table;
            ed.DataLList.Func_MouseDown(null, null);
            ed.DataLList.Func_MouseUp(null, null);
        }

        static GridEditorForm.MenuItems Menu(GridEditorForm ed) { return GameRun.Field<GridEditorForm.MenuItems>(ed, "MItems"); }

        [Fact]
        public void GridEditAndUpdateWritesIntoTheGamesData()
        {
            using (GameRun run = new GameRun(STATUS.DEBUG))
            {
                GridEditorForm ed = Start(run);
                Assert.Equal("data/cbd", ed.Text);
                Assert.Equal(7, ed.FList.FormatListBox.Items.Count);
                Select(ed, FORMAT.UNIT, 0);
                Assert.Equal("剣士", ed.DataSGrid.GridView[(int)DUNIT.NAME, 0].Value);
                ed.DataSGrid.GridView[(int)DUNIT.ATTACK, 0].Value = "20";
                Assert.Equal(12, CL17D.GetInt(FORMAT.UNIT, 0, DUNIT.ATTACK, 0));
                ed.DataSGrid.Func_DataReviseButton(null, null);
                Assert.Equal(20, CL17D.GetInt(FORMAT.UNIT, 0, DUNIT.ATTACK, 0));

                // Pressing another table stores the shown table's edits first.
                Select(ed, FORMAT.SEIRYOKU, 0);
                ed.DataSGrid.GridView[(int)DSEIRYOKU.NAME, 1].Value = "edited";
                ed.DataLList.DataLargeListBox.SelectedIndex = 1;
                ed.DataLList.Func_MouseDown(null, null);
                ed.DataLList.Func_MouseUp(null, null);
                Assert.Equal("edited", CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, 1));
            }
        }

        [Fact]
        public void FileSaveNewPrevDataAndEnd()
        {
            using (GameRun run = new GameRun(STATUS.DEBUG))
            {
                GridEditorForm ed = Start(run);
                string file = File.ReadAllText("data/cbd/basedata.cbd").Replace("\r\n", "\n");
                File.Delete("data/cbd/basedata.cbd");
                Menu(ed).FileFunc_Save(null, null);
                Assert.Equal(file, File.ReadAllText("data/cbd/basedata.cbd").Replace("\r\n", "\n"));
                Assert.Equal("data/cbd", File.ReadAllLines("param.obj")[0]);

                // New while a table is shown lets go of it.
                Select(ed, FORMAT.UNIT, 0);
                Menu(ed).FileFunc_New(null, null);
                Assert.Empty(ed.FList.FormatListBox.Items);
                Assert.Equal(0, G_Data.DataSet.GetFormatNum());
                Menu(ed).FileFunc_LoadPrevData(null, null);
                Assert.Equal(7, ed.FList.FormatListBox.Items.Count);
                Assert.Equal("data/cbd", ed.Text);

                // Save As and Load ask for a folder first; the stand-in's dialog answers Cancel.
                Menu(ed).FileFunc_SaveAS(null, null);
                Menu(ed).FileFunc_Load(null, null);
                Assert.Equal(7, G_Data.DataSet.GetFormatNum());

                // Prev DT while an edited table is shown: pressing a format afterwards writes
                // nothing of the old grid into the data.
                Select(ed, FORMAT.UNIT, 0);
                ed.DataSGrid.GridView[(int)DUNIT.NAME, 0].Value = "stale";
                Menu(ed).FileFunc_LoadPrevData(null, null);
                ed.FList.FormatListBox.SelectedIndex = 0;
                ed.FList.Func_MouseDown(null, null);
                Assert.Equal("剣士", G_Data.DataSet.GetData_S((int)FORMAT.UNIT, 0, (int)DUNIT.NAME, 0));
                Menu(ed).FileFunc_End(null, null);
                Assert.False(ed.Visible);
            }
        }

        [Fact]
        public void EditDataLCopyDataEditFormAndFormatEditForm()
        {
            using (GameRun run = new GameRun(STATUS.DEBUG))
            {
                GridEditorForm ed = Start(run);
                Select(ed, FORMAT.SEIRYOKU, 0);
                Menu(ed).EditFunc_DataLCopy(null, null);
                Assert.Equal(4, G_Data.DataSet.GetNumData_L((int)FORMAT.SEIRYOKU));
                Assert.Equal(CL17D.GetString(FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, 1), CL17D.GetString(FORMAT.SEIRYOKU, 3, DSEIRYOKU.NAME, 1));

                // Data Edit: add 5 to every ATTACK of the unit table.
                Select(ed, FORMAT.UNIT, 0);
                DataEditForm de = new DataEditForm((int)FORMAT.UNIT, 0, (int)DUNIT.ATTACK, ed);
                GameRun.Field<System.Windows.Forms.ComboBox>(de, "SyoriNaiyou_ComboBox").SelectedIndex = 0;
                GameRun.Field<System.Windows.Forms.TextBox>(de, "RateBox").Text = "5";
                de.ButtonFunc_Revise(null, null);
                Assert.Equal(17, CL17D.GetInt(FORMAT.UNIT, 0, DUNIT.ATTACK, 0));
                Assert.Equal("15", ed.DataSGrid.GridView[(int)DUNIT.ATTACK, 1].Value);

                // A table pressed under one format is no table of the next format pressed.
                Select(ed, FORMAT.UNIT, 0);
                ed.FList.FormatListBox.SelectedIndex = (int)FORMAT.KYOTEN;
                ed.FList.Func_MouseDown(null, null);
                ed.FList.Func_MouseUp(null, null);
                Assert.Equal(-1, ed.DataLList.CurMouseDownItem);

                // Deleting the shown format lets go of its table, so pressing a format stores
                // nothing under the deleted index.
                Select(ed, FORMAT.SENJYUTU, 0);
                ed.FList.ButtonFunc_Delete(null, null);
                ed.FList.FormatListBox.SelectedIndex = 0;
                ed.FList.Func_MouseDown(null, null);
                Assert.Equal(6, G_Data.DataSet.GetFormatNum());

                // Format Edit: rename the first column of the unit format, then add a column.
                GridEditorForm.EditFormatForm fe = new GridEditorForm.EditFormatForm((int)FORMAT.UNIT);
                System.Windows.Forms.ListBox parts = GameRun.Field<System.Windows.Forms.ListBox>(fe, "FormatPartsList");
                parts.SelectedIndex = 0;
                fe.ListBoxFunc_Click(null, null);
                System.Windows.Forms.TextBox name = GameRun.Field<System.Windows.Forms.TextBox>(fe, "NameTextBox");
                Assert.Equal("NAME", name.Text);
                name.Text = "UNIT_NAME";
                fe.ButtonFunc_Save(null, null);
                Assert.Equal("UNIT_NAME", G_Data.DataSet.GetFormatPartName((int)FORMAT.UNIT, 0));
                fe.ButtonFunc_Add(null, null);
                Assert.Equal(9, G_Data.DataSet.GetFormatPartNum((int)FORMAT.UNIT));
            }
        }

        [Fact]
        public void CsvExportThenImportGivesTheSameTable()
        {
            using (GameRun run = new GameRun(STATUS.DEBUG))
            {
                Start(run);
                DdDataSet set = G_Data.DataSet;
                int f = (int)FORMAT.SEIRYOKU;
                string before = Table(set, f, 0);
                set.ExportCSV("seiryoku.csv", f, 0);
                set.SetData_S(f, 0, (int)DSEIRYOKU.NAME, 0, "changed");
                set.SetData_S_Num(f, 0, 40);
                // A file of the header alone empties the table; a row with a field too many keeps
                // the table's columns.
                System.Text.Encoding sjis = System.Text.Encoding.GetEncoding("shift_jis");
                string[] lines = File.ReadAllLines("seiryoku.csv", sjis);
                File.WriteAllLines("header.csv", new[] { lines[0] }, sjis);
                set.UpdateCSV("header.csv", f, 0);
                Assert.Equal(0, set.GetData_S_Num(f, 0, 0));
                File.WriteAllLines("wide.csv", new[] { lines[0], lines[1] + ",extra" }, sjis);
                set.UpdateCSV("wide.csv", f, 0);
                Assert.Equal(1, set.GetData_S_Num(f, 0, 0));
                set.UpdateCSV("seiryoku.csv", f, 0);
                Assert.Equal(before, Table(set, f, 0));
                Assert.Contains("\r\n", set.GetData_S(f, 0, (int)DSEIRYOKU.SETUMEI, 0));
            }
        }

        static string Table(DdDataSet set, int f, int l)
        {
            string s = "";
            for (int c = 0; c < set.GetFormatPartNum(f); c++)
            {
                for (int r = 0; r < set.GetData_S_Num(f, l, c); r++) { s += set.GetData_S(f, l, c, r) + "|"; }
                s += "\n";
            }
            return s;
        }
    }
}
