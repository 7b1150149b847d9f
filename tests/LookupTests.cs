/*
 * Drives the quick search, the paged list, the row Pick button and the ACTIVETAB restore through
 * whole page round trips. Each test seeds accounts, renders a page, and feeds it back with changed
 * fields. It then reads the form field, the list rows and the markup. Find supplies the same event
 * fields that the Find button carries in its formaction, so Process calls OnRetrieve with LOOKUP.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace UID02159A.Tests
{
    /// <summary>Find, the list, pick and the tab state.</summary>
    public class LookupTests : ScreenTest
    {
        private static string[] Find(string html, params string[] fields)
        {
            return Form(html, fields.Concat(new[] { "ZZEventArgs=RETRIEVE,LOOKUP", "ZZEventStatus=VIEW" }).ToArray());
        }

        [Fact]
        public void Find_MatchesTheTextInAnyColumn_ShowsTheFirstMatch_AndListsOnlyMatches()
        {
            // CASH matches the names Cash and Cash in transit, despite the differing case, but not
            // Assets; the starred list entry is the account the form shows.
            Account("01", "1000", "Assets");
            Account("01", "1100", "Cash");
            Account("02", "2000", "Cash in transit");
            string html = Page(Admin);
            // With the any-column setting on, the column box is rendered as a hidden field that
            // posts ZZLOOKUP_ANY_COLUMN.
            Assert.Contains("<input type=\"hidden\" name=\"Txt_Quick_Field\" value=\"ZZLOOKUP_ANY_COLUMN\">", html);

            html = Page(Find(html, "Txt_Quick_Text=CASH"));
            Assert.Equal("1100", Field(html, "Txt_ACCDTBM_ACC_CODE"));
            Assert.Equal(new[] { "*01/1100", "02/2000" }, ListRows(html));

            // A search with no match keeps the account already shown and empties the list.
            html = Page(Find(html, "Txt_Quick_Text=nothing like it"));
            Assert.Equal("1100", Field(html, "Txt_ACCDTBM_ACC_CODE"));
            Assert.Empty(ListRows(html));
        }

        [Fact]
        public void Find_WithTheColumnBoxShown_SearchesOnlyTheChosenColumn()
        {
            Exec("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN'");
            Account("01", "1000", "Assets");
            Account("01", "1100", "Cash 1000");
            string html = Page(Admin);
            Assert.Contains("<select name=\"Txt_Quick_Field\"><option value=\"\" selected></option><option value=\"ACCDTBM.COMP_CODE\">Company</option>", html);

            // Only Cash 1000 matches: account 1000 has 1000 in its code, not in ACC_NAME01, so
            // choosing that column excludes it.
            html = Page(Find(html, "Txt_Quick_Text=1000", "Txt_Quick_Field=ACCDTBM.ACC_NAME01"));
            Assert.Equal("1100", Field(html, "Txt_ACCDTBM_ACC_CODE"));
            Assert.Equal(new[] { "*01/1100" }, ListRows(html));
        }

        [Fact]
        public void List_ShowsFifteenRowsAPage_AndPagesWithoutLosingTheAccountOrTheFilter()
        {
            // Twenty accounts, 1000 to 2900, are named Cash up to 2700 and Bank for 2800 and 2900.
            // At 15 rows a page that gives pages of 15 and 5, and 1200 is the third row of the
            // first page.
            for (int i = 10; i < 30; i++) Account("01", i + "00", i < 28 ? "Cash " + i : "Bank " + i);
            string html = Page(Admin, "lnk_ACCDTBM_COMP_CODE=01", "lnk_ACCDTBM_ACC_CODE=1200");
            Assert.Equal(15, ListRows(html).Length);
            Assert.Equal("*01/1200", ListRows(html)[2]);

            // Wxf_PAGE is the page field of the list named Wxf; the shown account stays 1200 while
            // the page changes.
            html = Page(Form(html, "Wxf_PAGE=2"));
            Assert.Equal(new[] { "01/2500", "01/2600", "01/2700", "01/2800", "01/2900" }, ListRows(html));
            Assert.Equal("1200", Field(html, "Txt_ACCDTBM_ACC_CODE"));

            // Searching cash leaves 18 rows, so page 2 holds the last 3 and offers only Previous.
            // The first match, 1000, becomes the account; it sits on page 1, so no row on this
            // page is starred.
            html = Page(Form(Page(Find(html, "Txt_Quick_Text=cash")), "Wxf_PAGE=2"));
            Assert.Equal(new[] { "01/2500", "01/2600", "01/2700" }, ListRows(html));
            Assert.Equal("1000", Field(html, "Txt_ACCDTBM_ACC_CODE"));
            Assert.Contains("Page 2 of 2 <button type=\"submit\" name=\"Wxf_PAGE\" value=\"1\">", html);
        }

        [Fact]
        public void Pick_OpensTheAccountOfTheChosenRow()
        {
            Account("01", "1000", "Assets");
            Account("02", "1000", "Branch assets");
            string html = Page(Admin);
            // Each formaction was URL-encoded and then HTML-encoded, so the values are decoded in
            // the reverse order. Empty opts do not match [^"]+, which leaves only the Pick keys,
            // one per list row; keys[1] is the 02/1000 row.
            string[] keys = Regex.Matches(html, "ZZEventOpts=([^\"]+)\"").Cast<Match>().Select(m => HttpUtility.UrlDecode(HttpUtility.HtmlDecode(m.Groups[1].Value))).ToArray();

            html = Page(Form(html, "ZZEventArgs=RETRIEVE,PICKUP", "ZZEventStatus=VIEW", "ZZEventOpts=" + keys[1]));
            Assert.Equal("Branch assets", Field(html, "Txt_ACCDTBM_ACC_NAME01"));
            Assert.Equal(new[] { "01/1000", "*02/1000" }, ListRows(html));
        }

        [Fact]
        public void ActiveTab_RestoresTheLastSearchColumnAndAccount()
        {
            Exec("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN'");
            Account("01", "1000", "Assets");
            Account("01", "1100", "Cash");
            Account("01", "1200", "Cash box");
            string html = Page(Form(Page(Find(Page(Admin), "Txt_Quick_Text=cash", "Txt_Quick_Field=ACCDTBM.ACC_NAME01")),
                "ZZEventArgs=RETRIEVE,NEXT", "ZZEventStatus=VIEW"));
            Assert.Equal("1200", Field(html, "Txt_ACCDTBM_ACC_CODE"));

            // Both quick boxes are posted empty, so the restored text, column and account must
            // come from the state the page carries, not from the boxes.
            html = Page(Form(html, "Txt_Quick_Text=", "Txt_Quick_Field=", "ZZEventArgs=RETRIEVE,ACTIVETAB", "ZZEventStatus=UPDATE"));
            Assert.Equal("cash", Field(html, "Txt_Quick_Text"));
            Assert.Contains("<option value=\"ACCDTBM.ACC_NAME01\" selected>", html);
            Assert.Equal("1200", Field(html, "Txt_ACCDTBM_ACC_CODE"));
            Assert.Equal(new[] { "01/1100", "*01/1200" }, ListRows(html));

            html = Page(Form(Page(Find(html, "Txt_Quick_Text=1100", "Txt_Quick_Field=")), "ZZEventArgs=RETRIEVE,ACTIVETAB", "ZZEventStatus=VIEW"));
            Assert.Equal("1100", Field(html, "Txt_Quick_Text"));
            Assert.Contains("<option value=\"\" selected>", html);
            Assert.Equal("1100", Field(Page(Find(html)), "Txt_ACCDTBM_ACC_CODE"));
        }
    }
}
