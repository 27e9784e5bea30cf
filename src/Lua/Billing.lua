-- 计费站位: 没有真实的计费服务, 每次购买都回答未支付
Billing = {}

function Billing.Pay(product)
    print("Billing.Pay " .. product .. ": unpaid")
    return false
end
