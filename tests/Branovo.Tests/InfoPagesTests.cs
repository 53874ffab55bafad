/*
 * Exercises the info and download pages over HTTP the way a browser would. Each flow reads the
 * input form, posts it back with the form's random code and publish time, finds the row by title
 * through the list query, then views, edits, saves list fields or deletes it. Two sections keep
 * rows apart, so filtering by ColumnCode can be checked. The last test sets up a limited user with
 * the AdminPagesTests helpers and checks that adding is judged by the section an item is saved
 * into, and viewing by the section the item belongs to.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Branovo.Tests
{
    /// <summary>
    /// 信息与下载页面，经由 HTTP；栏目 T7A、T7B 没有栏目记录，webmaster 通过全部权限检查
    /// </summary>
    public class InfoPagesTests
    {
        /// <summary>
        /// T7A and T7B are used only as ColumnCode values for these tests' rows.
        /// </summary>
        private const string SectionA = "T7A";
        private const string SectionB = "T7B";

        /// <summary>
        /// 服务器控件 input 的 value（属性顺序不定）
        /// </summary>
        private static string Value(string nHtml, string nID)
        {
            // Finds the tag by id in any attribute order and fails the test, naming the id, when
            // it is absent. Returns "" when the tag has no value attribute.
            Match nTag = Regex.Match(nHtml, "<input[^>]*id=\"" + nID + "\"[^>]*>");
            Assert.True(nTag.Success, nID);
            return Regex.Match(nTag.Value, "value=\"([^\"]*)\"").Groups[1].Value;
        }

        /// <summary>
        /// 如浏览器：打开录入页，带上页面给出的随机码、栏目与发布时间提交
        /// </summary>
        private static string Add(Site nSite, string nPage, string nCode, string nTitle, params string[] nFields)
        {
            // The form must echo the section in txtColumnCode. Its random code is posted back, and
            // its publish time is sent only when the caller did not pass one, so the field is
            // never sent twice. Caller fields are appended after these defaults.
            string nForm = nSite.Get(nPage + "?ColumnCode=" + nCode);
            Assert.Equal(nCode, Value(nForm, "txtColumnCode"));
            List<string> nAll = new List<string> { "txtColumnCode", nCode, "txtInfoRndCode", Value(nForm, "txtInfoRndCode"), "txtTitle", nTitle };
            if (Array.IndexOf(nFields, "txtPublishTime") < 0)
                nAll.AddRange(new[] { "txtPublishTime", Value(nForm, "txtPublishTime") });
            nAll.AddRange(nFields);
            return nSite.Post(nPage + "?type=add&ColumnCode=" + nCode, nAll.ToArray());
        }

        /// <summary>
        /// 按标题查询列表，返回第一行的 InfoID（无则 0）
        /// </summary>
        private static int Find(Site nSite, string nList, string nCode, string nTitle)
        {
            // Returns the InfoID0 hidden field, the first row of the query result, or 0 when the
            // query shows no row.
            string nHtml = nSite.Get(nList + "?type=query&ColumnCode=" + nCode + "&txtInputBy=&txtKeywords=" + nTitle);
            Match nMatch = Regex.Match(nHtml, "name=\"InfoID0\" value=\"(\\d+)\"");
            return nMatch.Success ? int.Parse(nMatch.Groups[1].Value) : 0;
        }

        /// <summary>
        /// 列表中某条记录的一行
        /// </summary>
        private static string Row(string nHtml, int nInfoID)
        {
            // The "(?!</tr>)" guards keep the match inside one table row, so the returned text is
            // the row holding that InfoID and no neighbour. Singleline lets the row span lines.
            Match nRow = Regex.Match(nHtml, "<tr>(?:(?!</tr>).)*name=\"InfoID\\d+\" value=\"" + nInfoID + "\"(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
            Assert.True(nRow.Success);
            return nRow.Value;
        }

        /// <summary>
        /// The identical second post, with the same random code and title, is answered "2", so only
        /// one row exists. The detail page renders the HTML content as markup, not escaped text,
        /// and names the input user.
        /// </summary>
        [Fact]
        public void InfoInput_AddsHtmlContentOnceAndShowShowsIt()
        {
            using (Site nSite = Site.Webmaster())
            {
                string nTitle = Site.Unique("信息");
                string nForm = nSite.Get("Info/infoInput.aspx?ColumnCode=" + SectionA);
                foreach (string nName in new[] { "txtTitle", "txtTitleColor", "txtSummary", "txtIsComment", "txtLanguage", "txtInfoContent" })
                    Assert.Contains("name=\"" + nName + "\"", nForm);
                string[] nFields = { "txtColumnCode", SectionA, "txtInfoRndCode", Value(nForm, "txtInfoRndCode"), "txtTitle", nTitle,
                    "txtSource", "来源甲", "txtPublishTime", "2024-05-06 07:08:09", "txtLanguage", "CN", "txtIsComment", "1",
                    "txtInfoContent", "<p>正文<b>加粗</b></p>" };
                Assert.Equal("1", nSite.Post("Info/infoInput.aspx?type=add&ColumnCode=" + SectionA, nFields));
                Assert.Equal("2", nSite.Post("Info/infoInput.aspx?type=add&ColumnCode=" + SectionA, nFields));

                int nInfoID = Find(nSite, "Info/infoList.aspx", SectionA, nTitle);
                Assert.NotEqual(0, nInfoID);
                string nShow = nSite.Get("Info/infoItemShow.aspx?ColumnCode=" + SectionA + "&InfoID=" + nInfoID);
                Assert.Contains(nTitle, nShow);
                Assert.Contains("<p>正文<b>加粗</b></p>", nShow);
                Assert.Contains("来源甲", nShow);
                Assert.Contains("录入人：webmaster", nShow);
                Assert.Matches("发布时间：[^<]*2024", nShow);
            }
        }

        /// <summary>
        /// The list script's post URL carries the section and RowNumPerPage=15, and a query keyword
        /// containing "&amp;" stays URL-encoded in the paging links. Saving row 0 with InfoSort
        /// 99999, Commend 1 and State 0 shows in that row's fields.
        /// </summary>
        [Fact]
        public void InfoList_ListsItsSectionQueriesSavesAndDeletesCheckedRows()
        {
            using (Site nSite = Site.Webmaster())
            {
                string nTitleA = Site.Unique("甲栏"), nTitleB = Site.Unique("乙栏");
                Assert.Equal("1", Add(nSite, "Info/infoInput.aspx", SectionA, nTitleA));
                Assert.Equal("1", Add(nSite, "Info/infoInput.aspx", SectionB, nTitleB));
                string nList = nSite.Get("Info/infoList.aspx?ColumnCode=" + SectionA);
                Assert.Contains(nTitleA, nList);
                Assert.DoesNotContain(nTitleB, nList);
                Assert.Contains("'infoList.aspx?type=' + type + '&ColumnCode=" + SectionA + "&RowNumPerPage=15'", nList);
                Assert.Equal(0, Find(nSite, "Info/infoList.aspx", SectionA, nTitleB));
                // 查询条件写进翻页链接时经过网址编码
                Assert.Contains("txtKeywords=a%26b", nSite.Get("Info/infoList.aspx?type=query&ColumnCode=" + SectionA + "&txtInputBy=&txtKeywords=a%26b"));

                int nInfoID = Find(nSite, "Info/infoList.aspx", SectionA, nTitleA);
                string nUrl = "Info/infoList.aspx?ColumnCode=" + SectionA + "&RowNumPerPage=15&type=";
                Assert.Equal("1", nSite.Post(nUrl + "modify", "check0", "1", "InfoID0", nInfoID.ToString(), "Title0", nTitleA,
                    "CharacterCode0", "0", "Clicks0", "7", "InfoSort0", "99999", "Commend0", "1", "State0", "0"));
                string nRow = Row(nSite.Get("Info/infoList.aspx?ColumnCode=" + SectionA), nInfoID);
                Assert.Matches("name=\"InfoSort\\d+\" value=\"99999\"", nRow);
                Assert.Contains("<option value=\"1\" selected>是", nRow);
                Assert.Contains("<option value=\"0\" selected>未发布", nRow);
                // With State 0 (unpublished) the detail page no longer shows the item's title.
                Assert.DoesNotContain(nTitleA, nSite.Get("Info/infoItemShow.aspx?ColumnCode=" + SectionA + "&InfoID=" + nInfoID));

                // Delete needs the row checked and its ID. Afterwards a title query returns 0.
                Assert.Equal("1", nSite.Post(nUrl + "delete", "check0", "1", "InfoID0", nInfoID.ToString(), "Title0", nTitleA));
                Assert.Equal(0, Find(nSite, "Info/infoList.aspx", SectionA, nTitleA));
            }
        }

        /// <summary>
        /// The modify form preselects the saved language and colour and HTML-encodes the old
        /// content in its editor field. The post changes title and language, clears the colour and
        /// replaces the content, and the detail page then names the modifying user.
        /// </summary>
        [Fact]
        public void InfoModify_ShowsTheItemAndSavesTheChanges()
        {
            using (Site nSite = Site.Webmaster())
            {
                string nTitle = Site.Unique("待改");
                Assert.Equal("1", Add(nSite, "Info/infoInput.aspx", SectionA, nTitle, "txtLanguage", "CN", "txtTitleColor", "#FF0000", "txtInfoContent", "<i>旧</i>"));
                int nInfoID = Find(nSite, "Info/infoList.aspx", SectionA, nTitle);
                string nForm = nSite.Get("Info/InfoModify.aspx?ColumnCode=" + SectionA + "&InfoID=" + nInfoID);
                Assert.Equal(nTitle, Value(nForm, "txtTitle"));
                Assert.Contains("<option selected=\"selected\" value=\"CN\">", nForm);
                Assert.Contains("<option selected=\"selected\" value=\"#FF0000\">", nForm);
                Assert.Contains("&lt;i&gt;旧&lt;/i&gt;", nForm);

                string nNewTitle = nTitle + "改";
                Assert.Equal("1", nSite.Post("Info/InfoModify.aspx?type=modify&ColumnCode=" + SectionA + "&InfoID=" + nInfoID,
                    "txtInfoID", nInfoID.ToString(), "txtTitle", nNewTitle, "txtTitleColor", "", "txtPublishTime", Value(nForm, "txtPublishTime"),
                    "txtLanguage", "EN", "txtInfoContent", "<em>新</em>"));
                string nShow = nSite.Get("Info/infoItemShow.aspx?ColumnCode=" + SectionA + "&InfoID=" + nInfoID);
                Assert.Contains(nNewTitle, nShow);
                Assert.Contains("<em>新</em>", nShow);
                Assert.Contains("修改人：webmaster", nShow);
            }
        }

        /// <summary>
        /// The save path posted with the item becomes the href of the detail page's download link,
        /// and the summary is shown with it.
        /// </summary>
        [Fact]
        public void DownInput_AddsOnceAndShowLinksTheFile()
        {
            using (Site nSite = Site.Webmaster())
            {
                string nTitle = Site.Unique("下载");
                string[] nFields = { "txtSummary", "说明文字", "txtPictureSavePath", "/upload/" + nTitle + ".zip", "txtLanguage", "CN", "txtState", "1", "txtPublishTime", "2024/05/06 07:08:09" };
                Assert.Equal("1", Add(nSite, "Download/DownInput.aspx", SectionA, nTitle, nFields));
                int nInfoID = Find(nSite, "Download/downList.aspx", SectionA, nTitle);
                Assert.NotEqual(0, nInfoID);
                string nShow = nSite.Get("Download/downItemShow.aspx?ColumnCode=" + SectionA + "&InfoID=" + nInfoID);
                Assert.Contains(nTitle, nShow);
                Assert.Contains("说明文字", nShow);
                Assert.Contains("href=\"/upload/" + nTitle + ".zip\"", nShow);
                Assert.Matches("发布时间：[^<]*2024", nShow);
            }
        }

        /// <summary>
        /// Listing section B must not show the section A title. Saving Clicks 3, InfoSort 88888 and
        /// State 0 on row 0 shows in that row, and delete removes it from the title query.
        /// </summary>
        [Fact]
        public void DownList_ListsItsSectionSavesAndDeletesCheckedRows()
        {
            using (Site nSite = Site.Webmaster())
            {
                string nTitleA = Site.Unique("甲下"), nTitleB = Site.Unique("乙下");
                Assert.Equal("1", Add(nSite, "Download/DownInput.aspx", SectionA, nTitleA, "txtState", "1"));
                Assert.Equal("1", Add(nSite, "Download/DownInput.aspx", SectionB, nTitleB, "txtState", "1"));
                string nList = nSite.Get("Download/downList.aspx?ColumnCode=" + SectionB);
                Assert.Contains(nTitleB, nList);
                Assert.DoesNotContain(nTitleA, nList);

                int nInfoID = Find(nSite, "Download/downList.aspx", SectionA, nTitleA);
                string nUrl = "Download/downList.aspx?ColumnCode=" + SectionA + "&RowNumPerPage=15&type=";
                Assert.Equal("1", nSite.Post(nUrl + "modify", "check0", "1", "InfoID0", nInfoID.ToString(), "Title0", nTitleA,
                    "CharacterCode0", "0", "Clicks0", "3", "InfoSort0", "88888", "Commend0", "0", "State0", "0"));
                string nRow = Row(nSite.Get("Download/downList.aspx?ColumnCode=" + SectionA), nInfoID);
                Assert.Matches("name=\"Clicks\\d+\" value=\"3\"", nRow);
                Assert.Matches("name=\"InfoSort\\d+\" value=\"88888\"", nRow);
                Assert.Contains("<option value=\"0\" selected>未发布", nRow);

                Assert.Equal("1", nSite.Post(nUrl + "delete", "check0", "1", "InfoID0", nInfoID.ToString(), "Title0", nTitleA));
                Assert.Equal(0, Find(nSite, "Download/downList.aspx", SectionA, nTitleA));
            }
        }

        /// <summary>
        /// The modify form shows the saved path, summary and language. After the post, the detail
        /// page links the new path and shows the new summary.
        /// </summary>
        [Fact]
        public void DownModify_ShowsTheItemAndSavesTheChanges()
        {
            using (Site nSite = Site.Webmaster())
            {
                string nTitle = Site.Unique("待改下");
                Assert.Equal("1", Add(nSite, "Download/DownInput.aspx", SectionA, nTitle, "txtPictureSavePath", "/upload/old.zip", "txtSummary", "旧说明", "txtLanguage", "EN"));
                int nInfoID = Find(nSite, "Download/downList.aspx", SectionA, nTitle);
                string nUrl = "Download/downModify.aspx?ColumnCode=" + SectionA + "&InfoID=" + nInfoID;
                string nForm = nSite.Get(nUrl);
                Assert.Equal("/upload/old.zip", Value(nForm, "txtPictureSavePath"));
                Assert.Contains("旧说明</textarea>", nForm);
                Assert.Contains("<option selected=\"selected\" value=\"EN\">", nForm);

                // 只改标题，语言按表单所示提交
                Assert.Equal("1", nSite.Post("Download/downModify.aspx?type=modify&ColumnCode=" + SectionA + "&InfoID=" + nInfoID,
                    "txtInfoID", nInfoID.ToString(), "txtTitle", nTitle + "改", "txtPublishTime", Value(nForm, "txtPublishTime"),
                    "txtPictureSavePath", "/upload/new.zip", "txtSummary", "新说明", "txtLanguage", "EN"));
                // Language is still EN after the save, because the post sent the value the form
                // showed.
                Assert.Contains("<option selected=\"selected\" value=\"EN\">", nSite.Get(nUrl));
                string nShow = nSite.Get("Download/downItemShow.aspx?ColumnCode=" + SectionA + "&InfoID=" + nInfoID);
                Assert.Contains(nTitle + "改", nShow);
                Assert.Contains("href=\"/upload/new.zip\"", nShow);
                Assert.Contains("新说明", nShow);
            }
        }

        /// <summary>
        /// Two columns are added, one linked to the download list and one to the info list. The
        /// user is granted rights on them as the arguments set, writable and read-only
        /// respectively. The admin also adds a download in T7A, a section the user is given no
        /// rights to.
        /// </summary>
        [Fact]
        public void Rights_AddChecksTheSavedSection_ShowChecksTheItemsSection()
        {
            string nUserName = Site.Unique("u"), nTitle = Site.Unique("下载"), nCodeW, nCodeR;
            int nW, nR, nHidden;
            using (Site nAdmin = Site.Webmaster())
            {
                nW = AdminPagesTests.AddColumn(nAdmin, Site.Unique("可写"), "../Download/downList.aspx", out nCodeW);
                nR = AdminPagesTests.AddColumn(nAdmin, Site.Unique("只读"), "../Info/infoList.aspx", out nCodeR);
                AdminPagesTests.AddUserInRole(nAdmin, nUserName, "pw1", "*" + nW, "r", "w", "*" + nR, "r");
                Assert.Equal("1", Add(nAdmin, "Download/DownInput.aspx", SectionA, nTitle));
                nHidden = Find(nAdmin, "Download/downList.aspx", SectionA, nTitle);
            }
            // A new Site starts without a login, so the limited user logs in itself.
            using (Site nUser = new Site())
            {
                Assert.Equal("ok", nUser.Login(nUserName, "pw1"));
                // 只读栏目不能录入；以可写栏目的 ID 请求、却要存进只读栏目的也不能
                Assert.Equal("noRight", nUser.Post("Info/infoInput.aspx?type=add&ColumnCode=" + nCodeR + "&ColumnID=" + nR, "txtColumnCode", nCodeR, "txtTitle", "x", "txtPublishTime", "2024-01-01"));
                Assert.Equal("noRight", nUser.Post("Download/DownInput.aspx?type=add&ColumnCode=" + nCodeW + "&ColumnID=" + nW, "txtColumnCode", nCodeR, "txtTitle", "x", "txtPublishTime", "2024-01-01"));
                // An add in the writable section succeeds, and the user can open the item it
                // created there.
                Assert.Equal("1", Add(nUser, "Download/DownInput.aspx", nCodeW, nTitle));
                int nOwn = Find(nUser, "Download/downList.aspx", nCodeW, nTitle);
                Assert.Contains(nTitle, nUser.Get("Download/downItemShow.aspx?ColumnCode=" + nCodeW + "&InfoID=" + nOwn));
                // 不能读取的栏目（T7A）中的下载，带上可读栏目的代码也看不到
                Assert.Equal("noRight", nUser.Get("Download/downItemShow.aspx?ColumnCode=" + nCodeW + "&InfoID=" + nHidden));
            }
        }
    }
}
