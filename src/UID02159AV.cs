/*
 * Builds a record-maintenance web screen over the ACCDTBM columns. It also moves values between
 * its form controls and a UID02159AE entity, and renders the screen with a searchable grid and
 * toolbars. OnInit must run first. It sets DbName, loads request status from the HttpContext, and
 * creates the shared StreamContext Trans. It then builds the panels, lookup, form controls,
 * custom-field controls, grid and window. setValue copies control text into the entity, and
 * getValue writes the entity back into the controls and panel keys. Render reads the entity's
 * status and the lookup text, filters and processes the grid, and writes the whole window out.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.UI;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.RetriveData;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Not thread-shared state: every control, helper and the entity are instance fields, so one
    /// instance serves one request's OnInit, setValue/getValue and Render sequence.
    /// </summary>
    public class UID02159AV
    {
        #region Declaration
        /// <summary>
        /// Tag passed to every ZZTrace call in this class, so trace lines from OnInit and Render
        /// can be told apart from other screens.
        /// </summary>
        private const string ZFILE_NAME = "UID02159AV";
        /// <summary>
        /// Passed to _WebCellsPanel.ZZMUKI_EDITION during OnInit.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Null until OnInit creates it. Every fixed field, custom field, audit caption and
        /// dependency is attached to this form before it is added to oWindow.
        /// </summary>
        private XForm oXForm;
        /// <summary>
        /// Render hands this same list instance to oWindow.Exceptions, so entries a caller adds
        /// before Render reach the window.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private string _ATVT_CODE = "";
        /// <summary>
        /// Key for captions, panels, options, dependencies, permissions and toolbars. OnInit
        /// reassigns it to the same value before any of those are built.
        /// </summary>
        private string UID_CODE = "UID02159A";
        private string _DbName = "";
        /// <summary>
        /// Starts as "NONE" and is only reachable through the DATA_STATUS_CODE property; Render
        /// takes the toolbar status from the entity's DATA_STATUS_CODE, not from this field.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";
        private string _LOGON_LANG = "";
        private string _ZZLiveBlock = "";
        private string _ZZEventOpts = "";
        private string _ZZVIEW_STATUS_CODE = "";
        private string _ZZVIEW_STAGEU_CODE = "";
        private string _ZZEventStatus = "";
        private string _ZZEventStage = "";
        private string _ZZEventArgs = "";
        private string _ZZLOGON_ID = "";
        /// <summary>
        /// OnInit gives it ZZLiveBlock and Trans. setValue and getValue use it for every string and
        /// boolean conversion between control text and entity values.
        /// </summary>
        private XConvert _Convert = new XConvert();
        /// <summary>
        /// OnInit replaces this instance with a new one, sets DbName on it and calls LoadCaption
        /// before any Caption lookup is made.
        /// </summary>
        private ZZCaptions _Captions = new ZZCaptions();
        // 定義 Panels
        private WebPanels objWebPanels = new WebPanels();
        // 定義 Business Event Argument
        private XEventArgs objXEventArgs = new XEventArgs();
        // 定義 View Attributes
        private UID02159AE _UID02159AEntity = new UID02159AE();
        /// <summary>
        /// Gets Trans in OnInit; its AccessRight result decides whether the security and audit
        /// captions are attached to the form.
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Filled from the HttpContext in OnInit. setValue reads its IsPostBack entry, Render
        /// writes the view status and stage back into it, and oWindow receives it as WindowsStatus.
        /// </summary>
        private XStatus _STATUS_DATA = new XStatus();
        /// <summary>
        /// Holds the quick-search text (ZZLookup) and, through XWebOption, the field selector;
        /// Render turns both into the grid's where clause.
        /// </summary>
        private WebLookup _WebLookup = new WebLookup();
        /// <summary>
        /// Its entries are the searchable columns, keyed by table.column names; its Text is the
        /// chosen key, read and written through ZZWebOption.
        /// </summary>
        private WebOption _WebOption = new WebOption();
        #endregion
        /// <summary>
        /// Null until OnInit builds it from DbName; the converter, permissions, panels, settings,
        /// lookup, options, dependencies, custom fields, toolbars, grid and window all share this
        /// one instance.
        /// </summary>
        private StreamContext Trans;
        /// <summary>
        /// Collects panels, lookup, form, grid and toolbar in OnInit and Render, and produces the
        /// HTML in Render.
        /// </summary>
        private Window oWindow = new Window();
        private WebBTNS objWebBTNS = new WebBTNS();
        /// <summary>
        /// Result grid: configured with query QID02159A and 15 rows per page in OnInit, then
        /// filtered, pointed at the current record and processed in Render.
        /// </summary>
        private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
        /// <summary>
        /// The COMP_CODE text box is paired with objACCDTBM_COMP_CODEBrw, which OnInit attaches as
        /// its Browser.
        /// </summary>
        private WebTextBox objACCDTBM_COMP_CODE = new WebTextBox();
        private WebBrowser objACCDTBM_COMP_CODEBrw = new WebBrowser();
        private WebTextBox objACCDTBM_ACC_CODE = new WebTextBox();
        private WebTextBox objACCDTBM_ACC_NAME01 = new WebTextBox();
        private WebTextBox objACCDTBM_ABBR_NAME = new WebTextBox();
        /// <summary>
        /// Option fields get their choice lists from XOption in OnInit (OPT_ACTP_CODE and
        /// OPT_ACC_SIGN_CODE respectively).
        /// </summary>
        private WebOption objACCDTBM_ACC_TP_CODE = new WebOption();
        private WebOption objACCDTBM_SIGN_CODE = new WebOption();
        /// <summary>
        /// Checkbox state travels as Text: getValue writes the boolean as a string and setValue
        /// reads it back with ToBoolean.
        /// </summary>
        private WebCheckBox objACCDTBM_ACC_DT_BIT = new WebCheckBox();
        private WebCheckBox objACCDTBM_INACTIVE_BIT = new WebCheckBox();
        private WebTextBox objACCDTBM_CASH_FLOW_CLASS = new WebTextBox();
        /// <summary>
        /// Parent account field; its browser lists ACCDTBM.ACC_CODE, the same column as the
        /// record's own account code.
        /// </summary>
        private WebTextBox objACCDTBM_PARENT_ACC_CODE = new WebTextBox();
        private WebBrowser objACCDTBM_PARENT_ACC_CODEBrw = new WebBrowser();
        /// <summary>
        /// Security and audit captions are attached to the form only when AccessRight allows
        /// SECURITY_CODE, but getValue fills their Text either way.
        /// </summary>
        private WebCaption objACCDTBM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objACCDTBM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objACCDTBM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objACCDTBM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objACCDTBM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objACCDTBM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objACCDTBM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objACCDTBM_UZADD_DATE = new WebCaption();
        private WebCaption objACCDTBM_UZADD_USER = new WebCaption();
        private WebCaption objACCDTBM_UZCHG_DATE = new WebCaption();
        private WebCaption objACCDTBM_UZCHG_USER = new WebCaption();
        private WebCaption objACCDTBM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// Hidden field added with STATUS_CODE "HIDDEN" and Index 102002.
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        private WebCaption objACCDTBM_XUID_CODE = new WebCaption();
        /// <summary>
        /// Receives each control built from objZZCDF.ZZCDFS, in the same order they are added to
        /// oXForm.
        /// </summary>
        private List<AComponent> _ZZCDFElect = new List<AComponent>();
        #region Initial Data
        /// <summary>
        /// Copies the control values into the entity. On the first request, when the status entry
        /// IsPostBack is empty, a non-empty link value overrides the text box for COMP_CODE and
        /// ACC_CODE. Example: if XRequest("lnk_ACCDTBM_ACC_CODE") returns "1001" on that first
        /// request, ACC_CODE becomes "1001" whatever the box holds. Once IsPostBack is non-empty,
        /// the box value stands.
        /// </summary>
        public void setValue()
        {
            _UID02159AEntity.COMP_CODE = _Convert.ToString(objACCDTBM_COMP_CODE.Text);
            // An empty IsPostBack entry marks the first request; an empty link value leaves the
            // text box value in place.
            if (_STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_ACCDTBM_COMP_CODE") != "")
                {
                    _UID02159AEntity.COMP_CODE = ZZGeneral.XRequest("lnk_ACCDTBM_COMP_CODE");
                }
            }
            // Same first-request override as COMP_CODE, using the lnk_ACCDTBM_ACC_CODE value.
            _UID02159AEntity.ACC_CODE = _Convert.ToString(objACCDTBM_ACC_CODE.Text);
            if (_STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_ACCDTBM_ACC_CODE") != "")
                {
                    _UID02159AEntity.ACC_CODE = ZZGeneral.XRequest("lnk_ACCDTBM_ACC_CODE");
                }
            }
            // The remaining fields have no link override and always come straight from their
            // controls.
            _UID02159AEntity.ACC_NAME01 = _Convert.ToString(objACCDTBM_ACC_NAME01.Text);
            _UID02159AEntity.ABBR_NAME = _Convert.ToString(objACCDTBM_ABBR_NAME.Text);
            _UID02159AEntity.ACC_TP_CODE = _Convert.ToString(objACCDTBM_ACC_TP_CODE.Text);
            _UID02159AEntity.SIGN_CODE = _Convert.ToString(objACCDTBM_SIGN_CODE.Text);
            // Checkbox Text is converted with ToBoolean, the inverse of the ToString that getValue
            // applies.
            _UID02159AEntity.ACC_DT_BIT = _Convert.ToBoolean(objACCDTBM_ACC_DT_BIT.Text);
            _UID02159AEntity.INACTIVE_BIT = _Convert.ToBoolean(objACCDTBM_INACTIVE_BIT.Text);
            _UID02159AEntity.CASH_FLOW_CLASS = _Convert.ToString(objACCDTBM_CASH_FLOW_CLASS.Text);
            _UID02159AEntity.PARENT_ACC_CODE = _Convert.ToString(objACCDTBM_PARENT_ACC_CODE.Text);
        }
        /// <summary>
        /// Pushes the entity into the controls and records COMP_CODE and ACC_CODE in objWebPanels
        /// as XCOMP_CODE and XACC_CODE. Call it after OnInit, because OnInit replaces objWebPanels
        /// with the panels from dbTab. Values written before that go into the discarded instance.
        /// </summary>
        public void getValue()
        {
            // The panel keys carry the record's two key columns alongside the form, keyed by
            // UID_CODE.
            objWebPanels[UID_CODE, "XCOMP_CODE"] = _Convert.ToString(_UID02159AEntity.COMP_CODE);
            objWebPanels[UID_CODE, "XACC_CODE"] = _Convert.ToString(_UID02159AEntity.ACC_CODE);
            objACCDTBM_COMP_CODE.Text = _Convert.ToString(_UID02159AEntity.COMP_CODE);
            objACCDTBM_ACC_CODE.Text = _Convert.ToString(_UID02159AEntity.ACC_CODE);
            objACCDTBM_ACC_NAME01.Text = _Convert.ToString(_UID02159AEntity.ACC_NAME01);
            objACCDTBM_ABBR_NAME.Text = _Convert.ToString(_UID02159AEntity.ABBR_NAME);
            objACCDTBM_ACC_TP_CODE.Text = _Convert.ToString(_UID02159AEntity.ACC_TP_CODE);
            objACCDTBM_SIGN_CODE.Text = _Convert.ToString(_UID02159AEntity.SIGN_CODE);
            objACCDTBM_ACC_DT_BIT.Text = _Convert.ToString(_UID02159AEntity.ACC_DT_BIT);
            objACCDTBM_INACTIVE_BIT.Text = _Convert.ToString(_UID02159AEntity.INACTIVE_BIT);
            objACCDTBM_CASH_FLOW_CLASS.Text = _Convert.ToString(_UID02159AEntity.CASH_FLOW_CLASS);
            objACCDTBM_PARENT_ACC_CODE.Text = _Convert.ToString(_UID02159AEntity.PARENT_ACC_CODE);
            // Security and audit values are display-only captions, copied without _Convert and
            // never read back in setValue.
            objACCDTBM_USECURITY_CODE1.Text = _UID02159AEntity.USECURITY_CODE1;
            objACCDTBM_USECURITY_CODE2.Text = _UID02159AEntity.USECURITY_CODE2;
            objACCDTBM_USECURITY_CODE3.Text = _UID02159AEntity.USECURITY_CODE3;
            objACCDTBM_USECURITY_CODE4.Text = _UID02159AEntity.USECURITY_CODE4;
            objACCDTBM_USECURITY_CODE5.Text = _UID02159AEntity.USECURITY_CODE5;
            objACCDTBM_USECURITY_CODE6.Text = _UID02159AEntity.USECURITY_CODE6;
            objACCDTBM_USECURITY_RIGHT.Text = _UID02159AEntity.USECURITY_RIGHT.ToString();
            objACCDTBM_UZADD_DATE.Text = _UID02159AEntity.UZADD_DATE;
            objACCDTBM_UZADD_USER.Text = _UID02159AEntity.UZADD_USER;
            objACCDTBM_UZCHG_DATE.Text = _UID02159AEntity.UZCHG_DATE;
            objACCDTBM_UZCHG_USER.Text = _UID02159AEntity.UZCHG_USER;
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Builds everything the screen needs, in dependency order. It resolves DbName and status
        /// first, then creates Trans from DbName. Captions are loaded before any control asks for a
        /// caption. Each control is added to oXForm before the dependencies are processed, and the
        /// form and grid are registered before oWindow.OnInit runs last.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            UID_CODE = "UID02159A";
            // DbName must be known here because Trans, the live-session manager, captions, the
            // form, the grid and the window are all built from it.
            DbName = ZZGeneral.DbName();
            // Status must be initialized from the context before the screen and query codes are
            // written into it and the event and view values are read back out.
            _STATUS_DATA.OnInit(objHttpContext);
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02159A";
            // Copies the event and view state out of the status data into the properties; Render
            // later writes the view status and stage back under the same keys.
            ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
            // Created only after DbName is set; every helper below receives this same instance.
            Trans = new StreamContext(DbName);
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
            XLiveManagement objXLiveManagement = XLiveManagement.getInstance();
            objXLiveManagement.DbName = DbName;
            // The logon id comes from the live block named by ZZLiveBlock and feeds the
            // AccessRight check for the audit fields.
            ZZLOGON_ID = objXLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
            // Language falls back to the live block only when the status data gave none.
            if (LOGON_LANG == "")
            {
                LOGON_LANG = objXLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
            }
            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;
            // Fresh caption instance; LoadCaption further down must run before the first Caption
            // call in the lookup section.
            _Captions = new ZZCaptions();
            _Captions.DbName = DbName;
            _DocsPermission.Trans = Trans;

            //	Load and create WebPanels
            dbTab pTab = new dbTab();
            pTab.UID_CODE = UID_CODE;
            pTab.Trans = Trans;
            pTab.Create();
            objWebPanels = pTab.Panels;
            oWindow.AddPanels(objWebPanels);

            oWindow.Trans = Trans;
            oWindow.ZZLiveBlock = ZZLiveBlock;
            oWindow.LOGON_LANG = LOGON_LANG;

            // Only used to read the ZZLOOKUP_ANY_COLUMN switch for the lookup selector.
            ZZSetting objZZSetting = new ZZSetting();
            objZZSetting.Trans = Trans;

            #region		Load Captions Instance
            _Captions.LoadCaption();
            #endregion

            #region		Lookup Expression
            // Selector starts in VIEW mode. When any-column search is on, its first entry is
            // ZZLOOKUP_ANY_COLUMN, and its STATUS_CODE and VIEW_STAGEU_CODE become HIDDEN.
            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";
            // "YES" is passed as the fallback argument when ZZLOOKUP_ANY_COLUMN is read.
            Boolean IsShowLookupAnyColumn = objZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (IsShowLookupAnyColumn)
            {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }
            // Each option key is a table.column name that Render passes unchanged to
            // AddXWhereClause when the user picks that field.
            _WebOption.Add("ACCDTBM.COMP_CODE", _Captions.Caption(UID_CODE, "lbl_COMP_CODE"));
            _WebOption.Add("ACCDTBM.ACC_CODE", _Captions.Caption(UID_CODE, "lbl_ACC_CODE"));
            _WebOption.Add("ACCDTBM.ACC_NAME01", _Captions.Caption(UID_CODE, "lbl_ACC_NAME01"));
            _WebOption.Add("ACCDTBM.ABBR_NAME", _Captions.Caption(UID_CODE, "lbl_ABBR_NAME"));
            _WebOption.Add("ACCDTBM.ACC_TP_CODE", _Captions.Caption(UID_CODE, "lbl_ACC_TP_CODE"));
            _WebOption.Add("ACCDTBM.SIGN_CODE", _Captions.Caption(UID_CODE, "lbl_SIGN_CODE"));
            _WebOption.Add("ACCDTBM.CASH_FLOW_CLASS", _Captions.Caption(UID_CODE, "lbl_CASH_FLOW_CLASS"));
            _WebOption.Add("ACCDTBM.PARENT_ACC_CODE", _Captions.Caption(UID_CODE, "lbl_PARENT_ACC_CODE"));
            // The lookup is bound to the option list so Render can read the picked field and the
            // typed text from the pair.
            _WebLookup.UGET_CODE = "QDD02159A";
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = DbName;
            _WebLookup.XWebOption = _WebOption;
            #endregion
            // register the object that behand the object accessor.
            oWindow.AddLookUp(_WebLookup);
            #region		Option Box
            // One XOption serves both option fields. Each OPT_CODE must be followed by Process and
            // then the Option read, before OPT_CODE changes again.
            XOption objXOption = new XOption();
            objXOption.UID_CODE = UID_CODE;
            objXOption.Trans = Trans;
            #endregion
            #region		Dependencies Remark
            // Created now but processed only after every control is attached.
            XDepend objXDepend = new XDepend();
            objXDepend.UID_CODE = UID_CODE;
            objXDepend.Trans = Trans;
            #endregion
            #region		ZZCDF Master
            // Custom-field definitions are processed later, after the fixed fields are added.
            ZZCDF objZZCDF = new ZZCDF();
            objZZCDF.UID_CODE = UID_CODE;
            objZZCDF.Trans = Trans;
            #endregion

            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;

            #region		Initialize	Object
            // Fixed-field pattern: Name is the control id, Length the size, STATUS_CODE the modes
            // listed for the field, Compulsory the required flag and Index the ordering value. The
            // indexes rise from 102000 to 122000, and custom fields use ORDINAL in the same scale.
            objACCDTBM_COMP_CODE.Name = "Txt_ACCDTBM_COMP_CODE";
            // Cleared here and replaced after the browser is attached; the final handler names
            // Txt_ACCDTBM_COMP_CODE, which must match Name.
            objACCDTBM_COMP_CODE.OnBlurEvents = "";
            objACCDTBM_COMP_CODE.Length = 8;
            objACCDTBM_COMP_CODE.Height = 0;
            objACCDTBM_COMP_CODE.Decimal_Point = 0;
            objACCDTBM_COMP_CODE.STATUS_CODE = "ADDNEW,UPDATE";
            objACCDTBM_COMP_CODE.Compulsory = true;
            objACCDTBM_COMP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_COMP_CODE");
            objACCDTBM_COMP_CODE.COLSPAN = 4;
            objACCDTBM_COMP_CODE.ROWSPAN = 1;
            objACCDTBM_COMP_CODE.Index = 102000;
            objACCDTBM_COMP_CODE.NEW_LINE = true;
            objACCDTBM_COMP_CODE.NEW_CELL = true;
            objACCDTBM_COMP_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objACCDTBM_COMP_CODE);
            // The browser is attached after AddObject and reads ZNCOMPTM.COMP_CODE through the
            // COMP_CODE code.
            objACCDTBM_COMP_CODE.Browser = objACCDTBM_COMP_CODEBrw;
            objACCDTBM_COMP_CODEBrw.UGET_CODE = "COMP_CODE";
            objACCDTBM_COMP_CODEBrw.Data_Viewer = "";
            objACCDTBM_COMP_CODEBrw.ACTIVE_FIELD = "ZNCOMPTM.COMP_CODE";
            objACCDTBM_COMP_CODE.OnBlurEvents = "RefreshData('COMP_CODE','XREF','Txt_ACCDTBM_COMP_CODE');";
            objACCDTBM_COMP_CODE.UGET_CODE = "COMP_CODE";
            objACCDTBM_ACC_CODE.Name = "Txt_ACCDTBM_ACC_CODE";
            objACCDTBM_ACC_CODE.OnBlurEvents = "";
            objACCDTBM_ACC_CODE.Length = 18;
            objACCDTBM_ACC_CODE.Height = 0;
            objACCDTBM_ACC_CODE.Decimal_Point = 0;
            // Unlike the other fixed fields, ACC_CODE lists only ADDNEW in STATUS_CODE.
            objACCDTBM_ACC_CODE.STATUS_CODE = "ADDNEW";
            objACCDTBM_ACC_CODE.Compulsory = true;
            objACCDTBM_ACC_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_ACC_CODE");
            objACCDTBM_ACC_CODE.COLSPAN = 4;
            objACCDTBM_ACC_CODE.ROWSPAN = 1;
            objACCDTBM_ACC_CODE.Index = 103000;
            objACCDTBM_ACC_CODE.NEW_LINE = true;
            objACCDTBM_ACC_CODE.NEW_CELL = true;
            objACCDTBM_ACC_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objACCDTBM_ACC_CODE);
            objACCDTBM_ACC_NAME01.Name = "Txt_ACCDTBM_ACC_NAME01";
            objACCDTBM_ACC_NAME01.OnBlurEvents = "";
            objACCDTBM_ACC_NAME01.Length = 40;
            objACCDTBM_ACC_NAME01.Height = 0;
            objACCDTBM_ACC_NAME01.Decimal_Point = 0;
            objACCDTBM_ACC_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            objACCDTBM_ACC_NAME01.Compulsory = true;
            objACCDTBM_ACC_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_ACC_NAME01");
            objACCDTBM_ACC_NAME01.COLSPAN = 4;
            objACCDTBM_ACC_NAME01.ROWSPAN = 1;
            objACCDTBM_ACC_NAME01.Index = 104000;
            objACCDTBM_ACC_NAME01.NEW_LINE = true;
            objACCDTBM_ACC_NAME01.NEW_CELL = true;
            objACCDTBM_ACC_NAME01.LINE_REVEAL = false;
            oXForm.AddObject(objACCDTBM_ACC_NAME01);
            objACCDTBM_ABBR_NAME.Name = "Txt_ACCDTBM_ABBR_NAME";
            objACCDTBM_ABBR_NAME.OnBlurEvents = "";
            objACCDTBM_ABBR_NAME.Length = 12;
            objACCDTBM_ABBR_NAME.Height = 0;
            objACCDTBM_ABBR_NAME.Decimal_Point = 0;
            objACCDTBM_ABBR_NAME.STATUS_CODE = "ADDNEW,UPDATE";
            objACCDTBM_ABBR_NAME.Compulsory = true;
            objACCDTBM_ABBR_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_ABBR_NAME");
            objACCDTBM_ABBR_NAME.COLSPAN = 4;
            objACCDTBM_ABBR_NAME.ROWSPAN = 1;
            objACCDTBM_ABBR_NAME.Index = 105000;
            objACCDTBM_ABBR_NAME.NEW_LINE = true;
            objACCDTBM_ABBR_NAME.NEW_CELL = true;
            objACCDTBM_ABBR_NAME.LINE_REVEAL = false;
            oXForm.AddObject(objACCDTBM_ABBR_NAME);
            objACCDTBM_ACC_TP_CODE.Name = "Txt_ACCDTBM_ACC_TP_CODE";
            objACCDTBM_ACC_TP_CODE.OnBlurEvents = "";
            objACCDTBM_ACC_TP_CODE.Length = 10;
            objACCDTBM_ACC_TP_CODE.Height = 0;
            objACCDTBM_ACC_TP_CODE.Decimal_Point = 0;
            objACCDTBM_ACC_TP_CODE.STATUS_CODE = "ADDNEW,UPDATE";
            objACCDTBM_ACC_TP_CODE.Compulsory = false;
            objACCDTBM_ACC_TP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_ACC_TP_CODE");
            objACCDTBM_ACC_TP_CODE.COLSPAN = 1;
            objACCDTBM_ACC_TP_CODE.ROWSPAN = 1;
            objACCDTBM_ACC_TP_CODE.Index = 109000;
            objACCDTBM_ACC_TP_CODE.NEW_LINE = true;
            objACCDTBM_ACC_TP_CODE.NEW_CELL = true;
            objACCDTBM_ACC_TP_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objACCDTBM_ACC_TP_CODE);
            // OPT_CODE, Process and Option read happen together so this field gets the
            // OPT_ACTP_CODE list and not the sign list.
            objXOption.OPT_CODE = "OPT_ACTP_CODE";
            objXOption.Process();
            objACCDTBM_ACC_TP_CODE.Option = objXOption.Option;
            objACCDTBM_SIGN_CODE.Name = "Txt_ACCDTBM_SIGN_CODE";
            objACCDTBM_SIGN_CODE.OnBlurEvents = "";
            objACCDTBM_SIGN_CODE.Length = 2;
            objACCDTBM_SIGN_CODE.Height = 0;
            objACCDTBM_SIGN_CODE.Decimal_Point = 0;
            objACCDTBM_SIGN_CODE.STATUS_CODE = "ADDNEW,UPDATE";
            objACCDTBM_SIGN_CODE.Compulsory = false;
            objACCDTBM_SIGN_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_SIGN_CODE");
            objACCDTBM_SIGN_CODE.COLSPAN = 1;
            objACCDTBM_SIGN_CODE.ROWSPAN = 1;
            objACCDTBM_SIGN_CODE.Index = 110000;
            // NEW_LINE is false here, as it is for INACTIVE_BIT and PARENT_ACC_CODE, each of which
            // follows a field with NEW_LINE true.
            objACCDTBM_SIGN_CODE.NEW_LINE = false;
            objACCDTBM_SIGN_CODE.NEW_CELL = true;
            objACCDTBM_SIGN_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objACCDTBM_SIGN_CODE);
            objXOption.OPT_CODE = "OPT_ACC_SIGN_CODE";
            objXOption.Process();
            objACCDTBM_SIGN_CODE.Option = objXOption.Option;
            objACCDTBM_ACC_DT_BIT.Name = "Txt_ACCDTBM_ACC_DT_BIT";
            objACCDTBM_ACC_DT_BIT.OnBlurEvents = "";
            objACCDTBM_ACC_DT_BIT.Length = 0;
            objACCDTBM_ACC_DT_BIT.Height = 0;
            objACCDTBM_ACC_DT_BIT.Decimal_Point = 0;
            // The only fixed field with an empty STATUS_CODE, where the others list ADDNEW and/or
            // UPDATE.
            objACCDTBM_ACC_DT_BIT.STATUS_CODE = "";
            objACCDTBM_ACC_DT_BIT.Compulsory = false;
            objACCDTBM_ACC_DT_BIT.Caption = _Captions.Caption(UID_CODE, "lbl_ACC_DT_BIT");
            objACCDTBM_ACC_DT_BIT.COLSPAN = 1;
            objACCDTBM_ACC_DT_BIT.ROWSPAN = 1;
            objACCDTBM_ACC_DT_BIT.Index = 118000;
            objACCDTBM_ACC_DT_BIT.NEW_LINE = true;
            objACCDTBM_ACC_DT_BIT.NEW_CELL = true;
            objACCDTBM_ACC_DT_BIT.LINE_REVEAL = false;
            oXForm.AddObject(objACCDTBM_ACC_DT_BIT);
            objACCDTBM_INACTIVE_BIT.Name = "Txt_ACCDTBM_INACTIVE_BIT";
            objACCDTBM_INACTIVE_BIT.OnBlurEvents = "";
            objACCDTBM_INACTIVE_BIT.Length = 0;
            objACCDTBM_INACTIVE_BIT.Height = 0;
            objACCDTBM_INACTIVE_BIT.Decimal_Point = 0;
            objACCDTBM_INACTIVE_BIT.STATUS_CODE = "ADDNEW,UPDATE";
            objACCDTBM_INACTIVE_BIT.Compulsory = false;
            objACCDTBM_INACTIVE_BIT.Caption = _Captions.Caption(UID_CODE, "lbl_INACTIVE_BIT");
            objACCDTBM_INACTIVE_BIT.COLSPAN = 1;
            objACCDTBM_INACTIVE_BIT.ROWSPAN = 1;
            objACCDTBM_INACTIVE_BIT.Index = 119000;
            objACCDTBM_INACTIVE_BIT.NEW_LINE = false;
            objACCDTBM_INACTIVE_BIT.NEW_CELL = true;
            objACCDTBM_INACTIVE_BIT.LINE_REVEAL = false;
            oXForm.AddObject(objACCDTBM_INACTIVE_BIT);
            objACCDTBM_CASH_FLOW_CLASS.Name = "Txt_ACCDTBM_CASH_FLOW_CLASS";
            objACCDTBM_CASH_FLOW_CLASS.OnBlurEvents = "";
            objACCDTBM_CASH_FLOW_CLASS.Length = 10;
            objACCDTBM_CASH_FLOW_CLASS.Height = 0;
            objACCDTBM_CASH_FLOW_CLASS.Decimal_Point = 0;
            objACCDTBM_CASH_FLOW_CLASS.STATUS_CODE = "ADDNEW,UPDATE";
            objACCDTBM_CASH_FLOW_CLASS.Compulsory = false;
            objACCDTBM_CASH_FLOW_CLASS.Caption = _Captions.Caption(UID_CODE, "lbl_CASH_FLOW_CLASS");
            objACCDTBM_CASH_FLOW_CLASS.COLSPAN = 1;
            objACCDTBM_CASH_FLOW_CLASS.ROWSPAN = 1;
            objACCDTBM_CASH_FLOW_CLASS.Index = 120000;
            objACCDTBM_CASH_FLOW_CLASS.NEW_LINE = true;
            objACCDTBM_CASH_FLOW_CLASS.NEW_CELL = true;
            objACCDTBM_CASH_FLOW_CLASS.LINE_REVEAL = false;
            oXForm.AddObject(objACCDTBM_CASH_FLOW_CLASS);
            objACCDTBM_PARENT_ACC_CODE.Name = "Txt_ACCDTBM_PARENT_ACC_CODE";
            objACCDTBM_PARENT_ACC_CODE.OnBlurEvents = "";
            objACCDTBM_PARENT_ACC_CODE.Length = 18;
            objACCDTBM_PARENT_ACC_CODE.Height = 0;
            objACCDTBM_PARENT_ACC_CODE.Decimal_Point = 0;
            objACCDTBM_PARENT_ACC_CODE.STATUS_CODE = "ADDNEW,UPDATE";
            objACCDTBM_PARENT_ACC_CODE.Compulsory = false;
            objACCDTBM_PARENT_ACC_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_PARENT_ACC_CODE");
            objACCDTBM_PARENT_ACC_CODE.COLSPAN = 1;
            objACCDTBM_PARENT_ACC_CODE.ROWSPAN = 1;
            objACCDTBM_PARENT_ACC_CODE.Index = 122000;
            objACCDTBM_PARENT_ACC_CODE.NEW_LINE = false;
            objACCDTBM_PARENT_ACC_CODE.NEW_CELL = true;
            objACCDTBM_PARENT_ACC_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objACCDTBM_PARENT_ACC_CODE);
            // Parent browser uses the ACC_CODE code with ACTIVE_FIELD ACCDTBM.ACC_CODE; the blur
            // handler's id matches this field's Name.
            objACCDTBM_PARENT_ACC_CODE.Browser = objACCDTBM_PARENT_ACC_CODEBrw;
            objACCDTBM_PARENT_ACC_CODEBrw.UGET_CODE = "ACC_CODE";
            objACCDTBM_PARENT_ACC_CODEBrw.Data_Viewer = "";
            objACCDTBM_PARENT_ACC_CODEBrw.ACTIVE_FIELD = "ACCDTBM.ACC_CODE";
            objACCDTBM_PARENT_ACC_CODE.OnBlurEvents = "RefreshData('ACC_CODE','XREF','Txt_ACCDTBM_PARENT_ACC_CODE');";
            objACCDTBM_PARENT_ACC_CODE.UGET_CODE = "ACC_CODE";

            #endregion
            #region		CDF Master
            // Builds one control per custom-field row. CDF_TP_CODE "D" gives a date box, "L" a
            // checkbox, "N" a float box and anything else a text box. Example: a row with
            // CDF_TP_CODE "N", CDF_CODE "X1", DECIMAL_POINT 2 and COLUMN_NULLABLE false yields a
            // compulsory WebFloatBox named Txt_CDF_X1 with 2 decimals.
            objZZCDF.Process();
            foreach (VContexts objVContexts in objZZCDF.ZZCDFS)
            {
                AComponent objCDF;
                if (objVContexts.getValue("CDF_TP_CODE") == "D")
                { objCDF = new WebDateBox(); }
                else if (objVContexts.getValue("CDF_TP_CODE") == "L")
                { objCDF = new WebCheckBox(); }
                else if (objVContexts.getValue("CDF_TP_CODE") == "N")
                { objCDF = new WebFloatBox(); }

                else { objCDF = new WebTextBox(); }
                objCDF.Name = "Txt_CDF_" + objVContexts.getValue("CDF_CODE");
                objCDF.Length = objVContexts.getInteger("CDF_LENGTH");
                // Custom fields use Height 1 where the fixed fields use 0.
                objCDF.Height = 1;
                objCDF.Decimal_Point = objVContexts.getInteger("DECIMAL_POINT");
                objCDF.STATUS_CODE = objVContexts.getValue("STATUS_CODE");
                // Required is the inverse of the column's nullability.
                objCDF.Compulsory = !(objVContexts.getBoolean("COLUMN_NULLABLE"));
                // A LABEL_ID is looked up as a caption; without one, the stored CDF_NAME01 text is
                // shown.
                if (objVContexts.getValue("LABEL_ID") != "")
                    objCDF.Caption = _Captions.Caption(UID_CODE, objVContexts.getValue("LABEL_ID"));
                else
                    objCDF.Caption = objVContexts.getValue("CDF_NAME01");
                objCDF.COLSPAN = 1;
                objCDF.ROWSPAN = 1;
                // ORDINAL sets the position, so custom fields fall among the fixed fields by this
                // value.
                objCDF.Index = objVContexts.getInteger("ORDINAL");
                objCDF.NEW_LINE = true;
                objCDF.NEW_CELL = true;
                objCDF.LINE_REVEAL = false;
                _ZZCDFElect.Add(objCDF);
                oXForm.AddObject(objCDF);
            }
            #endregion
            #region		UZ Field	XUZ1,XUZ2,XUZ3,XUZU
            // The security and audit captions are attached only when the logon id has the
            // SECURITY_CODE right; otherwise they never reach the form.
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            {
                objACCDTBM_USECURITY_CODE1.NEW_LINE = true;
                objACCDTBM_USECURITY_CODE1.Name = "Txt_ACCDTBM_USECURITY_CODE1";
                objACCDTBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                // Audit fields go in through AuthObject, not AddObject like the editable fields.
                oXForm.AuthObject(objACCDTBM_USECURITY_CODE1);
                objACCDTBM_USECURITY_CODE2.Name = "Txt_ACCDTBM_USECURITY_CODE2";
                objACCDTBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objACCDTBM_USECURITY_CODE2);
                objACCDTBM_USECURITY_CODE3.NEW_LINE = true;
                objACCDTBM_USECURITY_CODE3.Name = "Txt_ACCDTBM_USECURITY_CODE3";
                objACCDTBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objACCDTBM_USECURITY_CODE3);
                objACCDTBM_USECURITY_CODE4.Name = "Txt_ACCDTBM_USECURITY_CODE4";
                objACCDTBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objACCDTBM_USECURITY_CODE4);
                objACCDTBM_USECURITY_CODE5.NEW_LINE = true;
                objACCDTBM_USECURITY_CODE5.Name = "Txt_ACCDTBM_USECURITY_CODE5";
                objACCDTBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objACCDTBM_USECURITY_CODE5);
                objACCDTBM_USECURITY_CODE6.Name = "Txt_ACCDTBM_USECURITY_CODE6";
                objACCDTBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objACCDTBM_USECURITY_CODE6);
                objACCDTBM_USECURITY_RIGHT.NEW_LINE = true;
                objACCDTBM_USECURITY_RIGHT.Name = "Txt_ACCDTBM_USECURITY_RIGHT";
                objACCDTBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objACCDTBM_USECURITY_RIGHT);
                // USTAGE_CODE's Text is filled in Render from ZZVIEW_STAGEU_CODE.
                objACCDTBM_USTAGE_CODE.NEW_LINE = false;
                objACCDTBM_USTAGE_CODE.Name = "Txt_ACCDTBM_USTAGE_CODE";
                objACCDTBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objACCDTBM_USTAGE_CODE);
                objACCDTBM_UZADD_DATE.NEW_LINE = true;
                objACCDTBM_UZADD_DATE.Name = "Txt_ACCDTBM_UZADD_DATE";
                objACCDTBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objACCDTBM_UZADD_DATE);
                objACCDTBM_UZADD_USER.Name = "Txt_ACCDTBM_UZADD_USER";
                objACCDTBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objACCDTBM_UZADD_USER);
                objACCDTBM_UZCHG_DATE.NEW_LINE = true;
                objACCDTBM_UZCHG_DATE.Name = "Txt_ACCDTBM_UZCHG_DATE";
                objACCDTBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objACCDTBM_UZCHG_DATE);
                objACCDTBM_UZCHG_USER.Name = "Txt_ACCDTBM_UZCHG_USER";
                objACCDTBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objACCDTBM_UZCHG_USER);
            }
            #endregion
            #region		VFS UXDIR_CODE - HIDDEN
            // Hidden field whose Index 102002 lies between COMP_CODE at 102000 and ACC_CODE at
            // 103000.
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            #endregion

            #region		XUID_CODE
            // Attached whatever AccessRight returns, with its Text fixed to the screen code.
            objACCDTBM_XUID_CODE.NEW_LINE = true;
            objACCDTBM_XUID_CODE.Name = "Txt_ACCDTBM_XUID_CODE";
            objACCDTBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            objACCDTBM_XUID_CODE.Text = "UID02159A";
            oXForm.AuthObject(objACCDTBM_XUID_CODE);
            _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            #endregion

            #region		Dependencies Remark
            // Processed only now so the dependencies are added after every fixed and custom
            // control is on the form.
            objXDepend.Process();
            oXForm.AddXDepend(objXDepend.Depends);
            #endregion
            // The form joins the window after all controls and dependencies are attached.
            oWindow.AddWebForm(oXForm);

            #region		WebCellsPanel
            // Grid setup: 15 rows per page, VIEW status, query QID02159A. Its own OnInit runs
            // before WxfLook_Up is set.
            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID02159A";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            _WebCellsPanel.PageSize = 15;
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            // The grid is registered with the window only when a query code is set, which
            // QID02159A satisfies.
            if (_WebCellsPanel.USQL_CODE != "")
            { oWindow.AddWxfPanel(_WebCellsPanel); }
            #endregion
            oWindow.DbName = DbName;
            // Window initialization comes last, after panels, lookup, form and grid are
            // registered.
            oWindow.OnInit(objHttpContext);
        }
        #endregion
        #region Render
        /// <summary>
        /// Requires OnInit first, since it uses Trans, the grid and the window built there. It
        /// builds the toolbars from the entity's DATA_STATUS_CODE and copies the view status and
        /// stage into the status data, window and grid. It then turns the lookup pair into a grid
        /// filter, processes the grid and renders the window.
        /// </summary>
        public void Render(HtmlTextWriter objTextWriter)
        {
            #region Prepare Value
            // The grid's current view status goes into the panels for this screen, with the view
            // stage stored under "stage".
            objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);
            objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;
            #endregion
            #region Prepare ToolBar
            // Only the BASIC toolbar's button set is handed to the window.
            dbToolbar pToolBar = new dbToolbar();
            pToolBar.BTNS_CODE = "BASIC;";
            pToolBar.UID_CODE = UID_CODE;
            pToolBar.Trans = Trans;
            pToolBar.DATA_STATUS_CODE = _UID02159AEntity.DATA_STATUS_CODE;
            pToolBar.Process();
            objWebBTNS = pToolBar.XWebBTNS;
            ZZBTNS pFUNS = new ZZBTNS();
            // With UID_CODE "UID02159A" the code becomes "UID02159A_FUNS;Basic_VFS".
            pFUNS.BTNS_CODE = UID_CODE + "_FUNS;";
            pFUNS.BTNS_CODE = pFUNS.BTNS_CODE + "Basic_VFS";
            pFUNS.UID_CODE = UID_CODE;
            pFUNS.BTN_CLASS_CODE = "FUNS";
            pFUNS.Trans = Trans;
            pFUNS.DATA_STATUS_CODE = _UID02159AEntity.DATA_STATUS_CODE;
            pFUNS.Process();
            if (pFUNS.BTNS != null)
            {
            }
            ZZBTNS pADV = new ZZBTNS();
            // Gives "ADVANCE;UID02159A" with the PRINT class and the current view stage.
            pADV.BTNS_CODE = "ADVANCE;" + UID_CODE;
            pADV.UID_CODE = UID_CODE;
            pADV.BTN_CLASS_CODE = "PRINT";
            pADV.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            pADV.Trans = Trans;
            pADV.DATA_STATUS_CODE = _UID02159AEntity.DATA_STATUS_CODE;
            pADV.Process();
            if (pADV.BTNS != null)
            {
            }
            oWindow.AddToolBar(objWebBTNS);
            #endregion
            // Fills the stage caption built in OnInit; it is shown only if AccessRight attached
            // it.
            objACCDTBM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
            // Written back under the same keys OnInit read them from, so changes made through the
            // properties reach the status data.
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;


            _WebCellsPanel.Trans = Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;

            // Points the grid at the entity's PK_DATA value.
            _WebCellsPanel.Pointer_Value = _UID02159AEntity.PK_DATA;
            if (_WebCellsPanel.USQL_CODE != "")
            {
                // A filter is added only when both a field choice and search text are present.
                // Text containing ";" is taken as a column list and filtered under the any-column
                // mode. "ZZLOOKUP_ANY_COLUMN" searches the eight fixed columns. Any other value is
                // one column. Example: option "ACCDTBM.ACC_NAME01" with lookup "Cash" calls
                // AddXWhereClause("", "ACCDTBM.ACC_NAME01", "Cash").
                if (_WebOption.Text != "" && _WebLookup.Text != "")
                {
                    // Builds ";ACCDTBM.COMP_CODE;ACCDTBM.ACC_CODE;…;ACCDTBM.PARENT_ACC_CODE", with
                    // a leading semicolon, covering the same eight columns offered in the
                    // selector.
                    string lc_lookup_quick = "";
                    lc_lookup_quick += ";ACCDTBM.COMP_CODE";
                    lc_lookup_quick += ";ACCDTBM.ACC_CODE";
                    lc_lookup_quick += ";ACCDTBM.ACC_NAME01";
                    lc_lookup_quick += ";ACCDTBM.ABBR_NAME";
                    lc_lookup_quick += ";ACCDTBM.ACC_TP_CODE";
                    lc_lookup_quick += ";ACCDTBM.SIGN_CODE";
                    lc_lookup_quick += ";ACCDTBM.CASH_FLOW_CLASS";
                    lc_lookup_quick += ";ACCDTBM.PARENT_ACC_CODE";

                    // Logs the chosen option text through ZZTrace.Error.
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    if (_WebOption.Text.IndexOf(";") >= 0)
                    { _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text); }
                    else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    { _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", lc_lookup_quick, _WebLookup.Text); }
                    else
                    { _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text); }
                }
            }
            // Processed after the pointer and any filter are set, so both affect what it loads.
            _WebCellsPanel.Process();
            // The window receives status, screen code, an empty template, Trans and the shared
            // exception list before it writes the HTML.
            oWindow.WindowsStatus = _STATUS_DATA;
            oWindow.UID_CODE = UID_CODE;
            oWindow.Template = "";
            oWindow.Trans = Trans;
            oWindow.Exceptions = this.Exceptions;
            oWindow.Render(objTextWriter);
        }
        #endregion
        #region Properties
        /// <summary>
        /// setValue and getValue work on whatever entity is current, so a replacement here changes
        /// what both read and write.
        /// </summary>
        public UID02159AE Entity
        {
            get
            {
                return _UID02159AEntity;
            }
            set
            {
                _UID02159AEntity = value;
            }
        }
        /// <summary>
        /// Search text read by Render; set it before Render for it to filter the grid.
        /// </summary>
        public string ZZLookup
        {
            get
            {
                return _WebLookup.Text;
            }
            set
            {
                _WebLookup.Text = value;
            }
        }
        /// <summary>
        /// Selected search field or column list, read by Render together with ZZLookup.
        /// </summary>
        public string ZZWebOption
        {
            get
            {
                return _WebOption.Text;
            }
            set
            {
                _WebOption.Text = value;
            }
        }
        /// <summary>
        /// OnInit replaces this value with the dbTab panels, so a value set before OnInit does not
        /// survive.
        /// </summary>
        public WebPanels ZZPanels
        {
            get
            {
                return objWebPanels;
            }
            set
            {
                objWebPanels = value;
            }
        }
        /// <summary>
        /// Overwritten by ZZGeneral.DbName() at the start of OnInit.
        /// </summary>
        public string DbName
        {
            get
            {
                return _DbName;
            }
            set
            {
                _DbName = value;
            }
        }
        /// <summary>
        /// Overwritten from status data in OnInit, then used to find the live block and passed to
        /// the converter and window.
        /// </summary>
        public string ZZLiveBlock
        {
            get
            {
                return _ZZLiveBlock;
            }
            set
            {
                _ZZLiveBlock = value;
            }
        }
        /// <summary>
        /// Filled from the live block in OnInit and used for the SECURITY_CODE permission check.
        /// </summary>
        public string ZZLOGON_ID
        {
            get
            {
                return _ZZLOGON_ID;
            }
            set
            {
                _ZZLOGON_ID = value;
            }
        }
        /// <summary>
        /// Filled from the ZZEventOpts status entry in OnInit.
        /// </summary>
        public string ZZEventOpts
        {
            get
            {
                return _ZZEventOpts;
            }
            set
            {
                _ZZEventOpts = value;
            }
        }
        /// <summary>
        /// Read from status in OnInit and written back in Render, so a value set between the two is
        /// what Render stores and renders.
        /// </summary>
        public string ZZVIEW_STATUS_CODE
        {
            get
            {
                return _ZZVIEW_STATUS_CODE;
            }
            set
            {
                _ZZVIEW_STATUS_CODE = value;
            }
        }
        /// <summary>
        /// Like ZZVIEW_STATUS_CODE; Render also shows it in the stage caption and passes it to the
        /// window, grid and advanced buttons.
        /// </summary>
        public string ZZVIEW_STAGEU_CODE
        {
            get
            {
                return _ZZVIEW_STAGEU_CODE;
            }
            set
            {
                _ZZVIEW_STAGEU_CODE = value;
            }
        }
        public string ZZEventStatus
        {
            get
            {
                return _ZZEventStatus;
            }
            set
            {
                _ZZEventStatus = value;
            }
        }
        public string ZZEventStage
        {
            get
            {
                return _ZZEventStage;
            }
            set
            {
                _ZZEventStage = value;
            }
        }
        /// <summary>
        /// Passed to the grid as ZZEventArgs in Render.
        /// </summary>
        public string ZZEventArgs
        {
            get
            {
                return _ZZEventArgs;
            }
            set
            {
                _ZZEventArgs = value;
            }
        }
        /// <summary>
        /// Taken from status data in OnInit, with the live block as fallback when empty, and then
        /// given to the window.
        /// </summary>
        public string LOGON_LANG
        {
            get
            {
                return _LOGON_LANG;
            }
            set
            {
                _LOGON_LANG = value;
            }
        }
        public string ATVT_CODE
        {
            get
            {
                return _ATVT_CODE;
            }
            set
            {
                _ATVT_CODE = value;
            }
        }
        /// <summary>
        /// Exposes _DATA_STATUS_CODE, which starts as "NONE"; the toolbars in Render read the
        /// entity's own DATA_STATUS_CODE instead.
        /// </summary>
        public string DATA_STATUS_CODE
        {
            get
            {
                return _DATA_STATUS_CODE;
            }
            set
            {
                _DATA_STATUS_CODE = value;
            }
        }
        #endregion

    }
}
