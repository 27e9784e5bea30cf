using System;
using System.Collections.Generic;
using CST;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// Keeps two lookups: sprite name to atlas name, and atlas name to atlas. AssignSprite needs both
/// filled.
/// </summary>
public class AtlasMaster : Singleton<AtlasMaster>
{
	private bool _bInit;

	public static List<string> preloadUIPanel = new List<string>();

	private Dictionary<string, string> spriteLinkAtlas = new Dictionary<string, string>();

	private Dictionary<string, UIAtlas> atlasMap = new Dictionary<string, UIAtlas>();

	private Dictionary<string, List<string>> panelDependency = new Dictionary<string, List<string>>();

	private const string loseSprite = "Tidai";

	public void Init()
	{
		if (_bInit)
		{
			return;
		}
		// The flag is set before loading, so a second call never reloads, even if some prefabs
		// failed to load.
		_bInit = true;
		collectAllAtlas();
	}

	private void collectAllAtlas()
	{
		UIAtlas atlas = null;
		GameObject go = null;
		string[] atlasList = new string[5] { "Atlas_LF_Num", "Atlas_LF_Game", "Atlas_LF_Help", "Atlas_LF_WhiteNum", "Atlas_TaskRedPackage" };
		for (int i = 0; i < atlasList.Length; i++)
		{
			UnityEngine.Object gameObject = Singleton<MudleResourceLoader>.Instance.LoadFish3dAssetSync<GameObject>("Res/NewAtlas/" + atlasList[i] + ".prefab", null);
			if (!(gameObject is GameObject))
			{
				continue;
			}
			go = gameObject as GameObject;
			atlas = go.GetComponent<UIAtlas>();
			if (atlas != null && atlasMap.ContainsKey(atlas.name))
			{
				Debug.LogWarning("already regist atlas:" + atlas.name);
			}
			else if (!(atlas == null))
			{
				foreach (UISpriteData sprite in atlas.spriteList)
				{
					// The first atlas to register a sprite name keeps it; later atlases with the
					// same name are skipped, so list order decides which one wins.
					if (spriteLinkAtlas.ContainsKey(sprite.name))
					{
						Debug.LogWarning("相同的SpriteName:" + sprite.name);
						continue;
					}
					spriteLinkAtlas.Add(sprite.name, atlas.name);
				}
				atlasMap.Add(atlas.name, atlas);
			}
		}
	}

	public void AddAtlas(UnityEngine.Object go)
	{
		if (!(go == null))
		{
			GameObject gameObject = go as GameObject;
			UIAtlas component = gameObject.GetComponent<UIAtlas>();
			if (component != null)
			{
				foreach (UISpriteData sprite in component.spriteList)
				{
					if (!spriteLinkAtlas.ContainsKey(sprite.name))
					{
						spriteLinkAtlas.Add(sprite.name, component.name);
					}
				}
				// Dictionary.Add throws if an atlas with this name is already registered, unlike
				// collectAllAtlas, which only logs a warning.
				atlasMap.Add(component.name, component);
			}
		}
	}

	public void AssignSprite(UISprite uiSprite, string spriteName, bool markPixcelPerfect = false)
	{
		if (uiSprite == null)
		{
			Debug.LogWarning("null uiSprite");
		}
		else if (spriteName.Equals(string.Empty))
		{
			uiSprite.atlas = null;
			uiSprite.spriteName = string.Empty;
		}
		else if (spriteLinkAtlas.ContainsKey(spriteName))
		{
			string key = spriteLinkAtlas[spriteName];
			uiSprite.atlas = atlasMap[key];
			uiSprite.spriteName = spriteName;
			if (markPixcelPerfect)
			{
				uiSprite.MakePixelPerfect();
			}
		}
		else
		{
			Debug.LogWarning("Cant find match sprite:" + spriteName);
			// An unknown name falls back to the "Tidai" sprite when it is registered. Otherwise
			// the sprite is cleared.
			if (!spriteLinkAtlas.ContainsKey("Tidai") || !atlasMap.ContainsKey(spriteLinkAtlas["Tidai"]))
			{
				uiSprite.atlas = null;
				uiSprite.spriteName = string.Empty;
			}
			else
			{
				uiSprite.atlas = atlasMap[spriteLinkAtlas["Tidai"]];
				uiSprite.spriteName = "Tidai";
			}
		}
	}

	public UIAtlas GetAtlas(string atlasName)
	{
		return atlasMap.ContainsKey(atlasName) ? atlasMap[atlasName] : null;
	}

	public static void ReplaceText(GameObject root)
	{
		int num = 0;
		UILabel[] componentsInChildren = root.GetComponentsInChildren<UILabel>(true);
		foreach (UILabel uILabel in componentsInChildren)
		{
			// Label text of the form "@key" is replaced with the string table entry for key. Other
			// labels are left as they are.
			if (uILabel.text.StartsWith("@"))
			{
				string key = uILabel.text.TrimStart('@');
				uILabel.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(key);
				num++;
			}
		}
		if (num == 0)
		{
			Debug.LogWarning("null text replace on " + root.name);
		}
		else
		{
			Debug.Log("rpelace text count=" + num + " on " + root.name);
		}
	}
}
