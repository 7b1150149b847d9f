/*
 * Maps one row of the ACCDTBM table onto properties. Each AttributeMapping attribute ties a
 * property to one column of that table by name. Only COMP_CODE and ACC_CODE carry IsKey, so those
 * two together identify a row. Every string property starts as "", so a freshly created instance
 * holds empty strings rather than nulls until it is filled or set.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>A row of ACCDTBM, the chart of accounts, keyed by COMP_CODE and ACC_CODE.</summary>
    public class ACCDTBMEntity : EntityObject
    {
        /// <summary>
        /// This is one half of a two-column key. A row is identified by COMP_CODE and ACC_CODE
        /// together, so the mapping allows the same ACC_CODE under different COMP_CODE values.
        /// </summary>
        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "COMP_CODE", IsKey = true)]
        public String COMP_CODE { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ACC_CODE", IsKey = true)]
        public String ACC_CODE { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ACC_NAME01")]
        public String ACC_NAME01 { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ABBR_NAME")]
        public String ABBR_NAME { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ACC_TP_CODE")]
        public String ACC_TP_CODE { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "SIGN_CODE")]
        public String SIGN_CODE { get; set; } = "";

        /// <summary>
        /// ACC_DT_BIT and INACTIVE_BIT have no initializer, so a new instance starts with both
        /// false.
        /// </summary>
        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ACC_DT_BIT")]
        public Boolean ACC_DT_BIT { get; set; }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "INACTIVE_BIT")]
        public Boolean INACTIVE_BIT { get; set; }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "CASH_FLOW_CLASS")]
        public String CASH_FLOW_CLASS { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "PARENT_ACC_CODE")]
        public String PARENT_ACC_CODE { get; set; } = "";

        /// <summary>
        /// ZADD_DATE and ZCHG_DATE are non-nullable DateTime properties with no initializer. Until
        /// they are set they hold DateTime.MinValue, never null.
        /// </summary>
        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE { get; set; }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZADD_USER")]
        public String ZADD_USER { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE { get; set; }

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZCHG_USER")]
        public String ZCHG_USER { get; set; } = "";

        /// <summary>
        /// The six ZSECURITY_CODE columns are plain strings that start as "", like the other text
        /// columns.
        /// </summary>
        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZSECURITY_CODE1")]
        public String ZSECURITY_CODE1 { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZSECURITY_CODE2")]
        public String ZSECURITY_CODE2 { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZSECURITY_CODE3")]
        public String ZSECURITY_CODE3 { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZSECURITY_CODE4")]
        public String ZSECURITY_CODE4 { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZSECURITY_CODE5")]
        public String ZSECURITY_CODE5 { get; set; } = "";

        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZSECURITY_CODE6")]
        public String ZSECURITY_CODE6 { get; set; } = "";

        /// <summary>
        /// ZSECURITY_RIGHT is the only integer column and starts at 0 on a new instance.
        /// </summary>
        [AttributeMapping(TableName = "ACCDTBM", ColumnName = "ZSECURITY_RIGHT")]
        public Int32 ZSECURITY_RIGHT { get; set; }
    }
}
