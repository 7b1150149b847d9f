// Stand-in for the Ixlelin.Framework UI parts that the screen was written on (that framework is not
// available): the request round trip, the controls, and one plain HTML page written by Window.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>A screen's controller. Process dispatches ZZEventArgs ("ACTION,CODE") to the handlers.</summary>
    public abstract class BaseAction
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string ZZVIEW_STATUS_CODE { get; set; } = "";

        public abstract void OnInit(HttpContext objHttpContext);
        public abstract void Render(HtmlTextWriter objTextWriter);
        public abstract void OnRetrieve(string cDefined_Code);
        public abstract void OnDefault();
        public abstract void OnAddNew();
        public abstract void OnUpdate();
        public abstract void OnDelete();
        public abstract void OnUserDef(string cAction_Code, string cDefined_Code);

        public virtual void Process()
        {
            string[] args = (ZZEventArgs ?? "").Split(new[] { ',' }, 2);
            string code = args.Length > 1 ? args[1] : "";
            switch (args[0])
            {
                case "": OnRetrieve(""); break;
                case "RETRIEVE": OnRetrieve(code); break;
                case "DEFAULT": OnDefault(); break;
                case "SAVE":
                    if (ZZVIEW_STATUS_CODE == "ADDNEW") OnAddNew();
                    else if (ZZVIEW_STATUS_CODE == "UPDATE") OnUpdate();
                    break;
                case "DELETE": OnDelete(); break;
                default: OnUserDef(args[0], code); break;
            }
        }
    }

    /// <summary>The status values of the request; those in Carried are rendered back as hidden fields.</summary>
    public class XStatus
    {
        internal static readonly string[] Carried =
            { "ZZLiveBlock", "LOGON_LANG", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "ZZXUID_CODE", "ZZUSQL_CODE", "IsPostBack" };
        private readonly VContexts _Values = new VContexts();

        public void OnInit(HttpContext objHttpContext)
        {
            foreach (string name in Carried.Concat(new[] { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts" }))
                _Values[name] = objHttpContext.Request[name];
        }

        public string this[string name] { get { return _Values[name]; } set { _Values[name] = value; } }
    }

    /// <summary>A form control; Window binds its Text from the request by Name and renders it.</summary>
    public class AComponent
    {
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string Caption { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string OnBlurEvents { get; set; } = "";
        public string UGET_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string DbName { get; set; } = "";
        public StreamContext Trans { get; set; }
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public int COLSPAN { get; set; }
        public int ROWSPAN { get; set; }
        public int Index { get; set; }
        public bool Compulsory { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }

        internal static string Encode(string text) { return HttpUtility.HtmlEncode(text); }

        internal virtual string HiddenValue { get { return Text; } }

        internal static string HiddenInput(string name, string value) { return "<input type=\"hidden\" name=\"" + Encode(name) + "\" value=\"" + Encode(value) + "\">"; }

        internal string Hidden() { return HiddenInput(Name, HiddenValue); }

        /// <summary>Editable where STATUS_CODE lists the view status; otherwise shown, and posted as a hidden field.</summary>
        internal string Html(string viewStatus, StreamContext trans)
        {
            if (viewStatus != "" && STATUS_CODE.Split(',').Contains(viewStatus)) return Input(trans);
            return HiddenInput(Name, Text) + "<span>" + Display() + "</span>";
        }

        protected virtual string Input(StreamContext trans)
        {
            return "<input type=\"" + InputType + "\" name=\"" + Encode(Name) + "\" value=\"" + Encode(Text) + "\""
                + (Length > 0 ? " maxlength=\"" + Length + "\"" : "") + ">";
        }

        protected virtual string InputType { get { return "text"; } }

        protected virtual string Display() { return Encode(Text); }
    }

    public class WebTextBox : AComponent
    {
        public WebBrowser Browser { get; set; }

        protected override string Input(StreamContext trans)
        {
            if (Browser == null) return base.Input(trans);
            return base.Input(trans).Replace(">", " list=\"" + Encode(Name) + "_list\">") + Browser.Html(Name + "_list", trans);
        }
    }

    /// <summary>The values of ACTIVE_FIELD (TABLE.COLUMN) offered to a text box as a datalist.</summary>
    public class WebBrowser
    {
        public string UGET_CODE { get; set; } = "";
        public string Data_Viewer { get; set; } = "";
        public string ACTIVE_FIELD { get; set; } = "";

        internal string Html(string id, StreamContext trans)
        {
            string[] field = ACTIVE_FIELD.Split('.');
            return "<datalist id=\"" + AComponent.Encode(id) + "\">" + string.Concat(trans.Query("SELECT DISTINCT " + field[1] + " FROM "
                + field[0] + " ORDER BY 1").Select(row => "<option value=\"" + AComponent.Encode(Convert.ToString(row.Values.First())) + "\">"))
                + "</datalist>";
        }
    }

    public class WebDateBox : AComponent
    {
        protected override string InputType { get { return "date"; } }
    }

    public class WebFloatBox : AComponent
    {
        protected override string InputType { get { return "number\" step=\"any"; } }
    }

    public class WebHideBox : AComponent
    {
    }

    public class WebCaption : AComponent
    {
    }

    public class WebCheckBox : AComponent
    {
        protected override string Input(StreamContext trans)
        {
            return "<input type=\"checkbox\" name=\"" + Encode(Name) + "\" value=\"True\"" + (XConvert.IsTrue(Text) ? " checked" : "") + ">";
        }

        protected override string Display() { return XConvert.IsTrue(Text) ? "[x]" : "[ ]"; }
    }

    /// <summary>A select of (value, caption) entries; a value not among them is kept as an extra entry.</summary>
    public class WebOption : AComponent
    {
        public List<KeyValuePair<string, string>> Option { get; set; } = new List<KeyValuePair<string, string>>();

        public void Add(string value, string caption) { Option.Add(new KeyValuePair<string, string>(value, caption)); }

        /// <summary>Hidden, it posts what a select would: its value, else its first entry.</summary>
        internal override string HiddenValue { get { return Text != "" || Option.Count == 0 ? Text : Option[0].Key; } }

        protected override string Input(StreamContext trans)
        {
            IEnumerable<KeyValuePair<string, string>> entries = Option.Any(o => o.Key == Text) ? Option
                : new[] { new KeyValuePair<string, string>(Text, Text) }.Concat(Option);
            return "<select name=\"" + Encode(Name) + "\">" + string.Concat(entries.Select(o => "<option value=\"" + Encode(o.Key) + "\""
                + (o.Key == Text ? " selected" : "") + ">" + Encode(o.Value) + "</option>")) + "</select>";
        }

        protected override string Display() { return Encode(Option.Where(o => o.Key == Text).Select(o => o.Value).FirstOrDefault() ?? Text); }
    }

    /// <summary>The quick-search box (Txt_Quick_Text) with its column box XWebOption.</summary>
    public class WebLookup : AComponent
    {
        public WebLookup() { Name = "Txt_Quick_Text"; }

        public WebOption XWebOption { get; set; }
    }

    public class XForm
    {
        internal readonly List<AComponent> Objects = new List<AComponent>();
        internal readonly List<AComponent> Auths = new List<AComponent>();
        internal List<VContexts> Depends = new List<VContexts>();

        public string UID_CODE { get; set; } = "";
        public string DbName { get; set; } = "";

        public void AddObject(AComponent component) { Objects.Add(component); }

        public void AuthObject(AComponent component) { Auths.Add(component); }

        public void AddXDepend(List<VContexts> depends) { Depends = depends; }
    }

    /// <summary>Values kept per screen (uid, key), carried to the next request as hidden fields.</summary>
    public class WebPanels
    {
        internal const string Prefix = "ZZPanel:";
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public string this[string UID_CODE, string key]
        {
            get { string value; return Values.TryGetValue(UID_CODE + ":" + key, out value) ? value : ""; }
            set { Values[UID_CODE + ":" + key] = value ?? ""; }
        }

        public void setValue(string UID_CODE, string key, VContexts value) { this[UID_CODE, key] = value.ToString(); }

        public VContexts getVContexts(string UID_CODE, string key)
        {
            Spliter spliter = new Spliter(this[UID_CODE, key]) { DecodeBase64 = true };
            spliter.Split();
            return spliter.Values;
        }
    }

    /// <summary>The list: the rows of the query USQL_CODE with its where clauses, PageSize rows a page.</summary>
    public class WebCellsPanel : AComponent
    {
        private readonly List<string[]> _Clauses = new List<string[]>();

        public string ZZMUKI_EDITION { get; set; } = "";
        public string USQL_CODE { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string Pointer_Value { get; set; } = "";
        public bool IsRender { get; set; }
        public bool WxfLook_Up { get; set; }
        public int PageSize { get; set; } = 15;
        private int Page = 1;
        public VContexts VIEW_STATUS { get; set; } = new VContexts();
        public Wxf Wxf { get; private set; } = new Wxf();

        /// <summary>Reads the page number, posted as Name + "_PAGE".</summary>
        public void OnInit(HttpContext objHttpContext)
        {
            int page;
            Page = int.TryParse(objHttpContext.Request[Name + "_PAGE"], out page) && page > 1 ? page : 1;
            VIEW_STATUS["PAGE"] = Page.ToString();
        }

        public void AddXWhereClause(string key, string columns, string text) { _Clauses.Add(new[] { key, columns, text }); }

        public void Process()
        {
            ZZSQLStatement statement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
            statement.Process(USQL_CODE);
            foreach (string[] clause in _Clauses) statement.oZZQLite.AddXWhereClause(clause[0], clause[1], clause[2]);
            statement.oZZQLite.Make();
            QueryRows rows = new QueryRows(Trans) { CommandText = statement.oZZQLite.SQLStatement };
            rows.Open();
            ZZCOLUMN column = new ZZCOLUMN { Trans = Trans };
            Wxf = new Wxf();
            statement.oZZQLite.AttributeMappings.ForEach(Wxf.XDeclare);
            List<bool> keyColumns = Wxf.Columns.Select(c => { column.getDefault(c.TableName, c.ColumnName); return column.PK_COLUMN_BIT; }).ToList();
            for (; !rows.EOF; rows.MoveNext())
            {
                Wxf.AddNew();
                List<string> key = new List<string>();
                for (int i = 0; i < Wxf.Columns.Count; i++)
                {
                    Wxf[Wxf.Columns[i].Name] = rows[i];
                    if (keyColumns[i]) key.Add(ZZGeneral.Base64Encoder(Wxf.Columns[i].ColumnName + "=" + rows[i]));
                }
                Wxf.PK_DATA = string.Join("|", key);
                Wxf.Update();
            }
            rows.Close();
        }

        internal string Html(string action)
        {
            int pages = Math.Max(1, (Wxf.Rows.Count + PageSize - 1) / PageSize);
            int page = Math.Min(Page, pages);
            string html = "<table border=\"1\" class=\"list\"><tr><th></th>" + string.Concat(Wxf.Columns.Select(c => "<th>" + Encode(c.Name) + "</th>")) + "</tr>";
            foreach (Dictionary<string, object> row in Wxf.Rows.Skip((page - 1) * PageSize).Take(PageSize))
            {
                bool current = (string)row["PK_DATA"] == Pointer_Value;
                html += "<tr" + (current ? " class=\"current\"" : "") + "><td>" + (current ? "&gt; " : "")
                    + (WxfLook_Up ? Window.Button("Pick", action, "RETRIEVE,PICKUP", "VIEW", (string)row["PK_DATA"], "") : "") + "</td>"
                    + string.Concat(Wxf.Columns.Select(c => "<td>" + Encode(Convert.ToString(row[c.Name])) + "</td>")) + "</tr>";
            }
            html += "</table><p>Page " + page + " of " + pages;
            if (page > 1) html += " <button type=\"submit\" name=\"" + Encode(Name) + "_PAGE\" value=\"" + (page - 1) + "\">Previous page</button>";
            if (page < pages) html += " <button type=\"submit\" name=\"" + Encode(Name) + "_PAGE\" value=\"" + (page + 1) + "\">Next page</button>";
            return html + "</p>";
        }
    }

    public class WebBTN
    {
        public string Caption = "";
        public string Events = "";
        public string Status = "";
        /// <summary>The view statuses it is shown in; "" for all.</summary>
        public string ViewStatus = "";
        /// <summary>Posts no record fields.</summary>
        public bool Blank;
    }

    public class WebBTNS
    {
        public List<WebBTN> BTNS { get; } = new List<WebBTN>();
    }

    /// <summary>The toolbar: the BASIC buttons, Edit and Delete only for a Verified record.</summary>
    public class dbToolbar : BLogic
    {
        public string BTNS_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        public WebBTNS XWebBTNS { get; private set; } = new WebBTNS();

        public void Process()
        {
            XWebBTNS = new WebBTNS();
            if (!BTNS_CODE.Split(';').Contains("BASIC")) return;
            bool verified = DATA_STATUS_CODE == "Verified";
            XWebBTNS.BTNS.Add(new WebBTN { Caption = "New", Events = "DEFAULT", Status = "ADDNEW", Blank = true });
            if (verified) XWebBTNS.BTNS.Add(new WebBTN { Caption = "Edit", Events = "RETRIEVE,ACTIVETAB", Status = "UPDATE" });
            XWebBTNS.BTNS.Add(new WebBTN { Caption = "Save", Events = "SAVE", Status = "VIEW", ViewStatus = "ADDNEW,UPDATE" });
            if (verified) XWebBTNS.BTNS.Add(new WebBTN { Caption = "Delete", Events = "DELETE", Status = "VIEW" });
            foreach (string code in new[] { "Cancel", "First", "Prev", "Next", "Last" })
                XWebBTNS.BTNS.Add(new WebBTN { Caption = code, Events = "RETRIEVE," + code.ToUpperInvariant(), Status = "VIEW" });
        }
    }

    /// <summary>Function and print buttons: this stand-in has none, so BTNS stays null (the screen does not use them).</summary>
    public class ZZBTNS : BLogic
    {
        public string BTNS_CODE { get; set; } = "";
        public string BTN_CLASS_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public WebBTNS BTNS { get; private set; }

        public void Process() { }
    }

    /// <summary>The page: binds the request to the controls in OnInit and writes one plain HTML page in Render.</summary>
    public class Window
    {
        private readonly List<XForm> _Forms = new List<XForm>();
        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private WebCellsPanel _WxfPanel;
        private WebBTNS _ToolBar = new WebBTNS();
        private string _Action = "";

        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string LOGON_LANG { get; set; } = "";
        public string DbName { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string Template { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public XStatus WindowsStatus { get; set; } = new XStatus();
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

        public void AddPanels(WebPanels panels) { _Panels = panels; }

        public void AddLookUp(WebLookup lookup) { _Lookup = lookup; }

        public void AddWebForm(XForm form) { _Forms.Add(form); }

        public void AddWxfPanel(WebCellsPanel panel) { _WxfPanel = panel; }

        public void AddToolBar(WebBTNS buttons) { _ToolBar = buttons; }

        public void OnInit(HttpContext objHttpContext)
        {
            HttpRequest request = objHttpContext.Request;
            _Action = request.FilePath;
            foreach (AComponent component in _Forms.SelectMany(f => f.Objects)) component.Text = request[component.Name] ?? "";
            if (_Lookup == null) return;
            _Lookup.Text = request[_Lookup.Name] ?? "";
            if (_Lookup.XWebOption != null) _Lookup.XWebOption.Text = request[_Lookup.XWebOption.Name] ?? "";
        }

        /// <summary>A submit button whose event fields go in the query string of its formaction.</summary>
        internal static string Button(string caption, string action, string events, string status, string opts, string form)
        {
            return "<button type=\"submit\"" + (form != "" ? " form=\"" + form + "\"" : "") + " formaction=\"" + AComponent.Encode(action
                + "?ZZEventArgs=" + HttpUtility.UrlEncode(events) + "&ZZEventStatus=" + HttpUtility.UrlEncode(status)
                + "&ZZEventOpts=" + HttpUtility.UrlEncode(opts)) + "\">"
                + AComponent.Encode(caption) + "</button>";
        }

        public void Render(HtmlTextWriter objTextWriter)
        {
            WindowsStatus["IsPostBack"] = "1";
            string hidden = string.Concat(XStatus.Carried.Select(n => AComponent.HiddenInput(n, WindowsStatus[n])))
                + string.Concat(_Panels.Values.Select(p => AComponent.HiddenInput(WebPanels.Prefix + p.Key, p.Value)));
            objTextWriter.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + AComponent.Encode(UID_CODE) + "</title></head><body><h1>"
                + AComponent.Encode(UID_CODE) + " " + AComponent.Encode(VIEW_STATUS_CODE) + "</h1>");
            objTextWriter.Write("<ul class=\"messages\">" + string.Concat(Exceptions.Select(e => "<li>" + AComponent.Encode(e.Name + ": " + e.Logistic
                + (e.Refx != "" ? " (" + e.Refx + ")" : "")) + "</li>")) + "</ul>");
            objTextWriter.Write("<form id=\"ZZBlank\" method=\"post\" action=\"" + AComponent.Encode(_Action) + "\">" + hidden + "</form>");
            objTextWriter.Write("<form id=\"ZZForm\" method=\"post\" action=\"" + AComponent.Encode(_Action) + "\"><p class=\"toolbar\">");
            foreach (WebBTN button in _ToolBar.BTNS.Where(b => b.ViewStatus == "" || b.ViewStatus.Split(',').Contains(VIEW_STATUS_CODE)))
                objTextWriter.Write(Button(button.Caption, _Action, button.Events, button.Status, "", button.Blank ? "ZZBlank" : "") + " ");
            objTextWriter.Write("</p>");
            if (_Lookup != null)
                objTextWriter.Write("<p class=\"lookup\"><input type=\"text\" name=\"" + AComponent.Encode(_Lookup.Name) + "\" value=\"" + AComponent.Encode(_Lookup.Text) + "\"> "
                    + (_Lookup.XWebOption.STATUS_CODE == "HIDDEN" ? _Lookup.XWebOption.Hidden() : _Lookup.XWebOption.Html("VIEW", Trans))
                    + " " + Button("Find", _Action, "RETRIEVE,LOOKUP", "VIEW", "", "") + "</p>");
            foreach (XForm form in _Forms)
            {
                objTextWriter.Write("<table class=\"form\"><tr>");
                foreach (AComponent c in form.Objects.Where(c => c.STATUS_CODE != "HIDDEN").OrderBy(c => c.Index))
                    objTextWriter.Write((c.NEW_LINE ? "</tr><tr>" : "") + "<th>" + AComponent.Encode(c.Caption) + (c.Compulsory ? " *" : "") + "</th><td>"
                        + c.Html(VIEW_STATUS_CODE, Trans) + "</td>");
                objTextWriter.Write("</tr></table>" + string.Concat(form.Objects.Where(c => c.STATUS_CODE == "HIDDEN").Select(c => c.Hidden())));
                objTextWriter.Write("<table class=\"auth\"><tr>" + string.Concat(form.Auths.Select(c => (c.NEW_LINE ? "</tr><tr>" : "") + "<th>"
                    + AComponent.Encode(c.Caption) + "</th><td>" + AComponent.Encode(c.Text) + "</td>")) + "</tr></table>");
                objTextWriter.Write(string.Concat(form.Depends.Select(d => "<p class=\"remark\">" + AComponent.Encode(d["REMARK"]) + "</p>")));
            }
            if (_WxfPanel != null && _WxfPanel.IsRender) objTextWriter.Write(_WxfPanel.Html(_Action));
            objTextWriter.Write(hidden + "</form></body></html>");
        }
    }
}

namespace Ixlelin.Framework.RetriveData
{
    /// <summary>Reads back the panel values that the previous page carried as hidden fields.</summary>
    public class dbTab : BLogic
    {
        public WebPanels Panels { get; private set; } = new WebPanels();

        public void Create()
        {
            Panels = new WebPanels();
            HttpRequest request = HttpContext.Current.Request;
            foreach (string name in request.QueryString.AllKeys.Concat(request.Form.AllKeys))
                if (name != null && name.StartsWith(WebPanels.Prefix)) Panels.Values[name.Substring(WebPanels.Prefix.Length)] = request[name];
        }
    }
}
