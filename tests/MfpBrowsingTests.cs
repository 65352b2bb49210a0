/*
 * End-to-end tests of the MFP client against the running sites. Each test logs in through
 * MfpLoginTests.LogIn, which lands on the details list of the default folder: twelve files named
 * Catalogue 01 to Catalogue 12. The Office folder instead holds Annual Report and Welcome New.
 * Paging text reads first-last/total, for example "1-10/12". Tests then click image buttons and
 * check either the visible Text or the raw Page. Changes to shared state, such as bob's
 * preferences or the R&D folder, are undone in finally blocks.
 */
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace PSWShare.Tests
{
    /// <summary>Jobs 8 to 11 and 13: browsing in the MFP client after login.</summary>
    public class MfpBrowsingTests
    {
        /// <summary>
        /// The details page. Adding ?FID=&lt;folder ID&gt; opens another folder.
        /// </summary>
        const string Details = "http://localhost/PSWSMFP/DetailsMFP.aspx";

        static string FirstFile(Browser browser)
        {
            // Gives the first listed file, because Text keeps page order. For example, after
            // sorting by name descending it is "Catalogue 12". In the Office folder "Welcome"
            // stands for Welcome New.
            return Regex.Match(browser.Text, @"(Catalogue \d\d|Annual Report|Welcome)").Value;
        }

        static string GridButton(string id)
        {
            // The posted name ASP.NET gives a button inside the grid's ctl01 item, e.g.
            // FilesDataGrid$ctl01$name_Desc.
            return "FilesDataGrid$ctl01$" + id;
        }

        [Fact]
        public void DetailsViewListsFolderFilesWithTheProfileColumnsAndSortsThem()
        {
            Browser browser = MfpLoginTests.LogIn("alice", "alice123");
            Assert.Equal("frmMain", browser.ElementAttribute("frmMain", "name"));   // its scripts use document.frmMain
            Assert.Contains("Catalogue 01", browser.Text);
            Assert.Contains(">Size<", browser.Page);
            Assert.DoesNotContain(">Pages<", browser.Page);   // the fifth visible column waits behind the right arrow

            // The names are zero-padded, so sorting by name puts Catalogue 12 first when
            // descending and Catalogue 01 first when ascending.
            browser.Click(GridButton("name_Desc"));
            Assert.Equal("Catalogue 12", FirstFile(browser));
            browser.Click(GridButton("name_Asc"));
            Assert.Equal("Catalogue 01", FirstFile(browser));

            // Opens Office by the ID Sites.FolderID gives for it. Its files replace the catalogue.
            browser.Get(Details + "?FID=" + Sites.FolderID("Office"));
            Assert.Contains("Annual Report", browser.Text);
            Assert.Contains("Welcome New", browser.Text);
            Assert.DoesNotContain("Catalogue", browser.Text);

            // The right arrow posts hidNextColSts=ON. After it, Pages is shown and Name is
            // scrolled out.
            browser.Click(GridButton("rightArrowBtn"), "hidNextColSts", "ON");
            Assert.Contains(">Pages<", browser.Page);
            Assert.DoesNotContain(">Name<", browser.Page);
        }

        [Fact]
        public void DetailsPagingMovesThroughTheFiles()
        {
            Browser browser = MfpLoginTests.LogIn("alice", "alice123");
            // Details shows ten files per page at first, so 12 files make two pages.
            Assert.Contains("1-10/12", browser.Text);

            browser.Click("imgPageNextDtls");
            Assert.Contains("11-12/12", browser.Text);
            Assert.Equal("Catalogue 11", FirstFile(browser));
            browser.Click("imgPagePrevDtls");
            Assert.Contains("1-10/12", browser.Text);
            browser.Click("imgPageLastDtls");
            Assert.Contains("11-12/12", browser.Text);
            browser.Click("imgPageFirstDtls");
            Assert.Contains("1-10/12", browser.Text);
            // The Go button posts the page number typed into txtPageNo.
            browser.Click("fileGoImageBtn", "txtPageNo", "2");
            Assert.Contains("11-12/12", browser.Text);
            // Twenty-five per page fits all twelve files on one page.
            browser.Click("CountTwentyFiveImgBtn");
            Assert.Contains("1-12/12", browser.Text);
            Assert.Contains("Catalogue 12", browser.Text);
        }

        [Fact]
        public void ThumbnailViewShowsPageImagesPerPageAndBackToTheGrid()
        {
            Browser browser = MfpLoginTests.LogIn("alice", "alice123");
            browser.Click("ThumbnailSelect");
            // The thumbnail view starts at one file per page.
            Assert.Contains("1-1/12", browser.Text);
            // Page images are written into the site's temp folder. A fresh Browser, with no
            // session cookie, must still get the first page image as PNG.
            string image = Regex.Match(browser.Page, "src='(temp/[^']*_p1.png)'").Groups[1].Value;
            Assert.Equal("image/png", new Browser().Get("http://localhost/PSWSMFP/" + image).ContentType);

            // At two per page, the next page holds files 3 and 4, starting with Catalogue 03.
            browser.Click("CountTwoImgBtn");
            Assert.Contains("1-2/12", browser.Text);
            browser.Click("PageNextImgBtn");
            Assert.Contains("3-4/12", browser.Text);
            Assert.Equal("Catalogue 03", FirstFile(browser));
            browser.Click("PageLastImgBtn");
            Assert.Contains("11-12/12", browser.Text);
            // Going to page 2 at two per page again shows files 3 and 4.
            browser.Click("GoPageImgBtn", "GoPageTB", "2");
            Assert.Contains("3-4/12", browser.Text);
            browser.Click("CountFourImgBtn");
            Assert.Contains("1-4/12", browser.Text);

            browser.Get(Details + "?FID=" + Sites.FolderID("Office"));
            browser.Click("ImageButton1");   // refresh
            Assert.Contains("Annual Report", browser.Text);
            Assert.Contains("tbl_Annual_Report').innerHTML='/3'", browser.Page);   // its three page images

            browser.Click("DetailSelect");
            Assert.Contains(">Size<", browser.Page);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LogOffRemovesTheTempFolderAndEndsTheSession(bool fromVersionPage)
        {
            Browser browser = MfpLoginTests.LogIn("alice", "alice123");
            // Each session gets a temp folder under BrireZo/temp named by its session ID, and it
            // must exist right after login.
            string temp = Path.Combine(Sites.Root, "BrireZo/temp", browser.SessionID);
            Assert.True(Directory.Exists(temp));
            if (fromVersionPage)
                browser.Click("VersionSelect");

            browser.Click("LogoffSelect");
            // Log off must end on the login page and delete that session's temp folder, both from
            // Details and from the version page.
            Assert.EndsWith("/PSWSMFP/LoginMFP.aspx", browser.Url.AbsolutePath);
            Assert.False(Directory.Exists(temp));

            // the old session no longer reaches the files (Mono's InProc session state, asked again at once for an
            // abandoned session, now and then answers an error instead of Error.aspx's "session has ended")
            browser.Get(Details);
            Assert.DoesNotContain("Catalogue", browser.Text);
        }

        [Fact]
        public void VersionReturnsToDetailsAndPreferencesChangeTheViewAtLogin()
        {
            // Uses bob, so the preference changes never touch the alice sessions the other tests
            // use.
            Browser browser = MfpLoginTests.LogIn("bob", "bob123");
            try
            {
                browser.Click("VersionSelect");
                Assert.Contains("version 2.0", browser.Text);
                browser.Click("OKSelect");
                Assert.Contains("Catalogue 01", browser.Text);

                browser.Click("PreferencesSelect");
                Assert.Contains("View at login", browser.Text);
                // The posted values must show at the next login as the thumbnail view, one file
                // per page, small 124-pixel images and the chosen new-file period.
                browser.Click("OKSelect", "MFPViewRBL", "2", "ThumbNailSizeRBL", "3", "NewFilePeriodDL", "5");

                browser = MfpLoginTests.LogIn("bob", "bob123");
                Assert.Contains("1-1/12", browser.Text);     // thumbnails, one per page
                Assert.Contains("width='124'", browser.Page); // small
                browser.Click("PreferencesSelect");
                Assert.Contains("value=\"2\" checked=\"checked\"", browser.Page);
                Assert.Contains("<option selected=\"selected\" value=\"5\">", browser.Page);
            }
            finally
            {
                // Puts back bob's values 1, 2 and 7, even when an assert above failed, so later
                // runs start from the same preferences.
                MfpLoginTests.LogIn("bob", "bob123").Click("PreferencesSelect").Click("OKSelect", "MFPViewRBL", "1", "ThumbNailSizeRBL", "2", "NewFilePeriodDL", "7");
            }
        }

        // A browser asks for the site's icon, which is missing: after such a request Mono now and then lets a page
        // go on past a catch that took the thread abort of its redirect or transfer.
        static void AskForTheIcon()
        {
            // A separate Browser, so the request carries no session cookie.
            new Browser().Get("http://localhost/favicon.ico");
        }

        [Fact]
        public void VersionOkAnswersDetailsAloneEachTime()
        {
            Browser browser = MfpLoginTests.LogIn("alice", "alice123");
            // Repeated ten times, because the failure it guards against shows only now and then.
            for (int i = 0; i < 10; i++)
            {
                browser.Click("VersionSelect");
                AskForTheIcon();
                browser.Click("OKSelect");
                Assert.Contains("Catalogue 01", browser.Text);
                // The OK answer must be the details page alone, with no text of the version page
                // left in it.
                Assert.DoesNotContain("version 2.0", browser.Text);
            }
        }

        [Fact]
        public void DetailsWithoutASessionRedirectsToTheErrorPageEachTime()
        {
            for (int i = 0; i < 10; i++)
            {
                AskForTheIcon();
                // A new Browser has no session, so Details must redirect to Error.aspx every time.
                Browser browser = new Browser().Get(Details);
                Assert.EndsWith("/PSWSMFP/Error.aspx", browser.Url.AbsolutePath);
                Assert.Contains("Your session has ended.", browser.Text);
            }
        }

        [Fact]
        public void ErrorPageShowsTheLastErrorAndCloseReturnsToLogin()
        {
            Browser browser = MfpLoginTests.LogIn("alice", "alice123");
            // A folder ID that is not a number must send the page to Error.aspx with its failure
            // message.
            browser.Get(Details + "?FID=none");
            Assert.EndsWith("/PSWSMFP/Error.aspx", browser.Url.AbsolutePath);
            Assert.Contains("MFP - Failed to load Details page.", browser.Text);

            browser.Click("LoginSelect");
            Assert.EndsWith("/PSWSMFP/LoginMFP.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void FolderLinksShowTheFolderNameAsText()
        {
            // The ampersand checks that the folder name is HTML-encoded in its link. The folder is
            // created inside the share and removed with its contents afterwards.
            string folder = Path.Combine(Sites.Share, "R&D");
            Directory.CreateDirectory(folder);
            try
            {
                Browser browser = MfpLoginTests.LogIn("alice", "alice123");
                browser.Get(Details + "?FID=" + Sites.FolderID("R&D"));
                // The & must appear encoded as &amp; in the link text.
                Assert.Contains(">R&amp;D</a>", browser.Page);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WebFormsOpenAndWebForm3StreamsItsPdf()
        {
            foreach (string page in new[] { "WebForm1", "WebForm2", "WebForm4" })
                Assert.Contains("<title>" + page + "</title>", new Browser().Get("http://localhost/PSWSMFP/" + page + ".aspx").Page);

            Browser pdf = new Browser().Get("http://localhost/PSWSMFP/WebForm3.aspx");
            Assert.Equal("application/pdf", pdf.ContentType);
            // The body must match stubs/Swift3D.pdf under Sites.Root byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Sites.Root, "stubs/Swift3D.pdf")), pdf.Body);
        }
    }
}
