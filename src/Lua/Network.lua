-- 网络消息: SocketCommand 把收到的消息交给 Network.OnSocket(id, SocketData)
Network = {}

function Network.OnSocket(id, data)
    print("Network.OnSocket " .. tostring(id) .. " " .. tostring(data))
end
