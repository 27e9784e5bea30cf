-- 购买入口: 交给计费 (Billing), 返回是否已支付
require "Billing"
GameCenterUtil = {}

function GameCenterUtil.StartPayFish6()
    return Billing.Pay("fish6")
end

function GameCenterUtil.StartPayFishMonth()
    return Billing.Pay("fishMonth")
end
