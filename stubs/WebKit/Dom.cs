/*
 * Stand-in for Mono's WebKit browser engine: the DOM behind Mono's HtmlDocument, HtmlElement and
 * HtmlElementCollection (a renderer: no drawing, no layout, no JavaScript). Nodes wrap an
 * HtmlAgilityPack tree, one wrapper per node, so handlers attached through one HtmlElement are
 * raised through another. As in IE, whitespace text is not a child: FirstChild, Children and the
 * sibling links see elements only. Scripts the page defines cannot run; InvokeScript carries out
 * the page functions the forms call as DOM operations (see Document.InvokeScript).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public abstract class Node : INode
    {
        internal HtmlNode N;
        internal Document D;
        private readonly Dictionary<string, List<Delegate>> _handlers = new Dictionary<string, List<Delegate>>();

        /// <summary>"onclick" and "click" name the same event.</summary>
        private static string Key(string name)
        {
            name = name.ToLowerInvariant();
            return name.StartsWith("on") ? name.Substring(2) : name;
        }

        public void AttachEventHandler(string eventName, Delegate handler)
        {
            List<Delegate> list;
            if (!_handlers.TryGetValue(Key(eventName), out list)) _handlers[Key(eventName)] = list = new List<Delegate>();
            list.Add(handler);
        }
        public void AttachEventHandler(string eventName, EventHandler handler) { AttachEventHandler(eventName, (Delegate)handler); }
        public void DetachEventHandler(string eventName, Delegate handler)
        {
            List<Delegate> list;
            if (_handlers.TryGetValue(Key(eventName), out list)) list.Remove(handler);
        }
        public void DetachEventHandler(string eventName, EventHandler handler) { DetachEventHandler(eventName, (Delegate)handler); }

        /// <summary>Runs the handlers attached by name, then the matching typed event.</summary>
        public void FireEvent(string eventName)
        {
            string key = Key(eventName);
            List<Delegate> list;
            if (_handlers.TryGetValue(key, out list))
                foreach (Delegate h in list.ToArray()) h.DynamicInvoke(this, EventArgs.Empty);
            NodeEventHandler typed = key == "click" ? Click : key == "dblclick" ? DoubleClick : key == "keydown" ? KeyDown
                : key == "keypress" ? KeyPress : key == "keyup" ? KeyUp : key == "focus" ? OnFocus : key == "blur" ? OnBlur : null;
            if (typed != null) typed(this, new NodeEventArgs(this));
        }

        public INode AppendChild(INode child) { N.AppendChild(((Node)child).N); return child; }
        public INode InsertBefore(INode newChild, INode refChild) { N.InsertBefore(((Node)newChild).N, refChild == null ? null : ((Node)refChild).N); return newChild; }
        public INode RemoveChild(INode child) { N.RemoveChild(((Node)child).N); return child; }
        public INode ReplaceChild(INode newChild, INode oldChild) { N.ReplaceChild(((Node)newChild).N, ((Node)oldChild).N); return oldChild; }

        private IEnumerable<HtmlNode> ElementNodes(IEnumerable<HtmlNode> nodes) { return nodes.Where(n => n.NodeType == HtmlNodeType.Element); }
        public INode FirstChild { get { return D.Wrap(ElementNodes(N.ChildNodes).FirstOrDefault()); } }
        public INode LastChild { get { return D.Wrap(ElementNodes(N.ChildNodes).LastOrDefault()); } }
        public INode Next { get { HtmlNode n = N.NextSibling; while (n != null && n.NodeType != HtmlNodeType.Element) n = n.NextSibling; return D.Wrap(n); } }
        public INode Previous { get { HtmlNode n = N.PreviousSibling; while (n != null && n.NodeType != HtmlNodeType.Element) n = n.PreviousSibling; return D.Wrap(n); } }
        public INode Parent { get { return D.Wrap(N.ParentNode); } }
        public INodeList ChildNodes { get { return D.List(N.ChildNodes); } }
        public string LocalName { get { return N.Name; } }
        public NodeType Type { get { return this is Document ? NodeType.Document : NodeType.Element; } }
        public IntPtr AccessibleObject { get { return IntPtr.Zero; } }
        // Attribute nodes and node values are not reached through HtmlDocument/HtmlElement by the forms.
        public IAttributeCollection Attributes { get { return null; } }
        public string Value { get { return null; } set { } }

        /// <summary>An element's Owner is its document scoped to it, so HtmlElement.InvokeMember acts on the element.</summary>
        public virtual IDocument Owner { get { return D.Scoped((Element)this); } }

        public event NodeEventHandler Click, DoubleClick, KeyDown, KeyPress, KeyUp, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseOver, MouseUp, OnBlur, OnFocus;

        /// <summary>Element and Document take their descendants' attribute text decoded, so values round-trip as set.</summary>
        internal static void Decode(HtmlNode root)
        {
            foreach (HtmlNode n in root.DescendantsAndSelf())
                foreach (HtmlAttribute a in n.Attributes) a.Value = HtmlEntity.DeEntitize(a.Value);
        }
    }

    public class Element : Node, IElement
    {
        private static int _count;
        private readonly int _serial = ++_count;

        internal Element(Document d, HtmlNode n) { D = d; N = n; }

        /// <summary>How an element reaches InvokeScript as an argument: the script text holds ToString() of each argument.</summary>
        public override string ToString() { return "@el" + _serial; }

        private static string AttrName(string name)
        {
            name = name.ToLowerInvariant();
            return name == "classname" ? "class" : name;
        }

        /// <summary>
        /// A missing attribute reads as "". As in IE, a select's value is its selected option's (the
        /// first without a selected one), and an option's value defaults to its text.
        /// </summary>
        public string GetAttribute(string name)
        {
            name = AttrName(name);
            if (name == "value" && N.Name == "select")
            {
                HtmlNode o = N.Descendants("option").OrderBy(x => x.Attributes.Contains("selected") ? 0 : 1).FirstOrDefault();
                return o == null ? "" : D.Wrap(o).GetAttribute("value");
            }
            if (name == "value" && N.Name == "option" && !N.Attributes.Contains("value")) return InnerText.Trim();
            return N.GetAttributeValue(name, "");
        }

        /// <summary>A null value removes the attribute; setting a select's value selects the option holding it.</summary>
        public void SetAttribute(string name, string value)
        {
            name = AttrName(name);
            if (name == "value" && N.Name == "select")
            {
                foreach (HtmlNode o in N.Descendants("option").ToList())
                    if (D.Wrap(o).GetAttribute("value") == value) o.SetAttributeValue("selected", "selected");
                    else o.Attributes.Remove("selected");
            }
            else if (value == null) N.Attributes.Remove(name);
            else N.SetAttributeValue(name, value);
        }

        public bool HasAttribute(string name) { return N.Attributes.Contains(AttrName(name)); }
        public IElement AppendChild(IElement child) { N.AppendChild(((Element)child).N); return child; }
        public IElementCollection GetElementsByTagName(string id) { return D.List(N.Descendants(id.ToLowerInvariant())); }
        public IElementCollection All { get { return D.List(N.Descendants()); } }
        public IElementCollection Children { get { return D.List(N.ChildNodes); } }
        public string TagName { get { return N.Name.ToUpperInvariant(); } }
        public string Style { get { return GetAttribute("style"); } set { SetAttribute("style", value); } }
        public bool Disabled { get { return HasAttribute("disabled"); } set { SetAttribute("disabled", value ? "disabled" : null); } }
        public int TabIndex { get { int i; return int.TryParse(GetAttribute("tabindex"), out i) ? i : 0; } set { SetAttribute("tabindex", value.ToString()); } }

        public string InnerText
        {
            get { return HtmlEntity.DeEntitize(N.InnerText); }
            set { N.RemoveAllChildren(); N.AppendChild(N.OwnerDocument.CreateTextNode(HtmlDocument.HtmlEncode(value ?? ""))); }
        }
        public string OuterText { get { return InnerText; } set { InnerText = value; } }
        public string InnerHTML { get { return N.InnerHtml; } set { N.InnerHtml = value ?? ""; Decode(N); } }

        /// <summary>The root element's OuterHTML is how Mono's WebBrowser.DocumentText loads a page.</summary>
        public string OuterHTML
        {
            get { return N.OuterHtml; }
            set
            {
                if (N.ParentNode == D.N) { D.Browser.Show(value, "about:blank"); return; }
                HtmlNode n = HtmlNode.CreateNode(value);
                N.ParentNode.ReplaceChild(n, N);
                Decode(n);
            }
        }

        public void Focus() { FireEvent("onfocus"); }
        public void Blur() { FireEvent("onblur"); }

        // No layout: sizes, offsets and scrolling are 0.
        public void ScrollIntoView(bool alignWithTop) { }
        public int ClientHeight { get { return 0; } }
        public int ClientWidth { get { return 0; } }
        public int OffsetHeight { get { return 0; } }
        public int OffsetLeft { get { return 0; } }
        public int OffsetTop { get { return 0; } }
        public int OffsetWidth { get { return 0; } }
        public IElement OffsetParent { get { return null; } }
        public int ScrollHeight { get { return 0; } }
        public int ScrollWidth { get { return 0; } }
        public int ScrollLeft { get { return 0; } set { } }
        public int ScrollTop { get { return 0; } set { } }
        public System.IO.Stream ContentStream { get { return null; } }
    }

    public class Document : Node, IDocument
    {
        internal readonly WebBrowser Browser;
        private Dictionary<HtmlNode, Element> _wrappers = new Dictionary<HtmlNode, Element>();
        private Element _scope;

        internal Document(WebBrowser browser) { Browser = browser; }

        /// <summary>Replaces the page in place, so an HtmlDocument already handed out sees the new one.</summary>
        internal void Parse(string html, string url)
        {
            HtmlDocument hap = new HtmlDocument();
            hap.LoadHtml(html);
            if (hap.DocumentNode.Element("html") == null) hap.LoadHtml("<html>" + html + "</html>");
            Decode(hap.DocumentNode);
            N = hap.DocumentNode;
            D = this;
            Url = url;
            _wrappers = new Dictionary<HtmlNode, Element>();
        }

        internal Element Wrap(HtmlNode n)
        {
            if (n == null || n.NodeType != HtmlNodeType.Element) return null;
            Element e;
            if (!_wrappers.TryGetValue(n, out e)) _wrappers[n] = e = new Element(this, n);
            return e;
        }

        internal Elements List(IEnumerable<HtmlNode> nodes)
        {
            Elements list = new Elements();
            foreach (HtmlNode n in nodes) if (n.NodeType == HtmlNodeType.Element) list.Add(Wrap(n));
            return list;
        }

        internal Document Scoped(Element e)
        {
            Document d = (Document)MemberwiseClone();
            d._scope = e;
            return d;
        }

        public override IDocument Owner { get { return null; } }
        public IElement DocumentElement { get { return Wrap(N.Element("html")); } }
        public IElement Body { get { return Wrap(N.Descendants("body").FirstOrDefault()); } }
        public IElement CreateElement(string tagName) { return Wrap(N.OwnerDocument.CreateElement(tagName.ToLowerInvariant())); }
        public IElementCollection GetElementsByTagName(string id) { return List(N.Descendants(id.ToLowerInvariant())); }
        public IElement GetElementById(string id)
        {
            return Wrap(N.Descendants().FirstOrDefault(n => n.NodeType == HtmlNodeType.Element && n.GetAttributeValue("id", null) == id));
        }
        public string Url { get; private set; }
        public string Title
        {
            get { HtmlNode t = N.Descendants("title").FirstOrDefault(); return t == null ? "" : HtmlEntity.DeEntitize(t.InnerText); }
            set { HtmlNode t = N.Descendants("title").FirstOrDefault(); if (t != null) Wrap(t).InnerText = value; }
        }
        public IElementCollection Forms { get { return GetElementsByTagName("form"); } }
        public IElementCollection Images { get { return GetElementsByTagName("img"); } }
        public IElementCollection Links { get { return GetElementsByTagName("a"); } }
        public IElementCollection Anchors { get { return GetElementsByTagName("a"); } }
        public IElementCollection Applets { get { return GetElementsByTagName("applet"); } }

        /// <summary>
        /// Mono's HtmlDocument.InvokeScript and HtmlElement.InvokeMember send "eval ('name(a,b)');",
        /// each argument as its ToString() (an element as its token, a string in quotes). Through a
        /// scoped document (HtmlElement.InvokeMember) the name is an event on the element: "click"
        /// raises its onclick handlers. Otherwise the page functions the forms call are done as DOM
        /// operations: displayControl/hiddenControl(el) show or hide el, deletbody(table) removes the
        /// table's tbody elements, deletrow(table, i) removes its i-th row, myreplaceTexts(el) trims
        /// el's value. addEvent(evt, code, el) would attach script code, which cannot run here, so it
        /// and any other name do nothing. Returns null.
        /// </summary>
        public string InvokeScript(string script)
        {
            Match m = Regex.Match(script, @"^eval \('(\w+)\((.*)\)'\);$", RegexOptions.Singleline);
            if (!m.Success) return null;
            string name = m.Groups[1].Value;
            if (_scope != null)
            {
                _scope.FireEvent(name);
                return null;
            }
            string[] args = m.Groups[2].Value.Split(',');
            Element el = _wrappers.Values.FirstOrDefault(e => e.ToString() == args[0].Trim());
            if (el == null) return null;
            switch (name)
            {
                case "displayControl":
                case "hiddenControl":
                    string style = Regex.Replace(el.Style, @"display\s*:[^;]*;?", "", RegexOptions.IgnoreCase).Trim();
                    el.Style = name == "hiddenControl" ? "display:none;" + style : style;
                    break;
                case "deletbody":
                    foreach (HtmlNode b in el.N.Elements("tbody").ToList()) b.Remove();
                    break;
                case "deletrow":
                    HtmlNode row = el.N.Descendants("tr").ElementAtOrDefault(int.Parse(args[1].Trim()));
                    if (row != null) row.Remove();
                    break;
                case "myreplaceTexts":
                    el.SetAttribute("value", el.GetAttribute("value").Trim());
                    break;
            }
            return null;
        }

        // No layout, script window, style sheets or cookies behind this page.
        public IElement GetElement(int x, int y) { return null; }
        public IAttribute CreateAttribute(string name) { return null; }
        public void Write(string text) { }
        public IElement Active { get { return null; } }
        public IDocumentType DocType { get { return null; } }
        public IDOMImplementation Implementation { get { return null; } }
        public IStylesheetList Stylesheets { get { return null; } }
        public IWindow Window { get { return null; } }
        public string Domain { get { return ""; } }
        public string ActiveLinkColor { get; set; }
        public string BackColor { get; set; }
        public string Background { get; set; }
        public string Charset { get; set; }
        public string Cookie { get; set; }
        public string ForeColor { get; set; }
        public string LinkColor { get; set; }
        public string VisitedLinkColor { get; set; }
        public event EventHandler LoadStopped;
    }

    /// <summary>Element list as Mono's HtmlElementCollection reads it: by enumeration.</summary>
    public class Elements : ArrayList, IElementCollection
    {
        IElement IElementCollection.this[int index] { get { return (IElement)this[index]; } set { this[index] = value; } }
        INode INodeList.this[int index] { get { return (INode)this[index]; } set { this[index] = value; } }
    }
}
