/*
 * Runs a game's per-frame work as a list of tasks, and wraps textures, gauges and buttons so they
 * can be drawn and released together. TaskManager keeps every Task in a doubly linked list ordered
 * by Prio, bounded by a TopTask head and a TailTask end, and Init must build these before Add or
 * Loop is called. Each Loop runs the ON and SYSTEM tasks in list order, switches tasks added since
 * the last frame from OFF to ON, then unlinks and ends the tasks that the kill methods marked
 * KILL. DdClass records each texture, button and gauge it creates so that one End call releases
 * them. DdGage draws a bar in power-of-two pieces, and DdButton turns cursor position and left
 * mouse state into a status, picks the matching texture slot and draws it.
 */
using System;

namespace JaldaFen
{
    /** 何度も使うのでクラスにしておく */
    public class TaskManager {

        /// <summary>
        /// Head of the list, with Prio 0; because Loop starts here, its step (timer, input, music
        /// fade) runs before every other task in a frame.
        /// </summary>
        private static Task TopTask;
        /// <summary>
        /// End of the list, with Prio 6; Add places a task before the first node whose Prio is
        /// strictly higher, so this node bounds insertion for priorities below 6.
        /// </summary>
        private static Task TailTask;
        /// <summary>
        /// Counts the nodes in the list, both end nodes included: Init adds 2, Add adds 1 and Loop
        /// subtracts 1 for each task it unlinks.
        /// </summary>
        public static int numTask = 0;

        /// <summary>
        /// Builds the two-node list Top &lt;-&gt; Tail that every other method walks from TopTask;
        /// it returns true in every case.
        /// </summary>
        public static bool Init()
        {
            TopTask = new TopTask();
            TopTask.Type = TaskType.SYSTEM;
            TopTask.State = TaskState.SYSTEM;
            TopTask.Prio = 0;
            TopTask.PrevTask = null;
            numTask++;

            TailTask = new TailTask();
            TailTask.Type = TaskType.SYSTEM;
            TailTask.State = TaskState.SYSTEM;
            TailTask.Prio = 6;
            TailTask.PrevTask = TopTask;
            TailTask.NextTask = null;
            TopTask.NextTask = TailTask;
            numTask++;

            return true;
        }

        /// <summary>
        /// Walks from TopTask and links the task in before the first node with a higher Prio, so
        /// tasks of equal Prio run in the order they were added. Example: with Top(0), A(2),
        /// Tail(6), adding prio 2 passes A because 2 &lt; 2 is false, and is linked between A and
        /// Tail.
        /// </summary>
        public static void Add(Task task,TaskType type,int prio)
        {
            Task pTask = TopTask;

            // OFF keeps the task out of Loop's run pass, so a task added during a frame first runs
            // in the next frame.
            task.State = TaskState.OFF;
            task.Type = type;
            task.Prio = prio;

            while (pTask != null)
            {
                if(prio < pTask.Prio)
                {
                    task.PrevTask = pTask.PrevTask;
                    task.NextTask = pTask;

                    // The old predecessor must point to the new task before pTask.PrevTask is
                    // replaced, because the next line overwrites the only link to it.
                    pTask.PrevTask.NextTask = task;
                    pTask.PrevTask = task;
                    break;
                }
                // 次のタスクを入れます
                pTask = pTask.NextTask;
            }

            numTask++;
        }

        /// <summary>
        /// Works in three separate passes, so kills marked while tasks run take effect only after
        /// every task has had its turn in this frame.
        /// </summary>
        public static void Loop()
        {
            Task pTask = TopTask;

            while (pTask != null)
            {
                // SYSTEM is the state of the two end nodes, so they run every frame alongside the
                // ON tasks.
                if (pTask.State == TaskState.ON|| pTask.State == TaskState.SYSTEM)
                {
                    pTask.Proc();
                }
                // 次のタスクを入れます
                pTask = pTask.NextTask;
            }

            // 生成されたタスクを原則状態にします。
            pTask = TopTask;

            while (pTask != null)
            {
                // This switches tasks from OFF to ON only after the run pass has finished, so a
                // task added during this frame waits until the next Loop before it runs.
                if (pTask.State == TaskState.OFF)
                {
                    pTask.State = TaskState.ON;
                }
                // 次のタスクを入れます
                pTask = pTask.NextTask;
            }

            /** 死亡したタスクを消去します。 **/
            pTask = TopTask;
            Task temp;
            while(pTask != null)
            {
                // The next node is saved first because the current node is unlinked and dropped
                // below.
                temp = pTask.NextTask;

                if (pTask.State == TaskState.KILL)
                {
                    numTask--;
                    // A removed task is left in OFF state, so TargetKill and the other kill
                    // methods (which only mark ON tasks) ignore it afterwards.
                    pTask.State = TaskState.OFF;

                    // リストにつながったものを消去します
                    pTask.PrevTask.NextTask = pTask.NextTask;
                    // Both neighbours must exist; the end nodes stay SYSTEM and the kill methods
                    // only mark ON tasks, so they never mark either end node for removal.
                    pTask.NextTask.PrevTask = pTask.PrevTask;

                    // End is called only after the task is out of the list, so nothing walking the
                    // list can reach it.
                    pTask.End();
                    pTask = null;
                }

                pTask = temp;
            }
        }

        /// <summary>
        /// Only marks ON tasks with this Prio as KILL; they are unlinked in Loop's last pass, and
        /// tasks still OFF from a recent Add are skipped.
        /// </summary>
        public static void PrioKill(int prio)
        {
            Task pTask = TopTask;
            while (pTask != null)
            {
                if (pTask.State == TaskState.ON)
                {
                    if (pTask.Prio == prio)
                    {
                        pTask.State = TaskState.KILL;
                    }
                }

                pTask = pTask.NextTask;
            }
        }

        /// <summary>
        /// Same marking as PrioKill, matched on Type instead of Prio.
        /// </summary>
        public static void TypeKill(TaskType type)
        {
            Task pTask = TopTask;
            while (pTask != null)
            {
                if (pTask.State == TaskState.ON)
                {
                    if (pTask.Type == type)
                    {
                        pTask.State = TaskState.KILL;
                    }
                }

                pTask = pTask.NextTask;
            }
        }

        /** タスク指定で特定のタスクを消滅させる。**/
        public static void TargetKill(Task task)
        {
            // A task that is OFF, already KILL or SYSTEM is left unchanged.
            if (task.State == TaskState.ON)
            {
                task.State = TaskState.KILL;
            }
        }

        /** ゲーム中が使用するタスクを全て破棄します。 */
        public static void PrioKillAllGameTask()
        {
            // Matches on Type GAMEPARTS, not on Prio, and marks those ON tasks as KILL exactly
            // like TypeKill(TaskType.GAMEPARTS).
            Task pTask = TopTask;
            while (pTask != null)
            {
                if (pTask.State == TaskState.ON)
                {
                    if (pTask.Type == TaskType.GAMEPARTS)
                    {
                        pTask.State = TaskState.KILL;
                    }
                }

                pTask = pTask.NextTask;
            }
        }

        /// <summary>
        /// Calls End on every node from TopTask to TailTask, the end nodes included; the links,
        /// TopTask and numTask are left unchanged.
        /// </summary>
        public static void AllTaskKillAndDelete()
        {
            Task pTask = TopTask;

            pTask = TopTask;

            Task temp;
            while (pTask != null)
            {
                // Saved before the node is dropped so the walk can go on.
                temp = pTask.NextTask;

                pTask.End();
                pTask = null;

                pTask = temp;
            }
        }
    }



    /** タスクの親クラス */
    public class Task : IDisposable
    {
        public int IsRewriteTexture = -1;

        /// <summary>
        /// Steps a subclass fills in its constructor; Proc runs the one at FuncNumber.
        /// </summary>
        public taskMainFunc[] MainFunc;

        public TaskState State;
        public int Prio;
        public TaskType Type;
        public Task PrevTask; // 前のタスクを指します。
        public Task NextTask; // 次のタスクを指します。

        /// <summary>
        /// Index into MainFunc of the step Proc runs; it starts at 0.
        /// </summary>
        public int FuncNumber;

        public void Dispose()
        {
        }

        /** タスクが死ぬときの処理です。**/
        public virtual void End()
        {
            Dispose();
        }

        /** タスクの動きです。**/
        public virtual void Proc()
        {
            // MainFunc must hold an entry at FuncNumber, or this indexing throws.
            MainFunc[FuncNumber]();
        }
    }


    /// <summary>
    /// Its one step updates the timer, reads input and advances the music fade once per Loop.
    /// </summary>
    public class TopTask : Task {
        public TopTask()
        {
            // タスクに使用する関数の配列を作る。
            MainFunc = new taskMainFunc[1];

            MainFunc[0] = new taskMainFunc(this.Proc_0);
        }

        public void Proc_0()
        {
            GV.P_Timer.CalcTime();
            GV.P_Input.CheckInput();
            GV.P_Music.FadeOutCalc();
        }
    }

    /// <summary>
    /// Its step does nothing; the node exists only to end the list.
    /// </summary>
    public class TailTask : Task {
        public TailTask()
        {
            // タスクに使用する関数の配列を作る。
            MainFunc = new taskMainFunc[1];

            MainFunc[0] = new taskMainFunc(this.Proc_0);
        }

        public void Proc_0()
        {

        }
    }
    #region クラス

    /** Dd_LIBのクラスのラッパー(クラス) **/
    abstract public class DdClass
    {
        /// <summary>
        /// Each list stays null until the first matching Set call, so End may pass null for a kind
        /// that was never created.
        /// </summary>
        private System.Collections.Generic.List<Tex2D> TexList;
        private System.Collections.Generic.List<DdButton> ButtonList;
        private System.Collections.Generic.List<DdGage> GageList;

        /// <summary>
        /// Builds the texture, keeps it in TexList for End, and returns it for the caller to draw.
        /// </summary>
        public Tex2D SetTexture(int g_texnum, int numvert, int p_x, int p_y, int width, int height)
        {
            if (TexList == null)
            {
                TexList = new System.Collections.Generic.List<Tex2D>();
            }

            Tex2D tex = new Tex2D(g_texnum,numvert, p_x,  p_y, width, height);
            TexList.Add(tex);

            return tex;
        }

        /** 2Dテクスチャをデータから作ります **/
        public Tex2D SetTexture(int numvert, string texpath, int origtex_width, int origtex_height, int p_x,int p_y, int s_x, int s_y)
        {
            if (TexList == null)
            {
                TexList = new System.Collections.Generic.List<Tex2D>();
            }

            // Same recording as the other overload, for a texture read from texpath.
            Tex2D tex = new Tex2D(numvert, texpath, origtex_width, origtex_height, p_x, p_y, s_x, s_y);
            TexList.Add(tex);

            return tex;
        }

        /** ボタン **/
        public DdButton SetDdButton(int g_texnum, int posi_x, int posi_y, int tex_width,int tex_height, int button_width, int button_height, Sound sound)
        {
            if (ButtonList == null)
            {
                ButtonList = new System.Collections.Generic.List<DdButton>();
            }

            // Kept in ButtonList so End releases the button and its textures.
            DdButton ButtonObj = new DdButton(g_texnum, posi_x, posi_y, tex_width, tex_height, button_width, button_height, sound);
            ButtonList.Add(ButtonObj);

            return ButtonObj;
        }

        /** ゲージを生成します。**/
        public DdGage SetDdGage(int g_texnum, int numvert, int posi_x, int posi_y, int gage_width, int gage_height, int maxnum)
        {
            if (GageList == null)
            {
                GageList = new System.Collections.Generic.List<DdGage>();
            }


            // The gauge is kept in GageList too, so End releases it.
            DdGage GageObj = new DdGage(g_texnum, numvert, posi_x, posi_y, gage_width, gage_height, maxnum);
            GageList.Add(GageObj);

            return GageObj;
        }

        /// <summary>
        /// Releases everything made through this instance.
        /// </summary>
        public void End()
        {
            DdFunc.End(TexList);
            DdFunc.End(ButtonList);
            DdFunc.End(GageList);
        }
    }

    /** ゲージ **/
    public class DdGage : IDisposable
    {
        /// <summary>
        /// One texture redrawn several times per Draw, resized and moved for each piece of the bar.
        /// </summary>
        private Tex2D GageTex;
        private float MaxWidth;
        private int GageHight;
        private float MaxNum;
        private float CurrentNum;
        private int X;
        private int Y;
        private int Alpha = 255;

        /// <summary>
        /// MaxWidth starts as gage_width; SetMaxWidth can change the drawn length later without
        /// changing the texture.
        /// </summary>
        public DdGage(int g_texnum, int numvert, int posi_x, int posi_y, int gage_width, int gage_height, int maxnum)
        {
            GageTex = new Tex2D(g_texnum, numvert, posi_x, posi_y, gage_width, gage_height);
            MaxNum = maxnum;
            MaxWidth = gage_width;
            GageHight = gage_height;
            X = posi_x;
            Y = posi_y;
        }

        /** 頂点配列のうち、現在使うための数です。**/
        public void ChangeUseVertexNum(int vertnum)
        {
            GageTex.ChangeUseVertexNum(vertnum);
        }

        /** テクスチャのUVをセットする。**/
        public void SetTexUV(int vertnum, int te_su, int te_sv, int wid, int hei)
        {
            GageTex.SetTexUV(vertnum, te_su, te_sv, wid, hei);
        }

        /** ゲージの最大配分 **/
        public void SetMaxValue(float maxnum)
        {
            MaxNum = maxnum;
        }
        /** ゲージの長さを決める。**/
        public void SetMaxWidth(float maxwidth)
        {
            MaxWidth = maxwidth;
        }

        /** 現在のゲージ数値 **/
        public void SetValue(float num)
        {
            // Negative values are stored as 0.
            if (num < 0) num = 0;
            if (num == -1) MsgBox.Show("入力された数値が-1以下です：" + num + "  :DdGage");

            CurrentNum = num;
        }
        /** 現在のゲージ数値を返す **/
        public float GetValue()
        {
            return CurrentNum;
        }

        /** 位置 **/
        public void SetPosition(int x, int y)
        {
            X = x;
            Y = y;
        }

        /** ゲージを描く。*/
        public void Draw()
        {
            // ゲージの大きさ
            int gage_wid = (int)(CurrentNum / MaxNum * MaxWidth);
            // A value above the maximum fills the gauge and no more.
            if (gage_wid > MaxWidth)
            {
                gage_wid = (int)MaxWidth;
            }

            // cur is how many pixels are drawn so far, and 1024 / pow is the piece size being
            // tried.
            int cur = 0;
            int pow = 1;
            // Draws the fill as chunks of 1024/2^n pixels, trying each power from the largest down
            // and drawing a chunk when it still fits. For example, 700 is drawn as
            // 512+128+32+16+8+4. The loop ends when nothing is left or the chunk size reaches 0,
            // so at most 2047 pixels are drawn.
            if (gage_wid >= 1024)
            {
                MsgBox.Show("ゲージサイズが大きすぎます:DdGage::Draw()");
            }
            while (true)
            {
                if (gage_wid - cur <= 0 || 1024 / pow == 0)
                {
                    // ゲージ長さが0の場合
                    break;
                }
                else
                {
                    int amari = gage_wid - cur; // 残り
                    if(amari >= 1024 / pow)
                    {
                        // 1024 / 2^n部分を描ける場合、書く
                        int hosei = 1024 / pow;
                        GageTex.ChangeSize(1024 / pow, -1);
                        // Each piece starts right after the ones before it.
                        GageTex.ChangePosition(X + cur, Y);
                        GageTex.Draw(Alpha);

                        cur += 1024 / pow;
                        // pow doubles after a piece is drawn as well, so each size is used at most
                        // once.
                        pow *= 2;
                    }
                    else
                    {
                        // 描けないうちに、
                        pow *= 2;
                    }

                }
            }
        }

        public void SetAlpha(int alpha)
        {
            Alpha = alpha;
        }

        /** x,yが画面の左上です。**/
        public void Draw(int x, int y)
        {
            SetPosition(x, y);
            Draw();
        }
        /** valueはセットする数値です。**/
        public void Draw(int x, int y, float value)
        {
            SetPosition(x, y);
            SetValue(value);
            Draw();
        }
        /** valueはセットする数値です。**/
        public void Draw(int x, int y,int alpha, float value)
        {
            Alpha = alpha;
            SetPosition(x, y);
            SetValue(value);
            Draw();
        }

        /** 描かれているゲージ上にカーソルがあるかを確認し、対応する値を返す **/
        public int GetGageBarXPosi(Microsoft.Xna.Framework.Point cur_po)
        {
            // Maps the cursor X to a value with no clamping. Example: X 100, MaxWidth 200, MaxNum
            // 60, cursor at 150 gives 0.25 * 60 = 15; left of the gauge gives a negative value.
            float gage_ratio_from_zero = ((float)cur_po.X - X) / MaxWidth;
            return (int)(MaxNum * gage_ratio_from_zero);
        }

        /** ゲージ上に座標があるかを確認します。**/
        public bool IsOnCursolOnGage(int tolerance_x_min, int tolerance_x_max, int tolerance_y_min, int tolerance_y_max, Microsoft.Xna.Framework.Point cur_po)
        {
            // Tests the full-length bar area, not the filled part, widened by the four tolerances,
            // with strict comparisons on every edge.
            float gage_ratio = CurrentNum / MaxNum;
            int gage_wid = (int)MaxWidth;

            if ((X - tolerance_x_min < cur_po.X) &&
                 (cur_po.X < X + MaxWidth + tolerance_x_max) &&
                 Y - tolerance_y_min < cur_po.Y &&
                 cur_po.Y < Y + GageHight + tolerance_y_max)
            {
                return true;
            }
            return false;
        }

        public void Dispose()
        {
        }

        public void End()
        {
            // Releases the one texture the gauge owns.
            GageTex.End();
            Dispose();
        }
    }

    /** ボタン **/
    public class DdButton : IDisposable
    {
        /// <summary>
        /// ボタンの状態です。
        /// </summary>
        public enum ButtonStatus
        {
            /** 通常状態　**/
            NORMAL = 0,
            /** 通常状態　**/
            NORMAL2 = 1,
            /** 通常状態　**/
            NORMAL3 = 2,

            /** マウスカーソルが描かれている **/
            ON = 3,
            /** マウスが押されている **/
            DOWN = 4,

            /** ボタンが使用できない状態１ */
            NOUSE_0 = 5,
            /** ボタンが使用できない状態２ */
            NOUSE_1 = 6,

            /** マウスでボタンが押された状態です。 */
            CLICK = 7,

            /** 選択されている状態です。 */
            SELECTED = 8,
            /** 非選択状態です。 */
            NOTSELECTED = 9,
            /** おされているが描かれていない */
            NOTDRAW = 10
        }

        /// <summary>
        /// Holds 9 slots, 0 to 8, one per drawable status; SetTexUV fills slot (int)status and
        /// drawing picks a slot with ChangeUseVertexNum.
        /// </summary>
        private Tex2D ButtonGraph;
        /// <summary>
        /// Decoration textures drawn on top of the button, each placed at the button position plus
        /// the Hosei offset; CurInterfaceTexNum picks which one is drawn.
        /// </summary>
        private System.Collections.Generic.List<Tex2D> InterfaceTex;
        public int Posi_X;
        public int Posi_Y;
        private int SurfaceTex_Posi_X_Hosei;
        private int SurfaceTex_Posi_Y_Hosei;
        private int Tex_Width;
        private int Tex_Height;
        public int Button_Width;
        public int Button_Height;
        public int Alpha = 255;
        /// <summary>
        /// Status from the last GetButtonStatusAndDraw; a CLICK is only reported when this was DOWN
        /// and the button is released.
        /// </summary>
        private ButtonStatus CurrentStatus;

        /// <summary>
        /// Number of calls in a row with the cursor over the button, capped at 10000 and reset to 0
        /// when it leaves; IsCursolOnFirstTime checks for 1.
        /// </summary>
        private int IsFirstOn;

        /// <summary>
        /// Picks the disabled look: 0 gives NOUSE_0 (slot 5), 1 gives NOUSE_1 (slot 6).
        /// </summary>
        private int NoUseNum = 0;

        /// <summary>
        /// Selects which of NORMAL, NORMAL2 or NORMAL3 (slots 0 to 2) is shown while the cursor is
        /// away.
        /// </summary>
        private int CurrentNormalMode = 0;

        /// <summary>
        /// Stays -1 until SetInterfaceTex gives it a value.
        /// </summary>
        int CurInterfaceTexNum = -1;
        /** ボタンが鳴った直後に反応していたかどうか **/
        private bool IsCurTurnSoundPlay = false;

        Sound Sound;

        /** スマホであるかどうか　スマホであれば押したものは押しっぱなしにするプログラムをつかう**/
        bool IsSmartPhone = false;
        bool IsCurPushed_SmartPhone = false;
        ButtonStatus PrevStatus_SmartPhone;

        /// <summary>
        /// The sound, when given, plays once on each CLICK detected by GetButtonStatusAndDraw.
        /// </summary>
        public DdButton(int g_texnum, int posi_x, int posi_y, int tex_width, int tex_height, int button_width, int button_height,Sound sound = null)
        {
            ButtonGraph = new Tex2D(g_texnum, 9, posi_x, posi_y, tex_width, tex_height);
            Posi_X = posi_x;
            Posi_Y = posi_y;
            Tex_Width = tex_width;
            Tex_Height = tex_height;
            Button_Width = button_width;
            Button_Height = button_height;
            Sound = sound;
        }

        /** 装飾品を置くタイプ **/
        public void SetInterfaceTex(Tex2D tex, int hosei_x, int hosei_y)
        {
            // Every call resets the chosen decoration to 0, and the offset is shared by all
            // decorations, so the last call sets it for all of them.
            CurInterfaceTexNum = 0;

            if (InterfaceTex == null) InterfaceTex = new System.Collections.Generic.List<Tex2D>();
            InterfaceTex.Add(tex);

            SurfaceTex_Posi_X_Hosei = hosei_x;
            SurfaceTex_Posi_Y_Hosei = hosei_y;
        }

        /** 位置を変更します。**/
        public void ChangePosition(int x,int y)
        {
            Posi_X = x;
            Posi_Y = y;

            ButtonGraph.ChangePosition(x, y);

            if (InterfaceTex != null)
            {
                for (int p = 0; p < InterfaceTex.Count; p++)
                {
                    // Decorations are placed absolutely, so they keep the shared offset from the
                    // button.
                    InterfaceTex[p].ChangePosition(x + SurfaceTex_Posi_X_Hosei, y + SurfaceTex_Posi_Y_Hosei);
                }
            }
        }

        public int GetPosiX()
        {
            return Posi_X;
        }

        public int getPosiY()
        {
            return Posi_Y;
        }

        public void ChangePositionPlus(int dx, int dy)
        {
            Posi_X = Posi_X + dx;
            Posi_Y = Posi_Y + dy;

            ButtonGraph.ChangePosition(Posi_X, Posi_Y);

            if (InterfaceTex != null)
            {
                for (int p = 0; p < InterfaceTex.Count; p++)
                {
                    // Moved by the same delta instead, which also keeps the offset.
                    InterfaceTex[p].ChangePositionPlus(dx, dy);
                }
            }
        }

        public void SetNoUseNum(int numnouse)
        {
            NoUseNum = numnouse;
        }

        /** テクスチャのUVをセットする。**/
        public void SetTexUV(ButtonStatus status, int u, int v)
        {
            // Example: SetTexUV(ButtonStatus.DOWN, u, v) fills slot 4 with a Tex_Width by
            // Tex_Height area at (u, v).
            ButtonGraph.SetTexUV((int)status, u, v, Tex_Width, Tex_Height);
        }

        /** 通常時に表示するボタンの状態です。**/
        public void SetNormalModeNum(int normalmodenum)
        {
            // The decoration index follows the mode only once a decoration exists.
            CurrentNormalMode = normalmodenum;

            if(InterfaceTex != null)
            {
                CurInterfaceTexNum = normalmodenum;
            }
        }

        public int GetNormalModeNum()
        {
            return CurrentNormalMode;
        }

        /** ボタンの色を塗る。**/
        public void ChangeColor(int red, int green, int blue)
        {
            ButtonGraph.SetTexColor(red, green, blue);
        }

        /** ステータスを先に変える場合に使用する。**/
        public void SetButtonStatus(ButtonStatus bs)
        {
            // Any status is stored. For NORMAL the first block already stores it and shows slot 0,
            // so the later NORMAL checks find NORMAL and change nothing more.
            if (bs == ButtonStatus.NORMAL)
            {
                CurrentStatus = bs;
                ButtonGraph.ChangeUseVertexNum(0);
            }

            if(bs != ButtonStatus.NORMAL)
            {
                CurrentStatus = bs;
                return;
            }
            else
            {
                if(CurrentStatus == ButtonStatus.NOUSE_0|| CurrentStatus == ButtonStatus.NOUSE_1)
                {
                    CurrentStatus = bs;
                    return;
                }
                else
                {
                    if(CurrentStatus == ButtonStatus.SELECTED)
                    {
                        CurrentStatus = bs;
                    }
                }
            }
        }

        /// <summary>
        /// Uses integer division, so an odd width or height rounds the centre down.
        /// </summary>
        public Microsoft.Xna.Framework.Point GetCenterPoint()
        {
            return new Microsoft.Xna.Framework.Point()
            {
                X = Posi_X + Button_Width / 2,
                Y = Posi_Y + Button_Height / 2
            };
        }

        /** ボタンの状態に連動することなく、
         * すでに設定済みのButtonStatusで描画してしまう。**/
        public void OnlyDraw()
        {
            // Draws the slot for the stored status without reading input; ON, DOWN, CLICK and
            // NORMAL all fall to slot 0, and decorations are not drawn.
            if (CurrentStatus == ButtonStatus.NOUSE_0)
            {
                ButtonGraph.ChangeUseVertexNum(5);
            }
            else if (CurrentStatus == ButtonStatus.NOUSE_1)
            {
                ButtonGraph.ChangeUseVertexNum(6);
            }
            else if (CurrentStatus == ButtonStatus.SELECTED)
            {
                ButtonGraph.ChangeUseVertexNum(8);
            }
            else if (CurrentStatus == ButtonStatus.NOTSELECTED)
            {
                if (NoUseNum == 0)
                {
                    ButtonGraph.ChangeUseVertexNum(5);
                }
                else if (NoUseNum == 1)
                {
                    ButtonGraph.ChangeUseVertexNum(6);
                }
                else
                {
                    // Reached only for NOTSELECTED with a NoUseNum other than 0 or 1; modes above
                    // 2 keep whatever slot was set before.
                    switch (CurrentNormalMode)
                    {
                        case 0:
                            ButtonGraph.ChangeUseVertexNum(0);
                            break;
                        case 1:
                            ButtonGraph.ChangeUseVertexNum(1);
                            break;
                        case 2:
                            ButtonGraph.ChangeUseVertexNum(2);
                            break;
                        default:
                            break;
                    }

                }
            }
            else
            {
                ButtonGraph.ChangeUseVertexNum(0);
            }

            ButtonGraph.Draw(Alpha);

            return;
        }

        /** ボタンの状態に連動することなく、
         * 指定した頂点番号で描画する。**/
        public void OnlyDraw(int vertnum)
        {
            // The button is drawn with the no-alpha Draw overload; a decoration index beyond the
            // list falls back to decoration 0, which is drawn with Alpha.
            ButtonGraph.ChangeUseVertexNum(vertnum);
            ButtonGraph.Draw();

            if (InterfaceTex != null)
            {
                if (InterfaceTex.Count > CurInterfaceTexNum)
                {
                    InterfaceTex[CurInterfaceTexNum].Draw();
                }
                else
                {
                    InterfaceTex[0].Draw(Alpha);
                }
            }
        }

        public void OnlyDraw(int vertnum,int x,int y)
        {
            // Draws at (x, y) and then restores the stored position, so Posi_X and Posi_Y are
            // unchanged afterwards.
            ButtonGraph.ChangeUseVertexNum(vertnum);
            ButtonGraph.Draw(x,y,Alpha);

            ButtonGraph.ChangePosition(Posi_X, Posi_Y);

            if (InterfaceTex != null)
            {
                if (InterfaceTex.Count > CurInterfaceTexNum)
                {
                    InterfaceTex[CurInterfaceTexNum].Draw(x + SurfaceTex_Posi_X_Hosei, y + SurfaceTex_Posi_Y_Hosei,Alpha);
                }
                else
                {
                    InterfaceTex[0].Draw(x + SurfaceTex_Posi_X_Hosei , y + SurfaceTex_Posi_Y_Hosei,Alpha);
                }
            }
        }

        public void OnlyDraw(int vertnum, int x, int y,float alpha)
        {
            // The alpha stays stored in Alpha for later draws.
            Alpha = (int)alpha;
            OnlyDraw(vertnum, x, y);
        }

        /** ボタンの状態を描くだけでなく、判定させ、**/
        private ButtonStatus CalcButtonStatus()
        {
            // Same decision as GetButtonStatusAndDraw without drawing, without storing the result
            // and without sound; it has no PUSH case and no IsSmartPhone branch.
            ButtonStatus status = ButtonStatus.NORMAL;

            /** カーソルの位置 */
            Microsoft.Xna.Framework.Point c_p = GV.P_Input.GetCurPoint();
            if (CurrentStatus == ButtonStatus.NOUSE_0 || CurrentStatus == ButtonStatus.NOUSE_1)
            {
                if (NoUseNum == 0)
                {
                    status = ButtonStatus.NOUSE_0;
                }
                else if (NoUseNum == 1)
                {
                    status = ButtonStatus.NOUSE_1;
                }
                //描くだけ
            }
            else if (CurrentStatus == ButtonStatus.SELECTED)
            {
                //描くだけ
                status = ButtonStatus.SELECTED;
            }
            else if (CurrentStatus == ButtonStatus.NOTSELECTED)
            {
                if (NoUseNum == 0)
                {
                    status = ButtonStatus.NOUSE_0;
                }
                else if (NoUseNum == 1)
                {
                    status = ButtonStatus.NOUSE_1;
                }
            }
            else
            {
                // Both edges are inclusive, so the hit area is one pixel wider and taller than
                // Button_Width and Button_Height.
                if (c_p.X >= Posi_X && c_p.X <= Posi_X + Button_Width &&
                    c_p.Y >= Posi_Y && c_p.Y <= Posi_Y + Button_Height)
                {
                    // 押されているかどうか
                    IsFirstOn++;
                    if (IsFirstOn > 10000) IsFirstOn = 10000;

                    switch (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT))
                    {
                        case BUTTONSTATUS.OFF:
                            status = ButtonStatus.ON;
                            break;
                        case BUTTONSTATUS.ON:
                            status = ButtonStatus.DOWN;
                            break;
                        case BUTTONSTATUS.LEFT:
                            if (CurrentStatus == ButtonStatus.DOWN) //直前のステータスがDownだったら
                            {
                                if (!GV.P_Input.GetIsCursolMove())    //カーソルが移動したかどうか
                                {
                                    status = ButtonStatus.CLICK;
                                }
                                else
                                {
                                    status = ButtonStatus.ON;
                                }
                            }
                            else
                            {
                                status = ButtonStatus.ON;
                            }
                            break;
                        default:
                            MsgBox.Show("この状態は未実装です: CalcButtonStatus()");
                            break;
                    }
                }
                else
                {
                    //カーソルの位置が違う場合
                    status = ButtonStatus.NORMAL;
                    IsFirstOn = 0;
                }
            }
            return status;
        }

        public bool IsCursolOn()
        {
            /** カーソルの位置 */
            Microsoft.Xna.Framework.Point c_p = GV.P_Input.GetCurPoint();
            // Same inclusive test as IsOnCursol.
            if (c_p.X >= Posi_X && c_p.X <= Posi_X + Button_Width &&
                 c_p.Y >= Posi_Y && c_p.Y <= Posi_Y + Button_Height)
            {
                return true;
            }

            return false;
        }

        public bool IsOnCursol()
        {
            /** カーソルの位置 */
            Microsoft.Xna.Framework.Point c_p = GV.P_Input.GetCurPoint();
            if (c_p.X >= Posi_X && c_p.X <= Posi_X + Button_Width &&
                 c_p.Y >= Posi_Y && c_p.Y <= Posi_Y + Button_Height)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The main per-frame call: decides the status from the stored status, the cursor and the
        /// left mouse button, selects the slot, draws the button and decoration, then stores the
        /// status. Example: a press gives DOWN (slot 4); releasing next frame without moving the
        /// cursor gives CLICK and plays the sound, and the following frame cannot repeat it because
        /// CLICK is not DOWN.
        /// </summary>
        public ButtonStatus GetButtonStatusAndDraw()
        {
            ButtonStatus status = ButtonStatus.NORMAL;
            /** カーソルの位置 */
            Microsoft.Xna.Framework.Point c_p = GV.P_Input.GetCurPoint();
            // Disabled, selected and not-selected statuses are stored again at the end, so they
            // persist until SetButtonStatus changes them.
            if (CurrentStatus == ButtonStatus.NOUSE_0 || CurrentStatus == ButtonStatus.NOUSE_1)
            {
                if (NoUseNum == 0)
                {
                    ButtonGraph.ChangeUseVertexNum(5);
                    status = ButtonStatus.NOUSE_0;
                }
                else if (NoUseNum == 1)
                {
                    ButtonGraph.ChangeUseVertexNum(6);
                    status = ButtonStatus.NOUSE_1;
                }
            }
            else if (CurrentStatus == ButtonStatus.SELECTED)
            {
                ButtonGraph.ChangeUseVertexNum(8);
                //描くだけ
                status = ButtonStatus.SELECTED;
            }
            else if (CurrentStatus == ButtonStatus.NOTSELECTED)
            {
                if (NoUseNum == 0)
                {
                    ButtonGraph.ChangeUseVertexNum(5);
                    status = ButtonStatus.NOUSE_0;
                }
                else if (NoUseNum == 1)
                {
                    ButtonGraph.ChangeUseVertexNum(6);
                    status = ButtonStatus.NOUSE_1;
                }
                else
                {
                    MsgBox.Show("未定義のNoUseNum番号です");
                    ButtonGraph.ChangeUseVertexNum(5);
                    status = ButtonStatus.NOUSE_0;
                }
            }
            else
            {
                if (c_p.X >= Posi_X && c_p.X <= Posi_X + Button_Width &&
                    c_p.Y >= Posi_Y && c_p.Y <= Posi_Y + Button_Height)
                {
                    // 押されているかどうか
                    IsFirstOn++;
                    if (IsFirstOn > 10000) IsFirstOn = 10000;

                    switch (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT))
                    {
                        case BUTTONSTATUS.OFF:
                            // On a touch screen a hovering cursor shows the normal slot instead of
                            // the hover slot.
                            if (IsSmartPhone)
                            {
                                ButtonGraph.ChangeUseVertexNum(0);
                                status = ButtonStatus.NORMAL;
                            }
                            else
                            {
                                ButtonGraph.ChangeUseVertexNum(3);
                                status = ButtonStatus.ON;
                            }
                            break;
                        case BUTTONSTATUS.ON:
                            ButtonGraph.ChangeUseVertexNum(4);
                            status = ButtonStatus.DOWN;
                            break;
                        case BUTTONSTATUS.LEFT:
                            if (CurrentStatus == ButtonStatus.DOWN) //直前のステータスがDownだったら
                            {
                                // Slot 4 stays on the release frame, whether or not it becomes a
                                // click.
                                ButtonGraph.ChangeUseVertexNum(4);
                                if (!GV.P_Input.GetIsCursolMove())    //カーソルが移動したかどうか
                                {
                                    status = ButtonStatus.CLICK;
                                    if (Sound != null)
                                    {
                                        Sound.Play();
                                    }
                                }
                                else
                                {
                                    status = ButtonStatus.ON;
                                }
                            }
                            else
                            {
                                ButtonGraph.ChangeUseVertexNum(3);
                                status = ButtonStatus.ON;
                            }
                            break;
                        // PUSH is handled like a held button, so a following release can also give
                        // CLICK.
                        case BUTTONSTATUS.PUSH:
                            ButtonGraph.ChangeUseVertexNum(4);
                            status = ButtonStatus.DOWN;
                            break;
                        default:
                            MsgBox.Show("この状態は未実装です:DdButton:GetButtonStatus");
                            break;
                    }
                }
                else
                {
                    //カーソルの位置が違う場合

                    switch (CurrentNormalMode)
                    {
                        // Slot and decoration follow the normal mode; modes above 2 keep the
                        // previous slot.
                        case 0:
                            ButtonGraph.ChangeUseVertexNum(0);
                            CurInterfaceTexNum = 0;
                            break;
                        case 1:
                            ButtonGraph.ChangeUseVertexNum(1);
                            CurInterfaceTexNum = 1;
                            break;
                        case 2:
                            ButtonGraph.ChangeUseVertexNum(2);
                            CurInterfaceTexNum = 2;
                            break;
                        default:
                            break;
                    }

                    status = ButtonStatus.NORMAL;
                    IsFirstOn = 0;
                }
            }

            ButtonGraph.Draw(Alpha);

            if (InterfaceTex != null)
            {
                // Falls back to decoration 0 when the index is past the end of the list.
                if (InterfaceTex.Count > CurInterfaceTexNum)
                {
                    InterfaceTex[CurInterfaceTexNum].Draw(Alpha);
                }
                else
                {
                    InterfaceTex[0].Draw(Alpha);
                }
            }

            // Stored last, so the checks above compare against the previous call's status.
            CurrentStatus = status;

            return status;
        }

        public ButtonStatus GetButtonStatusAndDraw(int x, int y, float alpha)
        {
            // The new position and the alpha below persist after the call.
            Posi_X = x;
            Posi_Y = y;

            ButtonGraph.ChangePosition(x, y);

            if (InterfaceTex != null)
            {
                for (int p = 0; p < InterfaceTex.Count; p++)
                {
                    InterfaceTex[p].ChangePosition(x + SurfaceTex_Posi_X_Hosei, y + SurfaceTex_Posi_Y_Hosei);
                }
            }

            Alpha = (int)alpha;

            return GetButtonStatusAndDraw();
        }

        /// <summary>
        /// Moves the main graphic and the interface textures like the other overload. With input
        /// disabled it draws the stored status and reports NORMAL.
        /// </summary>
        public ButtonStatus GetButtonStatusAndDraw(int x, int y, float alpha, bool can_input)
        {
            // As in the other overload, the position and alpha set here persist after the call.
            Posi_X = x;
            Posi_Y = y;

            ButtonGraph.ChangePosition(x, y);

            if (InterfaceTex != null)
            {
                for (int p = 0; p < InterfaceTex.Count; p++)
                {
                    InterfaceTex[p].ChangePosition(x + SurfaceTex_Posi_X_Hosei, y + SurfaceTex_Posi_Y_Hosei);
                }
            }

            Alpha = (int)alpha;

            if (can_input)
                {
                return GetButtonStatusAndDraw();
            }
            else
            {
                OnlyDraw();
                return ButtonStatus.NORMAL;
            }
        }

        /// <summary>
        /// Keeps the stored position and only changes alpha.
        /// </summary>
        public ButtonStatus GetButtonStatusAndDraw(float alpha)
        {
            Alpha = (int)alpha;
            return GetButtonStatusAndDraw();
        }

        /// <summary>
        /// Returns the status from the last draw without reading input.
        /// </summary>
        public ButtonStatus GetButtonStatus()
        {
            return CurrentStatus;
        }

        public bool IsCursolOnFirstTime()
        {
            if (IsFirstOn == 1) return true;

            return false;
        }

        /// <summary>
        /// Releases the button texture and every decoration added to it.
        /// </summary>
        public void End()
        {
            if (ButtonGraph != null)
            {
                ButtonGraph.End();
            }

            if (InterfaceTex != null)
            {
                for (int p = 0; p < InterfaceTex.Count; p++)
                {
                    InterfaceTex[p].End();
                }
            }

            Dispose();
        }

        public void Dispose()
        {
        }
    }

    #endregion
}
