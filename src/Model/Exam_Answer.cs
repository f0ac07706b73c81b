/*
 * One answer row, tied to a question through Exam_Question_Id; inserts pass NULL for
 * Exam_Answer_Id.
 */
namespace Model
{
    public class Exam_Answer
    {
        public int Exam_Answer_Id { get; set; }
        public int Exam_Question_Id { get; set; }
        public string Exam_Answer_Content { get; set; }
        public bool Exam_Answer_IsCorrect { get; set; }
    }
}
