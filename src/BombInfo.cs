/*
 * Drives the bomb item panel. Awake wires five slots to child objects and to the button that opens
 * or closes the panel. The slot order follows Defines.BombGoldId.IdList. Counts come from the
 * player's propInfoList, and each count is written into its slot's label. A short press on a slot
 * asks for confirmation and then requests one use from the server. Holding a slot uses one bomb
 * each second with no prompt. Update times the hold, and SetPressStat settles what happens on
 * release.
 */
using System;
using CST;
using PureMVC.Patterns;
using UnityEngine;

public class BombInfo : MonoSingleton<BombInfo>
{
	private class BombItem
	{
		public int index;

		public UISprite icon;

		public UILabel txtCount;

		public GameObject btnUse;

		private float lastUseTime;

		public void OnPress(GameObject go, bool bPressed)
		{
			// Forwards press and release to the singleton with this slot's index, so one handler
			// serves all five slots.
			MonoSingleton<BombInfo>.Instance.SetPressStat(index, bPressed);
		}
	}

	private bool _bBombPackageOpenStat;

	private UISprite _sprBombBtn;

	private GameObject _goBombPackage;

	private BombItem[] _bombItemList = new BombItem[5];

	private int _pressBombIndex = -1;

	private float _pressTime;

	private int _pressUseCount;

	protected override void Awake()
	{
		base.Awake();
		_pressBombIndex = -1;
		_sprBombBtn = GetComponent<UISprite>();
		_goBombPackage = transform.Find("GoContent").gameObject;
		// The loop count of 5 must match the array size and the length of IdList, because slots
		// are indexed by position.
		for (int i = 0; i < 5; i++)
		{
			BombItem bombItem = new BombItem();
			bombItem.index = i;
			bombItem.btnUse = transform.Find(string.Format("GoContent/Grid/item{0}", i)).gameObject;
			bombItem.txtCount = transform.Find(string.Format("GoContent/Grid/item{0}/TxtCount", i)).GetComponent<UILabel>();
			bombItem.icon = transform.Find(string.Format("GoContent/Grid/item{0}/icon", i)).GetComponent<UISprite>();
			UIEventListener.Get(bombItem.btnUse).onPress = bombItem.OnPress;
			_bombItemList[i] = bombItem;
		}
		UIEventListener.Get(_sprBombBtn.gameObject).onClick = SwitchBombPacakgeStat;
		SetBombPackageStat(false);
	}

	public void RefreshBombPackage()
	{
		System.Collections.Generic.Dictionary<int, Defines.PropInfo> propInfoList = gameInfo.getInstance().UserSelf.propInfoList;
		for (int i = 0; i < 5; i++)
		{
			int count = 0;
			Defines.PropInfo value;
			// A prop id missing from the inventory is shown as 0.
			if (propInfoList.TryGetValue(Defines.BombGoldId.IdList[i], out value))
			{
				count = value.count;
			}
			UpdateBombItemInfo(Defines.BombGoldId.IdList[i], count);
		}
	}

	public void UpdateBombItemInfo(int propId, int count)
	{
		// Ids that are not bomb ids give -1 and are ignored, so this can be called for any prop.
		int slot = Array.IndexOf(Defines.BombGoldId.IdList, propId);
		if (slot != -1)
		{
			BombItem bombItem = _bombItemList[slot];
			bombItem.txtCount.text = string.Format("{0}", count);
		}
	}

	public void AddBombItem(int propId, int val)
	{
		System.Collections.Generic.Dictionary<int, Defines.PropInfo> propInfoList = gameInfo.getInstance().UserSelf.propInfoList;
		Defines.PropInfo value;
		// A known prop has val added to its count. An unknown prop gets a new entry with count
		// val. The slot label is then refreshed.
		if (propInfoList.TryGetValue(propId, out value))
		{
			value.count += val;
		}
		else
		{
			value = new Defines.PropInfo();
			value.id = propId;
			value.count = val;
			propInfoList.Add(value.id, value);
		}
		UpdateBombItemInfo(value.id, value.count);
	}

	private void SwitchBombPacakgeStat(GameObject go)
	{
		SetBombPackageStat(!_bBombPackageOpenStat);
	}

	private void SetBombPackageStat(bool bVal)
	{
		_bBombPackageOpenStat = bVal;
		_goBombPackage.SetActive(_bBombPackageOpenStat);
		// The open and closed states use different sprites. normalSprite is updated as well, so
		// the button shows the same sprite when it goes back to its normal state.
		_sprBombBtn.spriteName = (_bBombPackageOpenStat ? "yulei2" : "yulei1");
		UIButton button = _sprBombBtn.GetComponent<UIButton>();
		button.normalSprite = _sprBombBtn.spriteName;
	}

	public static void UseBombItem(int idx, bool useTip)
	{
		Debug.Log(string.Format("UseBombItem {0} {1}", idx, useTip));
		System.Collections.Generic.Dictionary<int, Defines.PropInfo> propInfoList = gameInfo.getInstance().UserSelf.propInfoList;
		Defines.PropInfo value;
		int count = 0;
		if (propInfoList.TryGetValue(Defines.BombGoldId.IdList[idx], out value))
		{
			count = value.count;
		}
		// Nothing happens when the player has none of this bomb. The local count is not lowered
		// here, and the request asks to use exactly one.
		if (count <= 0)
		{
			return;
		}
		Action action = delegate
		{
			Singleton<FishMsgSendMgr>.Instance.SendUseProp(Defines.BombGoldId.IdList[idx], 1);
		};
		if (useTip)
		{
			TipDialogUI.Instance.ShowTips(10, string.Format("是否使用{0}？", Defines.BombGoldId.NameList[idx]), false, true, action);
		}
		else
		{
			action();
		}
	}

	private void SetPressStat(int pressIndex, bool pressed)
	{
		// On release, a bomb is used, with the confirm tip, only if the hold never reached one
		// second. A 0.4 s tap gives one prompted use. A 2.5 s hold gives two unprompted uses at 1
		// s and 2 s, and nothing more on release.
		if (!pressed)
		{
			if (_pressUseCount == 0)
			{
				UseBombItem(_pressBombIndex, true);
			}
			_pressBombIndex = -1;
			_pressUseCount = 0;
		}
		else
		{
			_pressBombIndex = pressIndex;
			_pressTime = 0f;
			_pressUseCount = 0;
		}
	}

	private void Update()
	{
		if (_pressBombIndex != -1)
		{
			_pressTime += Time.deltaTime;
			// The timer goes back to 0 after each use, so a long hold fires once per full second.
			if (_pressTime >= 1f)
			{
				_pressTime = 0f;
				_pressUseCount++;
				UseBombItem(_pressBombIndex, false);
			}
		}
	}
}
