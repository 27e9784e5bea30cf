/*
 * Dispatches named calls from a JSON request. UnityCall reads methodName and an optional strParam,
 * routes them to a handler and returns the handler's string result. The SDK proxy handlers return
 * fixed success JSON. The channel lookups parse a bundled versioninfo text resource, and
 * GetDeviceID returns the device's unique identifier.
 */
using UnityEngine;
using LitJson;

public class NativeMethodImpl
{
    public string UnityCall(string param)
    {
        string strResult = null;
        JsonData jo = JsonMapper.ToObject(param);
        string methodName = (string)jo["methodName"];
        string strParam = null;

        // If the request has no strParam, it becomes an empty string rather than null.
        if (jo.ContainsKey("strParam"))
            strParam = (string)jo["strParam"];
        else
            strParam = string.Empty;

        switch (methodName)
        {
            case "SpsdkStart":
                strResult = SpsdkStart(strParam);
                break;
            case "SpsdkStop":
                strResult = SpsdkStop(strParam);
                break;
            case "SpsdkGetPorts":
                strResult = SpsdkGetPorts(strParam);
                break;
            case "GetSubChannel":
                strResult = GetSubChannel();
                break;
            case "GetChannel":
                strResult = GetChannel();
                break;
            case "GetDeviceID":
                strResult = SystemInfo.deviceUniqueIdentifier;
                break;
            // An unknown methodName is only logged in red, and UnityCall then returns null.
            default:
                Debug.Log(string.Format("<color=#ff0000>NativeMethodImpl metond {0} not implement!</color>", methodName));
                break;
        }

        return strResult;

    }

    //启动SDK代理
    private string SpsdkStart(string strParam)
    {
        JsonData data = new JsonData();
        data["code"] = 0;
        data["errMsg"] = "SUCC";
        return data.ToJson();


    }
    //关闭SDK代理
    private string SpsdkStop(string strParam)
    {
        JsonData data = new JsonData();
        data["code"] = 0;
        data["errMsg"] = "SUCC";
        return data.ToJson();
    }
    //返回代理端口信息
    private string SpsdkGetPorts(string strParam)
    {
        JsonData data = new JsonData();
        data["code"] = 0;
        data["errMsg"] = "SUCC";
        // The content string lists port pairs separated by commas, with the two numbers of each
        // pair joined by a colon.
        data["content"] = "8088:8888,8089:8889,17777:4443";
        return data.ToJson();
    }
    private string GetSubChannel()
    {
        string subChannelStr = null;
        // Loads and parses the resource again on every call. If the asset is absent, versionInfo
        // is null and reading its text throws.
        TextAsset versionInfo = Resources.Load<TextAsset>("versioninfo");
        string versionJson = versionInfo.text;
        JsonData jsonData = JsonMapper.ToObject(versionJson);
        subChannelStr = (string)jsonData["subChannelId"];
        return subChannelStr;
    }
    private string GetChannel()
    {
        string channelStr = null;
        TextAsset versionInfo = Resources.Load<TextAsset>("versioninfo");
        string versionJson = versionInfo.text;
        JsonData jsonData = JsonMapper.ToObject(versionJson);
        channelStr = (string)jsonData["channelId"];
        return channelStr;
    }


}
