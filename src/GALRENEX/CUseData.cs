/*
 * Declares more int-backed enums, each numbered from 0 in declaration order; blank lines inside an
 * enum do not change the numbering.
 */
namespace GALRENEX
{
    /// <summary>
    /// 
    /// ユニットのステータス
    /// 
    /// </summary>
    public enum UNIT_STATUS : int
    {
        /// <summary>
        /// NORMAL is placed last with value 7, so a zero-initialized UNIT_STATUS is SYAGEKI rather
        /// than NORMAL.
        /// </summary>
        SYAGEKI,    // 射撃
        KEKKAI,     // 結界
        MAKOU,      // 魔衝
        ISSEN,      // 一閃
        TEPPEKI,    // 鉄壁
        KONRAN,     // 混乱
        GOUKA,      // 豪火
        NORMAL,     // 正常
    }

    /// <summary>
    /// 
    /// 勢力データ
    /// 
    /// </summary>
    public enum DSEIRYOKU : int
    {
        NAME,
        TYPE,
        SETUMEI,
        SHIKIN,
        BUSSHI,
        GUNJI_GIJYUTU,
        MAJYUTU_GIJYUTU,
        NAISEI_GUNJI_POWER,
        GAIKOU_TYOURYAKU_POWER,
        /// <summary>
        /// Nine members precede POINT_0, so POINT_n has the value 9 + n; for example POINT_36 is
        /// 45, the highest value in this enum.
        /// </summary>
        POINT_0,
        POINT_1,
        POINT_2,
        POINT_3,
        POINT_4,
        POINT_5,
        POINT_6,
        POINT_7,
        POINT_8,
        POINT_9,
        POINT_10,
        POINT_11,
        POINT_12,
        POINT_13,
        POINT_14,
        POINT_15,
        POINT_16,
        POINT_17,
        POINT_18,
        POINT_19,
        POINT_20,
        POINT_21,
        POINT_22,
        POINT_23,
        POINT_24,
        POINT_25,
        POINT_26,
        POINT_27,
        POINT_28,
        POINT_29,
        POINT_30,
        POINT_31,
        POINT_32,
        POINT_33,
        POINT_34,
        POINT_35,
        POINT_36,
    }

    /// <summary>
    /// 
    /// ユニットデータ
    /// 
    /// </summary>
    public enum DUNIT : int
    {
        NAME,
        NO,
        CATEGOLY,
        TYPE,
        ATTACK,
        DIFFENCE,
        TEIKOU,

        /// <summary>
        /// The blank line above has no effect: SOUND_TYPE follows TEIKOU and is 7.
        /// </summary>
        SOUND_TYPE,
    }


    /// <summary>
    /// 
    /// アクションデータ
    /// 
    /// </summary>
    public enum DACTION:int
    {
        NAME,
        TYPE,
        TARGET,
        TOKUSYU,

        /// <summary>
        /// COMMENT is 4, directly after TOKUSYU.
        /// </summary>
        COMMENT
    }

    /// <summary>
    /// 
    /// 戦術データ
    /// 
    /// </summary>
    public enum DSENJYUTU:int
    {
        NAME,
        COMMENT,
        COST_TOKUSYU,
        COST_TYOURYAKU,
        RATE,
        CAN_SOSHI,
        /// <summary>
        /// IPPOU is the last member, with value 6.
        /// </summary>
        IPPOU,
    }
}
