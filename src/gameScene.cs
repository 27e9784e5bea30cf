/*
 * Runs the in-game HUD for a four-seat fishing table as a singleton MonoBehaviour that reads and
 * writes the shared gameInfo state. Awake sizes the UI root, reads the local desk index and calls
 * getObjects, which finds every widget and reorders the seat panels so that areas[desk] is the
 * panel for that desk. Start then registers the scene with gameInfo and calls initScene, which
 * fills the seat panels from the queued player lists and clears those queues. Update animates the
 * displayed coin count toward the real balance and retries fish locking each frame. Prop toggles
 * are kept as bit flags in mGameInfo.CurrentProp, mirrored by hasSendPayProp, and the red-task
 * panel is shown only when roomType is 2.
 */
using UnityEngine;
using config;
using System;
using System.Collections;
using System.Text;
using Spine;
using System.Collections.Generic;
public class gameScene : MonoSingleton<gameScene>
{
	#region Fields
	/// <summary>
	/// Shared game-state singleton; desk data, coin balances, battery types and prop bits are all
	/// read and written through it.
	/// </summary>
	private gameInfo mGameInfo = gameInfo.getInstance();
	
	/// <summary>
	/// Widgets for one seat's panel. finalY is the label height at which bubbleEnd stops scrolling
	/// the chat bubble, and isBubbleOver is set back to true once waitBubbleScrollEnd hides the
	/// bubble.
	/// </summary>
	public class Area
	{
		public GameObject area;
		public UILabel nickName;
		public UILabel level;
		public UIProgressBar bar;
		public UILabel experienceInfo;
		public UILabel coinCount;
		public UILabel diamondCount;
		public UILabel gunValue;
		public GameObject bubbleBg;
		public UILabel bubbleLabel;
		public float   finalY=0;
		public bool    isBubbleOver = true;
	}
	
	/// <summary>
	/// Per-prop UI, indexed by prop type 0 to 3. getObjects fills only slots 1 to 3, so slot 0
	/// stays null, and initProp and updatePropAmount skip it.
	/// </summary>
	private class Prop
	{
		public UISprite[] attributeSps = new UISprite[4];
		public UISprite[] useProgress = new UISprite[4];
		public int[] currentDisplayPropAmount = new int[4];
		public UILabel[] attributeAmount = new UILabel[4];
		public GameObject[] attributeCost = new GameObject[4];
	}
	
	/// <summary>
	/// Indexed by desk index. When the local desk is 2 or 3, getObjects swaps pairs of entries so
	/// that this still holds.
	/// </summary>
	public gameScene.Area[] areas = new gameScene.Area[4];
	/// <summary>
	/// getObjects replaces this with areas[ownDeskIndex], so the instance created here is only a
	/// placeholder until Awake runs.
	/// </summary>
	public gameScene.Area mArea = new gameScene.Area();
	/// <summary>
	/// Per-prop on/off toggle state. clickProp, triggeAutoFire and toggelAutoFire flip it, and
	/// useProp clears it when a timed use starts.
	/// </summary>
	private bool[] hasSendPayProp = new bool[4];
	private bool[] mHasPlayer = new bool[4];
	[HideInInspector]
	public string[] mPlayerNickName = new string[4];
	private long[] mCoinCount = new long[4];
	private int[] mWeaponType = new int[4];

	public UIGrid commonUseGrid;
	
	private bool isAddCoinAnimationPlay = false;
	private bool _isUsePropTimeStop =false;
	public bool[] HasPlayer
	{ get { return mHasPlayer; } }
	public string[] PlayerNickName
	{ get { return mPlayerNickName; } }
	public long[] CoinCount
	{ get { return mCoinCount; } }
	public int[] WeaponType
	{ get { return mWeaponType; } }
	/// <summary>
	/// Stores one player's seat data under their DeskIndex. A DeskIndex outside 0 to 3 throws
	/// IndexOutOfRangeException.
	/// </summary>
	private void setGameInfo(userInfo user, userGameInfo info)
	{
		int deskIndex = info.DeskIndex;
		mHasPlayer[deskIndex] = true;
		mPlayerNickName[deskIndex] = user.NickName;
		mCoinCount[deskIndex] = user.CoinCount;
		mWeaponType[deskIndex] = info.WeaponType;
	}
	
	/// <summary>
	/// Set in Awake before getObjects runs. Its parity picks the left or right self panel, and
	/// values above 1 trigger the panel swap and the flipped particle.
	/// </summary>
	public byte ownDeskIndex = 0;
	
	/// <summary>
	/// Amount added to the displayed coin count on each frame while the coin animation plays.
	/// </summary>
	private long addCoinRange = 0;
	
	public long currentDisplayCoinCount;
	
	private GameObject[] waitJoins = new GameObject[4];

	private GameObject batteryTip;
	private GameObject m_objMaxPaoVal = null;
	private float m_fMaxPalVal = 0.0f;
	private UIButton addGunButton;
	private UIButton subGunButton;
	
	private Collider batteryCollider;
	
	private List<UnityEngine.BoxCollider> _allGameSceneButton = null;
	private List<TweenAlpha> _superWeaponTA = null;
	
	public bool IsAddCoinAnimationPlay
	{
		get { return isAddCoinAnimationPlay; }
		
		// Recomputes the step as one tenth of the gap between the real and displayed coins, with a
		// minimum of 1. For example, displayed 1000 and real 1055 gives 5 per frame, so the count
		// catches up in 11 frames. Any gap under 10 rounds to 0 and becomes 1.
		set
		{
			isAddCoinAnimationPlay = value;
			addCoinRange = (mGameInfo.UserSelf.CoinCount - currentDisplayCoinCount) / 10;
			if (addCoinRange == 0)
			{
				addCoinRange = 1;
			}
		}
	}
	
	private GameObject _sceneLight = null;
	private GameObject changeBatteryParticle;

	private GameObject levelUpTipDialog;
	private GameObject levelUpTip;
	private UILabel levelUpLevel;
	private UISprite levelUpIcon;
	private UILabel levelUpAwardDescribe;
	private GameObject noticeBg;
	private UILabel noticeLabel;
	private List<string> noticeList = new List<string>();
	private bool allNoticeHasEnd = true;
	
	//自动射击，锁定寻鱼等道具
	
	private Prop prop = new Prop();
	
	
	private bool tryFindLockFish = false;
	/// <summary>
	/// Desk-fish id passed to changeLockFish while lock retries run. toggleFindLockFish sets it,
	/// and -2 is the starting value.
	/// </summary>
	private int avoidLockFishId = -2;
	public UIBingoControl bingoControl;
	/// <summary>
	/// Lock-prop sprites: index 0 is shown while locking is off and index 1 while it is on, as
	/// clickProp uses them.
	/// </summary>
	private string[] _suodingStrs = new string[] { "icon-suoding", "icon-quxiaosuoding" };
	private int[] _bombPropArr = new[] { 41, 42, 43, 44, 45 };
	private Dictionary<int, UILabel> _lbBombNum = new Dictionary<int, UILabel>();
	private GameObject _rechargeButton;
	private GameObject m_objShopBt;
	private GameObject _bombButton;
	private GameObject _bombMenu;
	
	#endregion
	
	public void OnShowFirstLoginAwardUIClick(GameObject go)
	{
	}
	
	public void ShowFirstLoginAwardUI()
	{
	}
	
	public void ShowGuidTips()
	{
	}
	
	public void CloseGuidTips()
	{
	}
	
	GameObject _goTaskRed = null;
	GameObject _btnRedRule = null;
	GameObject _btnShowTask = null;
	UILabel _txtRedTaskDesc = null;
	UISprite[] _fillProgressList = new UISprite[3];
	Spine.Unity.SkeletonAnimation _spinAnimGet = null;

	/// <summary>
	/// Fits the 1920x1080 design to the screen width whenever the screen is proportionally taller
	/// than 16:9. For example, a 1440x1080 screen gives 1080/1440 = 0.75, which is above 0.5625, so
	/// manualHeight becomes 1920/1440*1080 = 1440. Wider screens keep a manualHeight of 1080.
	/// </summary>
	private static void AdaptiveUI()
	{
		int width = 1920;
		int height = 1080;
		
		UIRoot uiRoot = FindObjectOfType<UIRoot>();
		if (uiRoot != null)
		{
			if (Convert.ToSingle(Screen.height) / Screen.width > Convert.ToSingle(height) / width)
			{
				uiRoot.manualHeight = Mathf.RoundToInt(Convert.ToSingle(width) / Screen.width * Screen.height);
			}
			else
			{
				uiRoot.manualHeight = height;
			}
		}
	}
	
	/// <summary>
	/// ownDeskIndex must be read before getObjects, because getObjects picks panels, particle
	/// placement and swaps from it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		Screen.SetResolution(Screen.width, Screen.height, true);
		AdaptiveUI();
		ownDeskIndex = mGameInfo.UserGameInfo.DeskIndex;
		getObjects();
	}
	/// <summary>
	/// initScene runs only after this scene is registered as mGameInfo.GameScene, so player-entry
	/// handling inside it can reach this object through gameInfo.
	/// </summary>
	private void Start()
	{
		SceneMgr.Instance.SetUIRoot(transform.parent.GetComponent<UIRoot>());
		mGameInfo.CurrentState = gameConfig.GameState.OnGame;
		mGameInfo.GameScene = this;
		initScene();
		StartCoroutine(waitDisableBatteryTip());
		
		if (!mGameInfo.HasEnterDesk)
			mGameInfo.HasEnterDesk = true;
		
		gameInfo.getInstance().setViewport();
		gameInfo.getInstance().setVisibleScreen();
		sendIntoDeskOK = false;
		
		gameInfo.getInstance().CurrentState = gameConfig.GameState.OnGame;
		//show red rule tip
		if (gameInfo.getInstance().UserGameInfo.roomType == 2 && PlayerPrefs.GetInt("auto_fish_redtask_tip", 0) == 0)
		{
			Panel_RedRule.Instance.onShow();
		}
	}
	
	/// <summary>
	/// Shows the battery tip for three seconds after the scene starts.
	/// </summary>
	private IEnumerator waitDisableBatteryTip()
	{
		batteryTip.SetActive(true);
		yield return new WaitForSeconds(3);
		batteryTip.SetActive(false);
	}
	
	private void Update()
	{
		// Countdown for the max-gun-value tip; the tip is hidden on the frame the timer drops to
		// zero or below.
		if (m_fMaxPalVal > 0.0f)
		{
			m_fMaxPalVal -= Time.deltaTime;
			if (m_fMaxPalVal <= 0.0f)
			{
				m_objMaxPaoVal.SetActive(false);
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
		}
		
		// The online-award flag is recomputed every frame. It is true only while the award is
		// unfinished and its remaining time is exactly 0.
		if (!mGameInfo.onlineAwardFinished)
		{
			if (mGameInfo.getOnlineAwardTimeLeft() == 0)
			{
				m_bCanGetOnlineAward = true;
			}
			else
			{
				m_bCanGetOnlineAward = false;
			}
		}
		else
		{
			m_bCanGetOnlineAward = false;
		}
		
		// While the animation runs, the display climbs by addCoinRange and is clamped to the real
		// balance, which also ends the animation. A display above the real balance is clamped on
		// the first frame. Otherwise the label simply tracks the real balance.
		if (IsAddCoinAnimationPlay)
		{
			if (currentDisplayCoinCount < mGameInfo.UserSelf.CoinCount)
			{
				currentDisplayCoinCount += addCoinRange;
			}
			if (currentDisplayCoinCount >= mGameInfo.UserSelf.CoinCount)
			{
				currentDisplayCoinCount = mGameInfo.UserSelf.CoinCount;
				IsAddCoinAnimationPlay = false;
			}
			mArea.coinCount.text = currentDisplayCoinCount.ToString();
		}
		else
		{
			currentDisplayCoinCount = mGameInfo.UserSelf.CoinCount;
			mArea.coinCount.text = currentDisplayCoinCount.ToString();
		}
		
		// Keeps asking bulletManager for a lock target every frame until changeLockFish reports
		// success.
		if (tryFindLockFish)
		{
			tryFindLockFish = !MonoSingleton<bulletManager>.Instance.changeLockFish(avoidLockFishId);
		}
	}
	/// <summary>
	/// Clears the back-reference so gameInfo does not call into a destroyed scene.
	/// </summary>
	private void OnDestroy()
	{
		mGameInfo.GameScene = null;
	}
	
	/// <summary>
	/// Looks up every widget by hierarchy path and wires click handlers. A missing path throws
	/// NullReferenceException, and it depends on ownDeskIndex already being set.
	/// </summary>
	private void getObjects()
	{
		_allGameSceneButton = new List<BoxCollider>();
		
		_rechargeButton = transform.Find("rechargeButton").gameObject;
		UIEventListener.Get(_rechargeButton).onClick = onClickGift;
		
		m_objShopBt = transform.Find("ShopButton").gameObject;
		UIEventListener.Get(m_objShopBt).onClick = onClickGift;
		
		GameObject xiaFen = transform.Find("XiaFenButton").gameObject;
		UIEventListener.Get(xiaFen).onClick = onXiaFenBtClick;
		
		// Bomb info
		transform.Find("prop/NodeBomb").gameObject.AddComponent<BombInfo>();
		
		
		if (!Global.Instance.ANDROIDUISHOW)
		{
			xiaFen.SetActive(false);
		}
		
		
		// Owning weapon 4 shows the shop button in place of the recharge button. SynBuyWeapon
		// applies the same rule later.
		if (mGameInfo.WeaponInfo.ContainsKey((byte)4))
		{
			m_objShopBt.gameObject.SetActive(true);
			_rechargeButton.gameObject.SetActive(false);
		}
		else
		{
			m_objShopBt.gameObject.SetActive(false);
			_rechargeButton.gameObject.SetActive(true);
		}
		// Colliders gathered into this list are disabled while the super-weapon tween plays and
		// re-enabled when it hides.
		_allGameSceneButton.Add(_rechargeButton.GetComponent<BoxCollider>());
		
		GameObject backButton = transform.Find("Sprite_backBt").gameObject;
		UIEventListener.Get(backButton).onClick = clickBack;
		
		
		GameObject _helpBtObj = transform.Find("Sprite_Help").gameObject;
		UIEventListener.Get(_helpBtObj).onClick = onClickHelp;
		
		GameObject _payBtObj = _helpBtObj.transform.Find("Sprite_Pay").gameObject;
		UIEventListener.Get(_payBtObj).onClick = onClickPay;
		
		noticeBg = transform.Find("noticeBg").gameObject;
		noticeLabel = noticeBg.transform.Find("Panel/Label").GetComponent<UILabel>();
		noticeBg.SetActive(false);
		
		// Even desks use the left self panel and odd desks the right. The other one is hidden, and
		// the chosen one is renamed so the code below can find it as areaSelf.
		Transform areaSelf = null;
		if (ownDeskIndex % 2 == 0)
		{
			areaSelf = transform.Find("areaSelfLeft");
			transform.Find("areaSelfRight").gameObject.SetActive(false);
		}
		else
		{
			areaSelf = transform.Find("areaSelfRight");
			transform.Find("areaSelfLeft").gameObject.SetActive(false);
		}
		areaSelf.name = "areaSelf";
		
		// battery change
		GameObject btn_weapon = areaSelf.Find("Sprite_Weapon").gameObject;
		UIEventListener.Get(btn_weapon).onClick = onChangeWeaponBtClick;
		
		// attack speed add & sub
		addGunButton = areaSelf.Find("addGun").GetComponent<UIButton>();
		UIEventListener.Get(addGunButton.gameObject).onClick = addGun;
		subGunButton = areaSelf.Find("subGun").GetComponent<UIButton>();
		UIEventListener.Get(subGunButton.gameObject).onClick = subGun;
		
		
		// attack area
		batteryCollider = areaSelf.Find("muzzle").GetComponent<Collider>();
		batteryTip = areaSelf.Find("batteryTip").gameObject;
		batteryTip.SetActive(false);
		m_objMaxPaoVal = areaSelf.transform.Find("Sprite_MaxTip").gameObject;
		m_objMaxPaoVal.SetActive(false);
        
		UILabel lbTip = m_objMaxPaoVal.transform.Find("Label").GetComponent<UILabel>();
		// The tip text comes from string table entry 6401.
		lbTip.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(6401);
		
		// super weapon tween 
		_superWeaponTA = new List<TweenAlpha>();
		
		
		changeBatteryParticle = GameObject.Find("littleThingParent/changeBatteryParticle");
		
		// prop
		Transform propGroup = transform.Find("prop");
		// Starts at 1 because prop slot 0 has no UI in the hierarchy.
		for (int i = 1; i < 4; i++)
		{
			prop.attributeSps[i] = propGroup.Find("attribute" + i).GetComponent<UISprite>();
			UIEventListener.Get(prop.attributeSps[i].gameObject).onClick = clickProp;
			_allGameSceneButton.Add(propGroup.Find("attribute" + i).GetComponent<BoxCollider>());
			
			prop.useProgress[i] = propGroup.Find("progress" + i).GetComponent<UISprite>();
			prop.useProgress[i].gameObject.SetActive(false);
			prop.attributeAmount[i] = propGroup.Find("attributeAmount" + i).GetComponent<UILabel>();
			prop.attributeCost[i] = propGroup.Find("cost" + i).gameObject;
		}
		
		
		// Places the battery-change particle by desk. Desk 0 keeps its scene position, desks 1 to
		// 3 get fixed positions, and desks 2 and 3 also turn their particle children 180 degrees
		// about X.
		if (ownDeskIndex == 1)
		{
			changeBatteryParticle.transform.position = new Vector3(20.8f, 90, -23);
		}
		else if (ownDeskIndex > 1)
		{
			if (ownDeskIndex == 2)
			{
				changeBatteryParticle.transform.position = new Vector3(20.8f, 90, 23);
			}
			else
			{
				changeBatteryParticle.transform.position = new Vector3(-20.8f, 90, 23);
			}
			foreach (ParticleSystem ps in changeBatteryParticle.GetComponentsInChildren<ParticleSystem>())
			{
				ps.transform.eulerAngles = new Vector3(180, 0, 0);
			}
		}
		changeBatteryParticle.SetActive(false);
		
		
		// Renames the self panel to area0 or area1 and moves it to the matching placeholder's
		// position, so the loop below finds children area0 to area3.
		if (ownDeskIndex % 2 == 0)
		{
			transform.Find("areaSelf").name = "area0";
			transform.Find("areaOtherRight").name = "area1";
			transform.Find("area0").localPosition = transform.Find("areaOtherLeft").localPosition;
		}
		else
		{
			transform.Find("areaSelf").name = "area1";
			transform.Find("areaOtherLeft").name = "area0";
			transform.Find("area1").localPosition = transform.Find("areaOtherRight").localPosition;
		}
		
		// Builds an Area for each child panel. Every panel and bubble starts hidden until
		// initAreaInfo places a player.
		for (int i = 0; i < 4; i++)
		{
			gameScene.Area area = new gameScene.Area();
			Transform t = transform.Find("area" + i);
			area.area = t.gameObject;
			area.coinCount = t.Find("userInfo/coinCount").GetComponent<UILabel>();
			area.diamondCount = t.Find("userInfo/diamondCount").GetComponent<UILabel>();
			area.level = t.Find("userInfo/level").GetComponent<UILabel>();
			area.gunValue = t.Find("muzzle/gunValue").GetComponent<UILabel>();
			area.nickName = t.Find("userInfo/nickName").GetComponent<UILabel>();
			area.bar = t.Find("userInfo/experienceBar").GetComponent<UIProgressBar>();
			area.experienceInfo = area.bar.GetComponent<UILabel>();
			area.bubbleBg = t.Find("bubbleBg").gameObject;
			Transform tl = area.bubbleBg.transform.Find("Panel/bubbleLabel");
			area.bubbleLabel = tl.GetComponent<UILabel>();
			TweenPosition tp1 = tl.GetComponent<TweenPosition>();
			tp1.AddOnFinished(new EventDelegate.Callback(bubbleEnd));
			TweenPosition tp = area.bubbleLabel.gameObject.GetComponent<TweenPosition>();
			tp.AddOnFinished(new EventDelegate.Callback(bubbleEnd));
			
			area.bubbleBg.SetActive(false);
			
			area.area.SetActive(false);
			areas[i] = area;
			
			waitJoins[i] = transform.Find("waitJoin/waitJoin" + i).gameObject;
		}
		
		// Swaps 0 with 2 and 1 with 3 for desks 2 and 3. For example, on desk 2 the self panel was
		// named area0, and after the swap it is areas[2], which mArea then picks.
		if (ownDeskIndex > 1)
		{
			gameInfo.swap(ref areas[0], ref areas[2]);
			gameInfo.swap(ref areas[1], ref areas[3]);
			gameInfo.swap(ref waitJoins[1], ref waitJoins[3]);
			gameInfo.swap(ref waitJoins[0], ref waitJoins[2]);
		}
		
		mArea = areas[ownDeskIndex];

		
		// Hongbao
		m_objHB = transform.Find("Sprite_backBt/Obj_QHBBt").gameObject;
		m_tpHB = m_objHB.transform.Find("Sprite_QHBBt").GetComponent<TweenPosition>();
		UIEventListener.Get(m_tpHB.gameObject).onClick = onHongbaoClick;
		
		
		// task red package
		_goTaskRed = transform.Find("TaskRedPackge").gameObject;
		_btnRedRule = transform.Find("TaskRedPackge/BtnRule").gameObject;
		_btnShowTask = transform.Find("TaskRedPackge/BtnGet").gameObject;
		_spinAnimGet = transform.Find("TaskRedPackge/SpiAnimRed").GetComponent<Spine.Unity.SkeletonAnimation>();
		_txtRedTaskDesc = transform.Find("TaskRedPackge/TxtDetail").GetComponent<UILabel>();
		// Three fill sprites, one for each red-task tier, updated by RefreshRedTaskInfo.
		for (int i = 0; i < 3; ++i)
		{
			_fillProgressList[i] = transform.Find(string.Format("TaskRedPackge/FillProgress{0}", i)).GetComponent<UISprite>();
		}
		UIEventListener.Get(_btnRedRule.gameObject).onClick = OnRedRule;
		UIEventListener.Get(_btnShowTask.gameObject).onClick = OnShowRedTask;
	}
	
	/// <summary>
	/// Applies the local player first, then each queued other player at their own DeskIndex.
	/// OtherUserInfo and OtherUserGameInfo must be the same length and in matching order, and both
	/// are cleared so they are not applied twice.
	/// </summary>
	public void initScene()
	{
		currentDisplayCoinCount = mGameInfo.UserSelf.CoinCount;
		
		setGameInfo(mGameInfo.UserSelf, mGameInfo.UserGameInfo);
		initAreaInfo(mArea, mGameInfo.UserSelf, mGameInfo.UserGameInfo);
		for (int i = 0; i < mGameInfo.OtherUserInfo.Count; i++)
		{
			setGameInfo(mGameInfo.OtherUserInfo[i], mGameInfo.OtherUserGameInfo[i]);
			
			initAreaInfo(areas[mGameInfo.OtherUserGameInfo[i].DeskIndex], mGameInfo.OtherUserInfo[i], mGameInfo.OtherUserGameInfo[i]);
		}
		
		mGameInfo.OtherUserInfo.Clear();
		mGameInfo.OtherUserGameInfo.Clear();
		
		initProp();
		for (int i = 0; i < 4; i++)
		{
			hasSendPayProp[i] = false;
		}
		
		_specialBgName[21] = "dizuo-chaonengpao";
		_specialBgName[22] = "dizuo-zuantoupao";
		
		//check if some fish info loaded from enterdesk message before render fish
		int deskRoleCount = gameInfo.getInstance().PlayerInfo.RoleInfos.deskRoles.Count;
		// Desk-role entries that arrived before the scene existed are replayed through
		// gameInfo.handleSomeoneEnterDesk, then cleared.
		if (deskRoleCount > 0)
		{
			for (int j = 0; j < deskRoleCount; j++)
			{
				gameInfo.getInstance().handleSomeoneEnterDesk(gameInfo.getInstance().PlayerInfo.RoleInfos.deskRoles[j]);
			}
			
			gameInfo.getInstance().PlayerInfo.RoleInfos.deskRoles.Clear();
		}
		RefreshRedTaskInfo();
		
		MonoSingleton<BombInfo>.Instance.RefreshBombPackage();
	}
	
	public void hideButtonBar()
	{
	}
	
	public void activeButtonBar()
	{
	}
	
	/// <summary>
	/// Shows the seat panel, writes its labels, sets that desk's battery in bulletManager and hides
	/// the desk's waiting placeholder.
	/// </summary>
	private void initAreaInfo(gameScene.Area area, userInfo user, userGameInfo userGame)
	{
		area.area.SetActive(true);
		area.coinCount.text = user.CoinCount.ToString();
		area.diamondCount.text = "ID:" + user.UserID;
		area.nickName.text = user.NickName;
		area.level.text = "VIP:" + user.VipLevel;
		
		float gunValue = userGame.GunValue;
		area.gunValue.text = gunValue.ToString();
		MonoSingleton<bulletManager>.Instance.setBattery(userGame.DeskIndex, userGame.WeaponType);
		
		waitJoins[userGame.DeskIndex].SetActive(false);
		
	}
	
	/// <summary>
	/// A special battery hides the seat panel and gun label and returns null. Any other battery
	/// shows them and returns the panel transform as the muzzle parent.
	/// </summary>
	public Transform GetMuzzlesParent(int deskIndex, int batteryIndex)
	{
		Transform trans = null;
		gameScene.Area area = areas[deskIndex];
		if (FishUtil.IsSpecialBattery(batteryIndex))
		{
			area.area.SetActive(false);
			area.gunValue.gameObject.SetActive(false);
		}
		else
		{
			area.area.SetActive(true);
			trans = area.area.transform;
			area.gunValue.gameObject.SetActive(true);
		}
		return trans;
	}
	
	/// <summary>
	/// Plays every super-weapon alpha tween and disables the collected scene buttons.
	/// HideOweSuperWeaponTween reverses both steps.
	/// </summary>
	public void ShowOweSuperWeaponTween()
	{
		for (int i = 0; i < _superWeaponTA.Count; ++i)
		{
			if (_superWeaponTA[i] != null)
			{
				_superWeaponTA[i].enabled = true;
				_superWeaponTA[i].PlayForward();
			}
		}
		
		for (int i = 0; i < _allGameSceneButton.Count; ++i)
		{
			if (_allGameSceneButton[i] != null)
			{
				_allGameSceneButton[i].enabled = false;
			}
		}
	}
	
	private void HideOweSuperWeaponTween()
	{
		for (int i = 0; i < _superWeaponTA.Count; ++i)
		{
			if (_superWeaponTA[i] != null)
			{
				_superWeaponTA[i].enabled = false;
			}
		}
		
		for (int i = 0; i < _allGameSceneButton.Count; ++i)
		{
			if (_allGameSceneButton[i] != null)
			{
				_allGameSceneButton[i].enabled = true;
			}
		}
	}
	
	/// <summary>
	/// User id last seen at each desk through handleSomeoneEnterDesk. Desks filled only through
	/// initScene keep 0 here.
	/// </summary>
	int[] _userIds = new int[4];
	/// <summary>
	/// A userid of -1 forces the seat to clear. Any other id is ignored unless it matches the id
	/// recorded for that desk, so a quit for a player already replaced is dropped.
	/// </summary>
	public void handleSomeoneQuit(byte deskIndex, int userid)
	{
		if (userid != -1)
		{
			if (_userIds[deskIndex] != userid)
				return;
		}
		areas[deskIndex].area.SetActive(false);
		
		mHasPlayer[deskIndex] = false;
		MonoSingleton<bulletManager>.Instance.handleSomeoneQuit(deskIndex);
		
		waitJoins[deskIndex].SetActive(true);
	}
	
	public void handleSomeoneEnterDesk(userInfo user, userGameInfo userGame, int userid)
	{
		_userIds[userGame.DeskIndex] = userid;
		setGameInfo(user, userGame);
		initAreaInfo(areas[userGame.DeskIndex], user, userGame);
	}
	
	/// <summary>
	/// For the local desk, ob is a delta added to the displayed coins. For other desks it is the
	/// new absolute balance. The (long) unbox needs ob to be a boxed long, or it throws
	/// InvalidCastException.
	/// </summary>
	public void updateUserInfo(byte deskIndex, gameConfig.userInfoChangeType type, object ob)
	{
		switch (type)
		{
		case gameConfig.userInfoChangeType.CoinChanged:
			if (deskIndex == ownDeskIndex)
			{
				currentDisplayCoinCount += (long)ob;
				mArea.coinCount.text = currentDisplayCoinCount.ToString();
			}
			else
			{
				long coin = (long)ob;
				areas[deskIndex].coinCount.text = coin.ToString();
				mCoinCount[deskIndex] = (long)ob;
			}
			break;
		case gameConfig.userInfoChangeType.DiamondChanged:
            break;
		case gameConfig.userInfoChangeType.ExperinenceChanged:
			break;
		case gameConfig.userInfoChangeType.LevelChanged:
			break;
		case gameConfig.userInfoChangeType.GunValueChanged:
            // Parsed through ToString so that any boxed integer type is accepted; a non-integer
            // text makes int.Parse throw.
            int parsedValue = int.Parse(ob.ToString());
			float gunValue=parsedValue;
			areas[deskIndex].gunValue.text = gunValue.ToString();			
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Reads the area index from the tweener's object name after its first 11 characters, so a name
	/// such as bubbleLabel2 gives 2. The label scrolls up 25 units per pass until it reaches
	/// finalY, then the bubble is hidden after one second.
	/// </summary>
	public void bubbleEnd()
	{
		int areaIndex = Convert.ToInt32(UITweener.current.gameObject.name.Substring(11));
		TweenPosition tp = areas[areaIndex].bubbleLabel.GetComponent<TweenPosition>();
		tp.tweenFactor = 0;
		if (areas[areaIndex].bubbleLabel.transform.localPosition.y >= areas[areaIndex].finalY)
		{
			StopCoroutine("waitBubbleScrollEnd");
			StartCoroutine(waitBubbleScrollEnd(areaIndex, 1f));
		}
		else
		{
			tp.from = tp.transform.localPosition;
			tp.to = new Vector3(0, tp.to.y + 25, 0);
			tp.PlayForward();
		}
	}
	
	/// <summary>
	/// Hides and empties the bubble and puts the label back at y 45 for the next message.
	/// </summary>
	private IEnumerator waitBubbleScrollEnd(int index, float time)
	{
		yield return new WaitForSeconds(time);
		areas[index].bubbleBg.SetActive(false);
		areas[index].bubbleLabel.text = string.Empty;
		areas[index].isBubbleOver = true;
		areas[index].bubbleLabel.transform.localPosition = new Vector3(0, 45, 0);
	}
	
	/// <summary>
	/// Starts scrolling the message at once if nothing is showing; otherwise queues it for
	/// noticeEnd.
	/// </summary>
	public void addNotice(string noticeMessage)
	{
		if (allNoticeHasEnd)
		{
			updateNotice(noticeMessage);
			noticeBg.SetActive(true);
			allNoticeHasEnd = false;
		}
		else
		{
			noticeList.Add(noticeMessage);
		}
	}
	
	/// <summary>
	/// Estimates the label width by counting characters above 127 as double width. For example, two
	/// ASCII and two CJK characters give 6 units, so a fontSize of 20 gives width 60, a scroll
	/// target of x -560 and a duration of (60+890)/50 = 19 seconds.
	/// </summary>
	private void updateNotice(string noticeMessage)
	{
		int messageLength = 0;
		for (int i = 0; i < noticeMessage.Length; i++)
		{
			
			if (noticeMessage[i] > 127)
			{
				messageLength += 2;
			}
			else
			{
				messageLength += 1;
			}
		}
		noticeLabel.width = messageLength * noticeLabel.fontSize / 2;
		noticeLabel.text = noticeMessage;
		noticeLabel.GetComponent<TweenPosition>().to = new Vector3(-noticeLabel.width - 500, 0, 0);
		noticeLabel.GetComponent<TweenPosition>().duration = (noticeLabel.width + 890) / 50f;
		noticeLabel.GetComponent<TweenPosition>().PlayForward();
	}
	
	/// <summary>
	/// Rewinds the label to x 300, then plays the oldest queued notice or hides the bar when the
	/// queue is empty.
	/// </summary>
	public void noticeEnd()
	{
		noticeLabel.GetComponent<TweenPosition>().ResetToBeginning();
		noticeLabel.transform.localPosition = new Vector3(300, 0, 0);
		if (noticeList.Count == 0)
		{
			allNoticeHasEnd = true;
			noticeBg.SetActive(false);
		}
		else
		{
			updateNotice(noticeList[0]);
			noticeList.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Moves to the next value in bulletList, wrapping past the end. For example, with [10, 20, 50]
	/// a value of 50 becomes 10. An unknown current value gives IndexOf -1 and so picks index 0.
	/// The new value is applied through Global rather than written here.
	/// </summary>
	public void addGun(GameObject go)
	{
		
		int _currentPaoValue= gameInfo.getInstance().UserGameInfo.GunValue;
		int _currentRoomID = int.Parse(gameInfo.getInstance().PlayerInfo.RoomID);
		int[] _paoArr = gameInfo.getInstance().bulletList;

		int _currentIndex=Array.IndexOf(_paoArr, mGameInfo.UserGameInfo.GunValue);
		
		int _nextIndex=(_currentIndex+1)%_paoArr.Length;
		
		int _nextPaoValue=_paoArr[_nextIndex];
		Global.Instance.SetUserPaoValue(_paoArr[_nextIndex]);
		Global.Instance.SetUserBulleValue(_paoArr[_nextIndex]);

		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.ChangeGunValue, 1f);
		RefreshRedTaskInfo();
	}
	
	/// <summary>
	/// Moves to the previous value, wrapping from the first to the last. An unknown current value,
	/// which gives IndexOf -1, also picks the last.
	/// </summary>
	public void subGun(GameObject go)
	{
		int _currentRoomID = int.Parse(gameInfo.getInstance().PlayerInfo.RoomID);
		int[] _paoArr = gameInfo.getInstance().bulletList;

		int maxIndex = _paoArr.Length - 1;
		
		int _currentIndex=Array.IndexOf(_paoArr, mGameInfo.UserGameInfo.GunValue);
		
		int _nextIndex=_currentIndex<=0?_paoArr.Length-1:_currentIndex-1;
		
		int _nextPaoValue=_paoArr[_nextIndex];
		Global.Instance.SetUserPaoValue(_paoArr[_nextIndex]);
		Global.Instance.SetUserBulleValue(_paoArr[_nextIndex]);

		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.ChangeGunValue, 1f);
		RefreshRedTaskInfo();
	}
	
	#region menu stuff
	#region Award
	/// <summary>
	/// Refreshed every frame in Update and cleared by clickAward.
	/// </summary>
	private bool m_bCanGetOnlineAward = false;

	//金币大厅
	public void clickShop()
	{
		// Outside scene 0 this acts as the gift button. In scene 0 it claims the online award only
		// when one is ready.
		if (gameInfo.getInstance().CurrentSceneIndex != 0)
		{
			onClickGift(null);
			return;
		}
		
		if (m_bCanGetOnlineAward)
		{
			clickAward();
		}
	}
	
	private void onClickAddCoinBt(GameObject obj)
	{
	}
	
	private void onClickGift(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
	}
	
	private void onXiaFenBtClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
	}
	
	#endregion
	
	#region chat
	
	public void clickChat()
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
	}
	
	public void clickCloseChat()
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
	}
	
	#endregion
	
	private GameObject m_objHB = null;
	private TweenPosition m_tpHB = null;
	/// <summary>
	/// Hides the red-packet button and rewinds its slide tween. ShowHongbao replays the slide from
	/// the start.
	/// </summary>
	private void onHongbaoClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
		m_objHB.SetActive(false);
		m_tpHB.ResetToBeginning();
	}
	
	public void ShowHongbao()
	{
		m_tpHB.ResetToBeginning();
		m_tpHB.PlayForward();
		m_objHB.SetActive(true);
	}
	#region add diamond tip
	
	public void clickAddDiamond()
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
	}
	
	public void clickAward()
	{
		m_bCanGetOnlineAward = false;
	}
	#endregion
	
	#region  设置
	
	public void onClickHelp(GameObject obj)
	{
		InstructDialogUI.Instance.ShowDlg();
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
	}
	
	public void onClickPay(GameObject obj)
	{
		FishUtil.OpenCharge();
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
	}
	
	#endregion

    #region back
    public void clickBack(GameObject obj)
    {
        // In roomType 2 the exit prompt depends on whether the monthly VIP has expired. Other
        // rooms show a generic tip dialog using string table entry 6400.
        if (gameInfo.getInstance().UserGameInfo.roomType == 2)
        {
            if (RedTaskHelper.GetIsMonthVIPExpired())
            {
                PanelTipExit.Instance.onShow();
            }
            else
            {
                PanelTipExitVip.Instance.onShow(false);
            }
        }
        else
        {
            TipDialogUI.Instance.ShowTips(6, Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(6400), false, true, null);

            MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        }
    }
    #endregion

    #region message

    #region level up
    /// <summary>
    /// level is the level before the increase, so level+1 is displayed and looked up. Award type 4
    /// uses the diamond icon, 5 the coin icon, and any other type its prop icon. A running scale
    /// tween is stopped first so the pop-in restarts cleanly.
    /// </summary>
    private void showLevelUpTipDialog(int level)
	{
		if (levelUpTipDialog.activeSelf)
		{
			iTween.Stop(levelUpTipDialog);
		}
		
		levelUpLevel.text = (level + 1).ToString();
		
		int awardType = FishUtil.FindTypeFormLevel(level + 1);
		if (awardType == 4)
		{
			Singleton<AtlasMaster>.Instance.AssignSprite(levelUpIcon, "icon_zuanshi", false);
			levelUpIcon.MakePixelPerfect();
			levelUpAwardDescribe.text = FishUtil.LoadStringCsvFromDict(1553) + "+" + FishUtil.GetReAwardNumberFromLevel(level + 1);
		}
		else if (awardType == 5)
		{
			Singleton<AtlasMaster>.Instance.AssignSprite(levelUpIcon, "icon_jinbi", false);
			levelUpIcon.MakePixelPerfect();
			levelUpAwardDescribe.text = FishUtil.LoadStringCsvFromDict(1554) + "+" + FishUtil.GetReAwardNumberFromLevel(level + 1);
		}
		else
		{
			Singleton<AtlasMaster>.Instance.AssignSprite(levelUpIcon, "propIcon" + awardType, false);
			levelUpIcon.MakePixelPerfect();
			levelUpAwardDescribe.text = "+" + FishUtil.GetReAwardNumberFromLevel(level + 1) + FishUtil.LoadStringCsvFromDict(1551);
		}
		
		levelUpTipDialog.SetActive(true);
		iTween.ScaleFrom(levelUpTip, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}
	public void clickGetLevelUpAward()
	{
		levelUpTipDialog.SetActive(false);
	}
	#endregion

    #region red package

    #region 规则
    public void OnRedRule(GameObject go)
    {
        Panel_RedRule.Instance.onShow();
    }
    #endregion

    #region classic package

    /// <summary>
    /// Scans from the highest task downward for the highest tier whose value is at or below the
    /// player's points. For example, values [100, 300, 800] and 350 points give idx 1, which opens
    /// the reward panel. Only the top tier sends the claim message directly.
    /// </summary>
    public void OnShowRedTask(GameObject go)
    {
        Debug.Log("gameScene OnShowRedTask");
        if (gameInfo.getInstance().UserGameInfo.roomType != 2)   return;
        gameInfo gameInfo_ = gameInfo.getInstance();
        var taskList = gameInfo_.redTaskInfoList;
        if (taskList == null || taskList.Count == 0)     return;

        long curPoint = gameInfo_.UserSelf.redTaskPoint;
        long diff = curPoint;
        int idx = -1;
        Defines.RedTaskInfo taskToExec = null;
        for (int i = (taskList.Count - 1); i >= 0; i--)
        {
            Global.Instance.G_Debug_Log("" + taskList[i].value + " " + curPoint);
            if (taskList[i].value <= curPoint)
            {
                idx = i; taskToExec = taskList[i];
                break;
            }
        }
        if (taskToExec == null)
        {
            Debug.Log("not task finish!");
            return;
        }
        Global.Instance.G_Debug_Log("taskIdx: " + idx);
        if (idx == (taskList.Count - 1))
        {
            Singleton<FishMsgSendMgr>.Instance.SendGetRedTaskReward("" + taskToExec.id);
        }
        else
        {
            PanelGetRedReward.Instance.onShow(idx);
        }
    }

    #endregion

    #endregion

    #endregion

    #region battery and props
    private Dictionary<int, string> _specialBgName = new Dictionary<int, string>();
    /// <summary>
    /// Clears prop bits 1 to 3 and their progress bars, turns off fish locking and sets
    /// _isUsePropTimeStop, which ends any running waitPropUseOver loop on its next frame.
    /// </summary>
    public void ChangeSpecialBattery(int batteryType)
	{
		for (int i = 1; i < prop.useProgress.Length; ++i)
		{
			if (i == 2)
			{
				Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[i], _suodingStrs[0], false);
				hasSendPayProp[i] = false;
				tryFindLockFish = false;
			}
			prop.useProgress[i].gameObject.SetActive(false);
			mGameInfo.CurrentProp &= ~(1 << i);
		}
		_isUsePropTimeStop = true;
		
		mGameInfo.CurrentSpecialBatteryType = batteryType;
        changeBattery((byte)batteryType);
    }
	
	/// <summary>
	/// The stop flag is cleared even when no special battery is active. A special battery type of
	/// -1 means none, and in that case the normal battery is not reapplied.
	/// </summary>
	public void DischangeSpecialBattery()
	{
		_isUsePropTimeStop = false;
		
        if (mGameInfo.CurrentSpecialBatteryType == -1)
        {
            return;
        }
        
        mGameInfo.CurrentSpecialBatteryType = -1;
        
		HideOweSuperWeaponTween();
		changeBattery(mGameInfo.CurrentBatteryType);
	}
	
	/// <summary>
	/// Updates the local battery visual and notifies the server of the switch.
	/// </summary>
	public void changeBattery(byte batteryType)
	{
		MonoSingleton<bulletManager>.Instance.setBattery(mGameInfo.UserGameInfo.DeskIndex, batteryType);
		Singleton<FishMsgSendMgr>.Instance.SendSwitchWeapon(batteryType);
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
	}
	
	/// <summary>
	/// The prop index is taken from the button name after its 9-character prefix, so attribute2
	/// gives 2. Prop 2 toggles fish locking. Props 1 and 3 toggle bit 1&lt;&lt;index (2 or 8), and
	/// turning one on does nothing if the bit is already set.
	/// </summary>
	public void clickProp(GameObject go)
	{
		byte propIndex = Convert.ToByte(go.name.Substring(9));
		if (propIndex == 2)
		{
			if (!hasSendPayProp[propIndex])
			{
				mGameInfo.CurrentProp |= 1 << propIndex;
				Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[propIndex], _suodingStrs[1], false);
				hasSendPayProp[propIndex] = true;
				tryFindLockFish = true;
			}
			else
			{
				Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[propIndex], _suodingStrs[0], false);
				hasSendPayProp[propIndex] = false;
				prop.useProgress[propIndex].gameObject.SetActive(false);
				mGameInfo.CurrentProp &= ~(1 << propIndex);
				tryFindLockFish = false;
			}
		}
		else
		{
			if (!hasSendPayProp[propIndex])
			{
				if ((mGameInfo.CurrentProp & 1 << propIndex) == 0)
				{
					mGameInfo.CurrentProp |= 1 << propIndex;
					if (propIndex == 1)
					{
						MonoSingleton<bulletManager>.Instance.useAutoFireProp();
					}
					if (propIndex == 1)
					{
						Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[propIndex], "icon-zidong2", false);
					}
					else if (propIndex == 3)
					{
						Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[propIndex], "icon-jiasu2", false);
					}
					hasSendPayProp[propIndex] = true;
				}
			}
			else
			{
				if (propIndex == 1)
				{
					Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[propIndex], "icon-zidong", false);
				}
				else if (propIndex == 3)
				{
					Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[propIndex], "icon-jiasu", false);
				}
				
				mGameInfo.CurrentProp &= ~(1 << propIndex);
				hasSendPayProp[propIndex] = false;
			}
		}
		
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
	}

	/// <summary>
	/// Flips the auto-fire prop (bit value 2) using the lock sprites and calls useAutoFireProp in
	/// both directions.
	/// </summary>
	public void triggeAutoFire()
	{
		if(!hasSendPayProp[1])
		{
			mGameInfo.CurrentProp |= 2; 
			hasSendPayProp[1] = true;
			Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[1], _suodingStrs[1], false);

			MonoSingleton<bulletManager>.Instance.useAutoFireProp();
		}
		else 
		{
			Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[1], _suodingStrs[0], false);
			hasSendPayProp[1] = false;
			mGameInfo.CurrentProp &= ~(1<<1);

			MonoSingleton<bulletManager>.Instance.useAutoFireProp();
		}
	}

	/// <summary>
	/// Acts only when the requested state differs from hasSendPayProp[1], so repeated calls with
	/// the same value change nothing.
	/// </summary>
	public void toggelAutoFire(bool turnOn)
	{
		if(turnOn)
		{
			if(!hasSendPayProp[1])
			{
				mGameInfo.CurrentProp |= 2; 
				hasSendPayProp[1] = true;
				Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[1], "icon-zidong2", false);
				MonoSingleton<bulletManager>.Instance.useAutoFireProp();
			}
		}
		else if(hasSendPayProp[1])
		{
			Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[1], "icon-zidong", false);
			hasSendPayProp[1] = false;
			mGameInfo.CurrentProp &= ~(1<<1);
			MonoSingleton<bulletManager>.Instance.useAutoFireProp();
		}
	}
	/// <summary>
	/// Starts the per-frame lock retry in Update, passing id to changeLockFish.
	/// </summary>
	public void toggleFindLockFish(int id)
	{
		tryFindLockFish = true;
		avoidLockFishId = id;
	}
	
	/// <summary>
	/// Shows the prop's progress bar, sets its bit and starts a countdown that clears the bit when
	/// the time runs out.
	/// </summary>
	public void useProp(byte propType)
	{
		hasSendPayProp[propType] = false;
		prop.useProgress[propType].gameObject.SetActive(true);
		mGameInfo.CurrentProp |= 1 << propType;
		StartCoroutine(waitPropUseOver(propType));
		if (propType == 1)
		{
			MonoSingleton<bulletManager>.Instance.useAutoFireProp();
		}
	}
	
	/// <summary>
	/// The duration comes from the weapon-focus entry for the current battery's level plus its
	/// offset: index 0 uses auto, 1 accelerate and 3 exp. Index 2 gets 0, so the loop is skipped
	/// and the bar is hidden at once. For a 10-second time the fill reads 0.5 after 5 seconds.
	/// </summary>
	private IEnumerator waitPropUseOver(byte index)
	{
		WeaponInfoStruct nowWeapon = FishUtil.GetWeaponInfoById(mGameInfo.CurrentBatteryType);
		WeaponFocusStruct nowInfo = Singleton<HawkResource>.Instance.LoadWeaponFocus(mGameInfo.WeaponInfo[mGameInfo.CurrentBatteryType].Level + nowWeapon.LevelOffset);
		float time = 0;
		switch (index)
		{
		case 0:
			time = nowInfo.auto;
			break;
		case 1:
			time = nowInfo.accelerate;
			break;
		case 3:
			time = nowInfo.exp;
			break;
		default:
			break;
		}
		
		float tempTime = time;
		while (tempTime > 0)
		{
			prop.useProgress[index].fillAmount = tempTime / time;
			yield return null;
            
			// Set by ChangeSpecialBattery; forces the countdown to end and the prop bit to clear
			// on this frame.
			if (_isUsePropTimeStop)
			{
				tempTime = 0;
			}
			tempTime -= Time.deltaTime;
		}
		prop.useProgress[index].gameObject.SetActive(false);
		mGameInfo.CurrentProp &= ~(1 << index);
	}

	/// <summary>
	/// Copies the stored amount for the prop into its label. Type 0 has no label and is skipped.
	/// </summary>
	public void updatePropAmount(byte propType)
	{
		if (propType == 0)
		{
			return;
		}
		prop.currentDisplayPropAmount[propType] = mGameInfo.UserSelf.PropAmount[propType];
		prop.attributeAmount[propType].text = prop.currentDisplayPropAmount[propType].ToString();
	}
	
	/// <summary>
	/// Refreshes only props 1 and 3; slot 0 has no UI and slot 2 shows no count.
	/// </summary>
	private void initProp()
	{
		for (byte i = 0; i < 4; i++)
		{
			if (i == 2 || i == 0) continue;
			updatePropAmount(i);
		}
	}


    #region bingo

    public void showBingo(long coin, int index)
    {
        bingoControl.showBingo(coin, index);
    }
    #endregion
    /// <summary>
    /// type must be a valid desk index for player icons and a prop index for prop icons. If no
    /// object is found, the method returns Vector3.zero.
    /// </summary>
    public Vector3 GetUIIconPos(Global.emUIIcon icon, int type = -1)
	{
		GameObject iconObject = null;
		switch (icon)
		{
		case Global.emUIIcon.player:
			{
				iconObject = areas[type].area.gameObject;
			}
			break;
		case Global.emUIIcon.prop:
			{
				iconObject = prop.attributeSps[type].gameObject;
			}
			break;
		case Global.emUIIcon.bomb:
			{
				iconObject = _bombButton;
			}
			break;
		default:
			break;
		}
		
		if (iconObject == null)
		{
			return Vector3.zero;
		}
		
		return Global.GetUIToWorldPos(iconObject);
	}
	#endregion

	public void onChangeWeaponBtClick(GameObject obj)
	{
		//切换特殊炮台
		if (gameInfo.getInstance().CurrentBatteryType != 0)
		{
			changeBattery(0);
			gameInfo.getInstance().CurrentBatteryType = 0;
		}
		else
		{
			if (gameInfo.getInstance().PlayerInfo.VipLv > 0)
			{
				changeBattery(5);
				gameInfo.getInstance().CurrentBatteryType = 5;
			}
			else
			{
				changeBattery(4);//金色炮
				gameInfo.getInstance().CurrentBatteryType = 4;
			}
		}
	}


    public void SynWeaponLvUp(bool bAttrChange = true)
	{
    }


    /// <summary>
    /// Reapplies the shop/recharge rule from getObjects after a weapon purchase.
    /// </summary>
    public void SynBuyWeapon()
    {
        if (mGameInfo.WeaponInfo.ContainsKey((byte)4))
        {
            m_objShopBt.gameObject.SetActive(true);
            _rechargeButton.gameObject.SetActive(false);
        }
        else
        {
            m_objShopBt.gameObject.SetActive(false);
            _rechargeButton.gameObject.SetActive(true);
        }
    }
    #endregion

    #region red task
    public void OnRedTaskPointChange()
    {
        RefreshRedTaskInfo();
    }
    /// <summary>
    /// The panel exists only in roomType 2. Tiers before taskIdx are drawn full, tiers after it
    /// empty, and the current tier partly filled. For example, taskIdx 1 with 30 of 120 points
    /// gives bars 1, 0.25 and 0, 90 points remaining, and at gun value 20 a shot count of ceil(4.5)
    /// = 5.
    /// </summary>
    void RefreshRedTaskInfo()
    {
        _goTaskRed.SetActive(gameInfo.getInstance().UserGameInfo.roomType == 2);
        if (gameInfo.getInstance().UserGameInfo.roomType != 2) return;

        Defines.RedTaskInfoStat nowTaskInfoStat = RedTaskHelper.GetRedTaskStat();
        Global.Instance.G_Debug_Log(string.Format("taskIdx: {0}", nowTaskInfoStat.taskIdx, nowTaskInfoStat.curPoint, nowTaskInfoStat.totalPoint));
        // refresh progress
        float fillAmount = 0;
        long taskPoint = 0;
        for (int i = 0; i < 3; ++i)
        {
            if (i < nowTaskInfoStat.taskIdx)
            {
                fillAmount = 1f;
            }
            else if(i > nowTaskInfoStat.taskIdx)
            {
                fillAmount = 0;
            }
            else
            {
                fillAmount = nowTaskInfoStat.curPoint / (float)nowTaskInfoStat.totalPoint;
                taskPoint = nowTaskInfoStat.totalPoint - nowTaskInfoStat.curPoint;
                taskPoint = taskPoint >= 0 ? taskPoint : 0;
            }
            _fillProgressList[i].fillAmount = fillAmount;
        }

        // refresh btn
        _btnShowTask.GetComponent<UIButton>().isEnabled = (nowTaskInfoStat.taskIdx > 0);

        string[] allNormalBtnSpriteStr = { "hongbao1", "hongbao2", "hongbao3", "hongbao4" };
        int spriteIdx = 0;
        // A finished top tier (taskIdx 2 with no points remaining) uses the fourth sprite.
        // Otherwise the tier index is clamped into the sprite list.
        if (nowTaskInfoStat.taskIdx == 2 && taskPoint == 0)
        {
            spriteIdx = 3;
        }
        else
        {
            spriteIdx = Mathf.Clamp(nowTaskInfoStat.taskIdx, 0, allNormalBtnSpriteStr.Length-1);
        }
        _btnShowTask.GetComponent<UIButton>().normalSprite = allNormalBtnSpriteStr[spriteIdx];

        // The Spine animation plays only for sprites 1 to 3, with animation name index
        // spriteIdx-1.
        _spinAnimGet.gameObject.SetActive(spriteIdx > 0);
        if (spriteIdx > 0)
        {
            string[] allSpineAnim = { "hongbao1", "hongbao2", "hongbao3" };
            _spinAnimGet.AnimationName = allSpineAnim[spriteIdx - 1];
        }

        // refresh desc
        if (taskPoint <= 0 && nowTaskInfoStat.taskIdx == 2)
        {
            _txtRedTaskDesc.text = "至尊红包已达成，赶快领取吧！";
        }
        else
        {
            _txtRedTaskDesc.text = string.Format("当前炮塔还需{0}发",  Mathf.Ceil((float)taskPoint/ gameInfo.getInstance().UserGameInfo.GunValue));
        }
    }

    /// <summary>
    /// Clamps the finished index into the task list range before looking up the red-packet name for
    /// the float tip.
    /// </summary>
    public void OnRedTaskFinishIndexChange(int finishIdx)
    {
        int taskIdx = finishIdx;
        gameInfo gameInfo_ = gameInfo.getInstance();
        var taskList = gameInfo_.redTaskInfoList;
        taskIdx = Mathf.Clamp(taskIdx, 0, taskList.Count - 1);
        PanelFloatTip.Instance.onShow(string.Format("恭喜您获得[FFD700]{0}[-]", RedTaskHelper.RedPackNameList[taskIdx]));
    }


    #endregion

    /// <summary>
    /// Reset to false in Start. Other code sets and reads it through SendIntoDeskTag.
    /// </summary>
    bool sendIntoDeskOK = false;
    public bool SendIntoDeskTag
    {
        get
        {
            return sendIntoDeskOK;
        }
        set
        {
            sendIntoDeskOK = value;
        }
    }
}
