/*
 * Makes a new four-character code, stores it in session under "CheckCode" before drawing it into a
 * 64×24 GIF, and marks the response no-cache. This way each load yields a new code that matches
 * its image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;

namespace Web3._0
{
    /// <summary>
    /// 验证码：生成随机码存入 Session["CheckCode"]（Login.aspx、loginLarge.aspx 校验），以图片返回
    /// </summary>
    public class CheckCode : IHttpHandler, IRequiresSessionState
    {
        private const string Chars = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";

        public void ProcessRequest(HttpContext context)
        {
            byte[] bytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            char[] code = new char[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
                code[i] = Chars[bytes[i] % Chars.Length];
            context.Session["CheckCode"] = new string(code);

            using (Bitmap image = new Bitmap(64, 24))
            using (Graphics g = Graphics.FromImage(image))
            using (Font font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.White);
                g.DrawString(new string(code), font, Brushes.DarkBlue, 4, 3);
                image.Save(ms, ImageFormat.Gif);
                context.Response.ContentType = "image/gif";
                context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                context.Response.BinaryWrite(ms.ToArray());
            }
        }

        public bool IsReusable
        {
            get { return false; }
        }
    }
}
