using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 过渡场景: 载入 NEXTSCENENAME 指定的场景
/// </summary>
public class LoadingScene : MonoBehaviour
{
	public static string NEXTSCENENAME = string.Empty;

	void Start()
	{
		SceneManager.LoadSceneAsync(NEXTSCENENAME);
	}
}
