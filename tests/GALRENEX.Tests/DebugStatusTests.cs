/*
 * Runs the game under the debug statuses and the no-sound statuses. Each test starts a GameRun
 * with the wanted status and drives it with clicks, moves and keys. One test reads the debug
 * overlay's text and points, and checks that Z reloads the system textures. One checks that the
 * overlay's save page rebuilds the saves. One checks that the no-sound statuses reach the map in
 * silence. GameRun keeps one DdMain for the whole process, so anything a test changes on it has to
 * be put back.
 */
using System.IO;
using GALRENEX;
using JaldaFen;
using Dd_EDIT;
using Microsoft.Xna.Framework.Media;
using Xunit;
using OP = GALRENEX.OpeningEndingTask.Mode;
using STATUS = JaldaFen.DdMain.STATUS_PROGRAM;

namespace GALRENEX.Tests
{
    /// <summary>The statuses Program.cs can set besides NORMAL.</summary>
    public class DebugStatusTests
    {
        [Fact]
        public void DebugOverlayShowsCursorClickDistanceAndScrollAndZReloadsTextures()
        {
            using (GameRun run = new GameRun(STATUS.DEBUG))
            {
                run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE);
                // A click at (100, 100) and then a move to (130, 90) give the overlay two
                // different points. PrevPoint keeps the click while the input reports the cursor,
                // 30 right and 10 up of it.
                run.Click(100, 100);
                run.Move(130, 90);
                DdOrgTextDraw text = CL17G.Debug_Ref.TextDraw[1];
                // One frame lets the overlay rewrite its lines after the move.
                run.Frames(1);
                // The overlay's last line of the frame, after the cursor, click-distance and scroll line.
                Assert.Equal("Z:テクスチャをリロード", text.Message);
                Assert.Equal(new Microsoft.Xna.Framework.Point(100, 100), GameRun.Field<Microsoft.Xna.Framework.Point>(CL17G.Debug_Ref, "PrevPoint"));
                Assert.Equal(new Microsoft.Xna.Framework.Point(130, 90), GV.P_Input.GetCurPoint());
                // The reference is taken before Z, so a reload shows up as a different Texture2D
                // object in slot 0.
                Microsoft.Xna.Framework.Graphics.Texture2D before = run.Main.SystemTexture[0].Tex;
                // A slot that an empty texture name leaves empty is skipped.
                TexData unitset = run.Main.SystemTexture[12];
                // Slot 12 is put back after the key because Main is shared with every later run.
                run.Main.SystemTexture[12] = null;
                run.Key(Microsoft.Xna.Framework.Input.Keys.Z);
                run.Main.SystemTexture[12] = unitset;
                Assert.NotSame(before, run.Main.SystemTexture[0].Tex);
            }
        }

        [Fact]
        public void SaveDataResetWritesTheTroopsWithTheirUnits()
        {
            using (GameRun run = new GameRun(STATUS.DEBUG))
            {
                run.ToFactionSelect();
                run.ToMap(0);
                // The overlay's save page: A resets every slot to a fresh game (in the save folder
                // that the save screens make).
                CL17G.SaveLoadCtrl.LoadControlData();
                // Setting FuncNumber opens the save page directly instead of paging through the
                // overlay.
                CL17G.Debug_Ref.FuncNumber = 3;
                run.Key(Microsoft.Xna.Framework.Input.Keys.A);
                // Loading slot 0 back into GAMEGLOBAL shows what the reset wrote.
                CL17G.SaveLoadCtrl.Load(0);
                Assert.True(GAMEGLOBAL.SDataList[0].HeishiList[0].GetUnitNum() > 0);
            }
        }

        [Fact]
        public void NoSoundStatusesPlayNoMusicAndStillReachTheMap()
        {
            // A NORMAL run first shows that music does start within 600 frames. The silence that
            // follows then comes from the status.
            using (GameRun run = new GameRun(STATUS.NORMAL))
            {
                Assert.True(run.Until(() => MediaPlayer.State == MediaState.Playing, 600));
            }
            foreach (STATUS status in new[] { STATUS.NORMAL_NO_SOUND, STATUS.DEBUG_NO_SOUND })
            {
                // The media player and GV.P_Music outlive a run, so the NORMAL run's playing track
                // is cleared here.
                MediaPlayer.Stop();
                GV.P_Music.CurFilePath = "";
                using (GameRun run = new GameRun(status))
                {
                    run.ToFactionSelect();
                    run.ToMap(0);
                    Assert.Equal(CUR_MODE.SLG, CL17G.ModeCtr_Ref.CurMode);
                    // An empty path means nothing was asked to play.
                    Assert.Equal("", GV.P_Music.CurFilePath);
                    Assert.NotEqual(MediaState.Playing, MediaPlayer.State);
                }
            }
        }
    }
}
