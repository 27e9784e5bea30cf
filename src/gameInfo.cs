/*
 * Holds the client's shared game state in a lazily created gameInfo singleton: scene and mode, the
 * local player and other players at the desk, the selectable bullet values and the online-award
 * timing. Server replies enter through the handle* methods, which build userInfo and userGameInfo
 * records; when CurrentState is OnGame they also push the changes into the gameScene, so GameScene
 * must be assigned before that state is set. A background thread counts down the online-award time
 * under a lock on the gameInfo object. localData keeps audio and chat settings in an XML file, and
 * setInfo forwards volume changes to soundManager as soon as they are set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Threading ;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;
using System.IO;
using System.Text;
//游戏信息

public class gameInfo {
    /// <summary>
    /// Countdown thread for the online award, and also its stop signal: caculateTime loops only
    /// while this field refers to the running thread, so setting it to null ends the loop after the
    /// current 500 ms sleep.
    /// </summary>
    private Thread mTimeThread;

    public Thread TimeThread {
        get { return mTimeThread; }
    }

	/// <summary>
	/// Created on the first getInstance call and reused after that.
	/// </summary>
	private static gameInfo instance;
	private const int mVersion = 10001;
	/// <summary>
	/// Stays an empty Rect until setVisibleScreen runs, so isFishInScreen returns false for every
	/// point before then.
	/// </summary>
	private Rect VisibleScreen;

    [HideInInspector]
	private bool mCanSpeak = true;
	public TextAsset nickTxt;

	private bool mHasEnterDesk = false;
    [HideInInspector]
    private byte mCurrentSceneIndex;
    [HideInInspector]

	private byte mCurrentBatteryType;//当前炮台的类型
	/// <summary>
	/// A value of -1 means no special battery; handleSelfEnterDesk resets it to -1 on every desk
	/// entry.
	/// </summary>
	private int mCurrentSpecialBatteryType = -1;//当前炮火力
	private gameConfig.GameState mCurrentState = gameConfig.GameState.onLoad;//游戏状态
	private int mCurrentProp;//当前选中的道具
    private gameConfig.GameModel mCurrentModel = gameConfig.GameModel.Normal;//当前游戏模式（活动场暂不用）
	private gameConfig.GameModel mSpawnFishModel = gameConfig.GameModel.Normal;//鱼的生成模式
    [HideInInspector]
    private bool mIsInPaying = false;
    /// <summary>
    /// Must be assigned before CurrentState becomes OnGame, because the enter-desk handlers and the
    /// userInfo/userGameInfo setters dereference it in that state; handleBingo dereferences it in
    /// any state.
    /// </summary>
    public gameScene GameScene
    {
        get { return mGameScene; }
        set { mGameScene = value; }
    }
	gameScene mGameScene = null;

    [HideInInspector]
	private int[] _bulletList = null;
    /// <summary>
    /// 房间对应可选炮弹数组
    /// </summary>
    public int[] bulletList 
    {
        get { return _bulletList; }
        set { _bulletList = value; }
    }
    public int RefreshIslandTime { get; set; }//生成礁石的时间
    private float mTideLeftTime;
    /// <summary>
    /// In seconds; this class sets it only in handleSelfEnterDesk, converting from the server's
    /// milliseconds.
    /// </summary>
    public float TideLeftTime { get { return mTideLeftTime; } }//当前剩余鱼潮时间

    public static gameInfo getInstance()
    {
        if (instance == null)
        {
            instance = new gameInfo();
        }
        return instance;
    }

    public int VerCode
    {
        get { return mVersion; }
    }

    public bool HasEnterDesk
    {
        get { return mHasEnterDesk; }
        set { mHasEnterDesk = value; }
    }

    public bool IsInPaying
    {
        get { return mIsInPaying; }
        set { mIsInPaying = value; }
    }

    public bool CanSpeak
    {
        get { return mCanSpeak; }
        set { mCanSpeak = value; }
    }

    public byte CurrentSceneIndex
    {
        get { return mCurrentSceneIndex; }
        set { mCurrentSceneIndex = value; }
    }

    public byte CurrentBatteryType
    {
        get { return mCurrentBatteryType; }
        set { mCurrentBatteryType = value; }
    }

    public int CurrentSpecialBatteryType
    {
        get { return mCurrentSpecialBatteryType; }
        set { mCurrentSpecialBatteryType = value; }
    }

    public gameConfig.GameState CurrentState
    {
        get { return mCurrentState; }
        set { mCurrentState = value; }
    }

    public int CurrentProp
    {
        get { return mCurrentProp; }
        set { mCurrentProp = value; }
    }

    public gameConfig.GameModel CurrentModel
    {
        get { return mCurrentModel; }
        set { mCurrentModel = value; }
    }

    public gameConfig.GameModel SpawnFishModel
    {
        get { return mSpawnFishModel; }
        set { mSpawnFishModel = value; }
    }

    /// <summary>
    /// Captures the screen's pixel size at the time of the call; later resolution changes are not
    /// seen until it is called again.
    /// </summary>
    public void setVisibleScreen() {
        VisibleScreen = new Rect(0, 0, Screen.width, Screen.height);
    }
    /// <summary>
    /// 设置当前可视屏幕范围（引擎使用）
    /// </summary>
    /// 
    public void setViewport() {

	}
    public bool isInScreen(Vector3 pos)
    {
        // Checks a world-space box on x and z only, ignoring y, with the edges included: x = 53.34
        // is inside, 53.35 is outside.
        if (pos.x > 53.34f || pos.x < -53.34f || pos.z < -30 || pos.z > 30)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断传入的坐标点是否在当前可视范围内（网络使用）
    /// </summary>
    public bool isFishInScreen(Vector2 pos) {
        // Rect.Contains counts the minimum edges as inside and the maximum edges as outside, so
        // with a 1920-wide screen x = 0 passes and x = 1920 fails.
        if (!VisibleScreen.Contains(pos)) {
            return false;
        }
        return true;
    }
	/// <summary>
	/// 保存账户ID
	/// </summary>
	public void saveXmlFile()
	{
		string strPath = Application.persistentDataPath + "/userInfo.xml";
		XmlDocument xmlDoc = new XmlDocument();
		
		// The first save writes both the account string (userId) and the numeric Id; later saves
		// rewrite only Id, so the stored account stays whatever the first save wrote.
		if(!File.Exists(strPath))
		{
			// Closing the handle right away leaves an empty file, which xmlDoc.Save then
			// overwrites with the new tree.
			FileStream file = File.Create(strPath);
			file.Close();
			XmlElement nodeRoot = xmlDoc.CreateElement("userInfo");
			xmlDoc.AppendChild(nodeRoot);
			
			//创建子节点
			//用户账号
			XmlElement nodeID = xmlDoc.CreateElement("userId");
			nodeRoot.AppendChild(nodeID);
			nodeID.InnerText = mUserAccount;
			
			nodeID = xmlDoc.CreateElement("Id");
			nodeRoot.AppendChild(nodeID);
			nodeID.InnerText = mUserId.ToString();
			
			xmlDoc.Save(strPath);
		}
		else
		{
			//文件存在 直接读取并且进行修改
			xmlDoc.Load(strPath);
			
			// XPath from the root element userInfo down to its Id child.
			XmlNode node = xmlDoc.SelectSingleNode("userInfo/Id");//根据路径查找节点
			XmlElement el = (XmlElement)node;
			el.InnerText = mUserId.ToString();
			
			xmlDoc.Save(strPath);
		}
	}

    #region 用户信息

    /// <summary>
    /// Static, so it is created once when the type is initialised and is not tied to the singleton
    /// instance.
    /// </summary>
    private static Parameters mGameParameter = new Parameters();//游戏全局参数
    public static Parameters GameParameter
    {
        get { return mGameParameter; }
    }
    public string UserAccount
    {
        get { return mUserAccount; }
        set { mUserAccount = value; }
    }


    public int UserId
    {
        get { return mUserId; }
        set { mUserId = value; }
    }
	public int NORDETIAGameId
	{
		get{ return mNORDETIAGameId; }
		set{ mNORDETIAGameId = value; }
	}


    private string mUserAccount;//账户ID
    private int mUserId;//用户ID
    private int mNORDETIAGameId;


    #endregion

	#region 里面私有类

    public string UserNickName
    {
        get { return mUserNickName; }
        set { mUserNickName = value; }
    }
	
	public int HaveNORDETIAGuideAward
	{
		get{ return mHaveNORDETIAGuideAward; }
		set{ mHaveNORDETIAGuideAward = value; }
	}
	
	public int UserIsBind
	{
		get{ return mUserIsBind; }
		set{ mUserIsBind = value; }
	}

	public bool IsCallingSDK
	{
		get{ return mIsCallingSDK; }
		set{ mIsCallingSDK = value; }
	}

    private string mUserNickName;
    private int mHaveNORDETIAGuideAward;//是否领取了引导奖励
    private int mUserIsBind;//是否绑定
    private bool mIsCallingSDK = false;
    #endregion

	#region 在线奖励
	public int onlineAwardNowAward
	{
		get { return mOnlineAwardNowAward; }
		set { mOnlineAwardNowAward = value; }
	}
	
	/// <summary>
	/// Absolute local time at which the current online award becomes available; handleOnlineAward
	/// writes it and getOnlineAwardTimeLeft reads it.
	/// </summary>
	private DateTime onlineAwardEta;
	
	public bool onlineAwardFinished
	{
		get { return mOnlineAwardFinished;}
		set { mOnlineAwardFinished = value; }
	}
	
	/// <summary>
	/// Holds 300 until the first handleOnlineAward message replaces it.
	/// </summary>
	private int mOnlineAwardNowAward = 300;
	
	private bool mOnlineAwardFinished = false;



	#endregion

    #region 红点提醒标题
    public List<Defines.RedTaskInfo> redTaskInfoList
    {
        get { return _redTaskInfoList; }
    }
    /// <summary>
    /// Set on desk entry from RedTaskHelper.GetRedTaskFinishIdx, after _redTaskInfoList has been
    /// refilled.
    /// </summary>
    public int currentRedTaskIndex
    {
        get{ return _currTaskIndex;}
        set{ _currTaskIndex = value;}
    }
    private List<Defines.RedTaskInfo> _redTaskInfoList = new List<Defines.RedTaskInfo>();
    private int _currTaskIndex = 0;
    #endregion


    public Defines.IosPayTypeE OpenIosPay
    {
        get { return mOpenIosPay; }
        set { mOpenIosPay = value; }
    }
    private Defines.IosPayTypeE mOpenIosPay = Defines.IosPayTypeE.PIOT_NONE;

	public userInfo UserSelf
	{
		get{return mUserSelf;}
	}
	private userInfo mUserSelf;
	public userGameInfo UserGameInfo
	{
		get{return mUserGameInfo;}
	}
	private userGameInfo mUserGameInfo;
	public setInfo SetInfo
	{
		set{mSetInfo = value;}
		get{return mSetInfo;}
	}
	private setInfo mSetInfo;
	public Dictionary<byte,weaponInfo> WeaponInfo
	{
		get{return mWeaponInfo;}
	}
	private Dictionary<byte,weaponInfo> mWeaponInfo = new Dictionary<byte,weaponInfo>();

    public Defines.NewPlayerInfo PlayerInfo
    {
        set { _PlayerInfo = value; }
        // Creates an empty NewPlayerInfo on demand, so the getter never returns null, even after
        // null has been assigned.
        get
        {
            if (_PlayerInfo == null)
                _PlayerInfo = new Defines.NewPlayerInfo();
            return _PlayerInfo;
        }
    }
    private Defines.NewPlayerInfo _PlayerInfo = null;

	public List<userInfo> OtherUserInfo
	{
		get{return mOtherUserInfo;}
	}
	private List<userInfo> mOtherUserInfo = new List<userInfo>();
	public List<userGameInfo> OtherUserGameInfo
	{
		get{return mOtherUserGameInfo;}
	}
	private List<userGameInfo> mOtherUserGameInfo = new List<userGameInfo>();

	/// <summary>
	/// Exchanges the two referenced variables through a temporary.
	/// </summary>
	public static void swap<T> (ref T lhs, ref T rhs)
	{
		T temp;
		temp = lhs;
		lhs = rhs;
		rhs = temp;
	}


    public onlineAward OnlineAward
    {
		get{return mOnlineAward;}
    }
    private onlineAward mOnlineAward;
	
	/// <summary>
	/// The field is assigned before Start on purpose: the loop condition compares it with the
	/// current thread, and it would fail on the first pass if the field were still null.
	/// </summary>
	private void CreateTimeThread()
	{
        mTimeThread = new Thread(caculateTime);
		
        mTimeThread.Start(); 
	}
	
	/// <summary>
	/// Subtracts the real time elapsed between passes, measured from DateTime.Now ticks, rather
	/// than a fixed 0.5 s, so a late wake-up is still counted; for example, a 0.52 s gap subtracts
	/// 0.52. The first pass subtracts about 0, and the value never drops below 0.
	/// </summary>
	private void caculateTime(){
		TimeSpan lastTime = new TimeSpan(System.DateTime.Now.Ticks);
		while(mTimeThread == Thread.CurrentThread)
		{
			TimeSpan now = new TimeSpan(System.DateTime.Now.Ticks);
			
			float interval = (float)now.Subtract(lastTime).TotalSeconds;
			
			// handleGetAwardOk takes the same lock when it sets a new countdown, so a reset cannot
			// be lost to this subtraction.
			lock (this) {
				this.mLeftTimeToGetOnlineAward -= interval;
				if(this.mLeftTimeToGetOnlineAward <= 0){
					this.mLeftTimeToGetOnlineAward = 0;
				}
			}
			
			lastTime = now;
			
			Thread.Sleep(500);
		}
		
	}
	
	/// <summary>
	/// Seconds remaining, from 0 upward, while levels are being timed; -1 once the last level has
	/// been collected.
	/// </summary>
	public float LeftTimeToGetOnlineAward{
		get{return mLeftTimeToGetOnlineAward;}
	}
	
	/// <summary>
	/// Index into gameConfig.GameData.onlineAwardTime of the level now counting down.
	/// </summary>
	public int CurrentTimingOnlineAwardLevel{
		get {return mCurrentTimingOnlineAwardLevel;}
	}
	
	private float mLeftTimeToGetOnlineAward;
	
	private int mCurrentTimingOnlineAwardLevel;
	
	/// <summary>
	/// Nulling mTimeThread stops the countdown loop; handleGetAwardOk starts a new thread when the
	/// next award is confirmed.
	/// </summary>
	private void clearUserInfo()
	{
		mUserSelf = null;
		mWeaponInfo.Clear();
		this.mOnlineAward = null;

		if (mTimeThread != null)
		{
			mTimeThread = null;
		}
	}
	private void clearUserGameInfo()
	{
		mCurrentProp = 0;
		mUserGameInfo = null;
		mOtherUserInfo.Clear();
		mOtherUserGameInfo.Clear();
	}


	/// <summary>
	/// A coin value of -1 marks the online award as finished with a value of 0. Otherwise the coin
	/// amount becomes the current award. The ETA is now plus award.time milliseconds (for example,
	/// 90000 gives 90 s later); a negative time leaves the ETA at now, so the time left reads 0.
	/// </summary>
	public void handleOnlineAward(Defines.MsgEntityOnlineAward award)
	{
		int previous = -1;
		this.mOnlineAwardFinished = false;
		if (award.coin == -1) {
			this.mOnlineAwardFinished = true;
			this.onlineAwardNowAward = 0;
		} else {
			previous = this.onlineAwardNowAward;
			this.onlineAwardNowAward = award.coin;
		}
		
		this.onlineAwardEta = System.DateTime.Now;
		if (award.time >= 0) {
			this.onlineAwardEta = onlineAwardEta.AddMilliseconds (award.time);
		}
		
		if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
		{

		}
	}

	/// <summary>
	/// The cast truncates toward zero, so 12.8 s left returns 12, and any ETA in the past returns
	/// 0.
	/// </summary>
	public int getOnlineAwardTimeLeft()
	{
		DateTime now = System.DateTime.Now;
		TimeSpan timeInterval = onlineAwardEta.Subtract(now);
		int diffSeconds = (int)timeInterval.TotalSeconds;
		if (diffSeconds <= 0)
		{
			diffSeconds = 0;
		}

		return diffSeconds;
	}



    /// <summary>
    /// 自己进入房间 服务器端应答
    /// </summary>
    public void handleSelfEnterDesk(protos.FishNet.DeskRoles roleInfos)
    {
        // Rebuilds all of the local player's state from the server reply, in order: desk record,
        // clearing old user info (which stops the countdown), the userInfo, red tasks, weapons,
        // the userGameInfo, the bullet list by room type and the fish-tide mode. Other players are
        // passed to the scene only when the game is already OnGame.
        protos.FishNet.DeskRole data = roleInfos.myDeskRole;

        int tableId = 1;

		Defines.MinaUserOfDesk userGameInfo = new Defines.MinaUserOfDesk();
        userGameInfo.zuoweihao = (byte)data.pos;
		userGameInfo.weapontype = (byte)data.weapon;
		// Set before clearUserInfo; the weapon lookup further down reads it.
		mCurrentBatteryType = userGameInfo.weapontype;
        userGameInfo.weaponforcetypelevel = 1;      //服务器目前恒为1

		// Must run before the weapon loop: mWeaponInfo.Add throws on duplicate keys, and keys 0 to
		// 4 would already exist on a second entry.
		clearUserInfo();



		this.mUserId = (int)data.roleId;

		// Five zeroed counts; the real prop counts come from SetPropList just below.
		int[] propAmount = new int[5];
		for(int i = 0;i < propAmount.Length;i++)
		{
            propAmount[i] = 0;
		}
		Defines.MinaUser user = new Defines.MinaUser();
        user.userid = (int)data.roleId;
        user.jinbi = data.gold;
        user.paovalue = data.rate;
        user.strNickName = data.nick;
        user.jingyan = 0;
        user.maxjingyan = 0;
        user.zuanshi = 0;
        user.userlevel = 0;
        user.viplevel = data.vip;
        user.phonenum = String.Empty;
		user.maxjingyan = 1;
		user.sex = 1;
		// The constructor assigns fields directly, so no setter fires and neither the scene nor
		// the sound manager is notified here.
		mUserSelf = new userInfo (user, propAmount);

        mUserSelf.monthCardExpiredTime = roleInfos.monthly;
        mUserSelf.redTaskPoint = roleInfos.point;
        mUserSelf.SetPropList(roleInfos.propList); 

		mUserIsBind = 0;
        bool time = RedTaskHelper.GetIsMonthVIPExpired(); // 是否过了月度vip过期时间
        
        // Refilled in the server's order, replacing the previous desk's tasks.
        _redTaskInfoList.Clear();
        for (int i = 0; i < roleInfos.redTask.Count; ++ i)
        {
            Defines.RedTaskInfo rti = new Defines.RedTaskInfo();
            rti.id = roleInfos.redTask[i].id;
            rti.name = roleInfos.redTask[i].name;
            rti.value = roleInfos.redTask[i].number;
            _redTaskInfoList.Add(rti);
        }
        currentRedTaskIndex = RedTaskHelper.GetRedTaskFinishIdx();
        int[] weaponForceType = new int[5];
        // Every slot is set to 1, so the result is weapon types 0 to 4, each with level 1.
        for (byte i = 0; i < weaponForceType.Length; ++i)
		{
            weaponForceType[i] = 1;
            if (weaponForceType[i] != -1)
            {
				mWeaponInfo.Add(i, new weaponInfo(i, (byte)weaponForceType[i]));
            }
		}
        mCurrentSpecialBatteryType = -1;

        //初始化自己在场景内的信息
        clearUserGameInfo();
        // Must be stored before MaxGunValue is set: that setter updates
        // Global.Instance.MAXPAOVALUE only when this record is gameInfo.UserGameInfo.
        mUserGameInfo = new userGameInfo(userGameInfo, tableId);
		
		int rateIndex = FishUtil.GetWeaponInfoById(this.mCurrentBatteryType).LevelOffset;
		int bulletIndex = 1;
        mUserGameInfo.MaxGunValue = data.rate;
        // Minimum and maximum are both the server's rate; the MinGunValue setter forwards it to
        // bulletManager only when OnGame.
        mUserGameInfo.MinGunValue = data.rate; // 设置不变
        mUserGameInfo.roomId = roleInfos.roomId;
        mUserGameInfo.roomType = roleInfos.roomType;


        int[] bullet;
        // Room type 2 gives 19 values from 100 to 10000, type 1 gives 20 values from 1000 to
        // 20000, type 3 gives 15 values up to 33000, and any other type gives 1000 to 5000 in five
        // steps.
        if (mUserGameInfo.roomType == 2)
        {
            bullet = new int[]{100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000};
        }
        else if (mUserGameInfo.roomType == 1)
        {
            bullet = new int[20];
            for( int i = 1; i <= 20; ++i )
            {
                // i = 1 writes bullet[0] = 1000 and i = 20 writes bullet[19] = 20000.
                bullet[i - 1] =  i * 1000;
            }
        }
        else if (mUserGameInfo.roomType == 3)
        {
            bullet = new int[] { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 15000, 20000, 25000, 30000, 33000 }; 
        }
        else
        {
            bullet = new int[] { 1000, 2000, 3000, 4000, 5000 }; ;
        }
        bulletList = bullet;

        // PlayerInfo is created empty if it was never set, so its WeaponVal is whatever a new
        // NewPlayerInfo holds.
        Global.Instance.SetUserPaoValue(getInstance().PlayerInfo.WeaponVal); 


        //小潮时间
        int leftTime = roleInfos.restTimeOfFishTide;
        // Any nonzero value, negative included, switches to Wait mode; the milliseconds are turned
        // into seconds, so 45000 becomes 45.0.
        if (leftTime != 0)
        {
            mCurrentModel = gameConfig.GameModel.Wait;
            mTideLeftTime = leftTime / 1000f;
        }
        else
        {
            mCurrentModel = gameConfig.GameModel.Normal;
        
        }

		//if current in game then call gamescene to update scene elements
		if(mCurrentState == gameConfig.GameState.OnGame)
		{
			mGameScene.initScene();
            handleOthersEnterDesk(roleInfos.deskRoles);
		}
    }

    /// <summary>
    /// 其他人进入房间
    /// </summary>
    public void handleOthersEnterDesk(List<protos.FishNet.DeskRole> others)
    {
        // Adds the players one at a time in list order.
        for (int i = 0; i < others.Count; ++i )
        {
            handleSomeoneEnterDesk(others[i]);
        }
    }

    /// <summary>
    /// 单个其他人进入房间
    /// </summary>
    public void handleSomeoneEnterDesk(protos.FishNet.DeskRole other)
    {
		Defines.MinaUserOfDesk userGameInfo = new Defines.MinaUserOfDesk();
		// Unlike the local player, whose level is fixed at 1, another player's weapon level is
		// taken from the rate.
		userGameInfo.weaponforcetypelevel = other.rate;
		userGameInfo.weapontype = (byte)other.weapon;
		userGameInfo.zuoweihao = (byte)other.pos;

        //对MinaUser结构进行了修改
        Defines.MinaUser user = new Defines.MinaUser();
        user.userid = (int)other.roleId;
        user.jinbi = other.gold;
        user.paovalue = other.rate;
        user.strNickName = other.nick;
        user.jingyan = 0;
        user.maxjingyan = 0;
        user.zuanshi = 0;
        user.userlevel = 0;
        user.viplevel = other.vip;
        user.phonenum = String.Empty;
        // The icon value travels in maxjingyan, so the resulting userInfo's NextTargetExperience
        // holds it.
        user.maxjingyan = other.icon;
        user.sex = 1;

		int tableId = 1;
		
		userInfo otherInfo = new userInfo(user);
		
		userGameInfo otherGameInfo = new userGameInfo(userGameInfo,tableId);


		// With room type 1 this gives GunValue 1000, MinGunValue 1000 and MaxGunValue 20000; if
		// bulletList is null or empty, the defaults of 5 remain. MAXPAOVALUE is untouched because
		// this record is not gameInfo.UserGameInfo.
		if(this.bulletList != null && this.bulletList.Length > 0)
		{
			otherGameInfo.GunValue = this.bulletList[0];
			otherGameInfo.MinGunValue = this.bulletList[0];
			otherGameInfo.MaxGunValue = this.bulletList[this.bulletList.Length-1];
		}

		
		// The records are not kept in OtherUserInfo or OtherUserGameInfo; they reach the scene
		// only when OnGame.
		if(CurrentState == gameConfig.GameState.OnGame)
		{
			mGameScene.handleSomeoneEnterDesk(otherInfo,otherGameInfo, (int)other.roleId);
		}
    }

	public void handleGetAward(Defines.MinaAward award)
	{
		// Type 1 keeps a pending online award built from the award id and param1, the latter
		// truncated to a byte.
		if (award.type == 1)
		{
			this.mOnlineAward = new onlineAward(award.awardid,(byte)award.param1);
		}else if (award.type == 3)
		{
		}
	}

	public void handleGetAwardOk(Defines.MinaAward award)
	{
		if (award.type == 1) {
            // param1 is the index of the level just collected. With four levels, param1 = 3
            // finishes the sequence, while param1 = 1 starts counting down onlineAwardTime[2]
            // seconds for level 2.
            if (award.param1 == gameConfig.GameData.onlineAwardTime.Length-1)//if get all award,end circuit
            {
                if (mTimeThread != null)
                {
                    mTimeThread = null;
                }

			    this.mLeftTimeToGetOnlineAward = -1.0f;
                
            }
			else
			{
			    this.mCurrentTimingOnlineAwardLevel = award.param1+1;
                lock (this) this.mLeftTimeToGetOnlineAward = gameConfig.GameData.onlineAwardTime[award.param1 + 1];
				
                // Starts a thread only when none is running; a running loop simply picks up the
                // new value.
                if( mTimeThread == null)
                {
                    CreateTimeThread();
                }
				
			}

			// The pending award is cleared on both branches.
			this.mOnlineAward = null;
		}
	}

    /// <summary>
    /// 获得奖金的处理，服务器前端应答
    /// </summary>
	public void handleBingo(Defines.MinaFish[] fishDeadArray, long coin, int index)
	{
        int diedCount = fishDeadArray.Length;
        // Shows the bingo at most once, for the first non-null dead fish with nFishType above 16.
        for (int jj = 0; jj < diedCount; jj++)
        {
            Defines.MinaFish fd = fishDeadArray[jj];
            if (fd != null && fd.nFishType > 16)
            {
                mGameScene.showBingo(coin, index);
                break;
            }
        }
	}

	/// <summary>
    /// 获得奖金的处理，服务器端应答
    /// </summary>
	public void handleBingo(protos.FishNet.DeadFishRs deadInfo)
	{
        int diedCount = deadInfo.deadFishIds.Count;

        Dictionary<int, fishObject> fmTable = MonoSingleton<fishManager>.Instance.fishTable;

        // Ids missing from fishManager.fishTable are skipped. The bingo is shown at most once, for
        // a fish whose Type lies in 16 to 23 inclusive: 16 triggers it, while 15 and 24 do not.
        for (int jj = 0; jj < diedCount; jj++)
        {
            if (!fmTable.ContainsKey(deadInfo.deadFishIds[jj]))
            {
                continue;
            }

            int fid = deadInfo.deadFishIds[jj];
            fishObject fd = fmTable[fid];

            if ( (int)(fd.Type) > 15 && (int)(fd.Type) < 24 )
            {
                mGameScene.showBingo(deadInfo.gainGold, deadInfo.posNo);
                break;
            }
        }
	}
}
/// <summary>
/// The volume setters forward to soundManager right away, so building a setInfo in readUserSetting
/// applies the stored volumes; isForbidChat and isMute are plain fields with no side effects.
/// </summary>
public class setInfo{
    private float mGameVolum;
    private float mSoundEffectVolum;

    public bool isForbidChat;
    public bool isMute;

    public float GameVolum
    {
        get { return mGameVolum; }
        set
        {
            mGameVolum = value;

            MonoSingleton<soundManager>.Instance.setBgMusicVolum(value);
        }
    }
    public float SoundEffectVolum
    {
        get { return mSoundEffectVolum; }
        set
        {
            mSoundEffectVolum = value;

            MonoSingleton<soundManager>.Instance.setSoundEffectVolum(value);
        }
    }
}

public class localData
{
    public static localData getInstance()
    {
        if (instance == null)
        {
            instance = new localData();
        }

        return instance;
    }
    private static localData instance = null;
    private XmlDocument xmlDoc = new XmlDocument();
    /// <summary>
    /// The path is fixed when the singleton is first created.
    /// </summary>
    private string fileName = Application.persistentDataPath + "/localData.xml";

    #region 游戏设置
    /// <summary>
    /// 加载游戏本地设置，只在游戏开始的时候加载一次，之前一直是每次进入场景都会加载，现在换成在游戏一开始加载一次就可以了
    /// </summary>
    public void loadUserSetting()
    {                
        // A missing file is created with defaults, and a file that fails to load is deleted and
        // recreated. Either way readUserSetting then fills SetInfo, which also sets the sound
        // volumes.
        if (!File.Exists(fileName))
        {
            createXmlFile(fileName); // 本地数据不存在创建数据
        }
        else
        {
            try
            {
                this.xmlDoc.Load(fileName);// 加载本地文件
            }
            catch (Exception)
            {
                File.Delete(fileName);
                createXmlFile(fileName);
            }
        }

        gameInfo.getInstance().SetInfo = readUserSetting(); // 缓存一份静音数据
    }

    private void createXmlFile(string name)
    {
        // Builds Data/userSetting with both volumes at 0.5, chat forbidden and mute off; any
        // exception is swallowed.
        try
        {
            //文件创建
            FileStream file = File.Create(name);
            file.Close();

            // 根节点
            XmlElement nodeRoot = xmlDoc.CreateElement("Data");
            xmlDoc.AppendChild(nodeRoot);

            //用户设置
            XmlElement nodeSetting = xmlDoc.CreateElement("userSetting");
            nodeRoot.AppendChild(nodeSetting);

            #region 音乐音效
            XmlElement nodeItem = xmlDoc.CreateElement("gameVolum");
            nodeSetting.AppendChild(nodeItem);
            nodeItem.InnerText = "0.5";

            nodeItem = xmlDoc.CreateElement("buttonVolum");
            nodeSetting.AppendChild(nodeItem);
            nodeItem.InnerText = "0.5";
            #endregion

            #region 聊天设置
            nodeItem = xmlDoc.CreateElement("isForbidChat");
            nodeSetting.AppendChild(nodeItem);
            nodeItem.InnerText = "true";

            nodeItem = xmlDoc.CreateElement("isMute");
            nodeSetting.AppendChild(nodeItem);
            nodeItem.InnerText = "false";
            #endregion

            xmlDoc.Save(name);
        }
        catch
        { }
    }

    private string readData(string strNodeName, string strNodeName2, string defaultValue = "")
    {
        string strValue = string.Empty;

        if (xmlDoc != null)
        {
            // Joins the two names into one XPath, so ("/Data/userSetting", "isMute") becomes
            // "/Data/userSetting/isMute".
            StringBuilder strBuild = new StringBuilder(strNodeName);
            strBuild.Append("/");
            strBuild.Append(strNodeName2);
            XmlNode node = xmlDoc.SelectSingleNode(strBuild.ToString());
            // A missing setting is appended under its parent with the default text, the file is
            // saved, and the default is returned, so later reads find it.
            if (node == null)
            {
                XmlElement nodeRoot = (XmlElement)xmlDoc.SelectSingleNode(strNodeName);
                XmlElement newElement = xmlDoc.CreateElement(strNodeName2);
                nodeRoot.AppendChild(newElement);
                newElement.InnerText = defaultValue;
                xmlDoc.Save(fileName);
                strValue = defaultValue;
            }
            else
            {
                XmlElement newElement = (XmlElement)node;
                strValue = newElement.InnerText;
            }
        }

        return strValue;
    }
	
    private void writeData(string strNodeName, string strValue)
    {
        if (xmlDoc != null)
        {
            // Expects the node to exist already, as loadUserSetting ensures; every call saves the
            // whole document.
            XmlNode node = xmlDoc.SelectSingleNode(strNodeName);
            
            XmlElement newElement = (XmlElement)node;
            newElement.InnerText = strValue;
            xmlDoc.Save(fileName);
        }
    }

    /// <summary>
    /// 存储游戏本地设置，需在进入大厅时主动调用一次该方法
    /// </summary>
    public void saveUserSetting()
    {
        setInfo info = gameInfo.getInstance().SetInfo;
        // Four writes, so the file is saved four times. bool.ToString gives "True" or "False",
        // which bool.Parse in readUserSetting accepts.
        this.writeData("/Data/userSetting/gameVolum", info.GameVolum.ToString());
        this.writeData("/Data/userSetting/buttonVolum", info.SoundEffectVolum.ToString());
        this.writeData("/Data/userSetting/isForbidChat", info.isForbidChat.ToString());
        this.writeData("/Data/userSetting/isMute", info.isMute.ToString());
    }

    private setInfo readUserSetting()
    {
        // float.Parse and bool.Parse throw on text they cannot read, and nothing here catches
        // that.
        setInfo result = new setInfo();
        result.GameVolum = float.Parse(this.readData("/Data/userSetting/", "gameVolum", "0.5"));
        result.SoundEffectVolum = float.Parse(this.readData("/Data/userSetting", "buttonVolum", "0.5"));
        result.isForbidChat = bool.Parse(this.readData("/Data/userSetting", "isForbidChat", "true"));
        result.isMute = bool.Parse(this.readData("/Data/userSetting", "isMute", "false"));

        return result;
    }
    #endregion
}

/**

 * 用户游戏内信息【如用户炮火力，在桌子上的位置等】
 * */
public class userGameInfo{
	private int mRoomId;
	public int roomId
	{
		get{return mRoomId;}
		set{mRoomId = value;}
	}

	private int mRoomType;
    public int roomType
    {
        get { return mRoomType; }
        set { mRoomType = value; }
    }
	private byte mDeskIndex;//炮台id
	public byte DeskIndex{
		get{return mDeskIndex;}
	}
	
	private int mTableId;//桌子id
	public int TableId{
		get{return mTableId;}
	}
	
	private byte mWeaponType;//炮台类型
	public byte WeaponType{
		get{return mWeaponType;}
	}
	
	private int mWeaponLevel;//炮台等级
	public int WeaponLevel{
		get{return mWeaponLevel;}
	}
	
	/// <summary>
	/// Captured when the object is built; because gameInfo is a singleton, this is the same object
	/// as getInstance.
	/// </summary>
	private gameInfo mGameInfo = gameInfo.getInstance();

	/// <summary>
	/// The three gun values default to 5 until the enter-desk handlers set them.
	/// </summary>
	private int mGunValue = 5;
    public int GunValue
    {
        get { return mGunValue; }
		// When OnGame, the scene is told the new value for this record's own seat (DeskIndex).
		set{
			mGunValue = value;
			if (mGameInfo.CurrentState == gameConfig.GameState.OnGame) {

				mGameInfo.GameScene.updateUserInfo(DeskIndex,gameConfig.userInfoChangeType.GunValueChanged,value);
			}
		}
    }

	private int mMaxGunValue = 5;
	public int MaxGunValue
	{
		get 
		{ 
			return mMaxGunValue; 
		}
        // Only the local player's record, the one gameInfo.UserGameInfo references, updates
        // Global.Instance.MAXPAOVALUE.
        set 
        {  
            mMaxGunValue = value;
            // 用来限制炮的倍数上限
            if (mGameInfo.UserGameInfo == this)
                Global.Instance.MAXPAOVALUE = value;
        }
    }

    private int mMinGunValue = 5;
	
	public int MinGunValue
    {
		get{
			return mMinGunValue;
		}
		set{
			mMinGunValue = value;
			// Forwarded to bulletManager only when OnGame; otherwise only the field changes.
			if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)//if in game then call bulletManager to update
			{
				MonoSingleton<bulletManager>.Instance.CurrentMinGunValue = value;
			}
		}
	}

    //用于构建结构体
    public userGameInfo(Defines.MinaUserOfDesk userGameInfo, int tableId)
	{
		// Fields are copied directly, so no setter notification fires during construction.
		mTableId = tableId;
		mDeskIndex = userGameInfo.zuoweihao;
		mWeaponType = userGameInfo.weapontype;
		mWeaponLevel = userGameInfo.weaponforcetypelevel;
	}

	//用于构建结构体
    public userGameInfo()
	{
		
	}
	
	
}
/**
 * 用户的信息【昵称、经验、金币等等】
 * */
public class userInfo{
    /// <summary>
    /// Keyed by prop id; filled by SetPropList and updated by SetPropItemCount.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, Defines.PropInfo> propInfoList = new System.Collections.Generic.Dictionary<int, Defines.PropInfo>();
    //构造结构
	public userInfo(Defines.MinaUser user, int[] propAmount)
	{
		// Fields are assigned directly, bypassing the setters, so no sound plays and the scene is
		// not touched. Red-task points and the month-card time start at 0 and are set by the
		// caller afterwards.
		mNickName = user.strNickName;
		mCoinCount = user.jinbi;
		mDiamondCount = user.zuanshi;
        mCurrentExperience = user.jingyan;
        mNextTargetExperience = user.maxjingyan;
		mLevel = (byte)user.userlevel;
		mPropAmount = propAmount;
        mVipLevel = user.viplevel;
        Sex = user.sex;
        PhoneNum = user.phonenum;
        Avator = user.imageindex;
        _iUserID = user.userid;
        mRedTaskPoint = 0;
        _monthCardExpiredTime = 0;
	}

    //构造结构
    public userInfo(Defines.MinaUser user)
    {
        // Leaves PropAmount as its default four-slot zero array.
        mNickName = user.strNickName;
		mCoinCount = user.jinbi;
		mDiamondCount = user.zuanshi;
        mCurrentExperience = user.jingyan;
        mNextTargetExperience = user.maxjingyan;
		mLevel = (byte)user.userlevel;		
        mVipLevel = user.viplevel;
        Sex = user.sex;
        PhoneNum = user.phonenum;
        Avator = user.imageindex;
        _iUserID = user.userid;
	}
	
	public userInfo()
	{

	}

    public void SetPropList(System.Collections.Generic.List<protos.FishNet.FishPropInfo> propList)
    {
        // Replaces the whole table; a repeated id in propList makes Dictionary.Add throw.
        propInfoList.Clear();
        for (int i = 0; i < propList.Count; ++ i )
        {
            Defines.PropInfo info = new Defines.PropInfo();
            info.id = propList[i].id;
            info.count = propList[i].count;
            propInfoList.Add(info.id, info);
        }
    }

    /// <summary>
    /// Adds or updates: an unknown id gets a new entry, and the count is then set in either case.
    /// </summary>
    public void SetPropItemCount(int id, int count)
    {
        Defines.PropInfo info = null;
        if(!propInfoList.TryGetValue(id, out info))
        {
            info = new Defines.PropInfo();
            info.id = id;
            propInfoList.Add(info.id, info);
        }
        info.count = count;
    }

    private gameInfo mGameInfo = gameInfo.getInstance();

    private int mVipLevel = 0;

    public int UserID
    {
        get { return _iUserID; }
    }

    public int VipLevel
    {
        get { return mVipLevel; }
        set { mVipLevel = value; }
    }

    private string mNickName;
	public string NickName
	{
		get{return mNickName;}
		set{mNickName = value;}
	}
	private long mCoinCount;//金币数
	public long CoinCount
	{
		get{return mCoinCount;}
		set
        {
			// When OnGame, the value is mirrored into GameScene.CoinCount at the seat of
			// gameInfo.UserGameInfo.
			mCoinCount = value;

            if (mGameInfo.CurrentState == gameConfig.GameState.OnGame) 
            {
                mGameInfo.GameScene.CoinCount[mGameInfo.UserGameInfo.DeskIndex] = value;
			}
		}
	}
	private int mDiamondCount;//钻石数
	public int DiamondCount
	{
		get{return mDiamondCount;}
		set{
			mDiamondCount = value;
			// When OnGame, the scene is updated and then SynWeaponLvUp(false) runs.
			if (mGameInfo.CurrentState == gameConfig.GameState.OnGame) {


				mGameInfo.GameScene.updateUserInfo(mGameInfo.UserGameInfo.DeskIndex,gameConfig.userInfoChangeType.DiamondChanged,value);
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                {
                    gameInfo.getInstance().GameScene.SynWeaponLvUp(false);
                }

			}
		}
	}
	private byte mLevel;//个人等级
	public byte Level
	{
		get{return mLevel;}
		set{
			mLevel = value;
            // The level-up sound plays on every assignment, whatever the state; the scene update
            // happens only when OnGame.
            MonoSingleton<soundManager>.Instance.playkillFishSound(soundEffectType.UserLevelUp);
			
			if (mGameInfo.CurrentState == gameConfig.GameState.OnGame) {
				

				mGameInfo.GameScene.updateUserInfo(mGameInfo.UserGameInfo.DeskIndex,gameConfig.userInfoChangeType.LevelChanged,value);
				
			}
		}
	}
	private int mCurrentExperience;//当前经验
	public int CurrentExperience
	{
		get{return mCurrentExperience;}
		set{mCurrentExperience = value;}
	}
	private int mNextTargetExperience;//升到下一级还要多少经验
	public int NextTargetExperience
	{
		get{return mNextTargetExperience;}
		set{
			mNextTargetExperience = value;

			// The scene is told about the change only when OnGame.
			if (mGameInfo.CurrentState == gameConfig.GameState.OnGame) {

				mGameInfo.GameScene.updateUserInfo(mGameInfo.UserGameInfo.DeskIndex,gameConfig.userInfoChangeType.ExperinenceChanged,value);
			}
		}
	}
	/// <summary>
	/// The first constructor replaces this array with the one it is given.
	/// </summary>
	private int[] mPropAmount = new int[4];//拥有道具数量
	public int[] PropAmount
	{
		get{return mPropAmount;}
	}

    public int Sex { get; set; }

    public int Avator { get; set; }

    public string PhoneNum { get; set; }

    #region 账户信息

    public string ACCOUNTNAME
    {
        get { return m_strAccount; }
        set { m_strAccount = value; }
    }
    private string m_strAccount = string.Empty;

    public int ACCOUNTID
    {
        get { return m_iAccountID; }
        set { m_iAccountID = value; }
    }
    private int m_iAccountID = 0;

    public long PearlNum
    {
        get { return m_iPearNum; }
        set { m_iPearNum = value; }
    }
    private long m_iPearNum = 0;
    
    public long redTaskPoint
    {
        get { return mRedTaskPoint; }
        set { mRedTaskPoint = value; }
    }
    private long mRedTaskPoint = 0;

    public long monthCardExpiredTime
    {
        get { return _monthCardExpiredTime; }
        set { _monthCardExpiredTime = value; }
    }
    private long _monthCardExpiredTime = 0; // 月卡过期时间
    private int _iUserID = 0;
    #endregion
    
}

/**
 * 武器种类（暂无）
 * */
public class weaponInfo{
	private byte mType;
	public byte Type{
		get{return mType;}
	}
	private byte mLevel;
	public byte Level{
		get{return mLevel;}
		set{mLevel=value;}
	}
	
	/// <summary>
	/// The type is fixed at construction; only the level can change later.
	/// </summary>
	public weaponInfo(byte type,byte level)
	{
		mLevel = level;
		mType = type;
	}
	
	
}
