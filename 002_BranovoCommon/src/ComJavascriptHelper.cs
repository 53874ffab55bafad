/*
 * Writes the given script text, wrapped in a script element, straight into the current HTTP
 * response.
 */
using System.Web;

namespace Branovo.Common
{
	/// <summary>
	/// 向页面输出脚本
	/// </summary>
	public class ComJavascriptHelper
	{
		/// <summary>
		/// 在当前响应中写入一段脚本
		/// </summary>
		public static void InsertJs(string nScript)
		{
			HttpContext.Current.Response.Write("<script type=\"text/javascript\">" + nScript + "</script>");
		}
	}
}
