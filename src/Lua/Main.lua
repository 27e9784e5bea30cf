-- 游戏的 Lua 入口: LuaManager 载入本文件后调用 Main()
require "Network"
require "PayUtil"
require "GameCenterUtil"

function Main()
    local config = LuaFramework.EngineConfig.New()
    config:Init()
    print("Lua Main: " .. config.AppName .. " " .. config.Version)
end
