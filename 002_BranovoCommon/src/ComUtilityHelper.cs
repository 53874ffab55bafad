/*
 * Sends one UTF-8 HTML mail through SMTP, logging in with the sender address and password, and
 * reports the outcome as a string: "1" on success, otherwise the exception message.
 */
using System;
using System.Net;
using System.Net.Configuration;
using System.Net.Mail;
using System.Text;
using System.Configuration;

namespace Branovo.Common
{
	/// <summary>
	/// 通用工具方法
	/// </summary>
	public class ComUtilityHelper
	{
		/// <summary>
		/// 发送 HTML 邮件，成功返回"1"，失败返回错误信息。
		/// 配置文件 system.net/mailSettings/smtp/network 中设置的服务器优先于传入的服务器。
		/// </summary>
		public static string SendSMTPEMail(string nServer, string nFrom, string nPassword, string nTo, string nSubject, string nBody)
		{
			try
			{
				SmtpSection nSmtpSection = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
				SmtpClient nClient = new SmtpClient(nServer);
				// A host set in the config section replaces nServer together with its port, and
				// nServer is then ignored.
				if (nSmtpSection != null && !string.IsNullOrEmpty(nSmtpSection.Network.Host))
				{
					nClient.Host = nSmtpSection.Network.Host;
					nClient.Port = nSmtpSection.Network.Port;
				}
				nClient.Credentials = new NetworkCredential(nFrom, nPassword);

				MailMessage nMessage = new MailMessage(nFrom, nTo, nSubject, nBody);
				nMessage.IsBodyHtml = true;
				nMessage.BodyEncoding = Encoding.UTF8;
				nMessage.SubjectEncoding = Encoding.UTF8;
				nClient.Send(nMessage);
				return "1";
			}
			catch (Exception ex)
			{
				// Every failure, including a malformed address rejected by MailMessage, is
				// returned rather than thrown, so callers must compare the result with "1".
				return ex.Message;
			}
		}
	}
}
