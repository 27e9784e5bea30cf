/*
 * Loads an asset synchronously from Resources after stripping the path's extension; an empty path
 * or failed load yields null, and the callback still receives it.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 同步读取鱼游戏的资源 (路径带扩展名, 如 "Res/NewAtlas/Atlas_LF_Num.prefab"), 读完可回调
/// </summary>
public class MudleResourceLoader : Singleton<MudleResourceLoader>
{
	public T LoadFish3dAssetSync<T>(string path, Action<T> onLoaded) where T : UnityEngine.Object
	{
		T asset = null;
		if (!string.IsNullOrEmpty(path))
		{
			string name = Path.ChangeExtension(path, null);
			asset = Resources.Load<T>(name);
		}
		if (onLoaded != null)
			onLoaded(asset);
		return asset;
	}
}
