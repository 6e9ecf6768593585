/*
 * Stand-in for Mono's WebKit browser engine (assembly mono-webkit, type Mono.WebKit.WebBrowser),
 * which Mono's System.Windows.Forms.WebBrowser loads when MONO_BROWSER_ENGINE=webkit. A renderer
 * stand-in: no drawing. It loads a page (Navigate to a file path or URL, or DocumentText, which
 * Mono sets as the root element's OuterHTML) into a DOM parsed by HtmlAgilityPack, then raises
 * LoadStarted, LoadCommited and LoadFinished from the UI message loop, so WebBrowser raises
 * Navigating, Navigated and DocumentCompleted after the caller has finished setting up.
 */
using System;
using System.IO;
using System.Threading;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser, INavigation
    {
        private Document _doc;
        private SynchronizationContext _ui;
        private int _loads;

        /// <summary>Called from WebBrowserBase's constructor; the page starts empty and raises no events.</summary>
        public bool Load(IntPtr handle, int width, int height)
        {
            _ui = SynchronizationContext.Current;
            _doc = new Document(this);
            _doc.Parse("", "about:blank");
            return true;
        }

        /// <summary>Parses the page now; the load events follow from the message loop, only for the latest load.</summary>
        internal void Show(string html, string uri)
        {
            _doc.Parse(html, uri);
            int load = ++_loads;
            SendOrPostCallback raise = delegate
            {
                if (load != _loads) return;
                LoadStarted?.Invoke(this, new LoadStartedEventArgs(uri, ""));
                LoadCommited?.Invoke(this, new LoadCommitedEventArgs(uri));
                LoadFinished?.Invoke(this, new LoadFinishedEventArgs(uri));
            };
            // Mono drops an exception thrown inside a posted callback (a DocumentCompleted handler's,
            // say) without a word, so it is written to stderr.
            if (_ui != null) _ui.Post(s => { try { raise(s); } catch (System.Exception ex) { Console.Error.WriteLine(ex); } }, null);
            else raise(null);
        }

        public void Render(string html) { Show(html, "about:blank"); }
        public void Render(string html, string uri, string contentType) { Show(html, uri); }
        public void Render(byte[] data) { Show(System.Text.Encoding.UTF8.GetString(data), "about:blank"); }

        /// <summary>A file path or file/about/http URL.</summary>
        public void Go(string url)
        {
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u)) u = new Uri(Path.GetFullPath(url));
            Show(u.IsFile ? File.ReadAllText(u.LocalPath) : u.Scheme == "about" ? "" : new System.Net.WebClient().DownloadString(u), u.AbsoluteUri);
        }
        public void Go(string url, LoadFlags flags) { Go(url); }

        public IDocument Document { get { return _doc; } }
        public INavigation Navigation { get { return this; } }
        public bool Initialized { get { return _doc != null; } }
        public bool Offline { get; set; }
        public IWindow Window { get { return null; } }

        // Nothing is drawn and there is no history or focus to manage.
        public void Activate() { }
        public void Deactivate() { }
        public void ExecuteScript(string script) { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Resize(int width, int height) { }
        public void Shutdown() { }
        public bool Back() { return false; }
        public bool Forward() { return false; }
        public void Go(int index) { }
        public void Go(int index, bool relative) { }
        public void Home() { }
        public void Reload() { }
        public void Reload(ReloadOption option) { }
        public void Stop() { }
        public bool CanGoBack { get { return false; } }
        public bool CanGoForward { get { return false; } }
        public int HistoryCount { get { return 0; } }

        public event AlertEventHandler Alert;
        public event ContextMenuEventHandler ContextMenuShown;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event EventHandler Focus;
        public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
        public event LoadCommitedEventHandler LoadCommited;
        public event LoadFinishedEventHandler LoadFinished;
        public event LoadStartedEventHandler LoadStarted;
        public event NavigationRequestedEventHandler NavigationRequested;
        public event ProgressChangedEventHandler ProgressChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event StatusChangedEventHandler StatusChanged;
    }
}
