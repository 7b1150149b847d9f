/*
 * Drives the UID02159A page through the ScreenTest helpers. Each test seeds accounts with Account
 * or Exec, requests the page as Admin or Clerk, and then feeds the rendered form back through
 * Form, so each later request posts what a browser would. The assertions cover the captions and
 * toolbar per user, link handling, and the new and edit save round trips. One test also checks
 * that a locked database yields a message while the typed values stay on the form.
 */
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

namespace UID02159A.Tests
{
    /// <summary>The screen in its page: form, toolbar and the record round trip.</summary>
    public class ScreenJobsTests : ScreenTest
    {
        [Fact]
        public void Open_ShowsTheCaptionedForm_CustomFields_Toolbar_AndTheFirstAccount()
        {
            Account("01", "1100", "Cash");
            Account("01", "1000", "Assets");
            // Type L and sign C are what make the view show the "Liability" and "Credit" labels
            // asserted below.
            Exec("UPDATE ACCDTBM SET ACC_TP_CODE = 'L', SIGN_CODE = 'C' WHERE ACC_CODE = '1000'");
            // Adds the custom field BUDGET to this screen; the test expects the caption "Budget
            // line *" and an empty input named Txt_CDF_BUDGET.
            Exec("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, CDF_LENGTH, STATUS_CODE, COLUMN_NULLABLE, ORDINAL)"
                + " VALUES ('UID02159A', 'BUDGET', 'N', 'Budget line', 10, 'ADDNEW,UPDATE', 'N', 106000)");
            string html = Page(Admin);

            Assert.Equal("1000", Field(html, "Txt_ACCDTBM_ACC_CODE"));
            foreach (string caption in new[] { "Company *", "Account code *", "Account name *", "Short name *", "Account type", "Sign",
                "Detail account", "Inactive", "Cash flow class", "Parent account", "Budget line *", "Security code 1", "Added by" })
                Assert.Contains("<th>" + caption + "</th>", html);
            Assert.Contains("<span>Liability</span>", html);
            Assert.Contains("<span>Credit</span>", html);
            Assert.Equal("", Field(html, "Txt_CDF_BUDGET"));
            Assert.Contains("<input type=\"hidden\" name=\"Txt_DATA_VFS_UXDIR_CODE\" value=\"\">", html);
            // The regex collects every button caption in page order, and the expected array is
            // compared exactly, so adding, removing or reordering any button fails the test.
            Assert.Equal(new[] { "New", "Edit", "Delete", "Cancel", "First", "Prev", "Next", "Last", "Find", "Pick", "Pick" },
                System.Text.RegularExpressions.Regex.Matches(html, "\">([A-Za-z]+)</button>").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value));

            // The Clerk block still sees the record, but the security code and "Added by" captions
            // are absent.
            html = Page(Clerk);
            Assert.Contains("<th>Account name *</th>", html);
            Assert.DoesNotContain("Security code 1", html);
            Assert.DoesNotContain("Added by", html);
        }

        [Fact]
        public void Open_WithALink_ShowsThatAccount_OnTheFirstRequestOnly()
        {
            Account("01", "1000", "Assets");
            Account("02", "1100", "Cash");
            // On a first request, the lnk_ pairs select company 02, account 1100.
            Assert.Equal("Cash", Field(Page(Admin, "lnk_ACCDTBM_COMP_CODE=02", "lnk_ACCDTBM_ACC_CODE=1100"), "Txt_ACCDTBM_ACC_NAME01"));
            // With IsPostBack=1, the same link pairs are ignored and the page shows account 1000
            // instead.
            Assert.Equal("Assets", Field(Page(Admin, "IsPostBack=1", "lnk_ACCDTBM_COMP_CODE=02", "lnk_ACCDTBM_ACC_CODE=1100"), "Txt_ACCDTBM_ACC_NAME01"));
        }

        [Fact]
        public void New_OffersEditableFieldsWithListsAndBrowsers_AndSaveStoresTheTypedAccount()
        {
            Account("01", "1000", "Assets");
            // Txt_ACCDTBM fields are dropped from the posted form, so the new record carries none
            // of account 1000's values.
            string html = Page(Form(Page(Admin), "ZZEventArgs=DEFAULT", "ZZEventStatus=ADDNEW").Where(f => !f.StartsWith("Txt_ACCDTBM")).ToArray());

            Assert.Contains("<h1>UID02159A ADDNEW</h1>", html);
            Assert.Contains("<input type=\"text\" name=\"Txt_ACCDTBM_ACC_CODE\" value=\"\" maxlength=\"18\">", html);
            Assert.Contains("<select name=\"Txt_ACCDTBM_SIGN_CODE\"><option value=\"\" selected></option><option value=\"D\">Debit</option><option value=\"C\">Credit</option></select>", html);
            // Company 02 is offered although no account uses it, so this list is not drawn from
            // ACCDTBM rows.
            Assert.Contains("<datalist id=\"Txt_ACCDTBM_COMP_CODE_list\"><option value=\"01\"><option value=\"02\"></datalist>", html);
            Assert.Contains("<datalist id=\"Txt_ACCDTBM_PARENT_ACC_CODE_list\"><option value=\"1000\"></datalist>", html);
            Assert.Contains("<input type=\"hidden\" name=\"Txt_ACCDTBM_ACC_DT_BIT\" value=\"False\">", html);
            Assert.Contains(">Save</button>", html);
            Assert.DoesNotContain(">Edit</button>", html);

            string[] typed = Form(html, "Txt_ACCDTBM_COMP_CODE=02", "Txt_ACCDTBM_ACC_CODE=2000", "Txt_ACCDTBM_ACC_NAME01=Payables",
                "Txt_ACCDTBM_ABBR_NAME=PAY", "Txt_ACCDTBM_SIGN_CODE=C", "Txt_ACCDTBM_PARENT_ACC_CODE=1000", "ZZEventArgs=SAVE", "ZZEventStatus=VIEW");
            // The connection opens the same file as Exec, through the DataDirectory that the
            // ScreenTest constructor sets.
            using (SqliteConnection otherWriter = new SqliteConnection("Data Source=|DataDirectory|UID02159A.db"))
            {
                otherWriter.Open();
                // BEGIN IMMEDIATE takes the write lock and holds it until the using block disposes
                // the connection, so the SAVE inside this block cannot write.
                new SqliteCommand("BEGIN IMMEDIATE", otherWriter).ExecuteNonQuery();
                html = Page(typed);
            }
            // The failure comes back as a message prefixed with the screen ID, and the typed name
            // stays in the form.
            Assert.Contains("<li>UID02159A: The database file is locked", html);
            Assert.Equal("Payables", Field(html, "Txt_ACCDTBM_ACC_NAME01"));

            // The same pairs are posted again once the lock is released, and this time the save
            // succeeds.
            html = Page(typed);
            Assert.Contains("<h1>UID02159A VIEW</h1>", html);
            Assert.Equal("Payables|C|1000|0", Exec("SELECT ACC_NAME01 || '|' || SIGN_CODE || '|' || PARENT_ACC_CODE || '|' || ACC_DT_BIT FROM ACCDTBM WHERE COMP_CODE = '02'"));
        }

        [Fact]
        public void Edit_OpensTheAccountInUpdate_WithTheCodeReadOnly_AndSaveStoresTheChange()
        {
            Account("01", "1000", "Assets");
            Account("01", "1100", "Cash");
            // RETRIEVE,ACTIVETAB with status UPDATE opens the linked account 01/1100 for editing.
            string html = Page(Form(Page(Admin, "lnk_ACCDTBM_COMP_CODE=01", "lnk_ACCDTBM_ACC_CODE=1100"), "ZZEventArgs=RETRIEVE,ACTIVETAB", "ZZEventStatus=UPDATE"));

            Assert.Contains("<h1>UID02159A UPDATE</h1>", html);
            // In UPDATE the code still posts, through the hidden input, but is shown only as text.
            Assert.Contains("<input type=\"hidden\" name=\"Txt_ACCDTBM_ACC_CODE\" value=\"1100\"><span>1100</span>", html);
            Assert.Contains("<input type=\"text\" name=\"Txt_ACCDTBM_ACC_NAME01\" value=\"Cash\"", html);

            html = Page(Form(html, "Txt_ACCDTBM_ACC_NAME01=Petty cash", "ZZEventArgs=SAVE", "ZZEventStatus=VIEW"));
            // An empty messages list means the save raised no error.
            Assert.Equal("", Messages(html));
            // Both rows come back ordered by code, and only 1100 has changed.
            Assert.Equal("Assets,Petty cash", Exec("SELECT group_concat(ACC_NAME01) FROM (SELECT ACC_NAME01 FROM ACCDTBM ORDER BY ACC_CODE)"));
        }
    }
}
