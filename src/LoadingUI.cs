/*
 * Shows and hides a loading overlay at a fixed panel depth, and can close it by itself after a
 * delay. Each show records a loading type. A close request takes effect only when its type matches
 * that record or is em_Type_Force, so a close of one type leaves a loading screen of another type
 * in place.
 */
using System.Collections;
using UnityEngine;

public class LoadingUI : UIBase
{
	public LoadingUI()
	{
	}

	public static LoadingUI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UIMgr.Instance.GetPanelComponent("LoadingUI") as LoadingUI;
			}
			return _instance;
		}
	}

	protected override void V_Init()
	{
		base.V_Init();
		this._loadingType = LoadingTypeE.em_Type_Common;
		transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Panel_Loading;
	}

	public bool IsLoading
	{
		get
		{
			return gameObject.activeSelf;
		}
	}

	public void ShowLoading(float delaySec = 0f, LoadingTypeE loadingType = LoadingTypeE.em_Type_Common)
	{
		gameObject.SetActive(true);
		if (delaySec > 0f)
		{
			// The timer later closes with the same type it started with, so it passes through
			// CloseLoading's type check.
			this._outCloseIE = StartCoroutine(this.LoadingTipOutEnumerator(delaySec, loadingType));
		}
		if (this._loadingType != loadingType)
		{
			this._loadingType = loadingType;
		}
	}

	public void CloseLoading(LoadingTypeE loadingType = LoadingTypeE.em_Type_Common)
	{
		if (this._loadingType != loadingType && loadingType != LoadingTypeE.em_Type_Force)
		{
			return;
		}
		gameObject.SetActive(false);
		// Cancels any pending timed close, so it can't hide a later showing.
		if (this._outCloseIE != null)
		{
			StopCoroutine(this._outCloseIE);
			this._outCloseIE = null;
		}
	}

	private IEnumerator LoadingTipOutEnumerator(float delaySec, LoadingTypeE loadingType)
	{
		yield return new WaitForSeconds(delaySec);
		this.CloseLoading(loadingType);
		yield break;
	}

	private static LoadingUI _instance = null;

	private LoadingTypeE _loadingType;

	private Coroutine _outCloseIE;
}
