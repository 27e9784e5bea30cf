/*
 * Switches every particle-system object under a fish on or off, inactive ones included, but never
 * the fish's own object.
 */
using UnityEngine;

/// <summary>
/// 鱼身上的粒子开关
/// </summary>
public class FishDummyParControl : MonoBehaviour
{
	public void SetParActive(bool active)
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			if (ps.gameObject != gameObject)
				ps.gameObject.SetActive(active);
		}
	}
}
