-- 网络消息: SocketCommand 把收到的消息交给 Network.OnSocket(id, SocketData)
Network = {}

function Network.OnSocket(id, data)
    -- 消息的字节: 4字节消息ID (大端) + 消息体
    local msgId = string.unpack(">i4", data.byteBuffer.buffer)
    print("Network.OnSocket " .. id .. " msg " .. msgId .. " length " .. data.length)
end
