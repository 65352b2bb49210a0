/*
 * Drives the MFP login flow through Browser and checks three things a login leaves behind: the
 * rendered pages, the profile database and a temp folder. LogIn is the shared entry point and
 * other test classes use it too. It loads LoginMFP.aspx and submits the form in en-US, so every
 * message assertion here can match English text. The database test clears its rows first, so the
 * counts it reads afterwards come only from the login it performs.
 */
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace PSWShare.Tests
{
    /// <summary>Jobs 7 and 12: the MFP client's LoginMFP, Error and NavError pages.</summary>
    public class MfpLoginTests
    {
        public const string Login = "http://localhost/PSWSMFP/LoginMFP.aspx";

        /// <summary>
        /// Fixes the language to en-US in the same submission as the credentials, so the messages
        /// come back in English.
        /// </summary>
        public static Browser LogIn(string user, string password)
        {
            return new Browser().Get(Login).Click("LoginSelect", "LanguageDL", "en-US", "UserIDText", user, "PasswordText", password);
        }

        [Fact]
        public void LanguageChoiceRelabelsTheLoginPage()
        {
            Browser browser = new Browser().Get(Login);
            Assert.Contains("User ID", browser.Text);

            // Posting LanguageDL as __EVENTTARGET raises its change event without logging in. The
            // page comes back relabelled, with no English labels left.
            browser.Post("__EVENTTARGET", "LanguageDL", "LanguageDL", "ja-JP");
            Assert.Contains("ユーザーID", browser.Text);
            Assert.DoesNotContain("User ID", browser.Text);

            browser.Post("__EVENTTARGET", "LanguageDL", "LanguageDL", "en-US");
            Assert.Contains("User ID", browser.Text);
        }

        [Theory]
        [InlineData("", "", "Please enter your user ID.")]
        [InlineData("alice", "", "Please enter your password.")]
        [InlineData("alice", "wrong", "The user ID or password is not correct.")]
        public void LoginRefusesMissingOrWrongCredentials(string user, string password, string message)
        {
            Browser browser = LogIn(user, password);
            // A refused login stays on LoginMFP.aspx instead of moving on to DetailsMFP.aspx.
            Assert.EndsWith("/PSWSMFP/LoginMFP.aspx", browser.Url.AbsolutePath);
            Assert.Contains(message, browser.Text);
        }

        [Fact]
        public void GoodLoginCreatesTheProfileRowAndTempFolderAndOpensDetails()
        {
            string database = Path.Combine(Sites.Root, "BrireZo/DATA/PSWSPROFILEDB.MDB");
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                // Removes this user's rows from both tables first, so the counts below prove the
                // login wrote them. The pattern matches any user ID ending in a backslash and
                // carol, such as HOST\carol.
                new SqliteCommand("DELETE FROM USER_PROFILE WHERE USER_ID LIKE '%\\carol'; DELETE FROM COLUMN_PREFERENCES WHERE USER_ID LIKE '%\\carol'", connection).ExecuteNonQuery();

                Browser browser = LogIn("carol", "carol123");

                Assert.EndsWith("/PSWSMFP/DetailsMFP.aspx", browser.Url.AbsolutePath);
                // The new session's temp folder is named after its session ID and sits under
                // BrireZo/temp.
                Assert.True(Directory.Exists(Path.Combine(Sites.Root, "BrireZo/temp", browser.SessionID)));
                Assert.Equal(1L, new SqliteCommand("SELECT COUNT(*) FROM USER_PROFILE WHERE USER_ID LIKE '%\\carol'", connection).ExecuteScalar());
                // The login also fills COLUMN_PREFERENCES for the new user, and 23 rows are
                // expected there.
                Assert.Equal(23L, new SqliteCommand("SELECT COUNT(*) FROM COLUMN_PREFERENCES WHERE USER_ID LIKE '%\\carol'", connection).ExecuteScalar());
            }
        }

        [Fact]
        public void WithTheProxyStoppedLoginShowsTheErrorPageWhoseCloseReturnsToLogin()
        {
            // WithProxyStopped starts the proxy again in a finally block, so later tests find it
            // running even if the login throws.
            Browser browser = Sites.WithProxyStopped(() => LogIn("alice", "alice123"));
            Assert.EndsWith("/PSWSMFP/Error.aspx", browser.Url.AbsolutePath);
            Assert.Contains("The PSW Share Proxy Service is not started.", browser.Text);

            // The error page's LoginSelect button leads back to LoginMFP.aspx.
            browser.Click("LoginSelect");
            Assert.EndsWith("/PSWSMFP/LoginMFP.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void NavErrorCloseReturnsToLogin()
        {
            Browser browser = new Browser().Get("http://localhost/PSWSMFP/NavError.aspx");
            Assert.Contains("Please log in again.", browser.Text);

            browser.Click("LoginSelect");
            Assert.EndsWith("/PSWSMFP/LoginMFP.aspx", browser.Url.AbsolutePath);
        }
    }
}
