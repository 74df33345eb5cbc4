-- Patient feedback (SqlFeedbackProvider). Columns spelled as the mappers of src/DAL/FeedbackProvider.cs
-- read them. intStatus is a BLL.Feedback.FeedbackStatus (0 Valid, 1 Not_Sure, 2 UnUsed, 3 Deleted); the
-- account's rating is the average of its valid feedback. intDoctorId and intContactID name a Member,
-- intLeadActivityId the appointment the feedback is about.
CREATE TABLE Feedback (
    intFeedbackId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadId BIGINT,
    intDoctorId INT,
    intLeadSourceId INT,
    intProcedureId INT,
    intLeadActivityId BIGINT,
    fltRating DOUBLE,
    strComments TEXT,
    strName VARCHAR(200),
    strEmail VARCHAR(200),
    intStatus INT NOT NULL DEFAULT 0,
    bitIsPublish BOOLEAN NOT NULL DEFAULT 0,
    bitNewsLetter BOOLEAN NOT NULL DEFAULT 0,
    intFeedbackProcess INT,
    intRatingType INT,
    intFeedbackType INT,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A patient's review on a review site (ReviewSite; ReviewType: of the practice or of a doctor,
-- intDoctorId), reached from a review request: the lead's Review_Email (34) or Review_Text (47) activity
-- intLeadActivityID.
CREATE TABLE Review (
    intReviewId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadActivityID BIGINT,
    intDoctorId INT,
    ReviewSite VARCHAR(100),
    ReviewType INT,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DELIMITER //

-- Adds feedback (p_intFeedbackID 0) or changes the one given; what isn't sent keeps what is stored.
-- p_ReturnValue is its id (0: no such feedback).
CREATE PROCEDURE SP_PELVELIN_Feedback_AddEdit(INOUT p_ReturnValue INT, p_intFeedbackID INT, p_intAccountID INT,
    p_boolIsPublish BOOLEAN, p_doctorId INT, p_intLeadSourceID INT, p_intRating DOUBLE, p_intProcedureId INT,
    p_intLeadId BIGINT, p_strComment TEXT)
BEGIN
    IF p_intFeedbackID > 0 THEN
        SET p_ReturnValue = IFNULL((SELECT intFeedbackId FROM Feedback WHERE intFeedbackId = p_intFeedbackID), 0);
        UPDATE Feedback SET intAccountId = p_intAccountID, bitIsPublish = IFNULL(p_boolIsPublish, 0),
            intDoctorId = IFNULL(p_doctorId, intDoctorId), intLeadSourceId = IFNULL(p_intLeadSourceID, intLeadSourceId),
            fltRating = IFNULL(p_intRating, fltRating), intProcedureId = IFNULL(p_intProcedureId, intProcedureId),
            intLeadId = IFNULL(p_intLeadId, intLeadId), strComments = IFNULL(p_strComment, strComments)
        WHERE intFeedbackId = p_intFeedbackID;
    ELSE
        INSERT INTO Feedback (intAccountId, bitIsPublish, intDoctorId, intLeadSourceId, fltRating, intProcedureId, intLeadId, strComments)
        VALUES (p_intAccountID, IFNULL(p_boolIsPublish, 0), p_doctorId, p_intLeadSourceID, p_intRating, p_intProcedureId,
            p_intLeadId, p_strComment);
        SET p_ReturnValue = LAST_INSERT_ID();
    END IF;
END //

-- Feedback given on a feedback form: the lead's source, and the appointment's procedure, come with it.
CREATE PROCEDURE SP_PELVELIN_FeedBackAdd(p_AccountID INT, p_LeadID BIGINT, p_ActivityID BIGINT, p_ProviderID INT,
    p_Rating DOUBLE, p_Comment TEXT, p_Name VARCHAR(200), p_Email VARCHAR(200), p_Publish BOOLEAN, p_NewsLetter BOOLEAN,
    p_FeedbackProcess INT, p_RatingType INT, p_FeedbackType INT)
BEGIN
    INSERT INTO Feedback (intAccountId, intLeadId, intLeadActivityId, intDoctorId, intLeadSourceId, intProcedureId, fltRating,
        strComments, strName, strEmail, bitIsPublish, bitNewsLetter, intFeedbackProcess, intRatingType, intFeedbackType)
    VALUES (p_AccountID, p_LeadID, p_ActivityID, p_ProviderID,
        (SELECT intLeadSourceId FROM Lead WHERE intLeadId = p_LeadID),
        (SELECT ReassignNotifyTime FROM LeadActivity WHERE intLeadActivityID = p_ActivityID),
        p_Rating, p_Comment, p_Name, p_Email, IFNULL(p_Publish, 0), IFNULL(p_NewsLetter, 0), p_FeedbackProcess, p_RatingType,
        p_FeedbackType);
    SELECT LAST_INSERT_ID() AS FeedbackID;
END //

-- intResult is the feedback's id (0: no such feedback).
CREATE PROCEDURE SP_PELVELIN_Feedback_UpdateStatus(p_feedbackId INT, p_newStatus INT)
BEGIN
    UPDATE Feedback SET intStatus = p_newStatus WHERE intFeedbackId = p_feedbackId;
    SELECT IF(EXISTS (SELECT 1 FROM Feedback WHERE intFeedbackId = p_feedbackId), p_feedbackId, 0) AS intResult;
END //

-- One feedback (p_feedbackId) with its lead, doctor, source and procedure; or (p_intAccountID) the
-- account's feedback, oldest first, in the older row shape (intRating, strComment, boolIsPublish...).
CREATE PROCEDURE SP_PELVELIN_Feedback_Get(p_feedbackId INT, p_intAccountID INT)
BEGIN
    IF p_feedbackId IS NOT NULL THEN
        CALL Feedback_Retrieve(p_feedbackId, NULL, NULL);
    ELSE
        SELECT f.intFeedbackId, f.intLeadId, f.intAccountId, f.intDoctorId, f.intLeadSourceId, f.fltRating AS intRating,
               f.strComments AS strComment, l.strCustomerFirstName AS strLeadFirstName, s.strSourceName AS strLeadSourceName,
               f.strName, f.strEmail, f.intStatus, f.bitIsPublish AS boolIsPublish, p.strProcedureName AS STRProcedureName,
               f.dtCreateDate AS dtFeedbackDate
        FROM Feedback f
        LEFT JOIN Lead l ON l.intLeadId = f.intLeadId
        LEFT JOIN LeadSource s ON s.intSourceID = f.intLeadSourceId
        LEFT JOIN Procedures p ON p.intProcedureID = f.intProcedureId
        WHERE f.intAccountId = p_intAccountID
        ORDER BY f.dtCreateDate, f.intFeedbackId;
    END IF;
END //

-- Feedback p_feedbackId, or the account's feedback about doctor p_doctorId (oldest first).
CREATE PROCEDURE Feedback_Retrieve(p_feedbackId INT, p_accountId INT, p_doctorId INT)
BEGIN
    SELECT f.intFeedbackId, f.intLeadId, f.intAccountId, f.intDoctorId, f.intLeadSourceId, f.fltRating, f.strComments,
           l.strCustomerFirstName AS strLeadFirstName, l.strCustomerLastName AS strLeadLastName,
           d.strFirstName AS strDoctorFirstName, d.strLastName AS strDoctorLastName, s.strSourceName,
           f.strName AS strFeedbackUserName, f.strEmail AS strFeedbackUserEmail, f.intStatus, f.bitIsPublish,
           f.intProcedureId, p.strProcedureName AS chrProcedureName, f.intLeadActivityId, f.dtCreateDate
    FROM Feedback f
    LEFT JOIN Lead l ON l.intLeadId = f.intLeadId
    LEFT JOIN Member d ON d.intContactID = f.intDoctorId
    LEFT JOIN LeadSource s ON s.intSourceID = f.intLeadSourceId
    LEFT JOIN Procedures p ON p.intProcedureID = f.intProcedureId
    WHERE IF(p_feedbackId IS NULL, f.intAccountId = p_accountId AND f.intDoctorId = p_doctorId, f.intFeedbackId = p_feedbackId)
    ORDER BY f.dtCreateDate, f.intFeedbackId;
END //

CREATE PROCEDURE SP_PELVELIN_Feedback_ByDoctortId(p_accountId INT, p_doctorId INT)
BEGIN
    CALL Feedback_Retrieve(NULL, p_accountId, p_doctorId);
END //

-- The account's rating: the average of its valid feedback, and how many there are.
CREATE PROCEDURE SP_PELVELIN_FeedBack_GetByAccountId(p_accountId INT)
BEGIN
    SELECT p_accountId AS intAccountId, AVG(fltRating) AS fltRating, COUNT(*) AS intTotalCount
    FROM Feedback WHERE intAccountId = p_accountId AND intStatus = 0;
END //

-- The account's (its leads') feedback mails (EmailFeedback scheduled communications) of p_ReportDate's day, in status
-- p_Status (0: any), with the appointment, its doctor and the lead; CommStatus names the status.
CREATE PROCEDURE SP_PELVELIN_FeedbackMailSentReport(p_AccountID INT, p_ReportDate VARCHAR(30), p_Status INT)
BEGIN
    SELECT c.ScheduledCommId, c.AppointmentId, l.intAccountId AS intAccountID, c.LeadId AS intLeadID, l.strCustomerFirstName,
           l.strCustomerLastName, c.`DateTime`, a.dtScheduleDateTime, a.intSchedulePhyician, d.strFirstName AS ProviderFirstName,
           d.strLastName AS ProviderLastName, c.StatusId,
           ELT(c.StatusId, 'Sent', 'Complete', 'Hold', 'Active', 'Rep_Send', 'Rep_DoNot_Send', 'Deleted', 'Error',
               'Lead_Preferences', 'Multiple_Appointments', 'Canceled_Appointment', 'Expired_Appointment') AS CommStatus
    FROM ScheduledComm c
    LEFT JOIN Lead l ON l.intLeadId = c.LeadId
    LEFT JOIN LeadActivity a ON a.intLeadActivityID = c.AppointmentId
    LEFT JOIN Member d ON d.intContactID = a.intSchedulePhyician
    WHERE l.intAccountId = p_AccountID AND c.SchedCommTypeId = 5 AND DATE(c.`DateTime`) = DATE(p_ReportDate)
      AND (IFNULL(p_Status, 0) = 0 OR c.StatusId = p_Status)
    ORDER BY c.`DateTime`, c.ScheduledCommId;
END //

-- The account's reviews made between p_FromDate and p_ToDate (days, both included), by review site and
-- type: how many, how many came from a review email and how many from a review text; of one doctor
-- (p_providerID) when given.
CREATE PROCEDURE SP_PELVELIN_ReviewReportConsolidate(p_AccountID INT, p_FromDate VARCHAR(30), p_ToDate VARCHAR(30), p_providerID INT)
BEGIN
    SELECT r.ReviewSite, CAST(COUNT(*) AS INT) AS ReviewCount, CAST(SUM(a.intActivityType = 34) AS INT) AS EmailCount,
           CAST(SUM(a.intActivityType = 47) AS INT) AS TextCount,
           ROW_NUMBER() OVER (ORDER BY r.ReviewSite, r.ReviewType) AS SlNo, r.ReviewType
    FROM Review r
    LEFT JOIN LeadActivity a ON a.intLeadActivityID = r.intLeadActivityID
    WHERE r.intAccountId = p_AccountID AND DATE(r.dtCreateDate) BETWEEN DATE(p_FromDate) AND DATE(p_ToDate)
      AND (p_providerID IS NULL OR r.intDoctorId = p_providerID)
    GROUP BY r.ReviewSite, r.ReviewType
    ORDER BY SlNo;
END //

-- The account's reviews made between p_FromDate and p_ToDate (days, both included), oldest first, each
-- with its review request (MessageType Email or Text) and lead; of review site p_ReviewSite (empty: any),
-- doctor p_providerID and type p_reviewType when given.
CREATE PROCEDURE SP_PELVELIN_ReviewReportDetails(p_AccountID INT, p_FromDate VARCHAR(30), p_ToDate VARCHAR(30),
    p_ReviewSite VARCHAR(100), p_providerID INT, p_reviewType INT)
BEGIN
    SELECT r.ReviewSite, a.intLeadID, a.intLeadActivityID, a.dtCalled, l.dtLeadPosted, l.strCustomerFirstName, l.strCustomerLastName,
           CASE a.intActivityType WHEN 34 THEN 'Email' WHEN 47 THEN 'Text' END AS MessageType
    FROM Review r
    LEFT JOIN LeadActivity a ON a.intLeadActivityID = r.intLeadActivityID
    LEFT JOIN Lead l ON l.intLeadId = a.intLeadID
    WHERE r.intAccountId = p_AccountID AND DATE(r.dtCreateDate) BETWEEN DATE(p_FromDate) AND DATE(p_ToDate)
      AND (IFNULL(p_ReviewSite, '') = '' OR r.ReviewSite = p_ReviewSite)
      AND (p_providerID IS NULL OR r.intDoctorId = p_providerID)
      AND (p_reviewType IS NULL OR r.ReviewType = p_reviewType)
    ORDER BY r.dtCreateDate, r.intReviewId;
END //

DELIMITER ;
