/*
 * Shows a chart page inside a WKWebView. The bundled "echartsNew.html" is loaded at construction,
 * and an option string is later passed to a JavaScript function on that page. ShowWithOption calls
 * loadEchartsNew and ShowWithOptionJsonString calls loadEcharts. Both the choice and the string
 * are kept, so the call is replayed whenever a page finishes loading.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using WebKit;

namespace Shared
{
	public class MyEchartsViewOn : View
	{
		public class OnWKNavigationDelegate : WKNavigationDelegate
		{
			[Weak]
			private MyEchartsViewOn _MyEchartsViewOn;

			public OnWKNavigationDelegate(MyEchartsViewOn view)
			{
				_MyEchartsViewOn = view;
			}

			public override void DidFinishNavigation(WKWebView webView, WKNavigation navigation)
			{
				Console.WriteLine("WKWebView DidFinishNavigation");
				_MyEchartsViewOn.EvaluateJavascript();
			}
		}

		private string htmlPathName = "echarts";

		private string optionJsonString;

		private WKWebView webView;

		private bool IsLoadEchartsNew = false;

		public MyEchartsViewOn()
		{
			CGRect frame = new CGRect(X, Y, 10, 10);
			webView = new WKWebView(frame, new WKWebViewConfiguration());
			uiView = webView;
			webView.ScrollView.Bounces = false;
			webView.ScrollView.ScrollEnabled = false;
			// Because EvaluateJavascript reruns after every finished load, an option given before
			// the page is ready is still applied once it loads.
			webView.NavigationDelegate = new OnWKNavigationDelegate(this);
			string path = NSBundle.MainBundle.PathForResource("echartsNew", "html");
			NSUrl url = new NSUrl(path, false);
			webView.LoadFileUrl(url, url);
		}

		public void LoadFileUrl()
		{
			string path = NSBundle.MainBundle.PathForResource(htmlPathName, "html");
			NSUrl url = new NSUrl(path, false);
			webView.LoadFileUrl(url, url);
		}

		public string HtmlPathName
		{
			get
			{
				return htmlPathName;
			}
			set
			{
				htmlPathName = value;
				// Setting "echarts" reloads echarts.html from the bundle, after which the stored
				// option is evaluated again.
				LoadFileUrl();
			}
		}

		public void ShowWithOption(string option)
		{
			IsLoadEchartsNew = true;
			optionJsonString = option;
			EvaluateJavascript();
		}

		public void ShowWithOptionJsonString(string jsonString)
		{
			IsLoadEchartsNew = false;
			optionJsonString = jsonString;
			EvaluateJavascript();
		}

		public void EvaluateJavascript()
		{
			WKJavascriptEvaluationResult completionHandler = delegate (NSObject result, NSError err)
			{
				if (err != null)
				{
					RENVETOUtils.WriteLine("EvaluateJavascript:" + err);
				}
				if (result != null)
				{
					RENVETOUtils.WriteLine("EvaluateJavascript:" + result);
				}
			};
			// The option text goes in unchanged as the function argument, so it must be a valid
			// JavaScript expression. Before any option is stored, null concatenates as empty and
			// the call becomes "loadEcharts()".
			if (IsLoadEchartsNew)
			{
				webView.EvaluateJavaScript("loadEchartsNew(" + optionJsonString + ")", completionHandler);
			}
			else
			{
				webView.EvaluateJavaScript("loadEcharts(" + optionJsonString + ")", completionHandler);
			}
		}
	}
}
