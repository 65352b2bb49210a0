/*
 * Checks the PC client's entry pages: Login.aspx with its language choice, validation and redirect
 * of MFP browsers, plus NavError.aspx, Error.aspx and the route an unhandled error takes to it.
 * LogIn is also used by PcDetailsTests and PcFileTests. It first switches the page to en-US and
 * then submits the credentials with that language, so later assertions can match English text. The
 * profile test deletes the user's row before logging in, so the count it reads afterwards shows
 * the row the login stored.
 */
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace PSWShare.Tests
{
    /// <summary>Jobs 14 and 20: the PC client's Login, Error and NavError pages and Global.asax.</summary>
    public class PcLoginTests
    {
        public const string Login = "http://localhost/Login.aspx";

        public static Browser LogIn(string user, string password)
        {
            // The page opens in Japanese, so the language postback comes first. The login post
            // then sends en-US again along with the credentials.
            return new Browser().Get(Login)
                .Post("__EVENTTARGET", "LanguageDL", "LanguageDL", "en-US")
                .Post("LanguageDL", "en-US", "UserIDText", user, "PasswordText", password, "LoginSelect", "Log in");
        }

        [Fact]
        public void LanguageChoiceRelabelsTheLoginPage()
        {
            Browser browser = new Browser().Get(Login);
            Assert.Equal("text/html; charset=utf-8", browser.ContentType);
            // Unlike the MFP login, this page shows Japanese labels until a language is chosen.
            Assert.Contains("ユーザーID", browser.Text);

            browser.Post("__EVENTTARGET", "LanguageDL", "LanguageDL", "en-US");
            Assert.Contains("User ID", browser.Text);
            Assert.Contains("value=\"Log in\"", browser.Page);

            browser.Post("__EVENTTARGET", "LanguageDL", "LanguageDL", "ja-JP");
            Assert.Contains("ユーザーID", browser.Text);
        }

        [Theory]
        [InlineData("", "", "Please enter your user ID.")]
        [InlineData("alice", "", "Please enter your password.")]
        [InlineData("alice", "wrong", "The user ID or password is not correct.")]
        public void LoginRefusesMissingOrWrongCredentials(string user, string password, string message)
        {
            Browser browser = LogIn(user, password);
            Assert.Equal("/Login.aspx", browser.Url.AbsolutePath);
            Assert.Contains(message, browser.Text);
        }

        [Fact]
        public void MfpBrowsersAreSentToTheMfpLogin()
        {
            // A NetFront user agent is enough to be redirected to the MFP login, and the
            // client=MFP query does the same for an ordinary browser.
            Browser panel = new Browser { UserAgent = "NetFront/3.5" }.Get(Login);
            Assert.Equal("/PSWSMFP/LoginMFP.aspx", panel.Url.AbsolutePath);

            Assert.Equal("/PSWSMFP/LoginMFP.aspx", new Browser().Get(Login + "?client=MFP").Url.AbsolutePath);
        }

        [Fact]
        public void GoodLoginStoresTheProfileAndOpensDetails()
        {
            string database = Path.Combine(Sites.Root, "DorlaRix/DATA/PSWSPROFILEDB.MDB");
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                // The pattern matches a user ID ending in a backslash and carol, such as
                // HOST\carol. Only USER_PROFILE is cleared here, whereas the MFP test clears two
                // tables.
                new SqliteCommand("DELETE FROM USER_PROFILE WHERE USER_ID LIKE '%\\carol'", connection).ExecuteNonQuery();

                Browser browser = LogIn("carol", "carol123");

                Assert.Equal("/Details.aspx", browser.Url.AbsolutePath);
                Assert.Equal(1L, new SqliteCommand("SELECT COUNT(*) FROM USER_PROFILE WHERE USER_ID LIKE '%\\carol'", connection).ExecuteScalar());
            }
        }

        [Fact]
        public void WithTheProxyStoppedLoginShowsTheWebAccessFailure()
        {
            // With the proxy down, even loading the login page ends on Error.aspx.
            Browser browser = Sites.WithProxyStopped(() => new Browser().Get(Login));
            Assert.Equal("/Error.aspx", browser.Url.AbsolutePath);
            Assert.Contains("Proxy is down", browser.Text);
        }

        [Fact]
        public void NavErrorCloseReturnsToLogin()
        {
            Browser browser = new Browser().Get("http://localhost/NavError.aspx");
            Assert.Contains("Please log in again.", browser.Text);

            browser.Post("LoginSelect", "Log in");
            Assert.Equal("/Login.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void AnUnhandledPageErrorReachesTheErrorPageThroughGlobal()
        {
            // xx-XX is not one of the drop-down's options, so ASP.NET event validation rejects the
            // postback with an exception the page does not handle.
            Browser browser = new Browser().Get(Login).Post("__EVENTTARGET", "LanguageDL", "LanguageDL", "xx-XX");

            Assert.Equal("/Error.aspx", browser.Url.AbsolutePath);
            Assert.Contains("Invalid postback or callback argument", browser.Text);
        }
    }
}
