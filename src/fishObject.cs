/*
 * Drives one pooled fish's life cycle. After `init` fills its id, odds, type, mover and special
 * data, `LateUpdate` bends its roll to follow its heading and shows or hides the lock frame. The
 * fish is released back to "fishPool" by one of two routes. `dieFromHit` plays the death animation
 * and shrinks the fish first. `dieFromEnd` removes it from the fish table and releases it a frame
 * later. `OnDespawned` then undoes what dying changed, so the next spawn behaves like a fresh
 * fish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using gameConfig;
using PathologicalGames;
using UnityEngine;

public class fishObject : MonoBehaviour
{
    public Camera mainCamera;

    [HideInInspector]
    public AudioClip fishDeadSound;//死亡播放声音
    [HideInInspector]
    public AudioClip similarDeadSound;
    [HideInInspector]
    public AudioClip chainDeadSound;

    private Vector3 sourceScale;

    private int mId;                            //鱼id
    private int mOdds;                          //odds
    private FishType mType;                     //鱼类型
    /// <summary>
    /// Set by init's optional argument, so callers that omit it get -1.
    /// </summary>
    private int mSpecialType;                   //-1：普通鱼；0：相似；1：锁链
    private int mGroupId;                       //所属鱼群id

    private hoMove mHm;                         //鱼运动控制
    private int mPropType;                      //鱼死亡后，奖励道具类型

    private Transform targetFrame;              //目标取景框
    private FishDummyParControl _dummyParControl;

    public bool m_bAngleFix = true;

    // 时时判断需要使用的变量，缓存，避免使用时重新获取
    private List<bulletObject> mLockBullets = new List<bulletObject>();
    /// <summary>
    /// Bullets whose `IsLock` flag is tied to this fish; `clearLockBullets` resets every entry and
    /// empties the list.
    /// </summary>
    public List<bulletObject> LockBullets
    {
        get
        {
            return mLockBullets;
        }
    }

    public int Id
    {
        get
        {
            return mId;
        }
    }
    public int Odds
    {
        get
        {
            return mOdds;
        }
    }
    public FishType Type
    {
        get
        {
            return mType;
        }
    }
    public hoMove Hm
    {
        get
        {
            return mHm;
        }
    }
    public int PropType
    {
        get
        {
            return mPropType;
        }
    }
    public int SpecialType
    {
        get
        {
            return mSpecialType;
        }
    }
    public int GroupId
    {
        get
        {
            return mGroupId;
        }
    }

    private bool _isCanBeHit = true;
    /// <summary>
    /// Goes false for two seconds after a hit animation ends (see `ChangeHit`), and `OnDespawned`
    /// resets it to true.
    /// </summary>
    public bool CanBeHit
    {
        get
        {
            return _isCanBeHit;
        }
    }

    public bool ANGLEFIX
    {
        get { return m_bAngleFix; }
        set { m_bAngleFix = value; }
    }

    //特殊鱼    同类相杀：-1，0   锁链：-1，1
    public void init(int id, int odds, FishType type, hoMove hm, int propType, int specialType = -1, int groupId = -1, bool bAngleFix = true)
    {
        // Looked up again on every init, so a prefab without a "targetFrame" child just skips the
        // lock-frame logic in LateUpdate.
        targetFrame = transform.Find("targetFrame");
        if (targetFrame != null)
        {
            targetFrame.gameObject.SetActive(false);
        }
        mId = id;
        mOdds = odds;
        mType = type;
        mHm = hm;
        mPropType = propType;

        mSpecialType = specialType;
        mGroupId = groupId;

        if (_dummyParControl != null)
        {
            _dummyParControl.SetParActive(true);
        }

        ANGLEFIX = bAngleFix;
        SetFishSound(type);
    }

    void Awake()
    {
        // Cached in Awake so it is ready before the first init call.
        _dummyParControl = gameObject.GetComponent<FishDummyParControl>();
    }
    // Use this for initialization
    void Start()
    {
        // Start runs once per instance, so this is the prefab scale that OnDespawned restores
        // after the death shrink.
        sourceScale = transform.localScale;
    }

    /// <summary>
    /// The similar and chain clips are loaded for every fish whatever its type. Only the listed
    /// types get a death clip, and every other type leaves fishDeadSound null.
    /// </summary>
    public void SetFishSound(FishType fType)
    {
        ///// 判断该鱼发出的音效   /////
        similarDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.SimilarDeadSound);
        chainDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.ChainDeadSound);

        switch (fType)
        {
            case FishType.middle_09_hetun:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.hetun);
                break;
            case FishType.middle_10_shuimu:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.shuimu);
                break;
            case FishType.middle_11_haigui:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.haigui);
                break;
            case FishType.middle_12_jinqiangyu:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.jinqiangyu);
                break;
            case FishType.middle_13_haitun:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.haitun);
                break;
            case FishType.middle_14_moguiyu:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.moguiyu);
                break;
            case FishType.middle_15_chuitousha:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.chuitousha);
                break;
            case FishType.middle_16_jingyu:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.jingyu);
                break;
            case FishType.large_17_denglongyu:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.juxingdenglongyu);
                break;
            case FishType.large_18_goldhaigui:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.goldhaigui);
                break;
            case FishType.large_19_goldmoguiyu:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.goldmoguiyu);
                break;
            case FishType.large_20_goldchuitousha:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.goldchuitousha);
                break;
            case FishType.large_21_yinlong:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.yinlong);
                break;
            case FishType.large_22_goldjingyu:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.goldzhuangjiajingyu);
                break;
            case FishType.large_23_jinlong:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.jinlong);
                break;
            case FishType.special_24_dianman:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.dianman);
                break;
            case FishType.special_25_juduyu:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.judu);
                break;
            case FishType.special_26_zhadanyu:
                fishDeadSound = MonoSingleton<soundManager>.Instance.getAudioClip(soundEffectType.zhadan);
                break;
            default:
                fishDeadSound = null;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Turns the heading (euler y) into a roll on z. After wrapping to (-180,180], y=90 maps to 60,
    /// y=180 maps to 0, and 270 wraps to -90 and maps to -60. So the roll stays within -60..60 and
    /// is largest when the fish faces sideways.
    /// </summary>
    void LateUpdate()
    {
        ///// 控制角度始终在 -90 — 90 之间  /////
        float rotZ = transform.eulerAngles.y;
        if (rotZ > 180)
        {
            rotZ -= 360;
        }
        else if (rotZ < -180)
        {
            rotZ += 360;
        }

        if (rotZ <= 90 && rotZ >= -90)
        {
            rotZ = 2.0f * rotZ / 3.0f;
        }
        else if (rotZ > 90 && rotZ <= 180)
        {
            // Mirror branch that keeps the curve continuous: y=120 gives -80+120 = 40, sliding
            // back to 0 at 180.
            rotZ = -2.0f * rotZ / 3.0f + 120;
        }
        else
        {
            rotZ = -2.0f * rotZ / 3.0f - 120;
        }

        // A static flag, so one assignment flips the roll of every fish at once.
        if(isReverse)
            rotZ = -rotZ;
        if (m_bAngleFix)
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, rotZ);
        // The frame check is skipped until the bullet manager exists.
        if (targetFrame != null && MonoSingleton<bulletManager>.Instance != null)
        {
            checkLockFrame();
        }
    }

    public static bool isReverse = false;
    /// <summary>
    /// Removes the fish from fishManager's table, drops its locks and hides its marker children.
    /// The pool release is deferred one frame through waitOneFrame.
    /// </summary>
    void dieFromEnd()
    {
        Dictionary<int, fishObject> fishTable = MonoSingleton<fishManager>.Instance.fishTable;
        if (fishTable.ContainsKey(mId))
        {
            fishTable.Remove(mId);
        }

        clearLockBullets();
        hideSpecialHandle();
        StartCoroutine(waitOneFrame());
    }

    //检查鱼锁定框
    public void checkLockFrame()
    {
        //检查是否有炮锁定自己，如果没有，关闭锁定框
        int i = 0;
        // Scans the first four LockFishId slots, so that array needs at least four entries; the
        // frame shows if any slot holds this id.
        for (i = 0; i < 4; i++)
        {
            if (MonoSingleton<bulletManager>.Instance.LockFishId[i] == mId)
            {
                break;
            }
        }
        if (i == 4)
        {
            targetFrame.gameObject.SetActive(false);
        }
        else
        {
            targetFrame.gameObject.SetActive(true);
        }
    }

    //隐藏特殊鱼处理过的内容
    public void hideSpecialHandle()
    {
        // Found by name each time rather than cached, and each child is only touched when it is
        // both present and active.
        Transform tf = transform.Find("targetFrame");
        if (tf != null && tf.gameObject.activeSelf)
        {
            tf.gameObject.SetActive(false);
        }

        tf = transform.Find("attribute");
        if (tf != null && tf.gameObject.activeSelf)
        {
            tf.gameObject.SetActive(false);
        }

        tf = transform.Find("chain");
        if (tf != null && tf.gameObject.activeSelf)
        {
            tf.gameObject.SetActive(false);
        }

        tf = transform.Find("similar");
        if (tf != null && tf.gameObject.activeSelf)
        {
            tf.gameObject.SetActive(false);
        }

        tf = transform.Find("odds");
        if (tf != null && tf.gameObject.activeSelf)
        {
            tf.gameObject.SetActive(false);
        }
    }

    IEnumerator waitOneFrame()
    {
        // Releasing in the next frame lets the current frame's work on this transform finish
        // first.
        yield return null;

        //隐藏后，不是直接清除，为了能够下次用上，归还到对象池中
        PoolManager.Pools["fishPool"].Despawn(transform);
    }

    //被子弹打中，开始死亡
    public void dieFromHit()
    {
        // Stopping the mover and disabling this component (which halts LateUpdate) and the
        // collider keeps the dying fish still, unturned and unhittable until OnDespawned turns
        // them back on.
        mHm.Stop();
        enabled = false;
        GetComponent<Collider>().enabled = false;
        clearLockBullets();

        StartCoroutine(waitDie());
    }

    public void clearLockBullets()
    {
        for (int i = 0; i < mLockBullets.Count; i++)
        {
            mLockBullets[i].IsLock = false;
        }
        mLockBullets.Clear();


        // If the lock prop is active and the local seat's lock slot holds this fish or is empty
        // (-1), the scene is asked to pick a lock target via `toggleFindLockFish`.
        gameInfo info = gameInfo.getInstance();
        if ((info.CurrentProp & (int)gameConfig.PropType.Lock) != 0)
        {
            if (MonoSingleton<bulletManager>.Instance.LockFishId[info.UserGameInfo.DeskIndex] == Id || MonoSingleton<bulletManager>.Instance.LockFishId[info.UserGameInfo.DeskIndex] == -1)
                info.GameScene.toggleFindLockFish(Id);
        }      
    }

    IEnumerator waitDie()
    {
        // With an Animator the timing follows the "dead" state: wait for that tag, then until 80%
        // of the clip, then a 0.5 s shrink to zero. Without one there is a flat 1.2 s wait.
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("dead", true);

            //等待进入dead
            while (!animator.GetCurrentAnimatorStateInfo(0).IsTag("dead"))
            {
                yield return null;
            }

            //等待出现倒影 80%状态播放
            while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.8) 
            {
                yield return null;
            }

            if (_dummyParControl != null)
            {
                _dummyParControl.SetParActive(false);
            }

            // This shrink is why OnDespawned must stop iTween and restore sourceScale.
            iTween.ScaleBy(this.gameObject,
                           iTween.Hash("amount", Vector3.zero,
                                       "time", 0.5f,
                                       "easetype", iTween.EaseType.easeInSine));

            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(1.2f);
        }

        //隐藏后，不是直接清除，为了能够下次用上，归还到对象池中
        PoolManager.Pools["fishPool"].Despawn(transform);
    }

    /// <summary>
    /// Called on release to the pool; it reverses dieFromHit's changes and clears the path,
    /// messages and stop point. The speed is reset from FishData.fishSpeed, indexed by the fish
    /// type.
    /// </summary>
    void OnDespawned()
    {
        /// 修改成使用鱼对象池，鱼修改后在此重置  ///
        mHm.pathContainer = null;
        mHm.Reset();
        mHm._messages.Clear();
        mHm.StopAtPoint = null;
        mHm.speed = FishData.fishSpeed[(int)Type];
        
        GetComponent<Collider>().enabled = true;
        enabled = true;

        iTween.Stop(gameObject);

        transform.localScale = sourceScale;

        _isCanBeHit = true;
    }

    public void handleBeHit()
    {
        StartCoroutine(waitHitFinish());
    }

    /// <summary>
    /// Waits until "swim" is cleared. If "hit" is set, it then waits until the hit clip reaches
    /// normalizedTime 1 or "dead" is set, and switches back to swimming.
    /// </summary>
    IEnumerator waitHitFinish()
    {
        Animator animator = GetComponent<Animator>();

        //update的时候可能已将设置为false
        while (animator.GetBool("swim"))
        {
            yield return null;
        }

        if (animator.GetBool("hit"))
        {
            while (!animator.GetBool("dead"))
            {
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    break;
                }
                yield return null;
            }

            animator.SetBool("hit", false);
            animator.SetBool("swim", true);

            StartCoroutine(ChangeHit());
        }
    }

    /// <summary>
    /// Opens a two-second window in which CanBeHit reports false.
    /// </summary>
    IEnumerator ChangeHit()
    {
        _isCanBeHit = false;
        yield return new WaitForSeconds(2);
        _isCanBeHit = true;
    }
}
