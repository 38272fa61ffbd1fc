/*
 * Hosts the game loop on top of the XNA/MonoGame Game class. Construction stores window and
 * texture settings and queues the first task; Initialize sets up the global services through GV,
 * the draw-call lists and the camera matrices; LoadContent builds the system textures. Each Draw
 * resets the camera, runs TaskManager.Loop, renders whatever sits in the three DrawCall lists,
 * then ends and empties them through EndDrawCall, so a queued call lives for one frame.
 * CameraParam holds position at index 0 and target at index 1, and every camera setter rebuilds
 * MatView from them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace JaldaFen
{
    public class DdMain : Game
    {
        /// <summary>
        /// IsDebug treats both DEBUG values as debug and both NORMAL values as not.
        /// </summary>
        public enum STATUS_PROGRAM
        {
            NORMAL,
            NORMAL_NO_SOUND,
            DEBUG,
            DEBUG_NO_SOUND
        }

        public GraphicsDeviceManager GraphicManager;

        public SpriteBatch SpriteBatch;
        public int Window_Width { get; set; }
        public int Window_Height = 500;
        public float Ratio_GameWindow_Height = 1f;
        /// <summary>
        /// Paired by index with TexFileSize: LoadContent reads TexFileSize[i] for name i, so the
        /// size list needs at least as many entries as the name list.
        /// </summary>
        private List<string> TexFileName;
        private List<int> TexFileSize;
        /// <summary>
        /// One slot per entry in TexFileName; a slot stays null where the name was empty.
        /// </summary>
        public TexData[] SystemTexture;

        public Color BackGroundColor = Color.White;
        public Matrix MatWorld = Matrix.Identity;
        public Matrix MatView = Matrix.Identity;
        public Matrix MatProj = Matrix.Identity;
        public Vector4 LightColor = new Color(255, 255, 255, 255).ToVector4();
        public string tempmes_fordebug = "";

        public void testsetios()
        {
        }

        /// <summary>
        /// Filled between frames and emptied by EndDrawCall at the end of every Draw, so each entry
        /// is drawn once.
        /// </summary>
        public List<DrawCall> DrawCallList_2D;
        public List<DrawCall> DrawCallList_3D;
        public List<DrawCall> DrawCallList_2D_TexRender;
        public bool IsCurDestDraw;

        /// <summary>
        /// Checked in both Update and Draw; once true, the next of either calls Exit.
        /// </summary>
        public bool IsEnd;

        public STATUS_PROGRAM ProgStatus;

        /// <summary>
        /// Index 0 is the camera position and index 1 the look-at target, as used by every camera
        /// method below.
        /// </summary>
        public Vector3[] CameraParam;

        public Vector4 LightVec;

        /// <summary>
        /// Created in Initialize at the window's width and height.
        /// </summary>
        public RenderTarget2D RenderTD_Master;

        /// <summary>
        /// Render target bound while the off-screen 2D pass in Draw runs.
        /// </summary>
        public RenderTarget2D RenderTD;

        public bool IsRenderTexture;

        /// <summary>
        /// The first task is registered with TaskManager only after TaskManager.Init, which resets
        /// it.
        /// </summary>
        public DdMain(
            Task first_task,
            string title_name,
            int width,
            int height,
            List<string> texname,
            List<int> texsize,
            Color background_color,
            STATUS_PROGRAM status)
        {
            GraphicManager = new GraphicsDeviceManager(this);
            base.Content.RootDirectory = "Content";
            base.Window.Title = title_name;
            Window_Width = width;
            Window_Height = height;
            // Only preferences at this point; the back buffer takes this size once the device is
            // created.
            GraphicManager.PreferredBackBufferWidth = Window_Width;
            GraphicManager.PreferredBackBufferHeight = Window_Height;
            TexFileName = texname;
            TexFileSize = texsize;
            BackGroundColor = background_color;
            base.IsMouseVisible = true;
            ProgStatus = status;
            TaskManager.Init();
            TaskManager.Add(first_task, TaskType.SYSTEM, 1);
        }

        protected override void Initialize()
        {
            // GV.Init must run first: it stores this instance in GV.G_Main, which the next line
            // and LoadContent use, and it loads the shaders.
            GV.Init(this);
            GV.G_Main.RenderTD_Master = new RenderTarget2D(base.GraphicsDevice, GV.G_Main.Window_Width, GV.G_Main.Window_Height);
            DrawCallList_2D = new List<DrawCall>();
            DrawCallList_3D = new List<DrawCall>();
            DrawCallList_2D_TexRender = new List<DrawCall>();
            CameraParam = new Vector3[2];
            // Both camera entries are still zero vectors here; the view matrix gets its real
            // values once a camera setter or Draw runs.
            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], new Vector3(0f, 1f, 0f));
            // 45-degree vertical field of view, the viewport's aspect ratio, near plane 0.01 and
            // far plane 10000.
            MatProj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45f), GraphicManager.GraphicsDevice.Viewport.AspectRatio, 0.01f, 10000f);
            LightVec = new Vector4(1f, -1f, -1f, 1f);
            // Vector4.Normalize includes W, so (1, -1, -1, 1), of length 2, becomes (0.5, -0.5,
            // -0.5, 0.5).
            LightVec.Normalize();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(base.GraphicsDevice);
            // With no name list, SystemTexture stays null, which End and its null check allow for.
            if (TexFileName != null)
            {
                SystemTexture = new TexData[TexFileName.Count];
                for (int i = 0; i < TexFileName.Count; i++)
                {
                    if (TexFileName[i] != "")
                    {
                        // Each texture is loaded from data/tex/ with its listed size used as both
                        // width and height.
                        GV.G_Main.SystemTexture[i] = new TexData("data/tex/" + TexFileName[i], TexFileSize[i], TexFileSize[i]);
                    }
                    else
                    {
                        GV.G_Main.SystemTexture[i] = null;
                    }
                }
            }
        }

        protected override void UnloadContent() {
        }

        protected override void Update(GameTime gameTime)
        {
            if (IsEnd)
            {
                Exit();
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // SpriteBatch.Begin applies this state itself, so both sprite passes draw
            // non-premultiplied, whatever BlendState the device was given just before.
            BlendState blendstate = BlendState.NonPremultiplied;

            // Runs before TaskManager.Loop every frame, so a task that moves the camera during
            // Loop overrides this default only for that frame.
            SetCameraParam(new Vector3(0, 10, 8), Vector3.Zero);

            // Runs before any rendering, so draw calls queued during Loop are drawn in this same
            // frame.
            TaskManager.Loop();

            // The off-screen pass runs only when something was queued for it, and it binds the
            // back buffer again afterwards.
            if (DrawCallList_2D_TexRender.Count != 0)
            {
                GraphicManager.GraphicsDevice.SetRenderTarget(RenderTD);
                GraphicManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                GraphicManager.GraphicsDevice.BlendState = BlendState.Opaque;
                GraphicManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                // Multiplying by 0 zeroes all four channels, so the off-screen target is cleared
                // to fully transparent black.
                base.GraphicsDevice.Clear(BackGroundColor * 0);
                GraphicManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
                // Reset before each sprite pass.
                IsCurDestDraw = false;
                SpriteBatch.Begin(SpriteSortMode.Deferred, blendstate);
                for (int i = 0; i < DrawCallList_2D_TexRender.Count; i++)
                {
                    DrawCallList_2D_TexRender[i].Draw();
                }
                SpriteBatch.End();
                GraphicManager.GraphicsDevice.SetRenderTarget(null);
            }

            // The off-screen pass left AlphaBlend on the device, so the depth, blend and sampler
            // states for the 3D pass are set again here.
            GraphicManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            GraphicManager.GraphicsDevice.BlendState = BlendState.Opaque;
            GraphicManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            // This clear and the 3D pass go to the back buffer.
            base.GraphicsDevice.Clear(BackGroundColor);
            // The 3D calls are drawn before the sprite pass, so 2D sprites land on top of the 3D
            // scene.
            for (int j = 0; j < DrawCallList_3D.Count; j++)
            {
                DrawCallList_3D[j].Draw();
            }

            GraphicManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            IsCurDestDraw = false;
            SpriteBatch.Begin(SpriteSortMode.Deferred, blendstate);
            for (int k = 0; k < DrawCallList_2D.Count; k++)
            {
                DrawCallList_2D[k].Draw();
            }
            SpriteBatch.End();

            // Ends and empties all three lists after drawing, so nothing queued this frame is
            // drawn again next frame.
            EndDrawCall();

            base.Draw(gameTime);

            if (IsEnd)
            {
                Exit();
            }
        }

        /// <summary>
        /// Every call in every list gets End before any list is cleared, so each DrawCall's
        /// parameters are released.
        /// </summary>
        public void EndDrawCall()
        {
            for (int i = 0; i < DrawCallList_3D.Count; i++)
            {
                DrawCallList_3D[i].End();
            }
            for (int j = 0; j < DrawCallList_2D.Count; j++)
            {
                DrawCallList_2D[j].End();
            }
            for (int k = 0; k < DrawCallList_2D_TexRender.Count; k++)
            {
                DrawCallList_2D_TexRender[k].End();
            }
            DrawCallList_3D.Clear();
            DrawCallList_2D.Clear();
            DrawCallList_2D_TexRender.Clear();
        }

        /// <summary>
        /// Order of shutdown: pending draw calls, then all tasks, then system textures, then the
        /// sprite batch and the graphics manager.
        /// </summary>
        public void End() {
            EndDrawCall();
            TaskManager.AllTaskKillAndDelete();
            if (SystemTexture != null) {
                for (int i = 0; i < SystemTexture.Length; i++) {
                    if (SystemTexture[i] != null) {
                        SystemTexture[i].End();
                    }
                }
            }
            SpriteBatch.Dispose();
            GraphicManager.Dispose();
        }

        public void ReloadTexture() {
            // Assumes LoadContent filled SystemTexture; slots left null by an empty name are
            // skipped.
            for (int i = 0; i < SystemTexture.Length; i++) {
                if (SystemTexture[i] != null) {
                    SystemTexture[i].ReloadTexture();
                }
            }
        }

        public bool IsDebug()
        {
            // Only the two NORMAL values return false; DEBUG and DEBUG_NO_SOUND return true.
            if (ProgStatus == STATUS_PROGRAM.NORMAL || ProgStatus == STATUS_PROGRAM.NORMAL_NO_SOUND)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A value other than POSITION or TARGET shows a message box and returns the position.
        /// </summary>
        public Vector3 GetCameraParam(CAMERADATA camera)
        {
            if (camera == CAMERADATA.POSITION)
            {
                return CameraParam[0];
            }
            if (camera == CAMERADATA.TARGET)
            {
                return CameraParam[1];
            }
            MsgBox.Show("無効な値が入力されました:GetCameraParam");
            return CameraParam[0];
        }

        /// <summary>
        /// After any branch, the invalid one included, MatView is rebuilt from both entries with +Y
        /// as up.
        /// </summary>
        public void SetCameraParam(CAMERADATA camera, Vector3 vec)
        {
            if (camera == CAMERADATA.POSITION)
            {
                CameraParam[0] = vec;
            }
            else if (camera == CAMERADATA.TARGET)
            {
                CameraParam[1] = vec;
            }
            else
            {
                MsgBox.Show("無効な値が入力されました:SetCameraParam");
            }
            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], new Vector3(0, 1, 0));
        }

        public void SetCameraParam(Vector3 camera_posi, Vector3 target)
        {
            CameraParam[0] = camera_posi;
            CameraParam[1] = target;
            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], new Vector3(0, 1, 0));
        }

        public void SetCameraParam(CAMERADATA camera, float x, float y, float z)
        {
            if (camera == CAMERADATA.POSITION)
            {
                CameraParam[0].X = x;
                CameraParam[0].Y = y;
                CameraParam[0].Z = z;
            }
            else if (camera == CAMERADATA.TARGET)
            {
                CameraParam[1].X = x;
                CameraParam[1].Y = y;
                CameraParam[1].Z = z;
            }
            else
            {
                MsgBox.Show("無効な値が入力されました:SetCameraParam");
            }
            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], new Vector3(0, 1, 0));
        }

        /// <summary>
        /// Turns the target around the camera position about the world Y axis by y radians, keeping
        /// their distance. Example: position (0,0,0), target (0,0,-5), y = π/2: the unit direction
        /// (0,0,-1) rotates to (-1,0,0), is scaled by 5, and the target becomes (-5,0,0).
        /// </summary>
        public void SetCameraAngleParam(float y)
        {
            // Offset from the camera position to the target.
            Vector3 vec = CameraParam[1] - CameraParam[0];
            float length = vec.Length();
            Matrix m = Matrix.CreateRotationY(y);
            Vector3 tempvec = Vector3.TransformNormal(Vector3.Normalize(vec), m);
            // The unit direction is rotated and scaled back to the offset's length.
            tempvec.X *= length;
            tempvec.Y *= length;
            tempvec.Z *= length;
            // The rotated offset is added back to the position, so the camera stays put and only
            // the target moves.
            CameraParam[1] = tempvec + CameraParam[0];
            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], new Vector3(0, 1, 0));
        }

        /// <summary>
        /// Same as the absolute setter, but the values are added to the current coordinates.
        /// </summary>
        public void SetCameraParamPlus(CAMERADATA camera, float dx, float dy, float dz)
        {
            if (camera == CAMERADATA.POSITION)
            {
                CameraParam[0].X += dx;
                CameraParam[0].Y += dy;
                CameraParam[0].Z += dz;
            }
            else if (camera == CAMERADATA.TARGET)
            {
                CameraParam[1].X += dx;
                CameraParam[1].Y += dy;
                CameraParam[1].Z += dz;
            }
            else
            {
                MsgBox.Show("無効な値が入力されました:SetCameraParam");
            }
            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], new Vector3(0, 1, 0));
        }

        public Microsoft.Xna.Framework.Graphics.Viewport GetViewPort()
        {
            return GraphicManager.GraphicsDevice.Viewport;
        }

        /// <summary>
        /// Returns the vector from the target to the camera position, not a scalar distance;
        /// callers wanting a length must take .Length() themselves.
        /// </summary>
        public Vector3 GetViewDistance()
        {
            return CameraParam[0] - CameraParam[1];
        }

        /// <summary>
        /// EffectData index 0 holds the normal-mesh shader and index 1 the skinned-mesh shader.
        /// </summary>
        public void LoadShader()
        {
            try
            {
                // The list is created before either load, so if a load throws it stays empty or
                // holds only the shaders loaded so far.
                GV.P_Shader.EffectData = new List<Effect>();
                GV.P_Shader.EffectData.Add(base.Content.Load<Effect>("shade/NormalMesh"));
                GV.P_Shader.EffectData.Add(base.Content.Load<Effect>("shade/SkinMesh"));
            }
            catch
            {
                MsgBox.Show("シェーダデータがありません");
            }
        }

        /// <summary>
        /// One queued draw request; the constructor used sets Type, and Draw dispatches on it.
        /// </summary>
        public class DrawCall : IDisposable
        {
            public enum DRAWCALL_TYPE
            {
                TEXTURE,
                OBJECT_3D,
                TEXTURE_RENDER
            }

            public DRAWCALL_TYPE Type;
            private Tex2D Base_Tex2D;
            private DdRenderTex Base_Tex2D_Render;
            /// <summary>
            /// Set by the two texture constructors; null for 3D calls, which is why End checks it.
            /// </summary>
            public Tex2D.DrawParam Params;
            /// <summary>
            /// Set only by the 3D constructor; null for texture calls.
            /// </summary>
            public ModelInstance.RenderParam RenderParam;

            public DrawCall(Tex2D base_tex2d)
            {
                Type = DRAWCALL_TYPE.TEXTURE;
                Base_Tex2D = base_tex2d;
                // Builds its own DrawParam from the texture's Params at the moment the call is
                // queued.
                Params = new Tex2D.DrawParam(base_tex2d.Params);
            }

            public DrawCall(ModelInstance.RenderParam render_param)
            {
                Type = DRAWCALL_TYPE.OBJECT_3D;
                RenderParam = render_param;
            }

            public DrawCall(DdRenderTex rt)
            {
                Type = DRAWCALL_TYPE.TEXTURE_RENDER;
                Base_Tex2D_Render = rt;
                Params = new Tex2D.DrawParam(rt.Params);
            }

            /// <summary>
            /// Texture and render-texture calls hand this DrawCall to their source's Render, so it
            /// reads the DrawParam stored here.
            /// </summary>
            public void Draw()
            {
                switch (Type)
                {
                    case DRAWCALL_TYPE.TEXTURE:
                        Base_Tex2D.Render(this);
                        break;
                    case DRAWCALL_TYPE.OBJECT_3D:
                        RenderParam.Render();
                        break;
                    case DRAWCALL_TYPE.TEXTURE_RENDER:
                        Base_Tex2D_Render.Render(this);
                        break;
                    default:
                        MsgBox.Show("未実装の処理です");
                        break;
                }
            }

            public void Dispose()
            {
            }

            /// <summary>
            /// Ends whichever parameter object this call type set; the other is null and skipped.
            /// </summary>
            public void End()
            {
                if (Params != null)
                {
                    Params.End();
                }
                if (RenderParam != null)
                {
                    RenderParam.End();
                }
                Dispose();
            }
        }
    }
}
