/*
 * Keeps two lookups for NGUI atlases: sprite name to atlas name, and atlas name to atlas. Init
 * fills them once from five atlas prefabs, and AddAtlas can add more later. AssignSprite uses both
 * lookups to put the right atlas and sprite on a UISprite. When a name is not found, it falls back
 * to the sprite named by loseSprite. The static ReplaceText is separate: it swaps label texts that
 * start with "@" for strings from the string CSV table.
 */
using System;
using System.Collections.Generic;
using CST;
using PureMVC.Patterns;
using UnityEngine;

public class AtlasMaster : Singleton<AtlasMaster>
{
	private bool _bInit;

	public static List<string> preloadUIPanel = new List<string>();

	private Dictionary<string, string> spriteLinkAtlas = new Dictionary<string, string>();

	private Dictionary<string, UIAtlas> atlasMap = new Dictionary<string, UIAtlas>();

	private Dictionary<string, List<string>> panelDependency = new Dictionary<string, List<string>>();

	private const string loseSprite = "Tidai";

	/// <summary>
	/// The _bInit guard makes repeat calls do nothing, so the prefabs are loaded and indexed once
	/// per instance.
	/// </summary>
	public void Init()
	{
		if (_bInit)
		{
			return;
		}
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
			// Each prefab is loaded synchronously from Res/NewAtlas. Assets that are not
			// GameObjects are skipped without a warning.
			UnityEngine.Object asset = Singleton<MudleResourceLoader>.Instance.LoadFish3dAssetSync<GameObject>("Res/NewAtlas/" + atlasList[i] + ".prefab", null);
			if (!(asset is GameObject))
			{
				continue;
			}
			go = asset as GameObject;
			atlas = go.GetComponent<UIAtlas>();
			// If an atlas name is already in atlasMap, the warning path skips the whole atlas, so
			// none of its sprites are indexed a second time.
			if (atlas != null && atlasMap.ContainsKey(atlas.name))
			{
				Debug.LogWarning("already regist atlas:" + atlas.name);
			}
			else if (!(atlas == null))
			{
				foreach (UISpriteData sprite in atlas.spriteList)
				{
					// If two atlases have a sprite with the same name, the first atlas keeps the
					// mapping and the later one only logs a warning.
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
		// A null argument does nothing. Sprite names already indexed keep their earlier atlas, the
		// same rule collectAllAtlas uses.
		if (!(go == null))
		{
			GameObject atlasObject = go as GameObject;
			UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
			if (atlas != null)
			{
				foreach (UISpriteData sprite in atlas.spriteList)
				{
					if (!spriteLinkAtlas.ContainsKey(sprite.name))
					{
						spriteLinkAtlas.Add(sprite.name, atlas.name);
					}
				}
				atlasMap.Add(atlas.name, atlas);
			}
		}
	}

	/// <summary>
	/// When markPixcelPerfect is set, the sprite is resized to its native pixel size, but only when
	/// the requested sprite is found.
	/// </summary>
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
			// The fallback needs the loseSprite name to be indexed and its atlas to be in
			// atlasMap. Otherwise the widget is cleared the same way as for an empty name.
			if (!spriteLinkAtlas.ContainsKey(loseSprite) || !atlasMap.ContainsKey(spriteLinkAtlas[loseSprite]))
			{
				uiSprite.atlas = null;
				uiSprite.spriteName = string.Empty;
			}
			else
			{
				uiSprite.atlas = atlasMap[spriteLinkAtlas[loseSprite]];
				uiSprite.spriteName = loseSprite;
			}
		}
	}

	public UIAtlas GetAtlas(string atlasName)
	{
		// Returns null for an unknown atlas name instead of throwing.
		return atlasMap.ContainsKey(atlasName) ? atlasMap[atlasName] : null;
	}

	public static void ReplaceText(GameObject root)
	{
		int replacedCount = 0;
		// Passing true to GetComponentsInChildren includes inactive children, so hidden labels are
		// translated as well.
		UILabel[] labels = root.GetComponentsInChildren<UILabel>(true);
		foreach (UILabel label in labels)
		{
			if (label.text.StartsWith("@"))
			{
				// TrimStart removes every leading '@', so both "@@title" and "@title" look up the
				// key "title".
				string key = label.text.TrimStart('@');
				label.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(key);
				replacedCount++;
			}
		}
		if (replacedCount == 0)
		{
			Debug.LogWarning("null text replace on " + root.name);
		}
		else
		{
			Debug.Log("rpelace text count=" + replacedCount + " on " + root.name);
		}
	}
}
