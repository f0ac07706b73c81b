/*
 * Implements the service contract as a stateless class: almost every operation forwards its
 * arguments to a static repository method and returns that result unchanged. Two areas add their
 * own logic. Account creation generates credentials before saving and emails them only after the
 * save succeeds. The avatar upload and delete operations work on files in one folder, and both
 * first pass the caller's file name through resolveAvatarPath so that no path outside that folder
 * is touched. The class holds no fields, so calls share no state and can arrive in any order.
 */
using Repository;
using Model;
using System;
using System.Collections.Generic;
using Utilities;
using System.IO;
using System.Web;
using System.Drawing;

namespace Service
{
    public class ServiceManager : IServiceManager
    {

        //Login
        public int checkLogin(string username, string password)
        {
            return Repository_Account.checkLogin(username, password);
        }

        //Account
        public int Decentralize(string username)
        {
            return Repository_Account.Decentralize(username);
        }

        //UserName

        public int checkExistUsername(string username)
        {
            return Repository_Account.checkExistUsername(username);
        }

        public Account getAccount(string username)
        {
            return Repository_Account.getAccount(username);
        }

        public int updateAccount(Account accountNeedChange)
        {
            return Repository_Account.updateAccount(accountNeedChange);
        }

        //return 1 if success, 0 if not
        public int addAccount(Account accountNeedSave)
        {
            // The user name is generated by the same random routine as the password, so any value
            // the caller put in Account_UserName is overwritten.
            accountNeedSave.Account_UserName = Extra.randomPassword();

            // The plain password is kept only in this local variable so it can be emailed; the
            // account stores only the Extra.ToMD5 result of it.
            string password = Extra.randomPassword();
            accountNeedSave.Account_Password = Extra.ToMD5(password);

            accountNeedSave.Account_Date_Created = DateTime.Now;

            int result = Repository_Account.addAccount(accountNeedSave);

            // Only a repository result of exactly 1 counts as success. Any other value returns 0
            // without sending mail, so the generated password is never delivered for an account
            // that was not saved.
            if (result == 1)
            {
                Extra.SendPass(accountNeedSave.Account_Email, accountNeedSave.Account_UserName, password);
                return 1;
            }

            else return 0;
        }

        public int deleteAccount(Account account)
        {
            return Repository_Account.deleteAccount(account);
        }

        //Image

        public bool Upload(byte[] imgBytes, string filename)
        {
            // Every failure returns false instead of throwing, including a MapPath failure, a
            // rejected path, bytes that do not decode as an image, and an error while saving.
            try
            {
                string path = System.Web.Hosting.HostingEnvironment.MapPath("~/Images/Avatars/");
                string destinationImg = resolveAvatarPath(path, filename);
                if (destinationImg == null)
                {
                    return false;
                }
                // Image.FromStream decodes the bytes, so a non-image payload throws here and ends
                // up as false. Both usings release the stream and the image even when Save throws.
                using (MemoryStream ms = new MemoryStream(imgBytes))
                using (Image file = Image.FromStream(ms))
                {
                    file.Save(destinationImg);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool Delete(string fileName)
        {
            try
            {
                string path = System.Web.Hosting.HostingEnvironment.MapPath("~/Images/Avatars/");
                string destinationImg = resolveAvatarPath(path, fileName);

                // Returns false both for a name rejected by resolveAvatarPath and for a file that
                // does not exist, so the caller cannot tell these two cases apart.
                if (destinationImg != null && File.Exists(destinationImg))
                {
                    File.Delete(destinationImg);
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Returns the absolute target path, or null when the name would lead outside the folder.
        /// Path.GetFullPath collapses ".." segments first. For example, "../x.png" resolves to the
        /// parent Images folder, fails the prefix check, and gives null.
        /// </summary>
        private static string resolveAvatarPath(string path, string fileName)
        {
            string basePath = Path.GetFullPath(path);
            // The trailing separator is added so that a sibling folder whose name only begins with
            // the same text, such as "Avatars2", does not pass the StartsWith check.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path + fileName);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return fullPath;
        }

        /////////////////////////////////////////////////////////////////////////About Bypass Exam
        //List Bypass Exam
        public List<Bypass_Exam> selectAllBypassExams()
        {
            // The Bypass_Exam, answer, question, result and feedback methods below add no checks
            // of their own: null arguments, empty lists and failure codes come straight from the
            // repositories.
            return Repository_Bypass_Exam.selectAllBypassExams();
        }

        //Find Bypass Exam
        public List<Bypass_Exam> findBypassExams(string textNeedFind)
        {
            return Repository_Bypass_Exam.findBypassExams(textNeedFind);
        }

        //Get Bypass Exam
        public Bypass_Exam getBypassExam(string username)
        {
            return Repository_Bypass_Exam.getBypassExam(username);
        }

        //Delete Bypass Exam
        public int deleteBypassExam(Bypass_Exam bypassExam)
        {
            return Repository_Bypass_Exam.deleteBypassExam(bypassExam);
        }

        ///////////////////////////////////////////////////////////////////////About exam answers
        //get all answer from question 
        public List<Exam_Answer> getAnswersFromQuestion(int questionId)
        {
            return Repository_Exam_Answer.getAnswersFromQuestion(questionId);
        }

        //update answer
        public int updateAnswer(Exam_Answer answerNeedChange)
        {
            return Repository_Exam_Answer.updateAnswer(answerNeedChange);
        }

        //add answer
        public int addAnswer(Exam_Answer answerNeedSave)
        {
            return Repository_Exam_Answer.addAnswer(answerNeedSave);
        }

        //////////////////////////////////////////////////////////////////////About ExamQuestions
        //get all question
        public List<Exam_Question> getAllQuestions()
        {
            return Repository_Exam_Question.getAllQuestions();
        }

        //get a question
        public Exam_Question getQuestion(int id)
        {
            return Repository_Exam_Question.getQuestion(id);

        }

        //update a question
        public int updateQuestion(Exam_Question questionNeedChange)
        {
            return Repository_Exam_Question.updateQuestion(questionNeedChange);

        }

        //add question
        public int addQuestion(Exam_Question questionNeedSave)
        {
            return Repository_Exam_Question.addQuestion(questionNeedSave);

        }

        //delete a question
        public int deleteQuestion(Exam_Question question)
        {
            return Repository_Exam_Question.deleteQuestion(question);
        }

        ///////////////////////////////////////////////////////////////////////  exam results
        //get all results in exam
        public List<Exam_Result> getAllResults()
        {
            return Repository_Exam_Result.getAllResults();
        }

        /////////////////////////////////////////////////////////////////////// FeedBack
        public List<Feedback> getAllFeedbacks()
        {
            return Repository_Feedback.getAllFeedbacks();
        }

        public Feedback getFeedback(int idFeedback)
        {
            return Repository_Feedback.getFeedback(idFeedback);
        }

        public int addFeedback(Feedback feedbackNeedSave)
        {
            return Repository_Feedback.addFeedback(feedbackNeedSave);
        }
    }
}
