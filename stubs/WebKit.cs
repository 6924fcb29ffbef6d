// Stand-in for iOS's WebKit (WKWebView). A browser engine is not rebuilt: the web view loads what it is
// given (a request, a bundle file, an HTML string), keeps it, and tells its navigation delegate that the
// page finished loading; scripts sent to it are kept in order. A page's own part, posting a message to a
// handler, is the host's call PostMessage.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;

namespace WebKit
{
	public delegate void WKJavascriptEvaluationResult(NSObject result, NSError error);

	public partial class WKNavigation : NSObject { }

	public partial class WKNavigationDelegate : NSObject
	{
		public virtual void DidFinishNavigation(WKWebView webView, WKNavigation navigation) { }
	}

	public interface IWKScriptMessageHandler
	{
		void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message);
	}

	public partial class WKScriptMessage : NSObject
	{
		public WKScriptMessage(string name, NSObject body) { Name = name; Body = body; }
		public string Name { get; }
		public NSObject Body { get; }
	}

	public partial class WKUserContentController : NSObject
	{
		internal readonly Dictionary<string, IWKScriptMessageHandler> Handlers = new Dictionary<string, IWKScriptMessageHandler>();
		public void AddScriptMessageHandler(IWKScriptMessageHandler scriptMessageHandler, string name) => Handlers[name] = scriptMessageHandler;
	}

	public partial class WKWebViewConfiguration : NSObject
	{
		public WKUserContentController UserContentController { get; } = new WKUserContentController();
	}

	public partial class WKWebView : UIView
	{
		public WKWebView(CGRect frame, WKWebViewConfiguration configuration) : base(frame)
		{
			Configuration = configuration;
			ScrollView = new UIScrollView(new CGRect(0, 0, frame.Width, frame.Height));
			AddSubview(ScrollView);
		}
		public WKWebViewConfiguration Configuration { get; }
		public UIScrollView ScrollView { get; }
		public WKNavigationDelegate NavigationDelegate { get; set; }
		public NSUrl Url { get; private set; }
		/// <summary>The page's source as loaded: the HTML string, or the file's text for a file URL.</summary>
		public string PageSource { get; private set; }
		public readonly List<string> EvaluatedScripts = new List<string>();

		WKNavigation Finish(NSUrl url, string source)
		{
			Url = url;
			PageSource = source;
			EvaluatedScripts.Clear();
			var navigation = new WKNavigation();
			NavigationDelegate?.DidFinishNavigation(this, navigation);
			return navigation;
		}
		public WKNavigation LoadRequest(NSUrlRequest request) => Finish(request.Url, null);
		public WKNavigation LoadFileUrl(NSUrl url, NSUrl readAccessUrl)
		{
			var path = url?.AbsoluteString;
			if (path != null && path.StartsWith("file://")) path = path.Substring(7);
			int query = path?.IndexOf('?') ?? -1;
			if (query >= 0) path = path.Substring(0, query);
			return Finish(url, path != null && System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : null);
		}
		public WKNavigation LoadHtmlString(string htmlString, NSUrl baseUrl) => Finish(baseUrl, htmlString);
		public void EvaluateJavaScript(string javascript, WKJavascriptEvaluationResult completionHandler)
		{
			EvaluatedScripts.Add(javascript);
			completionHandler?.Invoke(null, null);
		}
		/// <summary>The page posts to window.webkit.messageHandlers[name]: the handler added under that name gets it.</summary>
		public void PostMessage(string name, NSObject body)
		{
			if (Configuration.UserContentController.Handlers.TryGetValue(name, out var handler))
				handler.DidReceiveScriptMessage(Configuration.UserContentController, new WKScriptMessage(name, body));
		}
	}
}
