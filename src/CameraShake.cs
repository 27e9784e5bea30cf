/*
 * Jolts the object's local position randomly for shakeTime seconds after ShakeCamera is set true,
 * then puts it back; the static instance is whichever copy woke last.
 */
using UnityEngine;

/// <summary>
/// 主摄像机上的震屏: ShakeCamera 置 true 后抖动一段时间再回到原位
/// </summary>
public class CameraShake : MonoBehaviour
{
	private static CameraShake instance;
	public float shakeTime = 0.4f;
	public float shakeAmount = 1f;
	private float _left;
	private Vector3 _originPos;

	public static CameraShake getInstance()
	{
		return instance;
	}

	public bool ShakeCamera
	{
		get { return _left > 0; }
		set
		{
			// The origin is captured only when no shake is running, so a retrigger mid-shake
			// extends the time without saving a displaced position.
			if (value && _left <= 0)
				_originPos = transform.localPosition;
			_left = value ? shakeTime : 0;
			if (!value)
				transform.localPosition = _originPos;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (_left <= 0)
			return;
		_left -= Time.deltaTime;
		transform.localPosition = _left > 0 ? _originPos + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeAmount : _originPos;
	}
}
