/*
 * Declares enums, plain data structs and a parameterless void delegate; the XNA framework import
 * supplies the Vector2 and Vector3 types used by the two vertex structs. Enum members number from
 * 0 in declaration order, and the structs hold only public fields, so a default instance has every
 * field zero.
 */
using Microsoft.Xna.Framework;

namespace JaldaFen
{
    /// <summary>
    /// 
    /// シェーダのタイプ
    /// 
    /// </summary>
    public enum SHADER_TYPE
    {
        NORMAL,
        SKIN,
    }

    /// <summary>
    /// 
    ///     カーソルの判定
    /// 
    /// </summary>
    public enum CURSOL_HANTEI
    {
        /// <summary>
        /// NO is 0, so a default CURSOL_HANTEI means no cursor; for each button the held state
        /// comes just before its release state.
        /// </summary>
        NO,        //カーソルなし
        ABOVE,     //カーソルが上にいる
        RIGHT_KEEP,     //右押し続けてる
        RIGHT_UP,       //右を話した瞬間
        LEFT_KEEP,     //左押し続けてる
        LEFT_UP,       //左を離した瞬間
    }

    /// <summary>
    /// 
    /// マウスのボタン
    /// 
    /// </summary>
    public enum BUTTONDATA
    {
        MOUSELEFT,
        MOUSERIGHT,
    }

    /// <summary>
    /// 
    /// ボタンの状態
    /// 
    /// </summary>
    public enum BUTTONSTATUS
    {
        OFF,
        ON,
        PUSH,
        LEFT,
    }

    /// <summary>
    /// 
    /// カメラのデータ
    /// 
    /// </summary>
    public enum CAMERADATA
    {
        TARGET,
        POSITION,
    }

    /// <summary>
    /// 
    /// フレームのタイプ
    /// 
    /// </summary>
    public enum FrameType
    {
        NORMAL,
        ANIMATION,
        SKINNNEDMESH,
        SIB_NORMAL,
    }

    /// <summary>
    /// 
    /// 整数の3次元ベクトル
    /// 
    /// </summary>
    public struct IntVector3
    {
        /// <summary>
        /// A default IntVector3 is (0, 0, 0).
        /// </summary>
        public int X;
        public int Y;
        public int Z;
    }

    /// <summary>
    /// 
    /// キーボードのキー
    /// 
    /// </summary>
    public enum KEYBOARDDATA
    {
        UP,
        DOWN,
        RIGHT,
        LEFT,
        BACK_SPACE,
        SPACE,
        Z,
        X,
        C,
        A,
        B,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        S,
        Q,
        W,
        V,
        /// <summary>
        /// F1 is 22, the last value; the letter members are not in alphabetical order, so S is 18
        /// and Q is 19.
        /// </summary>
        F1,
    }

    /// <summary>
    /// 
    /// モーションのタイプ
    /// 
    /// </summary>
    public enum MotionType
    {
        Stand,
        Walk,
        Run,
    }

    /// <summary>
    /// 
    /// 通常メッシュの頂点
    /// 
    /// </summary>
    public struct NormalMesh
    {
        /// <summary>
        /// C# structs use sequential layout by default, giving position, normal and two texture
        /// coordinates in 12 + 12 + 8 + 8 = 40 bytes.
        /// </summary>
        public Vector3 p;
        public Vector3 n;
        public Vector2 tex1;
        public Vector2 tex2;
    }

    /// <summary>
    /// 
    /// 影用メッシュの頂点
    /// 
    /// </summary>
    public struct NormalMeshShadow
    {
        /// <summary>
        /// Sequential layout gives 12 + 12 + 4 = 28 bytes, with col as a 32-bit int after position
        /// and normal.
        /// </summary>
        public Vector3 p;
        public Vector3 n;
        public int col;
    }

    /// <summary>
    /// 
    /// タスクの優先度
    /// 
    /// </summary>
    public enum TaskPrio
    {
        SYSTEM_TOP,
        SYSTEM_INIT,
        SYSTEM_GAMEFIRST,
        SYSTEM_GAMEMAIN,
        SYSTEM_DEBUGMESSAGE,
        SYSTEM_GAMETAIL,
        SYSTEM_TAIL,
    }

    /// <summary>
    /// 
    /// タスクの状態
    /// 
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// SYSTEM is 0 here and in TaskType, so a zero-initialized state or type reads as SYSTEM.
        /// </summary>
        SYSTEM,
        ON,
        OFF,
        WAIT,
        KILL,
    }

    /// <summary>
    /// 
    /// タスクのタイプ
    /// 
    /// </summary>
    public enum TaskType
    {
        SYSTEM,
        GAMEPARTS,
    }

    /// <summary>
    /// 
    /// タスクのメイン処理
    /// 
    /// </summary>
    public delegate void taskMainFunc();
}
