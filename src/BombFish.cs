using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 炸弹鱼: 找出爆炸范围内的鱼
/// </summary>
public class BombFish
{
    /// <summary>
    /// 以 pos 为中心、radius 为半径范围内碰撞体所在物体的名字, 用 "," 连接
    /// </summary>
    public string SearchNearUnits(Vector3 pos, float radius)
    {
        List<string> names = new List<string>();
        foreach (Collider c in Physics.OverlapSphere(pos, radius))
            names.Add(c.gameObject.name);
        return string.Join(",", names);
    }
}
