/*
 * Exercises the PC client's Details page: it logs in through PcLoginTests.LogIn, posts back
 * control events and reads the results out of the raw HTML with regular expressions. Names lists
 * the file-name labels in page order, Range reads the navigator's range label, and ChooseFolder
 * switches the folder drop-down. Each helper reads the page that Browser currently holds, so it
 * must be called after the postback whose result it checks. The folder tests change the share on
 * disk and undo that in finally blocks or through Sites, so later tests see the share as it was.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace PSWShare.Tests
{
    /// <summary>Jobs 15 to 17 and the session-end clean-up of job 20: the PC client's Details page.</summary>
    public class PcDetailsTests
    {
        static string[] Names(Browser browser)
        {
            // Captures the text of each element whose tag carries a FileNameLbl id, in page order.
            // A page without such labels gives an empty array.
            MatchCollection names = Regex.Matches(browser.Page, "FileNameLbl\"[^>]*>([^<]+)<");
            string[] result = new string[names.Count];
            for (int i = 0; i < names.Count; i++)
                result[i] = names[i].Groups[1].Value;
            return result;
        }

        static string Range(Browser browser)
        {
            // Returns the text inside the range label, or an empty string when the label is
            // missing.
            return Regex.Match(browser.Page, "id=\"Navigator_CurrentRangeLbl\">([^<]*)<").Groups[1].Value;
        }

        public static Browser ChooseFolder(Browser browser, string name)
        {
            // Finds the first option whose text ends with the name after any indentation, selected
            // or not, and takes its numeric value. The name goes into the pattern unescaped, so a
            // dot or bracket in it acts as regex syntax.
            string id = Regex.Match(browser.Page, "<option (?:selected=\"selected\" )?value=\"(\\d+)\">[^<]*" + name + "<").Groups[1].Value;
            // Posting FolderDL as the event target with that value raises the drop-down's change
            // event, which reloads the page for the chosen folder.
            return browser.Post("__EVENTTARGET", "FolderDL", "FolderDL", id);
        }

        [Fact]
        public void DetailsShowsAFoldersPdfsAsThumbnailsInEachSize()
        {
            Browser browser = PcLoginTests.LogIn("alice", "alice123");
            Assert.Equal("/Details.aspx", browser.Url.AbsolutePath);
            Assert.Equal("Catalogue 01", Names(browser)[0]);
            Assert.Equal(10, Names(browser).Length);
            // Thumbnail control IDs start with L at first, and with M and S after the Medium and
            // Small choices below. The image path runs through a thmbTemp folder under Images.
            Assert.Matches("LThumb11_ThumbImage\" src=\"Images/thmbTemp[0-9a-f]+/[0-9a-f]+_Catalogue 01_p1.png\"", browser.Page);

            browser.Post("__EVENTTARGET", "SizeRBL$1", "SizeRBL", "Medium");
            Assert.Contains("MThumb11_FileNameLbl", browser.Page);
            Assert.Equal("Catalogue 01", Names(browser)[0]);
            browser.Post("__EVENTTARGET", "SizeRBL$2", "SizeRBL", "Small");
            Assert.Contains("SThumb11_FileNameLbl", browser.Page);

            ChooseFolder(browser, "Office");
            Assert.Equal(new[] { "Annual Report", "Welcome" }, Names(browser));
        }

        [Fact]
        public void PageNavigatorMovesThroughTheFolder()
        {
            string empty = Path.Combine(Sites.Share, "Zero");
            // Adds an empty folder for the last navigator check. Directory.Delete without
            // recursion succeeds only because nothing is written into that folder.
            Directory.CreateDirectory(empty);
            try
            {
                PageThroughTheFolder();
            }
            finally
            {
                Directory.Delete(empty);
            }
        }

        static void PageThroughTheFolder()
        {
            Browser browser = PcLoginTests.LogIn("alice", "alice123");
            // The folder holds twelve PDFs at ten per page, so the first page shows items 1 to 10
            // of 12 and the second shows 11 to 12.
            Assert.Equal("1 - 10 / 12", Range(browser));

            browser.Post("Navigator$PageNextImgBtn", ">");
            Assert.Equal("11 - 12 / 12", Range(browser));
            Assert.Equal(new[] { "Catalogue 11", "Catalogue 12" }, Names(browser));
            browser.Post("Navigator$PageFirstImgBtn", "<<");
            Assert.Equal("Catalogue 01", Names(browser)[0]);
            browser.Post("Navigator$PageLastImgBtn", ">>");
            Assert.Equal("11 - 12 / 12", Range(browser));
            // Typing 1 into the page box and pressing Go jumps back to the first page.
            browser.Post("Navigator$GoPageTemp", "1", "Navigator$GoPageImgBtn", "Go");
            Assert.Equal("1 - 10 / 12", Range(browser));
            browser.Post("Navigator$PageNextImgBtn", ">");
            browser.Post("Navigator$CountTwentyFiveImgBtn", "25");   // from a later page back to the first
            Assert.Equal("1 - 12 / 12", Range(browser));
            Assert.Equal(12, Names(browser).Length);

            // Returns to ten per page and moves to page two, so the empty folder below has to
            // reset a page other than the first.
            browser.Post("Navigator$CountTenImgBtn", "10").Post("Navigator$PageNextImgBtn", ">");
            ChooseFolder(browser, "Zero").Post("__EVENTTARGET", "SizeRBL$1", "SizeRBL", "Medium");   // an empty folder, then any postback
            Assert.Equal("0 / 0", Range(browser));
            // With no files, the page box shows 0.
            Assert.Equal("0", browser.ElementAttribute("Navigator_GoPageTB", "value"));
        }

        [Fact]
        public void AThumbnailPagesThroughItsPdfAcrossPostbacks()
        {
            Browser browser = ChooseFolder(PcLoginTests.LogIn("alice", "alice123"), "Office");
            // Re-reads browser.Page on each call, so it reports the first large thumbnail's image
            // after the latest postback. It yields the file-and-page part of the name, for example
            // Annual Report_p2.
            Func<string> image = () => Regex.Match(browser.Page, "LThumb11_ThumbImage\"[^>]* src=\"[^\"]*_(Annual Report_p\\d)\\.png\"").Groups[1].Value;
            Assert.Equal("Annual Report_p1", image());

            browser.Click("ThumbNailView$LThumb11$NextPDFPageImgBtn");
            Assert.Equal("Annual Report_p2", image());
            browser.Click("ThumbNailView$LThumb11$NextPDFPageImgBtn");
            Assert.Equal("Annual Report_p3", image());
            browser.Click("ThumbNailView$LThumb11$PrevPDFPageImgBtn");
            Assert.Equal("Annual Report_p2", image());

            browser.Post("Navigator$CountTwentyFiveImgBtn", "25");   // another postback keeps the PDF's page
            Assert.Equal("Annual Report_p2", image());
        }

        [Fact]
        public void SearchFindsByNameAndDatesAndListsNewFiles()
        {
            Browser browser = ChooseFolder(PcLoginTests.LogIn("alice", "alice123"), "Office");

            // Sending SubFoldersCB makes the name search reach the subfolders of Office. An
            // unchecked box sends no field at all, which is why the next search leaves it out and
            // finds nothing in Office itself.
            browser.Post("SearchNameTB", "invoice", "SubFoldersCB", "on", "SearchBtn", "Search");
            Assert.Equal(new[] { "Invoice 2008" }, Names(browser));
            browser.Post("SearchNameTB", "invoice", "SearchBtn", "Search");
            Assert.Empty(Names(browser));
            // An empty name with both dates set searches by modification date alone.
            browser.Post("SearchNameTB", "", "ModifiedFromTB", "1/1/2007", "ModifiedToTB", "12/31/2007", "SubFoldersCB", "on", "SearchBtn", "Search");
            Assert.Equal(new[] { "Annual Report" }, Names(browser));

            // Clears the dates and asks for new files instead of a search.
            browser.Post("ModifiedFromTB", "", "ModifiedToTB", "", "SubFoldersCB", "on", "NewFilesBtn", "New files");
            Assert.Equal(new[] { "Welcome" }, Names(browser));
        }

        [Fact]
        public void TheCalendarFillsADateBox()
        {
            Browser browser = PcLoginTests.LogIn("alice", "alice123");
            browser.Post("ToCalendarBtn", "...");
            // Each calendar day is rendered as a postback link whose argument is a day number.
            Match day = Regex.Match(browser.Page, "__doPostBack\\('DateCalendar\\$CalendarCtrl','(\\d+)'\\)");
            Assert.True(day.Success);

            browser.Post("__EVENTTARGET", "DateCalendar$CalendarCtrl", "__EVENTARGUMENT", day.Groups[1].Value);
            // Turns that day number into the text the box should show: it adds the number as days
            // to the base day given here. The result is formatted as M/d/yyyy, without leading
            // zeros.
            string date = new DateTime(2000, 1, 1).AddDays(int.Parse(day.Groups[1].Value)).ToString("M/d/yyyy");
            // The date lands in ModifiedToTB because the To button opened the calendar, and the
            // calendar is gone from the page afterwards.
            Assert.Contains("value=\"" + date + "\" size=\"10\" name=\"ModifiedToTB\"", browser.Page);
            Assert.DoesNotContain("DateCalendar_CalendarCtrl", browser.Page);
        }

        [Fact]
        public void CreatingASubFolderAddsItToTheChoiceAndTheShare()
        {
            // A random six-character suffix keeps the name new on each run, since nothing removes
            // the created folder.
            string name = "Folder " + Guid.NewGuid().ToString("N").Substring(0, 6);
            string readOnly = Path.Combine(Sites.Share, "Office", "Read Only");
            // WithReadOnlyFolder creates Read Only under Office with mode 555 and deletes it
            // afterwards, so the second create must fail.
            Sites.WithReadOnlyFolder(readOnly, () =>
            {
                Browser browser = ChooseFolder(PcLoginTests.LogIn("alice", "alice123"), "Office");

                browser.Post("NewFolderTB", name, "CreateFolderBtn", "Create");

                Assert.Contains(">&#160;&#160;&#160;&#160;&#160;&#160;&#160;&#160;" + name + "</option>", browser.Page);   // under Office
                Assert.True(Directory.Exists(Path.Combine(Sites.Share, "Office", name)));

                ChooseFolder(browser, "Read Only").Post("NewFolderTB", name, "CreateFolderBtn", "Create");
                Assert.Equal("/Error.aspx", browser.Url.AbsolutePath);
                Assert.Contains("Failed to create the sub folder", browser.Text);
                Assert.False(Directory.Exists(Path.Combine(readOnly, name)));
            });
        }

        [Fact]
        public void SessionEndRemovesTheThumbnailFolder()
        {
            Browser browser = PcLoginTests.LogIn("alice", "alice123");
            // The thumbnail folder name is thmbTemp plus 32 hex digits. It is found in an image
            // path on the page and looked up under DorlaRix/Images.
            string folder = Path.Combine(Sites.Root, "DorlaRix", "Images", Regex.Match(browser.Page, "thmbTemp[0-9a-f]{32}").Value);
            Assert.True(Directory.Exists(folder));

            browser.Get("http://localhost/NavError.aspx").Post("LoginSelect", "Log in");   // its close ends the session

            Assert.False(Directory.Exists(folder));
        }
    }
}
