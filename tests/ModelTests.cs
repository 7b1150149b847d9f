/*
 * Checks the account model's rules for add, update, delete, browse, defaults, search and rights.
 * Most tests post one event and status with record fields, then compare the messages, the form
 * fields and the ACCDTBM rows read back by SQL. Search is called on the model directly. Accounts
 * are keyed by company and account code.
 */
using System;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02159A.Tests
{
    /// <summary>The jobs of UID02159AM, through UID02159AUI as the page joins them.</summary>
    public class ModelTests : ScreenTest
    {
        [Fact]
        public void AddNew_StoresTheTrimmedAccount_StampedWithTheUserAndTheDataPermission()
        {
            // Gives ADMIN security code S1 with right 70 on ACCDTBM; the stored row must carry
            // both, along with the adding user and an add date.
            Exec("INSERT INTO ZZDATA_AUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('ADMIN', 'ACCDTBM', 'S1', 70)");
            Account("01", "1000", "Assets", "S1");
            // Spaces around the key values are trimmed, as the query for '01' and '1100' shows,
            // and INACTIVE_BIT True is stored as 1.
            string html = Post(Admin, "SAVE", "ADDNEW", "COMP_CODE= 01 ", "ACC_CODE= 1100 ", "ACC_NAME01=Cash", "ABBR_NAME=CASH",
                "PARENT_ACC_CODE=1000", "INACTIVE_BIT=True");

            Assert.Equal("", Messages(html));
            Assert.Equal("Cash|ADMIN|S1|70|1|1000", Exec("SELECT ACC_NAME01 || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT"
                + " || '|' || INACTIVE_BIT || '|' || PARENT_ACC_CODE FROM ACCDTBM WHERE COMP_CODE = '01' AND ACC_CODE = '1100' AND ZADD_DATE <> ''"));
            Assert.Contains("<h1>UID02159A VIEW</h1>", html);
            Assert.Contains(">Edit</button>", html);
        }

        [Theory]
        [InlineData("COMP_CODE=", "COMP_CODE: DataMiss")]
        [InlineData("ACC_CODE=", "ACC_CODE: DataMiss")]
        [InlineData("ACC_NAME01=", "ACC_NAME01: DataMiss")]
        [InlineData("ABBR_NAME=", "ABBR_NAME: DataMiss")]
        [InlineData("COMP_CODE=03", "COMP_CODE: DataNotFd (03)")]
        [InlineData("PARENT_ACC_CODE=9999", "PARENT_ACC_CODE: DataNotFd (9999)")]
        [InlineData("ACC_CODE=1000", "ACC_CODE: DataExist (1000)")]
        public void AddNew_RefusesABrokenRule_WritesNothing_AndKeepsWhatWasTyped(string field, string message)
        {
            Account("01", "1000", "Assets");
            // The last argument repeats one of the valid fields, and the expected messages need
            // its value to win. For example, COMP_CODE=03 yields DataNotFd (03), and ACC_CODE=1000
            // clashes with the seeded account and yields DataExist (1000).
            string html = Post(Admin, "SAVE", "ADDNEW", "COMP_CODE=01", "ACC_CODE=1100", "ACC_NAME01=Cash", "ABBR_NAME=CASH", field);

            Assert.Contains(message, Messages(html));
            // Only the seeded account remains, so a refused save writes nothing.
            Assert.Equal("1", Exec("SELECT COUNT(*) FROM ACCDTBM"));
            Assert.Contains("<h1>UID02159A ADDNEW</h1>", html);
            // The form keeps what was typed: COMP_CODE=03 must show 03, and an empty field such as
            // ACC_CODE= must show empty text.
            Assert.Equal(field.EndsWith("=") ? "" : field.Substring(field.IndexOf('=') + 1), Field(html, "Txt_ACCDTBM_" + field.Split('=')[0]));
        }

        [Fact]
        public void Update_ChangesTheRow_AndStampsTheChange_ButNotAMissingRow()
        {
            Account("01", "1000", "Assets");
            string html = Post(Admin, "SAVE", "UPDATE", "COMP_CODE=01", "ACC_CODE=1000", "ACC_NAME01=All assets", "ABBR_NAME=AST");
            Assert.Equal("", Messages(html));
            Assert.Equal("All assets|AST|ADMIN", Exec("SELECT ACC_NAME01 || '|' || ABBR_NAME || '|' || ZCHG_USER FROM ACCDTBM WHERE ZCHG_DATE <> ''"));

            // Company 02 has no account 1000, so the update is refused instead of adding a row.
            html = Post(Admin, "SAVE", "UPDATE", "COMP_CODE=02", "ACC_CODE=1000", "ACC_NAME01=Other", "ABBR_NAME=X");
            Assert.Contains("ACC_CODE: DataNotFd", Messages(html));
            Assert.Equal("1", Exec("SELECT COUNT(*) FROM ACCDTBM"));
        }

        [Fact]
        public void Delete_RemovesTheRow_AndShowsTheNextAccount()
        {
            Account("01", "1000", "Assets");
            Account("01", "1100", "Cash");
            // After 01/1000 is deleted, the page moves on to 01/1100, the only account left.
            string html = Post(Admin, "DELETE", "", "COMP_CODE=01", "ACC_CODE=1000");

            Assert.Equal("", Messages(html));
            Assert.Equal("1100", Exec("SELECT group_concat(ACC_CODE) FROM ACCDTBM"));
            Assert.Equal("1100", Field(html, "Txt_ACCDTBM_ACC_CODE"));
        }

        [Theory]
        [InlineData("ACC_CODE=", "ACC_CODE: DataMiss")]
        [InlineData("ACC_CODE=1200", "ACC_CODE: DataNotFd")]
        public void Delete_RefusesAnEmptyOrMissingKey(string field, string message)
        {
            Account("01", "1000", "Assets");
            // An empty account code is missing data, and 1200 names no stored account; both leave
            // the seeded row in place.
            Assert.Contains(message, Messages(Post(Admin, "DELETE", "", "COMP_CODE=01", field)));
            Assert.Equal("1", Exec("SELECT COUNT(*) FROM ACCDTBM"));
        }

        [Fact]
        public void Browse_WalksTheAccountsByCode_AndSaysWhereTheEndsAre()
        {
            Assert.Contains("ACC_CODE: DataBlank", Messages(Post(Admin, "RETRIEVE,FIRST", "")));
            // The accounts are seeded out of order; browsing follows company, then code: 01/1000,
            // 01/1100, 02/2000.
            Account("02", "2000", "Payables");
            Account("01", "1000", "Assets");
            Account("01", "1100", "Cash");

            Assert.Equal("1000", Field(Post(Admin, "RETRIEVE,FIRST", ""), "Txt_ACCDTBM_ACC_CODE"));
            Assert.Equal("2000", Field(Post(Admin, "RETRIEVE,LAST", ""), "Txt_ACCDTBM_ACC_CODE"));
            Assert.Equal("2000", Field(Post(Admin, "RETRIEVE,NEXT", "", "COMP_CODE=01", "ACC_CODE=1100"), "Txt_ACCDTBM_ACC_CODE"));
            Assert.Equal("1000", Field(Post(Admin, "RETRIEVE,PREV", "", "COMP_CODE=01", "ACC_CODE=1100"), "Txt_ACCDTBM_ACC_CODE"));
            // CANCEL from 02/2000 lands on 1000. An empty event shows the posted account, because
            // Process maps an empty ZZEventArgs to OnRetrieve with no code.
            Assert.Equal("1000", Field(Post(Admin, "RETRIEVE,CANCEL", "", "COMP_CODE=02", "ACC_CODE=2000"), "Txt_ACCDTBM_ACC_CODE"));
            Assert.Equal("1100", Field(Post(Admin, "", "", "COMP_CODE=01", "ACC_CODE=1100"), "Txt_ACCDTBM_ACC_CODE"));

            // NEXT from the last account reports DataEOF and keeps showing that account; PREV from
            // the first reports DataBOF.
            string html = Post(Admin, "RETRIEVE,NEXT", "", "COMP_CODE=02", "ACC_CODE=2000");
            Assert.Contains("ACC_CODE: DataEOF", Messages(html));
            Assert.Equal("2000", Field(html, "Txt_ACCDTBM_ACC_CODE"));
            Assert.Contains("ACC_CODE: DataBOF", Messages(Post(Admin, "RETRIEVE,PREV", "", "COMP_CODE=01", "ACC_CODE=1000")));

            // With ZZOrderByAsc off the order reverses, so FIRST gives 2000 and NEXT from 1100
            // goes down to 1000.
            Exec("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZOrderByAsc'");
            Assert.Equal("2000", Field(Post(Admin, "RETRIEVE,FIRST", ""), "Txt_ACCDTBM_ACC_CODE"));
            Assert.Equal("1000", Field(Post(Admin, "RETRIEVE,NEXT", "", "COMP_CODE=01", "ACC_CODE=1100"), "Txt_ACCDTBM_ACC_CODE"));
        }

        [Fact]
        public void New_FillsAnEmptyEntityWithTheScreenDefaults()
        {
            // The default stored for the screen OTHER must be ignored, which is why ACC_NAME01
            // stays empty.
            Exec("INSERT INTO ZZDEFAULT VALUES ('UID02159A', 'COMP_CODE', '02'), ('UID02159A', 'ACC_TP_CODE', 'E'),"
                + " ('UID02159A', 'INACTIVE_BIT', 'Y'), ('OTHER', 'ACC_NAME01', 'Not this screen')");
            string html = Page(Admin, "IsPostBack=1", "ZZEventArgs=DEFAULT", "ZZEventStatus=ADDNEW");

            Assert.Contains("<h1>UID02159A ADDNEW</h1>", html);
            Assert.Equal("02", Field(html, "Txt_ACCDTBM_COMP_CODE"));
            Assert.Contains("<option value=\"E\" selected>Equity</option>", html);
            // The INACTIVE_BIT default Y counts as true and checks the box.
            Assert.Contains("name=\"Txt_ACCDTBM_INACTIVE_BIT\" value=\"True\" checked", html);
            Assert.Equal("", Field(html, "Txt_ACCDTBM_ACC_NAME01"));
            Assert.Equal("False", Field(html, "Txt_ACCDTBM_ACC_DT_BIT"));
        }

        /// <summary>
        /// Builds a model for the given logon and initializes it before Search; each call gives a
        /// fresh model.
        /// </summary>
        private UID02159AM Model(string logonId)
        {
            UID02159AM model = new UID02159AM { Trans = new StreamContext("UID02159A"), ZZLOGON_ID = logonId };
            model.Initialize();
            return model;
        }

        [Fact]
        public void Search_FiltersTheQuery_CapsTheRows_AndKeysEachRowLikeTheEntity()
        {
            Account("01", "1000", "Assets");
            Account("01", "1100", "Cash at bank");
            Account("02", "1100", "Cash");
            Account("02", "2000", "Payables");
            // T1 lists two columns separated by a semicolon, and V1 is the text sought in them.
            // The result has 8 columns and the rows 1000 and 1100. Its second row carries the same
            // PK_DATA that the entity builds for 01/1100.
            XEventArgs args = new XEventArgs { Top = 1 };
            args.Data["T1"] = "ACCDTBM.ACC_NAME01;ACCDTBM.ABBR_NAME";
            args.Data["V1"] = "as";
            Wxf wxf = Model("ADMIN").Search(args, new UID02159AE()).Wxf;

            Assert.Equal(8, wxf.Columns.Count);
            Assert.Equal(new object[] { "1000", "1100" }, wxf.Rows.ConvertAll(r => r["ACC_CODE"]));
            Assert.Equal(new UID02159AE { COMP_CODE = "01", ACC_CODE = "1100" }.PK_DATA, wxf.Rows[1]["PK_DATA"]);

            // A second pair on COMP_CODE narrows the result to company 02, leaving 02/1100.
            args.Data["T2"] = "COMP_CODE";
            args.Data["V2"] = "02";
            Assert.Equal(new object[] { "1100" }, Model("ADMIN").Search(args, new UID02159AE()).Wxf.Rows.ConvertAll(r => r["ACC_CODE"]));

            // A column spec that holds more than a column name makes Search throw
            // ArgumentException. NOBODY, with these same arguments, gets NotAccessRight back
            // instead of the exception.
            args.Data["T3"] = "ACCDTBM.ACC_NAME01 OR 1=1";
            args.Data["V3"] = "x";
            Assert.Throws<ArgumentException>(() => Model("ADMIN").Search(args, new UID02159AE()));
            Assert.Equal("NotAccessRight", Model("NOBODY").Search(args, new UID02159AE()).Exceptions[0].Logistic);
        }

        [Fact]
        public void Rights_ARightMissingRefusesTheCall_AndChangesNothing()
        {
            Account("01", "1000", "Assets");
            // The clerk may view the account but, going by the messages, holds no add, update or
            // delete right; the row stays as seeded.
            Assert.Equal("1000", Field(Page(Clerk), "Txt_ACCDTBM_ACC_CODE"));
            Assert.Contains("UID02159A: NotAddnewRight", Messages(Post(Clerk, "SAVE", "ADDNEW", "COMP_CODE=01", "ACC_CODE=1100", "ACC_NAME01=C", "ABBR_NAME=C")));
            Assert.Contains("UID02159A: NotUpdateRight", Messages(Post(Clerk, "SAVE", "UPDATE", "COMP_CODE=01", "ACC_CODE=1000", "ACC_NAME01=C", "ABBR_NAME=C")));
            Assert.Contains("UID02159A: NotDeleteRight", Messages(Post(Clerk, "DELETE", "", "COMP_CODE=01", "ACC_CODE=1000")));
            Assert.Equal("1|Assets", Exec("SELECT COUNT(*) || '|' || ACC_NAME01 FROM ACCDTBM"));

            string html = Page("ZZLiveBlock=UNKNOWN");
            Assert.Contains("UID02159A: NotAccessRight", Messages(html));
            Assert.Equal("", Field(html, "Txt_ACCDTBM_ACC_CODE"));
        }

        [Fact]
        public void Rights_AUserWithASecurityCodeSeesAndChangesOnlyRowsStampedWithIt()
        {
            // ADMIN sees only rows stamped S1. Account 1000 carries S2, so FIRST skips to 1100,
            // and an update or delete of 1000 reports DataNotFd.
            Exec("INSERT INTO ZZDATA_AUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1) VALUES ('ADMIN', 'ACCDTBM', 'S1')");
            Account("01", "1000", "Assets", "S2");
            Account("01", "1100", "Cash", "S1");

            Assert.Equal("1100", Field(Post(Admin, "RETRIEVE,FIRST", ""), "Txt_ACCDTBM_ACC_CODE"));
            Assert.Contains("ACC_CODE: DataNotFd", Messages(Post(Admin, "SAVE", "UPDATE", "COMP_CODE=01", "ACC_CODE=1000", "ACC_NAME01=X", "ABBR_NAME=X")));
            Assert.Contains("ACC_CODE: DataNotFd", Messages(Post(Admin, "DELETE", "", "COMP_CODE=01", "ACC_CODE=1000")));
            // Both rows keep their names, so neither the refused update nor the refused delete
            // touched 1000.
            Assert.Equal("2", Exec("SELECT COUNT(*) FROM ACCDTBM WHERE ACC_NAME01 <> 'X'"));
        }

        [Fact]
        public void CustomAction_ReachesUserDefine_AndTheViewTakesTheEventStatus()
        {
            Account("01", "1000", "Assets");
            // APPROVE is not one of the actions Process names, so it goes with the code MONTH to
            // OnUserDef.
            string html = Page(Admin, "IsPostBack=1", "ZZEventArgs=APPROVE,MONTH", "ZZEventStatus=UPDATE", "ZZVIEW_STATUS_CODE=VIEW",
                "Txt_ACCDTBM_COMP_CODE=01", "Txt_ACCDTBM_ACC_CODE=1000", "Txt_ACCDTBM_ACC_NAME01=Typed");

            // The header shows the event status UPDATE rather than the posted VIEW. The typed name
            // is shown back, and the stored name is unchanged.
            Assert.Contains("<h1>UID02159A UPDATE</h1>", html);
            Assert.Equal("Typed", Field(html, "Txt_ACCDTBM_ACC_NAME01"));
            Assert.Equal("Assets", Exec("SELECT ACC_NAME01 FROM ACCDTBM"));
        }
    }
}
