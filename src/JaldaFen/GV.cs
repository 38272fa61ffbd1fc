/*
 * Holds the process-wide service objects as static fields so any code can reach the running
 * DdMain, shaders, layout, timer, input and music. DdMain.Initialize calls Init once; End shuts
 * down sound and the shader service.
 */
namespace JaldaFen
{
    public static class GV
    {
        public enum CONTENT_USE_TYPE
        {
            NONE = 0,
            ALL = 1
        }

        public static DdMain G_Main = null;
        public static Dd2DLayout P_Layout = null;
        public static DdTimeController P_Timer = null;
        public static INPUTSYSTEM P_Input = null;
        public static DdShader P_Shader = null;
        public static MusicController P_Music = null;
        public static string DataPath = "";


        public static CONTENT_USE_TYPE ContentUseType = CONTENT_USE_TYPE.NONE;

        public static float AllSizeRate = 1f;

        public static bool IsTouchScreen = false;

        /// <summary>
        /// P_Shader must exist before LoadShader, which stores the loaded effects in
        /// P_Shader.EffectData.
        /// </summary>
        public static void Init(DdMain base_DdMain)
        {
            DataPath = "";
            G_Main = base_DdMain;
            P_Shader = new DdShader();
            G_Main.LoadShader();
            P_Layout = new Dd2DLayout();
            // Its Stopwatch starts as soon as the timer is built, so the first CalcTime measures
            // from this point.
            P_Timer = new DdTimeController(base_DdMain);
            P_Input = new INPUTSYSTEM();
            P_Music = new MusicController();
            SoundController.Init();
        }

        /// <summary>
        /// Shuts down only the sound controller and the shader service; the other fields keep their
        /// objects.
        /// </summary>
        public static void End()
        {
            SoundController.End();
            P_Shader.End();
        }
    }
}
