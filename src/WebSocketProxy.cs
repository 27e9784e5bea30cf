/*
 * Connects a Lua table to a websocket-sharp WebSocket. Socket events and received data are handed
 * to LuaFuncManager.PushLuaFunc as calls of the table's OnOpen, OnMessage, OnError, OnClose and
 * OnData functions, each with the table as its first argument. Text frames go to OnMessage whole,
 * while binary frames are appended to _buff and cut into length-prefixed packets, each passed to
 * OnData as SocketData. A proxy is built from a table and URL, and startConnect then opens it in
 * the background.
 */
using LuaFramework;
using LuaInterface;
using System;
using System.IO;
using UnityEngine;
using WebSocketSharp;

public class WebSocketProxy
{
    WebSocket _webSocket;
    LuaTable _luaTable= null;

    MemoryStream _memoryStream = null;
    /// <summary>
    /// Number of received bytes at the front of _buff that have not yet been cut into packets.
    /// </summary>
    int _position = 0; //buff中已用索引

    public WebSocket webSocket
    {
        get
        {
            return _webSocket;
        }
    }

    /// <summary>
    /// Looked up when the proxy is constructed, before Init runs.
    /// </summary>
    LuaFuncManager luaFuncManager = AppFacade.Instance.GetManager<LuaFuncManager>("LuaFuncManager");

    public WebSocketProxy(LuaTable luaTable, string url)
    {
        Init(luaTable, url);
    }

    public WebSocketProxy(LuaTable luaTable, string url,params string[] protocols)
    {
        Init(luaTable, url, protocols);
    }

    /// <summary>
    /// Message, error and close handlers are attached before any connection is made; OnOpen is not
    /// subscribed, since startConnect calls it itself.
    /// </summary>
    private void Init(LuaTable luaTable, string url, params string[] protocols)
    {
        _luaTable = luaTable;
        _webSocket = new WebSocket(url, protocols);
        _webSocket.OnMessage += new EventHandler<MessageEventArgs>(OnMessage);
        _webSocket.OnError += new EventHandler<WebSocketSharp.ErrorEventArgs>(OnError);
        _webSocket.OnClose += new EventHandler<CloseEventArgs>(OnClose);

        _memoryStream = new MemoryStream();
    }

    public void startConnect()
    {
        // OnOpen once Connect has returned: websocket-sharp loses a message that arrives while its own OnOpen runs
        // (it hands it on with BeginInvoke, which .NET does not support), so Lua sends nothing before that
        System.Threading.Tasks.Task.Run(() =>
        {
            // Connect blocks on a thread-pool thread, so startConnect returns at once; OnOpen
            // reaches Lua only if the socket reports Open afterwards.
            _webSocket.Connect();
            if (_webSocket.ReadyState == WebSocketState.Open)
                OnOpen(_webSocket, EventArgs.Empty);
        });
    }

    byte[] _buff = new byte[512]; //消息解析缓冲区 websocket会自动进行分包发送 但是这里可以不用考虑这一点 我们以及同二进制头解决粘包问题

    //连接打开事件
    public void OnOpen(System.Object sender, EventArgs e)
    {
        Debug.Log("WebSocketProxy OnOpen");

        if (_luaTable != null)
        {
            luaFuncManager.PushLuaFunc(new LuaFunInfo(_luaTable, "OnOpen", new object[] { _luaTable }));
        }
        else
        {
            Debug.Log("_luaTable not set for WebSocketProxy");
        }
    }

    //服务端消息响应
    public void OnMessage(System.Object sender, MessageEventArgs e)
    {
        if (_luaTable != null)
        {
            if (e.IsText)
            {
                luaFuncManager.PushLuaFunc(new LuaFunInfo(_luaTable, "OnMessage", new object[] { _luaTable, e }));
            }
            else if (e.IsBinary)
            {
                // Grows to the larger of double the size and the exact need: with 512 bytes, 500
                // used and a 100-byte frame, 600 are needed and the buffer becomes 1024.
                if (_position + e.RawData.Length > _buff.Length)
                {
                    Array.Resize(ref _buff, Math.Max(_buff.Length * 2, _position + e.RawData.Length));
                }
                Array.Copy(e.RawData, 0, _buff, _position, e.RawData.Length);
                _position += e.RawData.Length;
            // Parses every complete packet now in the buffer; a trailing partial packet stays
            // there for the next frame.
            TryParserMessage();
            }
            else
            {
                Debug.Log ("WebSocketProxy OnMessage Ping");
            }
        }
        else
        {
            Debug.Log("_luaTable not set for WebSocketProxy");
        }

    }

    //出现错误
    public void OnError(System.Object sender, WebSocketSharp.ErrorEventArgs e)
    {
        Debug.Log("WebSocketProxy OnError");

        if (_luaTable != null)
        {
            luaFuncManager.PushLuaFunc(new LuaFunInfo(_luaTable, "OnError", new object[] { _luaTable, e }));
        }
        else
        {
            Debug.Log("_luaTable not set for WebSocketProxy");
        }

    }

    //关闭连接
    public void OnClose(System.Object sender, CloseEventArgs e)
    {
        Debug.Log("WebSocketProxy OnClose");
        if (_luaTable != null)
        {
            luaFuncManager.PushLuaFunc(new LuaFunInfo(_luaTable, "OnClose", new object[] { _luaTable, e }));
        }
        else
        {
            Debug.Log("_luaTable not set for WebSocketProxy");
        }
    }

    private void TryParserMessage()
    {
        //websocket分包 从底层拼包
        while (_position >= 2)
        {
            // Each packet is a 2-byte big-endian length followed by that many bytes; leading bytes
            // 0x00 0x05 give headLen 5, so the packet needs 7 buffered bytes.
            int headLen = _buff[1] + (_buff[0] << 8);
            int msgID = _buff[5] + (_buff[4] << 8) + (_buff[3] << 16) + (_buff[2] << 24);

            if (_position < headLen + 2)
            {
                return; // 不够的时候 等待接受下一包消息碰撞在一起的时候 会自动进行解析
            }

            byte[] msgBytes = new byte[headLen];

            Array.Copy(_buff, 2, msgBytes, 0, headLen); //拷贝出解析完的数据
            // Moves any bytes after this packet to the front, and Array.Copy handles the overlap
            // within the same array; with 10 buffered bytes and headLen 5, the last 3 move to the
            // front and _position becomes 3.
            Array.Copy(_buff, headLen + 2, _buff, 0, _position - headLen - 2);
            _position -= (headLen + 2);

            // Without a table the packet is still consumed and then dropped.
            if (_luaTable != null)
            {
                ConvertByteBuffer convertByteBuffer = new ConvertByteBuffer(msgBytes);
                SocketData msgData = new SocketData(convertByteBuffer, headLen);

                luaFuncManager.PushLuaFunc(new LuaFunInfo(_luaTable, "OnData", new object[] { _luaTable, msgData }));
            }
        }
        
    }

    public void SendBuff(byte[] buff)
    {
        webSocket.Send(buff);
    }

    public void SendString(string buff)
    {
        webSocket.Send(buff);
    }

    public void Close()
    {
        // Discards any partial packet left in the buffer, so its bytes are not parsed together
        // with later data; the buffer keeps its grown size.
        _position = 0;
        _webSocket.Close();
    }
}
