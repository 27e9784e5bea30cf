/*
 * Shared definitions for the UI and data layer: a string list, colour constants, panel depth
 * values, file extensions, and numeric ids for props, batteries, bombs and login channels. It also
 * holds plain data classes for fish, users, awards, seats, online awards and red-task progress.
 * The non-const members are public fields with no checks, so any code can change them at run time.
 * NewPlayerInfo is the only class with behaviour: it keeps session values behind properties and
 * has a Reset that restores most of them. RedTaskInfo and RedTaskInfoStat feed the stage
 * arithmetic in RedTaskHelper.
 */
using System;
using UnityEngine;

namespace Defines
{
	public class UIDefine
	{
		/// <summary>
		/// A public static array, so its contents can be replaced or edited at run time. Entries
		/// mix single characters, two-character strings, symbols and Latin letters in both cases.
		/// Some appear more than once, for example "上分", "下分", "V" and "银庄".
		/// </summary>
		public static string[] strValidate = { "QQ", "Qq", "qQ", "qq", " ", "上分", "下分", "联系", "买分", "卖分", "手", "微", "薇", "V",
												"分", "管", "赌", "共", "法", "财", "压", "厍", "冨", "収", "庒", "絡", "金", "银", "网",
												"q", "收", "钱", "出", "商", "◆", "█", "★", "●", "☆", "上", "退", "下", "售", "在", "·", "客", "快",
												"习", "李", "曾", "江", "高", "令","周", "政", "邓", "贪", "中", "常", "恭", "?", "机", "r", "理", "博",
												"产", "轮", "富", "库", "庄", "络", "购", "铺", "线", "号", "柜", "务", "子", "服", "豆", "近", "克",
												"庆", "泽", "官", "计", "永", "变", "小", "纪", "委", "治", "府", "喜", "员", "党", "功", "平", "强",
												"红", "民", "划", "康","Q",
												"财富", "金库", "银商", "银庄", "网络", "收购", "收售", "钱庄", "收分", "出分", "银庄", "商铺", "银铺",
												"上分", "下分", "退分", "在线", "银号", "商柜", "商务", "专线", "商号", "快线", "店","V",
                                                "v", "威", "维", "唯", "卫"
		                                          ,"蓶","扣"};	
	}
	/// <summary>
	/// Color32 channels are bytes from 0 to 255, in red, green, blue, alpha order. These fields are
	/// static but not readonly, so reassigning one changes it for every later reader.
	/// </summary>
	public class UIColor
	{
		public static Color32 colYellowBtOL = new Color32(255, 122, 25, 255);		// 黄色奖励按钮描边
		public static Color32 colGreenBtOL = new Color32(16, 80, 0, 255);		// 绿色可用按钮描边
		public static Color32 colLabelSetBlue = new Color32(36, 139, 219, 255);	// LabelSet 59 色01
		public static Color32 colOrangeBtOL = new Color32(86, 38, 0, 255);		// 橙色按钮描边
		public static Color32 colNormal = new Color32(120, 84, 58, 255);		// 描边颜色
		/// <summary>
		/// Alpha 0 makes this colour fully transparent whatever its RGB values are.
		/// </summary>
		public static Color32 colTips = new Color32(0, 0, 0, 0);				// 无效颜色，灰白按钮描边，透明的
		public static Color32 colLightBack = new Color32(6, 75, 109, 255);		// 浅底色
		public static Color32 colDeepBack = new Color32(255, 255, 255, 255);	// 深色底色
		public static Color32 colGray200 = new Color32(200, 200, 200, 255);
		public static Color32 colGray100 = new Color32(100, 100, 100, 255);
		public static Color32 colLabelSetButtom6 = new Color32(196, 196, 196, 255);		// LabelSet 59 button6
		public static Color32 colLabelSetTop7 = new Color32(204, 255, 0, 255);			// LabelSet 59 top7
		public static Color32 colLabelSetButtom7 = new Color32(0, 255, 0, 255);			// LabelSet 59 buttom7
		public static Color32 colLabelSetTop8 = new Color32(246, 255, 0, 255);			// LabelSet 59 top8
		public static Color32 colLabelSetButtom8 = new Color32(227, 157, 5, 225);		// LabelSet 59 buttom8
		public static Color32 colLabelSetTop9 = new Color32(255, 139, 237, 255);		// LabelSet 59 top9
		public static Color32 colLabelSetButtom9 = new Color32(255, 0, 216, 255);		// LabelSet 59 buttom9

		public static Color32 colExRecord = new Color32(0, 76, 152, 255);	// 钻石兑换记录

		public static Color32 colGoodNameOutline = new Color32(86, 37, 0, 255);	// 奖品名称描边
		public static Color32 colGoodName = new Color32(255, 210, 0, 255);		// 奖品名称渐变

		// 商城
		public static Color32 colShopItemNameOutline = new Color32(86, 37, 0, 255);		// 道具名称描边
		public static Color32 colShopItemName = new Color32(255, 255, 255, 255);		// 道具名称渐变

		// 商城：礼包名称渐变
		public static Color32 colShopGiftNameOutline = new Color32(86, 37, 0, 255);		// 道具礼包名称描边
		public static Color32 colShopGiftName = new Color32(255, 216, 0, 255);			// 道具礼包名称渐变
		
		public static Color32 colGray = new Color32(127, 127, 127, 255);				// 灰色	
	}

	/// <summary>
	/// Only the relative order of these values matters. Several panels share a value (10, 11, 22
	/// and 290 each appear more than once), so this class gives no ordering between those panels.
	/// </summary>
	public class Def_Panel_Depth
	{
		// 登录UI
		public static int Panel_LoginUI = 1;

        //个人信息 
		public static int PersonalInfo = 4;

        // 用户名、头像 修改界面
		public static int UserInfoModify = 6;

		// 兑换商城
		public static int ExchangeCenter = 7;

		public static int NewLoginAward = 10;

        // 邮箱
        public static int Mail = 10;

		// 超强武器
		public static int SuperWeapon = 11;

        // 捕捞家绑定
        public static int BindJJH = 11;

        // 商城
        public static int Shop = 11;

        // 兑换码
        public static int RedeemCode = 11;
        // 苹果充值
        public static int IosPay = 13;

		// 赠送魅力
		public static int GiveCharm = 11;

		// 银行
		public static int Bank = 11;

		// 红包
		public static int HongBao = 11;

        //返利
        public static int FanLi = 11;

		// 微信分享
		public static int WXShare = 11;

		// 聊天小窗口
		public static int ChatDialog = 8;

		// 在线奖励
		public static int OnlineAward = 11;

		public static int Score = 11;

		// 注册
		public static int RegisterUI = 12;

		// 支付
		public static int PayUI = 20;

		// 红包规则
		public static int Panel_RedRule = 21;

        // 退出游戏提示
        public static int PanelTipExit = 22;

        public static int PanelTipExitVip = 22;

		// 获得的红包效果
		public static int PanelGetRedReward = 23;

        // 提示
        public static int Panel_Tip = 290;

        // 功能链接跳转提示
        public static int Panel_LinkTip = 290;

        // 浮动提示
        public static int PanelFloatTip = 291;

		// 网络提示
		public static int Panel_NetTip = 295;

		// loading界面
		public static int Panel_Loading = 300;

		/// <summary>
		/// Sits one step above Panel_Loading (300) and below Panel_UpdateVersion (400), which is
		/// the highest value here.
		/// </summary>
		public static int Panel_NetStateTips = 301;	// 免商动态加载中
		public static int Panel_UpdateVersion = 400;
	}
	/// <summary>
	/// Extensions include the leading dot, so they are appended directly to a bare name: "fish" +
	/// FileCsv gives "fish.csv".
	/// </summary>
	public class FileConfig
	{
		public const string FilePrefab = ".prefab";
		public const string FileCsv = ".csv";
	}
	public class SpecialBatteryType
	{
		/// <summary>
		/// -1 lies outside the positive ids below, which keeps the ordinary battery distinct from
		/// the special ones.
		/// </summary>
		public const int normal = -1;
		public const int chaoneng = 21;
		public const int zuantou = 22;
	}

	/// <summary>
	/// Item ids are not contiguous: 0 to 5, then 14, then 41 to 45 for the five bombs. One id
	/// cannot be derived from another by arithmetic.
	/// </summary>
	public class PropType
	{
		public const int prop_exp = 0;		// 经验值
		public const int prop_auto = 1;		// 自动
		public const int prop_lock = 2;		// 锁定
		public const int prop_speedUp = 3;	// 加速

		public const int diamond = 4;		// 钻石
		public const int coin = 5;			// 金币

		public const int pearl = 14;		// 钻

		// 炸弹
		public const int bomb_putong = 41;	// 普通炸弹
		public const int bomb_baiyin = 42;	// 白银炸弹
		public const int bomb_huangjin = 43;// 黄金炸弹
		public const int bomb_zijin = 44;	// 紫金炸弹
		public const int bomb_qicai = 45;	// 七彩炸弹
	}

	public class BombGoldId
	{
		/// <summary>
		/// IdList and NameList are parallel arrays of five entries each; index i of one pairs with
		/// index i of the other. Adding, removing or reordering must touch both arrays together.
		/// </summary>
		public static int[] IdList = { 10, 11, 12, 13, 14 };
		public static string[] NameList = { "青铜鱼雷", "白银鱼雷", "黄金鱼雷", "紫金鱼雷", "核子鱼雷" };
	}

	public class LoginChannel
	{
		/// <summary>
		/// Values cover 10 to 19 but are declared out of order: OPPO (19) comes before WX (17) and
		/// QQ (18).
		/// </summary>
		public const int CHANNEL_QIHOO360 = 10;    // 360平台
		public const int CHANNEL_YSDK_QQ = 11;     // 应用宝qq平台
		public const int CHANNEL_YSDK_WX = 12;     // 应用宝微信平台
		public const int CHANNEL_IOS_QQ = 13;      // appstore qq平台
		public const int CHANNEL_IOS_WX = 14;      // appstore 微信平台
		public const int CHANNEL_AND_ALI = 15;     // 安卓的阿里平台
		public const int CHANNEL_AND_BAIDU = 16;   // 安卓的百度平台
		public const int CHANNEL_AND_OPPO = 19;     // 安卓的OPPO平台
		public const int CHANNEL_AND_WX = 17;      // 安卓的微信
		public const int CHANNEL_AND_QQ = 18;      // 安卓的qq
	}

	public class MinaFish
	{
		public int nFishid;
		public int nFishType;
		public int nFishSmallType;
		public int njinbiBeilv;
		public int ndaoju;				// 奖励道具ID  
		public int ndaojuNum;			// 奖励道具数量  
	};

	public class MsgEntityOnlineAward
	{
		public int coin;				// 金币数量  
		public int time;				// 下次领取时间  
	}


	public class MinaUser
	{
		public int userid;                   //角色id  
		/// <summary>
		/// The coin balance is a long while the other counters are int, so arithmetic mixing them
		/// widens to long.
		/// </summary>
		public long jinbi;                 //金币  
		public int paovalue;                 //炮值  
		public string strNickName;     // 玩家昵称
		public int jingyan;                  //经验  
		public int maxjingyan;               //最大有效经验  
		public int zuanshi;                  //钻石  
		public int userlevel;                //角色级别  
		public int viplevel;                 //vip等级
        public string phonenum;             //电话号码
		public int imageindex;				//玩家头像索引
		public int sex;						// 玩家性别 1男、2女
		
	};

	public class MinaAward
	{
		public int awardid;               //奖励ID  
		public int type;                 //奖励类型，0金币，1晶钻，2奖励道具，3话费，4红包  
		public int param1;                 //奖励参数1  
		public int param2;                 //奖励参数2  
	};

	public class MinaUserOfDesk
	{
		/// <summary>
		/// Byte fields hold 0 to 255; a larger int must be cast, and in an unchecked context it
		/// wraps.
		/// </summary>
		public byte zuoweihao;
		public byte weapontype;
		public int weaponforcetypelevel;
	};

	// 玩家信息
	public class NewPlayerInfo
	{
		/// <summary>
		/// These starting values must match the ones Reset writes back. Music volume starts at 1.0
		/// and weapon value at 100.
		/// </summary>
		private float _fMusic = 1.0f;
		private string _strGameID = String.Empty;
		private string _strTokenID = String.Empty;
		private string _strRoomID = String.Empty;
		private string _strNickName = String.Empty;
		private int _iWeaponVal = 100;
		private int _iWeaponType = 0;
		private long _lRoleID = 0;
		private int _iIconIdx = 0;
		private int _iVipLv = 0;
		private string _strHttpUrl = String.Empty;

		// 网络数据接收
		private protos.FishNet.DeskRoles _roleInfos;

		public float MusicVol
		{
			get {return _fMusic;}
			set {_fMusic = value;}
		}
		public string GameID
		{
			get {return _strGameID;}
			set {_strGameID = value;}
		}
		public string GameToken
		{
			get {return _strTokenID;}
			set {_strTokenID = value;}
		}
		public string RoomID
		{
			get {return _strRoomID;}
			set {_strRoomID = value;}
		}
		public string NickName
		{
			get {return _strNickName;}
			set {_strNickName = value;}
		}
		public int WeaponVal
		{
			get {return _iWeaponVal;}
			set {_iWeaponVal = value;}
		}
		public int WeaponType
		{
			get {return _iWeaponType;}
			set {_iWeaponType = value;}
		}
		public long RoleID
		{
			get {return _lRoleID;}
			set {_lRoleID = value;}
		}
		public int IconIdx
		{
			get {return _iIconIdx;}
			set {_iIconIdx = value;}
		}
		public int VipLv
		{
			get {return _iVipLv;}
			set {_iVipLv = value;}
		}
		public string HttpUrl
		{
			get {return _strHttpUrl;}
			set {_strHttpUrl = value;}
		}
		/// <summary>
		/// Holds whatever network message object was last assigned. Reset sets it back to null, so
		/// readers must handle null.
		/// </summary>
		public protos.FishNet.DeskRoles RoleInfos
		{
			get {return _roleInfos;}
			set {_roleInfos = value;}
		}

		/// <summary>
		/// Restores every field to its initializer value except _strHttpUrl, which keeps its value
		/// across a Reset.
		/// </summary>
		public void Reset()
		{
			this._fMusic = 1.0f;
			this._strGameID = String.Empty;
			this._strTokenID = String.Empty;
			this._strRoomID = String.Empty;
			this._strNickName = String.Empty;
			this._iWeaponVal = 100;
			this._iWeaponType = 0;
			this._lRoleID = 0;
			this._iIconIdx = 0;
			this._iVipLv = 0;
			this._roleInfos = null;
		}
	}
		
	public class FishPrefabDefine
	{
		/// <summary>
		/// Twenty-seven prefab names whose two-digit prefix equals their array index (00 to 26).
		/// The word after the prefix groups them into little, middle, large and special. readonly
		/// fixes the array reference but not its elements.
		/// </summary>
		public static readonly string[] FishPrefabList = new string[]{
			"00_little_xiaohuangyu",
			"01_little_shadingyu",
			"02_little_lanlinyu",
			"03_little_xiaochouyu",

			"04_middle_fengweiyu",
			"05_middle_nianyu",
			"06_middle_hudieyu",
			"07_middle_wawayu",
			"08_middle_denglongyu",
			"09_middle_hetun",
			"10_middle_shuimu",
			"11_middle_haigui",
			"12_middle_jinqiangyu",
			"13_middle_haitun",
			"14_middle_moguiyu",
			"15_middle_chuitousha",
			"16_middle_jingyu",

			"17_large_juxingdenglongyu",
			"18_large_goldhaigui",
			"19_large_goldmoguiyu",
			"20_large_goldchuitousha",
			"21_large_yinlong",
			"22_large_goldjingyu",
			"23_large_jinlong",
			
			"24_special_dianman",
			"25_special_juduyu",
			"26_special_zhadanyu"
		};
	}

	/// <summary>
	/// One red-task stage. RedTaskHelper reads value as the cumulative point threshold of the stage
	/// and expects the list to run from the lowest threshold to the highest.
	/// </summary>
	public class RedTaskInfo
	{
		public int id;
		public string name;
		public long value;
	}

	/// <summary>
	/// Progress inside one stage, as filled by RedTaskHelper.GetRedTaskStat. taskIdx is the stage;
	/// curPoint and totalPoint are the points gained and needed within that stage only.
	/// </summary>
	public class RedTaskInfoStat
	{
		public int taskIdx;
		public long curPoint;
		public long totalPoint;
	}

	public class PropInfo
	{
		public int id;
		public int count;
	}
}
