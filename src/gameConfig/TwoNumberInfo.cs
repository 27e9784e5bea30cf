/*
 * Defines enums for network tips, props, award sources and fish kinds. FishType numbers fall in
 * bands that match its group comments: 0–3, 4–16, 17–23 and 24–26.
 */
namespace gameConfig{
    public enum NetTipType {
        Connect,
        Heart,
        Reconnect,
        Down,
        Maintenance,
        Full
    }

    /// <summary>
    /// Apart from invalidProp, every value is a distinct power of two from 1 to 256, so props can
    /// be combined and tested by bit. invalidProp is -1, which sets every bit.
    /// </summary>
    public enum PropType {
               ExtraExp= 1,//经验符
               AutoFire= 2,//自动符
               Lock= 4,//锁定符
               FastFire= 8,//九头蛇
               invalidProp = -1,//无道具
               FenemyFreeze = 16,
               FenemySpeedUp = 32,
               FenemyTreble = 64,
               ResetPeriscope = 128,
               SelfSpeedUp = 256,
             
    }
    public enum AwardType {
        Login , //每日登录
        OnLine , //在线时长
        Achieve , //成就达成
        Island , //海岛征收
    }

    public enum FishType {

        //小型
        little_00_xiaohuangyu = 0, 
        little_01_shadingyu = 1, 
        little_02_lanlinyu = 2, 
        little_03_xiaochouyu = 3,
        //中型
        middle_04_fengweiyu = 4,
        middle_05_nianyu = 5,
        middle_06_hudieyu = 6,
        middle_07_wawayu = 7,
        middle_08_denglongyu = 8,
        middle_09_hetun = 9,
        middle_10_shuimu = 10,
        middle_11_haigui = 11,
        middle_12_jinqiangyu = 12,
        middle_13_haitun = 13,
        middle_14_moguiyu = 14,
        middle_15_chuitousha = 15,
        middle_16_jingyu = 16,
        //大型
        type_yuyingzi = 17,//大鱼起始
        large_17_denglongyu = 17,
        large_18_goldhaigui = 18,
        large_19_goldmoguiyu = 19,
        large_20_goldchuitousha = 20,
        large_21_yinlong = 21,
        large_22_goldjingyu = 22,
        large_23_jinlong = 23,
        //特殊
        special_24_dianman = 24,
        special_25_juduyu = 25,
        special_26_zhadanyu = 26
    }
}
