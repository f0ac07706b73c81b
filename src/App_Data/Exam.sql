CREATE TABLE Account (Account_UserName TEXT PRIMARY KEY, Account_Password TEXT, Account_Email TEXT, Account_Date_Created DATETIME, Account_Role INT);
CREATE TABLE Exam_Question (Exam_Question_Id INTEGER PRIMARY KEY, Exam_Question_Content TEXT);
CREATE TABLE Exam_Answer (Exam_Answer_Id INTEGER PRIMARY KEY, Exam_Question_Id INT, Exam_Answer_Content TEXT, Exam_Answer_IsCorrect BOOLEAN);
CREATE TABLE Bypass_Exam (Bypass_Exam_UserName TEXT PRIMARY KEY, Bypass_Exam_Reason TEXT);
CREATE TABLE Exam_Result (Exam_Result_UserName TEXT, Exam_Result_Score REAL);
CREATE TABLE Feedback (Feedback_Id INTEGER PRIMARY KEY, Feedback_UserName TEXT, Feedback_Content TEXT);
