/*
 * Keeps an in-memory table database and stores it as a line-based text file. DdDataSet holds a
 * list of formats; each DdDataFormat describes its columns (parts) through six parallel lists
 * sharing one index, and owns DdData records that store cells as Data_S[part][row] of DdDataPart
 * strings. Most DdDataSet methods are index wrappers that reach through this hierarchy by (format,
 * record, part, row) numbers. Column and row edits go through the format and record methods so
 * every part list in a record keeps the same length. Save and Load walk the same tree in the same
 * order, one value per line, through DdSW and DdSR.
 */
namespace JaldaFen
{
    public class DdDataSet
    {
        /// <summary>
        /// Folder holding basedata.cbd; set by SaveAS and Load, and reused by Save.
        /// </summary>
        public string DataPath = "";
        public System.Collections.Generic.List<DdDataFormat> DataFormat;
        private bool IsContents;

        public DdDataSet()
        {
            DataPath = "";
            DataFormat = new System.Collections.Generic.List<DdDataFormat>();
        }

        /// <summary>
        /// Finds the parts whose sub-type equals sformat and parses every row of that part in
        /// record lnum as an int. If several parts match, list_a is replaced at each match, so the
        /// last matching part wins. Returns null when there are no formats, an index is -1 or no
        /// part matches; int.Parse throws on a cell that is not an integer.
        /// </summary>
        public System.Collections.Generic.List<int> GetDataList(int fnum, int lnum, DdDataFormat.SUBFORMAT sformat)
        {
            if (DataFormat.Count == 0) { return null; }
            if (fnum == -1 || lnum == -1) { return null; }
            System.Collections.Generic.List<int> list_a = null;

            int part_num = GetFormatPartNum(fnum);
            for (int ii = 0; ii < part_num; ii++)
            {
                if (DataFormat[fnum].SubFormatPartType[ii] == sformat)
                {
                    list_a = new System.Collections.Generic.List<int>();

                    for (int jj = 0; jj < GetData_S_Num(fnum, lnum, ii); jj++)
                    {
                        list_a.Add(int.Parse(GetData_S(fnum, lnum, ii, jj)));
                    }
                }
            }
            return list_a;
        }
        /// <summary>
        /// Returns the index of the first part whose sub-type is sformat, or -1; e.g. sub-types
        /// [NO, POSI_X, POSI_Y] with POSI_Y give 2.
        /// </summary>
        public int GetDataS_ColumnNum(int fnum, DdDataFormat.SUBFORMAT sformat)
        {
            if (DataFormat.Count == 0) { return -1; }
            if (fnum == -1) { return -1; }
            for (int ii = 0; ii < DataFormat[fnum].SubFormatPartType.Count; ii++)
            {
                if (DataFormat[fnum].SubFormatPartType[ii] == sformat) { return ii; }
            }
            return -1;
        }
        public void Save() { SaveAS(DataPath); }
        /// <summary>
        /// File layout: a version line, "FormatNum" with the format count, each format's own block,
        /// then "End CBD"; Load reads exactly this order back, so both must change together.
        /// </summary>
        public void SaveAS(string path)
        {
            DataPath = path;
            DdSW sw = new DdSW(path + "/basedata.cbd");
            sw.Write("CBD File Ver1.0");
            //ファイル形式の種類
            sw.Write("FormatNum " + DataFormat.Count.ToString());

            for (int ii = 0; ii < DataFormat.Count; ii++)
            {
                DataFormat[ii].Save(sw);
            }
            sw.Write("End CBD");


            sw.End();
        }

        /// <summary>
        /// Appends to DataFormat rather than replacing it, so loading into a set that already has
        /// formats keeps the old ones in front. Each format is created as "no name" and then
        /// overwritten by its Load. The first line is read and discarded; the second is split on a
        /// space and its second word taken as the format count, e.g. "FormatNum 3" gives 3.
        /// </summary>
        public void Load(string path)
        {
            DataPath = path;
            DdSR sr = new DdSR(path + "/basedata.cbd", false, false);
            sr.ReadString(1);
            //ファイル形式の種類
            string[] a1 = sr.ReadString(1).Split(' ');
            int num = int.Parse(a1[1]);
            for (int ii = 0; ii < num; ii++)
            {
                AddFormat("no name");
                DataFormat[DataFormat.Count - 1].Load(sr);
            }
            // A missing end marker only shows a message; everything already read stays loaded.
            if (sr.ReadString(1) != "End CBD")
            {
                MsgBox.Show("終了命令がありません：" + sr.ReadString(0));
            }

            sr.End();
        }

        public void ExportCSV(string path, int format_num, int data_l_num)
        {
            DdSW sw = new DdSW(path);
            DataFormat[format_num].ExportCSV(sw, data_l_num);
            sw.End();
        }
        public void ImportCSV(string path, int format_num)
        {

        }
        /// <summary>
        /// Replaces the rows of record data_l_num with the rows of the CSV file; the work is done
        /// by DdDataFormat.ImportCSV.
        /// </summary>
        public void UpdateCSV(string path, int format_num, int data_l_num)
        {
            DdSR sr = new DdSR(path, true, true);
            DataFormat[format_num].ImportCSV(sr, data_l_num);

            sr.End();
        }

        public int GetFormatNum()
        {
            return DataFormat.Count;
        }

        public void SetFormatName(int num, string name)
        {
            DataFormat[num].Name = name;
        }

        public string GetFormatName(int num)
        {
            return DataFormat[num].Name;
        }

        public void AddFormat(string name)
        {
            DataFormat.Add(new DdDataFormat(name));
        }

        public void DeleteFormat(int num)
        {
            DataFormat.RemoveAt(num);
        }
        /// <summary>
        /// tonum indexes the list after the item is taken out: moving 0 to 2 in [A,B,C,D] gives
        /// [B,C,A,D].
        /// </summary>
        public void MoveFormat(int target, int tonum)
        {
            DdDataFormat df = DataFormat[target];
            DataFormat.RemoveAt(target);
            DataFormat.Insert(tonum, df);
        }

        public int GetFormatPartNum(int fnum)
        {
            return DataFormat[fnum].FormatPartName.Count;
        }


        public void AddFormatPart(int format_num)
        {
            // A new part is an INT column with init value "-1" and width 80; through
            // DdDataFormat.Add every existing record gets a column of "-1" cells.
            DataFormat[format_num].Add("No Name", DdDataFormat.FORMAT.INT, DdDataFormat.SUBFORMAT.NO, "-1", 80, "No Comment");
        }

        public string GetFormatPartName(int format_num, int formatpart_num)
        {
            return DataFormat[format_num].FormatPartName[formatpart_num];
        }

        public int GetFormatColumnWidth(int format_num, int formatpart_num)
        {
            return DataFormat[format_num].ColumnWidth[formatpart_num];
        }
        public void SetFormatColumnWidth(int format_num, int formatpart_num, int width)
        {
            DataFormat[format_num].ColumnWidth[formatpart_num] = width;
        }

        public string GetFormatPartComment(int format_num, int formatpart_num)
        {
            return DataFormat[format_num].Comment[formatpart_num];
        }
        public string GetFormatPartInitData(int format_num, int formatpart_num)
        {
            return DataFormat[format_num].InitPartParam[formatpart_num];
        }

        public DdDataFormat.FORMAT GetFormatPartType(int format_num, int formatpart_num)
        {
            return DataFormat[format_num].FormatPartType[formatpart_num];
        }
        public DdDataFormat.SUBFORMAT GetFormatPartSubType(int format_num, int formatpart_num)
        {
            return DataFormat[format_num].SubFormatPartType[formatpart_num];
        }

        public int GetNumFormatParts(int format_num)
        {
            return DataFormat[format_num].FormatPartType.Count;
        }

        public void SetFormatParam(int format_num, int format_part_num,
            string name, DdDataFormat.FORMAT format, DdDataFormat.SUBFORMAT sub_format, string initparam, int width, string comment)
        {
            DataFormat[format_num].SetParam(format_part_num, name, format, sub_format, initparam, width, comment);
        }

        /// <summary>
        /// Moves a part one step at a time with adjacent Move calls, because DdDataFormat.Move
        /// swaps the data of the two positions it is given. Example: 1 to 3 runs Move(1,2) then
        /// Move(2,3), so parts [A,B,C,D] become [A,C,B,D] and then [A,C,D,B].
        /// </summary>
        public void MoveFormatParts(int format_num, int part_targetnum, int part_movetonum)
        {
            int abs = System.Math.Abs(part_movetonum - part_targetnum);
            for (int ii = 0; ii < abs; ii++)
            {
                if ((part_movetonum - part_targetnum) > 0)
                {
                    DataFormat[format_num].Move(part_targetnum + ii, part_targetnum + ii + 1);
                }
                else
                {
                    DataFormat[format_num].Move(part_targetnum - ii, part_targetnum - ii - 1);

                }
            }
        }
        public void DeleteFormatParts(int format_num, int part_targetnum)
        {
            DataFormat[format_num].Remove(part_targetnum);
        }
        public int GetData_L_Num(int format_num)
        {
            return DataFormat[format_num].Data_L.Count;
        }

        public void AddData_L(int format_num)
        {
            DataFormat[format_num].Data_L.Add(new DdData("No Name", DataFormat[format_num]));
        }
        /// <summary>
        /// Appends a new record with the same name as record tar_datal. The row count is taken from
        /// part 0 and that many rows are added with init values, then every cell is written through
        /// SetData_S, so each copied value passes the part's type check again.
        /// </summary>
        public void CopyData_L(int format_num, int tar_datal)
        {
            DataFormat[format_num].Data_L.Add(new DdData(GetData_L_Name(format_num, tar_datal), DataFormat[format_num]));
            int copy_datal = DataFormat[format_num].Data_L.Count - 1;



            int num = GetData_S_Num(format_num, tar_datal, 0);
            for (int jj = 0; jj < num; jj++)
            {
                AddData_S(format_num, copy_datal);
            }

            for (int ii = 0; ii < GetData_S_Num(format_num, tar_datal, 0); ii++)
            {

                for (int fpart_num = 0; fpart_num < GetFormatPartNum(format_num); fpart_num++)
                {
                    string data = GetData_S(format_num, tar_datal, fpart_num, ii);
                    SetData_S(format_num, copy_datal, fpart_num, ii, data);
                }
            }

        }



        public int GetNumData_L(int format_num)
        {
            return DataFormat[format_num].Data_L.Count;
        }
        public string GetData_L_Name(int format_num, int data_l_num)
        {
            return DataFormat[format_num].Data_L[data_l_num].Name;
        }
        public void SetData_L_Name(int format_num, int data_l_num, string name)
        {
            DataFormat[format_num].Data_L[data_l_num].Name = name;
        }


        public void AddData_S(int format_num, int data_l_num)
        {
            DataFormat[format_num].Data_L[data_l_num].AddData_S(DataFormat[format_num]);
        }
        /// <summary>
        /// dnum -1 removes the last row, as counted on part 0; any other value removes that row
        /// from every part.
        /// </summary>
        public void DeleteData_S(int format_num, int data_l_num, int dnum)
        {
            int fpart_num = GetFormatPartNum(format_num);
            if (dnum != -1)
            {
                DataFormat[format_num].Data_L[data_l_num].RemoveData_S(dnum);
            }
            else
            {
                int data_s_num = GetData_S_Num(format_num, data_l_num, 0) - 1;
                DataFormat[format_num].Data_L[data_l_num].RemoveData_S(data_s_num);

            }
        }
        /// <summary>
        /// Returns false and leaves the cell unchanged when the part is INT or FLOAT and data
        /// doesn't parse as that type.
        /// </summary>
        public bool SetData_S(int format_num, int data_l_num, int format_part_num, int data_s_num, string data)
        {
            return DataFormat[format_num].Data_L[data_l_num].Data_S[format_part_num][data_s_num].SetData(
                DataFormat[format_num].FormatPartType[format_part_num], data);
        }
        public void MoveData_L(int fnum, int target, int tonum)
        {
            DdData df = DataFormat[fnum].Data_L[target];
            DataFormat[fnum].Data_L.RemoveAt(target);
            DataFormat[fnum].Data_L.Insert(tonum, df);

        }
        /// <summary>
        /// to_s_num counts rows after the moved row is taken out, as in MoveFormat.
        /// </summary>
        public void MoveData_S(int format_num, int data_l_num, int target_s_num, int to_s_num)
        {
            DataFormat[format_num].Data_L[data_l_num].MoveData_S(target_s_num, to_s_num);
        }
        public void RemoveData_S(int format_num, int data_l_num, int target_s_num)
        {
            DataFormat[format_num].Data_L[data_l_num].RemoveData_S(target_s_num);

        }
        /// <summary>
        /// A record of a format with no parts has no part lists, so 0 is returned before indexing.
        /// </summary>
        public int GetData_S_Num(int format_num, int data_l_num, int format_part_num)
        {
            if (DataFormat[format_num].Data_L[data_l_num].Data_S.Count == 0)
            {
                return 0;
            }
            return DataFormat[format_num].Data_L[data_l_num].Data_S[format_part_num].Count;
        }
        /// <summary>
        /// Grows or shrinks record data_l_num to datanum rows, working at the end: with 3 rows, 5
        /// adds two rows of init values and 1 removes the last two.
        /// </summary>
        public void SetData_S_Num(int format_num, int data_l_num, int datanum)
        {

            int prenum = GetData_S_Num(format_num, data_l_num, 0);
            if (datanum > prenum)
            {
                for (int ii = datanum - prenum; ii > 0; ii--)
                {
                    AddData_S(format_num, data_l_num);
                }

            }
            else if (datanum < prenum)
            {
                int title = prenum - datanum;
                for (int ii = title; ii > 0; ii--)
                {
                    DeleteData_S(format_num, data_l_num, -1);
                }
            }
        }

        public string GetData_S(int format_num, int data_l_num, int format_part_num, int data_s_num)
        {
            return DataFormat[format_num].Data_L[data_l_num].Data_S[format_part_num][data_s_num].Data_S;
        }
        /// <summary>
        /// Compares data_s_num with the last row index: with 4 rows (last index 3), 3 gives 0, 1
        /// gives 1 and 5 gives -1. With no rows the last index is -1, so only -1 gives 0.
        /// </summary>
        public int CheckData_S_CanGet(int format_num, int data_l_num, int data_s_num)
        {
            int lastindex = DataFormat[format_num].Data_L[data_l_num].Data_S[0].Count - 1;
            if (lastindex == data_s_num)
            {
                return 0;
            }
            else if (lastindex > data_s_num)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// One table type. Index i in each of the six part lists describes the same column; Add,
        /// Remove, Move and Load change all six together so their counts stay equal. Each DdData in
        /// Data_L holds one cell list per part.
        /// </summary>
        public class DdDataFormat
        {
            public System.Collections.Generic.List<System.String> FormatPartName;//パラメーターの名前
            public System.Collections.Generic.List<FORMAT> FormatPartType;//パラメーターのタイプ
            public System.Collections.Generic.List<SUBFORMAT> SubFormatPartType;//パラメーターのタイプ2
            public System.Collections.Generic.List<System.String> InitPartParam;//パラメーターの初期値
            public System.Collections.Generic.List<int> ColumnWidth;//欄の幅
            public System.Collections.Generic.List<System.String> Comment;//コメント

            public string Name = "";//名前
            public System.Collections.Generic.List<DdData> Data_L;//データ
            public DdDataFormat(string name)
            {
                Name = name;
                FormatPartName = new System.Collections.Generic.List<string>();
                FormatPartType = new System.Collections.Generic.List<FORMAT>();
                SubFormatPartType = new System.Collections.Generic.List<SUBFORMAT>();
                InitPartParam = new System.Collections.Generic.List<string>();
                ColumnWidth = new System.Collections.Generic.List<int>();
                Comment = new System.Collections.Generic.List<string>();
                Data_L = new System.Collections.Generic.List<DdData>();

            }


            /// <summary>
            /// Load reads this same sequence back. Line breaks in comments are stored as "@" so
            /// each comment stays on one line, and an "@" typed into a comment comes back as a line
            /// break.
            /// </summary>
            public void Save(DdSW sw)
            {
                sw.Write(Name);

                int fpnum = FormatPartName.Count;
                sw.Write(fpnum);
                for (int ii = 0; ii < fpnum; ii++)
                {
                    sw.Write(FormatPartName[ii]);
                    sw.Write(((int)FormatPartType[ii]).ToString());
                    sw.Write(((int)SubFormatPartType[ii]).ToString());
                    sw.Write(InitPartParam[ii]);
                    sw.Write(ColumnWidth[ii]);
                    string comment = Comment[ii].Replace("\r\n", "@");
                    sw.Write(comment);
                }
                sw.Write("Data L Start");

                sw.Write(Data_L.Count);

                for (int ii = 0; ii < Data_L.Count; ii++)
                {

                    Data_L[ii].Save(sw, this, ii);
                }

            }
            public void Load(DdSR sr)
            {
                Name = sr.ReadString(1);
                int fpnum = sr.ReadInt(1);
                for (int ii = 0; ii < fpnum; ii++)
                {
                    FormatPartName.Add(sr.ReadString(1));
                    FormatPartType.Add((FORMAT)sr.ReadInt(1));
                    SubFormatPartType.Add((SUBFORMAT)sr.ReadInt(1));
                    InitPartParam.Add(sr.ReadString(1));
                    ColumnWidth.Add(sr.ReadInt(1));
                    string comment = sr.ReadString(1).Replace("@", "\r\n");
                    Comment.Add(comment);
                }
                // A missing marker only shows a message; reading goes on with the next line
                // regardless.
                if (sr.ReadString(1) != "Data L Start")
                {
                    MsgBox.Show("実データ開始の合図がありません:" + sr.ReadString(0));
                }
                int datalnum = sr.ReadInt(1);
                for (int ii = 0; ii < datalnum; ii++)
                {
                    // The record starts with one empty list per part, and its Load adds and fills
                    // the rows.
                    Data_L.Add(new DdData("", this));
                    Data_L[ii].Load(sr, this, ii);
                }
            }

            /// <summary>
            /// Writes the part names as a header line, then one line per row with the cells of all
            /// parts joined by commas. Line breaks inside a value become "@", which ImportCSV turns
            /// back. The header is written only when the last name is reached, so a format with no
            /// parts writes no header.
            /// </summary>
            public void ExportCSV(DdSW sw, int data_l_num)
            {
                string tx = "";
                for (int ii = 0; ii < FormatPartName.Count; ii++)
                {
                    tx += FormatPartName[ii];
                    if (ii != FormatPartName.Count - 1)
                    {
                        tx += ",";
                    }
                    else
                    {
                        sw.Write(tx);
                    }
                }
                int title_num = Data_L[data_l_num].Data_S.Count;



                int data_num = Data_L[data_l_num].Data_S[0].Count;
                for (int xx = 0; xx < data_num; xx++)
                {
                    tx = "";
                    for (int yy = 0; yy < title_num; yy++)
                    {
                        string da = Data_L[data_l_num].Data_S[yy][xx].Data_S;

                        da = da.Replace("\r\n", "@");
                        tx += da;
                        if (yy != title_num - 1)
                        {
                            tx += ",";
                        }
                        else
                        {
                            sw.Write(tx);
                        }
                    }

                }
            }
            /// <summary>
            /// The first line is the header and is only checked for its field count, which must
            /// equal the part count, otherwise nothing changes. Names aren't matched, so fields map
            /// to parts by position.
            /// </summary>
            public void ImportCSV(DdSR sr, int data_l_num)
            {
                string[] dr = null;
                dr = sr.ReadString(1).Split(',');
                if (dr.Length != Data_L[data_l_num].Data_S.Count)
                {
                    MsgBox.Show("横の行数が合いません");
                    return;
                }
                // With GetDataNum() at 5 and 3 rows in the record, 5 - 1 - 3 = 1 row is added; a
                // negative result removes that many rows.
                int cyousei = sr.GetDataNum() - 1 - Data_L[data_l_num].Data_S[0].Count;
                if (cyousei > 0)
                {
                    for (int kk = 0; kk < cyousei; kk++)
                    {
                        Data_L[data_l_num].AddData_S(this);

                    }
                }
                else if (cyousei < 0)
                {
                    for (int kk = 0; kk < -cyousei; kk++)
                    {
                        // Rows are removed from the front; the rows that stay are then written
                        // over from the data lines below.
                        Data_L[data_l_num].RemoveData_S(0);

                    }

                }

                int lnum = 0;
                // A file with only the header imports no rows. A row with fewer fields than
                // columns keeps its old values in the missing cells; fields past the last column
                // are dropped.
                while (!sr.IsEnd())
                {
                    dr = sr.ReadString(1).Split(',');


                    for (int ii = 0; ii < dr.Length && ii < Data_L[data_l_num].Data_S.Count; ii++)
                    {

                        // An empty field resets the cell to the part's init value instead of
                        // storing an empty string. Values are assigned directly, not through
                        // SetData, so no type check is made.
                        if (dr[ii] != "")
                        {
                            dr[ii] = dr[ii].Replace("@", "\r\n");
                            Data_L[data_l_num].Data_S[ii][lnum].Data_S = dr[ii];
                        }
                        else
                        {
                            Data_L[data_l_num].Data_S[ii][lnum].Data_S = InitPartParam[ii];
                        }

                    }

                    lnum++;




                }
            }

            public enum FORMAT
            {
                INT,
                FLOAT,
                STRING,
                TEXT,
                INT_LIST
            }
            public enum SUBFORMAT
            {
                NO,
                PATH,
                POSI_X,
                POSI_Y,
                LINK_POINT_0,
                LINK_POINT_1,
                LINK_POINT_2,
                LINK_POINT_3,
                LINK_POINT_4,
                LINK_POINT_5,
                LINK_POINT_6,
                ISNOUSE
            }

            /// <summary>
            /// Appends a part and gives every record a new cell list with as many rows as part 0,
            /// each cell set to initparam. When this is a format's first part, the new list is
            /// itself Data_S[0] and empty, so no cells are added.
            /// </summary>
            public void Add(string name, FORMAT format, SUBFORMAT sub_format, string initparam, int column_width, string comment)
            {
                FormatPartName.Add(name);
                FormatPartType.Add(format);
                SubFormatPartType.Add(sub_format);
                InitPartParam.Add(initparam);
                ColumnWidth.Add(column_width);
                Comment.Add(comment);

                int formatpartnum = FormatPartType.Count - 1;

                for (int ii = 0; ii < Data_L.Count; ii++)
                {
                    Data_L[ii].Data_S.Add(new System.Collections.Generic.List<DdDataPart>());
                    int datasnum = Data_L[ii].Data_S[0].Count;
                    for (int jj = 0; jj < datasnum; jj++)
                    {
                        Data_L[ii].Data_S[formatpartnum].Add(new DdDataPart());

                        Data_L[ii].Data_S[formatpartnum][jj].Data_S = initparam;
                    }

                }
            }
            /// <summary>
            /// Overwrites a part's settings; column_width -1 keeps the old width. When the type
            /// changes, existing cells are converted by the rules below.
            /// </summary>
            public void SetParam(int part_num, string name, FORMAT format, SUBFORMAT sub_format, string initparam, int column_width, string comment)
            {
                bool ishenkou = false;
                FORMAT oldformat = FormatPartType[part_num];
                FORMAT newformat = format;
                if (FormatPartType[part_num] != format)
                {

                    ishenkou = true;
                }
                FormatPartName[part_num] = name;
                InitPartParam[part_num] = initparam;
                FormatPartType[part_num] = format;
                SubFormatPartType[part_num] = sub_format;
                if (column_width != -1)
                {
                    ColumnWidth[part_num] = column_width;
                }
                Comment[part_num] = comment;

                //変換処理
                bool isdatachange = false;
                // Cell text is kept for INT to any type, FLOAT to anything but INT, and STRING to
                // TEXT. STRING to other types, any change away from TEXT or INT_LIST, and FLOAT to
                // INT rewrite the cells.
                if (ishenkou)
                {
                    switch (oldformat)
                    {
                        case FORMAT.STRING:
                            if (newformat != FORMAT.TEXT)
                            {
                                isdatachange = true;
                            }
                            break;
                        case FORMAT.TEXT:
                            isdatachange = true;
                            break;
                        case FORMAT.FLOAT:
                            if (newformat == FORMAT.INT)
                            {
                                isdatachange = true;
                            }
                            break;
                        case FORMAT.INT_LIST:
                            isdatachange = true;
                            break;
                        default:
                            break;
                    }

                }
                if (isdatachange)
                {//データの中身変化があるとき
                    for (int kk = 0; kk < Data_L.Count; kk++)
                    {
                        for (int oo = 0; oo < Data_L[kk].Data_S[part_num].Count; oo++)
                        {
                            if (oldformat == FORMAT.FLOAT && newformat == FORMAT.INT)
                            {
                                // FLOAT to INT truncates toward zero: "2.7" becomes 2 and "-2.7"
                                // becomes -2; a cell that isn't a valid float makes float.Parse
                                // throw.
                                int intvalue = (int)float.Parse(Data_L[kk].Data_S[part_num][oo].Data_S);
                                Data_L[kk].Data_S[part_num][oo].SetData(FormatPartType[part_num], intvalue.ToString());

                            }
                            else
                            {

                                // Every other rewrite drops the value and puts "-1" in its place.
                                Data_L[kk].Data_S[part_num][oo].Data_S = "-1";
                            }

                        }
                    }
                }

            }

            /// <summary>
            /// Removes part num from the six lists and its cell list from every record, so all
            /// counts stay equal.
            /// </summary>
            public void Remove(int num)
            {
                FormatPartType.RemoveAt(num);
                SubFormatPartType.RemoveAt(num);
                InitPartParam.RemoveAt(num);
                FormatPartName.RemoveAt(num);
                ColumnWidth.RemoveAt(num);
                Comment.RemoveAt(num);
               
                for (int kk = 0; kk < Data_L.Count; kk++)
                {
                    Data_L[kk].Data_S.RemoveAt(num);
                }



            }
            /// <summary>
            /// Metadata moves by remove-and-insert, but cell data is swapped between the target and
            /// tonum positions. The two agree when tonum is next to target, which is how
            /// MoveFormatParts calls it. The cell objects stay where they are; only their strings
            /// are exchanged.
            /// </summary>
            public void Move(int target, int tonum)//指定番号から指定の場所に移動
            {
                string name = FormatPartName[target];
                FORMAT type = FormatPartType[target];
                SUBFORMAT subtype = SubFormatPartType[target];
                string initparam = InitPartParam[target];
                int width = ColumnWidth[target];
                string comment = Comment[target];

                FormatPartName.RemoveAt(target);
                FormatPartType.RemoveAt(target);
                SubFormatPartType.RemoveAt(target);
                InitPartParam.RemoveAt(target);
                ColumnWidth.RemoveAt(target);
                Comment.RemoveAt(target);

                FormatPartName.Insert(tonum, name);
                FormatPartType.Insert(tonum, type);
                SubFormatPartType.Insert(tonum, subtype);
                InitPartParam.Insert(tonum, initparam);
                ColumnWidth.Insert(tonum, width);
                Comment.Insert(tonum, comment);

                for (int kk = 0; kk < Data_L.Count; kk++)
                {
                    for (int ii = 0; ii < Data_L[kk].Data_S[0].Count; ii++)
                    {
                        string tmp_p = Data_L[kk].Data_S[target][ii].Data_S;
                        Data_L[kk].Data_S[target][ii].Data_S = Data_L[kk].Data_S[tonum][ii].Data_S;
                        Data_L[kk].Data_S[tonum][ii].Data_S = tmp_p;
                    }
                }
            }
        }
        /// <summary>
        /// One record, stored as Data_S[part][row]. The constructor gives it one empty list per
        /// part of baseformat; rows come from AddData_S, which appends one cell to every part so
        /// all part lists keep the same length.
        /// </summary>
        public class DdData
        {
            public string Name = "";//名前
            public System.Collections.Generic.List<System.Collections.Generic.List<DdDataPart>> Data_S;
            public DdData(string name, DdDataFormat baseformat)
            {
                Name = name;
                Data_S = new System.Collections.Generic.List<System.Collections.Generic.List<DdDataPart>>();
                for (int ii = 0; ii < baseformat.FormatPartType.Count; ii++)
                {
                    Data_S.Add(new System.Collections.Generic.List<DdDataPart>());
                }
            }

            /// <summary>
            /// Each new cell starts with its part's init value.
            /// </summary>
            public void AddData_S(DdDataFormat baseformat)
            {
                for (int ii = 0; ii < baseformat.FormatPartType.Count; ii++)
                {
                    Data_S[ii].Add(new DdDataPart(baseformat, ii));
                }
            }
            /// <summary>
            /// Only TEXT cells have their line breaks stored as "@"; cells of other types are
            /// written as they are.
            /// </summary>
            public void Save(DdSW sw, DdDataFormat baseformat, int fnum)
            {
                sw.Write("DataL " + Name);
                int partnum = Data_S.Count;
                sw.Write(partnum);

                for (int ii = 0; ii < partnum; ii++)
                {
                    int datanum = Data_S[ii].Count;
                    sw.Write(datanum);
                    if (baseformat.FormatPartType[ii] != DdDataFormat.FORMAT.TEXT)
                    {
                        for (int jj = 0; jj < datanum; jj++)
                        {
                            sw.Write(Data_S[ii][jj].Data_S);
                        }
                    }
                    else
                    {
                        for (int jj = 0; jj < datanum; jj++)
                        {
                            string dat = Data_S[ii][jj].Data_S.Replace("\r\n", "@");
                            sw.Write(dat);
                        }
                    }

                    sw.Write("DataL Fpart End");
                }

                sw.Write("DataL End");
            }

            public void Load(DdSR sr, DdDataFormat baseformat, int fnum)
            {
                // Splitting into at most two pieces keeps spaces in the name: "DataL My Item"
                // gives "DataL" and "My Item".
                string[] self = sr.ReadString(1).Split(new char[] { ' ' }, 2);
                if (self[0] != "DataL")
                {
                    MsgBox.Show("大分類の開始合図がありません:" + self[0]);
                }
                Name = self[1];


                int fparnum = sr.ReadInt(1);
                for (int ii = 0; ii < fparnum; ii++)
                {
                    int datasnum = sr.ReadInt(1);
                    for (int jj = 0; jj < datasnum; jj++)
                    {
                        // Rows are created only while part 0 is read; AddData_S gives every part a
                        // cell holding its init value, which later parts then overwrite in place.
                        if (ii == 0)
                        {
                            AddData_S(baseformat);
                        }
                        if (baseformat.FormatPartType[ii] != DdDataFormat.FORMAT.TEXT)
                        {
                            Data_S[ii][jj].Data_S = sr.ReadString(1);
                        }
                        else
                        {
                            string dat = sr.ReadString(1).Replace("@", "\r\n");
                            Data_S[ii][jj].Data_S = dat;
                        }
                    }

                    if (sr.ReadString(1) != "DataL Fpart End")
                    {
                        MsgBox.Show("小分類の終了宣言がありません:" + sr.ReadString(0));
                    }
                }

                if (sr.ReadString(1) != "DataL End")
                {
                    MsgBox.Show("大分類の終了宣言がありません:" + sr.ReadString(0));
                }
            }
            /// <summary>
            /// Moves one row across all parts: its strings are saved, the row removed, new empty
            /// cells inserted at to_data_s (counted after the removal) and filled from the saved
            /// strings.
            /// </summary>
            public void MoveData_S(int target_data_s, int to_data_s)
            {
                System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
                for (int ii = 0; ii < Data_S.Count; ii++)
                {
                    values.Add(Data_S[ii][target_data_s].Data_S);
                }

                for (int ii = 0; ii < Data_S.Count; ii++)
                {
                    Data_S[ii].RemoveAt(target_data_s);

                }
                for (int ii = 0; ii < Data_S.Count; ii++)
                {
                    Data_S[ii].Insert(to_data_s, new DdDataPart());

                }
                for (int ii = 0; ii < Data_S.Count; ii++)
                {
                    Data_S[ii][to_data_s].Data_S = values[ii];
                }

               

            }
            public void RemoveData_S(int target_data_s)
            {
                for (int ii = 0; ii < Data_S.Count; ii++)
                {
                    Data_S[ii].RemoveAt(target_data_s);

                }
            }
        }
        /// <summary>
        /// One cell, kept as text whatever its part's type.
        /// </summary>
        public class DdDataPart
        {
            public string Data_S
            {
                get { return _Data_S; }
                set { _Data_S = value; }
            }
            string _Data_S = "";

            /// <summary>
            /// Starts with the init value of part formatdata_num.
            /// </summary>
            public DdDataPart(DdDataFormat format, int formatdata_num)
            {
                _Data_S = format.InitPartParam[formatdata_num];
            }
            /// <summary>
            /// Starts empty; used where the value is assigned right after.
            /// </summary>
            public DdDataPart()
            {
                _Data_S = "";
            }

            /// <summary>
            /// INT and FLOAT values are stored only if TryParse accepts them under the current
            /// culture, otherwise the old text stays and false is returned; STRING, TEXT and
            /// INT_LIST accept any text.
            /// </summary>
            public bool SetData(DdDataFormat.FORMAT type, string data)
            {
                bool f = true;
                switch (type)
                {
                    case DdDataFormat.FORMAT.INT:

                        if (int.TryParse(data, out _))
                        {
                            Data_S = data;
                        }
                        else
                        {
                            f = false;
                        }
                        break;
                    case DdDataFormat.FORMAT.FLOAT:
                        if (float.TryParse(data, out _))
                        {
                            Data_S = data;
                        }
                        else
                        {
                            f = false;
                        }
                        break;

                    default:
                        Data_S = data;

                        break;
                }
                return f;
            }
        }
    }
}
