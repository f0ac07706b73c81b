using Model;
using Service;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text.RegularExpressions;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// One channel shared by every test; the service must already be hosted at this address.
    /// </summary>
    static IServiceManager service = new ChannelFactory<IServiceManager>(new BasicHttpBinding(), "http://127.0.0.1:8080/ServiceManager.svc").CreateChannel();
    /// <summary>
    /// Goes from the test binary folder four levels up, then into src, where the tests expect the
    /// database and the avatar folder.
    /// </summary>
    static string src = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/../../../../src/");
    /// <summary>
    /// 32 hex digits with no dashes, new for each run, so names built from it do not clash with
    /// rows or files left by earlier runs.
    /// </summary>
    static string run = Guid.NewGuid().ToString("N");

    static void sql(string text)
    {
        // The whole statement is passed as one double-quoted argument, so statements given here
        // must not contain double quotes. WaitForExit makes sure the rows exist before the next
        // service call.
        Process.Start("sqlite3", src + "App_Data/Exam.db \"" + text + "\"").WaitForExit();
    }

    [Fact]
    public void Avatars()
    {
        MemoryStream png = new MemoryStream();
        // A 2×2 PNG gives Upload real image bytes.
        new Bitmap(2, 2).Save(png, System.Drawing.Imaging.ImageFormat.Png);
        string name = run + ".png", path = src + "Images/Avatars/" + name;
        Assert.True(service.Upload(png.ToArray(), name) && File.Exists(path));
        Assert.True(service.Delete(name) && !File.Exists(path));
        // Deleting the same file a second time must report false.
        Assert.False(service.Delete(name));
        // A name containing ../ must be refused, and nothing may be written one folder up.
        Assert.False(service.Upload(png.ToArray(), "../" + name) || File.Exists(src + "Images/" + name));
    }

    [Fact]
    public void Accounts()
    {
        string email = run + "@example.com";
        // No user name or password is supplied; the service is expected to create both and mail
        // them to this address.
        Assert.Equal(1, service.addAccount(new Account { Account_Email = email, Account_Role = 2 }));
        // RightToLeft finds the latest message for this run's address; the pattern expects the
        // body lines written by SendPass.
        Match mail = Regex.Match(new WebClient().DownloadString("http://127.0.0.1:1080/email"), @"Username: (\w+).+?Password: (\w+).+?" + email, RegexOptions.RightToLeft);
        string username = mail.Groups[1].Value, password = mail.Groups[2].Value;
        Assert.Equal(1, service.checkLogin(username, password));
        Assert.Equal(0, service.checkLogin(username, password + "x"));
        Assert.Equal(1, service.checkExistUsername(username));
        Account account = service.getAccount(username);
        Assert.Equal(email, account.Account_Email);
        // The service is expected to set the creation time within the last minute.
        Assert.InRange(account.Account_Date_Created, DateTime.Now.AddMinutes(-1), DateTime.Now);
        Assert.Equal(2, service.Decentralize(username));
        account.Account_Role = 3;
        Assert.Equal(1, service.updateAccount(account));
        Assert.Equal(3, service.Decentralize(username));
        Assert.Equal(1, service.deleteAccount(account));
        // Both calls return 0 for a deleted user, so their sum must be 0.
        Assert.Equal(0, service.checkExistUsername(username) + service.Decentralize(username));
        Assert.Null(service.getAccount(username));
    }

    [Fact]
    public void Questions()
    {
        Assert.Equal(1, service.addQuestion(new Exam_Question { Exam_Question_Content = run }));
        Exam_Question question = service.getAllQuestions().Single(q => q.Exam_Question_Content == run);
        int id = question.Exam_Question_Id;
        question.Exam_Question_Content = "new";
        Assert.Equal(1, service.updateQuestion(question));
        Assert.Equal("new", service.getQuestion(id).Exam_Question_Content);
        Assert.Equal(1, service.deleteQuestion(question));
        Assert.Null(service.getQuestion(id));
        // Updating a question that has been deleted matches no row and must return 0.
        Assert.Equal(0, service.updateQuestion(question));
    }

    [Fact]
    public void Answers()
    {
        // Next gives 2 up to int.MaxValue − 1, so question − 1 is still positive. The answer added
        // to that neighbouring question must not appear in this question's list.
        int question = new Random().Next(2, int.MaxValue);
        service.addAnswer(new Exam_Answer { Exam_Question_Id = question - 1 });
        service.addAnswer(new Exam_Answer { Exam_Question_Id = question, Exam_Answer_Content = "yes", Exam_Answer_IsCorrect = true });
        Assert.Equal(1, service.addAnswer(new Exam_Answer { Exam_Question_Id = question, Exam_Answer_Content = "no" }));
        // Sorted by id because the query sets no order. The test relies on ids rising in insert
        // order, so "yes" comes before "no".
        Exam_Answer[] answers = service.getAnswersFromQuestion(question).OrderBy(a => a.Exam_Answer_Id).ToArray();
        // A bool formats as True or False, which gives these strings.
        Assert.Equal(new[] { "yes True", "no False" }, answers.Select(a => a.Exam_Answer_Content + " " + a.Exam_Answer_IsCorrect));
        answers[1].Exam_Answer_Content = "maybe";
        Assert.Equal(1, service.updateAnswer(answers[1]));
        Assert.Contains(service.getAnswersFromQuestion(question), a => a.Exam_Answer_Content == "maybe");
    }

    [Fact]
    public void BypassExams()
    {
        // Both user names end with the run id so the count below skips older rows, and the reason
        // "ill <run>" is unique to this run.
        sql("INSERT INTO Bypass_Exam VALUES ('a" + run + "', 'ill " + run + "'), ('b" + run + "', 'away')");
        Assert.Equal(2, service.selectAllBypassExams().Count(b => b.Bypass_Exam_UserName.EndsWith(run)));
        Assert.Equal("a" + run, service.findBypassExams("ill " + run).Single().Bypass_Exam_UserName);
        // "b<run>" can only match the second row's user name.
        Assert.Single(service.findBypassExams("b" + run));
        Assert.Equal("away", service.getBypassExam("b" + run).Bypass_Exam_Reason);
        Assert.Equal(1, service.deleteBypassExam(new Bypass_Exam { Bypass_Exam_UserName = "b" + run }));
        Assert.Null(service.getBypassExam("b" + run));
    }

    [Fact]
    public void Results()
    {
        sql("INSERT INTO Exam_Result VALUES ('" + run + "', 7.5)");
        // 7.5 is exact in binary, so Equal on doubles holds with no tolerance.
        Assert.Equal(7.5, service.getAllResults().Single(r => r.Exam_Result_UserName == run).Exam_Result_Score);
    }

    [Fact]
    public void Feedbacks()
    {
        Assert.Equal(1, service.addFeedback(new Feedback { Feedback_UserName = run, Feedback_Content = "good" }));
        int id = service.getAllFeedbacks().Single(f => f.Feedback_UserName == run).Feedback_Id;
        Assert.Equal("good", service.getFeedback(id).Feedback_Content);
        // Ids are never negative here, so -1 must give null.
        Assert.Null(service.getFeedback(-1));
    }
}
