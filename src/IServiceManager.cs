using Model;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace Service
{
    /// <summary>
    /// Every method here is exposed to remote clients through WCF, so renaming one or changing its
    /// parameters or return type changes the contract that existing clients rely on.
    /// </summary>
    [ServiceContract]
    public interface IServiceManager
    {
        //Login
        [OperationContract]
        int checkLogin(string username, string password);

        //Account

        [OperationContract]
        int checkExistUsername(string username);

        [OperationContract]
        Account getAccount(string username);

        //update account
        [OperationContract]
        int updateAccount(Account accountNeedChange);

        //add account, return 1 if success, 0 if not
        [OperationContract]
        int addAccount(Account accountNeedSave);

        //delete account
        [OperationContract]
        int deleteAccount(Account account);

        [OperationContract]
        int Decentralize(string username);

        // Image
        [OperationContract]
        bool Upload(byte[] imgBytes, string filename);

        /// <summary>
        /// Upload and Delete take a bare file name that is resolved under the avatar folder. A name
        /// that resolves outside that folder makes either one return false, and so does any error.
        /// </summary>
        [OperationContract]
        bool Delete(string fileName);

        //Bypass_Exam
        //List Bypass_Exam
        [OperationContract]
        List<Bypass_Exam> selectAllBypassExams();

        //Find Bypass_Exam
        [OperationContract]
        List<Bypass_Exam> findBypassExams(string textNeedFind);

        //Get Bypass_Exam
        [OperationContract]
        Bypass_Exam getBypassExam(string username);

        //Delete Bypass_Exam
        [OperationContract]
        int deleteBypassExam(Bypass_Exam bypassExam);

        //exam_answers
        //get all answer from question 
        [OperationContract]
        List<Exam_Answer> getAnswersFromQuestion(int questionId);

        //update answer
        [OperationContract]
        int updateAnswer(Exam_Answer answerNeedChange);

        //add answer
        [OperationContract]
        int addAnswer(Exam_Answer answerNeedSave);

        //ExamQuestions
        //get all question
        [OperationContract]
        List<Exam_Question> getAllQuestions();

        //get a question
        [OperationContract]
        Exam_Question getQuestion(int id);

        //update a question
        [OperationContract]
        int updateQuestion(Exam_Question questionNeedChange);

        //add question
        [OperationContract]
        int addQuestion(Exam_Question questionNeedSave);

        //delete a question
        [OperationContract]
        int deleteQuestion(Exam_Question question);

        //exam results
        //get all results in exam
        [OperationContract]
        List<Exam_Result> getAllResults();

        //Feedback
        //get all feedback
        [OperationContract]
        List<Feedback> getAllFeedbacks();

        //get feedback by id
        [OperationContract]
        Feedback getFeedback(int idFeedback);

        //add feedback
        [OperationContract]
        int addFeedback(Feedback feedbackNeedSave);
    }
}
