-- Media gallery (SqlMediaGalleryProvider): an account's media items (images and their thumbnails)
-- and its galleries. Columns spelled as the mappers of src/DAL/MediaGalleryProvider.cs read them.
-- StatusId: BLL.MediaGallery.MediaStatus / GalleryStatus (0 Active, 1 Pending, 2 Deleted).
CREATE TABLE MediaItem (
    id INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(255),
    AccountId INT,
    ImageUrl VARCHAR(1000),
    ThumbnailUrl VARCHAR(1000),
    Height INT,
    Width INT,
    StatusId INT NOT NULL DEFAULT 0
);

CREATE TABLE MediaGallery (
    GalleryId INT AUTO_INCREMENT PRIMARY KEY,
    AccountID INT,
    GalleryURL VARCHAR(1000),
    StatusId INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    CreatedBy INT,
    UpdateDate DATETIME,
    UpdatedBy INT
);

DELIMITER //

-- Adds an item, or edits the account's item whose id is given; p_result is its id.
CREATE PROCEDURE SP_PELVELIN_MediaItems_AddEdit(p_Id INT, p_Name VARCHAR(255), p_AccountId INT, p_ImageUrl VARCHAR(1000),
    p_StatusId INT, p_ThumbnailUrl VARCHAR(1000), p_Height INT, p_Width INT, INOUT p_result INT)
BEGIN
    IF p_Id > 0 THEN
        UPDATE MediaItem SET Name = p_Name, ImageUrl = p_ImageUrl, StatusId = p_StatusId, ThumbnailUrl = p_ThumbnailUrl,
            Height = p_Height, Width = p_Width
        WHERE id = p_Id AND AccountId = p_AccountId;
        SET p_result = p_Id;
    ELSE
        INSERT INTO MediaItem (Name, AccountId, ImageUrl, StatusId, ThumbnailUrl, Height, Width)
        VALUES (p_Name, p_AccountId, p_ImageUrl, p_StatusId, p_ThumbnailUrl, p_Height, p_Width);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_MediaItems_Delete(p_Id INT, p_accountId INT)
BEGIN
    DELETE FROM MediaItem WHERE id = p_Id AND AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_MediaItems_RetrieveByAccountId(p_accountId INT)
BEGIN
    SELECT id, Name, AccountId, ImageUrl, ThumbnailUrl, Height, Width, StatusId
    FROM MediaItem WHERE AccountId = p_accountId ORDER BY id;
END //

CREATE PROCEDURE SP_PELVELIN_MediaItems_RetrieveByUrl(p_AccountId INT, p_Url VARCHAR(1000))
BEGIN
    SELECT id, Name, AccountId, ImageUrl, ThumbnailUrl, Height, Width, StatusId
    FROM MediaItem WHERE AccountId = p_AccountId AND ImageUrl = p_Url ORDER BY id LIMIT 1;
END //

CREATE PROCEDURE SP_PELVELIN_MediaItems_RetrieveByID(p_id INT, p_accountId INT)
BEGIN
    SELECT id, Name, AccountId, ImageUrl, ThumbnailUrl, Height, Width, StatusId
    FROM MediaItem WHERE id = p_id AND AccountId = p_accountId;
END //

-- Adds a gallery (created by p_UserID), or edits the one whose id is given (updated by p_UserID);
-- p_result is its id.
CREATE PROCEDURE SP_MediaGallery_AddEdit(p_GalleryId INT, p_AccountID INT, p_GalleryURL VARCHAR(1000), p_StatusId INT,
    p_UserID INT, INOUT p_result INT)
BEGIN
    IF p_GalleryId > 0 THEN
        UPDATE MediaGallery SET AccountID = p_AccountID, GalleryURL = p_GalleryURL, StatusId = p_StatusId,
            UpdateDate = NOW(), UpdatedBy = p_UserID
        WHERE GalleryId = p_GalleryId;
        SET p_result = p_GalleryId;
    ELSE
        INSERT INTO MediaGallery (AccountID, GalleryURL, StatusId, CreatedBy)
        VALUES (p_AccountID, p_GalleryURL, p_StatusId, p_UserID);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- The account's galleries, or only the one whose id is given.
CREATE PROCEDURE SP_MediaGallery_Get(p_AccountID INT, p_GalleryId INT)
BEGIN
    SELECT GalleryId, AccountID, GalleryURL, StatusId, CreateDate, CreatedBy, UpdateDate, UpdatedBy
    FROM MediaGallery
    WHERE AccountID = p_AccountID AND (p_GalleryId IS NULL OR GalleryId = p_GalleryId)
    ORDER BY GalleryId;
END //

DELIMITER ;
