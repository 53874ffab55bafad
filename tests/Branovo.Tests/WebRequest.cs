using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using Branovo.Business;
using Branovo.Business.AdminUser;

namespace Branovo.Tests
{
    /// <summary>
    /// 进程内测试用的 Web 请求上下文（HttpContext.Current 带 Session），数据库为 run.sh 启动的测试替身
    /// </summary>
    public static class WebRequest
    {
        /// <summary>
        /// Mono 的 System.Web 初次使用时把 ConfigurationManager 换成读 web.config 的 HttpConfigurationSystem，在测试进程里
        /// 它读不到 App.config（请求中映射应用路径时还会抛异常）：先让它换掉，再换回读 App.config 的配置系统
        /// </summary>
        static WebRequest()
        {
            RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
            MethodInfo nChange = typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static);
            Type nClient = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
            if (nChange != null && nClient != null)
                nChange.Invoke(null, new[] { Activator.CreateInstance(nClient, true) });
        }

        /// <summary>
        /// 开始一个新的请求，Session 为空；数据库没有用户时先初始化系统，同 Global.Application_Start
        /// </summary>
        public static HttpContext Begin(string nUrl = "http://127.0.0.1/Default.aspx")
        {
            Uri nUri = new Uri(nUrl);
            // 带 worker request 的请求，同真实请求一样有客户端地址（Mono 下无 worker request 时 UserHostAddress 为 null）
            HttpContext nContext = new HttpContext(new SimpleWorkerRequest("/", AppDomain.CurrentDomain.BaseDirectory, nUri.AbsolutePath.TrimStart('/'), nUri.Query.TrimStart('?'), new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(nContext, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = nContext;
            if (BusUserRule.GetUserList("", 1, 1) == null)
            {
                new BusInitSystemRule().InitSystemRuleInsert();
            }
            return nContext;
        }
    }
}
