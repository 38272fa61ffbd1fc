/*
 * Builds the main window of a grid data editor whose state lives in the shared G_Data.DataSet: a
 * format list, a list of large groups for the selected format, a grid of small-group rows with one
 * column per format part, a text box for TEXT parts and a comment label. Selection flows downward:
 * picking a format fills the group list, picking a group fills the grid, and clicking a cell feeds
 * the text box and the label. Pending edits are written back to the data set through the
 * SetDataToGlobal methods, which use indices cached in each panel. The SetNoIndex methods reset
 * those indices to -1 so that later write-backs do nothing. Menu handlers load, save, export and
 * import through the same data set and record the last save folder in param.obj.
 */
using System;
using System.IO;
using JaldaFen;

namespace Dd_EDIT{
/// <summary>
/// Outer form; each nested panel class gets this form as BaseForm and reaches the other panels
/// through its public fields.
/// </summary>
public class GridEditorForm : BaseEditorForm{

    //データロード・セーブ
    //メッセージ表示
    //データエディター
    //コメント描画
    //全データファイル切り替え
    //TextEditor
    //データツリー表示
  
  MenuItems MItems;
  /// <summary>
  /// The panels are public so that nested classes can call one another through BaseForm; for
  /// example, FormatList refills DataLList, and DataLList refills DataSGrid.
  /// </summary>
  public FormatList FList;
  public Data_L_List DataLList;
  public Data_S_Grid  DataSGrid;
  public TextEditorForm  TEForm;
  public CommentDraw   CDraw;
  public DdTreeView  TView;
  /// <summary>
  /// Set once in the constructor, so param.obj and the folder dialogs stay tied to the start-up
  /// directory even if the current directory changes later.
  /// </summary>
  private string BasePath = "";

  public GridEditorForm() : base(1500, 900, "New Data", true){  
    // The shared data set is initialised before any panel is built; all panels below read
    // G_Data.DataSet directly.
    G_Data.Init();
    MItems = new MenuItems(this);
    FList = new FormatList(this, 0, 25);
    DataLList = new Data_L_List(this, 0, 400);
    DataSGrid = new Data_S_Grid(this, 150, 25);
    TEForm = new TextEditorForm(this, 150, 820);
    CDraw = new CommentDraw(this, 660, 800);
    BasePath = Directory.GetCurrentDirectory();
    // The tree view takes its position and size first and the form last, unlike the other panels.
    TView = new DdTreeView(930, 805, 300, 300, this);
  }

  public void Run(){
    Show();
  }

  /// <summary>
  /// Shows the data set's DataPath in the title bar; Load, Prev DT and Save As call this after they
  /// finish.
  /// </summary>
  public void SetFileNameToTitle(){
    this.Text = G_Data.DataSet.DataPath;
  }

  public void SetDataFromGData(){
    FList.SetDataFromGData();
  }

  public void SetNoIndex(){
    FList.SetNoIndex();
  }

  public void ClickList(Object obj, EventArgs args){
  }

  /// <summary>
  /// Format index as used by the data set; -1 when no format is selected.
  /// </summary>
  public int GetSelectedFormatNum(){
    return FList.FormatListBox.SelectedIndex;
  }

  public int GetSelectedDataLNum(){
    return DataLList.DataLargeListBox.SelectedIndex;
  }

  /// <summary>
  /// Row of the grid's current cell, or -1 when there is none, e.g. after the grid's columns were
  /// removed.
  /// </summary>
  public int GetSelectedDataSNum(){
    if(DataSGrid.GridView.CurrentCell != null){
      return DataSGrid.GridView.CurrentCell.RowIndex;
    }
    return -1;
  }

  /// <summary>
  /// Moves the selection flag within the current column from the current row to row snum; snum must
  /// be a valid grid row (0 to 499 while rows exist). CurrentCell itself is not moved.
  /// </summary>
  public void SetSelectedDataSNum(int snum){
    if(DataSGrid.GridView.CurrentCell != null){
      int sfnum = DataSGrid.GridView.CurrentCell.ColumnIndex;
      int sdnum = DataSGrid.GridView.CurrentCell.RowIndex;
      DataSGrid.GridView[sfnum, sdnum].Selected = false;
      DataSGrid.GridView[sfnum, snum].Selected = true;
    }
  }


  /// <summary>
  /// Writes data into the first part of format fnum whose subtype equals sformat, in both the grid
  /// cell (that column, row snum) and the data set. For example, with subtypes [No, Posi_X, Posi_Y]
  /// and sformat Posi_Y, column 2 is written. If no part has that subtype, nothing changes. The
  /// grid should be showing format fnum and group lnum, because the same column and row are written
  /// there.
  /// </summary>
  public void SetData(int fnum, int lnum, DdDataSet.DdDataFormat.SUBFORMAT sformat, int snum, string data){

    // With no formats at all, there is no part to match.
    if(G_Data.DataSet.DataFormat.Count == 0){
      return;
    }
    int formatnum = G_Data.DataSet.GetFormatPartNum(fnum);
    for(int fpnum=0; fpnum<formatnum; fpnum++){
      if(G_Data.DataSet.DataFormat[fnum].SubFormatPartType[fpnum] == sformat){
        DataSGrid.GridView[fpnum, snum].Value = data;
        G_Data.DataSet.SetData_S(fnum, lnum, fpnum, snum, data);
        // Only the first matching part is written, even when several parts share the subtype.
        return;
      }
    }
  }

  /// <summary>
  /// Builds the menu strip and routes each item to a handler that works on G_Data.DataSet and on
  /// the panels through BaseForm.
  /// </summary>
  public class MenuItems{

    private GridEditorForm BaseForm;

    public MenuItems(GridEditorForm baseform){
      BaseForm = baseform;
      System.Windows.Forms.MenuStrip ms = new System.Windows.Forms.MenuStrip();
      ms.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;

      System.Windows.Forms.ToolStripMenuItem FileMenu = new System.Windows.Forms.ToolStripMenuItem();
      FileMenu.Text = "File(&F)";
        FileMenu.DropDownItems.Add("New");
        FileMenu.DropDownItems.Add("Load");
        FileMenu.DropDownItems.Add("Prev DT");
        FileMenu.DropDownItems.Add("Save");
        FileMenu.DropDownItems.Add("Save As");
        FileMenu.DropDownItems.Add("End");
        // Handlers are attached by position, so these indices must follow the order of the Add
        // calls above; the Edit menu below works the same way.
        FileMenu.DropDownItems[0].Click += new EventHandler(FileFunc_New);
        FileMenu.DropDownItems[1].Click += new EventHandler(FileFunc_Load);
        FileMenu.DropDownItems[2].Click += new EventHandler(FileFunc_LoadPrevData);
        FileMenu.DropDownItems[3].Click += new EventHandler(FileFunc_Save);
        FileMenu.DropDownItems[4].Click += new EventHandler(FileFunc_SaveAS);
        FileMenu.DropDownItems[5].Click += new EventHandler(FileFunc_End);
      ms.Items.Add(FileMenu);

      System.Windows.Forms.ToolStripMenuItem EditMenu = new System.Windows.Forms.ToolStripMenuItem();
      EditMenu.Text = "Edit(&E)";
        EditMenu.DropDownItems.Add("Data Edit");
        EditMenu.DropDownItems.Add("DataL Copy");
        EditMenu.DropDownItems.Add("Export CSV File");
        EditMenu.DropDownItems.Add("Import CSV File");
        EditMenu.DropDownItems[0].Click += new EventHandler(EditFunc_DataEdit);
        EditMenu.DropDownItems[1].Click += new EventHandler(EditFunc_DataLCopy);
        EditMenu.DropDownItems[2].Click += new EventHandler(EditFunc_MakeCSVFile);
        EditMenu.DropDownItems[3].Click += new EventHandler(EditFunc_ImportCSVFile);
      ms.Items.Add(EditMenu);

      System.Windows.Forms.ToolStripMenuItem FormatMenu = new System.Windows.Forms.ToolStripMenuItem();
      FormatMenu.Text = "Format(&D)";
        FormatMenu.DropDownItems.Add("Edit");
        FormatMenu.DropDownItems[0].Click += new EventHandler(FormatFunc_Edit);
      ms.Items.Add(FormatMenu);
      BaseForm.Controls.Add(ms);
    }

    //メニュー項目

    public void FileFunc_New(Object obj, EventArgs args){
      // The grid lets go of the old data's indices before the data set is replaced.
      BaseForm.SetNoIndex();
      // A fresh, empty data set replaces the shared one; the panels were reset just above, so none
      // of them still holds indices into the old set.
      G_Data.DataSet = new DdDataSet();
      // Refilling from the empty set clears the format list and passes -1 down, and SelectItem(-1,
      // -1) then empties the grid without storing anything, because its indices are already -1.
      BaseForm.FList.SetDataFromGData();
      BaseForm.DataLList.SelectItem(-1, -1);
    }

    /// <summary>
    /// Data is loaded from a chosen folder, not from a single file; the dialog starts in BasePath.
    /// </summary>
    public void FileFunc_Load(Object obj, EventArgs args){
      System.Windows.Forms.FolderBrowserDialog fb = new System.Windows.Forms.FolderBrowserDialog();
      fb.Description = "ロード"; 
      fb.SelectedPath = BaseForm.BasePath;
      if(fb.ShowDialog() == System.Windows.Forms.DialogResult.OK){
        // SetNoIndex runs before Load. It stores the text box into the still-current data, clears
        // the grid without storing its cells, and sets every cached index to -1, so nothing is
        // written into the newly loaded data under stale indices.
        BaseForm.SetNoIndex();
        G_Data.DataSet.Load(fb.SelectedPath);
        BaseForm.SetDataFromGData();
        BaseForm.SetFileNameToTitle();
      }
      // Dispose runs whether the dialog returned OK or was cancelled.
      fb.Dispose();
    }

    /// <summary>
    /// Reopens the folder recorded by SaveParam. LoadParam returns "" when there is no param.obj,
    /// and then nothing happens.
    /// </summary>
    public void FileFunc_LoadPrevData(Object obj, EventArgs args){
      string path = LoadParam();
      if(path != ""){
        BaseForm.SetNoIndex();
        G_Data.DataSet.Load(path);
        BaseForm.SetDataFromGData();
        BaseForm.SetFileNameToTitle();
      }
    }

    /// <summary>
    /// Saves back to the folder the data came from. With no DataPath yet, as after New, it falls
    /// back to the Save As dialog.
    /// </summary>
    public void FileFunc_Save(Object obj, EventArgs args){
      if(G_Data.DataSet.DataPath != ""){
        G_Data.DataSet.SaveAS(G_Data.DataSet.DataPath);
        // Recording the folder here is what lets Prev DT reopen it on a later run.
        SaveParam(G_Data.DataSet.DataPath);
      }
      else{
        FileFunc_SaveAS(null, null);
      }
    }

    public void FileFunc_SaveAS(Object obj, EventArgs args){
      System.Windows.Forms.FolderBrowserDialog fb = new System.Windows.Forms.FolderBrowserDialog();
      fb.Description = "セーブ"; 
      fb.SelectedPath = BaseForm.BasePath;
      if(fb.ShowDialog() == System.Windows.Forms.DialogResult.OK){
        // The chosen folder is both the save target and the new record in param.obj; the title is
        // then refreshed from DataPath.
        G_Data.DataSet.SaveAS(fb.SelectedPath);
        SaveParam(fb.SelectedPath);
        BaseForm.SetFileNameToTitle();
      }
      fb.Dispose();
    }

    public void FileFunc_End(Object obj, EventArgs args){
      BaseForm.Close();
    }

    /// <summary>
    /// Opens the modal DataEditForm for the selected format, group and grid column. It needs both
    /// the grid's cached indices and the live list selections, which can differ: after SetNoIndex
    /// the cached indices are -1 while the lists may still show a selection.
    /// </summary>
    public void EditFunc_DataEdit(Object obj, EventArgs args){
      if(BaseForm.DataSGrid.CurData_L_Num == -1 || BaseForm.DataSGrid.CurFormatNum == -1){
        return;
      }
      int fnum = BaseForm.FList.FormatListBox.SelectedIndex;
      int lnum = BaseForm.DataLList.DataLargeListBox.SelectedIndex;
      int col_num = BaseForm.DataSGrid.GetSelectedColumnNum();
      if(fnum == -1 || lnum == -1 || col_num == -1){
        return;
      }
      BaseForm.DataSGrid.GridView.EndEdit(); //グローバルデータを更新する

      // The dialog gets BaseForm so it can write values back through methods such as SetData.
      DataEditForm fd = new DataEditForm(fnum, lnum, col_num, BaseForm);
      fd.ShowDialog();
    }

    /// <summary>
    /// Copies the selected group within the selected format. The format list is then rebuilt from
    /// the data set, which clears its selection and empties the group list, so the user reselects
    /// afterwards.
    /// </summary>
    public void EditFunc_DataLCopy(Object obj, EventArgs args){
      if(BaseForm.DataSGrid.CurData_L_Num == -1 || BaseForm.DataSGrid.CurFormatNum == -1){
        return;
      }
      int fnum = BaseForm.FList.FormatListBox.SelectedIndex;
      int lnum = BaseForm.DataLList.DataLargeListBox.SelectedIndex;
      G_Data.DataSet.CopyData_L(fnum, lnum);
      BaseForm.SetDataFromGData();
    }

    /// <summary>
    /// Exports one group of the selected format. The group index is CurMouseDownItem, the row last
    /// pressed in the group list, not the list's current SelectedIndex.
    /// </summary>
    public void EditFunc_MakeCSVFile(Object obj, EventArgs args){
      if(BaseForm.DataLList.CurMouseDownItem == -1){
        return;
      }
      if(BaseForm.FList.FormatListBox.SelectedIndex == -1){
        return;
      }

      System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
      sfd.FileName = "新しいファイル.csv";
      sfd.InitialDirectory = Directory.GetCurrentDirectory();
      sfd.Filter =
          "CSVファイル(*.csv)|*.csv|すべてのファイル(*.*)|*.*";
      sfd.Title = "CSVファイル出力";
      // The export runs only when the dialog is confirmed; the chosen name may be any file,
      // because of the second filter entry.
      if(sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK){
       G_Data.DataSet.ExportCSV(sfd.FileName, BaseForm.FList.FormatListBox.SelectedIndex, BaseForm.DataLList.CurMouseDownItem);
      }
    }

    /// <summary>
    /// Imports a CSV file into the group last pressed in the group list, within the selected
    /// format.
    /// </summary>
    public void EditFunc_ImportCSVFile(Object obj, EventArgs args){
      if(BaseForm.DataLList.CurMouseDownItem == -1){
        return;
      }
      if(BaseForm.FList.FormatListBox.SelectedIndex == -1){
        return;
      }

      System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
      ofd.Filter =
          "CSVファイル(*.csv)|*.csv|すべてのファイル(*.*)|*.*";
      ofd.Title = "開くファイルを選択してください";
      ofd.RestoreDirectory = true;
      if(ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK){
        G_Data.DataSet.UpdateCSV(ofd.FileName, BaseForm.FList.FormatListBox.SelectedIndex, BaseForm.DataLList.CurMouseDownItem);
        // The grid is redrawn with isneed_update_gddata false, so its old cells are not written
        // back over the data just imported.
        BaseForm.DataSGrid.SetDataToForm(BaseForm.FList.FormatListBox.SelectedIndex, BaseForm.DataLList.CurMouseDownItem, false);
      }
    }

    /// <summary>
    /// Before the modal format editor opens, all panels are cleared, so no cached index points at a
    /// part the editor may add, delete or move. After the dialog closes, no format is selected
    /// until the user picks one again.
    /// </summary>
    public void FormatFunc_Edit(Object obj, EventArgs args){
      int fnum = BaseForm.FList.GetCurSelectedItemNum();
      if(fnum == -1){
        return;
      }

      BaseForm.SetNoIndex();
      EditFormatForm fef = new EditFormatForm(fnum);
      fef.ShowDialog();
    }

    /// <summary>
    /// Stores the folder path in param.obj under BasePath through DdSW; LoadParam reads it back
    /// through DdSR.
    /// </summary>
    public void SaveParam(string save_path){
      DdSW sw = new DdSW(BaseForm.BasePath + "/param.obj");
      sw.Write(save_path);
      sw.End();
    }

    public string LoadParam(){
      // A missing param.obj yields "", which the caller treats as no previous folder.
      if(!File.Exists(BaseForm.BasePath + "/param.obj")){
        return "";
      }
      DdSR sr = new DdSR(BaseForm.BasePath + "/param.obj", false, false);
      string path = sr.ReadString(1);
      sr.End();
      return path;
    }

  }

  /// <summary>
  /// Left-hand list of format names, whose list index is the format index everywhere. Pressing an
  /// item shows its groups. Pressing one item and releasing on another moves it there. Double click
  /// renames, and the buttons add and delete.
  /// </summary>
  public class FormatList{

    private GridEditorForm BaseForm;
    public System.Windows.Forms.ListBox FormatListBox;
    System.Windows.Forms.Button AddFormatButton;
    System.Windows.Forms.Button DeleteFormatButton;

    /// <summary>
    /// Set on mouse down and reset on mouse up; Func_DoubleClick uses it to tell whether the press
    /// landed on an item.
    /// </summary>
    public int CurSelectedIndex = -1;
    /// <summary>
    /// Row pressed last. It stays set after mouse up and is the source row of a drag-reorder.
    /// </summary>
    public int CurMouseDownItem = -1;
    //[MouseDown]->(MouseMove)->[MouseUp]
    public FormatList(GridEditorForm baseform, int x, int y){
      BaseForm = baseform;
      BaseForm.SetLabel(x, y, 60, 13, "Format");
      FormatListBox = BaseForm.SetListBox(x, y + 13, 140, 350, null);
      FormatListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(Func_MouseDown);
      FormatListBox.MouseUp += new System.Windows.Forms.MouseEventHandler(Func_MouseUp);
      FormatListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(Func_DoubleClick);
      AddFormatButton = BaseForm.SetButton(x, y + 350, 70, 20, "Add", ButtonFunc_Add);
      DeleteFormatButton = BaseForm.SetButton(x + 70, y + 350, 70, 20, "Delete", ButtonFunc_Delete);
    }

    /// <summary>
    /// Clears selection down the chain (group list, grid, text box, comment label), then this
    /// list's own indices; the format names themselves stay listed.
    /// </summary>
    public void SetNoIndex(){
      BaseForm.DataLList.SetNoIndex();
      FormatListBox.SelectedIndex = -1;
      CurSelectedIndex = -1;
      CurMouseDownItem = -1;
    }

    public int GetCurSelectedItemNum(){
      return FormatListBox.SelectedIndex;
    }

    /// <summary>
    /// Rebuilds the names from the data set. Items.Clear resets SelectedIndex to -1, so the last
    /// line passes -1 and empties the group list.
    /// </summary>
    public void SetDataFromGData(){
      CurSelectedIndex = -1;
      CurMouseDownItem = -1;
      FormatListBox.Items.Clear();
      for(int i=0; i<G_Data.DataSet.GetFormatNum(); i++){
        FormatListBox.Items.Add(G_Data.DataSet.GetFormatName(i));
      }
      BaseForm.DataLList.SetDataToForm(FormatListBox.SelectedIndex);
    }

    /// <summary>
    /// SelectedIndex is read as the pressed row. Refilling the group list leads to the grid storing
    /// its cells under the previous indices and then emptying. The text box is stored without
    /// touching the grid, then hidden, and the comment label is hidden.
    /// </summary>
    public void Func_MouseDown(Object obj, EventArgs args){
      CurSelectedIndex = FormatListBox.SelectedIndex;
      CurMouseDownItem = FormatListBox.SelectedIndex;
      BaseForm.DataLList.SetDataToForm(CurSelectedIndex);
      BaseForm.TEForm.SetNoIndex(true, true, false);
      BaseForm.CDraw.SetNoIndex();
    }

    /// <summary>
    /// When the release lands on a different row than the press, the pressed item moves there. For
    /// example, with [A,B,C,D], pressing row 1 and releasing on row 3 removes B to give [A,C,D],
    /// then inserts it at 3 to give [A,C,D,B]. MoveFormat repeats the move in the data set so list
    /// and data keep the same order.
    /// </summary>
    public void Func_MouseUp(Object obj, EventArgs args){
      if(FormatListBox.SelectedIndex != -1 && FormatListBox.SelectedIndex != CurMouseDownItem){
        int mouseup = FormatListBox.SelectedIndex;
        string temp = FormatListBox.Items[CurMouseDownItem].ToString();
        FormatListBox.Items.RemoveAt(CurMouseDownItem);
        // mouseup is at most Count-1 before removal, so it is still a valid insert position after
        // one item is removed.
        FormatListBox.Items.Insert(mouseup, temp);
        G_Data.DataSet.MoveFormat(CurMouseDownItem, mouseup);
        FormatListBox.SelectedIndex = mouseup;
        // The group list is refilled for the format at its new position.
        BaseForm.DataLList.SetDataToForm(mouseup);
      }
      // Only CurSelectedIndex is reset; CurMouseDownItem keeps the last pressed row.
      CurSelectedIndex = -1;
    }

    /// <summary>
    /// Renames the selected format. An empty Name, which comes from Cancel, closing the window or
    /// OK with an empty box, leaves the name unchanged.
    /// </summary>
    public void Func_DoubleClick(Object obj, EventArgs args){
      if(CurSelectedIndex == -1){
        return;
      }
      FormatNameForm fnf = new FormatNameForm();
      fnf.ShowDialog();
      if(fnf.Name != ""){
        FormatListBox.Items[FormatListBox.SelectedIndex] = fnf.Name;
        G_Data.DataSet.SetFormatName(FormatListBox.SelectedIndex, fnf.Name);
      }
    }

    /// <summary>
    /// Appends the same placeholder name to the list and the data set in step, so list index and
    /// format index keep matching.
    /// </summary>
    public void ButtonFunc_Add(Object obj, EventArgs args){
      FormatListBox.Items.Add("No Name");
      G_Data.DataSet.AddFormat("No Name");
    }

    public void ButtonFunc_Delete(Object obj, EventArgs args){
      if(FormatListBox.SelectedIndex == -1){
        return;
      }
      // The grid lets go of its indices first, so nothing is saved under a deleted or moved format.
      BaseForm.DataSGrid.SetNoIndex();
      // Both calls read SelectedIndex, and the data set is updated first, while the index still
      // names the format being deleted.
      G_Data.DataSet.DeleteFormat(FormatListBox.SelectedIndex);
      FormatListBox.Items.RemoveAt(FormatListBox.SelectedIndex);
      // CurSelectedIndex is normally -1 here after the last mouse up on the list, which leaves the
      // group list empty.
      BaseForm.DataLList.SetDataToForm(CurSelectedIndex);
    }

    /// <summary>
    /// Small modal rename dialog. Name stays "" unless OK is pressed, and callers read "" as no
    /// change.
    /// </summary>
    public class FormatNameForm : BaseEditorForm{

      System.Windows.Forms.Button Button_OK;
      System.Windows.Forms.Button Button_Cancel;
      System.Windows.Forms.TextBox TextBox_Name;
      public string Name = "";
      public FormatNameForm(): base(250, 100, "フォーマット名の変更", false){
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        TextBox_Name = SetTextBox(0, 0, 200, 25, false);
        Button_OK = SetButton(0, 30, 60, 25, "OK", ButtonFunc_OK);
        Button_Cancel = SetButton(60, 30, 60, 25, "Cancel", ButtonFunc_Cancel);
      }

      public void ButtonFunc_OK(Object obj, EventArgs args){
        Name = TextBox_Name.Text;
        Close();
      }

      public void ButtonFunc_Cancel(Object obj, EventArgs args){
        Close();
      }
    }
  }

  /// <summary>
  /// List of large groups belonging to the selected format, with the same press-and-release
  /// reordering and double-click rename as FormatList. Pressing an item shows that group's rows in
  /// the grid.
  /// </summary>
  public class Data_L_List{

    private GridEditorForm BaseForm;
    public System.Windows.Forms.ListBox DataLargeListBox;
    System.Windows.Forms.Button AddDataLargeButton;
    System.Windows.Forms.Button DeleteDataLargeButton;
    /// <summary>
    /// Row last pressed, used as the drag source and by the CSV menu items as the group to export
    /// or import; it is reset to -1 whenever the list is refilled or cleared.
    /// </summary>
    public int CurMouseDownItem = -1;
    public Data_L_List(GridEditorForm baseform, int x, int y){
      BaseForm = baseform;
      BaseForm.SetLabel(x, y, 60, 13, "大分類");
      DataLargeListBox = BaseForm.SetListBox(x, y + 13, 140, 350, null);
      DataLargeListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(Func_MouseDown);
      DataLargeListBox.MouseUp += new System.Windows.Forms.MouseEventHandler(Func_MouseUp);
      DataLargeListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(Func_DoubleClick);
      AddDataLargeButton = BaseForm.SetButton(x, y + 350, 70, 20, "Add", ButtonFunc_Add);
      DeleteDataLargeButton = BaseForm.SetButton(x + 70, y + 350, 70, 20, "Delete", ButtonFunc_Delete);
    }

    /// <summary>
    /// Renames the selected group within the format that is selected at the time of the edit.
    /// </summary>
    public void Func_DoubleClick(Object obj, EventArgs args){
      if(DataLargeListBox.SelectedIndex == -1){
        return;
      }
      DataLNameForm dnf = new DataLNameForm();
      dnf.ShowDialog();
      if(dnf.Name != ""){
        DataLargeListBox.Items[DataLargeListBox.SelectedIndex] = dnf.Name;
        int fnum = BaseForm.FList.GetCurSelectedItemNum();
        // The data set is addressed by format index and group index together, because group
        // indices restart in each format.
        G_Data.DataSet.SetData_L_Name(fnum, DataLargeListBox.SelectedIndex, dnf.Name);
      }
    }

    public void Func_MouseDown(Object obj, EventArgs args){
      // The grid's contents are stored, then the grid is emptied, which stores any pending
      // text-box content while the old indices are still valid.
      BaseForm.DataSGrid.SetDataToGlobal();
      BaseForm.DataSGrid.SetNoIndex();
      // SelectItem then shows the pressed group. The write-back inside it finds the grid's indices
      // at -1 and stores nothing, because SetNoIndex just cleared them.
      int fnum = BaseForm.FList.GetCurSelectedItemNum();
      CurMouseDownItem = DataLargeListBox.SelectedIndex;
      SelectItem(fnum, DataLargeListBox.SelectedIndex);
    }

    /// <summary>
    /// Moves a group within the selected format in the same way as FormatList.Func_MouseUp, for
    /// both the list and the data set.
    /// </summary>
    public void Func_MouseUp(Object obj, EventArgs args){
      if(DataLargeListBox.SelectedIndex != -1 && DataLargeListBox.SelectedIndex != CurMouseDownItem){
        int mouseup = DataLargeListBox.SelectedIndex;
        string temp = DataLargeListBox.Items[CurMouseDownItem].ToString();
        DataLargeListBox.Items.RemoveAt(CurMouseDownItem);
        DataLargeListBox.Items.Insert(mouseup, temp);
        int fnum = BaseForm.FList.GetCurSelectedItemNum();
        G_Data.DataSet.MoveData_L(fnum, CurMouseDownItem, mouseup);
        DataLargeListBox.SelectedIndex = mouseup;

        // The text box indices still point at the group's old position, so it is reset without
        // storing. The grid's group index is set to the new row, so the write-back inside
        // SelectItem stores the grid's cells under the moved group rather than the group now
        // occupying its old row.
        BaseForm.TEForm.SetNoIndex(false, false, false);
        BaseForm.DataSGrid.CurData_L_Num = mouseup;
        BaseForm.CDraw.SetNoIndex();
        G_Data.ok = true;
        SelectItem(fnum, DataLargeListBox.SelectedIndex);
      }
    }

    /// <summary>
    /// Adding a group needs a selected format; the placeholder name goes to the list and the data
    /// set in step.
    /// </summary>
    public void ButtonFunc_Add(Object obj, EventArgs args){
      int fnum = BaseForm.FList.GetCurSelectedItemNum();
      if(fnum == -1){
        return;
      }
      DataLargeListBox.Items.Add("No Name");
      G_Data.DataSet.AddData_L(fnum);
    }

    public void ButtonFunc_Delete(Object obj, EventArgs args){
      if(DataLargeListBox.SelectedIndex != -1){
        int fnum = BaseForm.FList.GetCurSelectedItemNum();

      }
    }

    /// <summary>
    /// Clears the grid (and through it the text box and comment label), then empties this list. The
    /// text box content is stored, but the grid's cells are not.
    /// </summary>
    public void SetNoIndex(){
      BaseForm.DataSGrid.SetNoIndex();
      DataLargeListBox.Items.Clear();
      CurMouseDownItem = -1;
      DataLargeListBox.SelectedIndex = -1;
    }

    public void SetDataToForm(int fnum){
      DataLargeListBox.Items.Clear();
      // A group pressed in the old list is no group of this one.
      CurMouseDownItem = -1;
      // With no format selected, the list stays empty.
      if(fnum == -1){
        return;
      }
      for(int i=0; i<G_Data.DataSet.GetNumData_L(fnum); i++){
        DataLargeListBox.Items.Add(G_Data.DataSet.GetData_L_Name(fnum, i));
      }
      // After the refill nothing is selected, so this passes -1: the grid stores its cells under
      // its old indices and is then emptied.
      SelectItem(fnum, DataLargeListBox.SelectedIndex);
    }

    /// <summary>
    /// Selects row data_l_num, or clears the selection with -1. It then shows that group in the
    /// grid, which stores the grid's previous contents first.
    /// </summary>
    public void SelectItem(int fnum, int data_l_num){
      DataLargeListBox.SelectedIndex = data_l_num;
      BaseForm.DataSGrid.SetDataToForm(fnum, data_l_num, true);
    }

    /// <summary>
    /// Same rename dialog as FormatNameForm, used for group names.
    /// </summary>
    public class DataLNameForm : BaseEditorForm{

      System.Windows.Forms.Button Button_OK;
      System.Windows.Forms.Button Button_Cancel;
      System.Windows.Forms.TextBox TextBox_Name;
      public string Name = "";
      public DataLNameForm(): base(250, 100, "大分類名の変更", false){
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        TextBox_Name = SetTextBox(0, 0, 200, 25, false);
        Button_OK = SetButton(0, 30, 60, 25, "OK", ButtonFunc_OK);
        Button_Cancel = SetButton(60, 30, 60, 25, "Cancel", ButtonFunc_Cancel);
      }

      public void ButtonFunc_OK(Object obj, EventArgs args){
        Name = TextBox_Name.Text;
        Close();
      }

      public void ButtonFunc_Cancel(Object obj, EventArgs args){
        Close();
      }
    }
  }

  /// <summary>
  /// Grid of one group's small rows: one column per format part and a fixed 500 rows of string
  /// values. CurFormatNum and CurData_L_Num record which group is shown, and SetDataToGlobal writes
  /// the grid back there; -1 in either means nothing is shown and write-back is skipped.
  /// </summary>
  public class Data_S_Grid{

    private GridEditorForm BaseForm;
    public System.Windows.Forms.DataGridView GridView;
    System.Windows.Forms.Button DataSetButton;

    public int CurFormatNum = -1; //現在参照フォーマットのenum
    public int CurData_L_Num = -1; //現在参照中の大分類data番号

    public Data_S_Grid(GridEditorForm baseform, int x, int y){
      BaseForm = baseform;
      BaseForm.SetLabel(x, y, 100, 13, "小分類データ");
      GridView = BaseForm.SetDataGridView(x, y + 13, 1750, 750, 0, 200, ValueChange);
      GridView.ColumnHeadersHeight = 20;
      GridView.Click += ClickFunc;
      GridView.CellValueChanged += Func_CellValueChanged;
      GridView.CellClick += Func_CellClick;
      DataSetButton = BaseForm.SetButton(x, y + 768, 80, 20, "データ更新", Func_DataReviseButton);
    }

    /// <summary>
    /// A single click enters edit mode; BeginEdit(true) selects all of the cell's text.
    /// </summary>
    public void Func_CellClick(Object obj, EventArgs args){
      GridView.BeginEdit(true);
    }

    /// <summary>
    /// Fills gaps before storing. It finds the last row with a non-empty value in any column, then
    /// puts each part's initial value into every empty cell from row 0 through that row. For
    /// example, with values only in rows 0 and 3, rows 1 and 2 and any empty cells in rows 0 and 3
    /// are filled, and four rows are stored.
    /// </summary>
    public void Func_DataReviseButton(Object obj, EventArgs args){
      if(GridView.Visible == false){
        return;
      }
      int fnum = BaseForm.FList.FormatListBox.SelectedIndex;
      int lnum = BaseForm.DataLList.DataLargeListBox.SelectedIndex;
      if(fnum == -1 || lnum == -1){
        return;
      }
      int fpartnum = G_Data.DataSet.GetFormatPartNum(fnum);
      int datanum = -1;
      for(int fp=0; fp<fpartnum; fp++){
        // 500 matches the fixed row count set in SetDataToForm.
        for(int sp=0; sp<500; sp++){
          if(GridView[fp, sp].Value != null && (string)GridView[fp, sp].Value != "" && sp > datanum){
            datanum = sp;
          }
        }
      }
      // Turns the last used row index into a count; -1, when every cell is empty, becomes 0 and
      // nothing is filled.
      datanum++;
      for(int fp=0; fp<fpartnum; fp++){
        for(int i=0; i<datanum; i++){
          if(GridView[fp, i].Value == null || (string)GridView[fp, i].Value == ""){
            GridView[fp, i].Value = G_Data.DataSet.GetFormatPartInitData(fnum, fp);
          }
        }
      }
      SetDataToGlobal();
    }

    /// <summary>
    /// Rebuilds the grid for group data_l_num of format fnum. With isneed_update_gddata true, the
    /// old contents are first stored under the previous indices; the CSV import passes false so
    /// stale cells do not overwrite imported data. With data_l_num -1, the grid is left without
    /// columns, but the indices are still updated.
    /// </summary>
    public void SetDataToForm(int fnum, int data_l_num, bool isneed_update_gddata){
      if(isneed_update_gddata){
        SetDataToGlobal();
      }
      CurFormatNum = fnum;
      CurData_L_Num = data_l_num;
      // fpnum holds the starting count, because Columns.Count shrinks while columns are removed at
      // index 0.
      for(int fpnum = GridView.Columns.Count, i=0; i<fpnum; i++){
        GridView.Columns.RemoveAt(0);
      }
      if(data_l_num == -1){
        return;
      }

      int formatnum = G_Data.DataSet.GetFormatPartNum(fnum);
      for(int i=0; i<formatnum; i++){
        GridView.Columns.Add("AA", G_Data.DataSet.GetFormatPartName(fnum, i));
      }

      for(int i=0; i<G_Data.DataSet.GetFormatPartNum(fnum); i++){
        // TEXT parts are read-only in the grid and are edited through TextEditorForm's box
        // instead.
        if(G_Data.DataSet.GetFormatPartType(fnum, i) == DdDataSet.DdDataFormat.FORMAT.TEXT){
          GridView.Columns[i].ReadOnly = true;
        }
        else{
          GridView.Columns[i].ReadOnly = false;
        }
      }

      // Rows are added only when the format has parts, because a DataGridView cannot hold rows
      // without columns.
      if(formatnum != 0){
        GridView.Rows.Add(500);//仮
        for(int i=0; i<500; i++){
          GridView.Rows[i].Height = 15;
        }
        // Row headers are numbered only when row 0 does not already read "0", that is, when they
        // have not been numbered yet.
        if((string)GridView.Rows[0].HeaderCell.Value != "0"){
          for(int sinum=0; sinum<500; sinum++){
            GridView.Rows[sinum].HeaderCell.Value = sinum.ToString();//ヘッダーに数値入力
          }
          GridView.RowHeadersWidth = 50;
        }
        for(int i=0; i<formatnum; i++){
          GridView.Columns[i].Width = G_Data.DataSet.GetFormatColumnWidth(fnum, i);
        }
      }
      // Only rows that the data set holds for each part are filled; cells below stay null, and
      // CheckGridDataSNum uses that to find how many rows are in use.
      for(int fpnum=0; fpnum<formatnum; fpnum++){
        for(int sinum=0; sinum<G_Data.DataSet.GetData_S_Num(fnum, data_l_num, fpnum); sinum++){
          if(G_Data.DataSet.GetFormatPartType(fnum, fpnum) != DdDataSet.DdDataFormat.FORMAT.TEXT){
            GridView[fpnum, sinum].Value = G_Data.DataSet.GetData_S(fnum, data_l_num, fpnum, sinum);
          }
          else{
            GridView[fpnum, sinum].Value = G_Data.DataSet.GetData_S(fnum, data_l_num, fpnum, sinum);
          }
        }
      }
      // Updates the text box and comment label for the selected cell under the new indices; the
      // text box first stores its previous cell.
      ClickFunc(null, null);
    }

    /// <summary>
    /// Refreshes one column from the data set, writing only cells whose text differs; rows beyond
    /// the stored count are left as they are.
    /// </summary>
    public void ReviseFormFromData(int fnum, int lnum, int fpartnum){
      for(int snum=0; snum<G_Data.DataSet.GetData_S_Num(fnum, lnum, fpartnum); snum++){
        if((string)GridView[fpartnum, snum].Value != G_Data.DataSet.GetData_S(fnum, lnum, fpartnum, snum)){
          GridView[fpartnum, snum].Value = G_Data.DataSet.GetData_S(fnum, lnum, fpartnum, snum);
        }
      }
    }

    /// <summary>
    /// Stores the text box into the data set and the grid, hides the comment, removes all columns
    /// and marks the grid as showing nothing. The grid's own cells are not stored.
    /// </summary>
    public void SetNoIndex(){
      BaseForm.TEForm.SetNoIndex(true, true, true);
      BaseForm.CDraw.SetNoIndex();
      int count = GridView.Columns.Count;
      for(int i=0; i<count; i++){
        GridView.Columns.RemoveAt(0);
      }
      CurFormatNum = -1;
      CurData_L_Num = -1;
    }

    /// <summary>
    /// Writes the whole grid into the group it shows. It resizes the group's rows to
    /// CheckGridDataSNum, replaces null cells with the part's initial value in both grid and data
    /// set, copies every cell, and records each column width. For example, with the last non-null
    /// cell in row 4, the group gets five rows and nulls in rows 0–4 become initial values.
    /// </summary>
    public void SetDataToGlobal(){
      if(CurFormatNum <= -1 || CurData_L_Num <= -1){
        return;
      }
      int formatpartnum = G_Data.DataSet.GetFormatPartNum(CurFormatNum);//どのフォーマット形式で整理するか
      int snum = CheckGridDataSNum();//表示中のフォーマットの小分類の数
      G_Data.DataSet.SetData_S_Num(CurFormatNum, CurData_L_Num, snum);//小分類データのサイズを変更
      for(int i=0; i<formatpartnum; i++){
        for(int j=0; j<snum; j++){
          if(GridView[i, j].Value == null){
            GridView[i, j].Value = G_Data.DataSet.GetFormatPartInitData(CurFormatNum, i);//代入セルに初期化
          }
          string data = (string)GridView[i, j].Value;
          G_Data.DataSet.SetData_S(CurFormatNum, CurData_L_Num, i, j, data);//グローバル変数更新
        }
        G_Data.DataSet.SetFormatColumnWidth(CurFormatNum, i, GetColumnWidth(i));
      }
    }

    /// <summary>
    /// Returns one past the highest row holding a non-null cell in any part column, or 0 when all
    /// are null. A cell holding "" still counts as present, so its row is kept.
    /// </summary>
    public int CheckGridDataSNum(){
      int formatpartnum = G_Data.DataSet.GetFormatPartNum(CurFormatNum);//どのフォーマット形式で整理するか
      int datanum = -1;//表示された整理されている小分類の数
      for(int i=0; i<formatpartnum; i++){
        for(int j=0; j<GridView.RowCount; j++){
          if(GridView[i, j].Value != null){
            if(j > datanum){
              datanum = j;
            }
          }
        }
      }
      datanum++;
      return datanum;
    }

    /// <summary>
    /// Takes the first selected cell, or -1 and -1 when none is selected, and passes it with the
    /// grid's cached indices to the text box and the comment label.
    /// </summary>
    public void ClickFunc(Object obj, EventArgs args){
      int col = -1;
      int row = -1;
      if(GridView.SelectedCells.Count != 0){
        col = GridView.SelectedCells[0].ColumnIndex;
        row = GridView.SelectedCells[0].RowIndex;
      }
      BaseForm.TEForm.SetDataToForm(CurFormatNum, CurData_L_Num, col, row);
      BaseForm.CDraw.SetDataToForm(CurFormatNum, CurData_L_Num, col, row);
    }

    public void Func_CellValueChanged(Object obj, EventArgs args){
    }

    public int GetColumnWidth(int fpart_num){
      return GridView.Columns[fpart_num].Width;
    }

    /// <summary>
    /// -1 when nothing is selected; with several cells selected, the first in SelectedCells is
    /// used.
    /// </summary>
    public int GetSelectedColumnNum(){
      if(GridView.SelectedCells.Count == 0){
        return -1;
      }
      return GridView.SelectedCells[0].ColumnIndex;
    }

    public int GetSelectedRowNum(){
      if(GridView.SelectedCells.Count == 0){
        return -1;
      }
      return GridView.SelectedCells[0].RowIndex;
    }

    public void Click(Object obj, EventArgs args){
    }

    public void ValueChange(Object obj, EventArgs args){
    }
  }

  /// <summary>
  /// Multi-line box for TEXT parts, shown for the selected grid cell. It caches that cell's four
  /// indices, and SetDataToGlobal writes the box back there; the group's row count grows or shrinks
  /// when the cell is at or beyond the last stored row.
  /// </summary>
  public class TextEditorForm{

    private GridEditorForm BaseForm;
    public int CurFormatNum = -1;
    private int CurDataLargeNum = -1;
    private int CurFormatPartNum = -1;
    private int CurDataSNum = -1;
    private System.Windows.Forms.TextBox TBox;
    
    public TextEditorForm(GridEditorForm baseform, int x, int y){
      BaseForm = baseform;
      TBox = BaseForm.SetTextBox(x, y, 500, 300, true);
      TBox.Visible = false;
    }
    
    public void SetDataToForm(int fnum, int datalnum, int fpartnum, int datasnum){
      // The previous cell's text is stored, and copied into the grid, before the cached indices
      // switch to the new cell.
      SetDataToGlobal(true);

      CurFormatNum = fnum;
      CurDataLargeNum = datalnum;
      CurFormatPartNum = fpartnum;
      CurDataSNum = datasnum;
      if(CurFormatNum == -1 || CurDataLargeNum == -1 || CurFormatPartNum == -1 || CurDataSNum == -1){
        TBox.Visible = false;
        TBox.Text = "";
        return;
      }
      // The box is shown only for a TEXT part; for any other type it is hidden and emptied.
      if(G_Data.DataSet.GetFormatPartType(CurFormatNum,CurFormatPartNum) == DdDataSet.DdDataFormat.FORMAT.TEXT){
        TBox.Visible = true;
        // When CheckData_S_CanGet reports -1 for this row, the box starts empty instead of reading
        // the data set.
        if(G_Data.DataSet.CheckData_S_CanGet(fnum, datalnum, datasnum) != -1){
          TBox.Text = G_Data.DataSet.GetData_S(fnum, datalnum, fpartnum, datasnum);
        }
        else{
          TBox.Text = "";
        }
      }
      else{
        TBox.Visible = false;
        TBox.Text = "";
      }
    }

    /// <summary>
    /// Returns false when no cell is cached, when the part is not TEXT, or when an empty box sits
    /// beyond the stored rows; otherwise it returns true. Three cases follow, by the cell's row
    /// compared with sdatanum, the stored row count.
    /// </summary>
    public bool SetDataToGlobal(bool isrevise_sdatagrid){
      if(CurFormatNum == -1 || CurDataLargeNum == -1 || CurFormatPartNum == -1 || CurDataSNum == -1){
        return false;
      }
      if(G_Data.DataSet.GetFormatPartType(CurFormatNum,CurFormatPartNum) != DdDataSet.DdDataFormat.FORMAT.TEXT){
        return false;
      }
      int sdatanum = G_Data.DataSet.GetData_S_Num(CurFormatNum, CurDataLargeNum, CurFormatPartNum);
      // Last stored row, e.g. row 2 of 3. Non-empty text is stored; empty text either removes the
      // row or stores "" in this part.
      if(sdatanum - 1 == CurDataSNum){//文字が最後の行にあるとき
        if(TBox.Text != ""){
          G_Data.DataSet.SetData_S(CurFormatNum, CurDataLargeNum, CurFormatPartNum, CurDataSNum, TBox.Text);
          if(isrevise_sdatagrid){
            BaseForm.DataSGrid.GridView[CurFormatPartNum, CurDataSNum].Value = TBox.Text;
          }
        }
        else if(TBox.Text == ""){
          // Checks whether every other part of this row is "", in which case the whole row is
          // unused.
          bool change_all_null = true;//全部が空白かどうか
          for(int i=0; i<G_Data.DataSet.GetFormatPartNum(CurFormatNum); i++){
            if(i != CurFormatPartNum && G_Data.DataSet.GetData_S(CurFormatNum, CurDataLargeNum, i, CurDataSNum) != ""){
              change_all_null = false;
              break;
            }
          }
          if(change_all_null){
            //各がすべて空白のとき
            if(isrevise_sdatagrid){
              BaseForm.DataSGrid.GridView[CurFormatPartNum, CurDataSNum].Value = "";
            }
            // The count shrinks by one, e.g. from 3 to 2, dropping this last row.
            G_Data.DataSet.SetData_S_Num(CurFormatNum, CurDataLargeNum, sdatanum-1);
          }
          else{
            //弄った項目以外の項目もデータが含まれる時
            G_Data.DataSet.SetData_S(CurFormatNum, CurDataLargeNum, CurFormatPartNum, CurDataSNum, "");
            // The box is empty here, so the grid cell is emptied as well.
            if(isrevise_sdatagrid){
              BaseForm.DataSGrid.GridView[CurFormatPartNum, CurDataSNum].Value = TBox.Text;
            }
          }
        }
      }
      else if(sdatanum - 1 > CurDataSNum){//文字が最後の行以外にあるとき
        // A row inside the stored range: the text is stored as it is, even when empty.
        G_Data.DataSet.SetData_S(CurFormatNum, CurDataLargeNum, CurFormatPartNum, CurDataSNum, TBox.Text);
        if(isrevise_sdatagrid){
          BaseForm.DataSGrid.GridView[CurFormatPartNum, CurDataSNum].Value = TBox.Text;
        }
      }
      else{//文字が以上にあるとき
        if(TBox.Text != ""){
          // Beyond the end: the row count grows to CurDataSNum+1 before writing, e.g. three stored
          // rows and a cell in row 5 give six rows.
          G_Data.DataSet.SetData_S_Num(CurFormatNum, CurDataLargeNum, CurDataSNum+1);
          G_Data.DataSet.SetData_S(CurFormatNum, CurDataLargeNum, CurFormatPartNum, CurDataSNum, TBox.Text);
          if(isrevise_sdatagrid){
            BaseForm.DataSGrid.GridView[CurFormatPartNum, CurDataSNum].Value = TBox.Text;
          }
        }
        else{
          // Empty text beyond the stored rows is not stored, so the row count does not grow.
          return false;
        }
      }
      return true;
    }
    
    /// <summary>
    /// rev_global stores the box first, passing isrevise_sdatagrid on; isunvisible hides it. The
    /// cached indices and the text are cleared in every case, so later stores do nothing until
    /// SetDataToForm sets the indices again.
    /// </summary>
    public void SetNoIndex(bool rev_global, bool isunvisible, bool isrevise_sdatagrid){
      if(rev_global){
        SetDataToGlobal(isrevise_sdatagrid);
      }
      if(isunvisible){
        TBox.Visible = false;
      }
      CurFormatNum = -1;
      CurFormatPartNum = -1;
      CurDataLargeNum = -1;
      CurDataSNum = -1;
      TBox.Text = "";
    }

  }

  /// <summary>
  /// Label showing the comment of the selected cell's format part. The row is not used, so every
  /// row of a column shows the same comment.
  /// </summary>
  public class CommentDraw{

    private System.Windows.Forms.Label CommentLabel;
    private GridEditorForm BaseForm;
    private int CurFormatNum = -1;
    private int CurDataLargeNum = -1;
    private int CurFormatPartNum = -1;
    
    public CommentDraw(GridEditorForm baseform, int x, int y){
      BaseForm = baseform;
      CommentLabel = BaseForm.SetLabel(x, y, 250, 150, "");
    }

    public void SetDataToForm(int fnum, int datalnum, int fpartnum, int datasnum){
      CurFormatNum = fnum;
      CurDataLargeNum = datalnum;
      CurFormatPartNum = fpartnum;
      // Hidden when format, group or column is -1, e.g. when no cell is selected.
      if(CurFormatNum == -1 || CurDataLargeNum == -1 || CurFormatPartNum == -1){
        CommentLabel.Visible = false;
        return;
      }
      CommentLabel.Visible = true;
      CommentLabel.Text = G_Data.DataSet.GetFormatPartComment(fnum, fpartnum);
    }

    public void SetNoIndex(){
      CommentLabel.Visible = false;
    }
  }

  /// <summary>
  /// Modal editor for the parts of format EditFormatNum, with the part list on the left and the
  /// part's fields on the right. Fields are written to the data set when another part is selected
  /// or Save is pressed. Combo box indices are cast straight to FORMAT and SUBFORMAT, so the order
  /// of the Add calls must follow those enums.
  /// </summary>
  public class EditFormatForm : BaseEditorForm{

    System.Windows.Forms.ListBox FormatPartsList;
    System.Windows.Forms.Button AddButton;
    System.Windows.Forms.Button DeleteButton;
    System.Windows.Forms.Button SaveButton;
    System.Windows.Forms.TextBox NameTextBox;
    System.Windows.Forms.TextBox InitParamTextBox;
    System.Windows.Forms.ComboBox TypeComboBox;
    System.Windows.Forms.ComboBox SubTypeComboBox;
    System.Windows.Forms.TextBox CommentTextBox;

    /// <summary>
    /// Row pressed in the part list; it is the source of a drag-reorder.
    /// </summary>
    int CurMouseDownListItemNum = -1;
    int EditFormatNum = -1;
    /// <summary>
    /// Part whose values the fields currently hold; they are saved to it when the selection moves
    /// elsewhere.
    /// </summary>
    int CurSelectedPartsNum = -1;

    public EditFormatForm(int fnum) : base(420, 315, "Format Editor", false){

      EditFormatNum = fnum;
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      SetLabel(0, 0, 200, 13, "Components");
      FormatPartsList = SetListBox(0, 13, 200, 279, ListBoxFunc_Click);
      FormatPartsList.MouseDown += new System.Windows.Forms.MouseEventHandler(ListBoxFunc_MouseDown);
      FormatPartsList.MouseUp += new System.Windows.Forms.MouseEventHandler(ListBoxFunc_MouseUp);
      AddButton = SetButton(200, 260, 60, 21, "Add", ButtonFunc_Add);
      DeleteButton = SetButton(260, 260, 60, 21, "Delete", ButtonFunc_Delete);
      SaveButton = SetButton(320, 260, 60, 21, "Save", ButtonFunc_Save);
      
      SetLabel(200, 0, 100, 13, "Name");
      NameTextBox = SetTextBox(200, 13, 200, 30, false);
      SetLabel(200, 40, 100, 13, "Type");
      TypeComboBox = SetComboBox(200, 53, 200, 30, ComboBoxFunc_Click);
      TypeComboBox.Items.Add("Int");
      TypeComboBox.Items.Add("Float");
      TypeComboBox.Items.Add("String");
      TypeComboBox.Items.Add("Text");
      TypeComboBox.Items.Add("Int_List");
      SetLabel(200, 80, 100, 13, "SubType");
      SubTypeComboBox = SetComboBox(200, 93, 200, 30, ComboBoxFunc_Click);
      SubTypeComboBox.Items.Add("No");
      SubTypeComboBox.Items.Add("Path");
      SubTypeComboBox.Items.Add("Posi_X");
      SubTypeComboBox.Items.Add("Posi_Y");
      SubTypeComboBox.Items.Add("Link_0");
      SubTypeComboBox.Items.Add("Link_1");
      SubTypeComboBox.Items.Add("Link_2");
      SubTypeComboBox.Items.Add("Link_3");
      SubTypeComboBox.Items.Add("Link_4");
      SubTypeComboBox.Items.Add("Link_5");
      SubTypeComboBox.Items.Add("Link_6");
      SubTypeComboBox.Items.Add("IsNoUse");
      SetLabel(200, 120, 100, 13, "Init Param");
      InitParamTextBox = SetTextBox(200, 133, 200, 25, false);
      SetLabel(200, 160, 100, 13, "Comment");
      CommentTextBox = SetTextBox(200, 173, 200, 80, true);

      // Names are listed in part-index order, so list index and part index match.
      for(int i=0; i<G_Data.DataSet.GetNumFormatParts(EditFormatNum); i++){
        FormatPartsList.Items.Add(G_Data.DataSet.GetFormatPartName(EditFormatNum, i));
      }
    }

    /// <summary>
    /// Before the newly chosen part is shown, the fields are saved to the previously selected part.
    /// old &lt; Count skips a part index that Delete has left out of range; for example, after
    /// deleting the last of three parts, old is 2 and Count is 2.
    /// </summary>
    public void ListBoxFunc_Click(Object obj, EventArgs args){
      int old = CurSelectedPartsNum;
      CurSelectedPartsNum = FormatPartsList.SelectedIndex;
      if(old != CurSelectedPartsNum && old != -1 && old < FormatPartsList.Items.Count){
        G_Data.DataSet.SetFormatParam(EditFormatNum, old, NameTextBox.Text, (DdDataSet.DdDataFormat.FORMAT)(TypeComboBox.SelectedIndex), (DdDataSet.DdDataFormat.SUBFORMAT)(SubTypeComboBox.SelectedIndex), InitParamTextBox.Text, -1, CommentTextBox.Text);
        FormatPartsList.Items[old] = NameTextBox.Text;
      }
      if(CurSelectedPartsNum == -1){
        return;
      }
      SetDataToForm(CurSelectedPartsNum);
    }

    public void ListBoxFunc_MouseDown(Object obj, EventArgs args){
      CurMouseDownListItemNum = FormatPartsList.SelectedIndex;
    }

    /// <summary>
    /// Same press-and-release reordering as the main lists, applied to the parts of EditFormatNum;
    /// the moved part's values are then shown.
    /// </summary>
    public void ListBoxFunc_MouseUp(Object obj, EventArgs args){
      if(FormatPartsList.SelectedIndex != -1 && FormatPartsList.SelectedIndex != CurMouseDownListItemNum){
        int mouseup = FormatPartsList.SelectedIndex;
        string temp = FormatPartsList.Items[CurMouseDownListItemNum].ToString();
        FormatPartsList.Items.RemoveAt(CurMouseDownListItemNum);
        FormatPartsList.Items.Insert(mouseup, temp);
        G_Data.DataSet.MoveFormatParts(EditFormatNum, CurMouseDownListItemNum, mouseup);
        FormatPartsList.SelectedIndex = mouseup;
        SetDataToForm(mouseup);
      }
    }

    public void ComboBoxFunc_Click(Object obj, EventArgs args){
    }

    /// <summary>
    /// Adds a part, selects it and runs the click handler, which saves the fields to the previously
    /// selected part and loads the new part's values.
    /// </summary>
    public void ButtonFunc_Add(Object obj, EventArgs args){
      FormatPartsList.Items.Add("No Name");
      G_Data.DataSet.AddFormatPart(EditFormatNum);
      FormatPartsList.SelectedIndex = FormatPartsList.Items.Count - 1;
      ListBoxFunc_Click(null, null);
    }

    /// <summary>
    /// After removal, the same index is selected so the next part takes the deleted one's place,
    /// and deleting the last part wraps the selection to 0. In both cases the deleted part's fields
    /// are not saved, because old equals the new index or is out of range.
    /// </summary>
    public void ButtonFunc_Delete(Object obj, EventArgs args){
      int delnum = FormatPartsList.SelectedIndex;
      if(delnum == -1){
        return;
      }
      FormatPartsList.Items.RemoveAt(delnum);
      G_Data.DataSet.DeleteFormatParts(EditFormatNum, delnum);
      if(FormatPartsList.Items.Count != 0){
        if(FormatPartsList.Items.Count == delnum){
          FormatPartsList.SelectedIndex = 0;
        }
        else{
          FormatPartsList.SelectedIndex = delnum;
        }
      }
      ListBoxFunc_Click(null, null);
    }

    /// <summary>
    /// Writes the fields to the selected part without changing the selection, then updates its name
    /// in the list.
    /// </summary>
    public void ButtonFunc_Save(Object obj, EventArgs args){
      int savenum = FormatPartsList.SelectedIndex;
      if(savenum == -1){
        return;
      }
      G_Data.DataSet.SetFormatParam(EditFormatNum, savenum, NameTextBox.Text, (DdDataSet.DdDataFormat.FORMAT)(TypeComboBox.SelectedIndex), (DdDataSet.DdDataFormat.SUBFORMAT)(SubTypeComboBox.SelectedIndex), InitParamTextBox.Text, -1, CommentTextBox.Text);
      FormatPartsList.Items[savenum] = NameTextBox.Text;
    }

    /// <summary>
    /// Loads one part's stored values into the fields; the type and subtype enums are used directly
    /// as combo box indices.
    /// </summary>
    public void SetDataToForm(int datanum){
      NameTextBox.Text = G_Data.DataSet.GetFormatPartName(EditFormatNum, datanum);
      TypeComboBox.SelectedIndex = (int)G_Data.DataSet.GetFormatPartType(EditFormatNum, datanum);
      SubTypeComboBox.SelectedIndex = (int)G_Data.DataSet.GetFormatPartSubType(EditFormatNum, datanum);
      InitParamTextBox.Text = G_Data.DataSet.GetFormatPartInitData(EditFormatNum, datanum);
      CommentTextBox.Text = G_Data.DataSet.GetFormatPartComment(EditFormatNum, datanum);
    }
  }

}//end GridEditorForm

}//end namespace
