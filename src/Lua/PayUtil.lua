-- 支付提示: 退出面板打开时为 true, 关闭时为 false
PayUtil = { showPayReward = false }

function PayUtil.SetShowPayReward(show)
    PayUtil.showPayReward = show
end
