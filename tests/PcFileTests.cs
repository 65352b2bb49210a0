/*
 * Follows a thumbnail's two links from the PC Details page: the properties popup, and the PDF
 * opener, which asks for credentials again before sending the file. Details logs in, chooses a
 * folder and pulls both URLs out of the first large thumbnail's onclick scripts. Each test then
 * loads one of those URLs in the same Browser. The permission test copies a PDF into a folder that
 * Sites then makes read-only and removes afterwards.
 */
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace PSWShare.Tests
{
    /// <summary>Jobs 18 and 19: a thumbnail's properties popup, and opening its PDF through FileOpener and FileAuth.</summary>
    public class PcFileTests
    {
        // the PC client's Details page showing the given folder, and the URL a thumbnail's link opens in its popup
        static Browser Details(string folder, out string propertiesUrl, out string openerUrl)
        {
            Browser browser = PcDetailsTests.ChooseFolder(PcLoginTests.LogIn("alice", "alice123"), folder);
            // The URL sits between &#39; entities inside the onclick script. The lazy group stops
            // at the first closing entity, and HtmlDecode turns entities such as &amp; back into
            // plain characters.
            propertiesUrl = WebUtility.HtmlDecode(Regex.Match(browser.Page, "LThumb11_FilePropertiesLinkBtn\"[^>]*onclick=\"OpenFileProp\\(&#39;(.*?)&#39;").Groups[1].Value);
            openerUrl = WebUtility.HtmlDecode(Regex.Match(browser.Page, "LThumb11_PDFOpener\"[^>]*onclick=\"OpenPDFFile\\(&#39;(.*?)&#39;").Groups[1].Value);
            return browser;
        }

        [Fact]
        public void PropertiesPopupShowsTheFileAndPagesThroughItsThumbnails()
        {
            string properties, opener;
            Browser browser = Details("Office", out properties, out opener).Get(properties);

            Assert.Contains("File name Annual Report Created 3/1/2007 10:00:00 AM", browser.Text);
            Assert.Contains("Size 1.40 KB Pages 3 Security Not encrypted Signature Not signed", browser.Text);
            Assert.Contains("Subject Annual report 2006 Author PSW Share Keywords report finance", browser.Text);

            // The popup's own thumbnail pages through the PDF the same way the thumbnails on
            // Details do.
            browser.Click("ThumbNailCtrl$NextPDFPageImgBtn");
            Assert.Matches("ThumbNailCtrl_ThumbImage\"[^>]* src=\"[^\"]*_Annual Report_p2.png\"", browser.Page);
        }

        [Fact]
        public void OpeningAPdfAsksForThePasswordAgainThenStreamsIt()
        {
            string properties, opener;
            // The opener does not send the file straight away. It shows FileAuth.aspx, which names
            // the PDF.
            Browser browser = Details("Office", out properties, out opener).Get(opener);
            Assert.Equal("/FileAuth.aspx", browser.Url.AbsolutePath);
            Assert.Contains("To open Annual Report.pdf please enter", browser.Text);

            // FileAuth refuses in the same three ways as the login pages: an empty user ID, an
            // empty password and a wrong password.
            browser.Post("UserIDText", "", "PasswordText", "", "LoginSelect", "Log in");
            Assert.Contains("Please enter your user ID.", browser.Text);
            browser.Post("UserIDText", "alice", "PasswordText", "", "LoginSelect", "Log in");
            Assert.Contains("Please enter your password.", browser.Text);
            browser.Post("UserIDText", "alice", "PasswordText", "wrong", "LoginSelect", "Log in");
            Assert.Contains("The user ID or password is not correct.", browser.Text);

            browser.Post("UserIDText", "alice", "PasswordText", "alice123", "LoginSelect", "Log in");
            Assert.Equal("application/pdf", browser.ContentType);
            // A correct login answers with the raw PDF, byte for byte the same as the file on the
            // share.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Sites.Share, "Office", "Annual Report.pdf")), browser.Body);
        }

        [Fact]
        public void APdfInAFolderWithoutModifyPermissionIsRefused()
        {
            string folder = Path.Combine(Sites.Share, "Office", "Read Only");
            Directory.CreateDirectory(folder);
            // The copy overwrites any leftover from an earlier run. It must happen before the
            // folder is made read-only, because nothing can be written into the folder afterwards.
            File.Copy(Path.Combine(Sites.Share, "Office", "Welcome.pdf"), Path.Combine(folder, "Welcome.pdf"), true);
            Sites.WithReadOnlyFolder(folder, () =>
            {
                string properties, opener;
                Browser browser = Details("Read Only", out properties, out opener).Get(opener);
                browser.Post("UserIDText", "alice", "PasswordText", "alice123", "LoginSelect", "Log in");

                // The same credentials that open PDFs in Office end on Error.aspx here.
                Assert.Equal("/Error.aspx", browser.Url.AbsolutePath);
                Assert.Contains("You have no permission to open this file.", browser.Text);
            });
        }
    }
}
