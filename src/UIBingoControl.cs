/*
 * Shows a win popup: showBingo writes the coin amount into the child Label, plays the bingo sound
 * and schedules hideBingo after showTime seconds; a second call restarts that countdown.
 */
using UnityEngine;

/// <summary>
/// 中大奖弹框: 显示赢得的金币, 数秒后自动关闭
/// </summary>
public class UIBingoControl : MonoBehaviour
{
	public float showTime = 3f;
	public int deskIndex = -1;

	public void showBingo(long coin, int index)
	{
		deskIndex = index;
		gameObject.SetActive(true);
		transform.Find("Label").GetComponent<UILabel>().text = coin.ToString();
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.BingoSound, 1f);
		CancelInvoke("hideBingo");
		Invoke("hideBingo", showTime);
	}

	void hideBingo()
	{
		gameObject.SetActive(false);
	}
}
