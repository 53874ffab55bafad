/*
 * Checks an admin login against tbAdminUser and, on success, fills the ASP.NET session with the
 * user's identity and per-column permission flags. LoginValidate finds the account by name,
 * compares the stored password with the encrypted input, rejects disabled accounts, then loads
 * permissions through AuthorizationArray from the user's own rows or from each enabled group
 * listed in GroupID. Every outcome is logged through BusEventLogRule and returned as a fixed
 * status string.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using Branovo.DataModel;
using Branovo.Common;
using Branovo.Business.CommonRule; 
namespace Branovo.Business.Login
{
	/// <summary>
	/// Summary description for Login.
	/// </summary>
	public class BusLoginRule : ComSqlBase
	{		
		/// <summary>
		/// 根据用户名和密码验证登录
		/// </summary>
		/// <param name="admin"></param>
		/// <returns></returns>
		public string LoginValidate(DmAdminUser admin)
		{
			DataSet ds=new DataSet();
			// The lookup uses UserName only; the password is compared in code afterwards, which is
			// how a wrong name and a wrong password give different results.
			string sqlLoginValidate = "select  top 1 userID,userName,password,GroupOrUser,GroupID,TrueName,State from tbAdminUser where username=@userName";
			SqlParameter[] parameters = { new SqlParameter("@userName",admin.UserName)
                                   };
			ds=ExecuteDataSetSql(sqlLoginValidate,parameters);
			if(object.Equals(ds,null) || ds.Tables[0].Rows.Count==0)
			{					
				BusEventLogRule.WriteEvent("用户登录","("+admin.UserName+")用户名错误！");
				return "userNameError";
			}
			else
			{
				string strTemp=ds.Tables[0].Rows[0]["password"].ToString();
				int state=ComStringHelper.IntParse(ds.Tables[0].Rows[0]["State"].ToString());
				// The typed password goes through ComStringHelper.Encrypt before comparison, so
				// the stored value must be in the form Encrypt produces.
				if(ComStringHelper.CompareString(strTemp,(ComStringHelper.Encrypt(admin.Password))))	
				{
					// State 0 marks an account barred from login; any other value lets it in.
					if(state != 0)
					{
						// Login count and time are updated before permissions load, so they change
						// even if loading then throws.
						string sqlLoginTimes="update tbAdminUser set LoginTimes=LoginTimes+1,LoginDateTime=@LoginDateTime where UserName=@UserName";
						SqlParameter[] loginParameters = { new SqlParameter("@LoginDateTime",System.DateTime.Now),
						                                   new SqlParameter("@UserName",admin.UserName)
						                                 };
						ExecuteNonQuerySql2Int(sqlLoginTimes,loginParameters);										
						// GroupID "0" means the account uses its own permission rows; otherwise it
						// holds a comma-separated list of group account IDs.
						if(ds.Tables[0].Rows[0]["GroupID"].ToString()=="0")
						{
							AuthorizationArray(int.Parse(ds.Tables[0].Rows[0]["userID"].ToString()));
						}
						else
						{
							string GroupIDtemp = ds.Tables[0].Rows[0]["GroupID"].ToString().Trim();
							string[] GroupIDArray = GroupIDtemp.Split(',');
							if(GroupIDArray.Length>=0)
							{
								for(int i=0;i<GroupIDArray.Length;i++)
								{
									// For GroupID "3,7", with account 3 at State 1 and account 7
									// at State 0, only group 3's rows load. When several enabled
									// groups grant the same column, the last one listed overwrites
									// earlier session values.
									object obj=ExecuteScalarSql("select State from tbAdminUser where UserID="+ComStringHelper.IntParse(GroupIDArray[i]));
									if((!object.Equals(obj,null)) && ComStringHelper.IntParse(obj.ToString())==1)
									{
										AuthorizationArray(ComStringHelper.IntParse(GroupIDArray[i]));
									}
								}
							}
						}

						//GroupState即GroupOrUser 用户或组
						HttpContext.Current.Session["GroupOrUserSession"] = ds.Tables[0].Rows[0]["GroupOrUser"].ToString();
						//userName即登陆名
						HttpContext.Current.Session["UserNameSession"] = ds.Tables[0].Rows[0]["userName"].ToString();
						// Identity entries are set only after permissions load; GetSubColumnPower
						// and the event log later read UserNameSession.
						HttpContext.Current.Session["IsLoginSession"] = "yes";
						HttpContext.Current.Session["TrueNameSession"] = ds.Tables[0].Rows[0]["trueName"].ToString();
						BusEventLogRule.WriteEvent("用户登录","("+admin.UserName+")用户登录成功！");
						return "loginSuccess";
					}
					else
					{
						BusEventLogRule.WriteEvent("用户登录","("+admin.UserName+")此用户已禁止登录！");
						return "loginForbid";
					}
				}
				else
				{
					BusEventLogRule.WriteEvent("用户登录","("+admin.UserName+")用户密码错误！");
					return "passwordError";
				}
			}
		}		

		#region 登陆载入权限
		
		/// <summary>
		/// 载入用户权限
		/// </summary>
		/// <param name="UserID"></param>
		public void AuthorizationArray(int UserID)
		{			
			string sql="Select * from tbAuthorization where  UserID=@UserID";			
			DataSet ds=new DataSet();
            try
            {
                    SqlParameter[] parameters = { new SqlParameter("@UserID",UserID)
					                       };
                ds =ExecuteDataSetSql(sql, parameters);
                DataRow Drow;
                // Each row becomes five session entries keyed by ColumnID plus a letter: ColumnID
                // 12 gives "12r", "12w", "12m", "12d" and "12c", holding the Can values as
                // strings. Columns without a row are left untouched.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    Drow = ds.Tables[0].Rows[i];
                    HttpContext.Current.Session[Drow["ColumnID"] + "r"] = Drow["CanRead"].ToString();
                    HttpContext.Current.Session[Drow["ColumnID"] + "w"] = Drow["CanWrite"].ToString();
                    HttpContext.Current.Session[Drow["ColumnID"] + "m"] = Drow["CanModify"].ToString();
                    HttpContext.Current.Session[Drow["ColumnID"] + "d"] = Drow["CanDelete"].ToString();
                    HttpContext.Current.Session[Drow["ColumnID"] + "c"] = Drow["CanCheck"].ToString();

                }
            }
            catch(SqlException ex)
            {
                // A SqlException is rethrown as a plain Exception carrying only its message, and
                // the DataSet is disposed in either case.
                throw new Exception(ex.Message);
            }
            finally
            {
                ds.Dispose();
            }
		}
		#endregion
	}
}
