/*
 * Scene-wide helper reached through MonoSingleton<Global>: it forwards gun values to game info and
 * the bulletManager, wraps Unity's name-based coroutine and invoke calls, and holds a heartbeat
 * watchdog coroutine that reports the link down and reconnects during play.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 全局对象: 炮值设置、调试日志、按名字启停协程和延时调用、游戏重置
/// </summary>
public class Global : MonoSingleton<Global>
{
	public enum emUIIcon { player, prop, bomb }

	// 鱼掉落的道具 (与 Defines.PropType / 飞行道具的编号一致)
	public enum PROP_TYPE
	{
		CRIT = 3, BONUS = 4, RMB = 5, FREEZE = 14, TAKE_TYPE_XBOMB = 15, LOWER_ODDS = 16,
		CHANGE_TYPE_BOMB_NORMAL = 41, CHANGE_TYPE_BOMB_SILVER = 42, CHANGE_TYPE_BOMB_GOLD = 43, CHANGE_TYPE_BOMB_GOLDPLATE = 44, CHANGE_TYPE_BOMB_NUCLEAR = 45
	}

	// 心跳超时秒数: 超过没有心跳回应则显示重连并重新连接 (两次心跳间隔, 早于 FishMsgHelper 15 秒断开)
	public float heartTimeout = 10f;

	public bool ANDROIDUISHOW = false;
	public int MAXPAOVALUE;
	public int GLoginDays;

	// 显示的炮值
	public void SetUserPaoValue(int value)
	{
		gameInfo.getInstance().UserGameInfo.GunValue = value;
	}

	// 发射用的子弹值
	public void SetUserBulleValue(int value)
	{
		// Skipped when no bulletManager instance exists.
		if (MonoSingleton<bulletManager>.Instance != null)
			MonoSingleton<bulletManager>.Instance.CurrentGunValue = value;
	}

	public void G_Debug_Log(string msg)
	{
		Debug.Log(msg);
	}

	public void Global_Cancel_Invoke(string method)
	{
		CancelInvoke(method);
	}

	public void StartCoroutineByName(string name)
	{
		// Starts only methods of this component by name, such as waitNextHeart;
		// StopCoroutineByName stops coroutines started this way.
		StartCoroutine(name);
	}

	public void StopCoroutineByName(string name)
	{
		StopCoroutine(name);
	}

	IEnumerator waitNextHeart()
	{
		// Fires heartTimeout seconds after starting unless it is stopped first.
		yield return new WaitForSeconds(heartTimeout);
		Singleton<NetStateHandle>.Instance.handleNet(1);
		// 牌桌上显示了重连: 重新连接 (旧连接关闭, 不提示断开), 连上后重新登录并回到原桌; 连不上则提示断网
		if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
			Singleton<FishMsgHelper>.Instance.Connect();
	}

	// 回到初始状态: 清掉玩家信息
	public void Reset()
	{
		gameInfo.getInstance().PlayerInfo.Reset();
	}

	public void DestroyObj(string name)
	{
		GameObject obj = GameObject.Find(name);
		// Names that match no object are ignored.
		if (obj != null)
			Destroy(obj);
	}

	// UI 物体在 3D 场景中的位置 (与炮弹同高)
	public static Vector3 GetUIToWorldPos(GameObject obj)
	{
		bulletManager bm = MonoSingleton<bulletManager>.Instance;
		Vector3 screenPos = bm.uiCamera.WorldToScreenPoint(obj.transform.position);
		// The depth is the main camera's height above the bullet plane, so with the camera looking
		// straight down the point lands at bulletY.
		screenPos.z = bm.mainCamera.transform.position.y - gameConfig.GameData.bulletY;
		return bm.mainCamera.ScreenToWorldPoint(screenPos);
	}
}
