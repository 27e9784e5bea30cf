using System;
using UnityEngine;

/// <summary>
/// 用 Resources 目录代替资源包: 包里的资源名在 folder 目录下
/// </summary>
public class AssetBundleFake
{
	private string _folder;

	public AssetBundleFake(string folder)
	{
		_folder = folder;
	}

	public UnityEngine.Object LoadAsset(string name, Type type)
	{
		return Resources.Load(_folder + "/" + name, type);
	}
}
