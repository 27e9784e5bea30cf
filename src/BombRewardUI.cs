/*
 * A panel that shows a bomb reward. RefreshDlg fills in the item icon and amount and marks the
 * panel ready. ShowDlg restarts two effect tweens, pops the panel in with iTween, and starts a
 * coroutine that closes it after three seconds. A click on the collision sprite also closes it.
 * Closing clears the ready flag.
 */
using System.Collections;
using System.Collections.Generic;
using CST;
using PureMVC.Patterns;
using UnityEngine;

public class BombRewardUI : UIBase
{
	private static BombRewardUI _instance = null;

	private bool _isReadyShow;

	private UILabel _rewardLabel;

	private UISprite _itemSprite;

	private TweenScale _scale1;

	private TweenAlpha _alpha1;

	private TweenScale _scale2;

	private TweenAlpha _alpha2;

	private List<GameObject> _cloneEffect = new List<GameObject>();

	public static BombRewardUI Instance
	{
		get
		{
			if (_instance == null)
			{
				// The panel component is fetched from UIMgr on first access and cached. It stays
				// null until that panel exists.
				_instance = Singleton<UIMgr>.Instance.GetPanelComponent("BombRewardUI") as BombRewardUI;
			}
			return _instance;
		}
	}

	protected override void V_Init()
	{
		base.V_Init();
		_rewardLabel = transform.Find("Label_RewardCount").GetComponent<UILabel>();
		_itemSprite = transform.Find("Sprite_item").GetComponent<UISprite>();
		GameObject child = transform.Find("Sprite_Collision").gameObject;
		UIEventListener.Get(child).onClick = CloseDlg;
		child = transform.Find("Effect_Obj").gameObject;
		_scale1 = child.transform.Find("Sprite_Effect3_1").GetComponent<TweenScale>();
		_alpha1 = child.transform.Find("Sprite_Effect3_1").GetComponent<TweenAlpha>();
		_scale2 = child.transform.Find("Sprite_Effect3_2").GetComponent<TweenScale>();
		_alpha2 = child.transform.Find("Sprite_Effect3_2").GetComponent<TweenAlpha>();
		// The second effect starts 0.2 s after the first, so the two effects play staggered rather
		// than together.
		float delay = 0.2f;
		_scale2.delay = delay;
		_alpha2.delay = delay;
		gameObject.SetActive(false);
	}

	public bool IsReadyShow
	{
		get
		{
			return _isReadyShow;
		}
	}

	public void ShowDlg()
	{
		// Each tween is reset before it is enabled, so every show replays the effects from the
		// start.
		_alpha1.ResetToBeginning();
		_alpha1.enabled = true;
		_scale1.ResetToBeginning();
		_scale1.enabled = true;
		_alpha2.ResetToBeginning();
		_alpha2.enabled = true;
		_scale2.ResetToBeginning();
		_scale2.enabled = true;
		gameObject.SetActive(true);
		// The panel scales up from one tenth of its size over half a second, with an overshoot
		// easing.
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		// The coroutine is started by its name as a string so that CloseDlg can stop it by the
		// same name.
		StartCoroutine("AutoCloseDlg");
	}

	public void RefreshDlg(int itemId, int getReward)
	{
		// The flag stays true until CloseDlg runs, whether by click or by the timeout.
		_isReadyShow = true;
		_rewardLabel.text = getReward.ToString();
		Singleton<AtlasMaster>.Instance.AssignSprite(_itemSprite, Singleton<CSVLoadMgr>.Instance.m_ItemCsv.GetIconName(itemId));
	}

	private IEnumerator AutoCloseDlg()
	{
		yield return new WaitForSeconds(3f);
		CloseDlg(null);
	}

	private void CloseDlg(GameObject obj)
	{
		_isReadyShow = false;
		gameObject.SetActive(false);
		StopCoroutine("AutoCloseDlg");
	}
}
