/// <summary>
/// 鱼游戏与 Lua 大厅之间的桥: 登录游戏服务器, 开关大厅界面, 离开游戏
/// </summary>
public static class FishEnter
{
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

	// 离开鱼游戏: 断开游戏连接, 回到大厅
	public static void CloseCurrentGame()
	{
		FishMsgHelper helper = Singleton<FishMsgHelper>.Instance;
		helper.ISCONNECT = false;
		helper.FISHSOCKETBEGIN = false;
		helper.NetWorkMgr.Close();
		RestartMainUiMsg();
	}
}
