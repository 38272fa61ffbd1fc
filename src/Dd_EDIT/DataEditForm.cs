/*
 * Edits one string list in G_Data.DataSet, addressed by the format, DataL and format-part indices
 * the caller passes in. It applies one of four bulk operations to every entry and then has the
 * parent grid form redraw that list. Three linked combo boxes choose a second list, which only the
 * copy operation reads as its source. Picking an item in one box refills the box below it through
 * SetRefComboBox, and the constructor fills the top box. Revise reads the chosen operation and the
 * text box, and End disposes the form without undoing anything.
 */
using JaldaFen;
using System;
using System.Windows.Forms;

namespace Dd_EDIT
{
    public class DataEditForm : BaseEditorForm
    {
        TextBox RateBox;
        Button ReviseButton, EndButton;
        ComboBox RefFormat_ComboBox, RefDataL_ComboBox, RefFormatPart_ComboBox, SyoriNaiyou_ComboBox;

        GridEditorForm BaseForm;
        /// <summary>
        /// The -1 defaults mean unset, but the constructor always overwrites them, so every DataSet
        /// call in Revise addresses the list chosen by the caller.
        /// </summary>
        int TargetFnum = -1, TargetLnum = -1, TargetFPartnum = -1;

        public DataEditForm(int fnum, int lnum, int fpartnum, GridEditorForm baseform) : base(500, 350, "Data Edit", false)
        {
            BaseForm = baseform;

            TargetFnum = fnum;
            TargetLnum = lnum;
            TargetFPartnum = fpartnum;

            int x_0 = 150;
            // x_0 is passed as the second, vertical coordinate. With 150, the operation row sits
            // at 150 and 165 and the buttons at y_0 = 250, below everything else.
            int y_0 = x_0 + 100;

            SetLabel(0, 0, 100, 15, "<編集条件>");

            SetLabel(0, x_0, 100, 15, "<処理内容>");
            SyoriNaiyou_ComboBox = SetComboBox(0, x_0 + 15, 200, 20, null);
            // These texts are matched exactly by the switch in ButtonFunc_Revise, so changing one
            // here without changing its case label disables that operation.
            SyoriNaiyou_ComboBox.Items.Add("加算");
            SyoriNaiyou_ComboBox.Items.Add("乗算");
            SyoriNaiyou_ComboBox.Items.Add("指定値で置換");
            SyoriNaiyou_ComboBox.Items.Add("他DataLで置換");
            // RateBox holds the operand. The add case parses it as an int, the multiply case as a
            // float, the replace case uses the raw text, and the copy case ignores it.
            RateBox = SetTextBox(200, x_0 + 15, 100, 20, false);

            ReviseButton = SetButton(0, y_0, 60, 20, "Revise", ButtonFunc_Revise);
            EndButton = SetButton(60, y_0, 60, 20, "End", ButtonFunc_End);

            RefFormat_ComboBox = SetComboBox(0, 20, 150, 20, ComboBoxFunc_RefFormat);
            RefDataL_ComboBox = SetComboBox(150, 20, 150, 20, ComboBoxFunc_RefDataL);
            RefFormatPart_ComboBox = SetComboBox(300, 20, 150, 20, ComboBoxFunc_RefFormatPart);

            // Level 0 loads the format names, and the two lower boxes stay empty until a format is
            // picked.
            SetRefComboBox(0);
        }

        public void ButtonFunc_Revise(object obj, EventArgs args)
        {
            // The target's entry count is read once, before any writes, and bounds every loop
            // below.
            int num = G_Data.DataSet.GetData_S_Num(TargetFnum, TargetLnum, TargetFPartnum);
            int tempint;
            string tempstring;

            string str = SyoriNaiyou_ComboBox.SelectedItem as string;
            if (str == null) { return; }
            switch (str)
            {
                case "加算":
                    // int.Parse throws if RateBox or any entry is not an integer, and entries
                    // already passed stay changed. For example, operand "5" turns entry "12" into
                    // "17".
                    int num_k = int.Parse(RateBox.Text);
                    for (int i = 0; i < num; i++)
                    {
                        tempint = int.Parse(G_Data.DataSet.GetData_S(TargetFnum, TargetLnum, TargetFPartnum, i)) + num_k;
                        G_Data.DataSet.SetData_S(TargetFnum, TargetLnum, TargetFPartnum, i, tempint.ToString());
                    }
                    // The redraw comes after all writes so the grid shows the edited values rather
                    // than the old ones.
                    BaseForm.DataSGrid.ReviseFormFromData(TargetFnum, TargetLnum, TargetFPartnum);
                    break;
                case "乗算":
                    float num_h = float.Parse(RateBox.Text);
                    for (int i = 0; i < num; i++)
                    {
                        // The product is truncated toward zero by the int cast. "7" times 1.5 is
                        // stored as "10", and "-7" times 1.5 as "-10".
                        tempint = (int)(float.Parse(G_Data.DataSet.GetData_S(TargetFnum, TargetLnum, TargetFPartnum, i)) * num_h);
                        G_Data.DataSet.SetData_S(TargetFnum, TargetLnum, TargetFPartnum, i, tempint.ToString());
                    }
                    BaseForm.DataSGrid.ReviseFormFromData(TargetFnum, TargetLnum, TargetFPartnum);
                    break;
                case "指定値で置換":
                    tempstring = RateBox.Text;
                    for (int i = 0; i < num; i++)
                    {
                        // Every entry receives the same text, even when the box is empty.
                        G_Data.DataSet.SetData_S(TargetFnum, TargetLnum, TargetFPartnum, i, tempstring);
                    }
                    BaseForm.DataSGrid.ReviseFormFromData(TargetFnum, TargetLnum, TargetFPartnum);
                    break;
                case "他DataLで置換":
                    // A box's SelectedIndex is used directly as a data index. This works because
                    // SetRefComboBox adds names in index order starting at 0.
                    int fnum = RefFormat_ComboBox.SelectedIndex;
                    int lnum = RefDataL_ComboBox.SelectedIndex;
                    int fpartnum = RefFormatPart_ComboBox.SelectedIndex;
                    if (fnum != -1 && lnum != -1 && fpartnum != -1)
                    {
                        int num_ref = G_Data.DataSet.GetData_S_Num(fnum, lnum, fpartnum);
                        for (int i = 0; i < num_ref; i++)
                        {
                            // Only min(num, num_ref) entries are copied. A 3-entry source
                            // overwrites positions 0–2 of a 5-entry target and leaves 3–4, while a
                            // 2-entry target takes only the first two. The target's count never
                            // changes.
                            if (num <= i) { break; }
                            tempstring = G_Data.DataSet.GetData_S(fnum, lnum, fpartnum, i);
                            G_Data.DataSet.SetData_S(TargetFnum, TargetLnum, TargetFPartnum, i, tempstring);
                        }
                        BaseForm.DataSGrid.ReviseFormFromData(TargetFnum, TargetLnum, TargetFPartnum);
                    }
                    else
                    {
                        MsgBox.Show("参照先をセットしてください");
                    }
                    break;
            }
        }

        /// <summary>
        /// kaisou is the level to refill. Every box at that level and below is cleared first, so
        /// lower choices that belonged to an old selection disappear, and level 3 clears and fills
        /// nothing.
        /// </summary>
        public void SetRefComboBox(int kaisou)
        {
            // Indices are captured before any Clear because clearing a box drops its selection.
            // Only fnum is used by the fills below.
            int fnum = RefFormat_ComboBox.SelectedIndex;
            int lnum = RefDataL_ComboBox.SelectedIndex;
            int fpartnum = RefFormatPart_ComboBox.SelectedIndex;

            if (kaisou == 0) { RefFormat_ComboBox.Items.Clear(); }
            if (kaisou <= 1) { RefDataL_ComboBox.Items.Clear(); }
            if (kaisou <= 2) { RefFormatPart_ComboBox.Items.Clear(); }

            switch (kaisou)
            {
                case 0:
                    for (int i = 0; i < G_Data.DataSet.GetFormatNum(); i++)
                    {
                        RefFormat_ComboBox.Items.Add(G_Data.DataSet.GetFormatName(i));
                    }
                    break;
                case 1:
                    // Both the DataL list and the format-part list depend only on the chosen
                    // format, so picking a DataL (level 2) lists the parts of fnum regardless of
                    // which DataL was chosen.
                    for (int i = 0; i < G_Data.DataSet.GetData_L_Num(fnum); i++)
                    {
                        RefDataL_ComboBox.Items.Add(G_Data.DataSet.GetData_L_Name(fnum, i));
                    }
                    break;
                case 2:
                    for (int i = 0; i < G_Data.DataSet.GetFormatPartNum(fnum); i++)
                    {
                        RefFormatPart_ComboBox.Items.Add(G_Data.DataSet.GetFormatPartName(fnum, i));
                    }
                    break;
            }
        }
        public void ComboBoxFunc_RefFormat(object obj, EventArgs args)
        {
            SetRefComboBox(1);
        }
        public void ComboBoxFunc_RefDataL(object obj, EventArgs args)
        {
            SetRefComboBox(2);
        }
        public void ComboBoxFunc_RefFormatPart(object obj, EventArgs args)
        {
            // Level 3 leaves all three boxes as they are, so choosing a part only sets the
            // selection that Revise reads.
            SetRefComboBox(3);
        }

        public void ButtonFunc_End(object obj, EventArgs args)
        {
            this.Dispose();
        }
    }

}
