/*
 * Loads a 3D model from one folder: model.tco gives the mesh, skinned or not, and the frame
 * hierarchy, and all.ad gives the texture and animation counts plus optional per-animation speeds.
 * Textures are read from tex0.png, tex1.png and so on, and animations from model0.tcm, model1.tcm
 * and so on, each file adding one AnimationSet. End releases the textures, frames, mesh and
 * animations.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace JaldaFen
{
    public class AnimParam
    {
        public int NumAnim;

        public int NumTex;

        public int NumEffect;
    }

    /// <summary>
    /// Everything loads in the constructor and uses GV.G_Main's graphics device, so an instance can
    /// only be built after DdMain has created the device.
    /// </summary>
    public class C_object : IDisposable
    {
        public List<Texture2D> TexData;

        public Mesh MeshData;

        public AnimBone FirstAnimFrame;

        public AnimParam AniParam;

        public MotionController MotionData;

        public List<AnimationSet> AnimSet;

        public bool IsAnimation;

        public List<ModelEffect> EffectData;

        public bool IsToon;

        public string DataFolderPath = "";

        public C_object(string modelpath, bool iswater, bool istoon)
        {
            DataFolderPath = modelpath;
            IsToon = istoon;
            AniParam = new AnimParam();
            // A SkinnedMesh header also sets IsAnimation; a Mesh header loads the static path, and
            // anything else shows a message box and leaves MeshData null.
            DdSR dat = new DdSR(DataFolderPath + "/model.tco", true, false);
            if (dat.ReadString(1) == "SkinnedMesh")
            {
                MeshData = new Mesh();
                IsAnimation = true;
                MeshData.IsSkin = true;
                MeshData.LoadSkinnedMeshFromCOFile(iswater, IsToon, dat);
            }
            else if (dat.ReadString(0) == "Mesh")
            {
                MeshData = new Mesh();
                MeshData.IsSkin = false;
                MeshData.LoadNormalMeshFromCOFile(iswater, IsToon, dat);
            }
            else
            {
                MsgBox.Show("LoadFormCOFile:メッシュ宣言において異常な値が入っています");
            }
            // The frame hierarchy is loaded even if the FrameInfo marker is missing; the mismatch
            // only produces a message box.
            if (dat.ReadString(1) != "FrameInfo")
            {
                MsgBox.Show("FrameInfoが来ません：" + dat.ReadString(0));
            }
            FirstAnimFrame = new AnimBone();
            FirstAnimFrame.Load(dat);
            dat.End();
            LoadAdFile();
        }

        /// <summary>
        /// The first three lines of all.ad are "key value" pairs; only the second token of each is
        /// parsed, as texture count, animation count and a third count, in that fixed order.
        /// </summary>
        public void LoadAdFile()
        {
            FileInfo fi = new FileInfo(DataFolderPath + "/all.ad");
            // Closed on every way out, a missing texture or animation file included.
            using StreamReader sr = fi.OpenText();
            string[] line = sr.ReadLine().Split(' ');
            AniParam.NumTex = int.Parse(line[1]);
            line = sr.ReadLine().Split(' ');
            AniParam.NumAnim = int.Parse(line[1]);
            line = sr.ReadLine().Split(' ');
            int readeffect = int.Parse(line[1]);
            // Files are loaded by index, so a folder declaring 3 textures must hold tex0.png to
            // tex2.png.
            for (int j = 0; j < AniParam.NumTex; j++)
            {
                LoadTexture(DataFolderPath + "/tex" + j + ".png");
            }
            for (int k = 0; k < AniParam.NumAnim; k++)
            {
                LoadAnimationFromCMFile(DataFolderPath + "/model" + k + ".tcm");
            }
            // Optional block: after the AnimSpeed marker comes one float per animation, then one
            // line that is read and discarded.
            if (sr.ReadLine() == "AnimSpeed")
            {
                for (int i = 0; i < AniParam.NumAnim; i++)
                {
                    // Invariant culture, so a value like 1.5 parses the same under any locale.
                    AnimSet[i].AnimSpeed = float.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                }
                sr.ReadLine();
            }
            if (readeffect == 0)
            {
                sr.Close();
                sr.Dispose();
                return;
            }
            sr.Close();
            sr.Dispose();
        }

        /// <summary>
        /// The list is created on first use and each texture is appended, so list index matches
        /// load order.
        /// </summary>
        public void LoadTexture(string texpath)
        {
            if (TexData == null)
            {
                TexData = new List<Texture2D>();
            }
            using Stream stream = new FileStream(texpath, FileMode.Open, FileAccess.Read);
            // Decodes the image file through the game's graphics device.
            TexData.Add(Texture2D.FromStream(GV.G_Main.GraphicManager.GraphicsDevice, stream));
            stream.Close();
            stream.Dispose();
        }

        public void LoadAnimationFromCMFile(string cmfilepath)
        {
            if (AnimSet == null)
            {
                AnimSet = new List<AnimationSet>();
            }
            IsAnimation = true;
            // The first token is read and skipped; the second is the number of entries that
            // follow.
            DdSR dat = new DdSR(cmfilepath, false, false);
            dat.ReadString(1);
            int num_animset = int.Parse(dat.ReadString(1));
            AnimSet.Add(new AnimationSet());
            // Index of the set just appended, which the loop below fills.
            int animcount = AnimSet.Count - 1;
            AnimSet[animcount].AnimData = new Animation[num_animset];
            for (int i = 0; i < num_animset; i++)
            {
                string readdata = dat.ReadString(1);
                // Animation and Bone entries load the same way but differ in the flag passed; any
                // other token shows a message box and leaves that slot null.
                if (readdata == "Animation")
                {
                    AnimSet[animcount].AnimData[i] = new Animation();
                    AnimSet[animcount].AnimData[i].LoadFrameDataForAnimation(dat, false);
                }
                else if (readdata == "Bone")
                {
                    AnimSet[animcount].AnimData[i] = new Animation();
                    AnimSet[animcount].AnimData[i].LoadFrameDataForAnimation(dat, true);
                }
                else
                {
                    MsgBox.Show("LoadAnimationFrameCMFile:Animationの宣言がありません");
                }
            }
            dat.End();
        }

        public void LoadEffectFile(string effectpath)
        {
        }

        /// <summary>
        /// Textures are disposed and the list cleared; AnimSet is ended, cleared and set to null.
        /// </summary>
        public void End()
        {
            if (TexData != null)
            {
                for (int j = 0; j < TexData.Count; j++)
                {
                    TexData[j].Dispose();
                }
                TexData.Clear();
            }
            if (FirstAnimFrame != null)
            {
                FirstAnimFrame.End();
            }
            if (MeshData != null)
            {
                MeshData.End();
            }
            if (AnimSet != null)
            {
                for (int i = 0; i < AnimSet.Count; i++)
                {
                    AnimSet[i].End();
                }
                AnimSet.Clear();
                AnimSet = null;
            }
            if (EffectData != null)
            {
                for (int k = 0; k < EffectData.Count; k++)
                {
                    EffectData.Clear();
                }
            }
            Dispose();
        }

        public void Dispose()
        {
        }
    }
}
