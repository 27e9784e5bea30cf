/*
 * Holds the fish 3D bundle name and a manager whose LoadAssetObjSync loads an asset synchronously
 * through LoadFish3dAssetSync on the MudleResourceLoader singleton.
 */
using UnityEngine;

namespace LuaFramework
{
	public class AssetBundleName
	{
		public const string Fish3D = "fish3d";
	}

	/// <summary>
	/// 按包名和资源路径同步加载资源 (资源以包名之外的路径放在 Resources 下)
	/// </summary>
	public class MyResourceManager : Manager
	{
		public T LoadAssetObjSync<T>(string bundleName, string assetName) where T : Object
		{
			return Singleton<MudleResourceLoader>.Instance.LoadFish3dAssetSync<T>(assetName, null);
		}
	}
}
