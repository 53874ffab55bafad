/*
 * Static helpers for web input and display text. They check and convert loosely typed values
 * (request parameters, objects) into strings, numbers, booleans and dates, often returning a
 * default such as 0, "" or a fixed date instead of throwing. They also measure and cut text by
 * display width, strip characters before text goes into SQL, and write amounts and dates in
 * Chinese numerals. The Query* methods read HttpContext.Current.Request and so need a current HTTP
 * request. Overloads taking object switch on the runtime type name and hand other types to the
 * string overload. The class also holds an MD5 hash helper, a reversible hex encoding with a
 * random seed and a random code generator; the GetUpper methods are instance methods, while the
 * rest are static.
 */
using System;
using System.Data;
using System.Web;
using System.Text.RegularExpressions;

namespace Branovo.Common
{
	/// <summary>
	/// 处理用户输入的数据 字符串及数字转换的帮助类
	/// </summary>
	public class ComStringHelper
	{
		/// <summary>
		/// 判断是否是整数
		/// </summary>
		public static bool IsInt(string Input)
		{
			if (Input == null || Input.Length == 0)
				return false;
			// Accepts an optional sign followed by digits only, with no decimal point or spaces.
			// Example: "-42" matches, while "4.2" and " 42" do not.
			return Regex.IsMatch(Input, @"^[+-]?\d*$");
		}

		/// <summary>
		/// 判断是否是小数
		/// </summary>
		public static bool IsDecimal(string Input)
		{
			if (Input == null || Input.Length == 0)
				return false;

			// Requires at least one digit before an optional single point: "3.14" and "3." match,
			// while ".5" and "1.2.3" do not.
			return Regex.IsMatch(Input, @"^[+-]?\d{1,}\.{0,1}\d*$"); // 小数还是不能判断很全面，这个表达式还是有不足之处
		}

		/// <summary>
		/// 是否是有效的 Email 格式
		/// </summary>
		public static bool IsEmail(string Email)
		{
			if (Email == null || Email.Length == 0)
				return false;
			// The local part is word characters joined by single '-' or '.', followed by '@'.
			// After it come alphanumeric labels joined by '.' or '-', ending in a '.' and a final
			// label, so two dots in a row never match.
			return Regex.IsMatch(Email, @"^\w+((-\w+)|(\.\w+))*\@[A-Za-z0-9]+((\.|-)[A-Za-z0-9]+)*\.[A-Za-z0-9]+$");
		}

		/// <summary>
		/// 检查是否有小写a-z，大写A-Z，数字0-9，下划线_以外的字符
		/// </summary>
		/// <param name="Input"></param>
		/// <returns></returns>
		public static bool CheckNoInAtoZ(string Input)
		{
			// Returns true when at least one character falls outside a-z, A-Z, 0-9 and '_'. So
			// "user_1" gives false and "user-1" gives true; a null Input throws from
			// Regex.IsMatch.
			return Regex.IsMatch(Input, "[^a-zA-Z0-9_]");
		}

		/// <summary>
		/// 将object类型字符串转换成string类型字符串的方法,并过滤左右空格
		/// </summary>
		public static string StringParse(object Input)
		{
			if (Input == null)
				return "";
			// Trims both ends; null becomes "".
			return Input.ToString().Trim();
		}

		/// <summary>
		/// 将object类型Request[]请求参数转换成string类型字符串的方法
		/// </summary>
		public static string QueryStringParse(string Input)
		{
			if (Input == null)
				return "";
			// HttpRequest's indexer searches the query string, form, cookies and server variables
			// for the name. A missing parameter gives "".
			if (HttpContext.Current.Request[Input] == null)
				return "";
			return HttpContext.Current.Request[Input];
		}

		/// <summary>
		/// 将object转换成Datetime型,如果转换不成功，那么返回时间1900年之前。
		/// </summary>
		public static System.DateTime DateTimeParse(object Input)
		{
			// Both null and text that Convert.ToDateTime cannot parse under the current culture
			// fall back to 1900-01-01 00:00:00, which callers can test for.
			if (Input == null)
				return System.Convert.ToDateTime("1900-01-01 00:00:00");
			else
			{
				System.DateTime dt;
				try
				{
					dt = System.Convert.ToDateTime(Input.ToString());
				}
				catch
				{
					dt = System.Convert.ToDateTime("1900-01-01 00:00:00");
				}
				return dt;
			}
		}

		/// <summary>
		/// 将string转换成Int的方法
		/// </summary>
		/// <param name="Input"></param>
		/// <returns></returns>
		public static int IntParse(string Input)
		{
			// Every character except digits is stripped, so "12a3" gives 123 and "3.7" gives 37.
			// The sign is seen only as the first character, so "$-5" gives 5. Values beyond Int32
			// saturate at Int32.MaxValue, negated when the sign is present.
			int nReturn = 0;
			if (Input == null)
				return 0;

			//是否以 - 号开始
			bool bIsLessZero = Input.StartsWith("-");

			//过滤所有数字之外的字符
			Input = Regex.Replace(Input, @"[^0-9]", "");

			//判断是否为空
			if (Input.Length == 0)
			{
				return 0;
			}

			// A 10-digit string is compared with "2147483647", and for digit strings of equal
			// length this order matches numeric order. Example: "3000000000" is greater and gives
			// Int32.MaxValue, while "2000000000" parses normally; more than 10 digits always
			// saturates.
			if (Input.Length >= 10)
			{
				if (Input.Length > 10 || Input.CompareTo(Int32.MaxValue.ToString()) > 0)
				{
					nReturn = Int32.MaxValue;
				}
				else
				{
					nReturn = Int32.Parse(Input);
				}
			}
			else
			{
				nReturn = Int32.Parse(Input);
			}

			if (bIsLessZero)
			{
				// Negation happens after clamping, so "-9999999999" gives -2147483647, never
				// Int32.MinValue.
				return nReturn * -1;
			}
			else
			{
				return nReturn;
			}
		}

		/// <summary>
		/// 将object类型转换成int类型的方法
		/// </summary>
		public static int IntParse(object Input)
		{
			if (Input == null)
				return 0;
			// An Int32 is returned as is and true gives 1. Everything else, including false, goes
			// through the string parser: false becomes "False", which has no digits and yields 0,
			// and a double 3.7 becomes "3.7" and yields 37.
			switch (Input.GetType().Name)
			{
				case "Int32":
					return int.Parse(Input.ToString());
				case "Boolean":
					if (System.Convert.ToBoolean(Input) == true)
						return 1;
					break;
			}
			return IntParse(Input.ToString());
		}

		/// <summary>
		/// 将object类型Request[]请求参数转换成int类型的方法
		/// </summary>
		public static int QueryIntParse(string Input)
		{
			if (Input == null)
				return 0;
			object value = HttpContext.Current.Request[Input];
			if (value == null)
				return 0;
			switch (value.GetType().Name)
			{
				case "Int32":
					return int.Parse(Input.ToString());
				case "Boolean":
					if (System.Convert.ToBoolean(value) == true)
						return 1;
					break;
			}
			// The parameter text is parsed by IntParse(string) with its digit filtering; a null
			// name or a missing parameter gives 0.
			return IntParse(value.ToString());
		}

		/// <summary>
		/// 将object类型值转换成bool类型的方法
		/// </summary>
		/// <param name="Input"></param>
		/// <returns></returns>
		public static bool BoolParse(object Input)
		{
			if (Input == null)
				return false;
			// An Int32 of 1 gives true and any other int gives false. A string is true only for
			// "true" in any case or exactly "1", and any other type, such as a long 1, gives
			// false.
			switch (Input.GetType().Name)
			{
				case "Int32":
					if (int.Parse(Input.ToString()) == 1)
						return true;
					break;
				case "Boolean":
					if (System.Convert.ToBoolean(Input) == true)
						return true;
					return false;
				case "String":
					if (Input.ToString().ToLower() == "true" || Input.ToString() == "1")
						return true;
					return false;
			}
			return false;
		}

		/// <summary>
		/// 将string类型转换成Long类型的方法
		/// </summary>
		/// <param name="Input"></param>
		/// <returns></returns>
		public static Int64 LongParse(string Input)
		{
			// Uses the same digit filtering and sign rule as IntParse(string), with Int64 limits.
			Int64 nReturn = 0;

			if (Input == null)
				return 0;

			//是否以 - 号开始
			bool bIsLessZero = Input.StartsWith("-");

			//过滤所有数字之外的字符
			Input = Regex.Replace(Input, @"[^0-9]", "");

			//判断是否为空
			if (Input.Length == 0)
			{
				return 0;
			}

			// Int64.MaxValue has 19 digits, and longer digit strings are cut to their first 19
			// before the comparison. So "99999999999999999999" gives Int64.MaxValue, while
			// "12345678901234567890" becomes 1234567890123456789.
			if (Input.Length >= Int64.MaxValue.ToString().Length)
			{
				Input = Input.Substring(0, Int64.MaxValue.ToString().Length);
				if (Input.CompareTo(Int64.MaxValue.ToString()) > 0)
				{
					nReturn = Int64.MaxValue;
				}
				else
				{
					nReturn = Int64.Parse(Input);
				}
			}
			else
			{
				nReturn = Int64.Parse(Input);
			}

			if (bIsLessZero)
			{
				return nReturn * -1;
			}
			else
			{
				return nReturn;
			}
		}

		/// <summary>
		/// 将object类型值转换成Int64类型的方法
		/// </summary>
		/// <param name="Input"></param>
		/// <returns></returns>
		public static Int64 LongParse(object Input)
		{
			if (Input == null)
				return 0;
			// Int32 and Int64 values convert directly and true gives 1; all other values go
			// through the string overload.
			switch (Input.GetType().Name)
			{
				case "Int32":
					return Int64.Parse(Input.ToString());
				case "Int64":
					return Int64.Parse(Input.ToString());
				case "Boolean":
					if (System.Convert.ToBoolean(Input) == true)
						return 1;
					break;
			}
			return LongParse(Input.ToString());
		}

		/// <summary>
		/// 比较两个字符串，忽略大小写，如果相同返回true
		/// </summary>
		/// <param name="firstSource"></param>
		/// <param name="SecondSource"></param>
		/// <returns></returns>
		public static bool CompareString(string firstSource, string SecondSource)
		{
			// Compares without regard to case by upper-casing both strings in the current culture;
			// a null argument throws.
			firstSource = firstSource.ToUpper();
			SecondSource = SecondSource.ToUpper();

			if (firstSource == SecondSource)
				return true;
			else
				return false;
		}

		/// <summary>
		/// 获取字符串长度，其中汉字是两个字符定义的
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static int GetStrLength(string source)
		{
			// ASCIIEncoding turns every non-ASCII character into '?' (byte 63), so such a
			// character counts twice. Example: "ab中" gives the bytes 97, 98, 63 and a length of 4;
			// a literal '?' also counts as 2.
			System.Text.ASCIIEncoding asc = new System.Text.ASCIIEncoding();
			byte[] bytes = asc.GetBytes(source);

			int nLength = 0;


			for (int i = 0; i < bytes.Length; i++)
			{
				if (bytes[i] == 63)
				{
					nLength++;
				}
				nLength++;
			}

			return nLength;
		}

		/// <summary>
		/// 截取字符串，去掉超过nLength后的那部分字符串，其中汉字是两个字符定义的
		/// </summary>
		/// <param name="source">要截取的字符串</param>
		/// <param name="len">截取长度</param>
		/// <returns></returns>
		public static string CutString(string source, int len)
		{
			// A char whose code is above 255 counts as width 2 and any other as 1. The cut ends at
			// the character where the running width first reaches len, and "..." is added only if
			// something was cut. If the total width never reaches len, the whole string is
			// returned.
			if (source == null) return "";
			int l = source.Length;  //原字符串长度	
			int curlen = 0;         //计算出的目前长度	
			int cutlen = l;  //设定的需要截取的长度
			int realcutlen = 0;		//实际需要截取的长度
			char[] ch = source.ToCharArray();
			for (int i = 0; i < ch.Length; i++)
			{
				if (Convert.ToInt32(ch[i]) > 255) curlen += 2;
				else
				{
					curlen += 1;
					realcutlen++;
				}

				// With an even len, the reaching character is kept only when the count of width-1
				// characters so far is even. "中文abc" with len 4: '文' reaches 4 with 0 such
				// characters, giving "中文...". "a中文" with len 2: '中' reaches 3 with 1, so the cut
				// falls before it, giving "a...". With an odd len, the reaching character is
				// always kept.
				if (curlen >= len)
				{
					if (len % 2 == 0)
					{
						if (realcutlen % 2 == 0) cutlen = i + 1;
						else cutlen = i;
					}
					else cutlen = i + 1;
					break;
				}
			}

			string temp = source.Substring(0, cutlen);
			if (source.Length > cutlen) return temp + "...";
			else return temp;
		}

		/// <summary>
		/// 查询字符串在一个字符串中出现的次数
		/// </summary>
		/// <param name="strOriginal">原字符串</param>
		/// <param name="strSymbol">字符串</param>
		/// <returns></returns>
		public static int GetStringCount(string strOriginal, string strSymbol)
		{
			int nCount = 0;
			// Counts overlapping ordinal matches: "aaa" with "aa" gives 2. A pattern longer than
			// the text gives 0, and null arguments throw.
			for (int i = 0; i < strOriginal.Length - strSymbol.Length + 1; i++)
			{
				if (strOriginal.Substring(i, strSymbol.Length) == strSymbol)
				{
					nCount++;
				}
			}

			return nCount;
		}

		/// <summary>
		/// 对字符串进行SQL验证，当含有',",-,+,&,<,>,<>都会去掉,返回值自动Trim处理
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static string GetSafeString(object source)
		{
			if (source == null) return "";

			// Converts the value with ToString and reuses the string overload.
			return GetSafeString(source.ToString());
		}

		/// <summary>
		/// 对字符串进行SQL验证，当含有',",-,+,&,<,>,<>都会去掉,返回值自动Trim处理
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static string GetSafeString(string source)
		{
			if (source != null)
			{
				// Removes each listed character everywhere and then trims the ends. Example: "
				// a'b-c+d " becomes "abcd".
				source = source.Replace("'", "");
				source = source.Replace("\"", "");
				source = source.Replace("-", "");
				source = source.Replace("+", "");
				source = source.Replace("&", "");
				source = source.Replace("<", "");
				source = source.Replace(">", "");
				source = source.Replace("<>", "");

				return source.Trim();
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// 剪切掉字符串
		/// </summary>
		/// <param name="source"></param>
		/// <param name="cutString"></param>
		/// <returns></returns>
		public static string CutLastString(string source, string cutString)
		{
			string strReturn = "";
			// LastIndexOf finds the last occurrence, and the length check confirms that it ends
			// the string, so cutString is removed only as an exact suffix. Example: "北京市" with "市"
			// gives "北京", while "市中心" stays unchanged.
			int intPos = source.LastIndexOf(cutString);

			if (intPos >= 0 && cutString.Length == source.Length - intPos)
			{
				strReturn = source.Substring(0, intPos);
			}
			else
			{
				strReturn = source;
			}

			return strReturn;
		}

		/// <summary>
		/// 剪切掉地区
		/// </summary>
		/// <param name="source"></param>
		/// <param name="iType"></param>
		/// <returns></returns>
		public static string CutDistrict(string source, int iType)
		{
			string strReturn = source;
			// Each suffix is tried once, in this order, against the already-cut result. The longer
			// names come before "自治区", so "广西壮族自治区" loses all of "壮族自治区" and becomes "广西".
			string strSymbol = "省|市|壮族自治区|回族自治区|维吾尔自治区|自治区|特别行政区";
			string[] dArray = strSymbol.Split('|');


			foreach (string strEach in dArray)
			{
				strReturn = ComStringHelper.CutLastString(strReturn, strEach);
			}

			return strReturn;
		}

		/// <summary>
		/// 把Html格式转换成纯文本格式
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static string RegStripHtml(string source)
		{
			string strReturn;

			// Removes anything shaped like an opening or closing tag, along with its attributes.
			// It then deletes all whitespace instead of collapsing it, so "<p>a b</p>" becomes
			// "ab".
			string strRegexHtml = @"<\s*(\S+)(\s[^>]*)?>";
			strReturn = Regex.Replace(source, strRegexHtml, string.Empty, RegexOptions.Compiled);

			strReturn = Regex.Replace(strReturn, @"\s+", string.Empty, RegexOptions.Compiled);

			return strReturn;
		}

		/// <summary>
		/// 高亮显示查询的字符
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static string OutHighlightText(string source, string findstr, string cssclass)
		{
			if (findstr != "")
			{
				// Wraps every case-sensitive occurrence of findstr in a span with the given class,
				// inserting findstr and cssclass into the HTML as given. An empty findstr leaves
				// source unchanged.
				string replacestring = "<span class=\"" + cssclass + "\">%s</span>";
				source = source.Replace(findstr, replacestring.Replace("%s", findstr));
			}
			return source;
		}

		/// <summary> 
		///  数字转换为汉语大写（字符串数字） 
		/// </summary> 
		public string GetUpper(string numstr)
		{
			// Text that Convert.ToDecimal cannot read in the current culture returns the fixed
			// error text instead of throwing.
			try
			{
				decimal num = Convert.ToDecimal(numstr);
				return GetUpper(num);
			}
			catch
			{
				return "非数字形式！";
			}

		}

		/// <summary> 
		///   数字转换为汉语大写（整数左边大于15位溢出,小数溢出直接舍去,小数只保留小数点后两位） 
		/// </summary> 
		public string GetUpper(int numint)
		{
			try
			{
				decimal num = Convert.ToDecimal(numint);
				return GetUpper(num);
			}
			catch
			{
				return "非数字形式！";
			}
		}

		/// <summary> 
		///   数字转换为汉语大写（整数左边大于15位溢出,小数溢出直接舍去,小数只保留小数点后两位） 
		/// </summary> 
		public string GetUpper(decimal num)
		{
			// Treats the number as a currency amount: the absolute value is rounded to 2 decimals
			// and turned into whole cents, so the sign is dropped. Each digit of the cent string
			// is paired with one unit taken from the right-hand end of Dixie. A cent string of
			// more than 15 digits, meaning an integer part of 10^13 or more, returns the overflow
			// text.
			string HanZi = "零壹贰叁肆伍陆柒捌玖";
			string Dixie = "万仟佰拾亿仟佰拾万仟佰拾元角分";
			string PostChar = "";
			string GetChar = "";
			string NumChar = "";
			int i, IntLeng;
			string TmpHan = "";
			string TmpDixie = "";
			int nZeroCount = 0;
			num = System.Math.Round(System.Math.Abs(num), 2);
			GetChar = ((long)(num * 100)).ToString();
			IntLeng = GetChar.Length;
			if (IntLeng > 15)
				return "溢出";
			// Keeps the last IntLeng units, so the final digit pairs with 分 and the third digit
			// from the right pairs with 元. Example: 1005.5 gives the cents "100550", an IntLeng of
			// 6 and the units "仟佰拾元角分".
			Dixie = Dixie.Substring(15 - IntLeng);
			for (i = 0; i < IntLeng; i++)
			{
				PostChar = GetChar.Substring(i, 1);
				int nDigit = System.Convert.ToInt32(PostChar);
				// These are the 元, 万 and 亿 positions, at 3, 7, 11 and 15 digits from the right.
				// Their unit is written even for a 0 digit unless three or more zeros are pending,
				// so an all-zero section prints no bare unit. nZeroCount counts the zeros not yet
				// printed, so a single "零" goes before the next non-zero digit.
				if (i == IntLeng - 3 || i == IntLeng - 7 || i == IntLeng - 11 
					|| i == IntLeng - 15)
				{
					if (PostChar != "0" && nZeroCount != 0)
					{
						TmpHan = "零" + HanZi.Substring(nDigit, 1);
						TmpDixie = Dixie.Substring(i, 1);
						nZeroCount = 0;
					}
					else if (PostChar != "0" && nZeroCount == 0)
					{
						TmpHan = HanZi.Substring(nDigit, 1);
						TmpDixie = Dixie.Substring(i, 1);
						nZeroCount = 0;
					}
					else if (PostChar == "0" && nZeroCount >= 3)
					{
						TmpHan = "";
						TmpDixie = "";
						nZeroCount += 1;
					}
					else if (IntLeng >= 11)
					{
						TmpHan = "";
						TmpDixie = Dixie.Substring(i, 1);
						nZeroCount += 1;
					}
					else
					{
						TmpHan = "";
						TmpDixie = Dixie.Substring(i, 1);
						nZeroCount += 1;
					}
				}
				else
				{
					//如果数据为0,且不是“亿”“万”“元”，则该处数字及单位均不显示，只记数
					if (PostChar == "0")
					{
						TmpHan = "";
						TmpDixie = "";
						nZeroCount += 1;
					}
					//如果数据不为0,且前面有零，则该处显示“零”、汉字及单位
					else if (PostChar != "0" && nZeroCount != 0)
					{
						TmpHan = "零" + HanZi.Substring(nDigit, 1);
						TmpDixie = Dixie.Substring(i, 1);
						nZeroCount = 0;
					}
					//如果数据不为0,且前面无零，则该处显示汉字及单位
					else
					{
						TmpHan = HanZi.Substring(nDigit, 1);
						TmpDixie = Dixie.Substring(i, 1);
						nZeroCount = 0;
					}
				}
				// 亿 and 元 are written back even when a run of zeros cleared them above. Trace of
				// 100000000: the cents have 11 digits, 万 is skipped after three pending zeros, 元
				// is restored here, and the result is "壹亿元整".
				if (i == IntLeng - 11 || i == IntLeng - 3)
				{
					TmpDixie = Dixie.Substring(i, 1);
				}
				// Pieces add up from left to right. For 1005.5 the steps are 壹仟, two zeros
				// counted, then 零伍元 and 伍角, giving "壹仟零伍元伍角".
				NumChar = NumChar + TmpHan + TmpDixie;
				//到了最后
				if (i == IntLeng - 1 && PostChar == "0")
				{
					// A 0 in the 分 place appends 整, so 1005.5 ends in "伍角整" and 12 gives "壹拾贰元整".
					NumChar += '整';
				}
			}
			if (num == 0)
			{
				// For zero the loop produces only "整", so the full text is set here.
				NumChar = "零元整";
			}
			return NumChar;
		}

			/// <summary>
			/// 将string转换成Date的方法
			/// </summary>
			/// <param name="Input"></param>
			/// <returns></returns>
		public static System.DateTime DateParse(string Input)
		{
			DateTime getDate;
			// When Input is null or not exactly yyyy-MM-dd, TryParseExact leaves DateTime.MinValue
			// in the out value, so callers detect failure by comparing against it.
			DateTime.TryParseExact(Input, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out getDate);
			
			return getDate;
		}

  		/// <summary>
		/// 将object类型Request[]请求参数转换成DateTime类型的方法，参数为空或不是yyyy-MM-dd格式时返回DateTime.MinValue
		/// </summary>
		public static System.DateTime QueryDateParse(string Input)
		{
			// Uses the same exact yyyy-MM-dd rule as DateParse on the current request's value; a
			// missing, empty or wrongly formatted value, such as a one-digit month, returns
			// DateTime.MinValue.
			if (Input == null)
				return DateTime.MinValue;
			if (HttpContext.Current.Request[Input] == null)
				return DateTime.MinValue;

			string query = HttpContext.Current.Request[Input];

			if (query == "")
				return DateTime.MinValue;

			DateTime getDate;
			bool result = DateTime.TryParseExact(query, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out getDate);
			if (result)
			{
				return getDate;
			}
			else
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// 时间转换成标准串,e.g.yyyymmddhhmmssffff,方便时间记录形成文件名称
		/// </summary>
		/// <param name="nType"></param>
		/// <returns></returns>
		public static string DateTimeToString(String nType)
		{
			string strReturn = "";

			// Each code adds finer parts of the current local time after a yyyy prefix. "" acts
			// like "s", and any other code returns "". The invariant culture keeps the digits
			// independent of the server culture, so "d" gives 8 digits and "f" gives 18, including
			// four digits of fractional seconds.
			if (nType == "y")
				strReturn = System.DateTime.Now.ToString("yyyy", System.Globalization.DateTimeFormatInfo.InvariantInfo);
			if (nType == "M")
				strReturn = System.DateTime.Now.ToString("yyyyMM", System.Globalization.DateTimeFormatInfo.InvariantInfo);
			if (nType == "d")
				strReturn = System.DateTime.Now.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
			if (nType == "H")
				strReturn = System.DateTime.Now.ToString("yyyyMMddHH", System.Globalization.DateTimeFormatInfo.InvariantInfo);
			if (nType == "m")
				strReturn = System.DateTime.Now.ToString("yyyyMMddHHmm", System.Globalization.DateTimeFormatInfo.InvariantInfo);
			if (nType == "s")
				strReturn = System.DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
			if (nType == "f")
				strReturn = System.DateTime.Now.ToString("yyyyMMddHHmmssffff", System.Globalization.DateTimeFormatInfo.InvariantInfo);
			if (nType == "")
				strReturn = System.DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo);

			return strReturn;
		}

		/// <summary>
		/// 将数字转换成大写汉字 0-9
		/// </summary>
		/// <param name="num"></param>
		/// <returns></returns>
		public static string numtoUpper(int num)
		{
			// Maps each decimal digit to a Chinese numeral, using 〇 for zero and adding no place
			// units: 305 gives "三〇五". A negative number's '-' cannot be converted by ToInt16 and
			// throws.
			string digits = num.ToString();
			string result = "";
			int digit;
			for (int i = 0; i < digits.Length; i++)
			{
				digit = System.Convert.ToInt16(digits[i].ToString());
				switch (digit)
				{
					case 0:
						result += "〇";
						break;
					case 1:
						result += "一";
						break;
					case 2:
						result += "二";
						break;
					case 3:
						result += "三";
						break;
					case 4:
						result += "四";
						break;
					case 5:
						result += "五";
						break;
					case 6:
						result += "六";
						break;
					case 7:
						result += "七";
						break;
					case 8:
						result += "八";
						break;
					default:
						result += "九";
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// 月份转换成大写
		/// </summary>
		/// <param name="month"></param>
		/// <returns></returns>
		public static string monthtoUpper(int month)
		{
			// Months 1 to 9 go through numtoUpper, 10 gives "十", and 11 and 12 give "十一" and "十二".
			if (month < 10)
			{
				return numtoUpper(month);
			}
			else if (month == 10)
			{
				return "十";
			}
			else
			{
				return "十" + numtoUpper(month - 10);
			}
		}

		/// <summary>
		/// 天换成大写
		/// </summary>
		/// <param name="day"></param>
		/// <returns></returns>
		public static string daytoUpper(int day)
		{
			// Days below 20 reuse the month form, as in "十九". From 20 on, the tens digit is
			// spelled before 十 and the units digit follows unless it is 0, so 20 gives "二十" and 31
			// gives "三十一".
			if (day < 20)
				return monthtoUpper(day);
			else
			{
				string dayText = day.ToString();
				if (dayText[1] == '0')
					return numtoUpper(System.Convert.ToInt16(dayText[0].ToString())) + "十";
				else
					return numtoUpper(System.Convert.ToInt16(dayText[0].ToString())) + "十" + numtoUpper(System.Convert.ToInt16(dayText[1].ToString()));
			}
		}

		/// <summary>
		/// 日期格式化成大写
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public static string dateToUpper(System.DateTime date)
		{
			int year = date.Year;
			int month = date.Month;
			int day = date.Day;
			// Joins the parts with 年, 月 and 日. The year goes through numtoUpper and so is spelled
			// digit by digit, while the month and day use 十.
			return numtoUpper(year) + "年" + monthtoUpper(month) + "月" + daytoUpper(day) + "日";
		}

		#region 加密算法

		/// <summary>
		/// 对字符串使用MD5加密算法，不可逆
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static string MD5Encrypt(string source)
		{
			// Returns the MD5 digest as 32 upper-case hex characters; the same input always yields
			// the same result.
			return System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(source, "MD5").ToUpper();
		}

		/// <summary>
		/// 使用MD5加密算法，确保相同字符返回相同的值，过滤掉左右空格
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static string Encrypt(string source)
		{
			// Trimming first makes inputs that differ only in outer whitespace hash alike; a null
			// source throws.
			return MD5Encrypt(source.Trim());
		}

		/// <summary>
		/// 对字符串使用自定义加密算法解密，解密方式与EncryptSite加密方式配对对应
		/// </summary>
		/// <param name="source">加密后的字符</param>
		/// <returns>返回解密后的字符</returns>
		public static string DecryptSpecial(string source)
		{
			// Reverses EncryptSite and needs the same key. The input is hex at two characters per
			// byte: the first pair is the seed and each later pair is one encoded byte.
			string strKey = "YOUR_SITE_KEY";	//解密密钥，可以改，不过与EncryptSite密钥相同
			int intKeyLen = strKey.Length;
			int intKeyIndex = 0;
			int intSrc = 0;
			int intTemp = 0;
			int intPos = 0;
			System.Collections.Generic.List<byte> bytResult = new System.Collections.Generic.List<byte>();

			int intPrev = Convert.ToInt32(source.Substring(0, 2), 16);

			for (intPos = 2; intPos < source.Length; intPos = intPos + 2)
			{
				intSrc = Convert.ToInt32(source.Substring(intPos, 2), 16);
				if (intKeyIndex < intKeyLen)
				{
					intKeyIndex++;
				}
				else
				{
					intKeyIndex = 1;
				}
				// Undoes the XOR with the key character, which cycles through the key from index 0
				// in step with EncryptSite.
				intTemp = intSrc ^ strKey[intKeyIndex - 1];

				// Undoes the addition of the previous byte modulo 255. Example: an XOR result of 5
				// with a previous byte of 200 gives 255 + 5 - 200 = 60, and (60 + 200) % 255 is 5
				// again.
				if (intTemp <= intPrev)
				{
					intTemp = 255 + intTemp - intPrev;
				}
				else
				{
					intTemp = intTemp - intPrev;
				}

				bytResult.Add((byte)intTemp);
				// Chains on the encoded byte as read, just as EncryptSite chains on its own
				// output.
				intPrev = intSrc;
			}
			return System.Text.Encoding.UTF8.GetString(bytResult.ToArray());
		}

		/// <summary>
		/// 对字符串使用自定义加密算法加密，返回值为十六进制字符串
		/// </summary>
		/// <param name="source">需要加密的字符</param>
		/// <returns>加密后的字符</returns>
		public static string EncryptSite(string source)
		{
			// Output starts with a random seed byte, so the same text encodes differently on each
			// call. Each UTF-8 byte is then shifted by the previous output byte modulo 255, XORed
			// with the next key character, and written as two upper-case hex digits.
			string strKey = "YOUR_SITE_KEY";
			int intKeyLen = strKey.Length;
			int intKeyIndex = 0;
			int intSrc = 0;
			int intTemp = 0;
			int intRand = 0;
			string strResult = "";
			System.Random rnd = new Random();
			// Next(256) gives a value from 0 to 255. Padding to two digits keeps every byte
			// exactly two hex characters long, which DecryptSpecial depends on when it reads
			// pairs.
			intRand = rnd.Next(256);
			strResult = Convert.ToString(intRand, 16);
			if (strResult.Length < 2)
			{
				strResult = "0" + strResult;
			}

			byte[] bytSource = System.Text.Encoding.UTF8.GetBytes(source); //按UTF-8字节加密，汉字也可还原
			for (int i = 0; i < bytSource.Length; i++)
			{
				// intRand holds the seed for the first byte and the previous output byte after
				// that; it is updated at the end of the loop.
				intSrc = (bytSource[i] + intRand) % 255;
				if (intKeyIndex < intKeyLen)
				{
					intKeyIndex++;
				}
				else
				{
					intKeyIndex = 1;
				}
				intTemp = strKey[intKeyIndex - 1];
				intSrc = intSrc ^ intTemp;

				string strTemp = Convert.ToString(intSrc, 16);
				if (strTemp.Length < 2)
				{
					strTemp = "0" + strTemp;
				}
				strResult = strResult + strTemp;

				intRand = intSrc;
			}
			strResult = strResult.ToUpper();

			return strResult;
		}

		/// <summary>
		/// 获取指定个数的随机字符，由大写英文字母和数字组成
		/// </summary>
		/// <param name="nLength"></param>
		/// <returns></returns>
		public static string RndCharsCode(int nLength)
		{
			string strReturn = "";

			// These 33 symbols are the digits and the upper-case letters without I, O and Z.
			char[] array = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y' };

			using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
			{
				byte[] buffer = new byte[4];
				for (int i = 0; i <= nLength - 1; i++)
				{
					rng.GetBytes(buffer);
					// Four random bytes form a uint, which is reduced modulo 33 to pick an index.
					// An nLength of 0 or less returns "".
					strReturn += array[BitConverter.ToUInt32(buffer, 0) % (uint)array.Length];
				}
			}

			return strReturn;
		}
		#endregion

		/// <summary>
		/// 过滤SQL语句，防止SQL注入
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static string FilterSql(string source)
		{
			// Doubles single quotes and turns ", |, ;, (, ) and -- into full-width look-alikes. It
			// then deletes "Exec" in any case and splits xp_, sp_ and 0x with a space. The value
			// itself changes, for example "a;b" becomes "a；b", so applying it to a whole statement
			// alters the statement too. A null source throws.
			source = source.Replace("'", "''");
			source = source.Replace("\"", "“");
			source = source.Replace("|", "｜");
			source = source.Replace(";", "；");
			source = source.Replace("(", "（");
			source = source.Replace(")", "）");
			source = source.Replace("--", "－－");
			source = Regex.Replace(source, "Exec", "", RegexOptions.IgnoreCase);
			source = Regex.Replace(source, "Execute", "", RegexOptions.IgnoreCase);
			source = Regex.Replace(source, "xp_", "x p_", RegexOptions.IgnoreCase);
			source = Regex.Replace(source, "sp_", "s p_", RegexOptions.IgnoreCase);
			source = Regex.Replace(source, "0x", "0 x", RegexOptions.IgnoreCase);

			return source;
		}

		/// <summary>
		/// 以“,”分割的字符串中是否包含指定的字符，或者以“,”分割的字符串中的字符是否包含单独的指定字符
		/// </summary>
		/// <param name="nSource"></param>
		/// <param name="nIncludeValue"></param>
		/// <returns></returns>
		public static bool ifIncludeInString(string nSource, string nIncludeValue)
		{
			bool ifIncluded = false;
			// Trims the whole list, splits it on commas and compares each piece with nIncludeValue
			// without regard to case. The pieces are not trimmed one by one, so "a, b" contains
			// "a" but not "b".
			string[] str = nSource.Trim().Split(',');
			if (str.Length >= 0)
			{
				for (int i = 0; i < str.Length; i++)
				{
					if (ComStringHelper.CompareString(str[i], nIncludeValue))
					{
						ifIncluded = true;
					}
				}
			}
			else
			{
				ifIncluded = false;
			}

			return ifIncluded;
		}
	}
}
