/*
 * One Account row. Dapper maps columns to these properties by name, and the repository SQL binds
 * them as @ parameters.
 */
using System;

namespace Model
{
    public class Account
    {
        public string Account_UserName { get; set; }
        /// <summary>
        /// checkLogin compares this value with the lowercase MD5 hex of the password that was
        /// entered.
        /// </summary>
        public string Account_Password { get; set; }
        public string Account_Email { get; set; }
        public DateTime Account_Date_Created { get; set; }
        public int Account_Role { get; set; }
    }
}
