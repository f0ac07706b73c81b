/*
 * One Bypass_Exam row, keyed by user name in repository lookups and deletes.
 */
namespace Model
{
    public class Bypass_Exam
    {
        public string Bypass_Exam_UserName { get; set; }
        public string Bypass_Exam_Reason { get; set; }
    }
}
