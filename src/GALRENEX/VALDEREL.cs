/*
 * Provides strategy-mode helpers that communicate through global state rather than through each
 * other. MapSystem scrolls and draws the map at a shared offset, either by right-button drag or by
 * easing toward a target. GameClearOverController counts map points per faction to report a clear,
 * game over or draw, then plays a fade-in, click and fade-out message sequence before switching
 * mode. MusicController and SoundController map enum values to music files and loaded effects.
 * UnitSelector slides in a panel listing the units stocked at a clicked point, and swaps the
 * clicked one into stock slot 0. CheckGameClearOrGameOver must run before DrawLastMessageWindow,
 * which advances the end sequence one step per frame.
 */
using System;
using System.Collections.Generic;//「List」の為に necessary!
using JaldaFen;
using JaldaFen_SECOND;
using Microsoft.Xna.Framework;

namespace GALRENEX
{
    /// <summary>
    /// Keeps the map scroll offset in GAMEGLOBAL.MapMove_X/Y and redraws the map at it on every
    /// DrawAndInput call.
    /// </summary>
    public class MapSystem : IDisposable
    {
        DsMap MainMapData;
        /// <summary>
        /// While true, dragging is ignored and each DrawAndInput call moves the offset toward
        /// TarMoveX/TarMoveY. The flag clears itself on arrival.
        /// </summary>
        public bool IsMapAutoMove = false;
        /// <summary>
        /// Target offset set by SetMapMove. It is already clamped to the CL17C move limits.
        /// </summary>
        int TarMoveX;
        int TarMoveY;
        /// <summary>
        /// Cursor position from the previous DrawAndInput call, used as the anchor for the drag
        /// delta.
        /// </summary>
        Point TempMapPoint = Point.Zero;
        public MapSystem()
        {
            MainMapData = new DsMap("data/map", "map", "map_x", "_y", 512, 11, 10);
        }
        /// <summary>
        /// Auto-move runs whether or not ismove_ok is set. ismove_ok only gates manual dragging.
        /// </summary>
        public void DrawAndInput(bool ismove_ok)
        {
            Point p = GV.P_Input.GetCurPoint();
            int temppoint_move_x = 0;
            int temppoint_move_y = 0;
            if (ismove_ok == true && IsMapAutoMove == false)
            {
                // The offset moves by the cursor's motion since the last call. For example, a
                // cursor going from (100,50) to (110,45) adds (10,-5), and each axis is then
                // clamped to its MIN/MAX.
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON && ismove_ok == true)
                {
                    temppoint_move_x = (p.X - TempMapPoint.X);
                    temppoint_move_y = (p.Y - TempMapPoint.Y);
                    GAMEGLOBAL.MapMove_X += temppoint_move_x;
                    GAMEGLOBAL.MapMove_Y += temppoint_move_y;
                    if (GAMEGLOBAL.MapMove_X > CL17C.MAPMOVE_X_MAX) GAMEGLOBAL.MapMove_X = CL17C.MAPMOVE_X_MAX;
                    if (GAMEGLOBAL.MapMove_Y > CL17C.MAPMOVE_Y_MAX) GAMEGLOBAL.MapMove_Y = CL17C.MAPMOVE_Y_MAX;
                    if (GAMEGLOBAL.MapMove_X < CL17C.MAPMOVE_X_MIN) GAMEGLOBAL.MapMove_X = CL17C.MAPMOVE_X_MIN;
                    if (GAMEGLOBAL.MapMove_Y < CL17C.MAPMOVE_Y_MIN) GAMEGLOBAL.MapMove_Y = CL17C.MAPMOVE_Y_MIN;
                }
            }else if(IsMapAutoMove == true)
            {
                // Each call steps 40 px along the straight line to the target, regardless of frame
                // time. With the offset at (0,0) and the target at (-300,-400), d is 500, so the
                // step is (int)(-300*0.08) = -24 and (int)(-400*0.08) = -32.
                float d = DdFunc.GetDistance(TarMoveX, TarMoveY, GAMEGLOBAL.MapMove_X, GAMEGLOBAL.MapMove_Y);
                int temp_x = (TarMoveX - GAMEGLOBAL.MapMove_X);
                int temp_y = (TarMoveY - GAMEGLOBAL.MapMove_Y);
                if (d >= 40f)
                {
                    GAMEGLOBAL.MapMove_X += (int)(temp_x * (40f / d));
                    GAMEGLOBAL.MapMove_Y += (int)(temp_y * (40f / d));
                }
                else
                {
                    // Closer than 40 px, the offset snaps onto the target so the step cannot
                    // overshoot.
                    GAMEGLOBAL.MapMove_X = TarMoveX;
                    GAMEGLOBAL.MapMove_Y = TarMoveY;
                }
                // After a snap the distance is 0, so auto-move ends on that same call. After a
                // full step it ends only once truncation leaves the offset within 2 px.
                if (DdFunc.GetDistance(GAMEGLOBAL.MapMove_X, GAMEGLOBAL.MapMove_Y, TarMoveX, TarMoveY) <= 2)
                {
                    GAMEGLOBAL.MapMove_X = TarMoveX;
                    GAMEGLOBAL.MapMove_Y = TarMoveY;
                    IsMapAutoMove = false;
                }
            }
            // Updated on every call, even without a drag, so a new drag starts from a zero delta
            // instead of jumping by earlier cursor motion.
            TempMapPoint = p;
            MainMapData.Draw(GAMEGLOBAL.MapMove_X, GAMEGLOBAL.MapMove_Y);
        }
        /// <summary>
        /// Converts a map coordinate into the offset that centres it: half the window size minus
        /// the coordinate. For example, a 1024 px wide window and center_x 700 give -700 + 512 =
        /// -188 before clamping.
        /// </summary>
        public void SetMapMove(int center_x,int center_y)
        {
            IsMapAutoMove = true;
            TarMoveX = (-1 * center_x + GV.G_Main.Window_Width / 2);
            if (TarMoveX > CL17C.MAPMOVE_X_MAX) TarMoveX = CL17C.MAPMOVE_X_MAX;
            else if (TarMoveX < CL17C.MAPMOVE_X_MIN) TarMoveX = CL17C.MAPMOVE_X_MIN;
            TarMoveY = (-1 * center_y + GV.G_Main.Window_Height / 2);
            if (TarMoveY > CL17C.MAPMOVE_Y_MAX)
            {
                TarMoveY = CL17C.MAPMOVE_Y_MAX;
                return;
            }
            else if (TarMoveY < CL17C.MAPMOVE_Y_MIN)
            {
                TarMoveY = CL17C.MAPMOVE_Y_MIN;
            }
        }
        /// <summary>
        /// Re-anchors the drag point without moving or drawing the map. Without it, the first
        /// DrawAndInput after a pause would add all cursor motion from that pause.
        /// </summary>
        public void OnlySetMousePoint()
        {
            TempMapPoint = GV.P_Input.GetCurPoint();
        }
        public void Dispose()
        {

        }
        /// <summary>
        /// Releases the map data through DsFunc.End. Dispose itself does nothing.
        /// </summary>
        public void End()
        {
            DsFunc.End(MainMapData);
            Dispose();
        }
    }
    public class GameClearOverController : IDisposable
    {
        /// <summary>
        /// WAIT is idle. WAIT_BEFORE_FADEIN is a 1.5 s pause, FADIN raises the window alpha, DRAW
        /// waits for a click, and FADEOUT fades to white and then changes mode.
        /// </summary>
        enum STATUS
        {
            WAIT,
            WAIT_BEFORE_FADEIN,
            FADIN,
            DRAW,
            FADEOUT
        }
        /// <summary>
        /// Holds three 512x128 frames: 0 is shown when IsClear is 1, 1 when it is -1, and 2 when it
        /// is 0.
        /// </summary>
        JaldaFen.Tex2D LastWindowTex;
        STATUS CurStatus;
        /// <summary>
        /// 1 means clear, -1 game over and 0 draw, as set by CheckGameClearOrGameOver. It is
        /// overwritten with -2 on every frame spent in WAIT.
        /// </summary>
        int IsClear = -1;
        int WindowAlpha;
        /// <summary>
        /// White backdrop alpha, scaled 0..100 during fade-in. It keeps rising during fade-out.
        /// </summary>
        int BackFadeInOutAlpha;
        /// <summary>
        /// Second white layer, drawn through DrawCall. It starts at 0 and only rises in FADEOUT,
        /// where reaching 255 triggers the mode change.
        /// </summary>
        int BackFadeInOutAlpha_AfterFadeOut;
        float WaitTimerBeforeFadein;
        public GameClearOverController()
        {
            LastWindowTex = new Tex2D(13, 3, 0, 0, 512, 128);
            for(int i = 0; i < 2; i++)
            {
                LastWindowTex.SetTexUV(i, 512 * i, 832, 512, 128);
            }
            LastWindowTex.SetTexUV(2, 768, 1280, 512, 128);
        }
        /// <summary>
        /// Resets the status and fades. IsClear is left as it was and gets set again by the next
        /// check.
        /// </summary>
        public void Init()
        {
            CurStatus = STATUS.WAIT;
            WindowAlpha = 0;
            BackFadeInOutAlpha = 0;
            WaitTimerBeforeFadein = 0f;
            BackFadeInOutAlpha_AfterFadeOut = 0;
        }
        /// <summary>
        /// Returns how many more map points the player needs under the current clear condition,
        /// using the same per-faction tally as CheckGameClearOrGameOver. An unhandled condition
        /// returns 0.
        /// </summary>
        public int GetNeedAditionalPointForClear()
        {
            int ret_num = 0;
            //各勢力の領土保有度を計算する
            int[] area_gain = new int[GAMEGLOBAL.SDataList.Count];
            for (int i = 0; i < GAMEGLOBAL.SDataList.Count; i++) area_gain[i] = 0;
            for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
            {
                // Each point's CurSeiryoku must be a valid index into SDataList, or this line
                // throws.
                area_gain[GAMEGLOBAL.MapPo[i].CurSeiryoku]++;
            }
            // The independent faction's count is zeroed, so it can never be the leader or the
            // runner-up.
            area_gain[CL17C.DOKURITU_SEIRYOKU] = 0;
            int mygain = area_gain[GAMEGLOBAL.PlayerSeiryoku];
            //最高値とその場所を把握
            int max_num = -1;
            int max_gain = 0;
            int max_topgain = 0;
            // Finds the highest count, its faction and the second-highest. Ties keep the lower
            // index. For example, counts [3,7,7,2] give max_gain 7 with max_num 1 and max_topgain
            // 7. If every count is 0, max_num stays -1.
            for(int i = 0; i < area_gain.Length; i++)
            {
                if (max_gain < area_gain[i])
                {
                    max_topgain = max_gain;
                    max_gain = area_gain[i];
                    max_num = i;
                }
                else if (max_topgain < area_gain[i]) max_topgain = area_gain[i];
            }
            switch (GAMEGLOBAL.ClearCondition)
            {
                case CLEAR_CONDITION.TURN25:
                    // The player needs 0 when it is the leader, otherwise the gap to the leader.
                    // For example, a leader with 12 and the player with 9 needs 3.
                    if (max_num == GAMEGLOBAL.PlayerSeiryoku) ret_num = 0;
                    else ret_num = max_gain - mygain;
                    break;
                case CLEAR_CONDITION.TURN50:
                    if (max_num == GAMEGLOBAL.PlayerSeiryoku) ret_num = 0;
                    else ret_num = max_gain - mygain; 
                    break;
                case CLEAR_CONDITION.TOP:
                    // As leader, the player needs a 10-point margin over the runner-up. For
                    // example, runner-up 8 and player 15 give 8 + 10 - 15 = 3.
                    if (max_num == GAMEGLOBAL.PlayerSeiryoku)
                    {
                        ret_num = max_topgain + 10 - max_gain;
                        if (ret_num < 0) ret_num = 0;
                    }
                    else ret_num = 10 + max_gain - mygain;
                    break;
                case CLEAR_CONDITION.HALF: 
                    // The target is half the points (integer division) minus one, so 30 or 31
                    // points both need 14. The result is floored at 0.
                    ret_num = (GAMEGLOBAL.MapPo.Count/2) - 1 - mygain;
                    if (ret_num <= 0) ret_num = 0;
                    break;
                case CLEAR_CONDITION.ALL:
                    // The target is the total point count minus two, floored at 0.
                    ret_num = GAMEGLOBAL.MapPo.Count - 2 - mygain;
                    if (ret_num <= 0) ret_num = 0;
                    break;
            }
            return ret_num;
        }
        /// <summary>
        /// Returns 1 for a clear, 0 for a game over, 2 for a draw and -1 to continue. Any ending
        /// sets IsClear and moves the sequence to WAIT_BEFORE_FADEIN. Both flags start true and
        /// each case clears them. So a condition value matched by no case leaves gameclear_flag
        /// true, and the method reports a clear.
        /// </summary>
        public int CheckGameClearOrGameOver()
        {
            bool gameover_flag = true;
            bool gamedraw_flag = false;
            bool gameclear_flag = true;
            //各勢力の領土保有度を計算する
            int[] area_gain = new int[GAMEGLOBAL.SDataList.Count];
            for (int i = 0; i < GAMEGLOBAL.SDataList.Count; i++) area_gain[i] = 0;
            for(int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
            {
                area_gain[GAMEGLOBAL.MapPo[i].CurSeiryoku]++;
            }
            area_gain[CL17C.DOKURITU_SEIRYOKU] = 0;
            //最高値とその場所を把握
            int max_num = -1;
            int max_gain = 0;
            int max_topgain = 0;
            for(int i = 0; i < area_gain.Length; i++)
            {
                if (max_gain < area_gain[i])
                {
                    max_topgain = max_gain;
                    max_gain = area_gain[i];
                    max_num = i;
                }
                else if (max_topgain < area_gain[i]) max_topgain = area_gain[i];
            }
            switch (GAMEGLOBAL.ClearCondition)
            {
                case CLEAR_CONDITION.TURN25:
                    // Game over stays set only when the player owns no points.
                    if (area_gain[GAMEGLOBAL.PlayerSeiryoku] != 0) gameover_flag = false;
                    // No clear is possible through turn 25; the first check that can pass is turn
                    // 26. After that, leading clears. Not leading forces the draw result even if
                    // the player still holds points.
                    if (GAMEGLOBAL.CurTurn <= 25) gameclear_flag = false;
                    else if (max_num == GAMEGLOBAL.PlayerSeiryoku) gameclear_flag = true;
                    else
                    {
                        gameover_flag = true;
                        gamedraw_flag = true;
                        gameclear_flag = false;
                    }
                    break;
                case CLEAR_CONDITION.TURN50:
                    if (area_gain[GAMEGLOBAL.PlayerSeiryoku] != 0) gameover_flag = false;
                    if (GAMEGLOBAL.CurTurn <= 50) gameclear_flag = false;
                    else if (max_num == GAMEGLOBAL.PlayerSeiryoku) gameclear_flag = true;
                    else
                    {
                        gameover_flag = true;
                        gamedraw_flag = true;
                        gameclear_flag = false;
                    }
                    break;
                case CLEAR_CONDITION.TOP:
                    if (area_gain[GAMEGLOBAL.PlayerSeiryoku] != 0) gameover_flag = false;
                    // Clears only when the player leads by at least 10. For example, 20 against a
                    // runner-up of 10 qualifies.
                    if (max_num == GAMEGLOBAL.PlayerSeiryoku && (max_gain - max_topgain) >= 10) gameclear_flag = true;
                    else gameclear_flag = false;
                    break;
                case CLEAR_CONDITION.HALF:
                    if (area_gain[GAMEGLOBAL.PlayerSeiryoku] != 0) gameover_flag = false;
                    // Uses the same threshold as the HALF case of GetNeedAditionalPointForClear.
                    // For example, 30 points need 14.
                    if (area_gain[GAMEGLOBAL.PlayerSeiryoku] >= (GAMEGLOBAL.MapPo.Count / 2) - 1) gameclear_flag = true;
                    else gameclear_flag = false;
                    break;
                case CLEAR_CONDITION.ALL:
                    // Scans the points directly. The clear survives only if every point belongs to
                    // the player or the independent faction. Owning any point removes game over.
                    for (int i = 0; i < GAMEGLOBAL.MapPo.Count; i++)
                    {
                        if (GAMEGLOBAL.MapPo[i].CurSeiryoku == GAMEGLOBAL.PlayerSeiryoku) gameover_flag = false;
                        if (GAMEGLOBAL.MapPo[i].CurSeiryoku != GAMEGLOBAL.PlayerSeiryoku &&
                            GAMEGLOBAL.MapPo[i].CurSeiryoku != CL17C.DOKURITU_SEIRYOKU) gameclear_flag = false;
                    }
                    break;
            }
            // A clear is checked before game over, so it wins whenever both flags are set.
            if (gameclear_flag == true)
            {
                IsClear = 1;
                CurStatus = STATUS.WAIT_BEFORE_FADEIN;
                return 1;
            }
            else if (gameover_flag == true)
            {
                CurStatus = STATUS.WAIT_BEFORE_FADEIN;
                if (gamedraw_flag == false)
                {
                    IsClear = -1;
                    return 0;
                }
                else
                {
                    IsClear = 0;
                    return 2;
                }
            }
            return -1;
        }
        /// <summary>
        /// Selection is allowed only while no end sequence is running.
        /// </summary>
        public bool IsCanSelect()
        {
            if (CurStatus == STATUS.WAIT) return true;
            else return false;
        }
        float temptimer = 0f;
        //ゲームクリア・ゲームオーバー時に呼ぶ
        public void DrawLastMessageWindow()
        {
            switch (CurStatus)
            {
                case STATUS.WAIT:
                    temptimer += GV.P_Timer.GetDeltaTime();
                    IsClear = -2;
                    return;
                case STATUS.WAIT_BEFORE_FADEIN: //フェードインの為スリープ
                    WaitTimerBeforeFadein += GV.P_Timer.GetDeltaTime();
                    // The timer accumulates frame delta and is reset only by Init. The sound plays
                    // once, on the transition to FADIN.
                    if (WaitTimerBeforeFadein > 1.5f)
                    {
                        CurStatus = STATUS.FADIN;
                        if (IsClear == 1) CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.SLG_GAMECLEAR);
                        else CL17G.SoundCtrl.Play(SoundController.SOUNDTYPE.STRATEGY_FAULT);
                    }
                    return;
                case STATUS.FADIN:
                    // Rises by about 300 per second, reaching 255 in roughly 0.85 s. The (int)
                    // cast drops frames shorter than 1/300 s. For example, WindowAlpha 128 gives a
                    // backdrop of 12800/255 = 50.
                    WindowAlpha += (int)(GV.P_Timer.GetDeltaTime() * 300f);
                    if (WindowAlpha >= 255)
                    {
                        WindowAlpha = 255;
                        CurStatus = STATUS.DRAW;                      
                    }
                    BackFadeInOutAlpha = (int)((WindowAlpha * 100)/255f);
                    break;
                case STATUS.DRAW:
                    // The message stays on screen until the left mouse button reports LEFT.
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                    {
                        CurStatus = STATUS.FADEOUT;
                    }
                    break;
                case STATUS.FADEOUT:
                    // The window fades at 300/s while both backdrop values climb at 250/s. The
                    // second layer reaches 255 after about 1.02 s. Then a clear goes to ENDING and
                    // anything else goes to TITLE.
                    WindowAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 300f);
                    if (WindowAlpha < 0) WindowAlpha = 0;
                    BackFadeInOutAlpha += (int)(GV.P_Timer.GetDeltaTime() * 250f);
                    BackFadeInOutAlpha_AfterFadeOut += (int)(GV.P_Timer.GetDeltaTime() * 250f);
                    if(BackFadeInOutAlpha_AfterFadeOut >= 255)
                    {
                        if (IsClear == 1)
                        {
                            CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.ENDING, CUR_MODE.SLG, false);
                            temptimer = 0f;
                            break;
                        }
                        else CL17G.ModeCtr_Ref.MoveToNextMode(CUR_MODE.TITLE, CUR_MODE.SLG, false);
                    }
                    break;
            }
            //背景
            CL17G.FadeInOutCtr.DrawDirect(FadeInout.COLOR.WHITE, BackFadeInOutAlpha);
            CL17G.FadeInOutCtr.DrawCall(FadeInout.COLOR.WHITE, BackFadeInOutAlpha_AfterFadeOut);
            //メッセージ
            switch (IsClear)
            {
                case 1:
                    LastWindowTex.ChangeUseVertexNum(0);
                    break;
                case -1:
                    LastWindowTex.ChangeUseVertexNum(1);
                    break;
                case 0:
                    LastWindowTex.ChangeUseVertexNum(2);
                    break;
            }
            LastWindowTex.Draw(399, 280, WindowAlpha);
        }
        public void End()
        {
            if (LastWindowTex != null) LastWindowTex.End();
            Dispose();
        }
        public void Dispose()
        {

        }
    }
    /// <summary>
    /// Maps each TYPE to a fixed file name and starts it only when it differs from the file
    /// GV.P_Music is already playing. Repeated calls therefore don't restart the current track.
    /// </summary>
    public class MusicController
    {
        public enum TYPE
        {
            OPENING_MUSIC,
            FIELD_MUSIC,
            BATTLE_MUSIC,
            ENDING_MUSIC
        }
        /// <summary>
        /// The path most recently chosen by Play. An unmatched TYPE value leaves it unchanged.
        /// </summary>
        public string CurDataPath = "";
        public MusicController()
        {

        }
        public void Play(TYPE type,bool isfadein)
        {
            switch (type)
            {
                case TYPE.OPENING_MUSIC:
                    CurDataPath = "n74.mp3";
                    break;
                case TYPE.FIELD_MUSIC:
                    CurDataPath = "PerituneMaterial_Resort2.mp3";
                    break;
                case TYPE.BATTLE_MUSIC:
                    CurDataPath = "n2.mp3";
                    break;
                case TYPE.ENDING_MUSIC:
                    CurDataPath = "n33.mp3";
                    break;
            }
            if(GV.P_Music.CurFilePath != CurDataPath)
            {
                GV.P_Music.SetDataAndPlay(CurDataPath, isfadein);
            }
        }
        public void End()
        {

        }
    }
    /// <summary>
    /// Loads every effect once in the constructor, all at volume 0.5. Play dispatches by enum and
    /// End releases each one. Unit select and unit move are separate Sound objects loaded from the
    /// same file.
    /// </summary>
    public class SoundController
    {
        public enum SOUNDTYPE
        {
            SYSTEM_SELECT,
            SYSTEM_SELECT_CHIME,
            SYSTEM_CANCEL,
            SLG_UNITAREASELECT,
            SLG_UNITAREACANCEL,
            SLG_HEISHI_BATTLESTART,
            SLG_GAMECLEAR,
            SLG_AREACLEAR,
            STRATEGY_SUCCESS,
            STRATEGY_FAULT,
            BATTLE_UNITSELECT,
            BATTLE_UNITSET,
            BATTLE_UNITMOVE,
            BATTLE_CUT,
            BATTLE_ARROW,
            BATTLE_GUN,
            BATTLE_MAGIC0,
            BATTLE_MAGIC1,
            BATTLE_DAGEKI,
            BATTLE_HOUGEKI
        }
        Sound Sound_Select;
        Sound Sound_SelectChime;
        Sound Sound_Cancel;
        Sound Sound_AreaClear;
        Sound Sound_UnitAreaSelect;
        Sound Sound_UnitAreaCancel;
        Sound Sound_BattleStart;
        Sound Sound_GameClear;
        Sound Sound_StrategySuccess;
        Sound Sound_StrategyFault;
        Sound Sound_UnitSelect;
        Sound Sound_UnitSet;
        Sound Sound_UnitMove;

        Sound Sound_Battle_Cut;
        Sound Sound_Battle_Arrow;
        Sound Sound_Battle_Gun;
        Sound Sound_Battle_Magic0;
        Sound Sound_Battle_Magic1;
        Sound Sound_Battle_Dageki;
        Sound Sound_Battle_Hougeki;
        public SoundController()
        {
            Sound_Select = new Sound("data/sound/button58.wav", "sound/button58", 0.5f, 0);
            Sound_SelectChime = new Sound("data/sound/button84.wav", "sound/button84", 0.5f, 0);
            Sound_AreaClear = new Sound("data/sound/button82.wav", "sound/button82", 0.5f, 0);
            Sound_Cancel = new Sound("data/sound/button47.wav", "sound/button47", 0.5f, 0);
            Sound_UnitAreaSelect = new Sound("data/sound/se_maoudamashii_system48.wav", "sound/se_maoudamashii_system48", 0.5f, 0);
            Sound_UnitAreaCancel = new Sound("data/sound/se_maoudamashii_system42.wav", "sound/se_maoudamashii_system42", 0.5f, 0);
            Sound_BattleStart = new Sound("data/sound/one12.wav", "sound/one12", 0.5f, 0);
            Sound_GameClear = new Sound("data/sound/button81.wav", "sound/button81", 0.5f, 0);
            Sound_StrategySuccess = new Sound("data/sound/se_maoudamashii_system46.wav", "sound/se_maoudamashii_system46", 0.5f, 0);
            Sound_StrategyFault = new Sound("data/sound/button83.wav", "sound/button83", 0.5f, 0);
            Sound_UnitSelect = new Sound("data/sound/button45.wav", "sound/button45", 0.5f, 0);
            Sound_UnitSet = new Sound("data/sound/button63.wav", "sound/button63", 0.5f, 0);
            Sound_UnitMove = new Sound("data/sound/button45.wav", "sound/button45", 0.5f, 0);
            Sound_Battle_Cut = new Sound("data/sound/cutting_with_a_katana1.wav", "sound/cutting_with_a_katana1", 0.5f, 0);
            Sound_Battle_Arrow = new Sound("data/sound/swish1.wav", "sound/swish1", 0.5f, 0);
            Sound_Battle_Gun = new Sound("data/sound/launcher1.wav", "sound/launcher1", 0.5f, 0);
            Sound_Battle_Magic0 = new Sound("data/sound/magic1.wav", "sound/magic1", 0.5f, 0);
            Sound_Battle_Magic1 = new Sound("data/sound/magic4.wav", "sound/magic4", 0.5f, 0);
            Sound_Battle_Dageki = new Sound("data/sound/middle_punch1.wav", "sound/middle_punch1", 0.5f, 0);
            Sound_Battle_Hougeki = new Sound("data/sound/small_explosion1.wav", "sound/small_explosion1", 0.5f, 0);
        }
        /// <summary>
        /// Any value without a case shows a message box instead of playing a sound.
        /// </summary>
        public void Play(SOUNDTYPE type)
        {
            switch (type)
            {
                case SOUNDTYPE.SYSTEM_SELECT:
                    Sound_Select.Play();
                    break;
                case SOUNDTYPE.SYSTEM_SELECT_CHIME:
                    Sound_SelectChime.Play();
                    break;
                case SOUNDTYPE.SYSTEM_CANCEL:
                    Sound_Cancel.Play();
                    break;
                case SOUNDTYPE.SLG_AREACLEAR:
                    Sound_AreaClear.Play();
                    break;
                case SOUNDTYPE.SLG_UNITAREASELECT:
                    Sound_UnitAreaSelect.Play();
                    break;
                case SOUNDTYPE.SLG_UNITAREACANCEL:
                    Sound_UnitAreaCancel.Play();
                    break;
                case SOUNDTYPE.SLG_HEISHI_BATTLESTART:
                    Sound_BattleStart.Play();
                    break;
                case SOUNDTYPE.SLG_GAMECLEAR:
                    Sound_GameClear.Play();
                    break;
                case SOUNDTYPE.STRATEGY_SUCCESS:
                    Sound_StrategySuccess.Play();
                    break;
                case SOUNDTYPE.STRATEGY_FAULT:
                    Sound_StrategyFault.Play();
                    break;
                case SOUNDTYPE.BATTLE_UNITSELECT:
                    Sound_UnitSelect.Play();
                    break;
                case SOUNDTYPE.BATTLE_UNITSET:
                    Sound_UnitSet.Play();
                    break;
                case SOUNDTYPE.BATTLE_UNITMOVE:
                    Sound_UnitMove.Play();
                    break;
                case SOUNDTYPE.BATTLE_CUT:
                    Sound_Battle_Cut.Play();
                    break;
                case SOUNDTYPE.BATTLE_ARROW:
                    Sound_Battle_Arrow.Play();
                    break;
                case SOUNDTYPE.BATTLE_GUN:
                    Sound_Battle_Gun.Play();
                    break;
                case SOUNDTYPE.BATTLE_MAGIC0:
                    Sound_Battle_Magic0.Play();
                    break;
                case SOUNDTYPE.BATTLE_MAGIC1:
                    Sound_Battle_Magic1.Play();
                    break;
                case SOUNDTYPE.BATTLE_DAGEKI:
                    Sound_Battle_Dageki.Play();
                    break;
                case SOUNDTYPE.BATTLE_HOUGEKI:
                    Sound_Battle_Hougeki.Play();
                    break;
                default:
                    MsgBox.Show("設定されていない音です");
                    break;
            }
        }
        /// <summary>
        /// Reads the unit's SOUND_TYPE from the UNIT data table. It maps 0 cut, 1 arrow, 2 and 3
        /// the two magic sounds, 4 gun, 5 strike and 6 cannon. Other values play nothing.
        /// </summary>
        public void PlayAttackSound(int unitnum)
        {
           switch(CL17D.GetInt(FORMAT.UNIT,0,DUNIT.SOUND_TYPE, unitnum))
            {
                case 0:
                    Play(SOUNDTYPE.BATTLE_CUT);
                    break;
                case 1:
                    Play(SOUNDTYPE.BATTLE_ARROW);
                    break;
                case 2:
                    Play(SOUNDTYPE.BATTLE_MAGIC0);
                    break;
                case 3:
                    Play(SOUNDTYPE.BATTLE_MAGIC1);
                    break;
                case 4:
                    Play(SOUNDTYPE.BATTLE_GUN);
                    break;
                case 5:
                    Play(SOUNDTYPE.BATTLE_DAGEKI);
                    break;
                case 6:
                    Play(SOUNDTYPE.BATTLE_HOUGEKI);
                    break;
            }
        }
        /// <summary>
        /// Ends every Sound created in the constructor, so Play must not be used afterwards.
        /// </summary>
        public void End()
        {
            Sound_Select.End();
            Sound_SelectChime.End();
            Sound_Cancel.End();
            Sound_UnitAreaSelect.End();
            Sound_UnitAreaCancel.End();
            Sound_BattleStart.End();
            Sound_GameClear.End();
            Sound_AreaClear.End();
            Sound_StrategySuccess.End();
            Sound_StrategyFault.End();
            Sound_UnitSelect.End();
            Sound_UnitSet.End();
            Sound_UnitMove.End();
            Sound_Battle_Cut.End();
            Sound_Battle_Arrow.End();
            Sound_Battle_Gun.End();
            Sound_Battle_Magic0.End();
            Sound_Battle_Magic1.End();
            Sound_Battle_Dageki.End();
            Sound_Battle_Hougeki.End();
        }
    }
    /// <summary>
    /// Slides a panel in from the top edge. It lists up to three units stocked behind the front
    /// unit of a clicked map point, and clicking one swaps it into stock slot 0.
    /// </summary>
    public class UnitSelector
    {
        /// <summary>
        /// -1 means the panel is closed. 0 means it is open with no swap. 1 means a swap was made,
        /// which starts the fade-out. Callers read it through IsSelectedUnitChange.
        /// </summary>
        private int IsUnitChange
        {
            set
            {
                _IsUnitChange = value;
            }
            get
            {
                return _IsUnitChange;
            }
        }
        int _IsUnitChange = -1;
        int SelectItemNum = -1;
        public bool IsSelecting = false;
        enum STATUS
        {
            NOT_DRAW,
            FADEIN,
            NORMAL_DRAW,
            FADEOUT
        }
        List<int> HeishiListNum;
        Tex2D BackTex;
        DsSuuji SuujiTexForUnit;
        Tex2D BackLightTex;
        STATUS CurStatus;

        /// <summary>
        /// Snapshot of a unit taken when the panel opens. HP and status are copied then, so the
        /// panel does not track later changes.
        /// </summary>
        class HData
        {
            public HeishiData.HeishiStatus Status = HeishiData.HeishiStatus.NORMAL;
            public int SNum = -1;
            public int MapPoNum = -1;
            public int HP = -1;
            public HData(int snum,int ponum,HeishiData heishi)
            {
                SNum = snum;
                MapPoNum = ponum;
                HP = heishi.GetHP();
                Status = heishi.Status;
            }
        }
        List<HData> HDataList;
        /// <summary>
        /// Vertical offset of the panel: -100 is hidden and 0 is fully shown. It moves at 400 px
        /// per second.
        /// </summary>
        int WindowMove = -100;
        /// <summary>
        /// Set when the panel opens. It keeps its value after the panel closes.
        /// </summary>
        public int CurSelectedPointNum = -1;
        public UnitSelector()
        {
            // Two 256x64 background pieces, drawn one above the other.
            BackTex = new Tex2D(11, 2, 0, 0, 256, 64);
            for (int i = 0; i < 2; i++)
            {
                BackTex.SetTexUV(i, 512, 160 + 64 * i, 256, 64);
            }
            HeishiListNum = new List<int>();
            // Ten 16x16 digit frames, indexed 0 to 9, used to draw HP numbers.
            Tex2D suu_tex = new Tex2D(1, 10, 0, 0, 16, 16);
            for (int i = 0; i < 10; i++)
            {
                suu_tex.SetTexUV(i, 192 + 16 * i, 640, 16, 16);
            }
            SuujiTexForUnit = new DsSuuji(suu_tex, 11);
            BackLightTex = new Tex2D(11, 1, 0, 0, 128, 128);
            BackLightTex.SetTexUV(0, 0, 284, 128, 128);
            HDataList = new List<HData>();
        }
        /// <summary>
        /// Copies at most the first six entries, indices 0 to 5, and replaces any earlier list.
        /// </summary>
        public void StartSelect(List<int> heishilistnum)
        {
            HeishiListNum.Clear();
            for(int i = 0; i < heishilistnum.Count; i++)
            {
                if (i > 5) break;
                HeishiListNum.Add(heishilistnum[i]);
            }
            SelectItemNum = HeishiListNum.Count;
        }
        /// <summary>
        /// Runs one step of the slide state machine, then draws and handles clicks. click_info is
        /// only looked at while the panel is closed.
        /// </summary>
        public void DrawAndFunc(MapClickInfo click_info)
        {
            int BasePixelX = 875;
            Point mousepoint = GV.P_Input.GetCurPoint();
            switch (CurStatus)
            {
                case STATUS.NOT_DRAW:
                    if (click_info != null)
                    {
                        List<int> stock = GAMEGLOBAL.MapPo[click_info.PointNum].GetStockData();
                        // A point with one or fewer stocked units has nothing to swap, so the
                        // panel stays closed.
                        if (stock.Count <= 1) return;
                        int mypo_snum = GAMEGLOBAL.MapPo[click_info.PointNum].CurSeiryoku;
                        // Stock entry 0 is the front unit and is skipped. Entries 1 to 3 become
                        // rows 0 to 2. For example, a stock of 5 lists entries 1, 2 and 3.
                        for (int i = 1; i < 4; i++)
                        {
                            if (stock.Count - 1 < i) break;
                            // Units are looked up in the heishi list of the point's current owner,
                            // using the stock values as indices.
                            HDataList.Add(new HData(mypo_snum, click_info.PointNum, GAMEGLOBAL.SDataList[mypo_snum].HeishiList[stock[i]]));
                        }
                        CurStatus = STATUS.FADEIN;
                        CurSelectedPointNum = click_info.PointNum;
                        IsUnitChange = 0;
                    }
                    break;
                case STATUS.FADEIN:
                    // Reaches 0 from -100 in about 0.25 s, then switches to NORMAL_DRAW.
                    WindowMove += (int)(GV.P_Timer.GetDeltaTime() * 400);
                    if (WindowMove >= 0)
                    {
                        WindowMove = 0;
                        CurStatus = STATUS.NORMAL_DRAW;
                    }
                    break;
                case STATUS.NORMAL_DRAW:
                    // The panel closes when the right-window mode ends or after a swap.
                    if(CL17G.Interface_Ref.IsRightWindowMode()==false || IsUnitChange == 1) CurStatus = STATUS.FADEOUT;
                    break;
                case STATUS.FADEOUT:
                    WindowMove -= (int)(GV.P_Timer.GetDeltaTime() * 400);
                    if (WindowMove <= -100)
                    {
                        // The list is cleared on close because opening appends rows. Without the
                        // clear, rows would pile up across openings.
                        HDataList.Clear();
                        WindowMove = -100;
                        CurStatus = STATUS.NOT_DRAW;
                        IsUnitChange = -1;
                    }
                    break;
            }
            // A closed panel draws nothing and takes no clicks.
            if (CurStatus == STATUS.NOT_DRAW) return;
            int DrawMove = (int)WindowMove;
            BackTex.ChangeUseVertexNum(0);
            BackTex.Draw(BasePixelX, DrawMove);
            BackTex.ChangeUseVertexNum(1);
            BackTex.Draw(BasePixelX, DrawMove + 64);

            for(int i = 0; i < HDataList.Count; i++)
            {
                // Slots sit at x 875, 935 and 995. Slot 0's hit box is therefore 886 to 942 px.
                // Hover and clicks are handled in every visible state, including while the panel
                // slides.
                int slot_x = BasePixelX + (60 * i);
                // The hit box is the 58 px slot right of slot_x + 10 and anything above the
                // panel's lower edge. Slots are 60 px apart.
                if(mousepoint.X > slot_x + 10 && slot_x + 68 > mousepoint.X && mousepoint.Y < 84 + (int)WindowMove)
                {
                    BackLightTex.Draw(slot_x - 7, (int)WindowMove - 18);
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                    {
                        IsUnitChange = 1;
                        // Passes slot 0 and the row's stock index i+1 to ChangeStock. It then
                        // renumbers HeishiStockNum for each unit in the re-read stock list to its
                        // new position.
                        GAMEGLOBAL.MapPo[HDataList[i].MapPoNum].ChangeStock(0, (i + 1));
                        List<int> hs = GAMEGLOBAL.MapPo[HDataList[i].MapPoNum].GetStockData();
                        for (int j = 0; j < hs.Count; j++)
                        {
                            GAMEGLOBAL.SDataList[HDataList[i].SNum].HeishiList[hs[j]].HeishiStockNum = j;
                        }
                    }
                }
                int Opacity = 255;
                // Units in PREPARATION are drawn at opacity 100 instead of 255.
                if (HDataList[i].Status == HeishiData.HeishiStatus.PREPARATION)
                {
                    Opacity = 100;
                }
                CL17G.SLG_Task_Ref.HeishiCtrl.OnlyDraw(slot_x + 10,(int)WindowMove + 2, Opacity,30);
                // Draws the HP saved in the snapshot, not a live value.
                SuujiTexForUnit.Draw(slot_x + 38, (int)WindowMove + 70, HDataList[i].HP,255,1);
                // The status icon appears only for units not in NORMAL status.
                if (HDataList[i].Status != HeishiData.HeishiStatus.NORMAL)
                {
                    CL17G.SLG_Task_Ref.MapPoUnitInfoCtrl.DrawOnlyUnitStatus(slot_x - 4, (int)WindowMove + 68, HDataList[i].Status);
                }
            }
        }
        public int IsSelectedUnitChange()
        {
            return IsUnitChange;
        }
        /// <summary>
        /// Releases both textures and the digit renderer.
        /// </summary>
        public void End()
        {
            DdFunc.End(BackTex);
            DsFunc.End(SuujiTexForUnit);
            DdFunc.End(BackLightTex);
        }
    }
}
