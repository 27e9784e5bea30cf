/*
 * Keeps the client's set of live fish in step with server messages. handleNewFish routes each
 * spawn message to the group, chain or single spawner. Each spawner takes a pooled fish, attaches
 * a path from the tables built in Start, registers the fish in fishTable by id and starts it
 * moving. Death handlers look fish up in fishTable, play effects and sound, and expand special
 * kinds (chain, same-type, full-screen bomb, local bomb) into extra ids before setFishDead hides,
 * kills and unregisters each one. Ids stay in 0..9999 by wrapping modulo 10000, and Start must run
 * before any spawn because spawners index the path arrays it fills.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;
using gameConfig;
using LuaFramework;
using PathologicalGames;

public class fishManager : MonoSingleton<fishManager>
{
    CameraShake mCameraShake;
    gameInfo mGameInfo;

    public Transform[] fishTypes;
    public Transform[] fishDeadParti;
    public Sprite[] circles;
    public Sprite[] inCircles;
    public Sprite[] arrows;
    public Sprite[] props;
    public tk2dSpriteAnimation[] propAnims;
    //小鱼的路径
    private const int groupPathKinds = 4;
    /// <summary>
    /// Indexed as [path family from child "littleN", slot 0..4 from children path1..path5]; filled
    /// in Start.
    /// </summary>
    private PathManager[,] groupPaths = new PathManager[groupPathKinds, 5];

    //大鱼和中等鱼的路径
    private const int normalPathAmounts = 60;
    /// <summary>
    /// Slots 0..36 hold the "middle" paths path0..path36 and slots 37..59 hold the "large" paths
    /// path0..path22; spawnNormalFish and spawnChainFish index it with line - 4.
    /// </summary>
    private PathManager[] normalPaths = new PathManager[normalPathAmounts];


    /// <summary>
    /// Keyed by fish id. The spawners add entries; setFishDead and letFishFastMove remove them, so
    /// a missing key means the fish is gone and the death handlers check it first. Dictionary.Add
    /// throws on a duplicate id.
    /// </summary>
    public Dictionary<int, fishObject> fishTable = new Dictionary<int, fishObject>();//储存可能被击中的鱼

    // Use this for initialization
    void Start()
    {
        mGameInfo = gameInfo.getInstance();
        mCameraShake = CameraShake.getInstance();
        // Needs a scene object named fishPath with children middle, large and little; otherwise
        // Find returns null and the lookups that follow throw.
        Transform pathParent = GameObject.Find("fishPath").transform;
        Transform normalPathParent = pathParent.Find("middle");
        Transform bigPathParent = pathParent.Find("large");

        //normal
        for (int i = 0; i < normalPathAmounts; ++i)
        {
            // Example: i = 40 loads large/path3.
            if (i < 37)
            {
                normalPaths[i] = normalPathParent.Find("path" + i).GetComponent<PathManager>();
            }
            else
            {
                normalPaths[i] = bigPathParent.Find("path" + (i-37)).GetComponent<PathManager>();
            }
            // In reverse mode each path is mirrored by negating its local x rotation.
            if (fishObject.isReverse)
            {
                normalPaths[i].transform.localEulerAngles = new Vector3(-normalPaths[i].transform.localEulerAngles.x, normalPaths[i].transform.localEulerAngles.y, normalPaths[i].transform.localEulerAngles.z);

                // After mirroring, large paths 20, 21 and 22 are also moved 25 units in local z,
                // and path 21 moves a further 35 in x.
                if (i - 37 == 20)
                {
                    normalPaths[i].transform.localPosition = new Vector3(normalPaths[i].transform.localPosition.x, normalPaths[i].transform.localPosition.y, normalPaths[i].transform.localPosition.z + 25f);
                }
                else if (i - 37 == 21)
                {
                    normalPaths[i].transform.localPosition = new Vector3(normalPaths[i].transform.localPosition.x + 35f, normalPaths[i].transform.localPosition.y, normalPaths[i].transform.localPosition.z + 25f);
                }
                else if (i - 37 == 22)
                {
                    normalPaths[i].transform.localPosition = new Vector3(normalPaths[i].transform.localPosition.x, normalPaths[i].transform.localPosition.y, normalPaths[i].transform.localPosition.z + 25f);
                }
            }
        }

        //running group path
        Transform runningPathParent = pathParent.Find("little");
        for (int i = 0; i < groupPathKinds; ++i)
        {
            Transform groupPathParent = runningPathParent.Find("little" + i);
            for (int j = 0; j < 5; ++j)
            {
                // Children are named path1..path5, so slot j reads path(j+1).
                groupPaths[i, j] = groupPathParent.Find("path" + (j + 1)).GetComponent<PathManager>();
                if (fishObject.isReverse)
                {
                    groupPaths[i, j].transform.localEulerAngles = new Vector3(-groupPaths[i, j].transform.localEulerAngles.x, groupPaths[i, j].transform.localEulerAngles.y, groupPaths[i, j].transform.localEulerAngles.z);
                }
            }
        }
        
	}

    // Update is called once per frame
    void Update()
    {
	}

    /// <summary>
    /// Collects every fish except the one with the given id that bulletManager allows locking,
    /// sorts them with FishCompare and returns the first, which has the highest odds; returns null
    /// when none qualify.
    /// </summary>
    public fishObject findLockNeedFish(int id)
    {
        List<fishObject> lockFishes = new List<fishObject>();
        foreach (var pair in fishTable)
        {
            if (pair.Value.Id != id && MonoSingleton<bulletManager>.Instance.IsCanLock((int)pair.Value.Type, pair.Value.SpecialType))
            {
                lockFishes.Add(pair.Value);
            }
        }

        lockFishes.Sort(new FishCompare());
        if (lockFishes.Count > 0)
        {
            return lockFishes[0];
        }
        return null;
    }

    /// <summary>
    /// Routes by the message's type byte: group messages spawn several fish, chain messages spawn
    /// three linked fish, and any other type spawns one fish that keeps the type as its special
    /// type.
    /// </summary>
    public void handleNewFish(protos.FishNet.OutFishRs fishInfo)
    {
        if (fishInfo.type == (byte)Defines.em_Fish_Type.em_Type_Group)
        {
            spawnGroupFish(fishInfo);
        }
        else if (fishInfo.type == (byte)Defines.em_Fish_Type.em_Type_TSLH)
        {
            spawnChainFish(fishInfo);
        }
        else
        {
            spawnNormalFish(fishInfo);
        }
    }

    public class FishCompare : IComparer<fishObject>
    {
        public int Compare(fishObject FishA, fishObject FishB)
        {
            // Higher odds sort first, so findLockNeedFish returns the highest-odds lockable fish.
            // On equal odds a PropType 4 fish sorts after its peer.
            if (FishA.Odds.CompareTo(FishB.Odds) != 0)
            {
                return FishB.Odds.CompareTo(FishA.Odds);
            }
            return (FishA.PropType == 4).CompareTo(FishB.PropType == 4);
        }
    }

    //服务器告知客户端，有鱼死了，死去的鱼可能是炸死的，可能是被击杀的
    public void handleFishDead(Defines.MinaFish[] fishDeadArray, byte fishDeadNum, Defines.MinaFish[] bombFishDeadArray, byte bombNum, bool self=false)
    {
        // fishDeadNum and bombNum say how many entries of each array are used; ids missing from
        // fishTable are skipped with no particle or sound.
        for (int i = 0; i < fishDeadNum; ++i)
        {
            if (fishTable.ContainsKey(fishDeadArray[i].nFishid))
            {
                // The particle is chosen from the message's small type and fish kind, and placed
                // at the fish's position before the fish is removed.
                playFishDeadParticle(fishDeadArray[i].nFishSmallType, fishDeadArray[i].nFishType, 
                    fishTable[fishDeadArray[i].nFishid].transform.localPosition);
                if (fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_TSLH)
                {
                    soundManager.Instance.playkillFishSound(soundEffectType.ChainDeadSound);
                    // Chain members carry consecutive ids, so nFishid, +1 and +2 (mod 10000) are
                    // killed; e.g. 9999 gives 9999, 0, 1. Members already gone are skipped.
                    for (int j = 0; j < 3; ++j)
                    {
                        int memberId = (fishDeadArray[i].nFishid + j) % 10000;
                        if (fishTable.ContainsKey(memberId))
                        {
                            setFishDead(memberId);
                        }
                    }
                }
                else if (fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_YWDJ)
                {
                    soundManager.Instance.playkillFishSound(soundEffectType.SimilarDeadSound);
                    // Ids are gathered first because setFishDead removes entries from fishTable,
                    // and removing while enumerating a Dictionary throws. Every fish of the same
                    // kind dies, including the hit one.
                    List<int> actualCommonIds = new List<int>();
                    foreach (var pair in fishTable)
                    {
                        if ((int)pair.Value.Type == fishDeadArray[i].nFishType)
                        {
                            actualCommonIds.Add(pair.Key);
                        }
                    }
                    for (int j = 0; j < actualCommonIds.Count; ++j)
                    {
                        setFishDead(actualCommonIds[j]);
                    }
                }
                else if (fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_QPZD)
                {
                    soundManager.Instance.playkillFishSound(soundEffectType.qupingzhadan);
                    // Copied for the same reason; this empties the whole table.
                    List<int> allFishCommonIds = new List<int>();
                    foreach (var pair in fishTable)
                    {
                        allFishCommonIds.Add(pair.Key);
                    }
                    for (int j = 0; j < allFishCommonIds.Count; ++j)
                    {
                        setFishDead(allFishCommonIds[j]);
                    }
                }
                else if (fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_JBZD)
                {
                    soundManager.Instance.playkillFishSound(soundEffectType.jubuzhadan);
                    if (fishTable.ContainsKey(fishDeadArray[i].nFishid))
                    {
                        setFishDead(fishDeadArray[i].nFishid);
                    }
                    // The local bomb kills itself plus each fish in bombFishDeadArray that is
                    // still present.
                    for (int j = 0; j < bombNum; ++j)
                    {
                        if (fishTable.ContainsKey(bombFishDeadArray[j].nFishid))
                        {
                            setFishDead(bombFishDeadArray[j].nFishid);
                        }
                    }
                }
                else
                {
                    if (fishTable.ContainsKey(fishDeadArray[i].nFishid))
                    {
                        // The sound is read from the fish's own fishDeadSound before setFishDead
                        // removes the fish.
                        soundManager.Instance.playkillFishSound(fishTable[fishDeadArray[i].nFishid].fishDeadSound);
                        setFishDead(fishDeadArray[i].nFishid);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Handles the newer death message fish by fish: each listed id still in fishTable plays its
    /// particle, and its special type decides which other fish die with it. One PopCoin sound plays
    /// first, whatever the count.
    /// </summary>
    public void handleFishDead(protos.FishNet.DeadFishRs deadInfo, bool bSelf = false)
    {
        soundManager.Instance.playkillFishSound(soundEffectType.PopCoin);

        var FishTable = fishManager.Instance.fishTable;

        var fishsCount = deadInfo.deadFishIds.Count;
        // GetDeadFishInType shares this list across the whole loop, so an id already grouped is
        // not grouped again.
        List<int> dealFishList = new List<int>();//添加一个已处理的鱼列表 用来检测鱼不会重复计算

        for (int i = 0; i < fishsCount; i++)
        {
            var fishId = deadInfo.deadFishIds[i];
            // Fish killed earlier in this loop are already removed, so they are skipped here.
            if(!FishTable.ContainsKey(fishId))
                continue;

            var fish = FishTable[fishId];
            playFishDeadParticle(fish.SpecialType, (int)fish.Type, fish.transform.localPosition);//播放死亡动画


            if (fish.SpecialType == (int)Defines.em_Fish_Type.em_Type_TSLH)//连锁
            {
                // The chain group comes from the message's own id list: every listed id whose fish
                // is also a chain fish, this one included.
                List<int> ids = GetDeadFishInType(Defines.em_Fish_Type.em_Type_TSLH, deadInfo.deadFishIds, ref dealFishList, fish.Type);

                // The list is empty when every matching id was already handled; then no sound
                // plays.
                if (ids.Count <= 0)
                    continue;

                soundManager.Instance.playkillFishSound(soundEffectType.ChainDeadSound);
                newDeadFishHandle(ids, deadInfo, bSelf);
            }

            else if (fish.SpecialType == (int)Defines.em_Fish_Type.em_Type_YWDJ)
            {
                // Same-type group: listed ids whose fish have this fish's kind.
                List<int> ids = GetDeadFishInType(Defines.em_Fish_Type.em_Type_YWDJ, deadInfo.deadFishIds, ref dealFishList, fish.Type);
                if (ids.Count <= 0)
                    continue;
                soundManager.Instance.playkillFishSound(soundEffectType.SimilarDeadSound);
                newDeadFishHandle(ids, deadInfo, bSelf);
            }

            else if (fish.SpecialType == (int)Defines.em_Fish_Type.em_Type_QPZD)
            {
                soundManager.Instance.playkillFishSound(soundEffectType.qupingzhadan);
                // Keys are copied before killing because setFishDead removes them. The break then
                // skips the remaining ids, whose fish are already gone.
                List<int> allFishIds = new List<int>(FishTable.Keys);
                foreach (var key in allFishIds)
                {
                    setFishDead(key);
                }

                break;
            }
            else if (fish.SpecialType == (int)Defines.em_Fish_Type.em_Type_JBZD)
            {
                soundManager.Instance.playkillFishSound(soundEffectType.jubuzhadan);
                // Only the bomb fish dies here; other listed ids are handled in their own
                // iterations.
                setFishDead(fishId);
                continue;

            }
            else
            {
                if (FishTable.ContainsKey(fishId))
                {
                    soundManager.Instance.playkillFishSound(FishTable[fishId].fishDeadSound);
                    setFishDead(fishId);
                }
            }

        }

        // Bomb rewards are granted and shown only when the local player made the kill.
        if (bSelf && deadInfo.torpedoNum > 0)
        {//自己一定要加这个
            MonoSingleton<BombInfo>.Instance.AddBombItem(deadInfo.torpedoId, deadInfo.torpedoNum);
            protos.FishNet.FishTaskReward reward = new protos.FishNet.FishTaskReward();
            reward.rewardType = deadInfo.torpedoId;
            reward.rewardNum = deadInfo.torpedoNum;
            List<protos.FishNet.FishTaskReward> rewards = new List<protos.FishNet.FishTaskReward>();
            rewards.Add(reward);
            FishUtil.OpenGetRewardPanel(rewards);//打开领奖面板
        }
    }

    /// <summary>
    /// Kills each listed id that is still in fishTable.
    /// </summary>
    private void newDeadFishHandle(List<int> deadFishIds, protos.FishNet.DeadFishRs deadInfo, bool bSelf)
    {
        var FishTable = fishManager.Instance.fishTable;
        
        foreach (int id in deadFishIds)
        {
            if (FishTable.ContainsKey(id))
            {
                setFishDead(id);
            }

        }
    }



    /// <summary>
    /// Returns the ids from ids that are still in fishTable, not yet in findFishs, and match
    /// emType: for chain, fish whose special type is chain; for same-type, fish whose kind equals
    /// fType. Each returned id is also appended to findFishs, which the caller shares between
    /// calls. Any other emType returns an empty list.
    /// </summary>
    List<int> GetDeadFishInType(Defines.em_Fish_Type emType , List<int> ids , ref List<int> findFishs , gameConfig.FishType fType )
    {
        List<int> foundIds = new List<int>();
        var FishTable = fishManager.Instance.fishTable;
        for (int i = 0; i < ids.Count; i++)
        {
            if (!FishTable.ContainsKey(ids[i]))
                continue;

            if (findFishs.Contains(ids[i]))              
                continue;

            var fish = FishTable[ids[i]];

            if (emType == Defines.em_Fish_Type.em_Type_TSLH && fish.SpecialType == (int)Defines.em_Fish_Type.em_Type_TSLH)
            {
                foundIds.Add(ids[i]);
                findFishs.Add(ids[i]);

            }
            else
            if (emType == Defines.em_Fish_Type.em_Type_YWDJ && fish.Type == fType)
            {
                foundIds.Add(ids[i]);

                findFishs.Add(ids[i]);
            }

        }
        return foundIds;
    }


    /// <summary>
    /// fishtype is compared as a special type and fishid as a fish kind. Local bombs use particle
    /// 0, recycled after 0.6 s. Kinds at or above type_yuyingzi use particle 1, recycled after 1.2
    /// s. Both shake the camera; other fish get no particle.
    /// </summary>
    void playFishDeadParticle(int fishtype, int fishid, Vector3 pos)
    {
        if (fishtype == (int)Defines.em_Fish_Type.em_Type_JBZD)
        {
            var deadParti = PoolManager.Pools["particlePool"].Spawn(fishDeadParti[0]);
            deadParti.position = pos;
            deadParti.GetComponent<ParticleSystem>().Play();
            deadParti.GetComponent<underUIParticle>().waitPlayEnd(0.6f);//用来回收UI粒子
            mCameraShake.ShakeCamera = true;
        }
        else if (fishid >= (int)FishType.type_yuyingzi)
        {
            var deadParti = PoolManager.Pools["particlePool"].Spawn(fishDeadParti[1]);
            deadParti.position = pos;
            deadParti.GetComponent<ParticleSystem>().Play();
            deadParti.GetComponent<underUIParticle>().waitPlayEnd(0.7f + 0.5f);//用来回收UI粒子
            mCameraShake.ShakeCamera = true;
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if fishId is absent, so callers check fishTable first.
    /// </summary>
    public void setFishDead(int fishId)
    {
        //注意顺序
        fishTable[fishId].hideSpecialHandle();
        fishTable[fishId].dieFromHit();
        // Removal comes last so both calls above still act on a registered fish.
        fishTable.Remove(fishId);
    }


    //处理锁定
    public void hanleLockFish(int deskIndex, int fishId, int flag)
    {
        // Only fish that exist and have a targetFrame child are handled.
        if (fishTable.ContainsKey(fishId))
        {
            var target = fishTable[fishId].transform.Find("targetFrame");
            if (target != null)
            {
                // flag 0 locks the fish for this seat: the seat's lock bar points at it and its
                // frame is shown.
                if (flag == 0)
                {
                    bulletManager.Instance.LockBars[deskIndex].setLockFish(fishTable[fishId]);
                    target.gameObject.SetActive(true);
                }
                else
                {
                    bulletManager.Instance.LockBars[deskIndex].setLockFish(null);
                    // Any other flag clears the seat's bar and then scans the four LockFishId
                    // slots. j reaches 4 only when no seat still targets this fish, and only then
                    // is the frame hidden.
                    int j = 0;
                    for (j = 0; j < 4; ++j)
                    {
                        if (bulletManager.Instance.LockFishId[j] == fishId)
                        {
                            break;
                        }
                    }
                    if (j == 4)
                    {
                        target.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Updates the lock bar like hanleLockFish but leaves the target frame alone; a nonzero flag
    /// clears the bar even if the fish is unknown.
    /// </summary>
    public void toggleLockBar(int deskIndex, int fishId, int flag)
    {
        if (flag != 0)
        {
            bulletManager.Instance.LockBars[deskIndex].setLockFish(null);
        }
        else
        {
            if (fishTable.ContainsKey(fishId))
            {
                var target = fishTable[fishId].transform.Find("targetFrame");
                if (target != null)
                {
                    bulletManager.Instance.LockBars[deskIndex].setLockFish(fishTable[fishId]);
                }
            }
        }

    }

    /// <summary>
    /// 让鱼加速移动
    /// </summary>
    public void letFishFastMove()
    {
        // Paused fish are despawned instead of sped up. Their ids are removed after the loop
        // because a Dictionary can't change while it is enumerated. All other fish move at speed 5
        // via ChangeSpeed.
        List<int> paused = new List<int>();
        foreach (var pair in fishTable)
        {
            hoMove move = pair.Value.Hm;
            if (move.tween.isPaused)
            {
                paused.Add(pair.Key);
                move.Stop();
                pair.Value.hideSpecialHandle();
                PoolManager.Pools["fishPool"].Despawn(move.transform);
            }
            else
            {
                move.ChangeSpeed(5f);
            }
        }
        foreach (var value in paused)
        {
            fishTable.Remove(value);
        }
    }

    /// <summary>
    /// index picks one colour set across circles, inCircles and arrows; the four children
    /// arrow0..arrow3 all get the same sprite.
    /// </summary>
    public void setTargetFrameColor(Transform trans, int index)
    {
        trans.Find("circle").GetComponent<SpriteRenderer>().sprite = circles[index];
        trans.Find("inCircle").GetComponent<SpriteRenderer>().sprite = inCircles[index];
        for (int i = 0; i < 4; ++i)
        {
            trans.Find("arrow" + i).GetComponent<SpriteRenderer>().sprite = arrows[index];
        }
    }

    #region Fish Handler

    //新增鱼类生成

    //鱼类型 0开始
    void spawnGroupFish(protos.FishNet.OutFishRs fishInfo)
    {
        // Guards direct calls; handleNewFish routes only group messages here.
        if (fishInfo.type != (byte)Defines.em_Fish_Type.em_Type_Group)
        {
            Debug.Log("spawnGroupFish 鱼类型错误 不是鱼群");
            return;
        }
        for (int i = 0; i < fishInfo.num; ++i)
        {
            // fishInfo.num fish of one kind are spawned, with ids id, id+1, ... wrapped modulo
            // 10000.
            Transform newFish = SpawnFish(fishInfo.fishId);

            newFish.position = Vector3.left * 100;
            hoMove mov = newFish.GetComponent<hoMove>();
            int indexUsedPath = fishInfo.line;
            if (indexUsedPath >= 4)
            {
                indexUsedPath = UnityEngine.Random.Range(0, groupPathKinds-1);
            }

            // GroupPathConfig.table[num][i] gives the path slot and start delay of the i-th member
            // of a group of num fish.
            mov.pathContainer = groupPaths[indexUsedPath, gameConfig.GroupPathConfig.table[fishInfo.num][i].pathIndex];

            mov.StopAtPoint = new float[mov.pathContainer.waypoints.Length];
            //鱼的游动速度需要更改
            float speedFactor = 2;
            // Example: stopAtStart 1, waitTime[fishId] 0.5 and fishId 10 (factor 2) hold the fish
            // 1 second at its first waypoint. Kinds below 4 use factor 1 and kinds above 16 use
            // factor 3.
            if (fishInfo.fishId < 4)
            {
                speedFactor = 1;
            }
            else if (fishInfo.fishId > 16)
            {
                speedFactor = 3;
            }

                mov.StopAtPoint[0] = gameConfig.GroupPathConfig.table[fishInfo.num][i].stopAtStart * GroupPathConfig.waitTime[fishInfo.fishId] * speedFactor;

            newFish.GetComponent<fishObject>().init((fishInfo.id + i) % 10000, fishInfo.ratio, (gameConfig.FishType)fishInfo.fishId, mov, -1, -1, -1, true);
            fishTable.Add((fishInfo.id + i) % 10000, newFish.GetComponent<fishObject>());

            mov.StartMove();

            // Sets the final waypoint's message to dieFromEnd, so the fish is told to run it when
            // it finishes its path.
            MessageOptions option = mov.GetMessageOption(mov.pathContainer.waypoints.Length - 1, 0);
            option.message[0] = "dieFromEnd";
            doSpecialHandle(newFish, -1, fishInfo.type);
        }

    }


    void spawnNormalFish(protos.FishNet.OutFishRs fishInfo)
    {
        Transform newFish = SpawnFish(fishInfo.fishId);


        newFish.position = Vector3.left * 100;
        hoMove mov = newFish.GetComponent<hoMove>();
        mov.pathContainer = normalPaths[fishInfo.line - 4];

        if (fishInfo.type == (byte)Defines.em_Fish_Type.em_Type_YWDJ)
        {//设置特殊状态，鱼死后出特定粒子
            newFish.GetComponent<fishObject>().init(fishInfo.id, fishInfo.ratio, (gameConfig.FishType)fishInfo.fishId, mov, -1, fishInfo.type, -1, true);

        }
        else
        {
            newFish.GetComponent<fishObject>().init(fishInfo.id, fishInfo.ratio, (gameConfig.FishType)fishInfo.fishId, mov, -1, fishInfo.type, -1, true);
        }
        // A single fish keeps the server id unchanged.
        fishTable.Add(fishInfo.id, newFish.GetComponent<fishObject>());

        mov.StartMove();
        MessageOptions option = mov.GetMessageOption(mov.pathContainer.waypoints.Length - 1, 0);
        option.message[0] = "dieFromEnd";
        doSpecialHandle(newFish, -1, fishInfo.type);
    }

    /// <summary>
    /// Spawns three fish of one kind on one path with ids id, id+1 and id+2 (mod 10000); each
    /// records fishInfo.id as its chain leader.
    /// </summary>
    void spawnChainFish(protos.FishNet.OutFishRs fishInfo)
    {

        for (int i = 0; i < 3; ++i)
        {
            float speedFactor = 2;
            if (fishInfo.fishId < 4)
            {
                speedFactor = 1;
            }
            else if (fishInfo.fishId > 16)
            {
                speedFactor = 3;
            }

            Transform newFish = SpawnFish(fishInfo.fishId);


            newFish.position = Vector3.left * 100;
            hoMove mov = newFish.GetComponent<hoMove>();
            mov.pathContainer = normalPaths[fishInfo.line - 4];

            mov.StopAtPoint = new float[mov.pathContainer.waypoints.Length];
            // Staggered starts: with fishId 10 (factor 2) the three fish wait 0, 2.6 and 5.2
            // seconds at the first waypoint.
            mov.StopAtPoint[0] = 1.3f * i * speedFactor;

            newFish.GetComponent<fishObject>().init((fishInfo.id + i) % 10000, fishInfo.ratio, (gameConfig.FishType)fishInfo.fishId, mov, -1, fishInfo.type, fishInfo.id, true);
            fishTable.Add((fishInfo.id + i) % 10000, newFish.GetComponent<fishObject>());

            mov.StartMove();
            MessageOptions option = mov.GetMessageOption(mov.pathContainer.waypoints.Length - 1, 0);
            option.message[0] = "dieFromEnd";
            doSpecialHandle(newFish, -1, fishInfo.type);
        }
    }

    /// <summary>
    /// Adds decorations to a freshly spawned fish. A prop other than invalidProp either switches a
    /// bomb prop's fish sprite to "attribute" plus the prop number, or shows the attribute child
    /// with the prop's icon. Chain and same-type fish get their chain or similar child enabled.
    /// </summary>
    void doSpecialHandle(Transform trans, int propType, int specialType)
    {

        if (propType != (int)gameConfig.PropType.invalidProp)
        {
            if (FishUtil.IsBombProp(propType))
            {
                tk2dSprite mtk2dSprite = trans.gameObject.GetComponent<tk2dSprite>();
                mtk2dSprite.SetSprite("attribute" + propType);
            }
            else
            {
                var attribute = trans.Find("attribute"); //以防鱼死了，导致空异常
                if (attribute != null)
                {
                    attribute.gameObject.SetActive(true);
                    attribute.GetComponent<SpriteRenderer>().sprite = GetPropSprite(propType);
                }
            }
        }

        if (specialType == (int)Defines.em_Fish_Type.em_Type_TSLH)
        {
            var chain = trans.Find("chain");
            if (chain != null)
            {
                chain.gameObject.SetActive(true);
            }
        }
        else if (specialType == (int)Defines.em_Fish_Type.em_Type_YWDJ)
        {
            var similar = trans.Find("similar");
            if (similar != null)
            {
                similar.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Maps prop type 14 to icon slot 5; any other value indexes props directly and must be within
    /// its length.
    /// </summary>
    Sprite GetPropSprite(int propType)
    {
        switch (propType)
        {
            case 14:
                propType = 5;
                break;
            default:
                break;
        }
        return props[propType];
    }

    /// <summary>
    /// Maps five prop types to animation slots 0..4; any other value is used directly as the index.
    /// </summary>
    public tk2dSpriteAnimation GetSpriteAnimation(int propType)
    {
        switch (propType)
        {
            case (int)PropType.FenemyFreeze:
                propType = 0;
                break;
            case (int)PropType.FenemySpeedUp:
                propType = 1;
                break;
            case (int)PropType.FenemyTreble:
                propType = 2;
                break;
            case (int)PropType.ResetPeriscope:
                propType = 3;
                break;
            case (int)PropType.SelfSpeedUp:
                propType = 4;
                break;
            default:
                break;
        }
        return propAnims[propType];
    }
    /// <summary>
    /// Spawns one fish of fishType per path, with consecutive ids from startId, odds from
    /// FishData.fishOdds, and the given prop and special type. startId advances through ref and
    /// wraps from 9999 to 0, so the caller's next id continues the sequence; e.g. startId 9998 with
    /// three paths uses 9998, 9999 and 0, and leaves startId at 1.
    /// </summary>
    public void spawnTideNormalFish(int tideType, PathManager[] paths, gameConfig.FishType fishType, ref int startId, int propType, int specialType = -1)
    {

        for (int i = 0; i < paths.Length; ++i)
        {
            Transform newFish = SpawnFish((int)fishType);


            newFish.position = Vector3.left * 100;
            hoMove mov = newFish.GetComponent<hoMove>();
            mov.pathContainer = paths[i];

            newFish.GetComponent<fishObject>().init(startId, gameConfig.FishData.fishOdds[(int)fishType], fishType, mov, propType, specialType, -1, true);
            fishTable.Add(startId, newFish.GetComponent<fishObject>());

            mov.StartMove();
            MessageOptions option = mov.GetMessageOption(mov.pathContainer.waypoints.Length - 1, 0);
            option.message[0] = "dieFromEnd";
            doSpecialHandle(newFish, propType, specialType);

            if (++startId == 10000)
            {
                startId = 0;
            }
        }

    }

    public void spawnTideChainFish(PathManager path, gameConfig.FishType fishType, ref int startId)
    {
        // All three fish record orginId as their chain leader; they share one path and wait 0, 0.7
        // and 1.4 seconds at its first waypoint.
        int orginId = startId;
        for (int i = 0; i < 3; ++i)
        {
            Transform newFish = SpawnFish((int)fishType);


            newFish.position = Vector3.left * 100;
            hoMove mov = newFish.GetComponent<hoMove>();
            mov.pathContainer = path;

            mov.StopAtPoint = new float[mov.pathContainer.waypoints.Length];
            mov.StopAtPoint[0] = 0.7f * i;

            newFish.GetComponent<fishObject>().init(startId, gameConfig.FishData.fishOdds[(int)fishType], fishType, mov, -1, (int)Defines.em_Fish_Type.em_Type_TSLH, orginId, true);
            fishTable.Add(startId, newFish.GetComponent<fishObject>());

            mov.StartMove();
            MessageOptions option = mov.GetMessageOption(mov.pathContainer.waypoints.Length - 1, 0);
            option.message[0] = "dieFromEnd";
            doSpecialHandle(newFish, -1, (int)Defines.em_Fish_Type.em_Type_TSLH);
            if (++startId == 10000)
            {
                startId = 0;
            }
        }
    }

    /// <summary>
    /// Spawns from the fishPool prefab pool named after the kind's prefab. When no pool exists for
    /// that name yet, the prefab is loaded synchronously from the Fish3D asset bundle and spawned
    /// from its transform.
    /// </summary>
    Transform SpawnFish(int fishType)
    {
        string fishName = Defines.FishPrefabDefine.FishPrefabList[fishType];
        var prefabPool = PoolManager.Pools["fishPool"].GetPrefabPool(fishName);
        if (prefabPool == null)
        {
            MyResourceManager resMgr = AppFacade.Instance.GetManager<MyResourceManager>(ManagerName.MyResource);
            string assetName = string.Format("Res/Game/FishPerfabs/{0}.prefab", fishName);
            GameObject result = resMgr.LoadAssetObjSync<GameObject>(AssetBundleName.Fish3D, assetName);
            return PoolManager.Pools["fishPool"].Spawn(result.transform);
        }
        else
        {
            return PoolManager.Pools["fishPool"].Spawn(fishName);
        }

    }

    #endregion
}
