/*
 * Drives a UniWebView found on the child object webview2. Start looks it up, subscribes handlers
 * for page, key, message and error events that mostly log, and disables the back button.
 * OnLoadedByUrl clears the cache, then loads and shows a URL, repeating that setup first when no
 * view is held. Init stores a Lua callback, and the private reload, close and JavaScript helpers
 * act on the held view.
 */
using UnityEngine;
using LuaInterface;

namespace LuaFramework
{
    /// <summary>
    /// 游戏打开webview
    /// </summary>
    
    public class WebViewOpenTwo : MonoBehaviour
    {
        private GameObject m_webview;
        private UniWebView _webView;
        private LuaFunction m_callback;

        void Start()
        {
            // If a view is already held, its cache is cleared and the reference is dropped before
            // the lookup below.
            if (_webView)
            {
                _webView.CleanCache();
                _webView = null;
            }
            // Requires a child named webview2 with a UniWebView; if the child is missing,
            // transform.Find returns null and this line throws.
            m_webview = transform.Find("webview2").gameObject;
            _webView = m_webview.transform.GetComponent<UniWebView>();
            _webView.OnMessageReceived += OnMessageReceived;
            _webView.OnPageStarted += OnPageStarted;
            _webView.OnPageFinished += OnPageFinished;
            _webView.OnKeyCodeReceived += OnKeyCodeReceived;
            _webView.OnPageErrorReceived += OnPageErrorReceived;
            _webView.OnShouldClose += OnShouldClose;
            _webView.SetBackButtonEnabled(false);

        }
        public void Init(LuaFunction callback)
        {
            m_callback = callback;
        }
        void OnPageErrorReceived(UniWebView webView, int errorCode, string errorMessage)
        {
            Debug.Log("OnPageErrorReceived ：" + string.Format("errorCode:{0},errorMessage{1}", errorCode, errorMessage));
        }

        void OnKeyCodeReceived(UniWebView webView, int keyCode)
        {
            Debug.Log("OnKeyCodeReceived keycode:" + keyCode);
        }

        void OnPageFinished(UniWebView webView, int statusCode, string url)
        {
            Debug.Log("OnPageFinished statusCode:" + string.Format("statusCode:{0},url{1}", statusCode, url));
        }

        void OnPageStarted(UniWebView webView, string url)
        {
        }

        void OnMessageReceived(UniWebView webView, UniWebViewMessage message)
        {
            Debug.Log("OnMessageReceived :" + message.RawMessage);
        }

        bool OnShouldClose(UniWebView webView)
        {
            // Clears cached content and returns true so the view is allowed to close.
            webView.CleanCache();
            webView = null;
            return true;
        }

        public void OnLoadedByUrl(string url)
        {
            // Unity's bool conversion treats a destroyed view as false, so this branch runs only
            // while the component is alive; otherwise the full setup is repeated.
            if (_webView)
            {
                _webView.CleanCache();
                _webView.Load(url);
                _webView.Show();
                return;
            }
            m_webview = transform.Find("webview2").gameObject;
            _webView = m_webview.transform.GetComponent<UniWebView>();
            _webView.OnMessageReceived += OnMessageReceived;
            _webView.OnPageStarted += OnPageStarted;
            _webView.OnPageFinished += OnPageFinished;
            _webView.OnKeyCodeReceived += OnKeyCodeReceived;
            _webView.OnPageErrorReceived += OnPageErrorReceived;
            _webView.OnShouldClose += OnShouldClose;
            _webView.SetBackButtonEnabled(false);
            _webView.Load(url);

            _webView.Show();
        }

        void OnReLoaded()
        {
            // Reload is skipped unless the view component is active and enabled.
            if (_webView.isActiveAndEnabled)
            {
                _webView.Reload();
            }
        }

        void OnClose()
        {
            // Hides the view, then destroys its whole GameObject, after which _webView tests false
            // in OnLoadedByUrl.
            _webView.Hide();
            Destroy(_webView.gameObject);
        }

        void OnCallJavaScript()
        {
            if (_webView.isActiveAndEnabled)
            {
                // Calls the page's openParam function; a resultCode of "0" is logged as success,
                // and any other code logs payload.data.
                _webView.EvaluateJavaScript("openParam();", (payload) => {
                    if (payload.resultCode.Equals("0"))
                    {
                        Debug.Log("Game Started!");
                    }
                    else
                    {
                        Debug.Log("Something goes wrong: " + payload.data);
                    }
                });
            }
        }
    }
}
