/// <summary>
/// 鱼游戏与 Lua 大厅之间的桥: 登录游戏服务器, 开关大厅界面, 离开游戏
/// </summary>
public static class FishEnter
{
	// 大厅交来玩家信息: 记下并连接游戏服务器 (EngineConfig 的地址), 连上后 SendMsgToSvr 登录
	public static void EnterGame(string token, string gameId, string roomId)
	{
		Defines.NewPlayerInfo info = gameInfo.getInstance().PlayerInfo;
		info.GameToken = token;
		info.GameID = gameId;
		info.RoomID = roomId;
		info.HttpUrl = "http://" + EngineConfig.Instance.SocketAddress + ":" + EngineConfig.Instance.SocketPort + "/";
		// 在大厅 (中间层) 连接: 连不上时 NetStateHandle 按此状态提示断网
		gameInfo.getInstance().CurrentState = gameConfig.GameState.OnMiddleUI;
		// 鱼游戏的图集与声音管理器 (离开到加载场景时 SceneMgr 按名字销毁 "soundManager")
		Singleton<AtlasMaster>.Instance.Init();
		if (UnityEngine.GameObject.Find("soundManager") == null)
		{
			UnityEngine.GameObject sound = new UnityEngine.GameObject("soundManager", typeof(UnityEngine.AudioSource));
			UnityEngine.Object.DontDestroyOnLoad(sound);
			sound.AddComponent<soundManager>();
			// 本地保存的音量设置交给新的声音管理器
			localData.getInstance().loadUserSetting();
		}
		Singleton<FishMsgHelper>.Instance.Connect();
	}

	// 连上游戏服务器后用大厅给的令牌和游戏ID登录
	public static void SendMsgToSvr()
	{
		Defines.NewPlayerInfo info = gameInfo.getInstance().PlayerInfo;
		Singleton<FishMsgSendMgr>.Instance.SendGetRoleInfo(info.GameToken, info.GameID);
	}

	// 鱼场景进入后关闭大厅界面
	public static void CloseMainUI()
	{
		Util.CallMethod("FishEnter", "CloseMainUI");
	}

	// 重新打开大厅界面
	public static void RestartMainUiMsg()
	{
		Util.CallMethod("FishEnter", "RestartMainUi");
	}

	// 离开鱼游戏: 退出游戏服务器, 它的回应 (ExitGame_Rs) 断开连接并回到大厅
	public static void CloseCurrentGame()
	{
		if (Singleton<FishMsgHelper>.Instance.ISCONNECT)
			Singleton<FishMsgSendMgr>.Instance.SendExitGame();
		else
			RestartMainUiMsg();
	}
}
