-- 大厅一侧的鱼游戏入口: FishEnter.EnterGame (C#) 登录游戏服务器; 鱼场景进入后 C# 调 CloseMainUI, 离开后调 RestartMainUi
FishEnter.hallShown = true

function FishEnter.CloseMainUI()
    FishEnter.hallShown = false
    print("FishEnter.CloseMainUI")
end

function FishEnter.RestartMainUi()
    FishEnter.hallShown = true
    print("FishEnter.RestartMainUi")
end
