// Stand-in for android.webkit.WebView, WebViewClient, WebSettings, WebViewDatabase and [JavascriptInterface]:
// nothing is rendered or run as JavaScript. A web view keeps the URL or HTML loaded (asset pages are read
// from the app's assets) and the scripts evaluated; after a load it tells its client the page started and
// finished. The page's script calls into a registered JavaScript interface (ns.method()) are made for the
// parameterless [JavascriptInterface] methods the page text or an evaluated script names — for a script, also
// those inside the page functions it calls — in the order they appear, on a bridge thread apart from the UI thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
        bool IsForMainFrame { get; }
        string Method { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return ShouldOverrideUrlLoading(view, request.Url?.ToString());
        }

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool AllowFileAccess { get; set; } = true;
        public string DefaultTextEncodingName { get; set; } = "UTF-8";
        public int TextZoom { get; set; } = 100;
    }

    public class WebViewDatabase : Java.Lang.Object
    {
        static readonly WebViewDatabase instance = new WebViewDatabase();

        public static WebViewDatabase GetInstance(Context context)
        {
            return instance;
        }
    }

    public class WebView : ViewGroup
    {
        sealed class Request : Java.Lang.Object, IWebResourceRequest
        {
            public Request(string url)
            {
                Url = Android.Net.Uri.Parse(url);
            }

            public Android.Net.Uri Url { get; }

            public bool IsForMainFrame
            {
                get { return true; }
            }

            public string Method
            {
                get { return "GET"; }
            }
        }

        const string AssetPrefix = "file:///android_asset/";
        readonly Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();
        readonly List<string> scripts = new List<string>();
        WebViewClient client = new WebViewClient();

        public WebView(Context context)
            : base(context)
        {
        }

        protected WebView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public WebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public WebView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs)
        {
        }

        public static void EnableSlowWholeDocumentDraw()
        {
        }

        public static void SetWebContentsDebuggingEnabled(bool enabled)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>The URL of the page loaded (or the base URL given with HTML), or null.</summary>
        public string Url { get; private set; }

        /// <summary>The page's text: the HTML given, or the asset page read; null for other URLs.</summary>
        public string Html { get; private set; }

        /// <summary>The scripts evaluated on the page (javascript: URLs), oldest first.</summary>
        public IList<string> EvaluatedScripts
        {
            get { return scripts.ToList(); }
        }

        public IDictionary<string, Java.Lang.Object> JavascriptInterfaces
        {
            get { return new Dictionary<string, Java.Lang.Object>(interfaces); }
        }

        public WebViewClient WebViewClient
        {
            get { return client; }
        }

        public void SetWebViewClient(WebViewClient client)
        {
            this.client = client ?? new WebViewClient();
        }

        public void AddJavascriptInterface(Java.Lang.Object @object, string name)
        {
            interfaces[name] = @object;
        }

        public void RemoveJavascriptInterface(string name)
        {
            interfaces.Remove(name);
        }

        /// <summary>Loads a page (asset pages are read), or, for a javascript: URL, evaluates the script.</summary>
        public virtual void LoadUrl(string url)
        {
            if (url != null && url.StartsWith("javascript:", StringComparison.Ordinal))
            {
                Evaluate(url.Substring("javascript:".Length));
                return;
            }
            string html = null;
            if (url != null && url.StartsWith(AssetPrefix, StringComparison.Ordinal))
            {
                try
                {
                    using (var reader = new StreamReader(Context.Assets.Open(Uri.UnescapeDataString(url.Substring(AssetPrefix.Length)))))
                    {
                        html = reader.ReadToEnd();
                    }
                }
                catch (FileNotFoundException)
                {
                    html = null;
                }
            }
            Load(url, html);
        }

        public void LoadData(string data, string mimeType, string encoding)
        {
            Load("data:" + mimeType, data);
        }

        void Load(string url, string html)
        {
            Url = url;
            Html = html;
            scripts.Clear();
            Post(() =>
            {
                if (Url != url)
                {
                    return;
                }
                client.OnPageStarted(this, url, null);
                client.OnPageFinished(this, url);
                RunInterfaceCalls(TopLevel(html));
            });
        }

        void Evaluate(string script)
        {
            scripts.Add(script);
            var text = WithCalledFunctions(script, 3);
            Post(() => RunInterfaceCalls(text));
        }

        /// <summary>The script followed by the bodies of the page functions it calls (and those they call, to a depth).</summary>
        string WithCalledFunctions(string script, int depth)
        {
            if (Html == null || depth == 0)
            {
                return script;
            }
            var text = script;
            foreach (var name in Regex.Matches(script, @"\b([A-Za-z_$][\w$]*)\s*\(").Cast<Match>().Select(m => m.Groups[1].Value).Distinct())
            {
                var function = Regex.Match(Html, @"function\s+" + Regex.Escape(name) + @"\s*\([^)]*\)\s*\{");
                if (function.Success)
                {
                    int end = BodyEnd(Html, function.Index + function.Length);
                    text += "\n" + WithCalledFunctions(Html.Substring(function.Index + function.Length, end - function.Index - function.Length), depth - 1);
                }
            }
            return text;
        }

        static int BodyEnd(string text, int start)
        {
            int depth = 1, i = start;
            for (; i < text.Length && depth > 0; i++)
            {
                depth += text[i] == '{' ? 1 : text[i] == '}' ? -1 : 0;
            }
            return i;
        }

        /// <summary>The page's top-level script text: function bodies left out, as they run only when called.</summary>
        static string TopLevel(string html)
        {
            if (html == null)
            {
                return null;
            }
            var function = Regex.Match(html, @"function\s+[A-Za-z_$][\w$]*\s*\([^)]*\)\s*\{");
            return function.Success
                ? html.Substring(0, function.Index) + TopLevel(html.Substring(BodyEnd(html, function.Index + function.Length)))
                : html;
        }

        /// <summary>
        /// Calls, in order, the parameterless interface methods the text names as ns.method(…), on the bridge thread
        /// as Android does (not the UI thread), so a method may post to the UI thread and wait for it.
        /// </summary>
        void RunInterfaceCalls(string text)
        {
            if (string.IsNullOrEmpty(text) || interfaces.Count == 0)
            {
                return;
            }
            foreach (Match call in Regex.Matches(text, @"\b([A-Za-z_$][\w$]*)\.([A-Za-z_$][\w$]*)\s*\(\s*\)"))
            {
                if (interfaces.TryGetValue(call.Groups[1].Value, out var target))
                {
                    BridgeCalls.Add(() => CallInterface(target, call.Groups[2].Value));
                }
            }
        }

        /// <summary>The JavaScript bridge thread: runs the page's interface calls one after another.</summary>
        static readonly System.Collections.Concurrent.BlockingCollection<Action> BridgeCalls = StartBridgeThread();

        static System.Collections.Concurrent.BlockingCollection<Action> StartBridgeThread()
        {
            var calls = new System.Collections.Concurrent.BlockingCollection<Action>();
            new System.Threading.Thread(() =>
            {
                foreach (var call in calls.GetConsumingEnumerable())
                {
                    try
                    {
                        call();
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("JavaBridge: " + e);
                    }
                }
            }) { IsBackground = true, Name = "JavaBridge" }.Start();
            return calls;
        }

        /// <summary>Host hook: calls a [JavascriptInterface] method of a registered interface by its JavaScript name, as the page's script would.</summary>
        public object CallJavascriptInterface(string interfaceName, string method, params object[] args)
        {
            return interfaces.TryGetValue(interfaceName, out var target) ? CallInterface(target, method, args) : null;
        }

        static object CallInterface(Java.Lang.Object target, string name, params object[] args)
        {
            foreach (var method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (method.GetCustomAttribute<JavascriptInterfaceAttribute>() == null)
                {
                    continue;
                }
                var export = method.GetCustomAttribute<Java.Interop.ExportAttribute>();
                if ((export?.Name ?? method.Name) == name && method.GetParameters().Length == args.Length)
                {
                    return method.Invoke(target, args);
                }
            }
            return null;
        }

        public void StopLoading()
        {
        }

        public void ClearCache(bool includeDiskFiles)
        {
        }

        public void Destroy()
        {
            interfaces.Clear();
        }

        /// <summary>Host hook: a tap on a link in the page: the client may take it, else the web view loads it.</summary>
        public void FollowLink(string url)
        {
            if (!client.ShouldOverrideUrlLoading(this, new Request(url)))
            {
                LoadUrl(url);
            }
        }

        public override string HostText
        {
            get { return Url; }
        }
    }
}
