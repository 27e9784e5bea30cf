// Stand-in for the UniWebView 3 plug-in (no browser): Load records the URL, fetches it over HTTP and raises the page events
// (started, then finished with the status code or an error) on the main thread. There is no screen or back button.
using System;
using UnityEngine;
using UnityEngine.Networking;

public struct UniWebViewMessage
{
    public string RawMessage { get; }
    public UniWebViewMessage(string rawMessage) { RawMessage = rawMessage; }
}

public class UniWebViewNativeResultPayload
{
    public string resultCode, data;
}

public class UniWebView : MonoBehaviour
{
    public delegate void PageStartedDelegate(UniWebView webView, string url);
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
    public delegate void PageErrorReceivedDelegate(UniWebView webView, int errorCode, string errorMessage);
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate bool ShouldCloseDelegate(UniWebView webView);
    public delegate void KeyCodeReceivedDelegate(UniWebView webView, int keyCode);
    public event PageStartedDelegate OnPageStarted;
    public event PageFinishedDelegate OnPageFinished;
    public event PageErrorReceivedDelegate OnPageErrorReceived;
    public event MessageReceivedDelegate OnMessageReceived;
    public event ShouldCloseDelegate OnShouldClose;
    public event KeyCodeReceivedDelegate OnKeyCodeReceived;

    bool visible;
    public string Url { get; private set; }

    // A "uniwebview://" URL is a message from the page; any other is fetched.
    public void Load(string url, bool skipEncoding = false, string readAccessURL = null)
    {
        if (url.StartsWith("uniwebview://")) { OnMessageReceived?.Invoke(this, new UniWebViewMessage(url)); return; }
        Url = url;
        OnPageStarted?.Invoke(this, url);
        UnityWebRequest req = UnityWebRequest.Get(url);
        req.SendWebRequest().completed += op =>
        {
            if (Url != url) return;
            if (req.isNetworkError) OnPageErrorReceived?.Invoke(this, -1, req.error);
            else OnPageFinished?.Invoke(this, (int)req.responseCode, url);
        };
    }
    public void Reload() { if (Url != null) Load(Url); }
    public bool Show(bool fade = false) => visible = true;
    public bool Hide(bool fade = false) { visible = false; return true; }
    public void CleanCache() { }
    public void SetBackButtonEnabled(bool enabled) { }
    // There is no page script engine: the call reports failure.
    public void EvaluateJavaScript(string jsString, Action<UniWebViewNativeResultPayload> completionHandler = null) =>
        completionHandler?.Invoke(new UniWebViewNativeResultPayload { resultCode = "-1", data = "no JavaScript engine" });
}
