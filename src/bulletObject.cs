/*
 * A pooled projectile that moves each frame across a flat playfield, reflects off the screen
 * edges, can steer toward one locked fish, and raycasts straight down to find fish beneath it.
 * init must run after each spawn to reset per-shot state, while Start caches the bullet and fish
 * manager singletons once per instance. Update bounces, steers, checks collisions and then moves
 * the bullet. When the bullet belongs to the local desk, checkCollider collects the fish it hit,
 * adds fish caught by any boom fish among them, drops repeated group fish, and sends the hit to
 * the server while online. The bullet goes back to "bulletPool" on a hit, or after a delay for
 * bomb props.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using M2Fish;
using gprotocol = protos.GPBMsgDefine;
using pprotocol = protos.PBMsgDefine;
using protos.FishNet;
using AppD;  // 调试模块

public class bulletObject : MonoBehaviour {
    private gameInfo mGameInfo = gameInfo.getInstance();
    /// <summary>
    /// Stays 9999 until init or the BulletId setter replaces it; it is the bullet id sent in the
    /// hit message.
    /// </summary>
    private int mBulletId = 9999;  // 设置初始子弹ID

    /// <summary>
    /// Successive init calls alternate this between 0 and 1 through the shared
    /// bulletManager.nextBulletColliderType toggle.
    /// </summary>
    private byte mColliderType;  //default is 0
    private bulletManager mBmr;
    private fishManager mFmr;

    private Vector3 mDirection;
    private float mSpeed;
    private int mValue;
    private byte mIndex;
    private bool mIsLock = false;
    private int mLockFishId;
    private int mType;  // type_define.h中的武器id或道具id
    private bool mStartTurn = false;
    /// <summary>
    /// Keys are the ids of fish already hit by an unlocked bullet and the values are always 0, so a
    /// fish the bullet is still passing over counts only once.
    /// </summary>
    private Dictionary<int, int> mHasCollideFish = new Dictionary<int, int>();  //gave the no-lock bullet the touch fish , else all fish touch will full bullet with no lock
    /// <summary>
    /// How many distinct fish an unlocked bullet may hit before it despawns: 255 for bomb props, 2
    /// for the net gun and 1 otherwise.
    /// </summary>
    private byte mMaxCollider;

    public int Index
    {
        get { return mIndex; }
    }

    public bool IsLock
    {
        set { mIsLock = value; }
    }

    public int BulletId
    {
        set { mBulletId = value; }
    }

    /// <summary>
    /// disTime is used only by bomb props, as the delay before they explode.
    /// </summary>
    public void init(Vector3 direction, float speed, int value, byte index, bool isLock, int lockFishId, int type, int bulletId, float disTime)
    {
        // Example: if the manager's toggle is 0, this bullet takes type 0 and the next bullet to
        // be initialised takes type 1.
        if (bulletManager.Instance.nextBulletColliderType == 0)
        {
            mColliderType = 0;
            bulletManager.Instance.nextBulletColliderType = 1;
        }
        else
        {
            mColliderType = 1;
            bulletManager.Instance.nextBulletColliderType = 0;
        }

        mDirection = direction;
        mSpeed = speed;
        mValue = value;
        mIndex = index;
        mIsLock = isLock;
        mLockFishId = lockFishId;
        mType = type;
        mBulletId = bulletId;  // 设置为传过来的子弹ID

        if (isLock)
        {
            // A bullet whose target is no longer in fishTable becomes unlocked and flies straight;
            // otherwise it registers in the fish's LockBullets.
            if (fishManager.Instance.fishTable.ContainsKey(lockFishId))
            {
                fishManager.Instance.fishTable[lockFishId].LockBullets.Add(this);
            }
            else
            {
                mIsLock = false;
            }

            // These two weapons keep their launch direction for 0.1 s, until waitTurn sets
            // mStartTurn, and only then start steering in Update.
            if (mType == (int)WeaponKind.TI_ACE_KING || mType == (int)WeaponKind.TI_SKILL_AOE)
            {
                mStartTurn = false;
                StartCoroutine(waitTurn());
            }

        }

        // Cleared here because a pooled bullet keeps the hit list from its previous shot.
        mHasCollideFish.Clear();

        // A bomb prop is not removed by hits; BombFinish shows the explosion and despawns it after
        // disTime.
        if (FishUtil.IsBombProp(mType))
        {
            mMaxCollider = 255;
            StartCoroutine(BombFinish(disTime));
        }
        else if (mType == (int)WeaponKind.BATTERY_NETGUN)
        {
            mMaxCollider = 2;
        }
        else
        {
            mMaxCollider = 1;
        }

    }

    /// <summary>
    /// 炸弹在一定是时间后爆炸
    /// </summary>
    /// <returns></returns>
    private IEnumerator BombFinish(float disTime)
    {
        yield return new WaitForSeconds(disTime);
        mBmr.ShowBombPar(transform.position, mType, mIndex);
        PoolManager.Pools["bulletPool"].Despawn(transform);
    }

    /// <summary>
    /// Start runs once per instance, so the cached managers stay valid when the pool reuses the
    /// object.
    /// </summary>
    public void Start()
    {

        mBmr = bulletManager.Instance;
        mFmr = fishManager.Instance;
    }


    void Update()
    {
        // Only one axis is flipped per frame because of the else-if. Example: beyond maxRight with
        // direction (0.6, 0, 0.8) becomes (-0.6, 0, 0.8). At a corner, z flips on the next frame
        // if the bullet is still outside.
        if (!mGameInfo.isInScreen(transform.position))
        {
            if ((transform.position.x < gameConfig.ScreenEdge.maxLeft && mDirection.x < 0) || (transform.position.x > gameConfig.ScreenEdge.maxRight && mDirection.x > 0))
            {
                mDirection = new Vector3(-mDirection.x, 0, mDirection.z);
            }
            else if ((transform.position.z < gameConfig.ScreenEdge.maxBack && mDirection.z < 0) || (transform.position.z > gameConfig.ScreenEdge.maxForward && mDirection.z > 0))
            {
                mDirection = new Vector3(mDirection.x, 0, -mDirection.z);
            }

            setRotation(mDirection);

            // A drill bullet shakes the camera on every frame it spends outside the screen.
            if (FishUtil.IsSpecialBattery(mType) && mType == (int)WeaponKind.TI_SKILL_DRILL)
            {
                CameraShake.getInstance().ShakeCamera = true;
            }
        }

        if (mIsLock && mFmr.fishTable.ContainsKey(mLockFishId))
        {
            // Other lock weapons steer at once; ACE_KING and SKILL_AOE wait for mStartTurn.
            if ((mType != (int)WeaponKind.TI_ACE_KING && mType != (int)WeaponKind.TI_SKILL_AOE) || mStartTurn)
            {
                Vector3 position = mFmr.fishTable[mLockFishId].GetComponent<Collider>().bounds.center;

                if (mGameInfo.isInScreen(position))
                {
                    // The target's collider centre is flattened to y = 0 and the direction is
                    // normalised, so only the horizontal heading changes and the speed stays the
                    // same.
                    Vector3 fishPostion = new Vector3(position.x, 0, position.z);
                    Vector3 direction = fishPostion - transform.position;

                    mDirection = new Vector3(direction.x, 0, direction.z).normalized;
                    setRotation(mDirection);

                }
                else
                {
                    // While the target is off screen, steering is handed back through the fish's
                    // clearLockBullets.
                    mFmr.fishTable[mLockFishId].clearLockBullets();
                }
            }
        }

        checkCollider();
        transform.Translate(mSpeed * mDirection * Time.deltaTime, Space.World);
    }

    private void checkCollider()
    {
        int tableId = 0;
        // Offline, svrDeskid stays 0, so only bullets with index 0 count as the local player's
        // shots.
        byte svrDeskid = 0;
        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)  // 如果是联机则传送本桌子ID和桌子号
        {
            tableId = mGameInfo.UserGameInfo.TableId;
            svrDeskid = mGameInfo.UserGameInfo.DeskIndex;
        }

        // Unlocked bullets look only at the first element of the hit array, while locked bullets
        // scan every hit to find their target.
        RaycastHit[] hits = Physics.RaycastAll(transform.position, Vector3.down, 800);
        if (hits.Length > 0)
        {
            List<fishObject> beHitFishs = new List<fishObject>();

            int length = mIsLock ? hits.Length : 1;
            for (int i = 0; i < length; i++)
            {
                if (hits[i].point.y < 520)  //棱镜有bug 会加一个随机的y值
                {
                    // A fish is found either directly on the collider or through a FishHitCollider
                    // that points to it; any other collider is skipped.
                    fishObject fo = hits[i].collider.GetComponent<fishObject>();
                    if (fo == null)
                    {
                        if (hits[i].collider.GetComponent<FishHitCollider>() == null)
                        {
                            continue;
                        }
                        else
                        {
                            fo = hits[i].collider.GetComponent<FishHitCollider>().fishO;
                        }
                    }

                    // Locked bullets that reach their target and single-hit unlocked bullets end
                    // here: effects play, local shots collect the fish, and unlocked ones also
                    // collect every other fish inside the net square.
                    if ((mIsLock && fo.Id == mLockFishId) || (!mIsLock && mMaxCollider == 1))
                    {
                        playFishNetParticle(transform.position);
                        playBeHitAnimation(fo.transform);
                        if (mIndex == svrDeskid)
                        {
                            soundManager.Instance.playCollisionSound();
                            beHitFishs.Add(fo);
                            if (!mIsLock)
                            {
                                foreach (KeyValuePair<int, fishObject> item in mFmr.fishTable)
                                {
                                    if (isFishInNet(item.Value.transform.position) && item.Key != fo.Id)
                                    {
                                        beHitFishs.Add(item.Value);
                                    }
                                }
                            }
                            else
                            {
                                mMaxCollider = 1;
                            }

                        }

                        // Guards against despawning a bullet that an earlier hit in this loop has
                        // already returned to the pool.
                        if (transform.gameObject.activeSelf)
                        {
                            PoolManager.Pools["bulletPool"].Despawn(transform);
                        }

                    }
                    else if (!mIsLock && !mHasCollideFish.ContainsKey(fo.Id))
                    {
                        playFishNetParticle(transform.position);
                        playBeHitAnimation(fo.transform);
                        mHasCollideFish.Add(fo.Id, 0);
                        if (mIndex == svrDeskid)
                        {
                            soundManager.Instance.playCollisionSound();

                            if (mHasCollideFish.Count <= mMaxCollider)
                            {
                                beHitFishs.Add(fo);
                            }

                            // Net gun and drill hits also take in every other fish inside the net
                            // square around the bullet.
                            if (mType == (int)WeaponKind.BATTERY_NETGUN || mType == (int)WeaponKind.TI_SKILL_DRILL)
                            {
                                foreach (KeyValuePair<int, fishObject> item in mFmr.fishTable)
                                {
                                    if (isFishInNet(item.Value.transform.position) && item.Key != fo.Id)
                                    {
                                        beHitFishs.Add(item.Value);
                                    }
                                }
                            }
                        }

                        if (mHasCollideFish.Count >= mMaxCollider && transform.gameObject.activeSelf)
                        {
                            PoolManager.Pools["bulletPool"].Despawn(transform);
                        }
                    }
                }
            }

            // Special batteries and bomb props send no hit report from here, whatever they
            // touched.
            if (FishUtil.IsSpecialBattery(mType) || FishUtil.IsBombProp(mType))
            {
                return;
            }


            if (beHitFishs.Count > 0)
            {
                // The boom fish among the hit fish add the fish around them, then repeated group
                // fish are dropped from both lists.
                List<fishObject> bombFishs = new List<fishObject>();
                addBombFishs(beHitFishs, bombFishs);
                rejectRepeatChainFish(beHitFishs, bombFishs);  // 剔除已经添加的炸弹连带鱼
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
                {
                    // beHitFishs[0] is reported as the main target. bombFishTide is filled only in
                    // Tide mode, which is also the only mode that sends it.
                    int[] bombFish = new int[bombFishs.Count];
                    PBFish[] bombFishTide = new PBFish[bombFishs.Count];
                    PBFish threeKill = new PBFish();
                    threeKill.id = beHitFishs[0].Id;
                    threeKill.type = beHitFishs[0].SpecialType;
                    threeKill.fishId = (int)beHitFishs[0].Type;
                    threeKill.ratio = beHitFishs[0].Odds;
                    int index = 0;
                    foreach (fishObject fish in bombFishs)
                    {
                        bombFish[index] = fish.Id;
                        if (gameInfo.getInstance().CurrentModel == gameConfig.GameModel.Tide)
                        {
                            bombFishTide[index] = new PBFish();
                            bombFishTide[index].id = fish.Id;
                            bombFishTide[index].type = fish.SpecialType;
                            bombFishTide[index].fishId = (int)fish.Type;
                            bombFishTide[index].ratio = fish.Odds;
                        }
                        ++index;
                    }

                    if (gameInfo.getInstance().CurrentModel != gameConfig.GameModel.Tide)
                    {
                        FishMsgSendMgr.Instance.SendHitFishNormal(mBulletId, beHitFishs[0].Id, bombFish);
                    }
                    else
                    {
                        FishMsgSendMgr.Instance.SendHitFishTide(mBulletId, beHitFishs[0].Id, bombFish, threeKill, bombFishTide);
                    }
                }

            }



        }

    }

    private void playFishNetParticle(Vector3 pos)
    {
        // Bomb props show no net effect; other bullets spawn their weapon's net particle and let
        // it finish after 0.6 s.
        if (FishUtil.IsBombProp(mType))
        {
            return;
        }

        Transform particle = PoolManager.Pools["particlePool"].Spawn(mBmr.GetFishNetPrefab(mType));
        particle.position = pos;
        particle.GetComponent<ParticleSystem>().Play();
        particle.GetComponent<underUIParticle>().waitPlayEnd(0.6f);
    }

    private void playBeHitAnimation(Transform trans)
    {
        Animator animator = trans.GetComponent<Animator>();
        fishObject fo = trans.GetComponent<fishObject>();
        // The hit animation starts only for a swimming fish that can be hit; it switches swim off
        // and adds a BeAttactEffect the first time one is needed.
        if (animator != null && animator.GetBool("swim") && fo.CanBeHit)
        {
            animator.SetBool("hit", true);
            animator.SetBool("swim", false);

            fo.handleBeHit();

            BeAttactEffect effect = fo.gameObject.GetComponent<BeAttactEffect>();
            if (effect == null)
            {
                effect = fo.gameObject.AddComponent<BeAttactEffect>();
            }
            effect.Play();
        }

    }

    private List<Defines.MinaFish> createMinaFish(List<fishObject> fishs)
    {
        List<Defines.MinaFish> minaFishs = new List<Defines.MinaFish>();

        for (int i = 0; i < fishs.Count; ++i)
        {
            fishObject fish = fishs[i];
            Defines.MinaFish msg = new Defines.MinaFish();

            // A group fish is identified by its GroupId instead of its own id.
            if (fish.SpecialType == (int)FishSpecialType.FISHGROUP)
            {
                msg.nFishid = fish.GroupId;
            }
            else
            {
                msg.nFishid = fish.Id;
            }

            // In Tide mode, a fish king's multiplier is its odds times the number of fish of its
            // type in fishTable, itself included. Example: odds 20 with three such fish gives 60.
            if (mGameInfo.CurrentModel == gameConfig.GameModel.Tide && fish.SpecialType == (int)FishSpecialType.FISHKING) //计算倍数
            {
                int count = 0;
                foreach (KeyValuePair<int, fishObject> item in mFmr.fishTable)
                {
                    if (item.Value.Type == fish.Type)
                    {
                        ++count;
                    }
                }

                msg.njinbiBeilv = fish.Odds * count;
            }
            else
            {
                msg.njinbiBeilv = fish.Odds;
            }

            msg.nFishType = (byte)fish.Type;
            msg.nFishSmallType = (byte)fish.SpecialType;
            msg.ndaoju = fish.PropType;

            minaFishs.Add(msg);
        }

        return minaFishs;
    }


    private void setRotation(Vector3 direction)
    {
        // Converts the flat heading to a yaw angle; adding 180 covers headings with negative z.
        // Example: (1, 0, -1) gives atan(-1) = -45, plus 180 = 135, so the z angle becomes -135.
        float degree = Mathf.Atan(direction.x / direction.z) * 180 / 3.14159f;
        if (direction.z < 0)
        {
            degree += 180;
        }
        transform.localEulerAngles = new Vector3(90, 0, -degree);
    }

    private bool isFishInNet(Vector3 fishPos)
    {
        Vector3 netPos = transform.position;
        // The net is an axis-aligned square with half-width fishnetSize around the bullet; fish
        // exactly on its edge count as inside.
        float netSize = FishUtil.GetWeaponInfoById(mType).fishnetSize;
        if (fishPos.x < (netPos.x - netSize) || fishPos.x > (netPos.x + netSize) || fishPos.z < (netPos.z - netSize) || fishPos.z > (netPos.z + netSize))
        {
            return false;
        }

        return true;
    }

    private IEnumerator waitTurn()
    {
        // Holds back steering for 0.1 s after init for the two delayed-turn weapons.
        yield return new WaitForSeconds(0.1f);
        mStartTurn = true;
    }

    // 添加炸弹鱼中另外炸弹鱼的另外鱼
    private void addBombFishs(List<fishObject> source, List<fishObject> dest)
    {
        // For each boom fish in source, every other fish whose collider centre lies inside the
        // bomb square goes into dest. A fish near two boom fish is added once for each of them.
        for (int i = 0; i < source.Count; ++i)
        {
            if (source[i].SpecialType == (int)FishSpecialType.FISHBOOM)
            {
                Vector3 bombPos = source[i].transform.position;
                foreach (KeyValuePair<int, fishObject> item in mFmr.fishTable)
                {
                    Vector3 position = item.Value.transform.GetComponent<Collider>().bounds.center;
                    if (item.Key != source[i].Id && isFishInBomb(position, bombPos))
                    {
                        dest.Add(item.Value);
                    }
                }
            }
        }
    }

    // 判断鱼是否在炸弹的范围中
    private bool isFishInBomb(Vector3 fishPos, Vector3 bombPos)
    {
        // The square's half-width comes from the bullet weapon's BombSize, and its edges are
        // excluded, unlike isFishInNet.
        float size = FishUtil.GetWeaponInfoById(mType).BombSize;
        if (fishPos.x > (bombPos.x - size) && fishPos.x < (bombPos.x + size) && fishPos.z > (bombPos.z - size) && fishPos.z < (bombPos.z + size))
        {
            return true;
        }

        return false;
    }

    // 剔除连带的三星鱼
    private void rejectRepeatChainFish(List<fishObject> fishs, List<fishObject> bombFishs)
    {
        // Keeps only the first fish of each GroupId, checking the hit list before the bomb list.
        // Example: hits [A g5, B g5] and bombs [C g5] leave only A.
        Dictionary<int, int> groupIds = new Dictionary<int, int>();

        fishObject fish;
        for (int i = 0; i < fishs.Count; ++i)
        {
            fish = fishs[i];
            if (fish.SpecialType == (int)FishSpecialType.FISHGROUP)
            {
                if (!groupIds.ContainsKey(fish.GroupId))
                {
                    groupIds.Add(fish.GroupId, 0);
                }
                else
                {
                    // Stepping i back re-checks the item that RemoveAt shifted into this slot.
                    fishs.RemoveAt(i);
                    --i;
                }
            }

        }

        for (int i = 0; i < bombFishs.Count; ++i)
        {
            fish = bombFishs[i];
            if (fish.SpecialType == (int)FishSpecialType.FISHGROUP)
            {
                if (!groupIds.ContainsKey(fish.GroupId))
                {
                    groupIds.Add(fish.GroupId, 0);
                }
                else
                {
                    // A group already kept from the hit list or earlier in this list is removed
                    // here the same way.
                    bombFishs.RemoveAt(i);
                    --i;
                }
            }

        }
    }

}
