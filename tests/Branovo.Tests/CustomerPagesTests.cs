/*
 * Drives the customer pages and the dictionary picker over HTTP as the webmaster. It adds through
 * customerInput, lists and queries through CustomerList, reads customerItemShow, edits through
 * customerModify, then saves sort and state and deletes through the list's checked-row posts. Page
 * answers are compared as raw text: "1" for success and "2" when a customer number or account is
 * already taken. The helpers build the form fields and URLs so the tests only vary number,
 * account, name, type and region.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Branovo.Tests
{
    /// <summary>
    /// 客户页面与字典选择页，经由 HTTP（栏目编码 C1 不属于任何栏目，webmaster 通过所有权限检查）
    /// </summary>
    public class CustomerPagesTests
    {
        /// <summary>
        /// Ends with "CustomerType=" so callers append "All" or a dictionary code such as D102.
        /// </summary>
        private const string List = "Customer/CustomerList.aspx?ColumnCode=C1&CustomerType=";

        /// <summary>
        /// Sex, trade classes D301,D302, company and duty are fixed here. Only number, account,
        /// name, type and region vary. nRegister defaults to empty, so a region is set only when a
        /// test passes a code. The page's raw answer text is returned.
        /// </summary>
        private static string Add(Site nSite, string nNumber, string nAccount, string nName, string nType, string nRegister = "")
        {
            return nSite.Post("Customer/customerInput.aspx?type=add&ColumnCode=C1&ColumnID=0", "txtCustomerNumber", nNumber,
                "txtCustomerAccount", nAccount, "txtCustomerName", nName, "txtCustomerType", nType, "txtPerSex", "女",
                "txtPerRegister", nRegister, "txtTradeClass", "D301,D302", "txtPerCompany", "公司" + nName, "txtPerDuty", "经理");
        }

        /// <summary>
        /// Queries as input-by webmaster with the keywords escaped by Uri.EscapeDataString. nType
        /// defaults to "All", which does not filter by type.
        /// </summary>
        private static string Query(Site nSite, string nKeywords, string nType = "All")
        {
            return nSite.Get(List + nType + "&type=query&txtInputBy=webmaster&txtKeywords=" + Uri.EscapeDataString(nKeywords));
        }

        /// <summary>
        /// Reads the CustomerID0 hidden field, which belongs to the first list row. A failed match
        /// yields an empty group value, so the result is "" when the list has no rows.
        /// </summary>
        private static string FirstID(string nHtml)
        {
            return Regex.Match(nHtml, "name=\"CustomerID0\" value=\"(\\d+)\"").Groups[1].Value;
        }

        /// <summary>
        /// D2 has two layers, so roots render as subSel calls carrying code and name, and the
        /// sublayer request lists children plus the parent itself as addSel links. The one-layer D3
        /// renders addSel links directly. ReturnObjID is echoed into the page script.
        /// </summary>
        [Fact]
        public void DictionarySelect_ListsRootsAndLoadsTheSublayer()
        {
            using (Site nSite = Site.Webmaster())
            {
                string nHtml = nSite.Get("Dictionary/dictionarySelect.aspx?DicCode=D2&DicLayers=2&ReturnObjID=txtPerRegister");
                Assert.Contains("行政区划", nHtml);
                Assert.Contains("subSel(this,'D201','甘肃省');", nHtml);
                Assert.Contains("id='item1'", nHtml);
                Assert.Contains("returnObjID = 'txtPerRegister'", nHtml);
                Assert.Contains("function addSel(link, code)", nHtml);

                nHtml = nSite.Get("Dictionary/dictionarySelect.aspx?type=sublayer&DicCode=D201");
                Assert.Contains("addSel(this,'D20101');\">兰州市</a>", nHtml);
                Assert.Contains("addSel(this,'D201');\">甘肃省</a>", nHtml);

                nHtml = nSite.Get("Dictionary/dictionarySelect.aspx?DicCode=D3&DicLayers=1&ReturnObjID=txtTradeClass");
                Assert.Contains("addSel(this,'D301');\">信息技术</a>", nHtml);
                Assert.Contains("addSel(this,'D302');\">制造业</a>", nHtml);
            }
        }

        [Fact]
        public void DictionarySelect_KeepsANameWithAQuoteInItsLink()
        {
            using (Site nAdmin = Site.Webmaster())
            {
                string nList = "Dictionary/dictionaryList.aspx?ColumnCode=Z802&DicParentID=1";
                string nName = Site.Unique("O'Neil"), nCode = Regex.Match(nAdmin.Get(nList), "name=\"txtDicCode\" value=\"([^\"]*)\"").Groups[1].Value;
                Assert.Equal("1", nAdmin.Post(nList + "&type=add", "txtDicName", nName, "txtDicCode", nCode, "txtDicSort", "0"));
                try
                {
                    string nHtml = nAdmin.Get("Dictionary/dictionarySelect.aspx?DicCode=D1&DicLayers=2&ReturnObjID=txtCustomerType");
                    Assert.Contains("subSel(this,'" + nCode + "','" + nName.Replace("'", "\\u0027") + "');", nHtml);
                    Assert.Contains(">" + nName.Replace("'", "&#39;") + "</a>", nHtml);
                }
                finally
                {
                    // Finds the DicID hidden field whose row later holds the new code. The
                    // "(?!DicID)" guard stops the match from running into another row and picking
                    // that row's ID. Singleline lets "." cross line breaks.
                    string nID = Regex.Match(nAdmin.Get(nList), "name=\"DicID\\d+\" value=\"(\\d+)\"(?:(?!DicID).)*value=\"" + nCode + "\"", RegexOptions.Singleline).Groups[1].Value;
                    nAdmin.Post(nList + "&RowNumPerPage=15&type=delete", "check0", "1", "DicID0", nID);
                }
            }
        }

        /// <summary>
        /// The form must offer the D101 option, the region picker for D2 with two layers, and a
        /// prefilled numeric customer number.
        /// </summary>
        [Fact]
        public void CustomerInput_AddsAndAnswersTwoForATakenNumberOrAccount()
        {
            using (Site nSite = Site.Webmaster())
            {
                string nHtml = nSite.Get("Customer/customerInput.aspx?ColumnCode=C1&ColumnID=0&CustomerType=All");
                Assert.Contains("<option value=\"D101\">个人</option>", nHtml);
                Assert.Contains("openDic('txtPerRegister', 'D2', 2)", nHtml);
                Assert.Matches("name=\"txtCustomerNumber\"[^>]*value=\"\\d+\"", nHtml);

                string nNumber = Site.Unique("N"), nOther = Site.Unique("M");
                Assert.Equal("1", Add(nSite, nNumber, "", "客户" + nNumber, "D101"));
                Assert.Equal("2", Add(nSite, nNumber, Site.Unique("A"), "重复编号", "D101"));
                // 账号为空时取编号，所以编号已成了账号
                Assert.Equal("2", Add(nSite, nOther, nNumber, "重复账号", "D101"));
                // Both the number and account columns show the number, confirming the empty
                // account was filled from it. The refused nOther has no row at all.
                Assert.Matches("<td>" + nNumber + "</td>\\s*<td>" + nNumber + "</td>", Query(nSite, nNumber));
                Assert.Contains("暂无信息", Query(nSite, nOther));
            }
        }

        /// <summary>
        /// One customer of each type shares the key. Listing by D102 shows only the group customer
        /// with its type name, a D101 query shows only the personal one, and an "All" query finds
        /// both.
        /// </summary>
        [Fact]
        public void CustomerList_FiltersByType()
        {
            using (Site nSite = Site.Webmaster())
            {
                string nKey = Site.Unique("F");
                Assert.Equal("1", Add(nSite, nKey + "p", "", "个人" + nKey, "D101"));
                Assert.Equal("1", Add(nSite, nKey + "g", "", "团体" + nKey, "D102"));

                string nHtml = nSite.Get(List + "D102");
                Assert.Contains("团体" + nKey, nHtml);
                Assert.DoesNotContain("个人" + nKey, nHtml);
                Assert.Contains("<td>团体</td>", nHtml);

                nHtml = Query(nSite, nKey, "D101");
                Assert.Contains("个人" + nKey, nHtml);
                Assert.DoesNotContain("团体" + nKey, nHtml);
                Assert.Contains("团体" + nKey, Query(nSite, nKey));
            }
        }

        /// <summary>
        /// Region D20101 is shown on the detail page as "甘肃省&amp;gt;兰州市" and in the modify field as
        /// "甘肃省&gt;兰州市". The trade-class codes are shown by their names joined with a comma.
        /// </summary>
        [Fact]
        public void Customer_PersonWithRegion_AddListQueryShowModifySortStateDelete()
        {
            using (Site nSite = Site.Webmaster())
            {
                string nNumber = Site.Unique("E"), nName = "客户" + nNumber;
                Assert.Equal("1", Add(nSite, nNumber, "", nName, "D101", "D20101"));
                Assert.Contains(nName, nSite.Get(List + "All"));
                string nHtml = Query(nSite, nNumber);
                string nID = FirstID(nHtml);
                Assert.NotEqual("", nID);
                Assert.Contains("<td>个人</td>", nHtml);
                Assert.Contains("customerModify.aspx?ColumnCode=C1&amp;ColumnID=0&amp;CustomerType=All&amp;CustomerID=" + nID, nHtml);

                nHtml = nSite.Get("Customer/customerItemShow.aspx?ColumnCode=C1&CustomerID=" + nID);
                Assert.Contains(nName + "(" + nNumber + ")的详细信息", nHtml);
                Assert.Contains("甘肃省&gt;兰州市", nHtml);
                Assert.Contains("信息技术,制造业", nHtml);

                string nModify = "Customer/customerModify.aspx?ColumnCode=C1&ColumnID=0&CustomerType=All&CustomerID=" + nID;
                nHtml = nSite.Get(nModify);
                Assert.Matches("value=\"女\"[^>]*checked", nHtml);
                Assert.Contains("value=\"甘肃省>兰州市\"", nHtml);
                // The modify post changes sex and name and adds txtPerRegisterNow D201. The detail
                // page then holds a cell with only the D201 name, and the modify form keeps the
                // professional title.
                Assert.Equal("1", nSite.Post(nModify + "&type=modify", "txtCustomerID", nID, "txtCustomerNumber", nNumber,
                    "txtCustomerName", nName + "改", "txtCustomerType", "D101", "txtPerSex", "男", "txtPerRegister", "D20101",
                    "txtPerRegisterNow", "D201", "txtPerProfessional", "工程师"));
                nHtml = nSite.Get("Customer/customerItemShow.aspx?ColumnCode=C1&CustomerID=" + nID);
                Assert.Contains(nName + "改", nHtml);
                Assert.Contains(">甘肃省<", nHtml);
                Assert.Contains("value=\"工程师\"", nSite.Get(nModify));

                // check0 marks row 0 for saving, so only the ID, Sort0 and State0 of that row are
                // applied. The following query shows sort 9 and state 1 selected.
                Assert.Equal("1", nSite.Post(List + "All&type=modify&RowNumPerPage=15", "check0", "1", "CustomerID0", nID, "Sort0", "9", "State0", "1"));
                nHtml = Query(nSite, nNumber);
                Assert.Contains("name=\"Sort0\" value=\"9\"", nHtml);
                Assert.Matches("value=\"1\" selected", nHtml);

                // Delete posts the row's number and SysSign0 along with its ID. Afterwards the
                // query by number finds nothing.
                Assert.Equal("1", nSite.Post(List + "All&type=delete", "check0", "1", "CustomerID0", nID, "CustomerNumber0", nNumber, "SysSign0", "0"));
                Assert.Contains("暂无信息", Query(nSite, nNumber));
            }
        }
    }
}
