using UnityEngine;

/// <summary>
/// 刘海屏安全区宽高: 非 iPhone X 设备整个屏幕都是安全区
/// </summary>
public class IphoneXDevice
{
    public int GetIphoneXDeviceWidth()
    {
        return Screen.width;
    }

    public int GetIphoneXDeviceHeight()
    {
        return Screen.height;
    }
}
