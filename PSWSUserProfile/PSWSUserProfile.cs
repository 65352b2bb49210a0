using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace DorlaRix
{
    /// <summary>
    /// A user's PSW Share profile: new-file periods, the MFP client's view and thumbnail size, and the file
    /// property columns of the details view. It lives in the profile database named by the connection string
    /// (DATA/PSWSPROFILEDB.MDB, an SQLite file made from PSWSProfileDB.sql); a user who has no row yet
    /// gets a copy of the DEFAULT user's.
    /// </summary>
    public class PSWSUserProfile
    {
        private readonly string userId_;
        private readonly string connectionString_;
        private int newFileTimePeriod_;
        private int mfpView_;
        private int mfpThumbNailSize_;
        private int mfpNewFileTimePeriod_;

        public PSWSUserProfile(string userId, string connectionString)
        {
            userId_ = userId;
            // the clients build the database path with '\' separators
            connectionString_ = connectionString.Replace('\\', Path.DirectorySeparatorChar);

            using (SqliteConnection connection = Open())
            {
                Execute(connection, "INSERT INTO USER_PROFILE SELECT @user, NEW_FILE_TIME_PERIOD, MFP_VIEW, MFP_THUMBNAIL_SIZE, MFP_NEW_FILE_TIME_PERIOD"
                    + " FROM USER_PROFILE WHERE USER_ID = 'DEFAULT' AND NOT EXISTS (SELECT 1 FROM USER_PROFILE WHERE USER_ID = @user)");
                Execute(connection, "INSERT INTO COLUMN_PREFERENCES SELECT @user, COLUMN_ID, COLUMN_LIST_INDEX, COLUMN_FIELDNAME, COLUMN_FIELDHEADER, COLUMN_VISIBLE"
                    + " FROM COLUMN_PREFERENCES WHERE USER_ID = 'DEFAULT' AND NOT EXISTS (SELECT 1 FROM COLUMN_PREFERENCES WHERE USER_ID = @user)");

                using (SqliteCommand command = Command(connection, "SELECT NEW_FILE_TIME_PERIOD, MFP_VIEW, MFP_THUMBNAIL_SIZE, MFP_NEW_FILE_TIME_PERIOD FROM USER_PROFILE WHERE USER_ID = @user"))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        throw new Exception("The profile database has no DEFAULT profile");
                    newFileTimePeriod_ = reader.GetInt32(0);
                    mfpView_ = reader.GetInt32(1);
                    mfpThumbNailSize_ = reader.GetInt32(2);
                    mfpNewFileTimePeriod_ = reader.GetInt32(3);
                }
            }
        }

        /// <summary>Days a PDF counts as new in the PC client.</summary>
        public int NewFileTimePeriod
        {
            get { return newFileTimePeriod_; }
        }

        /// <summary>The MFP client's view at login: 1 details, 2 thumbnails.</summary>
        public int MFPView
        {
            get { return mfpView_; }
            set { mfpView_ = Save("MFP_VIEW", value); }
        }

        /// <summary>The MFP client's thumbnail size: 1 large, 2 medium, 3 small.</summary>
        public int MFPThumbNailSize
        {
            get { return mfpThumbNailSize_; }
            set { mfpThumbNailSize_ = Save("MFP_THUMBNAIL_SIZE", value); }
        }

        /// <summary>Days a PDF counts as new in the MFP client.</summary>
        public int MFPNewFileTimePeriod
        {
            get { return mfpNewFileTimePeriod_; }
            set { mfpNewFileTimePeriod_ = Save("MFP_NEW_FILE_TIME_PERIOD", value); }
        }

        /// <summary>The file property columns in list order: COLUMN_ID, COLUMN_LIST_INDEX, COLUMN_FIELDNAME, COLUMN_FIELDHEADER, COLUMN_VISIBLE.</summary>
        public DataTable GetUserColumnPreferences()
        {
            DataTable columns = new DataTable("COLUMN_PREFERENCES");
            columns.Columns.Add("COLUMN_ID", typeof(int));
            columns.Columns.Add("COLUMN_LIST_INDEX", typeof(int));
            columns.Columns.Add("COLUMN_FIELDNAME", typeof(string));
            columns.Columns.Add("COLUMN_FIELDHEADER", typeof(string));
            columns.Columns.Add("COLUMN_VISIBLE", typeof(bool));

            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, "SELECT COLUMN_ID, COLUMN_LIST_INDEX, COLUMN_FIELDNAME, COLUMN_FIELDHEADER, COLUMN_VISIBLE"
                + " FROM COLUMN_PREFERENCES WHERE USER_ID = @user ORDER BY COLUMN_LIST_INDEX"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    columns.Rows.Add(reader.GetInt32(0), reader.GetInt32(1), reader.GetString(2), reader.GetString(3), reader.GetInt32(4) != 0);
            }
            return columns;
        }

        private int Save(string column, int value)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, "UPDATE USER_PROFILE SET " + column + " = @value WHERE USER_ID = @user"))
            {
                command.Parameters.AddWithValue("@value", value);
                command.ExecuteNonQuery();
            }
            return value;
        }

        private SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(connectionString_);
            connection.Open();
            return connection;
        }

        private SqliteCommand Command(SqliteConnection connection, string sql)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            command.Parameters.AddWithValue("@user", userId_);
            return command;
        }

        private void Execute(SqliteConnection connection, string sql)
        {
            using (SqliteCommand command = Command(connection, sql))
                command.ExecuteNonQuery();
        }
    }
}
