/*--------------bulletManager---------------
 * 描述：控制子弹的发射、炮台的显示操作
 * --------------*/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using protos.FishNet;
using gameConfig;
//子弹管理类
public class bulletManager : MonoSingleton<bulletManager> {
	/// <summary>
	/// gameScene脚本的组件
	/// </summary>
	private gameScene mGameScene;
	/// <summary>
	/// 子弹网的预设
	/// </summary>
	public Transform[] fishNetPrefab;
	/// <summary>
	/// 子弹超级炸弹特效预设
	/// </summary>
	public Transform[] specialBombParticlePrefab;
	/// <summary>
	/// 3D主摄像机
	/// </summary>
	public Camera mainCamera;
	/// <summary>
	/// NGUI界面摄像机
	/// </summary>
	public Camera uiCamera;
	/// <summary>
	/// 手指按压的Background 作碰撞体使用
	/// </summary>
	private GameObject bg;
	public Material[] sceneMaterials;
	/// <summary>
	/// 炮台预设数组（不同炮台编号）
	/// </summary>
	public GameObject[] batteryPrefab;
	/// <summary>
	/// 预设数组（不同炮台编号） 保存的子弹预设
	/// </summary>
	public Transform[] bulletPrefab;
	/// <summary>
	/// 玩家是否按压Background
	/// </summary>
	private bool isPressBg;
	/// <summary>
	/// 当按压按纽时开始计时
	/// </summary>
	private float pressTime;
	/// <summary>
	/// 是否处于锁定发射的状态（锁定一条鱼）
	/// </summary>
    private bool isLockFire;
	/// <summary>
	/// 是否处于自动发射的状态
	/// </summary>
    private bool isAutoFire;
	/// <summary>
	/// 每一玩家的锁定条组件
	/// </summary>
    private lockBarObject[] lockBars = new lockBarObject[4];
	/// <summary>
	/// 枪管的Transform组件
	/// </summary>
    private Transform[] muzzles = new Transform[4];
	/// <summary>
	/// 枪管动画的组件
	/// </summary>
    private Animator[] gunAnimators = new Animator[4];
    private bool[] isRePlay = new bool[4];
	/// <summary>
	/// 枪口火焰动画的组件（TweenAlpha）
	/// </summary>
    private TweenAlpha[,] gunFireTa = new TweenAlpha[4, 3];
    private GameObject[,] gunFireParticle = new GameObject[4, 1];
    private Dictionary<int, GameObject> _hideBulletPre = new Dictionary<int, GameObject>();
    /// <summary>
    /// 自己的子弹ID(自增长的只与本机有关系的值)
    /// </summary>
	private int mBulletId;
    private gameInfo mGameInfo = gameInfo.getInstance();
	/// <summary>
	/// 当前帧数
	/// </summary>
	public int currentFrame;
    public byte nextBulletColliderType;
    /// <summary>
    /// 每一玩家对应的锁定的鱼的ID数组
    /// </summary>
	private int[] lockFishId = new int[4];
    /// <summary>
    /// Returns the live array rather than a copy. For seats 2 and 3, Start or Init has already
    /// swapped entries 0↔2 and 1↔3, so index i is the logical seat i and not the scene area number.
    /// </summary>
    public lockBarObject[] LockBars
    {
        get
        {
            return lockBars;
        }
    }
    /// <summary>
    /// Exposes the same array that setBattery reparents and that Update rotates. Index i is the
    /// logical seat after the swap for seats 2 and 3, so callers must not index it by area name.
    /// </summary>
    public Transform[] Muzzles
    {
        get
        {
            return muzzles;
        }
    }
    /// <summary>
    /// A value of -1 means that seat has no lock. The array is shared, so any write from outside
    /// changes which fish Update turns that seat's muzzle toward on the next frame.
    /// </summary>
    public int[] LockFishId
    {
        get
        {
            return lockFishId;
        }
    }
    /// <summary>
    /// Write-only. The value feeds isBulletEnough, the coin check in clickBackCollider and the base
    /// cost in handleSelfFire. It is tripled for weapon types 4 and 5.
    /// </summary>
    public int CurrentGunValue
    {
        set { currentGunValue = value; }
    }
    /// <summary>
    /// Sets the lower bound handleSelfFire checks before stepping down to a cheaper table value
    /// when coins cannot cover currentGunValue.
    /// </summary>
    public int CurrentMinGunValue
    {
        set { currentMinGunValue = value; }
    }
    /// <summary>
    /// This is the id the next own shot will take. plusBulletId keeps it in 0..10000.
    /// </summary>
    public int BulletId
    {
        get { return mBulletId; }
    }
    /// <summary>
    /// 距上次发射经过的时间
    /// </summary>
    private float fireDeltaTime = 1f;
	/// <summary>
	/// 自己的桌位
	/// </summary>
	private byte ownDeskIndex;
	/// <summary>
	/// 每门炮当前的子弹值
	/// </summary>
	private int currentGunValue;
	/// <summary>
	/// 每门炮当前的最小子弹值
	/// </summary>
    private int currentMinGunValue;
    /// <summary>
    /// True while lockFire's loop is running. changeLockFish reads it so a second lockFire
    /// coroutine is not started on top of the first.
    /// </summary>
    private bool lockAutoFireRunning = false;
    /// <summary>
    /// Written only in pressBackCollider, after the early return for an active AutoFire prop, so
    /// the value stored there is true.
    /// </summary>
    private bool nowAutoFireStatue = false;
    /// <summary>
    /// Keeps the tempAutoFire loop alive while the background is held. releaseBackCollider clears
    /// it, and the loop then exits after its current wait.
    /// </summary>
    private bool tempAutoFireFlag = false;
    /// <summary>
    /// Set when a hold first reaches the fire interval, so Update starts tempAutoFire only once per
    /// hold. releaseBackCollider clears it together with tempAutoFireFlag.
    /// </summary>
    private bool tempAutoFireStartFlag = false;
    /// <summary>
    /// Copies the seat and the gun values from the shared game info before any Start runs. Seats
    /// above 1 set the static fishObject.isReverse flag, and seats 0 and 1 clear it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        currentFrame = 0;
        nextBulletColliderType = 0;
        // The seat index is used directly to index the four-entry per-seat arrays, so it is
        // expected to be 0..3.
        ownDeskIndex = mGameInfo.UserGameInfo.DeskIndex;
        currentMinGunValue = mGameInfo.UserGameInfo.MinGunValue;
        currentGunValue = mGameInfo.UserGameInfo.GunValue;
        if (ownDeskIndex>1)
        {
            fishObject.isReverse = true;
        }
        else
        {
            fishObject.isReverse = false;
        }
    }
    /// <summary>
    /// Looks up both cameras and each seat's "areaN/muzzle" under the UI camera by scene path, then
    /// finds each muzzle's lockBar. Every lockFishId entry starts at -1, meaning no lock.
    /// </summary>
    void Start()
    {
        mGameScene = MonoSingleton<gameScene>.Instance;
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        uiCamera = GameObject.Find("UIGame1/Camera").GetComponent<Camera>();
        bg = uiCamera.transform.Find("backCollider").gameObject;
        for (int i = 0; i < 4; i++)
        {
            muzzles[i] = uiCamera.transform.Find("area" + i + "/muzzle");
            lockBars[i] = muzzles[i].transform.Find("lockBar").GetComponent<lockBarObject>();
            lockFishId[i] = -1;
        }
        // Seats 2 and 3 see the table from the other side. Swapping 0↔2 and 1↔3 keeps index i as
        // logical seat i on the mirrored screen. For example, with ownDeskIndex 3, muzzles[3] ends
        // up holding area1/muzzle. The main camera, the Plane and the bubble objects are then
        // turned 180° to match.
        if (ownDeskIndex > 1)
        {
            gameInfo.swap(ref muzzles[0], ref muzzles[2]);
            gameInfo.swap(ref muzzles[1], ref muzzles[3]);
            gameInfo.swap(ref lockBars[0], ref lockBars[2]);
            gameInfo.swap(ref lockBars[1], ref lockBars[3]);
            mainCamera.transform.eulerAngles = new Vector3(90f, 180f, 0);
            GameObject.Find("Plane").transform.eulerAngles = Vector3.zero;
            GameObject.Find("bubble").transform.eulerAngles = new Vector3(0f, 180f, 0);
        }
    }
    /// <summary>
    /// 初始化所有的变量
    /// </summary>
    public void Init()
    {
        // Repeats the lookups from Start and the value reads from Awake. setBattery calls it when
        // a muzzle is still null, for example before Start has run. The muzzles and lock bars are
        // fetched fresh from the scene before the swap, so calling Init after Start does not undo
        // or double the swap.
        mGameScene = MonoSingleton<gameScene>.Instance;
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        uiCamera = GameObject.Find("UIGame1/Camera").GetComponent<Camera>();
        bg = uiCamera.transform.Find("backCollider").gameObject;
        for (int i = 0; i < 4; i++)
        {
            muzzles[i] = uiCamera.transform.Find("area" + i + "/muzzle");
            lockBars[i] = muzzles[i].transform.Find("lockBar").GetComponent<lockBarObject>();
            lockFishId[i] = -1;
        }
        currentFrame = 0;
        nextBulletColliderType = 0;
        ownDeskIndex = mGameInfo.UserGameInfo.DeskIndex;
        currentMinGunValue = mGameInfo.UserGameInfo.MinGunValue;
        currentGunValue = mGameInfo.UserGameInfo.GunValue;
        if (ownDeskIndex > 1)
        {
            fishObject.isReverse = true;
        }
        else
        {
            fishObject.isReverse = false;
        }
        // Uses the same mirroring as Start. It runs on the freshly found order, so the result is
        // identical however many times Init is called.
        if (ownDeskIndex > 1)
        {
            gameInfo.swap(ref muzzles[0], ref muzzles[2]);
            gameInfo.swap(ref muzzles[1], ref muzzles[3]);
            gameInfo.swap(ref lockBars[0], ref lockBars[2]);
            gameInfo.swap(ref lockBars[1], ref lockBars[3]);
            mainCamera.transform.eulerAngles = new Vector3(90f, 180f, 0);
            GameObject.Find("Plane").transform.eulerAngles = Vector3.zero;
            GameObject.Find("bubble").transform.eulerAngles = new Vector3(0f, 180f, 0);
        }
    }
    /// <summary>
    /// 主循环 作用：【按压发射】、【自动发射】、【发射锁定鱼】
    /// </summary>
    void Update()
    {
        // Counts the seconds since this client's last shot. handleSelfFire resets it to 0, and
        // clickBackCollider and normalLockFire compare it with 1/rate.
        fireDeltaTime += Time.deltaTime;
        if (isPressBg)
        {
            // An AutoFire prop or a special battery takes firing away from the press. The hold is
            // released, and its tempAutoFire loop stops after its current wait.
            if ((mGameInfo.CurrentProp & (int)PropType.AutoFire) != 0 || FishUtil.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
            {
                releaseBackCollider();
            }
            else if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && Input.touchCount == 0)
            {
                // On Android or iOS, a zero touch count means the finger lifted without a release
                // callback, so the hold is ended here.
                releaseBackCollider();
            }
            else
            {
                pressTime += Time.deltaTime;
                // The shot interval is 1/rate. For example, fireRate 4 gives 0.25 s, and FastFire
                // adds one shot per second, giving rate 5 and 0.2 s.
                float rate = FishUtil.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
                if((mGameInfo.CurrentProp & (int)PropType.FastFire) != 0)
                {
                    rate+=1f;
                }
                // Once the hold has lasted at least one interval, the continuous tempAutoFire loop
                // starts once. A short tap therefore fires only through clickBackCollider.
                if (pressTime >= 1f / rate)
                {
                    if(!tempAutoFireStartFlag)
                    {
                        tempAutoFireStartFlag = true;
                        tempAutoFireFlag = true;
                        StartCoroutine(tempAutoFire());
                    }
                }
                // While nothing is locked, the own muzzle keeps following the pointer during the
                // hold.
                if (!isLockFire && (mGameInfo.CurrentProp & (int)PropType.Lock) == 0)
                {
                    muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(Input.mousePosition, ownDeskIndex));
                }
            }
        }
        // The test reads the value before the increment, so when it was 99999 the field briefly
        // becomes 100000 and is then set to 0. The counter therefore cycles through 0..99999.
        if (currentFrame++ == 99999)
        {
            currentFrame = 0;
        }
		
		//强制锁定鱼的代码段
		if (MonoSingleton<fishManager>.Instance!= null) {
			// Every frame, each seat that has a lock on a fish still present in fishTable has its
			// muzzle turned toward the centre of that fish's collider projected to screen space.
			// If the fish has gone from the table, the muzzle stays where it was.
			Dictionary<int, fishObject> mFishTable =  MonoSingleton<fishManager>.Instance.fishTable;
            for (int t = 0; t < 4; t++)
            {
                if (lockFishId[t] > -1 && mFishTable.ContainsKey(lockFishId[t]))
                {
                    Vector3 centerLockPosition = mFishTable[lockFishId[t]].transform.GetComponent<Collider>().bounds.center;
                    Vector2 screenLockPosition = mainCamera.WorldToScreenPoint(centerLockPosition);
                    float direction = caculateBatteryDirection(screenLockPosition, t);
                    muzzles[t].transform.localEulerAngles = new Vector3(0, 0, direction);
                }
            }
		}
    }
    /// <summary>
    /// 按压backGround时的处理
    /// </summary>
   public void pressBackCollider()
    {
        // While the AutoFire prop is active, the autoFire coroutine does the firing, so presses
        // are ignored and no hold begins.
        if ((mGameInfo.CurrentProp & (int)PropType.AutoFire) != 0)
            return;
        nowAutoFireStatue = (mGameInfo.CurrentProp & (int)PropType.AutoFire) == 0 ? true : false;
        isPressBg = true;
        if (!isLockFire && (mGameInfo.CurrentProp & (int)PropType.Lock) == 0)
        {
            // Aims at the NGUI touch position at once, so the barrel turns on the press frame
            // instead of waiting for the next Update.
            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(UICamera.currentTouch.pos, ownDeskIndex));
        }
    }
    /// <summary>
    /// 使用自动发射道具
    /// </summary>
    public void useAutoFireProp()
    {
        // Starts the autoFire loop only when nothing is locked and no loop is already running.
        // autoFire clears isAutoFire when it ends, which lets a later call start it again.
        if (!isLockFire && !isAutoFire)
        {
            isAutoFire = true;
            StartCoroutine(autoFire());
        }
        
    }
    /// <summary>
    /// 释放backGround碰撞体时的处理
    /// </summary>
    public void releaseBackCollider()
    {
        // Resets all hold state. Clearing the start flag lets the next hold start a new
        // tempAutoFire, and clearing tempAutoFireFlag ends the current one.
        isPressBg = false;
        pressTime = 0;
        tempAutoFireFlag = false;
        tempAutoFireStartFlag = false;
    }
    /// <summary>
    /// 拖动 backgrou碰撞体时的处理
    /// </summary>
    /// <param name="go">backgrou碰撞体</param>
    /// <param name="delta">拖动速度</param>
    public void dragBackCollider(GameObject go,Vector2 delta)
    {
        // A drag only turns the muzzle. Firing during the drag comes from the hold logic in Update
        // and tempAutoFire.
        if (isPressBg && !isLockFire && (mGameInfo.CurrentProp & (int)PropType.Lock) == 0)
           muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(UICamera.currentTouch.pos, ownDeskIndex));
    }
    /// <summary>
    /// 协同自动发射的方法
    /// </summary>
    IEnumerator autoFire()
    {
        // The conditions are checked before every shot. The loop ends as soon as the AutoFire prop
        // is removed, a lock starts, the Lock prop is set, or the coins no longer cover a shot.
        // Each pass fires and then waits 1/rate seconds.
        while ((mGameInfo.CurrentProp & (int)PropType.AutoFire) != 0 && !isLockFire && (mGameInfo.CurrentProp & (int)PropType.Lock) == 0 && isBulletEnough())
        {
            handleNormalFire();
            float rate = FishUtil.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
            if((mGameInfo.CurrentProp & (int)PropType.FastFire) != 0)
            {
                rate+=1f;
            }
            yield return new WaitForSeconds(1f/rate);
        }
        // Clears the hold and auto-fire state. If the loop ended for lack of coins, it also
        // switches auto fire off in the game scene and shows the tip panel.
        isPressBg = false;
        isAutoFire = false;
        pressTime = 0;
        if(!isBulletEnough())
        {
            mGameInfo.GameScene.toggelAutoFire(false);
            PanelTipExitVip.Instance.onShow(true);
        }
    }
    /// <summary>
    /// Compares the displayed coin count with the cost of one shot. Battery types 4 and 5 fire
    /// three bullets and so need three times the gun value; for example, gun value 10 needs 30
    /// coins.
    /// </summary>
    private bool isBulletEnough()
    {
        if (mGameInfo.CurrentBatteryType != 4 && mGameInfo.CurrentBatteryType != 5)
            return mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue;
        else
            return mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue * 3;
    }
    /// <summary>
    /// Hold-to-fire loop. On each tick it fires only if the coins suffice, and otherwise keeps
    /// waiting without firing until the hold is released. The rate is read again on every pass, so
    /// a battery or FastFire change applies from the next wait.
    /// </summary>
    IEnumerator tempAutoFire()
    {
        while (tempAutoFireFlag)
        {
            if (isBulletEnough())
            {
                // With the Lock prop, the hold fires at the locked fish through normalLockFire
                // instead of along the muzzle's current angle.
                if ((mGameInfo.CurrentProp & (int)PropType.Lock) != 0)
                {
                    normalLockFire();
                }
                else
                {
                    handleNormalFire();
                }
            }
            float rate = FishUtil.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
            if((mGameInfo.CurrentProp & (int)PropType.FastFire) != 0)
            {
                rate+=1f;
            } 
            yield return new WaitForSeconds(1f/rate);
        }
    }
    /// <summary>
    /// 点击backCollider的处理
    /// </summary>
    public void clickBackCollider()
    {
        // After a special battery's pending shot has been used, clicks are ignored until
        // setBattery clears the flag for this seat.
        if(_isSuperWeaponFiring)
        {
            return;
        }
        // Weapon types 4 and 5 need three times the gun value, as in isBulletEnough; special
        // batteries may fire regardless of coins.
        if ((mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue && mGameScene.WeaponType[ownDeskIndex] != 4 && mGameScene.WeaponType[ownDeskIndex] != 5) || ((mGameScene.WeaponType[ownDeskIndex] == 4 || mGameScene.WeaponType[ownDeskIndex] == 5) && mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue*3) || FishUtil.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
        {
            // With the Lock prop, a click chooses a target fish. Without it, a click fires one
            // shot once the cooldown has passed, and while auto fire runs a click only re-aims the
            // muzzle.
            if ((mGameInfo.CurrentProp & (int)PropType.Lock) != 0)
            {
                setLockFish();
            }
            else if (!isAutoFire)
            {
				float rate = FishUtil.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
                if((mGameInfo.CurrentProp & (int)PropType.FastFire) != 0)
                {
                    rate+=1f;
                }
                // This is a single-shot cooldown. For example, with rate 2 a click within 0.5 s of
                // the previous shot does nothing.
                if (fireDeltaTime > 1f/rate)
                {
                    handleNormalFire();
                }
            }
            else
            {
                muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(UICamera.currentTouch.pos, ownDeskIndex));
            }
        }
        else
        {
            // When the coins cannot cover a shot and no special battery is equipped, the tip panel
            // is shown instead.
            PanelTipExitVip.Instance.onShow(true);
        }
    }
    /// <summary>
    /// 设置锁定的鱼的方法
    /// </summary>
    public void setLockFish()
    {
        // Casts a ray through the touch point, up to 820 units and against the main camera's
        // culling mask. The first hit that is a fish, lockable and on screen becomes the target,
        // and the loop stops there.
        Vector3 pos = UICamera.currentTouch.pos;
        Ray ray = mainCamera.ScreenPointToRay(pos);
        RaycastHit[] hits = Physics.RaycastAll(ray, 820f, mainCamera.cullingMask);
        if (hits.Length > 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.GetComponent<fishObject>() != null || hits[i].collider.GetComponent<FishHitCollider>() != null)
                {
                    Vector3 center = mainCamera.WorldToScreenPoint(hits[i].collider.bounds.center);
                    fishObject fishComponent = hits[i].collider.GetComponent<fishObject>();
                    // A hit may land on a FishHitCollider instead of the fish itself. Its fishO
                    // field gives the owning fish.
                    if (fishComponent == null)
                    {
                        fishComponent = hits[i].collider.GetComponent<FishHitCollider>().fishO;
                    }
                    if(!IsCanLock((int)fishComponent.Type,fishComponent.SpecialType))
                        continue;
                    if (mGameInfo.isFishInScreen(center))
                    {
                        int fishId = fishComponent.Id;
                        // When a lock already exists, only the target changes: an unlock (flag 1)
                        // is sent for the old id, and the running lockFire loop picks up the new
                        // id on its next pass.
                        if (isLockFire)
                        {
                            int oldLockFishId = lockFishId[ownDeskIndex];
                            lockFishId[ownDeskIndex] = fishId;
                            MonoSingleton<fishManager>.Instance.toggleLockBar(ownDeskIndex, fishId,0);
                            Singleton<FishMsgSendMgr>.Instance.SendLockFish(mGameInfo.UserGameInfo.TableId, ownDeskIndex, oldLockFishId, 1);
                            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(center, ownDeskIndex));

                        }
                        else
                        {
                            // The first lock starts the lockFire loop, which keeps running while
                            // the Lock prop is set.
                            MonoSingleton<fishManager>.Instance.toggleLockBar(ownDeskIndex, fishId,0);
                            lockFishId[ownDeskIndex] = fishId;
                            isLockFire = true;
                            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(center, ownDeskIndex));
                            StartCoroutine(lockFire());
                        }
                        // A lock message (flag 0) for the new fish is sent both when a first lock
                        // is made and when the target is switched.
                        Singleton<FishMsgSendMgr>.Instance.SendLockFish(mGameInfo.UserGameInfo.TableId, ownDeskIndex, fishId, 0);
                        break;
                    }
                }
            }
        }
        else
        {
            // If the ray hits nothing, the click falls back to one shot at the current lock.
            // normalLockFire does nothing if no locked fish exists.
            normalLockFire();
        }
    }
    
    /// <summary>
    /// Fish with type below 5, type 21 or 23, or special type 6 cannot be locked. For example, type
    /// 4 returns false, and type 10 with special type 0 returns true.
    /// </summary>
    public bool IsCanLock(int type,int SpecialType)
    {
        if(type>=5 && type != 21 && type!= 23 && SpecialType != 6)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 道具强制改变锁定的鱼的方法
    /// </summary>
    /// <returns><c>true</c>, if lock fish was changed, <c>false</c> otherwise.</returns>
    public bool changeLockFish(int id)
    {
        // fishManager.findLockNeedFish chooses the fish. Its Id is then used as a direct key into
        // fishTable, so that fish is expected to be present in the table.
        Dictionary<int, fishObject> mFishTable = MonoSingleton<fishManager>.Instance.fishTable;

        fishObject fish = MonoSingleton<fishManager>.Instance.findLockNeedFish(id);
        if (fish != null)
        {
            int fishId = fish.Id;
            Vector3 centerLockPosition = mFishTable[fishId].transform.GetComponent<Collider>().bounds.center;
            Vector2 screenLockPosition = mainCamera.WorldToScreenPoint(centerLockPosition);
            if (!isLockFire)
            {
                isLockFire = true;
            }
            lockFishId[ownDeskIndex] = fishId;
            MonoSingleton<fishManager>.Instance.toggleLockBar(ownDeskIndex, fishId,0);
            muzzles[ownDeskIndex].transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(screenLockPosition, ownDeskIndex));
            // Starts lockFire only if it is not already running, so that two loops do not fire at
            // the same lock.
            if (!lockAutoFireRunning)
            {
                StartCoroutine(lockFire());
            }
            Singleton<FishMsgSendMgr>.Instance.SendLockFish(mGameInfo.UserGameInfo.TableId, ownDeskIndex, fishId, 0);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 处理其他玩家发射子弹的逻辑
    /// </summary>
    public void handleSomeoneFire(SynShootFishRs fireInfo)
    {
        // Seats whose battery has not been set up by setBattery yet have no animator, so their
        // shots are skipped.
        if (gunAnimators[fireInfo.posNo] == null)
            return;

        // A value of 1 in lockfishId marks a lock shot. The bullet leaves along the seat's current
        // muzzle angle, which Update keeps turned toward that seat's locked fish.
        if (fireInfo.lockfishId == 1)
        {
            createBullet(muzzles[fireInfo.posNo].transform.localEulerAngles.z, (byte)fireInfo.posNo, (int)fireInfo.paoVal, true,-1);
        }
        else
        {
            // createMinaPaoDan writes the angle as text of angle×10000 in the invariant culture,
            // and multiplying by 0.0001 reverses it. For example, "-452500" gives -45.25°.
            float angel = float.Parse(fireInfo.paodan[0].fPosition, System.Globalization.CultureInfo.InvariantCulture) * 0.0001f;
            muzzles[fireInfo.posNo].transform.localEulerAngles = new Vector3(0f, 0f, angel);
            createBullet(angel, (byte)fireInfo.posNo, (int)fireInfo.paoVal, false,-1);
        }
        // Both the stop and the start use the method name, so a new shot restarts the seat's fire
        // animation instead of running a second copy beside the first.
        StopCoroutine("fireAnimation_" + fireInfo.posNo);
        StartCoroutine("fireAnimation_" + fireInfo.posNo); 
        // For special batteries, the preview object recorded by setBattery is hidden once that
        // seat has fired.
        if(_hideBulletPre.ContainsKey(fireInfo.posNo)&&_hideBulletPre[fireInfo.posNo] !=null)
        {
            _hideBulletPre[fireInfo.posNo].SetActive(false);
        }
    }
    /// <summary>
    /// 处理自己的普通发射
    /// </summary>
    public void handleNormalFire()
    {
        // If a special battery is waiting for its shot, this shot uses it up: the wait flag is
        // cleared, clicks are blocked through _isSuperWeaponFiring, and the 30-second fallback
        // coroutine is stopped.
        if (_isWaitForSpecialFire)
        {
            _isWaitForSpecialFire = false;
            _isSuperWeaponFiring = true;
            StopCoroutine("WaitForSpecialFire");
        }
        float angel = muzzles[ownDeskIndex].transform.localEulerAngles.z;
        handleSelfFire(angel);
    }
    bool _isWaitForSpecialFire = false;
    bool _isSuperWeaponFiring = false;
    /// <summary>
    /// 处理自己的发射（包含普通炮、锁鱼炮、2种超级炮）
    /// </summary>
    /// <param name="angel">角度的度数（Z轴）</param>
    /// <param name="isLock">是否是锁定的发射</param>
    public bool handleSelfFire(float angel, bool isLock = false)
    {
        // Chooses the value of this shot. A special battery gives 0. If the coins cover
        // currentGunValue, that value is used. Otherwise, once the minimum value is affordable,
        // the highest affordable entry in the weapon's row of 12 is taken, searching from index 11
        // down. For example, if the row held 10, 20 and 40 and 35 coins remained, 20 would be
        // used. If even the minimum cannot be paid, the method returns false and nothing changes.
        int GunValue = 0;   //根据实际金钱计算出的炮火的倍数
        int minimumValue = 0;   //最小的发射需要的金钱值
        if (mGameScene.WeaponType[ownDeskIndex] == 4 || mGameScene.WeaponType[ownDeskIndex] == 5)
        {
            minimumValue = currentGunValue * 3;
        }
        else
        {
            minimumValue = currentGunValue;
        }
        if (FishUtil.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
        {
            GunValue = 0;
        }
        else if (mGameInfo.GameScene.currentDisplayCoinCount >= minimumValue)
        {
            GunValue = currentGunValue;
        }
        else if (mGameScene.WeaponType[ownDeskIndex] == 4 || mGameScene.WeaponType[ownDeskIndex] == 5)
        {
            if (mGameInfo.GameScene.currentDisplayCoinCount >= currentMinGunValue * 3)
            {
                for (int t = 11; t >= 0; t--)
                {
                    if (gameConfig.GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], t] * 3 <= mGameInfo.GameScene.currentDisplayCoinCount)
                    {
                        GunValue = gameConfig.GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], t];
                        break;
                    }
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (mGameInfo.GameScene.currentDisplayCoinCount >= currentMinGunValue)
            {
                for (int t = 11; t >= 0; t--)
                {
                    if (gameConfig.GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], t] <= mGameInfo.GameScene.currentDisplayCoinCount)
                    {
                        GunValue = gameConfig.GameData.WeaponGunValue[mGameScene.WeaponType[ownDeskIndex], t];
                        break;
                    }
                }
            }
            else
            {
                return false;
            }
        }
        // The cost is checked against UserSelf.CoinCount, not the displayed count, and is tripled
        // for types 4 and 5. The method returns false before any animation, coin deduction or id
        // use.
        long cost = mGameScene.WeaponType[ownDeskIndex] == 4 || mGameScene.WeaponType[ownDeskIndex] == 5 ? 3 * GunValue : GunValue;
        if (mGameInfo.UserSelf.CoinCount < cost)
        {
            return false;
        }

        // From here on the shot is committed: the animation restarts, the cooldown is reset, the
        // coins are deducted and the UI is updated, and then ids are allocated and the bullets are
        // spawned.
        StopCoroutine("fireAnimation_" + ownDeskIndex);
        StartCoroutine("fireAnimation_" + ownDeskIndex);
        fireDeltaTime = 0f;
        mGameInfo.UserSelf.CoinCount -= cost;
        mGameInfo.GameScene.updateUserInfo(ownDeskIndex, gameConfig.userInfoChangeType.CoinChanged, -cost);
        // The first id is taken before the increment. For three-bullet types, createMinaPaoDan
        // uses two more ids, giving three consecutive ids. For example, starting at 9999 the ids
        // are 9999, 10000 and 0, matching the ids createBullet computes.
        int firstBulletId = mBulletId;
        plusBulletId();
        createBullet(angel, ownDeskIndex, GunValue, isLock, firstBulletId);
        PBPaoDan[] paodanArry;
        // A special battery sends gun value 0 and the special battery type as paoType. Otherwise
        // the own seat's weapon type is sent.
        if (FishUtil.IsSpecialBattery(mGameInfo.CurrentSpecialBatteryType))
        {
            GunValue = 0;
            paodanArry = createMinaPaoDan(angel, firstBulletId, mGameInfo.CurrentSpecialBatteryType);
        }
        else
        {
            paodanArry = createMinaPaoDan(angel, firstBulletId, mGameInfo.GameScene.WeaponType[mGameInfo.UserGameInfo.DeskIndex]);
        }

        // Type 4 registers the third bullet's id with three times the gun value. Every other type
        // registers the first id with GunValue.
        if (mGameScene.WeaponType[ownDeskIndex] == 4)
        {
            Singleton<BulletIDHelper>.Instance.AddInfo(paodanArry[2].paodanId, 3 * GunValue);
        }
        else
        {
            Singleton<BulletIDHelper>.Instance.AddInfo(paodanArry[0].paodanId, GunValue);
        }
        // Sends the table, seat, value, bullet count and bullet list, and sets the lock flag to 1
        // for lock shots and 0 otherwise.
        Singleton<FishMsgSendMgr>.Instance.SendShootFish(mGameInfo.UserGameInfo.TableId, ownDeskIndex, GunValue, (byte)paodanArry.Length, paodanArry, isLock ? 1 : 0, 1);
        if (_hideBulletPre.ContainsKey(ownDeskIndex) && _hideBulletPre[ownDeskIndex] != null)
        {
            _hideBulletPre[ownDeskIndex].SetActive(false);
        }
        
        MonoSingleton<soundManager>.Instance.playFireSound(mGameScene.WeaponType[ownDeskIndex]);
        return true;
    }
	/// <summary>
	/// 计算子弹的初始的位置
	/// </summary>
	/// <returns>子弹的初始的位置</returns>
	/// <param name="deskIndex">.</param>
	/// <param name="bulletIndex">是否包含激光炮组成的3颗激光弹的1颗（bulletIndex为[0,1,2])</param>
     private Vector3 caculateBulletStartPos(byte deskIndex,int bulletIndex)
    {
        // Places the bullet in the muzzle's local space. The middle bullet sits at (0, L), and the
        // side bullets 0 and 2 sit at (-40, L-10) and (40, L-10). The point is projected through
        // the UI camera to the screen and back into the 3D scene 20 units in front of the main
        // camera, so the bullet appears under the 2D barrel.
        Vector3 fireStartPos;
        float paoGuanLength = FishUtil.GetWeaponInfoById(mGameScene.WeaponType[deskIndex]).BulletRelativeMuzzlePos;
        if (bulletIndex == 1)
        {
           fireStartPos = muzzles[deskIndex].transform.TransformPoint(new Vector3(0, paoGuanLength, 0));
        }
        else if(bulletIndex == 0)
        {
           fireStartPos = muzzles[deskIndex].transform.TransformPoint(new Vector3(-40, paoGuanLength-10, 0));
        }
        else
        {
          fireStartPos = muzzles[deskIndex].transform.TransformPoint(new Vector3(40, paoGuanLength-10, 0));
        }
        Vector3 screenPos = uiCamera.WorldToScreenPoint(fireStartPos);
        return mainCamera.ScreenToWorldPoint(screenPos + Vector3.forward * 20);

    }
    /// <summary>
    /// 根据触摸的位置计算炮台枪口的方向（角度）
    /// </summary>
    /// <returns>炮台枪口的方向（角度）</returns>
    /// <param name="touchPos">触摸的位置.</param>
    /// <param name="deskIndex">.</param>
    public float caculateBatteryDirection(Vector3 touchPos, int deskIndex)
    {
        // Projects the muzzle through NGUI's current camera and takes atan(dx/dy) in degrees,
        // negated. For example, a touch 100 px right of and 100 px above the muzzle gives t=1,
        // 45°, and so -45°. A touch level with the muzzle gives an infinite t and a result of
        // ±90°.
        var screenPos = UICamera.currentCamera.WorldToScreenPoint(muzzles[deskIndex].transform.position);
        float t = (touchPos.x - screenPos.x) / (touchPos.y-screenPos.y);
        float radians = Mathf.Atan(t);
        float direction = radians*180f/3.14159f;
        direction = -direction;
        // The 180° correction depends on whether the viewer and the target seat are on the same
        // side: both 0..1 or both 2..3. For the same side the correction applies when the touch is
        // below the muzzle, and for the opposite side when it is above. For example, dx=100 and
        // dy=-100 gives 45°, then -135°, which is clamped to -90°.
        if (ownDeskIndex <= 1)
        {
            if (deskIndex <= 1)
            {
                if (touchPos.y < screenPos.y)
                {
                    if (touchPos.x < screenPos.x)
                    {
                        direction += 180f;
                    }
                    else
                    {
                        direction -= 180f;
                    }
                }
            }
            else
            {
                if (touchPos.y > screenPos.y)
                {
                    if (touchPos.x < screenPos.x)
                    {
                        direction -= 180f;
                    }
                    else
                    {
                        direction += 180f;
                    }
                }
            }
        }
        else
        {
            if (deskIndex > 1)
            {
                if (touchPos.y < screenPos.y)
                {
                    if (touchPos.x < screenPos.x)
                    {
                        direction += 180f;
                    }
                    else
                    {
                        direction -= 180f;
                    }
                }
            }
            else
            {
                if (touchPos.y > screenPos.y)
                {
                    if (touchPos.x < screenPos.x)
                    {
                        direction -= 180f;
                    }
                    else
                    {
                        direction += 180f;
                    }
                }
            }
        }
        // The clamp keeps the barrel within ±90° of its rest direction.
        if (direction >= 90f)
        {
            direction = 90f;
        }
        else if (direction <= -90f)
        {
            direction = -90f;
        }
        return direction;
    }
    /// <summary>
    /// 根据参数创建子弹
    /// </summary>
    /// <param name="angel"></param>
    /// <param name="deskIndex"></param>
    /// <param name="value"></param>
    /// <param name="isLock"></param>
    private void createBullet(float angel, byte deskIndex, int value, bool isLock,int bulletId)
    {
        // Types 4 and 5 fire three bullets at angle+10, angle and angle-10 for t=0,1,2, with ids
        // wrapped past 10000 in the same way as plusBulletId. Other players' shots pass -1, so
        // their three bullets get ids -1, 0 and 1.
        if (mGameScene.WeaponType[deskIndex] == 4 || mGameScene.WeaponType[deskIndex] == 5)
        {
            for (int t = 0; t < 3; t++)
            {
                float direction = angel + (1 - t) * 10;
                int newBulletId = bulletId + t > 10000 ? bulletId + t - 10000 - 1 : bulletId + t;
                spawnBullet(direction, deskIndex, value, isLock, newBulletId,t);
                    
            }
        }
        else
        {
            spawnBullet(angel, deskIndex, value, isLock, bulletId,1);
        }
    }

    /// <summary>
    /// 产生子弹
    /// </summary>
    /// <param name="angel">弹道偏向角度</param>
    /// <param name="deskIndex">玩家桌位</param>
    /// <param name="value">子弹价值</param>
    /// <param name="isLock">是否是锁定子弹</param>
    /// <param name="bulletId">子弹ID</param>
    /// <param name="bulletIndex">
    /// 子弹的序号 0（左） 1(中) 2(右)
    /// 一般的炮口有1颗子弹用到
    /// 激光独有3颗，可组成一个完整的三角激光弹
    /// </param>
    /// <param name="ItemId">道具的Id（-1的时候为普通子弹）</param>
    /// <param name="bombSpeed">子弹的飞行速度（大于0时替代默认速度）</param>
    /// <param name="disTime">子弹的消失时间</param>
    private void spawnBullet(float angel, byte deskIndex, int value, bool isLock,int bulletId,int bulletIndex = 1,int ItemId = -1,float bombSpeed = -1f,float disTime = -1f)
    {
        // Only ItemId -1 spawns a bullet. Any other item id returns before anything is spawned.
        Quaternion q = new Quaternion();
        Vector3 bulletDir = Vector3.forward;
        int bulletType = 0;
        Transform bullet = null;
        if (ItemId == -1)
        {
            bulletType = mGameScene.WeaponType[deskIndex];
            // Takes an instance from the PathologicalGames "bulletPool". Special battery types are
            // first mapped to a prefab index.
            bullet = PoolManager.Pools["bulletPool"].Spawn(GetBulletPrefab(bulletType));
        }
        else
        {
            return;
        }
        // X at 90° lays the bullet flat in the scene. Seats 2 and 3 add 180° to its facing and
        // reverse the base direction, because they fire from the other edge.
        bullet.localEulerAngles = new Vector3(90f, 0, angel);
        if (deskIndex>1)
        {
            bulletDir = -bulletDir;
            bullet.localEulerAngles = new Vector3(90f, 0, angel+180);

        }
        // The movement direction is forward, or backward for seats above 1, rotated by -angle
        // about the Y axis. For example, angle 30 at seat 0 turns forward by -30° about Y.
        q.eulerAngles = new Vector3(0, -angel, 0);
        bulletDir = q * bulletDir;
        bullet.position = caculateBulletStartPos(deskIndex,bulletIndex);
        // The speed comes from the weapon info. A positive bombSpeed overrides it, and the default
        // of -1 leaves it unchanged.
        float _speed = FishUtil.GetWeaponInfoById(mGameScene.WeaponType[deskIndex]).BulletBaseSpeed;
        if (bombSpeed > 0)
        {
            _speed = bombSpeed;
        }
        // Each bullet carries its seat's current lockFishId, which is -1 when that seat has
        // nothing locked.
        bullet.GetComponent<bulletObject>().init(bulletDir.normalized, _speed, value, deskIndex, isLock, lockFishId[deskIndex],bulletType,bulletId,disTime);
    }

    /// <summary>
    /// 重置枪口开火动画到开始
    /// </summary>
    /// <param name="index">游戏玩家对应的桌位</param>
    void resetFireAnimationToBegin(int index)
    {
        // Turns the particle off and then back on through gunFireAnimation so the effect restarts.
        // The "fire" state replays from time 0, and Update(0) applies it at once.
        if (gunFireParticle[index, 0] != null) gunFireParticle[index, 0].SetActive(false);
        StartCoroutine(gunFireAnimation(index));
        if (gunAnimators[index] != null)
        {
            gunAnimators[index].Play(Animator.StringToHash("Base Layer.fire"), 0, 0f);
            gunAnimators[index].Update(0f);
        }
    }

    /// <summary>
    /// 协同枪口开火动画的方法
    /// </summary>
    /// <param name="index">游戏玩家对应的桌位</param>
    IEnumerator gunFireAnimation(int index)
    {
        // Re-enables the seat's particle if one exists. The 0.1-second wait has nothing after it.
        GameObject go = gunFireParticle[index, 0];
        if(go)
        {
            go.SetActive(true);
        }
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// There is one coroutine per seat so that each can be stopped and started by the name
    /// "fireAnimation_"+index. It waits until the fire state's normalized time reaches 1 and then
    /// switches to "wait", which requires setBattery to have set the animator.
    /// </summary>
    IEnumerator fireAnimation_0()
    {
        int index = 0;
        resetFireAnimationToBegin(index);
        while (gunAnimators[index].GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
           yield return null;
        }
        gunAnimators[index].Play(Animator.StringToHash("Base Layer.wait"));    
    }
    IEnumerator fireAnimation_1()
    {
        int index = 1;
        resetFireAnimationToBegin(index);
        while (gunAnimators[index].GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            yield return null;
        }
        gunAnimators[index].Play(Animator.StringToHash("Base Layer.wait"));    
    }
    IEnumerator fireAnimation_2()
    {
        int index = 2;
        resetFireAnimationToBegin(index);
        while (gunAnimators[index].GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            yield return null;
        }
        gunAnimators[index].Play(Animator.StringToHash("Base Layer.wait"));    
    }
    IEnumerator fireAnimation_3()
    {
        int index = 3;
        resetFireAnimationToBegin(index);
        while (gunAnimators[index].GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            yield return null;
        }
        gunAnimators[index].Play(Animator.StringToHash("Base Layer.wait"));    
    }

    /// <summary>
    /// 处理某个玩家退出游戏后的逻辑
    /// </summary>
    /// <param name="index">游戏玩家对应的桌位</param>
    public void handleSomeoneQuit(int index)
    {
        // Clears the seat's lock so Update stops aiming that muzzle, and stops its fire animation.
        lockFishId[index] = -1;
        StopCoroutine("fireAnimation_" + index);
    }
    /// <summary>
    ///  UITweener 播放结束时的回调：重置动画并隐藏对应物体
    /// </summary>
    public void gunFireTweenEnd()
    {
        // UITweener.current is the NGUI tween whose finish triggered this callback. It is rewound
        // before being hidden so it plays from the start next time.
        UITweener tween = UITweener.current;
        tween.ResetToBeginning();
        tween.gameObject.SetActive(false);
    }
    /// <summary>
    /// 普通锁定发射的方法
    /// </summary>
    void normalLockFire()
    {
        // Fires a single lock shot at the own locked fish if it still exists and the cooldown has
        // passed. Unlike lockFire, it does not check whether the fish is on screen.
        Dictionary<int, fishObject> mFishTable = MonoSingleton<fishManager>.Instance.fishTable;
        int fishId = -1;
        fishId = lockFishId[ownDeskIndex];
        if (mFishTable.ContainsKey(fishId))
        {
            Vector3 centerLockPosition = mFishTable[fishId].transform.GetComponent<Collider>().bounds.center;
            Vector2 screenLockPosition = mainCamera.WorldToScreenPoint(centerLockPosition);
        //    判断锁定的鱼是否存在，存在的话计算锁定的方向角度
            if (mFishTable.ContainsKey(fishId))
            {
                float direction = caculateBatteryDirection(screenLockPosition, ownDeskIndex);
                float rate = FishUtil.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
                if((mGameInfo.CurrentProp & (int)PropType.FastFire) != 0)
                {
                    rate+=1f;
                }
                if (fireDeltaTime > 1f/rate)
                {
                    handleSelfFire(direction,true);
                }
            }
        }
    }
    /// <summary>
    /// 锁定自动连续发射的方法
    /// </summary>
    /// <returns>协同.</returns>
    IEnumerator lockFire()
    {
        // Keeps the lock while the Lock prop is set, firing once per interval. The loop breaks
        // when the fish leaves the table. It fires only if the fish is on screen, the AutoFire
        // prop is on and the coins suffice. If the coins fall short, auto fire is switched off.
        // Without AutoFire the loop only holds the lock, and shots come from a hold or a click.
        // The table reference is read once before the loop.
        Dictionary<int,fishObject> mFishTable = MonoSingleton<fishManager>.Instance.fishTable;
        int fishId = -1;
        while ((mGameInfo.CurrentProp & (int)PropType.Lock) != 0)
        {
            lockAutoFireRunning = true;
            fishId = lockFishId[ownDeskIndex];
//            判断锁定的鱼是否存在
            if (mFishTable.ContainsKey(fishId))
            {
                Vector3 centerLockPosition = mFishTable[fishId].transform.GetComponent<Collider>().bounds.center;
                Vector2 screenLockPosition = mainCamera.WorldToScreenPoint(centerLockPosition);
//            判断锁定的鱼是否在屏幕内
                if (mGameInfo.isFishInScreen(screenLockPosition))
                {
//               计算发射的角度方向
                    float direction =  caculateBatteryDirection(screenLockPosition, ownDeskIndex);
//                  有道具并且金钱够则继续发射
                    if ((mGameInfo.CurrentProp & (int)PropType.AutoFire) != 0 && mGameInfo.GameScene.currentDisplayCoinCount >= currentGunValue)
                    {
                        handleSelfFire(direction,true);
                    }
//                   没有钱则关闭道具
                    else if (mGameInfo.GameScene.currentDisplayCoinCount < currentGunValue)
                    {
                        mGameInfo.GameScene.toggelAutoFire(false);
                    }
                }
             }
            else
            {
                break;
            }
            float rate = FishUtil.GetWeaponInfoById(mGameInfo.CurrentBatteryType).fireRate;
            if((mGameInfo.CurrentProp & (int)PropType.FastFire) != 0)
            {
                rate+=1f;
            }
            yield return new WaitForSeconds(1f / rate);
        }
        // Clears the lock state and hands firing back to autoFire if its prop is still set, then
        // sends an unlock for the last fish. fishManager is told only if the locked fish still
        // exists, for example when the Lock prop ran out before the fish left.
        lockAutoFireRunning = false;
        isLockFire = false;
//  判断连续发射道具是否还存在，存在的话就继续按道具的状态发射
        if ((mGameInfo.CurrentProp & (int)PropType.AutoFire) != 0)
        {
            useAutoFireProp();
        }
        Singleton<FishMsgSendMgr>.Instance.SendLockFish(mGameInfo.UserGameInfo.TableId, ownDeskIndex, fishId, 1);
        if (mFishTable.ContainsKey(lockFishId[ownDeskIndex]))
        {
            lockFishId[ownDeskIndex] = -1;
            MonoSingleton<fishManager>.Instance.hanleLockFish(ownDeskIndex,fishId, 1);
        }
        lockFishId[ownDeskIndex] = -1;
    }
    /// <summary>
    /// 处理某个玩家锁定鱼的方法
    /// </summary>
    public void handleLockFish(int deskIndex,int fishId,int flag)
    {
        // A flag of 0 sets another seat's lock and any other value clears it. Update then aims
        // that seat's muzzle from the stored id.
        if (flag == 0)
        { 
             lockFishId[deskIndex] = fishId;
        }
        else
        {
            lockFishId[deskIndex] = -1;
        }
    }
    /// <summary>
    /// 设置每一游戏玩家对应的炮台
    /// </summary>
    /// <param name="deskIndex">桌位</param>
    /// <param name="batteryIndex">加载的炮台编号</param>
    public void setBattery(int deskIndex, int batteryIndex)
    {
        // A null muzzle means the lookups have not run yet, so Init fills them before the battery
        // is attached.
        if (muzzles[deskIndex] == null)
        {
            Init();
        }
        // Moves the muzzle under the parent the game scene gives for this seat and battery, resets
        // its rotation, and records the seat's weapon type for later shots.
        muzzles[deskIndex].parent = mGameInfo.GameScene.GetMuzzlesParent(deskIndex, batteryIndex);
        muzzles[deskIndex].transform.localEulerAngles = new Vector3(0, 0, 0);
        mGameScene.WeaponType[deskIndex] = batteryIndex;
        Transform child = null;
        for (int i = 0; i < muzzles[deskIndex].childCount; i++)
        {
            child = muzzles[deskIndex].GetChild(i);
            if (child.name == "battery")
            {
                // Unity delays Destroy until the end of the frame, so the child count stays valid
                // while the loop removes any old "battery" children.
                Destroy(child.gameObject);
            }
        }
        GameObject batteryGO = GetBatterGO(batteryIndex);
        Global.Instance.G_Debug_Log("初始化炮台................." + batteryIndex);
        batteryGO.name = "battery";
        gunAnimators[deskIndex] = batteryGO.GetComponent<Animator>();
        // The flash and particle references are cleared first, because battery types that do not
        // set them would otherwise keep the previous battery's objects.
        gunFireTa[deskIndex, 1] = null;
        gunFireTa[deskIndex, 2] = null;
        gunFireParticle[deskIndex, 0] = null;

        // Types 0–3 have one muzzle flash and types 4 and 5 have three, named gunFire0..2. The
        // special batteries instead record the object that is hidden after each shot, replacing
        // the entry if one already exists for the seat.
        switch (batteryIndex)
        {
            case 0:
            case 1:
            case 2: 
            case 3:
                gunFireTa[deskIndex, 0] = batteryGO.transform.Find("gunFire").GetComponent<TweenAlpha>();
                gunFireParticle[deskIndex, 0] = batteryGO.transform.Find("particle").gameObject;
                break;
            case 4:
            case 5:
                for (int i = 0; i < 3; i++)
                {
                    Global.Instance.G_Debug_Log("PaoIdx" + batteryIndex + ":" + i);
                    gunFireTa[deskIndex, i] = batteryGO.transform.Find("gunFire" + i).GetComponent<TweenAlpha>();
                }
                gunFireParticle[deskIndex, 0] = batteryGO.transform.Find("particle").gameObject;
                break;
            case Defines.SpecialBatteryType.chaoneng:
                if (_hideBulletPre.ContainsKey(deskIndex))
                {
                    _hideBulletPre[deskIndex] = batteryGO.transform.Find("paotong/paoguan/lightning_ball").gameObject;
                }
                else
                {
                    _hideBulletPre.Add(deskIndex, batteryGO.transform.Find("paotong/paoguan/lightning_ball").gameObject);
                }
                break;
            case Defines.SpecialBatteryType.zuantou:
                if (_hideBulletPre.ContainsKey(deskIndex))
                {
                    _hideBulletPre[deskIndex] = batteryGO.transform.Find("paotong/paoguan").gameObject;
                }
                else
                {
                    _hideBulletPre.Add(deskIndex, batteryGO.transform.Find("paotong/paoguan").gameObject);
                }
                break;
            default:
                break;
        }
        // The battery takes the muzzle's layer so the same camera draws it. Its position and scale
        // come from ':'-separated text in the weapon info.
        batteryGO.transform.parent = muzzles[deskIndex];
        batteryGO.transform.localEulerAngles = new Vector3(270f, 0, 0);
        batteryGO.layer = muzzles[deskIndex].gameObject.layer;
        batteryGO.transform.localPosition = FishUtil.StrToVector3(FishUtil.GetWeaponInfoById(batteryIndex).BatteryPos, ':');
        batteryGO.transform.localScale = FishUtil.StrToVector3(FishUtil.GetWeaponInfoById(batteryIndex).BatteryScale, ':');

        // Switching to any battery unblocks clicks for this client's seat. A special battery also
        // shows its tween and starts a 30-second wait, after which it fires by itself unless the
        // player fires first.
        if (deskIndex == mGameInfo.UserGameInfo.DeskIndex) _isSuperWeaponFiring = false;
        if(FishUtil.IsSpecialBattery(batteryIndex) && deskIndex == mGameInfo.UserGameInfo.DeskIndex)
        {
            mGameInfo.GameScene.ShowOweSuperWeaponTween();
            _isWaitForSpecialFire = true;
            StartCoroutine("WaitForSpecialFire");
        }
    }

    /// <summary>
    /// Started by name so that handleNormalFire can stop it by name. If the player fires first, the
    /// flag is already false and nothing happens.
    /// </summary>
    IEnumerator WaitForSpecialFire()
    {
        yield return new WaitForSeconds(30f);
        if (_isWaitForSpecialFire)
        {
            handleNormalFire();
        }
    }
    /// <summary>
    /// 移动指定桌位的炮台
    /// </summary>
    /// <param name="deskIndex">桌位</param>
    public void moveBattery(int deskIndex)
    {
        // Moves the muzzle's parent to local position (-250, -360, 0) over 0.5 s with linear
        // easing.
        iTween.MoveTo(muzzles[deskIndex].parent.gameObject, iTween.Hash("position", new Vector3(-250, -360, 0), "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true));
    }
    /// <summary>
    /// 记录发射的子弹的ID值
    /// </summary>
    private void plusBulletId()
    {
        // Keeps ids in 0..10000, so 10000 moves on to 0.
        mBulletId++;
        if (mBulletId > 10000)
        {
            mBulletId = 0;
        }
    }
    /// <summary>
    /// 创建炮弹的数据（用于发送给服务器）
    /// </summary>
    /// <returns>The mina pao dan.</returns>
    /// <param name="angel">弧度偏转角度</param>
    /// <param name="bulletId">炮弹ID值</param>
    private PBPaoDan[] createMinaPaoDan(float angel, int bulletId, int paoType = -1)
    {
        // The angle is sent as text of angle×10000 in the invariant culture, for example 12.5°
        // becomes "125000". handleSomeoneFire reverses this with ×0.0001.
        PBPaoDan pao1 = new PBPaoDan();
        pao1.fPosition = (angel * 10000f).ToString(System.Globalization.CultureInfo.InvariantCulture);
        pao1.paodanId = bulletId;
        pao1.paoType = paoType;
        // Three-bullet types add two more entries with the next ids and advance mBulletId past
        // each one, so the next shot starts after them.
        if (mGameScene.WeaponType[ownDeskIndex] == 4 || mGameScene.WeaponType[ownDeskIndex] == 5)
        {
            PBPaoDan pao2 = new PBPaoDan();
            pao2.fPosition = (angel * 10000f).ToString(System.Globalization.CultureInfo.InvariantCulture);
            pao2.paodanId = mBulletId;
            pao2.paoType = paoType;
            plusBulletId();
            PBPaoDan pao3 = new PBPaoDan();
            pao3.fPosition = (angel * 100000f).ToString(System.Globalization.CultureInfo.InvariantCulture);
            pao3.paodanId = mBulletId;
            pao3.paoType = paoType;
            plusBulletId();
            return new PBPaoDan[] { pao1, pao2, pao3 };
        }
        return new PBPaoDan[] { pao1 };
    }
    
    /// <summary>
    /// Returns unless the type is a bomb prop. It takes the third bomb effect prefab from the pool,
    /// places it flat at the bullet position, shakes the camera and plays the bomb sound. The
    /// effect is returned to the pool after 1.5 s.
    /// </summary>
    public void ShowBombPar(Vector3 bulletPos, int type,int index)
    {
        if (!FishUtil.IsBombProp(type))
            return;
        float delayTime = 0;
        // 使用超级炸弹子弹
       

        Transform bombParticle = PoolManager.Pools["bulletPool"].Spawn(specialBombParticlePrefab[2]);
        bombParticle.eulerAngles = new Vector3(90, 0f, 0);
        bombParticle.position = bulletPos;
        delayTime = 1.5f;        
        StartCoroutine(DespawnSpecialBomb(delayTime, type, index,bombParticle));
        CameraShake.getInstance().ShakeCamera = true;
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.Bomb, 1f);
    }
    /// <summary>
    /// Returns the effect to the pool after the delay, and shows the reward dialog only when the
    /// bomb came from this client's seat.
    /// </summary>
    private IEnumerator DespawnSpecialBomb(float delayTime,int type,int index,Transform despawnTrans)
    {
        yield return new WaitForSeconds(delayTime);

        PoolManager.Pools["bulletPool"].Despawn(despawnTrans);
        if (index == mGameInfo.UserGameInfo.DeskIndex)
        {
            BombRewardUI.Instance.ShowDlg();
        }
    }
    /// <summary>
    /// Special battery types are mapped to a prefab index first. Types other than 0, 4 and 5 are
    /// logged, but the prefab at that index is still instantiated.
    /// </summary>
    private GameObject GetBatterGO(int type)
    {
        if (FishUtil.IsSpecialBattery(type))
        {
            type = FishUtil.ChangeSpecialBatteryIndex(type);
        }
        if ((type != 0 && type != 4 && type != 5))
        {
            Debug.Log("错误的炮类型:" + type);
            
        }
        return Instantiate(batteryPrefab[type]) as GameObject;
    }
    /// <summary>
    /// Uses the same special-type mapping as GetBatterGO before indexing bulletPrefab.
    /// </summary>
    private Transform GetBulletPrefab(int type)
    {
        if (FishUtil.IsSpecialBattery(type))
        {
            type = FishUtil.ChangeSpecialBatteryIndex(type);
        }
        return bulletPrefab[type];
    }
    /// <summary>
    /// Uses the same mapping and returns the net prefab for the given weapon type.
    /// </summary>
    public Transform GetFishNetPrefab(int type)
    {
        if (FishUtil.IsSpecialBattery(type))
        {
            type = FishUtil.ChangeSpecialBatteryIndex(type);
        }
        return fishNetPrefab[type];
    }
}
