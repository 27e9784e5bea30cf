-- 游戏的 Lua 入口: LuaManager 载入本文件后调用 Main()
require "Network"
require "PayUtil"
require "GameCenterUtil"
require "FishEnter"

function Main()
    local config = LuaFramework.EngineConfig.New()
    config:Init()
    print("Lua Main: " .. config.AppName .. " " .. config.Version)
    -- 以游客身份进入鱼游戏 (令牌, 游戏ID, 房间号)
    FishEnter.EnterGame("guest", "1", "1")
end
