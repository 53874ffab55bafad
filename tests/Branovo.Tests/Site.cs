using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Branovo.Tests
{
    /// <summary>
    /// 通过 HTTP 使用 run.sh 启动的网站（BASE_URL），一个实例即一个浏览器会话（Cookie）
    /// </summary>
    public class Site : IDisposable
    {
        public static readonly Uri BaseUrl = new Uri(Environment.GetEnvironmentVariable("BASE_URL") ?? "http://127.0.0.1:8080/");
        public readonly CookieContainer Cookies = new CookieContainer();
        private readonly HttpClient nClient;

        public Site()
        {
            // Redirects are not followed, so tests see the redirecting page's own answer and its
            // Location header.
            nClient = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false });
            nClient.Timeout = TimeSpan.FromMinutes(3); // Mono 第一次请求某页时要编译它
        }

        /// <summary>
        /// 以 webmaster 登录的会话（webmaster 通过所有权限检查）
        /// </summary>
        public static Site Webmaster()
        {
            Site nSite = new Site();
            Assert.Equal("ok", nSite.Login("webmaster", "123456"));
            return nSite;
        }

        /// <summary>
        /// 每次运行都不同的名称（数据库在多次运行间保留）
        /// </summary>
        public static string Unique(string nPrefix)
        {
            // Ten hex digits of a GUID are appended. For example, prefix "u" gives an 11-character
            // name.
            return nPrefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// 以 Default.aspx 的登录表单登录，返回页面的应答（ok 为成功）
        /// </summary>
        public string Login(string nUserName, string nPassword, string nValidateCode = "")
        {
            // isRemember is always sent as "0". Login_OkOpensMainFrameWithTheUsersName posts
            // without it to cover the unchecked box.
            return Post("Default.aspx", "type", "login", "userName", nUserName, "password", nPassword, "validateCode", nValidateCode, "isRemember", "0");
        }

        public string Get(string nUrl)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, new Uri(BaseUrl, nUrl)));
        }

        /// <summary>
        /// 提交表单，字段按 名称, 值, 名称, 值... 排列
        /// </summary>
        public string Post(string nUrl, params string[] nFields)
        {
            List<KeyValuePair<string, string>> nForm = new List<KeyValuePair<string, string>>();
            // Fields go in name/value pairs, and a trailing name without a value is dropped.
            for (int i = 0; i + 1 < nFields.Length; i += 2)
                nForm.Add(new KeyValuePair<string, string>(nFields[i], nFields[i + 1]));
            return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(BaseUrl, nUrl)) { Content = new FormUrlEncodedContent(nForm) });
        }

        public HttpResponseMessage Response { get; private set; }

        private string Send(HttpRequestMessage nRequest)
        {
            // Blocking on Result keeps the calls sequential. The last response is kept for header
            // checks.
            Response = nClient.SendAsync(nRequest).Result;
            // Answers are trimmed so tests can compare them directly with "ok", "1" and the like.
            return Response.Content.ReadAsStringAsync().Result.Trim();
        }

        public void Dispose()
        {
            nClient.Dispose();
        }
    }
}
