/*
 * One score per user name; the repository only reads these rows.
 */
namespace Model
{
    public class Exam_Result
    {
        public string Exam_Result_UserName { get; set; }
        public double Exam_Result_Score { get; set; }
    }
}
