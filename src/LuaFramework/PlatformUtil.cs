/*
 * Shows pages in a single UniWebView on an object named "webview", which is created on first use
 * and kept across scene loads. openWebViewWithUrl loads a URL and shows it. openWebViewWithPostUrl
 * turns a query string into a form that submits itself by POST, and openWebViewWithHTML writes
 * that HTML to pay.html in the temporary cache and opens it by file URI.
 */
using UnityEngine;

namespace LuaFramework
{
	/// <summary>
	/// 平台功能: 在内嵌网页 (UniWebView, 物体名 "webview") 中打开支付页面
	/// </summary>
	public static class PlatformUtil
	{
		static UniWebView GetWebView()
		{
			GameObject go = GameObject.Find("webview");
			if (go == null)
			{
				go = new GameObject("webview");
				Object.DontDestroyOnLoad(go);
			}
			UniWebView view = go.GetComponent<UniWebView>();
			return view != null ? view : go.AddComponent<UniWebView>();
		}

		public static void openWebViewWithUrl(string url)
		{
			UniWebView view = GetWebView();
			view.Load(url);
			view.Show();
		}

		// 地址问号后的参数以表单 POST 提交到问号前的地址
		public static void openWebViewWithPostUrl(string url)
		{
			// For "x/pay?a=1&b", the action is "x/pay" and the form gets hidden fields a="1" and
			// b="".
			int q = url.IndexOf('?');
			string action = q < 0 ? url : url.Substring(0, q);
			System.Text.StringBuilder html = new System.Text.StringBuilder();
			html.Append("<html><body onload=\"document.forms[0].submit()\"><form method=\"post\" action=\"").Append(action).Append("\">");
			if (q >= 0)
			{
				foreach (string pair in url.Substring(q + 1).Split('&'))
				{
					// A limit of 2 keeps later '=' signs in the value: "k=a=b" gives name "k" and
					// value "a=b".
					string[] kv = pair.Split(new[] { '=' }, 2);
					html.Append("<input type=\"hidden\" name=\"").Append(kv[0]).Append("\" value=\"").Append(kv.Length > 1 ? kv[1] : "").Append("\"/>");
				}
			}
			html.Append("</form></body></html>");
			openWebViewWithHTML(html.ToString());
		}

		public static void openWebViewWithHTML(string html)
		{
			string file = System.IO.Path.Combine(Application.temporaryCachePath, "pay.html");
			System.IO.File.WriteAllText(file, html);
			openWebViewWithUrl(new System.Uri(file).AbsoluteUri);
		}
	}
}
