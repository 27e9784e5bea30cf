/*
 * Resizes this RectTransform so it keeps the 1920x1080 reference in one dimension and stretches
 * the other to the screen's aspect; FixScale reruns the calculation.
 */
using UnityEngine;

public class BackgroundScale : MonoBehaviour
{
    void Start()
    {
        int curW = Screen.width;
        int curH = Screen.height;
        int tarW = 1920;
        int tarH = 1080;

        float tarAs = (float)tarW / tarH;
        float curAs = (float)curW / curH;

        // For example, a 2160x1080 screen has aspect 2.0, which is above about 1.78, so the height
        // stays 1080 and the width becomes 2160.
        if (tarAs < curAs)
        {
            tarW = Mathf.FloorToInt(tarH * curAs);
        }
        else if (tarAs > curAs)
        {
            tarH = Mathf.FloorToInt(tarW / curAs);
        }

        var rectTran = transform as RectTransform;
        if (rectTran != null)
        {
            rectTran.sizeDelta = new Vector2(tarW, tarH);
        }
    }

    public void FixScale()
    {
        Start();
    }
}
