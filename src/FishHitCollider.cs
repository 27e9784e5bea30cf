/*
 * Falls back to the fish found on this object or its parents when the reference was left unset.
 */
using UnityEngine;

/// <summary>
/// 鱼的子碰撞体, 指回所属的鱼
/// </summary>
public class FishHitCollider : MonoBehaviour
{
	public fishObject fishO;

	void Awake()
	{
		if (fishO == null)
			fishO = GetComponentInParent<fishObject>();
	}
}
