using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GALRENEX;
using JaldaFen;
using JaldaFen_SECOND;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;
using OP = GALRENEX.OpeningEndingTask.Mode;

namespace GALRENEX.Tests
{
    /// <summary>The engine library's own parts: model files, timing, animation keys, sprites, gauges and music.</summary>
    public class EngineTests
    {
        [Fact]
        public void ModelFolderLoadsItsMeshAndFramesInAnyLocale()
        {
            using (GameRun run = new GameRun())
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "model");
                Directory.CreateDirectory(dir);
                string m = "1.5 0 0 0 0 1 0 0 0 0 1 0 0 0 0 1";
                // A mesh of one triangle, then the frames root { a } { b } } and root's sibling c.
                File.WriteAllLines(Path.Combine(dir, "model.tco"), new[] { "Mesh", "tri", "Position", "3", "0.5 0 0", "0 1 0", "0 0 1",
                    "Indices", "1", "0 1 2", "Normal", "3", "0 1 0", "0 1 0", "0 1 0", "TextureUV", "3", "0 0", "1 0", "0 1", "MeshEnd",
                    "FrameInfo", "Frame", "root", "0", m, "Frame", "a", "1", m, "}", "Frame", "b", "2", m, "}", "}",
                    "Frame", "c", "3", m, "}", "END" });
                File.WriteAllLines(Path.Combine(dir, "all.ad"), new[] { "tex 0", "anim 0", "effect 0" });
                CultureInfo culture = CultureInfo.CurrentCulture;
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    C_object model = new C_object(dir, false, false);
                    Microsoft.Xna.Framework.Graphics.VertexPositionNormalTexture[] vertices = new Microsoft.Xna.Framework.Graphics.VertexPositionNormalTexture[3];
                    model.MeshData.vertexBuffer.GetData(vertices);
                    Assert.Equal(0.5f, vertices[0].Position.X);
                    AnimBone root = model.FirstAnimFrame;
                    Assert.Equal(1, root.ChildBone.BoneNum);
                    Assert.Equal(2, root.ChildBone.SibBone.BoneNum);
                    Assert.Equal(3, root.SibBone.BoneNum);
                    Assert.Equal(1.5f, root.MatTrans.M11);
                    model.MeshData.End();
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void TimingAnimationKeysAndTilePanelSets()
        {
            // Frames per second are one over the average frame time.
            DdTimeController timer = new DdTimeController(null);
            System.Threading.Thread.Sleep(20);
            timer.CalcTime();
            Assert.InRange(timer.GetFPS() * timer.GetDeltaTime(false), 0.9, 1.0);

            // A rotation halfway between two keys keeps unit scale.
            Animation anim = new Animation();
            anim.Key = new KeyData();
            anim.Key.rotaKey = new[] { Quaternion.Identity, Quaternion.CreateFromAxisAngle(Vector3.UnitY, MathHelper.PiOver2) };
            MotionController.KeySet.Key key = new MotionController.KeySet.Key(MotionController.KEYTYPE.ROTATION);
            key.Calc(0, 1, 0.5f, anim);
            Assert.Equal(1f, key.Data.Right.Length(), 4);

            // A tile button's hover cut goes into its own vertex set.
            DsTileButton button = new DsTileButton(8, 100, 100, 32, 32, 4, null, 0, 0, 200, 0);
            List<Tex2D> sets = GameRun.Field<List<Tex2D>>(GameRun.Field<DsTileTex>(button, "BaseTex"), "Tex");
            Assert.Equal(new Rectangle(0, 0, 32, 32), sets[0].BaseTexCutArea[0]);
            Assert.Equal(new Rectangle(200, 0, 32, 32), sets[1].BaseTexCutArea[0]);
        }

        [Fact]
        public void SpritesGaugesValuesAndRenderTexturesDraw()
        {
            using (GameRun run = new GameRun())
            {
                // A sprite is queued by where it is drawn, not where it was made, and turns about its centre.
                List<DdMain.DrawCall> queue = run.Main.DrawCallList_2D;
                int queued = queue.Count;
                Tex2D made_away = new Tex2D(0, 1, 2000, 0, 64, 64);
                made_away.Draw(10, 10);
                Assert.Equal(queued + 1, queue.Count);
                new Tex2D(0, 1, 0, 0, 64, 64).Draw(2000, 10);
                Assert.Equal(queued + 1, queue.Count);
                made_away.ChangeRoteAngle360(90);
                Assert.Equal(new Vector2(32, 32), made_away.Params.RoteCenter);

                // A gauge over its maximum, or with a maximum of 0, draws no more than full (64, 32
                // and 4 pixels); one of 3000 pixels stops at the 2047 it can draw.
                DdGage gage = new DdGage(0, 1, 0, 0, 100, 10, 10);
                gage.Draw(0, 0, 255, 1000f);
                gage.SetMaxValue(0);
                gage.Draw(0, 0, 255, 5f);
                Assert.Equal(queued + 1 + 6, queue.Count);
                gage.SetMaxValue(10);
                gage.SetMaxWidth(3000);
                gage.Draw(0, 0, 255, 10f);


                // A value played through once stops on its last frame's end.
                DdFloat value = new DdFloat();
                value.SetData(new[] { 0.001f, 0.001f }, new[] { 1f, 0f });
                value.SetRepeatNum(0);
                for (int i = 0; i < 5; i++) { value.Calc(); }
                Assert.Equal(1f, value.GetValue());


                // A dest-one sprite drawn into a render texture adds its full colour, whatever its
                // alpha; after it the frame goes to the screen again.
                DdRenderTex target = new DdRenderTex(64, 64);
                target.StartRenderToTexture();
                Tex2D glow = new Tex2D(0, 1, 0, 0, 64, 64);
                glow.SetDest(true);
                glow.Draw(0, 0);
                target.EndRenderToTexture();
                run.Frames(1);
                Assert.Empty(run.Main.GraphicsDevice.GetRenderTargets());
                Color[] texel = new Color[1], drawn = new Color[64 * 64];
                run.Main.SystemTexture[0].Tex.GetData(0, new Rectangle(0, 0, 1, 1), texel, 0, 1);
                run.Main.RenderTD.GetData(drawn);
                Assert.True(texel[0].A < 255);
                Assert.Equal(texel[0].R, drawn[0].R);
                target.End();

            }
        }

        [Fact]
        public void MusicFadesAtTheMasterVolume()
        {
            using (GameRun run = new GameRun())
            {
                run.Until(() => CL17G.OP_Task_Ref.CurMode == OP.TITLE);
                Assert.True(run.Until(() => MediaPlayer.State == MediaState.Playing, 600));
                string title = GV.P_Music.CurFilePath;
                GV.P_Music.SetMasterVolume(0.5f);
                CL17G.MusicCtrl.Play(GALRENEX.MusicController.TYPE.FIELD_MUSIC, true);
                int frames = 0;
                while (GV.P_Music.CurFilePath == title && frames < 600) { run.Frames(1); frames++; }
                GV.P_Music.SetMasterVolume(1f);
                // A fade from full volume takes 50 frames at any master volume.
                Assert.InRange(frames, 45, 60);
            }
        }
    }
}
