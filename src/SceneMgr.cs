/*
 * Singleton that handles scene changes. It remembers the name of the last requested scene for the
 * SceneRoot lookup. Menu scenes are reached through a loading scene, and the fish game scene is
 * loaded additively. On quitting, it tells the server and unloads the fish game scene. It also
 * holds the UI root and points the UI camera at it.
 */
using CST;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr
{
	private class Soloist
	{
		internal static readonly SceneMgr instance;

		/// <summary>
		/// The static constructor of the nested class creates the instance on first access to
		/// Instance.
		/// </summary>
		static Soloist()
		{
			instance = new SceneMgr();
		}
	}

	private GameObject _sceneRoot;

	private UIRoot m_UIRoot;

	private string m_strLoadName = string.Empty;

	public static SceneMgr Instance
	{
		get
		{
			return Soloist.instance;
		}
	}

	public GameObject SceneRoot
	{
		get
		{
			// The object is looked up by the last requested scene name and cached once it is
			// found. If it is not found, each later access searches again and logs a warning.
			if (_sceneRoot == null)
			{
				_sceneRoot = GameObject.Find(m_strLoadName);
				if (_sceneRoot == null)
				{
					Debug.LogWarning("can't find sceneRoot:" + m_strLoadName);
				}
			}
			return _sceneRoot;
		}
	}

	public UIRoot UIRoot
	{
		get
		{
			if (m_UIRoot == null)
			{
				Debug.LogWarning("UIRoot == null");
			}
			return m_UIRoot;
		}
	}

	public void SetUIRoot(UIRoot UIRoot)
	{
		m_UIRoot = UIRoot;
		// The UI camera is taken from the first Camera under the given root.
		UICamera.currentCamera = m_UIRoot.GetComponentInChildren<Camera>();
	}

	public void EnterAsyncSceneByName(string strScene)
	{
		m_strLoadName = strScene;
		// The target name is passed through LoadingScene.NEXTSCENENAME before the scene named
		// LoadingScene is loaded.
		LoadingScene.NEXTSCENENAME = strScene;
		gameInfo.getInstance().CurrentState = gameConfig.GameState.OnLoading;
		Application.LoadLevelAsync("LoadingScene");
	}

	public void EnterToGameSceneByName(string strScene)
	{
		m_strLoadName = strScene;
		// Additive loading keeps the current scene loaded underneath the game scene.
		SceneManager.LoadSceneAsync(strScene, LoadSceneMode.Additive);
	}

	private static void loadedEve(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == "FishGame")
		{
			FishEnter.CloseMainUI();
		}
	}

	public void QuitGameScene()
	{
		m_strLoadName = string.Empty;
		gameInfo.getInstance().CurrentState = gameConfig.GameState.none;
		// Leaving the desk is sent to the server only while connected. The local reset and the
		// unload of FishGame happen in either case.
		if (Singleton<FishMsgHelper>.Instance.ISCONNECT)
		{
			Singleton<FishMsgSendMgr>.Instance.SendQuitDesk(gameInfo.getInstance().UserGameInfo.DeskIndex, (int)gameInfo.getInstance().PlayerInfo.RoleID);
		}
		Global.Instance.Reset();
		FishEnter.CloseCurrentGame();
		SceneManager.UnloadScene("FishGame");
	}

	public void EnterToLoadSceneAsync()
	{
		Singleton<NetStateHandle>.Instance.HasNetDown = true;
		Singleton<NetStateHandle>.Instance.HasConnectService = false;
		// Networking is marked down and the net and sound objects are destroyed before the time
		// thread is aborted and loadScene1 is entered.
		Global.Instance.DestroyObj("netManager");
		Global.Instance.DestroyObj("soundManager");
		if (gameInfo.getInstance().TimeThread != null)
		{
			gameInfo.getInstance().TimeThread.Abort();
		}
		EnterAsyncSceneByName("loadScene1");
	}

	public void EnterToLoginSceneAsync(GameObject obj = null, float fTime = 0f)
	{
	}

	public void EnterToMiddleSceneAsync(int iTableID = -1)
	{
	}

	public void EnterToMiddleSceneGuideAsync()
	{
	}

	public void EnterToScene(string strName)
	{
		// "1" is added to the given name, so "Main" loads the scene "Main1".
		strName += "1";
		m_strLoadName = strName;
		Application.LoadLevelAsync(strName);
	}
}
