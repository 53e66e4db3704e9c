// Stand-in for the UniWebView plug-in, a native web view (a renderer) that is not rebuilt: a component that fetches
// its page through the Unity stand-in's WWW and reports the load; a uniwebview:// link that the player follows (the
// host's `web` command) becomes a message to the game, as the plug-in does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UniWebViewEdgeInsets
{
  public int top, left, bottom, right;
  public UniWebViewEdgeInsets(int top, int left, int bottom, int right) { this.top = top; this.left = left; this.bottom = bottom; this.right = right; }
}

public class UniWebViewMessage
{
  public string path;
  public Dictionary<string, string> args;
}

public class UniWebView : MonoBehaviour
{
  public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
  public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
  public event LoadCompleteDelegate OnLoadComplete;
  public event ReceivedMessageDelegate OnReceivedMessage;

  public string url;
  public UniWebViewEdgeInsets insets;
  public bool shown;

  public void SetUseWideViewPort(bool use) { }
  public void ShowToolBar(bool show) { }
  public void SetTransparentBackground(bool transparent) { }
  public void LoadWithOverviewMode(bool overview) { }
  public void Hide(bool fade, UniWebViewTransitionEdge edge, float duration) => shown = false;
  public void Show() => shown = true;

  public void Load()
  {
    var page = new WWW(url);
    OnLoadComplete?.Invoke(this, page.error == null, page.error);
  }

  /// <summary>The player follows a link in the page: uniwebview://PATH?ARGS goes to the game, any other URL loads.</summary>
  public void Follow(string link)
  {
    const string scheme = "uniwebview://";
    if (!link.StartsWith(scheme)) { url = link; Load(); return; }
    var parts = link.Substring(scheme.Length).Split('?', 2);
    var args = parts.Length < 2 ? new string[0] : parts[1].Split('&');
    OnReceivedMessage?.Invoke(this, new UniWebViewMessage
    {
      path = parts[0],
      args = args.Select(a => a.Split('=', 2)).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p.Length > 1 ? p[1] : ""))
    });
  }
}
