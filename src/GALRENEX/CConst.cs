/*
 * Declares int-backed enums whose members take the values 0, 1, 2 and so on in declaration order,
 * and a static class of named int constants.
 */
namespace GALRENEX
{
    /// <summary>
    /// 
    /// 拠点データ
    /// 
    /// </summary>
    public enum DKYOTEN : int
    {
        /// <summary>
        /// AREA_NO is 0 and the numbering runs on, so TYPE is 8 and TIKEI is 9.
        /// </summary>
        AREA_NO,
        X,
        Y,
        RINSETSU0,
        RINSETSU1,
        RINSETSU2,
        RINSETSU3,
        RINSETSU4,
        TYPE,
        TIKEI,
    }

    /// <summary>
    /// 
    /// アイテムデータ
    /// 
    /// </summary>
    public enum DITEM : int
    {
        NAME,
        CATEGORY,
        TARGET,
        CANUSE,
        EFFECT,
        COMMENT,
    }

    /// <summary>
    /// 
    /// カテゴリー
    /// 
    /// </summary>
    public enum CATEGOLY : int
    {
        STANDARD,
        ADVANCE,
        MAKOUSYOU,
        KUROIKIRI,
    }

    /// <summary>
    /// 
    /// ファイルのフォーマット
    /// 
    /// </summary>
    public enum FORMAT : int
    {
        KYOTEN,
        SEIRYOKU,
        MAKOUSYOU,
        UNIT,
        ACTION,
        ITEM,
        SENJYUTU,
    }

    /// <summary>
    /// クリア条件
    /// </summary>
    public enum CLEAR_CONDITION : int
    {
        TURN25,
        TURN50,
        TOP,
        HALF,
        ALL,
    }

    public enum CUR_MODE : int
    {
        /// <summary>
        /// A zero-initialized CUR_MODE field reads as TITLE, not NONE, because TITLE is 0 and NONE
        /// is 7.
        /// </summary>
        TITLE,
        SELECT_SEIRYOKU,
        LOAD,
        OPTION,
        SLG,
        END,
        ENDING,
        NONE,
    }

    /// <summary>
    /// テクスチャ番号（Program.csのリストの番号）
    /// </summary>
    public static class Teture
    {
        /// <summary>
        /// These values are not consecutive (0, 11 and 14), so none can be derived from another.
        /// </summary>
        public const int BATTLE = 0;
        public const int BATTLE_UI_1 = 11;
        public const int SEIRYOKU_TURUKAME = 14;
    }
}
