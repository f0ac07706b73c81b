/*
 * Credential helpers. randomPassword makes an 8-character alphanumeric password from cryptographic
 * random bytes. ToMD5 turns text into the lowercase hex digest that checkLogin compares with
 * stored passwords. SendPass mails a user name and password through the SmtpClient settings from
 * configuration.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;

namespace Utilities
{
    public static class Extra
    {
        private const string characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        public static string randomPassword()
        {
            byte[] bytes = new byte[8];
            new RNGCryptoServiceProvider().GetBytes(bytes);
            // Each byte picks characters[b % 62]; for example, byte 200 gives 200 % 62 = 14, which
            // is 'O'. Because 256 = 4 × 62 + 8, indexes 0 to 7 (A to H) each have five byte values
            // and the other indexes have four.
            return new string(bytes.Select(b => characters[b % characters.Length]).ToArray());
        }

        public static string ToMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                // ComputeHash gives 16 bytes, which BitConverter writes as dash-separated
                // uppercase hex pairs. Removing the dashes and lowering the case leaves 32
                // lowercase hex characters; for example, "a" becomes
                // 0cc175b9c0f1b6a831c399e269772661.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
            }
        }

        //host, port and sender come from Web.config
        public static void SendPass(string email, string username, string password)
        {
            using (SmtpClient client = new SmtpClient())
            using (MailMessage message = new MailMessage())
            {
                // To.Add throws on an empty or malformed address, and Send throws on SMTP failure.
                // Neither is caught here, so the caller sees the exception.
                message.To.Add(email);
                message.Subject = "Your account";
                message.Body = "Username: " + username + "\nPassword: " + password;
                client.Send(message);
            }
        }
    }
}
