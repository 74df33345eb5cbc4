-- Patient feedback (SqlFeedbackProvider). Columns spelled as the mappers of src/DAL/FeedbackProvider.cs read them.
CREATE TABLE Feedback (
    intFeedbackId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    fltRating DOUBLE
);
