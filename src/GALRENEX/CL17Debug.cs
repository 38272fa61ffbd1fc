/*
 * Runs on-screen debug tools as a task whose active handler is picked from MainFunc by FuncNumber.
 * In debug mode it shows the cursor position and map offset. In touch-screen debug mode it prints
 * TestValue counters, and otherwise it idles in Wait_0. The map-editing handler moves the selected
 * point, links points as two-way neighbors through five adjacency fields, cycles terrain, and
 * checks and animates those links. It writes every change through the CL17D extended setters on
 * the KYOTEN rows and refreshes the editor grid.
 */
using JaldaFen;
using static JaldaFen.GV;
using Microsoft.Xna.Framework;

namespace GALRENEX
{
    public class CL17Debug : Task
    {
        /// <summary>
        /// Three colors by index: 0 black for plain labels, 1 red for the selected point and status
        /// text, 2 green for its neighbors; they are created only in the two debug modes.
        /// </summary>
        public DdOrgTextDraw[] TextDraw;
        public bool IsReviseData;

        /// <summary>
        /// Data index of the point being edited; the position setter, label colors and link tools
        /// all act on it.
        /// </summary>
        public int NumReviseData;

        /// <summary>
        /// Scratch counters shown by DebugForTouchScreen_4, which clears all 100 after each
        /// display.
        /// </summary>
        public int[] TestValue;

        public int Value = -1;

        public bool IsSpeedMode;

        /// <summary>
        /// -1 means the link animation is off; the B key sets it to 0, and from then on it loops
        /// from 0 up to 1.
        /// </summary>
        public float AnimRinsetuTimer = -1f;

        /// <summary>
        /// Cursor position at the last mouse-left press, used for the distance readout.
        /// </summary>
        private Point PrevPoint = Point.Zero;
        
        public CL17Debug()
        {
            // FuncNumber indexes this array, so the values 0, 2 and 4 set below select Wait_0,
            // PointCheck_2 and DebugForTouchScreen_4.
            MainFunc = new taskMainFunc[]
            {
                Wait_0,
                SetPoint_1,
                PointCheck_2,
                SaveControl_3,
                DebugForTouchScreen_4,
            };

            if (G_Main.IsDebug())
            {
                FuncNumber = 2;
                TextDraw = new DdOrgTextDraw[3];
                TextDraw[0] = new DdOrgTextDraw(CL17G.FontData, 0, 0, Color.Black, 50);
                TextDraw[1] = new DdOrgTextDraw(CL17G.FontData, 0, 0, Color.Red, 50);
                TextDraw[2] = new DdOrgTextDraw(CL17G.FontData, 0, 0, Color.Green, 50);
            }
            else if (CL17G.IsDebugForTouchScreen)
            {
                FuncNumber = 4;
                TextDraw = new DdOrgTextDraw[3];
                TextDraw[0] = new DdOrgTextDraw(CL17G.FontData, 0, 0, Color.Black, 50);
                TextDraw[1] = new DdOrgTextDraw(CL17G.FontData, 0, 0, Color.Red, 50);
                TextDraw[2] = new DdOrgTextDraw(CL17G.FontData, 0, 0, Color.Green, 50);
            }
            else
            {
                // TextDraw is left unset here; Wait_0 is the only handler that does not draw with
                // it.
                FuncNumber = 0;
            }

            TestValue = new int[100];
            for (int i = 0; i < TestValue.Length; i++)
            {
                TestValue[i] = 0;
            }

            PrevPoint = new Point(0, 0);
            if (IsSpeedMode)
            {
                P_Timer.SetSpeedUpForDebug(true);
            }
        }

        public void ChangeSpeedMode()
        {
        }

        //=====一時停止=====
        public void Wait_0()
        {
        }
        //=====データ調整=====
        public void SetPoint_1()
        {
            Point pos = P_Input.GetCurPoint();

            //左クリックで調整
            if (P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON && G_Main.IsActive)
            {
                // Converts screen to map coordinates: cursor (300, 200) with MapMove (-100, 50)
                // stores X 400 and Y 150 for the selected point.
                int x = pos.X - GAMEGLOBAL.MapMove_X;
                int y = pos.Y - GAMEGLOBAL.MapMove_Y;
                //調整する拠点を決める
                CL17D.SetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.X, NumReviseData, x);
                CL17D.SetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.Y, NumReviseData, y);
                // Re-initializes the map point after its data changes, then refreshes the editor
                // grid.
                GAMEGLOBAL.MapPo[NumReviseData].Init();
                CL17D.UpDateEditor();
            }

            //ポイントを重ねて表示する
            DrawAndSelectMapPointNumber(pos);

            string text = "現在選択中のポイントNo:" + NumReviseData.ToString() +
                ",   Zキー:ポイント選択,Xキー:隣接ポイントのセット,Vキー:地形の変更,Bキー:隣接チェック";
            TextDraw[0].Draw(text, 0, 0);
        }

        public void DrawAndSelectMapPointNumber(Point cur_po)
        {
            //Zキーを押してるとき、選択できるPointを切り替える
            if (P_Input.GetKeyboardData(KEYBOARDDATA.Z, true) == BUTTONSTATUS.LEFT)
            {
                // There is no break, so when several points lie under the cursor, the last one in
                // MapPo is selected.
                for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
                {
                    if (GAMEGLOBAL.MapPo[i].IsOnCursol(cur_po))
                    {
                        NumReviseData = GAMEGLOBAL.MapPo[i].CL17Num;
                    }
                }
            }

            //右左キーを押してるとき、拠点をカウントアップ・カウントダウンする
            if (P_Input.GetKeyboardData(KEYBOARDDATA.RIGHT, true) == BUTTONSTATUS.LEFT
                && NumReviseData <= CL17D.GetDataNumExtend(FORMAT.KYOTEN, 0, 2) - 2)
            {
                // The total spans two KYOTEN rows; the test against total-2 keeps the index at
                // most total-1, for example 599 when there are 600 points.
                NumReviseData += 1;
            }
            else if (P_Input.GetKeyboardData(KEYBOARDDATA.LEFT, true) == BUTTONSTATUS.LEFT
                && NumReviseData >= 1)
            {
                // Stops at 0.
                NumReviseData -= 1;
            }

            //Xキーを押してるとき、隣接ポイントをセット
            if (P_Input.GetKeyboardData(KEYBOARDDATA.X, true) == BUTTONSTATUS.LEFT)
            {
                for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
                {
                    if (GAMEGLOBAL.MapPo[i].IsOnCursol(cur_po))
                    {
                        // Passes the MapPo index; SetRinsetu converts it to the point's number.
                        SetRinsetu(i);
                        break;
                    }
                }
            }

            //Vキーを押してるとき、地形を変更
            if (P_Input.GetKeyboardData(KEYBOARDDATA.V, true) == BUTTONSTATUS.LEFT)
            {
                for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
                {
                    if (GAMEGLOBAL.MapPo[i].IsOnCursol(cur_po))
                    {
                        int tikei = GAMEGLOBAL.MapPo[i].Tikei;
                        tikei++;
                        // Terrain cycles -1, 0, 1, -1; 0 and 1 appear as forest and mountain in
                        // the labels below.
                        if (tikei >= 2)
                        {
                            tikei = -1;
                        }
                        // Both the in-memory point and the data cell are updated, so the label
                        // changes right away and the editor shows the new value.
                        GAMEGLOBAL.MapPo[i].Tikei = tikei;
                        CL17D.SetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.TIKEI, i, tikei);
                        CL17D.UpDateEditor();
                        break;
                    }
                }
            }

            //Bキーを押してるとき、隣接をチェック
            if (P_Input.GetKeyboardData(KEYBOARDDATA.B, true) == BUTTONSTATUS.LEFT)
            {
                CheckRinsetuSet();
                // Starts the link animation; it keeps looping, because nothing here sets the timer
                // back to -1.
                AnimRinsetuTimer = 0;
            }

            //アニメーションで、隣接をチェック
            if (AnimRinsetuTimer != -1f)
            {
                DrawRinsetuAnimation();
                AnimRinsetuTimer += P_Timer.GetDeltaTime();
                // Wraps at 1, so each marker repeats its trip between the two linked points.
                if (AnimRinsetuTimer >= 1)
                {
                    AnimRinsetuTimer = 0;
                }
            }

            int font_c = 0;

            string text_buf = "";
            for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
            {
                bool rinsetu_on = false;
                // Looks for this point's index among the selected point's five adjacency fields.
                for (int lun = 0; lun < 5; lun++)
                {
                    int Rinsetu = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.RINSETSU0 + lun, NumReviseData);
                    if (i == Rinsetu)
                    {
                        rinsetu_on = true;
                        break;
                    }
                }

                // Selection takes priority over neighbor color, so the selected point is red even
                // if it is listed as its own neighbor.
                if (i == NumReviseData)
                {
                    font_c = 1;
                }
                else if (rinsetu_on)
                {
                    font_c = 2;
                }
                else
                {
                    font_c = 0;
                }
                text_buf = GAMEGLOBAL.MapPo[i].CL17Num.ToString();
                // Other terrain values, such as -1, add no suffix.
                switch (GAMEGLOBAL.MapPo[i].Tikei)
                {
                    case 0:
                        text_buf += ",森";
                        break;
                    case 1:
                        text_buf += ",山";
                        break;
                }

                TextDraw[font_c].Draw(text_buf, GAMEGLOBAL.MapPo[i].GetXOnDisplay() , GAMEGLOBAL.MapPo[i].GetYOnDisplay());
            }
        }



        //=====カーソルチェック=====

        public void PointCheck_2()
        {
            Point pos = P_Input.GetCurPoint();

            string str = "X=" + pos.X.ToString() + ", Y=" + pos.Y.ToString() + "  ";
            TextDraw[1].Draw(str, 0, 0);
            // Only the LEFT status updates PrevPoint, so a press at (100, 80) with the cursor now
            // at (130, 70) shows differences of 30 and -10.
            if (P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
            {
                PrevPoint.X = pos.X;
                PrevPoint.Y = pos.Y;
            }
            str += "前回: X=" + PrevPoint.X.ToString() + "(差=" + (pos.X - PrevPoint.X).ToString() + "), Y=" + PrevPoint.Y.ToString() + "(差=" + (pos.Y - PrevPoint.Y).ToString() + ")";

            str += ",MapX=" + GAMEGLOBAL.MapMove_X.ToString() + ",MapY=" + GAMEGLOBAL.MapMove_Y.ToString();
            TextDraw[1].Draw(str, 0, 0);

            TextDraw[1].Draw("Z:テクスチャをリロード", 0, 20);
            if(P_Input.GetKeyboardData(KEYBOARDDATA.Z, true) == BUTTONSTATUS.LEFT)
            {
                G_Main.ReloadTexture();
            }
        }

        //=====セーブ制御=====

        public void SaveControl_3()
        {
            string str = "A:データを初期化";
            TextDraw[1].Draw(str, 0, 0);
            if (P_Input.GetKeyboardData(KEYBOARDDATA.A, true) == BUTTONSTATUS.LEFT)
            {
                // Resets each save slot from 0 to NUM_SAVEDATA-1, then shows a single confirmation
                // message.
                for(int i = 0; i < CL17C.NUM_SAVEDATA; i++)
                {
                    CL17G.SaveLoadCtrl.InitData(i);
                }
                MsgBox.Show("データを初期化しました。");
            }
        }

        public void DebugForTouchScreen_4()
        {
            //操作チェック
            string str = "";
            // Builds "変数0=a,変数1=b,..." for the first five counters, with commas only between
            // items.
            for (int i = 0; i < 5; i++)
            {
                str += "変数" + i.ToString() + "=" + TestValue[i].ToString();
                if (i != 4)
                {
                    str += ",";
                }
            }

            TextDraw[1].Draw(str, 0, 0);
            // Clearing after drawing means each display shows only what was set since the previous
            // call.
            for (int i = 0; i < TestValue.Length; i++)
            {
                TestValue[i] = 0;
            }
        }


        /// <summary>
        /// 任意の拠点のポイントNoを５つの隣接拠点番号の空いている位置にセットする
        /// </summary>
        public void SetRinsetu(int target_ponum)
        {
            // Links are stored by point number, so the MapPo index is converted to CL17Num first.
            int target_num = GAMEGLOBAL.MapPo[target_ponum].CL17Num;
            // A point is never linked to itself.
            if (target_num == NumReviseData)
            {
                return;
            }
            bool enable_set = false;
            bool enable_set_2 = false;
            int set_num = -1;
            int set_num_2 = -1;
            // Scans the selected point's five fields: an existing link to the target cancels the
            // add, otherwise the first -1 slot is remembered.
            for (int i = 0; i < 5; i++)
            {
                int rinsetu = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.RINSETSU0 + i, NumReviseData);
                if (rinsetu == target_num)
                {
                    set_num = -1;
                    enable_set = false;
                    break;
                }
                else if (rinsetu == -1)
                {
                    enable_set = true;
                    if (set_num == -1)
                    {
                        set_num = i;
                    }
                }
            }

            // Runs the same scan on the target's fields for the selected number, so a link is
            // added in both directions or not at all.
            for (int i = 0; i < 5; i++)
            {
                int rinsetu_2 = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.RINSETSU0 + i, target_num);
                if (rinsetu_2 == NumReviseData)
                {
                    set_num_2 = -1;
                    enable_set_2 = false;
                    break;
                }
                else if (rinsetu_2 == -1)
                {
                    enable_set_2 = true;
                    if (set_num_2 == -1)
                    {
                        set_num_2 = i;
                    }
                }
            }

            // Both sides need a free slot and no existing link; selected fields [5,-1,-1,-1,-1]
            // and target fields [2,9,-1,-1,-1] put the target into slot 1 and the selected number
            // into the target's slot 2.
            if (enable_set & enable_set_2)
            {
                CL17D.SetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.RINSETSU0 + set_num, NumReviseData, target_num);
                CL17D.SetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.RINSETSU0 + set_num_2, target_num, NumReviseData);
                CL17D.UpDateEditor();
            }
        }


        /// <summary>
        /// Checks every point whose AreaNo is not -1: field 0 must be set, each link must point
        /// back, and no number may appear twice; all problems are collected into one message.
        /// </summary>
        public void CheckRinsetuSet()
        {
            string text = "";
            for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
            {
                if (GAMEGLOBAL.MapPo[i].AreaNo != -1)
                {
                    for (int lun = 0; lun < 5; lun++)
                    {
                        int rinsetu = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.RINSETSU0 + lun, i);
                        // Only field 0 must be filled; later -1 fields count as free slots.
                        if (lun == 0 && rinsetu == -1)
                        {
                            text += "隣接0が-1です。:i=" + i.ToString() + "\n";
                        }
                        else if (rinsetu != -1)
                        {
                            bool is_enable = false;
                            for (int lun_2 = 0; lun_2 < 5; lun_2++)
                            {
                                int rinsetu_2 = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.RINSETSU0 + lun_2, rinsetu);
                                if (rinsetu_2 == i)
                                {
                                    is_enable = true;
                                    break;
                                }
                            }
                            if (!is_enable)
                            {
                                text += "隣接ポイントに該当ポイントが設定されていません:i=" + i.ToString() + "\n";
                            }

                            for (int lun_2 = 0; lun_2 < 5; lun_2++)
                            {
                                int rinsetu_3 = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.RINSETSU0 + lun_2, i);
                                // Each duplicate pair is reported from both of its fields, so it
                                // appears twice in the text.
                                if (rinsetu == rinsetu_3 && lun != lun_2)
                                {
                                    text += "隣接ポイントに該当ポイントが重複しています:i=" + i.ToString() + "\n";
                                }
                            }
                        }
                    }
                }
            }
            // An empty report is shown as OK.
            if (text == "")
            {
                text = "OKです。";
            }
            MsgBox.Show(text);
        }

        public void DrawRinsetuAnimation()
        {
            for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
            {
                if (GAMEGLOBAL.MapPo[i].AreaNo != -1)
                {
                    int x = GAMEGLOBAL.MapPo[i].GetXOnDisplay();
                    int y = GAMEGLOBAL.MapPo[i].GetYOnDisplay();
                    for (int lun = 0; lun < 5; lun++)
            {
                        int rinsetu = CL17D.GetIntExtend(FORMAT.KYOTEN, 0, DKYOTEN.RINSETSU0 + lun, i);
                        if (rinsetu != -1)
                        {
                            // The stored link number is used as the MapPo index.
                            int rin_x = GAMEGLOBAL.MapPo[rinsetu].GetXOnDisplay();
                            int rin_y = GAMEGLOBAL.MapPo[rinsetu].GetYOnDisplay();

                            // Linear blend: at timer 0 the marker sits on the neighbor and at 1 on
                            // the point itself; timer 0.25 with x 100 and rin_x 200 gives 175.
                            float ali_x = (x * AnimRinsetuTimer) + (rin_x * (1f - AnimRinsetuTimer));
                            float ali_y = (y * AnimRinsetuTimer) + (rin_y * (1f - AnimRinsetuTimer));

                            CL17G.SLG_Task_Ref.MapPointCtrl.MapPointTex[1].Draw(ali_x, ali_y);
                        }
                    } 
                }
            }
        }



        public override void End()
        {
            // Releases the text drawers before disposing the task.
            DdFunc.End(TextDraw);
            Dispose();
        }
    }
}
