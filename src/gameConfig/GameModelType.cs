/*
 * Groups game-wide enums and constants for play modes, app states, dialog states, user-info change
 * notices, and fixed screen bounds and design size.
 */
namespace gameConfig{
    public enum FishTideModel {
        Cruise = 0,
        Cross = 1,
        Similar = 2,
        Chain = 3,
    }

    /// <summary>
    /// Only the special modes are zero or above, because Wait and Normal sit below zero, so
    /// default(GameModel) is GoldFishGroupModel, not Normal.
    /// </summary>
    public enum GameModel {
        Wait = -2,// 等待
        Normal = -1,// 正常
        GoldFishGroupModel = 0,//金鱼群
        BountyModel = 1,//赏金模式
        ZombieFishModel = 2,//僵尸模式
        FireLineModel = 3,	//火线模式
        SeriesFishModel = 4,	//蛇形鱼模式
        Tide = 5,  //鱼潮
    }

    /// <summary>
    /// none is first and so equals 0, which means an unset GameState field reads as none.
    /// </summary>
    public enum GameState{
        none,
        onLoad,//包含 onLogin
        OnGame,//对局
        OnMiddleUI,//中间层
        OnLogin,//登录界面
        OnGuide, // 教学
        OnLoading, //加载对局
    }

    public struct ScreenEdge {
        //初始视角为30 游戏实际边缘更大一点
        public const float maxForward = 30.0f;
        public const float maxBack = -30.0f;
        /// <summary>
        /// The horizontal bounds are wider, since 53.34 / 30 ≈ 1.778, the same ratio as 1920 /
        /// 1080.
        /// </summary>
        public const float maxLeft = -53.34f;
        public const float maxRight = 53.34f;
    }

    public struct ScreenDesignSize {
        public const int width = 1920;
        public const int height = 1080;
    }

    public enum Excepion {
        fastGunLegacy,
        diffuseGunLegacy,
        empty,
        holdIslandUpper,
        forceLowToHoldIsland,
        diamondLowToRefreshIsland,
        coinLowToSearchCloud
    }

    public enum userInfoChangeType {
        CoinChanged,
        DiamondChanged,
        ExperinenceChanged,
        LevelChanged,
        DoubleExpPropChanged,
        DoubleCoinPropChanged,
        LockPropChanged,
        ViolentPropChanged,
        VipLevelChanged,
        TideStart,
        TideEnd,
        GuideStart,
        Version,
        GunValueChanged,
        PearlNumChange,
    }

    public enum DialogState {
        /// <summary>
        /// None is -1 and the others count up from 0, so default(DialogState) is OnAchievement, not
        /// None.
        /// </summary>
        None = -1,
        OnAchievement,
        OnWareHouse,
        OnShop
    }
}
