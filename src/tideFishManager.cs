/*
 * Drives fish tides for one scene: it announces a tide, speeds up the ordinary fish, spawns timed
 * rows of tide fish through fishManager, and ends the tide. Start picks one of two fish-type sets
 * from the scene index and shows a countdown while the game waits. handleTideStart maps a type
 * byte to one of four trigger coroutines, each of which waits for the clear sequence that switches
 * the model to Tide and then starts its spawn loop. handleTideEnd stops every coroutine here, sets
 * the model back to Normal and speeds up the remaining fish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using gameConfig;
using gameNetwork;

//新增鱼潮的鱼进出屏幕方式、游动及循环移动方式、蛇形鱼进出循环及路线整理
public class tideFishManager : MonoSingleton<tideFishManager>
{
    private fishManager mFmr;
    private gameInfo mGameInfo = gameInfo.getInstance();

    //大类型总的区分，不同场景下鱼群类型
    private int sceneryType;
    //巡航鱼潮类型，索引对应到不同大类型下
    private int[][] cruiseTideSmallTypes = new int[2][] { new int[] { 4, 5, 6, 7, 8, 9, 10, 13 }, new int[] { 4, 5, 6, 7, 8, 9, 10, 13 } };
    //巡航鱼潮大鱼类型，索引对应到不同大类型下
    private int[] cruiseTideLargeTypes = new int[2] { 15, 16 };

    //横队鱼潮类型，索引对应到不同大类型下
    private int[][] crossTidefishTypes = new int[2][] { new int[] { 5, 6, 7, 8, 5, 6, 7, 8 }, new int[] { 7, 8, 9, 10, 7, 8, 9 } };
    //相似鱼潮类型，索引对应到不同大类型下
    private int[][] similarTidefishTypes = new int[2][] { new int[] { 4, 5, 6, 7, 8, 9 }, new int[] { 5, 6, 7, 8, 9, 10, 11 } };
    //蛇形鱼潮类型，索引对应到不同大类型下
    private int[][] chainTidefishTypes = new int[2][] { new int[] { 5, 6, 7, 8, 5, 6, 7, 8 }, new int[] { 4, 5, 6, 7, 8, 9, 10, 4, 5, 6, 7, 8, 9, 10 } };

    public PathManager[] largeFishPath;
    public PathManager[] cruiseTidePaths;
    public PathManager[] crossTidePaths;
    public PathManager[] similarFishPath;
    public PathManager[] similarTidePaths;
    public PathManager chainTidePaths;

    private UILabel modelTip;
    private GameObject modelTitle;

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        mFmr = MonoSingleton<fishManager>.Instance;
        // When fishObject.isReverse is set, the cross, similar, similar-tide and chain paths get a
        // local X rotation of -60 while keeping Y and Z; largeFishPath and cruiseTidePaths are
        // left alone.
        if (fishObject.isReverse)
        {
            for (int i = 0; i < crossTidePaths.Length; i++)
            {
                crossTidePaths[i].transform.localEulerAngles = new Vector3(-60, crossTidePaths[i].transform.localEulerAngles.y, crossTidePaths[i].transform.localEulerAngles.z);
            }

            for (int i = 0; i < similarFishPath.Length; i++)
            {
                similarFishPath[i].transform.localEulerAngles = new Vector3(-60, similarFishPath[i].transform.localEulerAngles.y, similarFishPath[i].transform.localEulerAngles.z);
            }

            for (int i = 0; i < similarTidePaths.Length; i++)
            {
                similarTidePaths[i].transform.localEulerAngles = new Vector3(-60, similarTidePaths[i].transform.localEulerAngles.y, similarTidePaths[i].transform.localEulerAngles.z);
            }

            chainTidePaths.transform.localEulerAngles = new Vector3(-60, chainTidePaths.transform.localEulerAngles.y, chainTidePaths.transform.localEulerAngles.z);
        }

        // A scene index above 0 selects the second type set and any other value selects the first,
        // so every per-scenery array needs rows 0 and 1.
        sceneryType = mGameInfo.CurrentSceneIndex > 0 ? 1 : 0;
        // transform.Find returns null for a missing child, so children named modelTitle and
        // modelTip must exist or these lines throw.
        modelTitle = transform.Find("modelTitle").gameObject;
        modelTitle.gameObject.SetActive(false);

        modelTip = transform.Find("modelTip").GetComponent<UILabel>();
        
        if (mGameInfo.CurrentModel == GameModel.Wait)
        {
            modelTip.gameObject.SetActive(true);
            StartCoroutine(countDown(mGameInfo.TideLeftTime));
        }
        else
        {
            modelTip.gameObject.SetActive(false);
        }
    }

    IEnumerator countDown(float time)
    {
        // Each half-second tick subtracts 0.5 and shows string 4017 followed by the remainder
        // truncated to an int; starting from 3.2 it shows 2, 2, 1, 1, 0, 0, 0, stops at -0.3 and
        // hides the label.
        while (time > 0)
        {
            yield return new WaitForSeconds(0.5f);
            time -= 0.5f;
            modelTip.text = FishUtil.LoadStringCsvFromDict(4017) + (int)time;
        }
        modelTip.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Pops the title in from zero scale; waitClearFish shrinks it later, and modelTitleScaleEnd
    /// resets it.
    /// </summary>
    public void handleTideComingAni()
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.ComeGroupFish, 1);
        modelTitle.gameObject.SetActive(true);
        iTween.ScaleFrom(modelTitle.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.7f, "easetype", iTween.EaseType.easeOutSine));
    }

    /// <summary>
    /// An unknown type byte reaches the default case and starts nothing; startId goes to the chosen
    /// coroutine, which passes it by ref to each spawn call, so any change made there carries into
    /// later rows.
    /// </summary>
    public void handleTideStart(byte tideType, int startId)
    {
        switch ((gameConfig.FishTideModel)tideType)
        {
            case FishTideModel.Cruise:
                StartCoroutine(triggerCruiseTide(startId));
                break;
            case FishTideModel.Cross:
                StartCoroutine(triggerCrossTide(startId));
                break;
            case FishTideModel.Similar:
                StartCoroutine(triggerSimilarTide(startId));
                break;
            case FishTideModel.Chain:
                StartCoroutine(triggerChainTide(startId));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// StopAllCoroutines also ends countDown and any running spawn loop, so the label is hidden by
    /// hand first; waitClearFish(false) then speeds up the fish without touching the title or the
    /// model.
    /// </summary>
    public void handleTideEnd()
    {
        if (modelTip.gameObject.activeSelf)
        {
            modelTip.gameObject.SetActive(false);
        }

        mGameInfo.CurrentModel = GameModel.Normal;

        StopAllCoroutines();
        StartCoroutine(waitClearFish(false));
    }

    /// <summary>
    /// With isStart true, it waits 2 s, speeds up the existing fish, waits 5 s, then shrinks the
    /// title and sets Tide, about 7 s in all; with false, only the speed-up and the 5 s wait run.
    /// </summary>
    private IEnumerator waitClearFish(bool isStart)
    {
        if (isStart)
        {
            yield return new WaitForSeconds(2);
        }
        MonoSingleton<fishManager>.Instance.letFishFastMove();
        yield return new WaitForSeconds(5);
        if (isStart)
        {
            // iTween sends the oncomplete message to this GameObject, where modelTitleScaleEnd is
            // found by name.
            iTween.ScaleTo(modelTitle.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.7f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "modelTitleScaleEnd", "oncompletetarget", gameObject));
            mGameInfo.CurrentModel = gameConfig.GameModel.Tide;
        }
    }

    private void modelTitleScaleEnd()
    {
        // ScaleFrom animates from zero up to the current scale, so leaving the title at zero would
        // keep the next announcement invisible.
        modelTitle.transform.localScale = Vector3.one;
        modelTitle.SetActive(false);
    }

    #region 巡航鱼潮
    private IEnumerator triggerCruiseTide(int startId)
    {
        // Yielding on the nested coroutine holds spawning until the clear finishes and the model
        // is Tide; the other three triggers follow the same order.
        yield return StartCoroutine(waitClearFish(true));
        StartCoroutine(spawnCruiseFishs(startId));
    }

    private IEnumerator spawnCruiseFishs(int startId)
    {
        int smallFishTypeIndex = 0;
        int smallFishTypeCount = cruiseTideSmallTypes[sceneryType].Length;
        int rowCount = 0;
        // cruiseTideLargeTypes holds 15 and 16, so scenery 0 passes special type 2 and scenery 1
        // passes 3 to every spawn.
        int specialType = cruiseTideLargeTypes[sceneryType] > 15 ? 3 : 2;
        while (smallFishTypeIndex < smallFishTypeCount)
        {
            mFmr.spawnTideNormalFish(0, largeFishPath, (gameConfig.FishType)cruiseTideLargeTypes[sceneryType], ref startId, -1, specialType);
            while (rowCount < 3)
            {
                mFmr.spawnTideNormalFish(0, cruiseTidePaths, (gameConfig.FishType)cruiseTideSmallTypes[sceneryType][smallFishTypeIndex], ref startId, -1, specialType);
                // The gap after each row is 2.2 s times a factor: 1 for types below 4, 3 for types
                // above 16, otherwise 2; every cruise type lies between 4 and 13, so each gap is
                // 4.4 s, and eight types of three rows take about 106 s.
                float speedFactor = 2f;
                if (cruiseTideSmallTypes[sceneryType][smallFishTypeIndex] < 4)
                {
                    speedFactor = 1f;
                }
                else if (cruiseTideSmallTypes[sceneryType][smallFishTypeIndex] > 16)
                {
                    speedFactor = 3f;
                }
                yield return new WaitForSeconds(2.2f * speedFactor);
                rowCount++;
            }
            // Reset so that the next type again gets three rows.
            rowCount = 0;
            smallFishTypeIndex++;
        }
    }
    #endregion

    #region 横队鱼潮
    private IEnumerator triggerCrossTide(int startId)
    {
        yield return StartCoroutine(waitClearFish(true));
        StartCoroutine(spawnCrossFishs(startId));
    }

    private IEnumerator spawnCrossFishs(int startId)
    {
        int fishTypeIndex = 0;
        int fishTypeCount = crossTidefishTypes[sceneryType].Length;
        int rowCount = 0;
        while (fishTypeIndex < fishTypeCount)
        {
            while (rowCount < 3)
            {
                // No lead fish here and special type -1; scenery 1's list has seven entries, so it
                // spawns 21 rows against 24 for scenery 0.
                mFmr.spawnTideNormalFish(1, crossTidePaths, (gameConfig.FishType)crossTidefishTypes[sceneryType][fishTypeIndex], ref startId, -1, -1);
                float speedFactor = 2f;
                if (crossTidefishTypes[sceneryType][fishTypeIndex] < 4)
                {
                    speedFactor = 1f;
                }
                else if (crossTidefishTypes[sceneryType][fishTypeIndex] > 16)
                {
                    speedFactor = 3f;
                }
                yield return new WaitForSeconds(2.2f * speedFactor);
                rowCount++;
            }
            rowCount = 0;
            fishTypeIndex++;
        }
    }
    #endregion

    #region 相似鱼潮
    private IEnumerator triggerSimilarTide(int startId)
    {
        yield return StartCoroutine(waitClearFish(true));
        StartCoroutine(spawnSimilarFishs(startId));
    }

    private IEnumerator spawnSimilarFishs(int startId)
    {
        int fishTypeIndex = 0;
        int fishTypeCount = similarTidefishTypes[sceneryType].Length;
        int rowCount = 0;
        // Computed once from the first entry; both similar lists start below 15, so every spawn in
        // this loop passes 2.
        int specialType = similarTidefishTypes[sceneryType][fishTypeIndex] > 14 ? 3 : 2;
        while (fishTypeIndex < fishTypeCount)
        {
            // Each type gets one fish on similarFishPath and then three rows on similarTidePaths,
            // all in mode 2.
            mFmr.spawnTideNormalFish(2, similarFishPath, (gameConfig.FishType)similarTidefishTypes[sceneryType][fishTypeIndex], ref startId, -1, specialType);
            while (rowCount < 3)
            {
                mFmr.spawnTideNormalFish(2, similarTidePaths, (gameConfig.FishType)similarTidefishTypes[sceneryType][fishTypeIndex], ref startId, -1, specialType);
                float speedFactor = 2f;
                if (similarTidefishTypes[sceneryType][fishTypeIndex] < 4)
                {
                    speedFactor = 1f;
                }
                else if (similarTidefishTypes[sceneryType][fishTypeIndex] > 16)
                {
                    speedFactor = 3f;
                }
                yield return new WaitForSeconds(2.2f * speedFactor);
                rowCount++;
            }
            rowCount = 0;
            fishTypeIndex++;
        }
    }
    #endregion

    #region 蛇形鱼潮
    private IEnumerator triggerChainTide(int startId)
    {
        yield return StartCoroutine(waitClearFish(true));
       
        StartCoroutine(spawnChainFishs(startId));
    }

    private IEnumerator spawnChainFishs(int startId)
    {
        int fishTypeIndex = 0;
        int fishTypeCount = chainTidefishTypes[sceneryType].Length;
        while (fishTypeIndex < fishTypeCount)
        {
            // One chain per list entry, 5 s apart because every chain type lies between 4 and 10;
            // scenery 0 runs 8 chains and scenery 1 runs 14 over about 70 s.
            mFmr.spawnTideChainFish(chainTidePaths, (gameConfig.FishType)chainTidefishTypes[sceneryType][fishTypeIndex], ref startId);
            float speedFactor = 2f;
            if (chainTidefishTypes[sceneryType][fishTypeIndex] < 4)
            {
                speedFactor = 1f;
            }
            else if (chainTidefishTypes[sceneryType][fishTypeIndex] > 16)
            {
                speedFactor = 3f;
            }
            yield return new WaitForSeconds(2.5f * speedFactor);
            fishTypeIndex++;
        }
    }
    #endregion
}
