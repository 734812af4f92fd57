// Stand-in for UniWebView, the in-game web page component. There is no web view here: Load answers
// OnLoadComplete on the next frame with failure, so the page is never shown.
using System.Collections;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
    public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;
    public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

    public string url;
    public bool visible { get; private set; }

    public void Load()
    {
        StartCoroutine(AnswerLoad(url));
    }

    private IEnumerator AnswerLoad(string loadedUrl)
    {
        yield return null;
        if (OnLoadComplete != null)
            OnLoadComplete(this, false, "no web view to load " + loadedUrl);
    }

    public void Show()
    {
        visible = true;
    }

    public void Hide()
    {
        visible = false;
    }
}
