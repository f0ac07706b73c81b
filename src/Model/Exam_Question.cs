/*
 * One question row; inserts pass NULL for Exam_Question_Id and leave it to the database.
 */
namespace Model
{
    public class Exam_Question
    {
        public int Exam_Question_Id { get; set; }
        public string Exam_Question_Content { get; set; }
    }
}
