/*
 * Plays the reward animations for dead fish: pooled coins and a score label fly from the fish
 * toward a seat's player icon, and when the kill is the local player's, a prop icon flies to the
 * player or bomb icon. Three handleFishDead overloads take kill data in different shapes. The two
 * batch overloads turn special fish types into the set of fish to animate and pass each one to the
 * single-fish overload. Coin offsets come from coinPositionIndexArray, a shuffled index list that
 * resetRandomArray refills after each fish. Start must run before getInstance returns this object,
 * and it caches the local seat index that sets label and prop rotation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Global;
using gameConfig;

public class animationManager : MonoBehaviour {

	gameInfo mGameInfo = gameInfo.getInstance();
	public Transform coinPrefab;
	public Transform coinScorePrefab;
	public Transform propPrefab;

	/// <summary>
	/// Shuffled slot indices into GameData.coinPosition, so coins of one fish land on different
	/// slots; a fish's coinNum must not exceed the 18 entries.
	/// </summary>
	int[] coinPositionIndexArray = new int[18];

	/// <summary>
	/// Eight pop heights and eight fly speeds; each coin picks one of each independently with
	/// Random % 8.
	/// </summary>
	float[] popHeight = {8f,8.5f,9f,9.5f,10f,10.5f,11f,11.5f};
	float[] flySpeed = {55f,57.5f,60f,62.5f,65f,67.5f,70f,72.5f};
	/// <summary>
	/// Local seat index, read once in Start; it stays 0 if UserGameInfo is null at that moment.
	/// </summary>
	private byte ownDeskIndex;

	private static animationManager instance;

	public animationManager()
	{
	}

	public static animationManager getInstance()
	{
		return instance;	
	}


	void Start () {

		// instance is assigned only here, so getInstance returns null until this component has
		// started.
		instance = this;
		resetRandomArray(coinPositionIndexArray);

		if (mGameInfo.UserGameInfo != null)
		{
			ownDeskIndex = mGameInfo.UserGameInfo.DeskIndex;

		}


	
	
	}
	

	void Update () {
	
	}

	/// <summary>
	/// Sparse Fisher-Yates: dict records which value now sits at a swapped-out position. Each step
	/// draws pick below len, emits the value held there, then moves the value at len-1 into pick.
	/// Entries 0..16 end up as a permutation of 0..16; the last entry is not written here.
	/// </summary>
	void resetRandomArray(int[] array)
	{
		Dictionary<int, int> dict = new Dictionary<int, int>();
		int len = array.Length - 1;
		for(int i = 0; i < array.Length - 1; i++)
		{
			
			int pick = UnityEngine.Random.Range(0,9999)%len;
			array[i] = dict.ContainsKey(pick) ? dict[pick] : pick;
			// Example: len 17, pick 5 gives array[0]=5 and dict[5]=16; next step len 16, pick 5
			// again gives array[1]=16 and dict[5]=15.
			dict[pick] = dict.ContainsKey(len-1) ? dict[len-1] : len-1;
			len--;
		}
	}

	public void handleFishDead(byte deskIndex, fishObject fo, int gunValue, int coinOdds, int getDiamond,int getItemNum = 0, bool self = false)
	{

		// Coins start at the fish's x and z but at the bullet plane height.
		Vector3 pos = new Vector3(fo.transform.position.x, GameData.bulletY, fo.transform.position.z);

		int coinNum = GameData.coinNum[(int)fo.Type];
		float coinSize = GameData.coinSize[(int)fo.Type];
		float scoreSize = GameData.scoreSize[(int)fo.Type];
		Vector3 desPos = mGameInfo.GameScene.GetUIIconPos(emUIIcon.player, deskIndex);
		// Shifts the target 10 units right for seats 1 and 3 and 10 left for the others.
		if (deskIndex == 1 || deskIndex == 3)
		{
			desPos = desPos + new Vector3(10f, 0f, 0f);
		}
		else
		{
			desPos = desPos + new Vector3(-10f, 0f, 0f);
		}
		//fixed amination
		if (!FishUtil.IsBombProp(fo.PropType))
		{
			// Coin i uses shuffled slot coinPositionIndexArray[i], scaled by coinSize so bigger
			// coins spread wider.
			for (int i = 0; i < coinNum; i++)
			{
				Transform trans = PathologicalGames.PoolManager.Pools["animationPool"].Spawn(coinPrefab);
				trans.localScale = Vector3.one * coinSize;
				trans.position = fixPos(pos) + GameData.coinPosition[coinPositionIndexArray[i]] * coinSize;
				trans.eulerAngles = new Vector3(90, 0, 0);
				trans.GetComponent<tk2dSpriteAnimator>().Play("jinbi");
				trans.GetComponent<flyObject>().showCoinTween(desPos, popHeight[UnityEngine.Random.Range(0, 9999) % 8], flySpeed[UnityEngine.Random.Range(0, 9999) % 8],deskIndex);
			}

			// Reshuffles right after use so the next fish gets a different coin layout.
			resetRandomArray(coinPositionIndexArray);
			Transform scoreTrans = PathologicalGames.PoolManager.Pools["animationPool"].Spawn(coinScorePrefab);
			scoreTrans.localScale = Vector3.one * scoreSize;
			scoreTrans.eulerAngles = getScoreEulerAngles(deskIndex);
			scoreTrans.position = fixPos(pos + Vector3.left * 1.5f);
			// The label shows fish odds times gun value, e.g. odds 20 with gun value 10 shows
			// "+200".
			int score = fo.Odds * gunValue;

			scoreTrans.GetComponent<tk2dTextMesh>().text = "+" + score.ToString();
			scoreTrans.GetComponent<flyObject>().showScoreTween(desPos);
		}

		// Prop icons fly only for the local player's kills of a fish that carries a prop (PropType
		// -1 means none).
		if (fo.PropType != -1 && self)
		{
			Vector3 propDesPos = desPos ;
			switch (fo.PropType)
			{
				// getItemNum is overwritten here: 1 for these props, the diamond count for RMB,
				// and the caller's value is kept for LOWER_ODDS and unlisted types.
				case (int)PROP_TYPE.BONUS:
				case (int)PROP_TYPE.FREEZE:
				case (int)PROP_TYPE.CRIT:
				case (int)PROP_TYPE.TAKE_TYPE_XBOMB:
					getItemNum = 1;
					break;
				case (int)PROP_TYPE.RMB:
					getItemNum = getDiamond;
					break;
				case (int)PROP_TYPE.LOWER_ODDS:
					break;
				case (int)PROP_TYPE.CHANGE_TYPE_BOMB_NORMAL:
				case (int)PROP_TYPE.CHANGE_TYPE_BOMB_SILVER:
				case (int)PROP_TYPE.CHANGE_TYPE_BOMB_GOLD:
				case (int)PROP_TYPE.CHANGE_TYPE_BOMB_GOLDPLATE:
				case (int)PROP_TYPE.CHANGE_TYPE_BOMB_NUCLEAR:
				    // Bomb-changing props fly to the bomb icon instead of the player icon.
				    propDesPos = mGameInfo.GameScene.GetUIIconPos(emUIIcon.bomb, -1);
					break;
			    default:
					break;
			}


				Transform propTrans = PathologicalGames.PoolManager.Pools["animationPool"].Spawn(propPrefab);
				propTrans.localScale = Vector3.one * 3f;
				// Seats above 1 rotate the prop 180° about Y, the same rule getScoreEulerAngles
				// applies to labels.
				if (ownDeskIndex > 1)
				{
			       propTrans.eulerAngles = new Vector3(90, 180, 0);
				}
				else
				{
				   propTrans.eulerAngles = new Vector3(90, 0, 0);
				}

				propTrans.position = fixPos(pos);
				propTrans.GetComponent<flyObject>().showPropTween(propDesPos, fo.PropType, deskIndex,getItemNum);

		}

		// Runs whatever branch was taken, so bomb-prop fish also leave a fresh layout.
		resetRandomArray(coinPositionIndexArray);

	}


	/// <summary>
	/// Expands the first num entries of fishDeadArray by special type and animates each resulting
	/// fish through the single-fish overload.
	/// </summary>
	public void handleFishDead(byte deskIndex, byte num, Defines.MinaFish[] fishDeadArray, int gunValue, byte bombNum, Defines.MinaFish[] bombFishDeadArray, int getDiamond, int coinOdds = 1, int getItemNum = 0, bool self = false)
	{
		soundManager.Instance.playkillFishSound(soundEffectType.PopCoin);
		Dictionary<int, fishObject> fishTable = fishManager.Instance.fishTable;

		for (int i = 0; i < num; ++i)
		{
			if (fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_TSLH)
			{
				soundManager.Instance.playkillFishSound(soundEffectType.FishDeadParticleSound);
				for (int j = 0; j < 3; ++j)
				{
					// Animates three consecutive ids wrapped below 10000, e.g. 9999 gives 9999, 0
					// and 1; ids not in the table are skipped.
					int id = (fishDeadArray[i].nFishid + j) % 10000;
					if (fishTable.ContainsKey(id))
					{
						handleFishDead(deskIndex, fishTable[id], gunValue, coinOdds, getDiamond, getItemNum, self);
					}
				}
			}
			else if (fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_YWDJ)
			{
				soundManager.Instance.playkillFishSound(soundEffectType.FishDeadParticleSound);
				// Animates every live fish whose Type equals the dead entry's nFishType.
				foreach (KeyValuePair<int, fishObject> entry in fishTable)
				{
					if ((int)entry.Value.Type == fishDeadArray[i].nFishType)
					{
						handleFishDead(deskIndex, entry.Value, gunValue, coinOdds, getDiamond, getItemNum, self);
					}
				}
			}
			else if (fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_DZ || fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_XDZ)
			{

				if (fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_XDZ)
				{
				   
					// XDZ animates every fish in the table.
					foreach (KeyValuePair<int, fishObject> entry in fishTable)
					{
						handleFishDead(deskIndex, entry.Value, gunValue, coinOdds, getDiamond, getItemNum, self);
					}
					soundManager.Instance.playkillFishSound(soundEffectType.KillScreenBomb);
				}
				else
				{
					//bomb kill
					if (fishTable.ContainsKey(fishDeadArray[i].nFishid))
					{
						handleFishDead(deskIndex, fishTable[fishDeadArray[i].nFishid], gunValue, coinOdds, getDiamond, getItemNum, self);
					}

					// DZ adds the first bombNum entries of bombFishDeadArray to the fish itself.
					for (int j = 0; j < bombNum; ++j)
					{
						if (fishTable.ContainsKey(bombFishDeadArray[j].nFishid))
						{

							handleFishDead(deskIndex, fishTable[bombFishDeadArray[j].nFishid], gunValue, coinOdds, getDiamond, getItemNum, self);
						}
					}
					soundManager.Instance.playkillFishSound(soundEffectType.KillPartBomb);
				}

			}
			else
			{
				if (fishTable.ContainsKey(fishDeadArray[i].nFishid))
				{
					// QL and ZD only add the particle sound; they are otherwise animated like
					// ordinary fish.
					if (fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_QL || fishDeadArray[i].nFishSmallType == (int)Defines.em_Fish_Type.em_Type_ZD)
					{
						soundManager.Instance.playkillFishSound(soundEffectType.FishDeadParticleSound);
					}
					handleFishDead(deskIndex, fishTable[fishDeadArray[i].nFishid], gunValue, coinOdds, getDiamond, getItemNum, self);
				}
			}
		}

	}

	/// <summary>
	/// Seat comes from posNo, coinOdds from gainGold, and gun value from the local user's
	/// UserGameInfo for every kill.
	/// </summary>
	public void handleFishDead(protos.FishNet.DeadFishRs deadInfo, bool bSelf = false)
	{
		soundManager.Instance.playkillFishSound(soundEffectType.PopCoin);

		Dictionary<int, fishObject> fishTable = fishManager.Instance.fishTable;

		// 已经找到的鱼id
		List<int> findFishIds = new List<int>();

		// findFishIds holds ids already animated, so a fish pulled into a TSLH or YWDJ group is
		// not animated again when its own id comes up.
		for (int i = 0; i < deadInfo.deadFishIds.Count; ++i)
		{
			int id = deadInfo.deadFishIds[i];
			if (!fishTable.ContainsKey(id))
				continue; 

			List<int> groupIds = new List<int>();
			fishObject fo = fishTable[id];
			if (fo.SpecialType == (int)Defines.em_Fish_Type.em_Type_TSLH)
			{
				groupIds = GetDeadFishInType(Defines.em_Fish_Type.em_Type_TSLH, deadInfo.deadFishIds, ref findFishIds, fo.Type);
				// Example: ids [4,7,9] with 4 and 9 both TSLH: at 4 the group is [4,9]; at 9 both
				// are already found, so the group is empty and skipped.
				if (groupIds.Count <= 0)
					continue;

				newDeadFishHandle(groupIds, deadInfo, bSelf);
				soundManager.Instance.playkillFishSound(soundEffectType.FishDeadParticleSound);

			}
			else if (fo.SpecialType == (int)Defines.em_Fish_Type.em_Type_YWDJ)
			{
				groupIds = GetDeadFishInType(Defines.em_Fish_Type.em_Type_YWDJ, deadInfo.deadFishIds, ref findFishIds, fo.Type);
				if (groupIds.Count <= 0)
					continue;

				newDeadFishHandle(groupIds, deadInfo, bSelf);
				soundManager.Instance.playkillFishSound(soundEffectType.FishDeadParticleSound);
			}
			else if (fo.SpecialType == (int)Defines.em_Fish_Type.em_Type_XDZ)
			{
				foreach (KeyValuePair<int, fishObject> entry in fishTable)
				{
					// The local user's GunValue is read for every seat.
					handleFishDead((byte)deadInfo.posNo, entry.Value, gameInfo.getInstance().UserGameInfo.GunValue, (int)deadInfo.gainGold, 0, 0, bSelf);
				}
				soundManager.Instance.playkillFishSound(soundEffectType.KillScreenBomb);
				// After a full-table XDZ animation the remaining dead ids are not visited.
				break;
			}
			else if (fo.SpecialType == (int)Defines.em_Fish_Type.em_Type_DZ)
			{
				// DZ ids are not added to findFishIds.
				handleFishDead((byte)deadInfo.posNo, fo, gameInfo.getInstance().UserGameInfo.GunValue, (int)deadInfo.gainGold, 0, 0, bSelf);
				soundManager.Instance.playkillFishSound(soundEffectType.KillPartBomb);
			}
			else
			{
				// Animates an ordinary fish only once, even if its id repeats in deadFishIds.
				if (fishTable.ContainsKey(id) && !findFishIds.Contains(id))
				{
					findFishIds.Add(id);
					soundManager.Instance.playkillFishSound(soundEffectType.FishDeadParticleSound);

					handleFishDead((byte)deadInfo.posNo, fo, gameInfo.getInstance().UserGameInfo.GunValue, (int)deadInfo.gainGold, 0, 0, bSelf);
				}
			}
		}
	}

	/// <summary>
	/// Gathers the not-yet-found ids in the table that match: any TSLH fish for TSLH, or fish of
	/// type fType for YWDJ. Matches are added to findFishs as they are returned. The current fish's
	/// own id is included, because the caller has not marked it yet.
	/// </summary>
	private List<int> GetDeadFishInType(Defines.em_Fish_Type emType, List<int> ids, ref List<int> findFishs, FishType fType)
	{
		List<int> groupIds = new List<int>();

		Dictionary<int, fishObject> fishTable = fishManager.Instance.fishTable;
		for (int i = 0; i < ids.Count; i++)
		{
			if (!fishTable.ContainsKey(ids[i]))
				continue;

			if (findFishs.Contains(ids[i]))
				continue;

			fishObject fo = fishTable[ids[i]];
			if (emType == Defines.em_Fish_Type.em_Type_TSLH && fo.SpecialType == (int)Defines.em_Fish_Type.em_Type_TSLH)
			{
				groupIds.Add(ids[i]);
				findFishs.Add(ids[i]);
			}
			else if (emType == Defines.em_Fish_Type.em_Type_YWDJ && fo.Type == fType)
			{
				groupIds.Add(ids[i]);
				findFishs.Add(ids[i]);
			}			
		}

		return groupIds;
	}

	private void newDeadFishHandle(List<int> deadFishIds, protos.FishNet.DeadFishRs deadInfo, bool bSelf)
	{
		Dictionary<int, fishObject> fishTable = fishManager.Instance.fishTable;
		foreach (int id in deadFishIds)
		{ 
			if (fishTable.ContainsKey(id))
			{
				handleFishDead((byte)deadInfo.posNo, fishTable[id], gameInfo.getInstance().UserGameInfo.GunValue, (int)deadInfo.gainGold, 0, 0, bSelf);
			}
		}
	}

	/// <summary>
	/// Same coin and label effect as for a fish, with seven coins of scale 0.9 and an explicit
	/// amount.
	/// </summary>
	public void handleLittleGameAward(int deskIndex, int coinCount, Vector3 p)
	{
		bulletManager bmManager = MonoSingleton<bulletManager>.Instance;

		
		Vector3 screenPos = bmManager.mainCamera.WorldToScreenPoint(p);
		// Projects p onto the point 30 units along the camera ray through it.
		Vector3 pos = bmManager.mainCamera.ScreenToWorldPoint(new Vector3(screenPos.x,screenPos.y,30));

		Vector3 desPos = mGameInfo.GameScene.GetUIIconPos(emUIIcon.player, deskIndex);
		// The offset sign is opposite to the one in handleFishDead: 80 left for seats 1 and 3, 80
		// right otherwise.
		if (deskIndex == 1 || deskIndex == 3)
		{
			desPos = desPos + new Vector3(-80f, 0f, 0f);
		}
		else
		{
			desPos = desPos + new Vector3(80f, 0f, 0f);
		}

		// Uses the first seven shuffled slots and does not reshuffle afterwards.
		for (int i = 0; i < 7; i++)
		{
			Transform trans = PathologicalGames.PoolManager.Pools["animationPool"].Spawn(coinPrefab);
			trans.localScale = Vector3.one * 0.9f;
			trans.position = fixPos(pos) + GameData.coinPosition[coinPositionIndexArray[i]] * 0.9f;
			trans.eulerAngles = new Vector3(90, 0, 0);
			trans.GetComponent<tk2dSpriteAnimator>().Play("jinbi");
			trans.GetComponent<flyObject>().showCoinTween(desPos, popHeight[UnityEngine.Random.Range(0, 9999) % 8], flySpeed[UnityEngine.Random.Range(0, 9999) % 8],deskIndex);
		}
		
		Transform scoreTrans = PathologicalGames.PoolManager.Pools["animationPool"].Spawn(coinScorePrefab);

		scoreTrans.localScale = Vector3.one * 3;
		scoreTrans.eulerAngles = getScoreEulerAngles(deskIndex);
		// The label starts halfway between the world origin and the target.
		scoreTrans.position = desPos/2;
		scoreTrans.GetComponent<tk2dTextMesh>().text = "+" + coinCount.ToString();
		scoreTrans.GetComponent<flyObject>().showScoreTween(desPos);
	}

	/// <summary>
	/// Clamps x to ±45.34 and z to ±22, leaving y alone; e.g. (50, y, -30) becomes (45.34, y, -22).
	/// </summary>
	Vector3 fixPos(Vector3 pos)
	{
		if (pos.x <= -45.34f)
		{
			pos = new Vector3(-45.34f, pos.y, pos.z);
		}
		if (pos.x >= 45.34f)
		{
			pos = new Vector3(45.34f, pos.y, pos.z);
		}
		if (pos.z >= 22)
		{
			pos = new Vector3(pos.x, pos.y, 22f);
		}
		if (pos.z <= -22)
		{
			pos = new Vector3(pos.x, pos.y, -22f);
		}
		return pos;
	}

	/// <summary>
	/// Rotation depends only on the cached local seat: seats above 1 get a 180° turn about Y.
	/// </summary>
	Vector3 getScoreEulerAngles(int deskIdx )
	{
		if (ownDeskIndex > 1)
		{
			return new Vector3(90f,	180f, 0f);
		}
		return new Vector3(90f, 0f, 0f);
	}


}
