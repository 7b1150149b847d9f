/*
 * Maps one row of the ZNCOMPTM table, whose only IsKey column is COMP_CODE, so one value
 * identifies a row. The six ZSECURITY_CODE columns have the same names as those on ACCDTBMEntity.
 * Every property starts as "", so a new instance holds no null strings.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>A row of ZNCOMPTM, the companies, keyed by COMP_CODE.</summary>
    public class ZNCOMPTMEntity : EntityObject
    {
        [AttributeMapping(TableName = "ZNCOMPTM", ColumnName = "COMP_CODE", IsKey = true)]
        public String COMP_CODE { get; set; } = "";

        [AttributeMapping(TableName = "ZNCOMPTM", ColumnName = "ZSECURITY_CODE1")]
        public String ZSECURITY_CODE1 { get; set; } = "";

        [AttributeMapping(TableName = "ZNCOMPTM", ColumnName = "ZSECURITY_CODE2")]
        public String ZSECURITY_CODE2 { get; set; } = "";

        [AttributeMapping(TableName = "ZNCOMPTM", ColumnName = "ZSECURITY_CODE3")]
        public String ZSECURITY_CODE3 { get; set; } = "";

        [AttributeMapping(TableName = "ZNCOMPTM", ColumnName = "ZSECURITY_CODE4")]
        public String ZSECURITY_CODE4 { get; set; } = "";

        [AttributeMapping(TableName = "ZNCOMPTM", ColumnName = "ZSECURITY_CODE5")]
        public String ZSECURITY_CODE5 { get; set; } = "";

        [AttributeMapping(TableName = "ZNCOMPTM", ColumnName = "ZSECURITY_CODE6")]
        public String ZSECURITY_CODE6 { get; set; } = "";
    }
}
