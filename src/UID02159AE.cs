/*
 * Holds one row of the ACCDTBM table, with ten properties tied to its columns through
 * AttributeMapping, plus unmapped state that travels with the row between the view, the model and
 * the page action: activity and status codes, the list of exceptions raised while processing, a
 * Wxf object, six security codes with a right value, and add/change stamps. Every backing field
 * starts with a non-null default, so a new instance already reads as an empty, "Unproven" record.
 * PK_DATA packs the two key columns into one token that the page action's PICKUP branch splits
 * back into COMP_CODE and ACC_CODE.
 */
using System;
using System.Collections.Generic;

using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
    public class UID02159AE : EntityObject
    {
        #region "START.ENTITY"

        /// <summary>
        /// The table and column names in each AttributeMapping tie the property to its column;
        /// renaming a property does not change its mapping, but changing ColumnName does.
        /// </summary>
        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "COMP_CODE")]
        public String COMP_CODE
        {
            get { return _COMP_CODE; }
            set { _COMP_CODE = value; }
        }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ACC_CODE")]
        public String ACC_CODE
        {
            get { return _ACC_CODE; }
            set { _ACC_CODE = value; }
        }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ACC_NAME01")]
        public String ACC_NAME01
        {
            get { return _ACC_NAME01; }
            set { _ACC_NAME01 = value; }
        }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ABBR_NAME")]
        public String ABBR_NAME
        {
            get { return _ABBR_NAME; }
            set { _ABBR_NAME = value; }
        }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ACC_TP_CODE")]
        public String ACC_TP_CODE
        {
            get { return _ACC_TP_CODE; }
            set { _ACC_TP_CODE = value; }
        }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "SIGN_CODE")]
        public String SIGN_CODE
        {
            get { return _SIGN_CODE; }
            set { _SIGN_CODE = value; }
        }

        /// <summary>
        /// The two Boolean columns default to false; they are not in the any-column lookup list
        /// that the page action builds.
        /// </summary>
        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ACC_DT_BIT")]
        public Boolean ACC_DT_BIT
        {
            get { return _ACC_DT_BIT; }
            set { _ACC_DT_BIT = value; }
        }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "INACTIVE_BIT")]
        public Boolean INACTIVE_BIT
        {
            get { return _INACTIVE_BIT; }
            set { _INACTIVE_BIT = value; }
        }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "CASH_FLOW_CLASS")]
        public String CASH_FLOW_CLASS
        {
            get { return _CASH_FLOW_CLASS; }
            set { _CASH_FLOW_CLASS = value; }
        }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "PARENT_ACC_CODE")]
        public String PARENT_ACC_CODE
        {
            get { return _PARENT_ACC_CODE; }
            set { _PARENT_ACC_CODE = value; }
        }
        #endregion

        /// <summary>
        /// String fields default to "" rather than null, so a new entity can be passed on and its
        /// text properties concatenated without null checks.
        /// </summary>
        private String _COMP_CODE = "";
        private String _ACC_CODE = "";
        private String _ACC_NAME01 = "";
        private String _ABBR_NAME = "";
        private String _ACC_TP_CODE = "";
        private String _SIGN_CODE = "";
        private Boolean _ACC_DT_BIT = false;
        private Boolean _INACTIVE_BIT = false;
        private String _CASH_FLOW_CLASS = "";
        private String _PARENT_ACC_CODE = "";

        /// <summary>
        /// Public field, not a property; the page action treats an empty list as success and
        /// commits only then, and it copies this list to the view whatever the outcome.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private String _DATA_ATVT_CODE = "";
        public String DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }

        /// <summary>
        /// Starts as "Unproven"; the page action's OnRetrieve places a retrieved entity in the view
        /// only when this reads "Verified".
        /// </summary>
        private String _DATA_STATUS_CODE = "Unproven";
        public String DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

        private String _ATVT_CODE = "";
        public String ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        private String _P_DATA = "";
        public String P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }

        private Wxf _Wxf = new Wxf();
        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }

        /// <summary>
        /// Read-only key token built from the current COMP_CODE and ACC_CODE each time it is read,
        /// so it always follows later changes to those two properties.
        /// </summary>
        public String PK_DATA
        {
            get
            {
                // Each "name=value" pair is encoded on its own and the two are joined by "|", e.g.
                // COMP_CODE "01" and ACC_CODE "1100" give Base64Encoder("COMP_CODE=01") + "|" +
                // Base64Encoder("ACC_CODE=1100"); the PICKUP split in UID02159AUI expects exactly
                // this layout of "|", "=" and base64.
                return Ixlelin.Framework.Util.ZZGeneral.Base64Encoder("COMP_CODE=" + COMP_CODE) + "|"
            + Ixlelin.Framework.Util.ZZGeneral.Base64Encoder("ACC_CODE=" + ACC_CODE);
            }
        }


        /// <summary>
        /// The six security codes are not mapped to ACCDTBM columns and default to empty.
        /// </summary>
        private String _USECURITY_CODE1 = "";
        public String USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }

        private String _USECURITY_CODE2 = "";
        public String USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }

        private String _USECURITY_CODE3 = "";
        public String USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }

        private String _USECURITY_CODE4 = "";
        public String USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }

        private String _USECURITY_CODE5 = "";
        public String USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }

        private String _USECURITY_CODE6 = "";
        public String USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }

        /// <summary>
        /// Defaults to 50 when nothing else sets it.
        /// </summary>
        private Int32 _USECURITY_RIGHT = 50;
        public Int32 USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }

        /// <summary>
        /// The add/change stamps are plain strings, not mapped to columns, and start empty.
        /// </summary>
        private String _UZADD_DATE = "";
        public String UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }

        private String _UZADD_USER = "";
        public String UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        private String _UZCHG_DATE = "";
        public String UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }

        private String _UZCHG_USER = "";
        public String UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }
    }
}
