/*
 * Handles a posted form that edits an admin user and replaces that user's per-column rights,
 * answering with a short status code instead of a page. After the session and column checks, the
 * form fields fill a DmAdminUser. A duplicate check runs, then the user record is modified, the
 * user's existing authorization rows are deleted, and one row per column is written from the
 * packed chkAll string. Each failing stage writes its own code (1 duplicate, 2 modify failed, 3
 * delete failed, 0 exception) and ends the response; success writes "1".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Branovo.DataModel;
using Branovo.Common;
using Branovo.Business.AdminUser;
using Branovo.Business.Column;
using Renrorel.UI.Manager.CommonClass;

namespace Renrorel.UI.Manager.AdminUser
{
    public class authorizationUpdate : System.Web.UI.Page
    {
        protected HtmlForm form1;

        /// <summary>
        /// Column that the rights check uses; the ColumnCode query value replaces it when given.
        /// </summary>
        protected int nColumnID = 0;
        protected string nColumnCode = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            SessionEntity.ValidSession();

            // A non-empty ColumnCode wins: the ID is looked up from it and overwrites the ColumnID
            // query value.
            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            if (nColumnCode != "")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }

            // Passes the resolved column and right letter "m" to the rights check; its return
            // value is not read here.
            OperatorRight.IsCodeRight(nColumnID, "m");

            bool blnIsRight = true;
            if (blnIsRight)
            {
                string strRights = "";
                DmAdminUser dmRole = new DmAdminUser();

                dmRole.UserID = ComStringHelper.IntParse(Request.Form["UserID"]);
                dmRole.UserName = ComStringHelper.StringParse(Request.Form["UserName"]);
                dmRole.TrueName = ComStringHelper.StringParse(Request.Form["TrueName"]);
                dmRole.Password = ComStringHelper.StringParse(Request.Form["Password"]);
                dmRole.GroupID = ComStringHelper.StringParse(Request.Form["GroupID"]);
                dmRole.OrganName = ComStringHelper.StringParse(Request.Form["OrganName"]);
                dmRole.OrganID = ComStringHelper.IntParse(Request.Form["OrganID"]);
                dmRole.Remark = ComStringHelper.StringParse(Request.Form["Remark"]);
                dmRole.Sort = ComStringHelper.IntParse(Request.Form["Sort"]);

                // chkAll packs groups separated by '*', each a column ID followed by right tokens.
                // For example, "*12,r,w,*15,m," becomes "12,r,w,*15,m" after the trims below.
                strRights = ComStringHelper.StringParse(Request.Form["chkAll"]);
                strRights = strRights.TrimStart('*').TrimEnd(',');


                #region  判断角色代码重复
                string strTemp = "";

                // A non-zero result is treated as a duplicate of the submitted user.
                int intIsDouble = BusAuthorization.IfAuthorizationUserDouble(dmRole);


                // An int is never null, so only the comparison with 0 decides here.
                if (!object.Equals(intIsDouble, null) && !object.Equals(intIsDouble, 0))
                {
                    strTemp = intIsDouble.ToString();
                }
                else
                {
                    strTemp = "";
                }


                if (strTemp != "")//如果存在
                {
                    Response.Write(1);
                    Response.End();
                }
                #endregion

                try
                {
                    // Only a return of exactly 1 counts as success; any other value writes 2.
                    int intResult = BusRoleRule.RoleModify(dmRole);//根据前面录入用户，来组合稍后的权限录入
                    if (intResult != 1)
                    {
                        Response.Write(2);
                        Response.End();
                    }
                    else
                    {
                        //取消该角色的权限
                        int intAuthorizationDel = BusAuthorization.AuthorizationDelete(dmRole);

                        // The old rights are removed before any new ones are written. If something
                        // fails after this point, the user keeps only the columns already written.
                        if (intAuthorizationDel != 1)
                        {
                            Response.Write(3);
                            Response.End();
                        }
                        //保存授权
                        string[] strColumnRights, strRightItems;
                        int intCodeCount;
                        int[] nColumnid, nR, nA, nM, nD, nC;
                        // Splitting on '*' gives one entry per column. "12,r,w,*15,m" yields
                        // "12,r,w," and "15,m". An empty strRights yields one empty entry, but the
                        // guard below skips the loop.
                        strColumnRights = strRights.TrimStart('*').TrimEnd(',').Split('*');
                        intCodeCount = strColumnRights.Length;//用户具有的权限数

                        // The six arrays run in parallel, so index i holds the column ID and its
                        // r/w/m/d/c flags.
                        nColumnid = new int[intCodeCount];
                        nR = new int[intCodeCount];
                        nA = new int[intCodeCount];
                        nM = new int[intCodeCount];
                        nD = new int[intCodeCount];
                        nC = new int[intCodeCount];

                        // Rights are written only when GroupID is "0" and the string is non-empty.
                        // Any other group is left with no rights after the delete.
                        if (dmRole.GroupID == "0" && strRights != "")
                        {
                            for (int i = 0; i < intCodeCount; i++)//前面有权限集合的话
                            {
                                // Splits on comma or space. "12,r,w," trims to "12,r,w" and
                                // becomes ["12","r","w"]. An empty token, such as one from
                                // "12,,r", makes Substring throw, which lands in the last catch.
                                strRightItems = strColumnRights[i].TrimEnd(',').Split(", ".ToCharArray());
                                // A non-numeric first token makes int.Parse throw, which ends in
                                // the general catch writing 0.
                                nColumnid[i] = int.Parse(strRightItems[0]);//获得栏目ID
                                nR[i] = 0;
                                nA[i] = 0;
                                nM[i] = 0;
                                nD[i] = 0;
                                nC[i] = 0;

                                // A group holding only a column ID writes no row for that column.
                                if (strRightItems.Length > 1)
                                {
                                    for (int j = 1; j < strRightItems.Length; j++)//对该栏目循环，
                                    {
                                        // Only the first letter of each token counts,
                                        // case-insensitively. "w" sets the add flag nA, other
                                        // letters are ignored, and repeated letters are harmless.
                                        switch (strRightItems[j].Substring(0, 1).ToLower())
                                        {
                                            case "r":
                                                nR[i] = 1;
                                                break;
                                            case "w":
                                                nA[i] = 1;
                                                break;
                                            case "m":
                                                nM[i] = 1;
                                                break;
                                            case "d":
                                                nD[i] = 1;
                                                break;
                                            case "c":
                                                nC[i] = 1;
                                                break;
                                        }
                                    }
                                    // The insert result is assigned but never checked, so "1" is
                                    // still written at the end.
                                    intResult = BusAuthorization.AuthorizationUpdate(dmRole.UserID, nColumnid[i], nR[i], nA[i], nM[i], nD[i], nC[i]);
                                }
                            }
                        }

                        Response.Write("1");
                        Response.End();
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    //Response.End 结束输出
                }
                catch
                {
                    // Writes 0 without calling Response.End.
                    Response.Write("0"); //保存出错
                }
            }
            else
            {
                Response.Write("5"); //没有权限
                Response.End();
            }
        }
    }
}
