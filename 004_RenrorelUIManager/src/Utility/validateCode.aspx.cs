/*
 * Creates a four-character code, stores it in Session["_ValidateCode"] and answers with the code
 * drawn on a 70×24 PNG.
 */
namespace Renrorel.UI.Manager.Utility
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using Branovo.Common;

    /// <summary>
    /// 登录验证码图片，验证码保存在 Session["_ValidateCode"]
    /// </summary>
    public class validateCode : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string nCode = ComStringHelper.RndCharsCode(4);
            Session["_ValidateCode"] = nCode;

            using (Bitmap nImage = new Bitmap(70, 24))
            using (Graphics nGraphics = Graphics.FromImage(nImage))
            using (Font nFont = new Font(FontFamily.GenericSansSerif, 13, FontStyle.Bold))
            using (MemoryStream nStream = new MemoryStream())
            {
                nGraphics.Clear(Color.White);
                nGraphics.DrawString(nCode, nFont, Brushes.DarkBlue, 4, 2);
                // Encoded into a MemoryStream first because GDI+ needs a seekable stream for PNG,
                // which the response stream is not.
                nImage.Save(nStream, ImageFormat.Png);

                Response.Clear();
                Response.ContentType = "image/png";
                // No-store keeps the browser from reusing an old image whose code no longer
                // matches the session.
                Response.Cache.SetNoStore();
                Response.BinaryWrite(nStream.ToArray());
                Response.End();
            }
        }
    }
}
