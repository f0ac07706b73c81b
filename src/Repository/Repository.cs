/*
 * Static data access over the SQLite database named by the "Exam" connection string, through
 * Dapper. Database supplies two helpers: query opens a new connection for each call and buffers
 * every row into a list, and execute runs a write and returns the number of affected rows, turning
 * any exception into 0. Each Repository_ class wraps fixed, parameterised SQL for one table. It
 * passes either a model object or an anonymous object whose property names match the @
 * placeholders. Writes report success only through that count.
 */
using Dapper;
using Model;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Utilities;
using static Repository.Database;

namespace Repository
{
    public static class Database
    {
        /// <summary>
        /// Read once, on first use of the class. A missing "Exam" entry makes the indexer return
        /// null, so the .ConnectionString access throws and type initialisation fails.
        /// </summary>
        private static string connectionString = ConfigurationManager.ConnectionStrings["Exam"].ConnectionString;

        /// <summary>
        /// Dapper opens the closed connection itself, and ToList reads every row before the using
        /// block disposes the connection. No matching rows gives an empty list, never null.
        /// </summary>
        public static List<T> query<T>(string sql, object parameters = null)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                return connection.Query<T>(sql, parameters).ToList();
            }
        }

        //return the number of changed rows, 0 if the write fails
        public static int execute(string sql, object parameters)
        {
            // The try also covers opening the connection, so a bad database path, a constraint
            // violation and an UPDATE or DELETE that matched no rows all come back as 0.
            try
            {
                using (SqliteConnection connection = new SqliteConnection(connectionString))
                {
                    return connection.Execute(sql, parameters);
                }
            }
            catch
            {
                return 0;
            }
        }
    }

    public static class Repository_Account
    {
        /// <summary>
        /// Returns 1 only when the user exists and the stored password equals the MD5 hex of the
        /// given password; an unknown user and a wrong password both give 0.
        /// </summary>
        public static int checkLogin(string username, string password)
        {
            Account account = getAccount(username);
            return account != null && account.Account_Password == Extra.ToMD5(password) ? 1 : 0;
        }

        public static int checkExistUsername(string username)
        {
            return getAccount(username) != null ? 1 : 0;
        }

        public static Account getAccount(string username)
        {
            // FirstOrDefault gives null when no row has this user name.
            return query<Account>("SELECT * FROM Account WHERE Account_UserName = @username", new { username }).FirstOrDefault();
        }

        public static int updateAccount(Account account)
        {
            // The user name only selects the row, and Account_Date_Created is left as stored. The
            // password is written exactly as given, with no hashing here.
            return execute("UPDATE Account SET Account_Email = @Account_Email, Account_Password = @Account_Password, Account_Role = @Account_Role WHERE Account_UserName = @Account_UserName", account);
        }

        public static int addAccount(Account account)
        {
            // Positional insert, so the five values must follow the table's column order, from
            // Account_UserName first to Account_Role last.
            return execute("INSERT INTO Account VALUES (@Account_UserName, @Account_Password, @Account_Email, @Account_Date_Created, @Account_Role)", account);
        }

        public static int deleteAccount(Account account)
        {
            return execute("DELETE FROM Account WHERE Account_UserName = @Account_UserName", account);
        }

        /// <summary>
        /// Returns the stored Account_Role, or 0 for an unknown user, so 0 also means no account.
        /// </summary>
        public static int Decentralize(string username)
        {
            Account account = getAccount(username);
            return account != null ? account.Account_Role : 0;
        }
    }

    public static class Repository_Bypass_Exam
    {
        public static List<Bypass_Exam> selectAllBypassExams()
        {
            return query<Bypass_Exam>("SELECT * FROM Bypass_Exam");
        }

        public static List<Bypass_Exam> findBypassExams(string textNeedFind)
        {
            // instr gives the 1-based position of the text, or 0 when it is absent, so a row
            // matches when either column contains the text anywhere. The match is case-sensitive;
            // for example, "ill" matches the reason "still ill".
            return query<Bypass_Exam>("SELECT * FROM Bypass_Exam WHERE instr(Bypass_Exam_UserName, @textNeedFind) OR instr(Bypass_Exam_Reason, @textNeedFind)", new { textNeedFind });
        }

        public static Bypass_Exam getBypassExam(string username)
        {
            return query<Bypass_Exam>("SELECT * FROM Bypass_Exam WHERE Bypass_Exam_UserName = @username", new { username }).FirstOrDefault();
        }

        public static int deleteBypassExam(Bypass_Exam bypassExam)
        {
            return execute("DELETE FROM Bypass_Exam WHERE Bypass_Exam_UserName = @Bypass_Exam_UserName", bypassExam);
        }
    }

    public static class Repository_Exam_Answer
    {
        public static List<Exam_Answer> getAnswersFromQuestion(int questionId)
        {
            // No ORDER BY, so the answers come back in whatever order SQLite returns them.
            return query<Exam_Answer>("SELECT * FROM Exam_Answer WHERE Exam_Question_Id = @questionId", new { questionId });
        }

        public static int updateAnswer(Exam_Answer answer)
        {
            // Changing Exam_Question_Id here moves the answer to another question.
            return execute("UPDATE Exam_Answer SET Exam_Question_Id = @Exam_Question_Id, Exam_Answer_Content = @Exam_Answer_Content, Exam_Answer_IsCorrect = @Exam_Answer_IsCorrect WHERE Exam_Answer_Id = @Exam_Answer_Id", answer);
        }

        public static int addAnswer(Exam_Answer answer)
        {
            return execute("INSERT INTO Exam_Answer VALUES (NULL, @Exam_Question_Id, @Exam_Answer_Content, @Exam_Answer_IsCorrect)", answer);
        }
    }

    public static class Repository_Exam_Question
    {
        public static List<Exam_Question> getAllQuestions()
        {
            return query<Exam_Question>("SELECT * FROM Exam_Question");
        }

        public static Exam_Question getQuestion(int id)
        {
            return query<Exam_Question>("SELECT * FROM Exam_Question WHERE Exam_Question_Id = @id", new { id }).FirstOrDefault();
        }

        public static int updateQuestion(Exam_Question question)
        {
            // Only the content changes; an id with no row returns 0.
            return execute("UPDATE Exam_Question SET Exam_Question_Content = @Exam_Question_Content WHERE Exam_Question_Id = @Exam_Question_Id", question);
        }

        public static int addQuestion(Exam_Question question)
        {
            return execute("INSERT INTO Exam_Question VALUES (NULL, @Exam_Question_Content)", question);
        }

        public static int deleteQuestion(Exam_Question question)
        {
            // Deletes by id only; answers that point at this question are not touched here.
            return execute("DELETE FROM Exam_Question WHERE Exam_Question_Id = @Exam_Question_Id", question);
        }
    }

    public static class Repository_Exam_Result
    {
        public static List<Exam_Result> getAllResults()
        {
            return query<Exam_Result>("SELECT * FROM Exam_Result");
        }
    }

    public static class Repository_Feedback
    {
        public static List<Feedback> getAllFeedbacks()
        {
            return query<Feedback>("SELECT * FROM Feedback");
        }

        public static Feedback getFeedback(int idFeedback)
        {
            // Null when no feedback has this id.
            return query<Feedback>("SELECT * FROM Feedback WHERE Feedback_Id = @idFeedback", new { idFeedback }).FirstOrDefault();
        }

        public static int addFeedback(Feedback feedback)
        {
            // Positional insert: the NULL id comes first, then the user name and the content.
            return execute("INSERT INTO Feedback VALUES (NULL, @Feedback_UserName, @Feedback_Content)", feedback);
        }
    }
}
