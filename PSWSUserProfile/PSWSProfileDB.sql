-- The PSW Share profile database (DATA/PSWSPROFILEDB.MDB, an SQLite file made by start.sh).
-- The DEFAULT rows are the profile that a user without rows gets a copy of at first login.
CREATE TABLE USER_PROFILE (
    USER_ID TEXT PRIMARY KEY,                    -- DOMAIN\user
    NEW_FILE_TIME_PERIOD INTEGER NOT NULL,       -- days a PDF counts as new (PC client)
    MFP_VIEW INTEGER NOT NULL,                   -- MFP view at login: 1 details, 2 thumbnails
    MFP_THUMBNAIL_SIZE INTEGER NOT NULL,         -- MFP thumbnails: 1 large, 2 medium, 3 small
    MFP_NEW_FILE_TIME_PERIOD INTEGER NOT NULL    -- days a PDF counts as new (MFP client)
);

CREATE TABLE COLUMN_PREFERENCES (
    USER_ID TEXT NOT NULL,
    COLUMN_ID INTEGER NOT NULL,
    COLUMN_LIST_INDEX INTEGER NOT NULL,          -- position in the details view, from 1
    COLUMN_FIELDNAME TEXT NOT NULL,              -- file attribute shown
    COLUMN_FIELDHEADER TEXT NOT NULL,            -- header of the details view's column
    COLUMN_VISIBLE INTEGER NOT NULL,             -- 1 shown, 0 hidden
    PRIMARY KEY (USER_ID, COLUMN_ID)
);

INSERT INTO USER_PROFILE VALUES ('DEFAULT', 7, 1, 2, 7);

INSERT INTO COLUMN_PREFERENCES VALUES
    ('DEFAULT', 1, 1, 'name', 'Name', 1),
    ('DEFAULT', 2, 2, 'pdfCreationDate', 'Created', 1),
    ('DEFAULT', 3, 3, 'pdfModifiedDate', 'Modified', 1),
    ('DEFAULT', 4, 4, 'fileSize', 'Size', 1),
    ('DEFAULT', 5, 5, 'totalPages', 'Pages', 1),
    ('DEFAULT', 6, 6, 'pdfTitle', 'Title', 1),
    ('DEFAULT', 7, 7, 'pdfSubject', 'Subject', 1),
    ('DEFAULT', 8, 8, 'pdfAuthor', 'Author', 1),
    ('DEFAULT', 9, 9, 'pdfKeyword', 'Keywords', 0),
    ('DEFAULT', 10, 10, 'pdfCreator', 'Creator', 0),
    ('DEFAULT', 11, 11, 'pdfProducer', 'Producer', 0),
    ('DEFAULT', 12, 12, 'pdfEncrypted', 'Security', 0),
    ('DEFAULT', 13, 13, 'isSigned', 'Signature', 0),
    ('DEFAULT', 14, 14, 'isOCR', 'OCR', 0),
    ('DEFAULT', 15, 15, 'isTimeStamped', 'Time Stamp', 0),
    ('DEFAULT', 16, 16, 'comment', 'Comment', 0),
    ('DEFAULT', 17, 17, 'importance', 'Importance', 0),
    ('DEFAULT', 18, 18, 'deadLine', 'Deadline', 0),
    ('DEFAULT', 19, 19, 'modificationProgress', 'Progress', 0),
    ('DEFAULT', 20, 20, 'originalFileName', 'Original Name', 0),
    ('DEFAULT', 21, 21, 'originalCreationDate', 'Original Created', 0),
    ('DEFAULT', 22, 22, 'originalModifiedDate', 'Original Modified', 0),
    ('DEFAULT', 23, 23, 'parentFolderName', 'Folder', 0);
