/*
 * Keeps one summary per save slot and reads and writes the slot files. Each slot's full game state
 * goes through GAMEGLOBAL.Save or Load to data/save/N.dat, where N is its index.
 * data/save/control.dat holds a short record for every slot, so the slot list needs no full load.
 * InitData and Save rewrite the whole control file before the slot file, and CheckLatestData marks
 * the newest used slot each time.
 */
using System;
using JaldaFen;

namespace GALRENEX
{
    public class SaveLoad
    {
        /// <summary>
        /// One slot's summary; DataNum is both its index in SaveDataList and its file name.
        /// </summary>
        public class SaveLoadData
        {
            public int DataNum;
            public bool IsInit;
            public bool IsLatest;

            public int Year, Month, Date, Hour, Minute, Second;

            /// <summary>
            /// These stay -1 until a summary is read from the control file or taken from GAMEGLOBAL
            /// on save.
            /// </summary>
            public int SeiryokuNum = -1, Phase = -1, Osendo = -1, GameLevel = -1;
            public CLEAR_CONDITION ClearCondition;

            public SaveLoadData(int datanum)
            {
                DataNum = datanum;
            }

            /// <summary>
            /// Marks the slot empty and writes its file with GAMEGLOBAL.Save's flag set to true,
            /// where Save passes false.
            /// </summary>
            public void Init()
            {
                IsInit = true;

                DdSW sw = new DdSW("data/save/" + DataNum.ToString() + ".dat");

                GAMEGLOBAL.Save(sw, true);

                sw.End();
            }

            public void Save()
            {
                DdSW sw = new DdSW("data/save/" + DataNum.ToString() + ".dat");

                GAMEGLOBAL.Save(sw, false);

                sw.End();
            }

            public void Load()
            {
                DdSR sr = new DdSR("data/save/" + DataNum.ToString() + ".dat", false, true);

                GAMEGLOBAL.Load(sr);

                sr.End();
            }

            /// <summary>
            /// Reads one slot's record in the order the control writers use. A NewData entry marks
            /// an empty slot, and nothing else follows it. Otherwise the first six entries are year
            /// to second from the comma-joined line, followed by four ints, the clear condition and
            /// the latest marker. int.Parse throws on a malformed field.
            /// </summary>
            public void LoadInitData(DdSR sr)
            {
                string[] wk = sr.ReadStringSet(1);
                if(wk[0] == "NewData")
                {
                    IsInit = true;
                }
                else
                {
                    IsInit = false;
                
                    Year = int.Parse(wk[0]);
                    Month = int.Parse(wk[1]);
                    Date = int.Parse(wk[2]);
                    Hour = int.Parse(wk[3]);
                    Minute = int.Parse(wk[4]);
                    Second = int.Parse(wk[5]);
                
                    SeiryokuNum = sr.ReadInt(1);
                    Phase = sr.ReadInt(1);
                    Osendo = sr.ReadInt(1);
                    GameLevel = sr.ReadInt(1);

                    ClearCondition = (CLEAR_CONDITION)sr.ReadInt(1);
                    // The marker is read past and dropped; IsLatest is set only by
                    // CheckLatestData.
                    sr.ReadString(1);
                }
            }
        }

        int PrevSaveDataNum = -1;

        public SaveLoadData[] SaveDataList;

        public SaveLoad()
        {
            SaveDataList = new SaveLoadData[CL17C.NUM_SAVEDATA];
            for (int i = 0; i < CL17C.NUM_SAVEDATA; i++)
            {
                SaveDataList[i] = new SaveLoadData(i);
            }

            PrevSaveDataNum = -1;
        }

        /// <summary>
        /// The control file is rewritten first, which also sets IsInit on the slot, and then the
        /// slot file is reset.
        /// </summary>
        public void InitData(int datanum)
        {
            InitControlData(datanum);

            SaveDataList[datanum].Init();
        }

        /// <summary>
        /// Stamps the slot summary from the clock and GAMEGLOBAL and rewrites the control file,
        /// then writes the full state to the slot file.
        /// </summary>
        public void Save(int datanum)
        {
            SaveControlData(datanum);
            SaveDataList[datanum].Save();
        }

        public void Load(int datanum)
        {
            SaveDataList[datanum].Load();
        }


        /// <summary>
        /// Rewrites the whole control file with a record for every slot, not just datanum; IsInit
        /// is set before CheckLatestData so the cleared slot cannot be marked latest.
        /// </summary>
        void InitControlData(int datanum)
        {
            DdSW sw = new DdSW( "data/save/control.dat");

            SaveDataList[datanum].IsInit = true;

            CheckLatestData();

            for (int i = 0; i < CL17C.NUM_SAVEDATA; i++)
            {
                if (SaveDataList[i].IsInit)
                {
                    sw.Write("NewData");
                }
                else
                {
                    sw.Write(SaveDataList[i].Year.ToString() + "," + SaveDataList[i].Month.ToString() + "," + SaveDataList[i].Date.ToString() + "," +
                        SaveDataList[i].Hour.ToString() + "," + SaveDataList[i].Minute.ToString() + "," + SaveDataList[i].Second.ToString());

                    sw.Write(SaveDataList[i].SeiryokuNum);
                    sw.Write(SaveDataList[i].Phase);
                    sw.Write(SaveDataList[i].Osendo);
                    sw.Write(SaveDataList[i].GameLevel);

                    sw.Write((int)SaveDataList[i].ClearCondition);

                    if (SaveDataList[i].IsLatest)
                    {
                        sw.Write("Latest");
                    }
                    else
                    {
                        sw.Write("NotLatest");
                    }
                }
            }
            sw.End();
        }

        /// <summary>
        /// Makes sure data and data/save exist under GV.DataPath, writes a fresh control file if
        /// there is none, then reads one record per slot into SaveDataList.
        /// </summary>
        public void LoadControlData()
        {

            string path = GV.DataPath + "data/save/control.dat";
            if(System.IO.Directory.Exists(GV.DataPath + "data") == false)
            {
                System.IO.Directory.CreateDirectory(GV.DataPath + "data");
            }
            if (System.IO.Directory.Exists(GV.DataPath + "data/save") == false)
            {
                System.IO.Directory.CreateDirectory(GV.DataPath + "data/save");

            }
         
            
            // Each InitControlData call rewrites the full file, and new slots start with IsInit
            // false. So the pass for slot 0 still writes slots 1 onward as used with zero times.
            // Only the last pass, after every slot is marked, leaves all NewData records.
            if(System.IO.File.Exists(path) == false)
            {
                for (int i = 0; i < CL17C.NUM_SAVEDATA; i++)
                {
                    InitControlData(i);
                }
            }     

            DdSR sr = new DdSR("data/save/control.dat", false, false);
            for (int i = 0; i < CL17C.NUM_SAVEDATA; i++)
            {
                SaveDataList[i].LoadInitData(sr);
            }

            sr.End();
        }

        /// <summary>
        /// Copies the current local time and the game values from GAMEGLOBAL into the slot,
        /// recomputes the latest marker and writes every slot's record in the same format as
        /// InitControlData.
        /// </summary>
        void SaveControlData(int datanum)
        {
            DdSW sw = new DdSW("data/save/control.dat");

            SaveDataList[datanum].IsInit = false;
            SaveDataList[datanum].Year = DateTime.Now.Year;
            SaveDataList[datanum].Month = DateTime.Now.Month;
            SaveDataList[datanum].Date = DateTime.Now.Day;
            SaveDataList[datanum].Hour = DateTime.Now.Hour;
            SaveDataList[datanum].Minute = DateTime.Now.Minute;
            SaveDataList[datanum].Second = DateTime.Now.Second;
            SaveDataList[datanum].SeiryokuNum = GAMEGLOBAL.PlayerSeiryoku;
            SaveDataList[datanum].Phase = GAMEGLOBAL.CurTurn;
            SaveDataList[datanum].Osendo = GAMEGLOBAL.Osendo;
            SaveDataList[datanum].GameLevel = GAMEGLOBAL.GameLevel;
            SaveDataList[datanum].ClearCondition = GAMEGLOBAL.ClearCondition;

            CheckLatestData();

            for (int i = 0; i < CL17C.NUM_SAVEDATA; i++)
            {
                if (SaveDataList[i].IsInit)
                {
                    sw.Write("NewData");
                }
                else
                {
                    sw.Write(SaveDataList[i].Year.ToString() + "," + SaveDataList[i].Month.ToString() + "," + SaveDataList[i].Date.ToString() + "," +
                        SaveDataList[i].Hour.ToString() + "," + SaveDataList[i].Minute.ToString() + "," + SaveDataList[i].Second.ToString());
                    sw.Write(SaveDataList[i].SeiryokuNum);
                    sw.Write(SaveDataList[i].Phase);
                    sw.Write(SaveDataList[i].Osendo);
                    sw.Write(SaveDataList[i].GameLevel);
                    sw.Write((int)SaveDataList[i].ClearCondition);

                    if (SaveDataList[i].IsLatest)
                    {
                        sw.Write("Latest");
                    }
                    else
                    {
                        sw.Write("NotLatest");
                    }
                }
            }
            sw.End();
        }

        void Load_ControlData(int datanum)
        {


        }

        /// <summary>
        /// Marks as latest the first slot, in index order, whose time is not older than any other
        /// used slot, and clears the rest; if no slot is used, every marker ends false. Ties go to
        /// the lower index, since only a strictly newer slot disqualifies one.
        /// </summary>
        public void CheckLatestData()
        {
            for (int a = 0; a < CL17C.NUM_SAVEDATA; a++)
            {
                SaveLoadData wk = SaveDataList[a];
                wk.IsLatest = false;
                if (wk.IsInit == false)
                {
                    bool IsAllMin = true;
                    // Packs the time into one number with two decimal digits per field below the
                    // year, so numeric order is time order; for example, 12 minutes 5 seconds
                    // contribute 1205. The 100L keeps the arithmetic in long, since a four-digit
                    // year pushes the value past int range.
                    long wkTime = ((((wk.Year * 100L + wk.Month) * 100 + wk.Date) * 100 + wk.Hour) * 100 + wk.Minute) * 100 + wk.Second;

                    for (int i = 0; i < CL17C.NUM_SAVEDATA; i++)
                    {
                        if (a != i)
                        {
                            SaveLoadData wk2 = SaveDataList[i];

                            if (wk2.IsInit == false)
                            {
                                long wk2Time = ((((wk2.Year * 100L + wk2.Month) * 100 + wk2.Date) * 100 + wk2.Hour) * 100 + wk2.Minute) * 100 + wk2.Second;
                                if (wkTime < wk2Time)
                                {
                                    IsAllMin = false;
                                    break;
                                }
                            }

                        }
                    }

                    if (IsAllMin == true)
                    {
                        for (int h = 0; h < CL17C.NUM_SAVEDATA; h++)
                        {
                            if (h == a)
                            {
                                SaveDataList[h].IsLatest = true;
                            }
                            else
                            {
                                SaveDataList[h].IsLatest = false;
                            }
                        }
                        return;
                    }
                }
            }

            for (int i = 0; i < CL17C.NUM_SAVEDATA; i++)
            {
                SaveDataList[i].IsLatest = false;
            }
        }
    }


}
