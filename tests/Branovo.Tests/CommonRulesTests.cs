/*
 * Checks the helpers that need no database against fixed inputs: loose number and bool parsing,
 * quote and keyword filtering, width-aware truncation, password hashing, the reversible site
 * cipher, money in capital numerals, query-string dates and the pager HTML. Only QueryDateParse
 * reads a request, so that test first calls WebRequest.Begin with a URL that carries the query
 * values.
 */
using Branovo.Common;
using Xunit;

namespace Branovo.Tests
{
    /// <summary>
    /// 不需要数据库的通用规则：页面与业务层都依赖它们解析请求、过滤字符串和加密密码
    /// </summary>
    public class CommonRulesTests
    {
        /// <summary>
        /// "-1a2" gives -12, so letters are dropped while the sign and digits stay in order. Text
        /// with no digits gives 0. An eleven-digit value is clamped to int.MaxValue rather than
        /// overflowing. A boxed true reads as 1, and LongParse drops letters the same way ("2x0"
        /// gives 20).
        /// </summary>
        [Fact]
        public void IntParse_KeepsSignAndDigitsAndCapsAtInt32()
        {
            Assert.Equal(-12, ComStringHelper.IntParse("-1a2"));
            Assert.Equal(0, ComStringHelper.IntParse("abc"));
            Assert.Equal(int.MaxValue, ComStringHelper.IntParse("99999999999"));
            Assert.Equal(1, ComStringHelper.IntParse((object)true));
            Assert.Equal(20L, ComStringHelper.LongParse("2x0"));
        }

        /// <summary>
        /// Only "True", "1" and the number 1 count as true. 2L gives false, so a nonzero number is
        /// not enough, and null gives false instead of throwing.
        /// </summary>
        [Fact]
        public void BoolParse_TakesTrueOneAndBitValuesOnly()
        {
            Assert.True(ComStringHelper.BoolParse("True"));
            Assert.True(ComStringHelper.BoolParse("1"));
            Assert.True(ComStringHelper.BoolParse(1));
            Assert.False(ComStringHelper.BoolParse("0"));
            Assert.False(ComStringHelper.BoolParse(null));
            Assert.False(ComStringHelper.BoolParse(2L));
        }

        /// <summary>
        /// Single quotes, double quotes and "--" are removed and the outer spaces trimmed, while
        /// the words and "=" between them stay. A null object comes back as an empty string.
        /// </summary>
        [Fact]
        public void GetSafeString_DropsQuotesAndOperatorsAndTrims()
        {
            Assert.Equal("admin or 1=1", ComStringHelper.GetSafeString(" admin' or \"1\"=1-- "));
            Assert.Equal("", ComStringHelper.GetSafeString((object)null));
        }

        /// <summary>
        /// Width counts each Chinese character as 2, so "中文ab" measures 2+2+1+1 = 6. With a limit
        /// of 4, only "中文" fits and "..." marks the cut. A string within the limit returns
        /// unchanged with no marker.
        /// </summary>
        [Fact]
        public void CutString_CountsChineseAsTwoAndMarksTheCut()
        {
            Assert.Equal("abc", ComStringHelper.CutString("abc", 10));
            Assert.Equal("中文...", ComStringHelper.CutString("中文字符", 4));
            Assert.Equal(6, ComStringHelper.GetStrLength("中文ab"));
            Assert.Equal("北京", ComStringHelper.CutDistrict("北京市", 0));
        }

        /// <summary>
        /// The input is trimmed before hashing, so the padded " 123456 " gives the same digest as
        /// the bare value. The digest is written as uppercase hex.
        /// </summary>
        [Fact]
        public void Encrypt_IsUpperMd5OfTrimmedPassword()
        {
            // BusInitSystemRule 写入的 webmaster 密码即 123456 的 MD5
            Assert.Equal("E10ADC3949BA59ABBE56E057F20F883E", ComStringHelper.Encrypt(" 123456 "));
        }

        /// <summary>
        /// The cipher text is only uppercase hex digits. DecryptSpecial restores the exact text,
        /// including the '|' separator and multi-byte Chinese characters.
        /// </summary>
        [Fact]
        public void EncryptSite_IsUndoneByDecryptSpecial()
        {
            string nCipher = ComStringHelper.EncryptSite("webmaster|2026");
            Assert.Matches("^[0-9A-F]+$", nCipher);
            Assert.Equal("webmaster|2026", ComStringHelper.DecryptSpecial(nCipher));
            Assert.Equal("管理员webmaster", ComStringHelper.DecryptSpecial(ComStringHelper.EncryptSite("管理员webmaster")));
        }

        /// <summary>
        /// In 110000000 the ten-thousands group is all zeros, yet 万 is still written after 仟. A
        /// value with jiao and fen ends in 分 without the trailing 整.
        /// </summary>
        [Fact]
        public void GetUpper_WritesTheWanUnitWhenItsDigitIsZero()
        {
            Assert.Equal("壹亿壹仟万元整", new ComStringHelper().GetUpper(110000000m));
            Assert.Equal("壹佰贰拾叁元肆角伍分", new ComStringHelper().GetUpper(123.45m));
        }

        /// <summary>
        /// Only the "d" value, written year-month-day, parses. An empty value, the day-first "f"
        /// value and the absent key "g" all give DateTime.MinValue instead of throwing.
        /// </summary>
        [Fact]
        public void QueryDateParse_ReadsTheDateOrGivesMinValue()
        {
            WebRequest.Begin("http://127.0.0.1/list.aspx?d=2026-12-13&e=&f=13/12/2026");
            Assert.Equal(new System.DateTime(2026, 12, 13), ComStringHelper.QueryDateParse("d"));
            Assert.Equal(System.DateTime.MinValue, ComStringHelper.QueryDateParse("e"));
            Assert.Equal(System.DateTime.MinValue, ComStringHelper.QueryDateParse("f"));
            Assert.Equal(System.DateTime.MinValue, ComStringHelper.QueryDateParse("g"));
        }

        /// <summary>
        /// "xp_" and "sp_" are matched in any case and broken by a space after their first letter,
        /// so "XP_a" comes out as "x p_a" in lower case. "--" becomes two full-width dashes.
        /// </summary>
        [Fact]
        public void FilterSql_TakesKeywordsInAnyCase()
        {
            Assert.Equal("x p_a s p_b", ComStringHelper.FilterSql("XP_a sp_b"));
            Assert.Equal("a－－b", ComStringHelper.FilterSql("a--b"));
        }

        /// <summary>
        /// 55 rows at 20 per page make 3 pages. On page 1 the first and previous buttons get the
        /// disabled "D" classes, next links to page 2 keeping RowNumPerPage=20, the range reads
        /// 1~20 and the rows-per-page select marks 20.
        /// </summary>
        [Fact]
        public void PaginationImage_FirstPageDisablesBackButtons()
        {
            string nHtml = ComPageHelper.PaginationImage("list.aspx?ColumnCode=Z8", 1, 3, 20, 55, 1);
            Assert.Contains("pagination-firstD", nHtml);
            Assert.Contains("pagination-prevD", nHtml);
            Assert.Contains("CurrentPage=2&RowNumPerPage=20\" class=\"pagination-next\"", nHtml);
            Assert.Contains("当前 1~20 条/共 55 条", nHtml);
            Assert.Contains("<option value='20' selected>", nHtml);
        }

        /// <summary>
        /// On page 3 the range starts at (3-1)*20+1 = 41 and stops at the 55-row total. Next and
        /// last are disabled while first is live. With zero rows the range reads 0～0 with a
        /// full-width tilde, unlike the ASCII "~" used when there are rows.
        /// </summary>
        [Fact]
        public void PaginationImage_LastPageShowsRemainingRowsAndDisablesForward()
        {
            string nHtml = ComPageHelper.PaginationImage("list.aspx?a=1", 3, 3, 20, 55, 1);
            Assert.Contains("pagination-nextD", nHtml);
            Assert.Contains("pagination-lastD", nHtml);
            Assert.Contains("class=\"pagination-first\"", nHtml);
            Assert.Contains("当前 41~55 条/共 55 条", nHtml);
            Assert.Contains("当前 0～0 条/共 0 条", ComPageHelper.PaginationImage("list.aspx?a=1", 1, 0, 20, 0, 1));
        }
    }
}
