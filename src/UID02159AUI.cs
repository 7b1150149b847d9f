/*
 * Page action for the ACCDTBM record screen, linking the view UID02159AV, which owns the current
 * entity and panel state, to the model UID02159AM, which does the data work. OnInit binds the view
 * to the request and copies its database name, event args and status into the base; Process then
 * opens a writable StreamContext, hands it to the model and calls base.Process, rolling back on
 * any exception and closing the context in every case. Each On* handler gives the model the view's
 * entity, commits through base.Trans and copies the result into the view only when the model
 * reports success, and always passes the model's exceptions back to the view. Render reads the
 * view's values and writes the page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Transactions;

using Dot.StreamObject;

using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{
    public class UID02159AUI : BaseAction
    {
        /// <summary>
        /// Tag passed to every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02159AC";
        private const string IXLELIN_EDITION = "MIN";

        #region "START.DECLARE"

        /// <summary>
        /// Kept for the life of this action, so values set by OnRetrieve or OnUserDef stay in these
        /// event args for any later call on the same instance.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();
        private UID02159AM _UID02159AM = new UID02159AM();
        private WebLookup objWebLookup = new WebLookup();
        private WebOption objWebOption = new WebOption();
        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
        private ZZCaptions _Captions = new ZZCaptions();
        private UID02159AV _UID02159AV = new UID02159AV();

        #endregion

        /// <summary>
        /// cDefined_Code picks how the search key is prepared: LOOKUP takes text and column from
        /// the view, PICKUP decodes a key token, ACTIVETAB restores saved panel state; any other
        /// code, such as "NEXT" from OnDelete, searches with the view's entity as it stands.
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            UID02159AE objMasterEntity = _UID02159AV.Entity;

            if (cDefined_Code == "LOOKUP")
            {
                // Empty option searches ACC_CODE; a named column searches that column;
                // ZZLOOKUP_ANY_COLUMN searches the column list below. Lookup text and column are
                // also saved in ZZPanels so ACTIVETAB can restore them.
                if (_UID02159AV.ZZWebOption != "")
                {
                    if (_UID02159AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02159AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02159AV.ZZWebOption;
                        _UID02159AV.ZZPanels["UID02159A", "lookup"] = _UID02159AV.ZZLookup;
                        _UID02159AV.ZZPanels["UID02159A", "column"] = _UID02159AV.ZZWebOption;
                    }
                    else
                    {
                        //ANY COLUMN 나열 방식[와일드카드를 지원하지 않을 경우]
                        String cColumns = "";
                        // Each entry begins with ";", so the result starts with a separator:
                        // ";ACCDTBM.COMP_CODE;ACCDTBM.ACC_CODE;…", eight columns in all, the two
                        // Boolean columns left out.
                        cColumns += ";ACCDTBM.COMP_CODE";
                        cColumns += ";ACCDTBM.ACC_CODE";
                        cColumns += ";ACCDTBM.ACC_NAME01";
                        cColumns += ";ACCDTBM.ABBR_NAME";
                        cColumns += ";ACCDTBM.ACC_TP_CODE";
                        cColumns += ";ACCDTBM.SIGN_CODE";
                        cColumns += ";ACCDTBM.CASH_FLOW_CLASS";
                        cColumns += ";ACCDTBM.PARENT_ACC_CODE";
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02159AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cColumns;
                        _UID02159AV.ZZPanels["UID02159A", "lookup"] = _UID02159AV.ZZLookup;
                        // The marker, not the column list, is saved, so an ACTIVETAB restore puts
                        // ZZLOOKUP_ANY_COLUMN back into ZZWebOption and the list is built again on
                        // the next lookup.
                        _UID02159AV.ZZPanels["UID02159A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02159AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "ACC_CODE";
                    _UID02159AV.ZZPanels["UID02159A", "lookup"] = _UID02159AV.ZZLookup;
                    // Here the saved column is the empty option, not "ACC_CODE", so a restored
                    // empty option again leads to ACC_CODE.
                    _UID02159AV.ZZPanels["UID02159A", "column"] = _UID02159AV.ZZWebOption;
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                // ZZEventOpts carries a token laid out like UID02159AE.PK_DATA: pairs split on
                // "|", name and value on "=", each pair base64-decoded. Only the two key fields of
                // the view's entity are overwritten.
                Ixlelin.Framework.Util.Spliter oPickup = new Ixlelin.Framework.Util.Spliter(_UID02159AV.ZZEventOpts);
                oPickup.Separator = '|';
                oPickup.Separatorb = '=';
                oPickup.DecodeBase64 = true;
                oPickup.Split();
                objMasterEntity.COMP_CODE = oPickup["COMP_CODE"];
                objMasterEntity.ACC_CODE = oPickup["ACC_CODE"];
            }

            else if (cDefined_Code == "ACTIVETAB")
            {
                // Restores the lookup text, column and stage saved in ZZPanels, the panel's view
                // status, and the key values stored under XCOMP_CODE and XACC_CODE.
                _UID02159AV.ZZLookup = _UID02159AV.ZZPanels["UID02159A", "lookup"];
                _UID02159AV.ZZWebOption = _UID02159AV.ZZPanels["UID02159A", "column"];
                _UID02159AV.ZZEventStage = _UID02159AV.ZZPanels["UID02159A", "stage"];
                oWebWxfPanel.VIEW_STATUS = _UID02159AV.ZZPanels.getVContexts("UID02159A", "view_status");
                objMasterEntity.COMP_CODE = _UID02159AV.ZZPanels["UID02159A", "XCOMP_CODE"];
                objMasterEntity.ACC_CODE = _UID02159AV.ZZPanels["UID02159A", "XACC_CODE"];
            }

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
            // The model receives the same event args, carrying UDEF_CODE and any lookup data set
            // above.
            UID02159AE objProcessedEntity = _UID02159AM.Retrieves(_XEventArgs, objMasterEntity);
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objProcessedEntity.DATA_STATUS_CODE);
            foreach (LogisticException _LogisticException in objProcessedEntity.Exceptions)
            {
                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + _LogisticException.Name 
                    + " - " + _LogisticException.Logistic + " - " + _LogisticException.Refx);
            }
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objProcessedEntity.Exceptions.Count);

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, objProcessedEntity.COMP_CODE);
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, objProcessedEntity.ACC_CODE);

            // In both branches the view takes the retrieved entity and event status only when the
            // model marks it "Verified"; otherwise the view keeps its current entity.
            if (cDefined_Code == "LOOKUP")
            {
                if (objProcessedEntity.DATA_STATUS_CODE == "Verified")
                {
                    _UID02159AV.Entity = objProcessedEntity;
                    _UID02159AV.ZZVIEW_STATUS_CODE = _UID02159AV.ZZEventStatus;
                    _UID02159AV.ZZVIEW_STAGEU_CODE = _UID02159AV.ZZEventStage;
                }
            }
            else {
                if (objProcessedEntity.DATA_STATUS_CODE == "Verified")
                {
                    _UID02159AV.Entity = objProcessedEntity;
                    _UID02159AV.ZZVIEW_STATUS_CODE = _UID02159AV.ZZEventStatus;
                    _UID02159AV.ZZVIEW_STAGEU_CODE = _UID02159AV.ZZEventStage;
                }
            }
            // Exceptions go to the view even when the entity was not accepted.
            _UID02159AV.Exceptions = objProcessedEntity.Exceptions;
        }

        public override void OnDefault()
        {
            // Commit runs only when the model returns no exceptions; if Commit throws, Process
            // catches it and rolls back, and the view keeps its previous entity.
            UID02159AE objProcessedEntity = _UID02159AM.Default(_UID02159AV.Entity);

            if (objProcessedEntity.Exceptions.Count == 0)
            {
                base.Trans.Commit();
                _UID02159AV.Entity = objProcessedEntity;
                _UID02159AV.ZZVIEW_STATUS_CODE = _UID02159AV.ZZEventStatus;
                _UID02159AV.ZZVIEW_STAGEU_CODE = _UID02159AV.ZZEventStage;
            }
            _UID02159AV.Exceptions = objProcessedEntity.Exceptions;
        }

        public override void OnUpdate()
        {
            // Same flow as OnDefault, with the model's status and each exception written to the
            // trace first.
            UID02159AE objProcessedEntity = _UID02159AM.Update(_UID02159AV.Entity);

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objProcessedEntity.DATA_STATUS_CODE);
            foreach (LogisticException _LogisticException in objProcessedEntity.Exceptions)
            {
                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + _LogisticException.Name
                    + " - " + _LogisticException.Logistic + " - " + _LogisticException.Refx);
            }
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objProcessedEntity.Exceptions.Count);

            if (objProcessedEntity.Exceptions.Count == 0)
            {
                base.Trans.Commit();
                _UID02159AV.Entity = objProcessedEntity;
                _UID02159AV.ZZVIEW_STATUS_CODE = _UID02159AV.ZZEventStatus;
                _UID02159AV.ZZVIEW_STAGEU_CODE = _UID02159AV.ZZEventStage;
            }
            _UID02159AV.Exceptions = objProcessedEntity.Exceptions;
        }

        public override void OnAddNew()
        {
            // Same flow as OnUpdate, using the model's AddNew.
            UID02159AE objProcessedEntity = _UID02159AM.AddNew(_UID02159AV.Entity);

            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objProcessedEntity.DATA_STATUS_CODE);
            foreach (LogisticException _LogisticException in objProcessedEntity.Exceptions)
            {
                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + _LogisticException.Name
                    + " - " + _LogisticException.Logistic + " - " + _LogisticException.Refx);
            }
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objProcessedEntity.Exceptions.Count);

            if (objProcessedEntity.Exceptions.Count == 0)
            {
                base.Trans.Commit();
                _UID02159AV.Entity = objProcessedEntity;
                _UID02159AV.ZZVIEW_STATUS_CODE = _UID02159AV.ZZEventStatus;
                _UID02159AV.ZZVIEW_STAGEU_CODE = _UID02159AV.ZZEventStage;
            }
            _UID02159AV.Exceptions = objProcessedEntity.Exceptions;
        }

        public override void OnDelete()
        {
            UID02159AE objProcessedEntity = _UID02159AM.Delete(_UID02159AV.Entity);

            if (objProcessedEntity.Exceptions.Count == 0)
            {
                base.Trans.Commit();
                // Reloads after the committed delete on the same context; "NEXT" matches no branch
                // in OnRetrieve, so the search starts from the entity still in the view.
                OnRetrieve("NEXT");
                _UID02159AV.ZZVIEW_STATUS_CODE = _UID02159AV.ZZEventStatus;
                _UID02159AV.ZZVIEW_STAGEU_CODE = _UID02159AV.ZZEventStage;
            }
            // Replaces the exception list that OnRetrieve("NEXT") just set with the delete's own
            // list.
            _UID02159AV.Exceptions = objProcessedEntity.Exceptions;
        }

        /// <summary>
        /// Fills the shared event args with action code, defined code, current view status and
        /// sender name before calling the model; unlike the other handlers it calls no Commit.
        /// </summary>
        public override void OnUserDef(string cAction_Code,string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID02159AV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID02159A";
            UID02159AE objProcessedEntity = _UID02159AM.UserDefine(_XEventArgs, _UID02159AV.Entity);

            if (objProcessedEntity.Exceptions.Count == 0)
            {
                _UID02159AV.Entity = objProcessedEntity;
                _UID02159AV.ZZVIEW_STATUS_CODE = _UID02159AV.ZZEventStatus;
                _UID02159AV.ZZVIEW_STAGEU_CODE = _UID02159AV.ZZEventStage;

                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, (cAction_Code + "," + cDefined_Code));
            }

            _UID02159AV.Exceptions = objProcessedEntity.Exceptions;
        }

        public override void Process()
        {
            try
            {
                // A new context is opened for each Process call from the DbName that OnInit copied
                // from the view, so OnInit must run first.
                base.Trans = new StreamContext(base.DbName);
                base.Trans.Writeable = true;
                _UID02159AM.Trans = base.Trans;
                // The model gets the context and live block before Initialize, and both before
                // base.Process.
                _UID02159AM.ZZLiveBlock = _UID02159AV.ZZLiveBlock;
                _UID02159AM.Initialize();
                base.Process();
                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "Process");
            }
            catch (LogisticException _LogisticException)
            {
                // A LogisticException is added as it is; any other exception is wrapped below with
                // sender "UID02159A" and its message. A failed rollback is logged here but ignored
                // in the second handler.
                _UID02159AV.Exceptions.Add(_LogisticException);
                Dot.StreamObject.ZZTrace.Error(ZFILE_NAME, _LogisticException);
                try
                {
                    base.Trans.RollBack();
                }
                catch (Exception e1)
                {
                    Dot.StreamObject.ZZTrace.Error(ZFILE_NAME, e1);
                }
            }
            catch (Exception e)
            {
                _UID02159AV.Exceptions.Add(new LogisticException("UID02159A", e.Message, ""));
                Dot.StreamObject.ZZTrace.Error(ZFILE_NAME, e);
                try
                {
                    base.Trans.RollBack();
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // Runs on success and failure alike, after any commit or rollback above.
                base.Trans.Close();
                Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "Finally");
            }

        }

        public override void OnInit(HttpContext objHttpContext)
        {
            // The view is initialised first because the database name, event args, status and
            // logon id are read from it; setValue runs last.
            _UID02159AV.OnInit(objHttpContext);
            base.DbName = _UID02159AV.DbName;
            base.ZZEventArgs = _UID02159AV.ZZEventArgs;
            base.ZZVIEW_STATUS_CODE = _UID02159AV.ZZVIEW_STATUS_CODE;

            _UID02159AM.ZZLOGON_ID = _UID02159AV.ZZLOGON_ID;

            _UID02159AV.setValue();
        }

        public override void Render(HtmlTextWriter objTextWriter)
        {
            // getValue runs before Render so the output reflects the entity and status the
            // handlers left in the view.
            _UID02159AV.getValue();
            _UID02159AV.Render(objTextWriter);
        }
    }
}
