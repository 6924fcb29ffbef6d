/*
 * Wraps a WKWebView in the shared View model and links page scripts to C#. The constructor
 * registers a "call" script handler; a page message goes through ScriptMessageHandler to
 * InnerWKWebView, which copies an object body into a string dictionary for JSToNativeAction. The
 * navigation delegate raises DidFinishAction when a page load finishes. Pages come from a URL, a
 * bundled html file or a string, and CallJS runs script in the page.
 */
using System;
using System.Collections.Generic;
using UIKit;
using WebKit;
using Foundation;
using CoreGraphics;

namespace Shared
{
    public class WebView : View
    {
        /// <summary>
        /// Stores the web view in the base uiView field, so the inherited size, position and color
        /// members act on it.
        /// </summary>
        InnerWKWebView uiWebView { get => uiView as InnerWKWebView; set => uiView = value; }

        public Action<Dictionary<string, string>> JSToNativeAction;
        public Action DidFinishAction;
        public WebView()
        {
            var configuration = new WKWebViewConfiguration();
            // Starts with a 10 by 10 frame at the stored X and Y; the Width and Height setters
            // resize it later.
            uiWebView = new InnerWKWebView(this, new CGRect(X, Y, 10, 10), configuration);

            uiWebView.ScrollView.Bounces = false;
            uiWebView.NavigationDelegate = new OnWKNavigationDelegate(this);


            // The name "call" must match the check in DidReceiveScriptMessage; other names are
            // ignored there.
            configuration.UserContentController.AddScriptMessageHandler(new ScriptMessageHandler(uiWebView), "call");
        }

        public void LoadRequest(string url)
        {
            uiWebView.LoadRequest(NSUrlRequest.FromUrl(NSUrl.FromString(url)));
        }
        public void CallJS(string js)
        {
            // The result is discarded; only the error text, or an empty line, is written to the
            // console.
            uiWebView.EvaluateJavaScript(js, new WKJavascriptEvaluationResult((NSObject result, NSError error) => {
                Console.WriteLine(error?.ToString() ?? "");
            }));
        }

        /// <summary>
        /// 加载应用包内的html文件
        /// </summary>
        /// <param name="url"></param>
        public void LoadFileUrl(string url)
        {
            string[] urlArr = url.Split(new[] { '?' }, 2);
            url = urlArr[0];
            string args = null;
            if(1 < urlArr.Length)
            {
                args = urlArr[1];
            }
            if (url.EndsWith(".html"))
            {
                url = url.Substring(0, url.Length - ".html".Length);
            }
            string path = NSBundle.MainBundle.PathForResource(url, "html");
            if (args == null)
            {
                var nsurl = new NSUrl(path, false);
                // The second argument is the URL the web view may read from, here the page file
                // itself.
                uiWebView.LoadFileUrl(nsurl, nsurl);
            }
            else
            {
                var fileUrl = NSUrl.FromString($"file://{path}?{args}");
                uiWebView.LoadFileUrl(fileUrl, fileUrl);
            }
        }
        public void LoadHTMLString(string htmlStr)
        {
            uiWebView.LoadHtmlString(htmlStr, null);
        }

        /// <summary>
        /// 作用：内联类，可在IOS端WebView内直接访问C#代码
        /// </summary>
        class InnerWKWebView : WKWebView, IWKScriptMessageHandler
        {
            [Weak] WebView webView;
            public InnerWKWebView(WebView webView, CGRect frame, WKWebViewConfiguration configuration) : base(frame, configuration)
            {
                this.webView = webView;
            }
            public void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message)
            {
                if(message.Name == "call")
                {
                    if(message.Body == null)
                    {
                        return;
                    }
                    // Only a JavaScript object is taken, any other body is ignored; each value is
                    // converted to a string and a null value stays null.
                    NSDictionary body = message.Body as NSDictionary;
                    if(body == null)
                    {
                        return;
                    }
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    foreach (var item in body.Keys)
                    {
                        string key = item.ToString();
                        dictionary.Add(key, body.ValueForKey(new NSString(key))?.ToString());
                    }
                    // With no owner or no JSToNativeAction attached, the parsed message is
                    // dropped.
                    webView?.JSToNativeAction?.Invoke(dictionary);
                }
            }
        }
        /// <summary>
        /// Hands the page's messages to the web view. The content controller keeps its handlers and
        /// the web view keeps the content controller, so the web view is held weakly here.
        /// </summary>
        class ScriptMessageHandler : NSObject, IWKScriptMessageHandler
        {
            [Weak] InnerWKWebView webView;
            public ScriptMessageHandler(InnerWKWebView webView)
            {
                this.webView = webView;
            }
            public void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message)
            {
                webView?.DidReceiveScriptMessage(userContentController, message);
            }
        }
        /// <summary>
        /// Holds the owner weakly, like the other helpers, and only reports finished navigations.
        /// </summary>
        class OnWKNavigationDelegate : WKNavigationDelegate
        {
            [Weak] WebView _WebView;
            public OnWKNavigationDelegate(WebView view)
            {
                _WebView = view;
            }
            public override void DidFinishNavigation(WKWebView webView, WKNavigation navigation)
            {
                RENVETOUtils.WriteLine("WKWebView DidFinishNavigation");
                _WebView.DidFinishAction?.Invoke();
            }
        }
    }
}
