/*******
 * 这个类是根据地址判断自身和服务器间能否通讯 
 * 若能通讯则可以登上去进行下载
 * ******/

using LuaInterface;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace LuaFramework
{
    public class NetWorkOperation : MonoBehaviour
    {
        /// <summary>
        /// Holds the Lua callback of the latest request. A second call made before the first
        /// coroutine finishes replaces it, so both results go to the newer callback.
        /// </summary>
        private LuaFunction m_callback = null;
        public NetWorkOperation()
        {
        }
        public void StartLoadDataFromUrl(string url, LuaFunction luacallback)
        {
            m_callback = luacallback;
            StartCoroutine(GetGameDataMsg(url));
        }
        IEnumerator GetGameDataMsg(string url)
        {
            UnityWebRequest www = UnityWebRequest.Get(url);
            www.GetResponseHeader("Content-Length");
            //设置请求参数
            www.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
            //设置从服务器返回数据的模式
            www.downloadHandler = new DownloadHandlerBuffer();
            // The send is awaited through TimeoutAsyncOperation with a limit of 3000, and a
            // timeout is checked before any error.
            TimeoutAsyncOperation asynOpr = new TimeoutAsyncOperation(www.Send(), 3000);
            yield return asynOpr;
            // The callback receives -1 on timeout and 0 on a network error or any status other
            // than 200. Only on 200 does it receive the response body as a string.
            if (asynOpr.IsTimeout)
            {
                m_callback.Call<int>(-1);
            }
            else if (www.error != null || www.isError)
            {
                m_callback.Call<int>(0);
            }
            else if (www.responseCode == 200)
            {

                string responseText = www.downloadHandler.text;
                m_callback.Call<string>(responseText);

            }
            else
            {
                m_callback.Call<int>(0);
            }
            // Releases the request after whichever callback branch ran.
            www.Dispose();
        }
    }
}
