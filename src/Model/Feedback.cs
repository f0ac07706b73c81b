/*
 * One feedback row; inserts pass NULL for Feedback_Id, and lookups use it.
 */
namespace Model
{
    public class Feedback
    {
        public int Feedback_Id { get; set; }
        public string Feedback_UserName { get; set; }
        public string Feedback_Content { get; set; }
    }
}
