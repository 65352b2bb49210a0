/*
 * Shows one folder's files in two switchable views: a thumbnail list paged through a
 * PagedDataSource and a details DataGrid paged by a per-session page size. Page_Init runs first on
 * every request. It reorders the grid columns to follow the user's column preferences and picks a
 * window of four preference columns, offset by Session["sessCurrentSet"]. FilesDataGrid_PreRender
 * applies that window again after all event handlers have run. Page_Load checks the session and
 * the proxy service, works out the folder from the FID query value, builds the breadcrumb and, on
 * a first request, loads whichever view Session["DetailsPanelStatus"] selects. Folder, file and
 * thumbnail fetches run while impersonating the WindowsIdentity held in Session["_Authenticator"],
 * and each one is undone in a finally block. View choice, page sizes and the cached thumbnail
 * table live in session, while the thumbnail page index and totals travel in hidden fields.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Collections.Specialized;
using System.Threading;
using System.ServiceProcess;


using DorlaRix;
using PSWShareResourceManagement;
using CalteNor;

using Microsoft.ApplicationBlocks.ExceptionManagement;

namespace BrireZo
{
/// <summary>
/// ASP.NET runs InitializeCulture, then Page_Init, then Page_Load, then the clicked button's
/// handler, then the grid's PreRender. Several members depend on that order. For example, the
/// column window is computed in Page_Init before any handler rebinds the grid, and the navigation
/// URLs are set in Page_Load before the redirect handlers read them. Most handlers end by
/// publishing the exception, storing it in Session["_LastError"] and redirecting to Error.aspx with
/// the current culture.
/// </summary>
public class DetailsMFP : System.Web.UI.Page
{
    #region Controls
    protected HtmlHead Head1;
    protected HtmlForm frmMain;
    protected System.Web.UI.WebControls.Image Image1;
    protected System.Web.UI.WebControls.Image Image7;
    protected ImageButton PreferencesSelect;
    protected ImageButton VersionSelect;
    protected ImageButton LogoffSelect;
    protected ImageButton ThumbnailSelect;
    protected ImageButton DetailSelect;
    protected ImageButton ImageButton1;
    protected HyperLink HelpSelect;
    protected System.Web.UI.WebControls.Image Image3;
    protected Literal litFolderHyperLinks;
    protected Panel panThambnailNavigation;
    protected Label TotalLbl;
    protected Label lblTotalPage;
    protected ImageButton CountOneImgBtn;
    protected ImageButton CountTwoImgBtn;
    protected ImageButton CountFourImgBtn;
    protected ImageButton PageFirstImgBtn;
    protected ImageButton PagePrevImgBtn;
    protected TextBox GoPageTB;
    protected Label SlashLabel1;
    protected Label TotalPageCountLbl;
    protected ImageButton PageNextImgBtn;
    protected ImageButton PageLastImgBtn;
    protected ImageButton GoPageImgBtn;
    protected Panel panFileDtlNavigation;
    protected Label Label1;
    protected Label CurrentRangeLbl;
    protected ImageButton CountTenImgBtn;
    protected ImageButton CountTwentyFiveImgBtn;
    protected ImageButton CountFiftyImgBtn;
    protected ImageButton CountHundredImgBtn;
    protected ImageButton imgPageFirstDtls;
    protected ImageButton imgPagePrevDtls;
    protected TextBox txtPageNo;
    protected Label Label2;
    protected Label lblFileTotal;
    protected ImageButton imgPageNextDtls;
    protected ImageButton imgPageLastDtls;
    protected ImageButton fileGoImageBtn;
    protected Panel DetailsFilesPanel;
    protected Panel DetailsFilesDataGridPanel;
    protected DataGrid FilesDataGrid;
    protected Label FilesNoDataLabel;
    protected XmlDataSource fileXMLDataSource;
    protected Panel ThumbFilesPanel;
    protected Panel ThumbNailViewPanel;
    protected Label ThumbFilesNoDataLabel;
    protected DataList DtlstThumbNails;
    protected Literal litJavascript;
    protected HiddenField hidSessionID;
    /// <summary>
    /// Holds the FID query value as received, or "0" when FID is present but empty.
    /// </summary>
    protected HiddenField hidCurrentFolderID;
    /// <summary>
    /// Zero-based thumbnail page index kept in the posted form so it survives postbacks. It is read
    /// and written only through CurrentPage.
    /// </summary>
    protected HiddenField hidCurrentPage;
    /// <summary>
    /// Thumbnail page count written by loadThumbnailImage from PagedDataSource.PageCount.
    /// </summary>
    protected HiddenField hidTotalPages;
    /// <summary>
    /// Details page count written by loadFiles as the ceiling of rows over page size, for example
    /// 23 rows at 10 per page gives 3.
    /// </summary>
    protected HiddenField hidDetailTotalPages;
    protected HiddenField hidColNumber;
    /// <summary>
    /// Column-window flags. Page_Init reads them straight from Request.Form and moves the window
    /// when a flag is "ON"; Page_Load sets both back to "OFF" on every request.
    /// </summary>
    protected HiddenField hidNextColSts;
    protected HiddenField hidPreviosColSts;
    protected HiddenField hidLeftColNumber;
    protected Literal litJavascriptBrowse;
    protected HtmlInputHidden panelid_;
    protected HtmlInputHidden viewid_;
    #endregion

    #region Instance Variables

    private NameValueCollection InternalQueryString = new NameValueCollection();
    /// <summary>
    /// Both URLs are assigned in Page_Load on every request and read by PreferenceSelect_Click and
    /// VersionSelect_Click. Those handlers rely on Page_Load having run before them in the same
    /// request.
    /// </summary>
    private string strVersionNavigationURL_ = string.Empty;
    private string strPreferenceNavigationURL_ = string.Empty;

    /// <summary>
    /// Thumbnail width and height defaults. Page_Init replaces them only when
    /// Session["ThumbnailSize"] is "1", "2" or "3"; any other value keeps 144 by 244.
    /// </summary>
    public int Twidth = 144;
    public int Theight = 244;

    public int currentNextSet = 0;

    // array list used to create the temp Visible list
    private ArrayList arrVisible = new ArrayList();
    /// <summary>
    /// Shared by every impersonation block on the page. Each successful Impersonate is paired with
    /// Undo in a finally block so the thread returns to its own identity even when the wrapped call
    /// throws.
    /// </summary>
    Authenticator authenticator = new Authenticator();

    #region Default DataGrid Variables
    // sort column name
    string fileSortColumnName_ = string.Empty;

    // sort type
    string SortType_ = string.Empty;
    #endregion


    #region Page Navigation
    // finame index
    int folderID = 0;
    
    #endregion

    // session variable
    HttpSessionState sessObj = HttpContext.Current.Session;

    #endregion

    #region Constants
    private const int DEFAULT_IMAGE_WIDTH = 192;
    private const int DEFAULT_IMAGE_HEIGHT = 272;
    private const int MAX_FILE_NAME_LENGTH = 180;
    public const int LOGON32_LOGON_INTERACTIVE = 2;
    public const int LOGON32_PROVIDER_DEFAULT = 0;
    #endregion

    #region Properties

    /// <summary>
    /// Returns the profile stored under "_PSWSUserProfile". When the entry is null or of another
    /// type, it first calls CheckSession, which can end the request with a redirect to the error
    /// page.
    /// </summary>
    private PSWSUserProfile UserProfile
    {
        get
        {
            object dataObject = Session["_PSWSUserProfile"];
            if (dataObject == null) this.CheckSession();

            if (dataObject.GetType() != typeof(PSWSUserProfile)) this.CheckSession();

            PSWSUserProfile UserProfile = (PSWSUserProfile)dataObject;
            return UserProfile;
        }
    }

    /// <summary>
    /// Culture name stored in session. It is empty when the entry is absent or not a string, and it
    /// feeds both InitializeCulture and the culture query value of every error redirect.
    /// </summary>
    private string CurrentCultureName
    {
        get
        {
            object dataObject = Session["_CurrCultureName"];
            if ((dataObject == null) || (dataObject.GetType() != typeof(string))) return string.Empty;
            else return dataObject.ToString();
        }
    }

    /// <summary>
    /// Returns the session's ResourceAssistant. When none is stored, it returns a new instance that
    /// is not written back to Session, so each later access gets another new instance.
    /// </summary>
    private ResourceAssistant ResourceAssistant
    {
        get
        {
            object dataObject = Session["_ResourceAsstnt"];
            if ((dataObject == null) || (dataObject.GetType() != typeof(ResourceAssistant)))
            {
                ResourceAssistant NewUserRsrcAstnt = new ResourceAssistant();
                return NewUserRsrcAstnt;
            }
            else
            {
                return (ResourceAssistant)dataObject;
            }
        }
    }

    // if database server IP
    public string SessionHost
    {
        // Requires "_HostIPAddress" to be set in session; calling ToString on an absent entry
        // throws NullReferenceException.
        get
        {
            return Session["_HostIPAddress"].ToString();
        }   // end get

    }

    // session user name
    public string SessionUser
    {
        // Requires "_UserFullName" in session, in the same way as SessionHost. Both values are
        // passed to every broker call.
        get
        {
            return Session["_UserFullName"].ToString();
        }   // end get
    }

    // Internal Session
    public string InternalSessionID
    {
        // Returns the stored internal session id only when it is a string; it returns an empty
        // string when the entry is absent, of another type, or when reading it throws.
        get
        {
            string intSessionID = string.Empty;
            try
            {
                if (Session["_InternalSessionID"] != null)
                {
                    object InternalSessionID = Session["_InternalSessionID"];
                    if (InternalSessionID.GetType() == typeof(string))
                    {
                        intSessionID = InternalSessionID.ToString();
                    }
                }
            }
            catch{ intSessionID = string.Empty; }            
            return intSessionID;
        }
    }

    #endregion

    #region Page_Init
    /// <summary>
    /// Runs before view state and posted control values are loaded, so the flags are read from
    /// Request.Form rather than from the HiddenField controls. The grid's columns are rebuilt here
    /// so the rebuilt set exists before the handlers and data binding use it. Any exception is
    /// swallowed, leaving whatever column state had been reached when it was thrown.
    /// </summary>
    protected void Page_Init(object sender, System.EventArgs e)
    {

        try
        {
            // session cache
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            // Together these headers stop the browser and any server cache from reusing the page,
            // so the back button fetches fresh data.
            Response.Cache.SetExpires(DateTime.Now);
            Response.Cache.SetNoServerCaching();
            Response.Cache.SetNoStore();
            // Column preference rows, read here without impersonation. Their order sets the column
            // order of the rebuilt grid. COLUMN_FIELDHEADER is matched against grid header text
            // and COLUMN_VISIBLE decides whether a column can enter the window.
            DataTable dt = UserProfile.GetUserColumnPreferences();

            #region Assign session values

            // Window offset shared across requests; it starts at 0 on the first visit.
            if (Session["sessCurrentSet"] == null)
            {
                Session["sessCurrentSet"] = 0;
            }//end if

            if (Request.Form["hidNextColSts"] == "ON")
            {
                // One "ON" flag moves the window by exactly one preference column per postback.
                // Nothing here clamps the offset; PreRender instead hides the arrow that would
                // move it further.
                Session["sessCurrentSet"] = (Convert.ToInt32(Session["sessCurrentSet"]) + 1);
            }//end if

            if (Request.Form["hidPreviosColSts"] == "ON")
            {
                Session["sessCurrentSet"] = (Convert.ToInt32(Session["sessCurrentSet"]) - 1);
            }//end if
            #endregion

            // ColumnCollection wraps myArray, so adding to it fills that list and leaves
            // FilesDataGrid untouched until the copy loops below.
            ArrayList myArray = new ArrayList();
            DataGridColumnCollection ColumnCollection = new DataGridColumnCollection(this.FilesDataGrid, myArray);
            DataGridColumn MyCol1 = null;
            DataGridColumn MyCol2 = null;

            // Arrow columns are found by exact header text "LeftArrow" and "RightArrow". If either
            // is absent, GetColumnForHeader returns null, the Visible assignment throws, and the
            // empty catch leaves the grid with its declared columns.
            MyCol1 = GetColumnForHeader(this.FilesDataGrid, "LeftArrow", false);
            MyCol1.Visible = true;
            MyCol2 = GetColumnForHeader(this.FilesDataGrid, "RightArrow", false);
            MyCol2.Visible = true;

            // The new order is the left arrow first, then preference columns in preference-row
            // order, then the right arrow. Grid columns with no matching preference row are left
            // out of the rebuilt grid.
            ColumnCollection.Add(MyCol1);

            int activeCount = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                for (int j = 0; j < this.FilesDataGrid.Columns.Count; j++)
                {

                    if (FilesDataGrid.Columns[j].HeaderText.ToUpper() == dt.Rows[i]["COLUMN_FIELDHEADER"].ToString().ToUpper())
                    {

                        if (Convert.ToBoolean(dt.Rows[i]["COLUMN_VISIBLE"]))
                        {
                            activeCount = activeCount + 1;
                            // Counts only visible preferences and keeps positions set+1 through
                            // set+4, a window of four. With set 0, positions 1 to 4 are shown;
                            // with set 2, positions 3 to 6.
                            if (activeCount >= Convert.ToInt32(Session["sessCurrentSet"]) + 1 && activeCount <= 3 + Convert.ToInt32(Session["sessCurrentSet"]) + 1)
                            {
                                FilesDataGrid.Columns[j].Visible = true;
                                //maintain a temp list of visible columns
                                arrVisible.Add(FilesDataGrid.Columns[j].HeaderText.ToUpper());

                            }
                            else
                            {
                                FilesDataGrid.Columns[j].Visible = false;

                            }

                        }
                        else
                        {
                            FilesDataGrid.Columns[j].Visible = false;

                        }

                        ColumnCollection.Add(FilesDataGrid.Columns[j]);
                        // Only the first grid column whose header matches a preference row is
                        // taken for that row.
                        break;
                    }//end if


                }
            }

            ColumnCollection.Add(MyCol2);
            // The data source is cleared before the columns are swapped, so the grid has no source
            // bound until loadFiles binds a new one.
            FilesDataGrid.DataSource = null;

            int length = FilesDataGrid.Columns.Count;
            // Removes the original columns by always deleting index 0, once for each column
            // counted before the loop.
            for (int i = 0; i < length; i++)
            {
                FilesDataGrid.Columns.RemoveAt(0);
            }

            for (int i = 0; i < ColumnCollection.Count; i++)
            {
                FilesDataGrid.Columns.Add(ColumnCollection[i]);
            }

            // Runs after the column rebuild, so an absent "ThumbnailSize" entry throws only after
            // the grid is already reordered, and the catch swallows it.
            if (Session["ThumbnailSize"].ToString() == "1")
            {
                Twidth = 250;
                Theight = 400;
            }
            else if (Session["ThumbnailSize"].ToString() == "2")
            {
                Twidth = 180;
                Theight = 295;
            }
            else if (Session["ThumbnailSize"].ToString() == "3")
            {
                Twidth = 124;
                Theight = 195;
            }
        }//end try
        catch (Exception)
        {
        }  //end catch        

    }
    #endregion



    /// <summary>
    /// Only the header row is handled; it holds the two arrow buttons. Their onclick returns the
    /// client function's result, and a false result stops the postback.
    /// </summary>
    protected void FilesDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Header)
        {
            ImageButton rightButton = (ImageButton)e.Item.FindControl("rightArrowBtn");
            rightButton.Attributes.Add("onclick", "javascript:return showNextSet()");


            ImageButton leftButton = (ImageButton)e.Item.FindControl("leftArrowBtn");
            leftButton.Attributes.Add("onclick", "javascript:return showPrevousSet()");
        }
    }


    /// <summary>
    /// Runs after every event handler, so it has the final say on column visibility. A column stays
    /// visible only if its upper-cased header text is in arrVisible, which Page_Init filled.
    /// </summary>
    protected void FilesDataGrid_PreRender(object sender, System.EventArgs e)
    {
        bool isVisibleColumn = false;
        // display the relevant data grid columns
        for (int i = 0; i < FilesDataGrid.Columns.Count; i++)
        {
            for (int j = 0; j < arrVisible.Count; j++)
            {
                if (FilesDataGrid.Columns[i].HeaderText.ToUpper() == arrVisible[j].ToString().ToUpper())
                {
                    isVisibleColumn = true;
                    break;
                }
            }
            if (isVisibleColumn)
            {
                FilesDataGrid.Columns[i].Visible = true;
                isVisibleColumn = false;
            }
            else
            {
                FilesDataGrid.Columns[i].Visible = false;
            }
        }

        // The arrow columns are first and last after the rebuild. Their headers are not in
        // arrVisible, so the loop above hid them, and these lines bring them back before the
        // set-dependent rules below.
        FilesDataGrid.Columns[0].Visible = true;
        FilesDataGrid.Columns[FilesDataGrid.Columns.Count - 1].Visible = true;

        // The left arrow appears only when the window has moved off the first preference column,
        // that is when the offset is greater than 0.
        if (Convert.ToInt32(Session["sessCurrentSet"]) > 0)
        {
            FilesDataGrid.Columns[0].Visible = true;
        }
        else
        {
            FilesDataGrid.Columns[0].Visible = false;
        }//end if              

        DataTable dtColSt = new DataTable();
        // Preferences are fetched again, this time under impersonation, to count visible columns.
        // If impersonation fails, the table stays empty and the count is 0.
        bool isImpersonated = authenticator.Impersonate((WindowsIdentity)Session["_Authenticator"]);
        if (isImpersonated == true)
        {
            try
            {
                dtColSt = UserProfile.GetUserColumnPreferences();
            }
            finally
            {
                authenticator.Undo();
            }
        }
        int cntActiveColumn = 0;
        for (int i = 0; i < dtColSt.Rows.Count; i++)
        {
            if (Convert.ToBoolean(dtColSt.Rows[i]["COLUMN_VISIBLE"]))
            {
                cntActiveColumn++;
            }//End if

        }//end for


        // Hides the right arrow once the window's last position reaches the final visible column.
        // With 7 visible preferences, offsets 0 to 2 keep it and offset 3 (positions 4 to 7) hides
        // it. With 4 or fewer, or a count of 0, it is hidden from offset 0.
        if (Convert.ToInt32(Session["sessCurrentSet"]) >= cntActiveColumn - 4)
        {
            FilesDataGrid.Columns[FilesDataGrid.Columns.Count - 1].Visible = false;
        }
        else
        {
            FilesDataGrid.Columns[FilesDataGrid.Columns.Count - 1].Visible = true;
        }//end if               

    }

    #region  overriden void InitializeCulture()
    /// <summary>
    /// Runs before Page_Init and sets both the thread cultures and the resource culture from the
    /// session value. Any failure is swallowed, the cultures stay as they were, and the base method
    /// still runs.
    /// </summary>
    protected override void InitializeCulture()
    {
        try
        {
            ResourceAssistant.SetCulture(CurrentCultureName);

            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(CurrentCultureName);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(CurrentCultureName);
        }
        catch { }
        base.InitializeCulture();
    }
    #endregion

    #region CheckSession
    /// <summary>
    /// Sends the user to the error page when the browser type is absent or empty, or when no
    /// profile is stored. Response.Redirect ends the request by throwing ThreadAbortException,
    /// which is rethrown so the bare catch does not swallow it.
    /// </summary>
    public void CheckSession()
    {
        try
        {
            if (
                 (Session["_BrowserType"] == null)
                 ||
                 (Session["_BrowserType"].ToString() == "")
                 ||
                 (Session["_PSWSUserProfile"] == null)
               )
            {
                // The error page reads this key to choose the message.
                Session["Error_code"] = "RES_STR_MSG_SESSION_END";
                Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
            }
        }
        catch (System.Threading.ThreadAbortException) { throw; }
        catch { }
    }
    #endregion

    #region GetColumnForHeader
    /// <summary>
    /// Linear search returning the first column whose header text compares equal, honoring
    /// ignoreCase, or null when none matches.
    /// </summary>
    private DataGridColumn GetColumnForHeader(DataGrid dataGrid, string header, bool ignoreCase)
    {
        DataGridColumn retCol = null;

        try
        {
            foreach (DataGridColumn col in dataGrid.Columns)
            {
                if (String.Compare(col.HeaderText, header, ignoreCase) == 0)
                {
                    retCol = col;
                    break;
                }
            }
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
        return retCol;
    }
    #endregion

    #region URLizeString( nonURLizedString )
    /// <summary>
    /// Escapes only space, slash, asterisk and colon; "a b/c" becomes "a%20b%2Fc". A null input
    /// passes the empty check, throws in Replace, and the catch returns null.
    /// </summary>
    private string URLizeString(string nonURLizedString)
    {
        string URLizedString = nonURLizedString;
        try
        {
            if (URLizedString != string.Empty)
            {
                URLizedString = URLizedString.Replace(" ", "%20");
                URLizedString = URLizedString.Replace("/", "%2F");
                URLizedString = URLizedString.Replace("*", "%2A");
                URLizedString = URLizedString.Replace(":", "%3A");
            }
        }
        catch (System.Exception)
        {
        }

        return URLizedString;
    }
    #endregion

    #region UnURLizeString( URLizedString )
    /// <summary>
    /// Reverses only the four escapes that URLizeString produces; "a%20b%3Ac" becomes "a b:c", and
    /// any other %XX sequence is left as it is.
    /// </summary>
    private string UnURLizeString(string URLizedString)
    {
        string NonURLizedString = URLizedString;
        try
        {
            if (NonURLizedString != string.Empty)
            {
                NonURLizedString = NonURLizedString.Replace("%20", " ");
                NonURLizedString = NonURLizedString.Replace("%2F", "/");
                NonURLizedString = NonURLizedString.Replace("%2A", "*");
                NonURLizedString = NonURLizedString.Replace("%3A", ":");
            }
        }
        catch (System.Exception)
        {
        }
        return (NonURLizedString);
    }
    #endregion

    #region DisplayError( ex )
    /// <summary>
    /// Records the return page and the exception, then hands the request to Error.aspx with
    /// Server.Transfer. That call ends the request through ThreadAbortException, which is rethrown;
    /// any other failure is ignored.
    /// </summary>
    private void DisplayError(System.Exception ex)
    {
        try
        {

            Session["_PreviousPSWSPage"] = "~/DetailsMFP.aspx";
            Session["_LastError"] = ex;
            Server.Transfer("~/Error.aspx");

        }
        catch (System.Threading.ThreadAbortException) { throw; }
        catch { ;}
    }
    #endregion

    #region buildFolderHyperLinks( dtfolderInfo, folderID )
    /// <summary>
    /// Builds the breadcrumb as anchors back to this page with FID set. Element 0 of the
    /// underscore-split path is skipped, so a path string such as "p_3_7" yields links for 3 and 7
    /// joined by " &gt; ". Each element after the first must parse as an int, and any failure is
    /// rethrown wrapped.
    /// </summary>
    private void buildFolderHyperLinks(DataTable dtfolderInfo, int folderID)
    {
        string strPath = string.Empty;
        string seperator = string.Empty;
        // Cleared first because the loop appends to the literal's existing text.
        litFolderHyperLinks.Text = "";

        try
        {
            FolderTreeView ftv = new FolderTreeView();
            strPath = ftv.getNodePathString(dtfolderInfo, folderID);

            // An empty path splits into a single element, so the loop emits no links and the
            // literal stays empty.
            string[] folderids = strPath.Split('_');

            for (int i = 1; i < folderids.Length; i++)
            {
                if (i == 1)
                {
                    seperator = "";
                }
                else
                {
                    seperator = " > ";
                }

                litFolderHyperLinks.Text = litFolderHyperLinks.Text
                    + seperator
                    + "<a href=detailsMFP.aspx?FID="
                    + folderids[i]
                    + ">"
                    + Server.HtmlEncode(ftv.getFolderName(dtfolderInfo, Convert.ToInt32(folderids[i])))
                    + "</a>";


            }//end for
        }
        catch (Exception e)
        {
            throw new Exception("Failed to buildFolderHyperLinks", e);
        }
    }
    #endregion

    #region Thumbnail Page Number

    public int CurrentPage
    {
        // return the current page number
        get
        {
            // Convert.ToInt32 requires the hidden value to be an integer string. Callers treat the
            // value as zero-based, and GoPageTB shows it plus one.
            int pageNo = Convert.ToInt32(hidCurrentPage.Value);
            return pageNo;
        }   // end get

        // store the current page number
        set
        {
            hidCurrentPage.Value = value.ToString();
        }   // end set

    }  // end property CurrentPage
    #endregion

    // method to load thumbnail images
    #region loadThumbnailImage()
    private void loadThumbnailImage()
    {
        // Takes the folder's thumbnail table from Session["sessdtFileInfo"], or fetches it under
        // impersonation and caches it when the entry is empty. It then binds one page of it and
        // writes the page count, the range label and the per-item script through
        // buildThumbnailImage. Page_Load clears the cache on a first request and RefreshBtn_Click
        // replaces it.
        DataTable dtFileInfo = new DataTable();

        // intStartVal and intEndVal are zero-based row indexes for the current page; the two
        // display values are the same range counted from one.
        int intStartVal = 0;
        int intEndVal = 0;
        int intStartVALOfDisplay = 0;
        int intEndVALOfDisplay = 0;
        if (Session["sessdtFileInfo"] == null)
        {
            // If impersonation fails, dtFileInfo stays a new empty table and nothing is cached, so
            // the next call fetches again.
            bool isImpersonated = authenticator.Impersonate((WindowsIdentity)Session["_Authenticator"]);
            if (isImpersonated == true)
            {
                try
                {
                    dtFileInfo = PSWShareRequestBroker.GetAllThumbnail(SessionHost, SessionUser, folderID);
                    Session["sessdtFileInfo"] = dtFileInfo;
                }
                finally
                {
                    authenticator.Undo();
                }
            }
        }
        else
        {
            dtFileInfo = (DataTable)Session["sessdtFileInfo"];
        }//end if            

        if (dtFileInfo.Rows.Count == 0)
        {
            ThumbFilesNoDataLabel.Visible = true;
            DetailsFilesPanel.Visible = false;
            DetailsFilesDataGridPanel.Visible = false;
        }
        PagedDataSource objFile = new PagedDataSource();

        objFile.DataSource = dtFileInfo.DefaultView;
        objFile.AllowPaging = true;
        // Page size is the per-session thumbnail count: "1" by default from Page_Load, or 1, 2 or
        // 4 from the count buttons. Convert.ToInt32 accepts both the string and the int forms.
        objFile.PageSize = Convert.ToInt32(Session["NoOf_Thumbnail_PerPage"]);
        // When buildThumbnailImage runs, it sets RepeatColumns to 2 after this line, and that
        // later value is the one in effect at render.
        this.DtlstThumbNails.RepeatColumns = Convert.ToInt32(Session["NoOf_Thumbnail_PerPage"]);
        objFile.CurrentPageIndex = CurrentPage;

        if (dtFileInfo.Rows.Count > 0)
        {
            DtlstThumbNails.DataSource = objFile;
            DtlstThumbNails.DataBind();

            int thumPageNo = CurrentPage + 1;
            this.hidTotalPages.Value = objFile.PageCount.ToString();
            TotalPageCountLbl.Text = objFile.PageCount.ToString();
            GoPageTB.Text = thumPageNo.ToString();

            // Both branches give the same numbers; the general formula with page 0 also yields 0,
            // size-1, 1 and size.
            if (CurrentPage == 0)
            {
                intStartVal = 0;
                intEndVal = objFile.PageSize - 1;
                intStartVALOfDisplay = 1;
                intEndVALOfDisplay = objFile.PageSize;

            }
            else
            {
                intStartVal = CurrentPage * objFile.PageSize;
                intEndVal = ((CurrentPage + 1) * objFile.PageSize) - 1;
                intStartVALOfDisplay = intStartVal + 1;
                intEndVALOfDisplay = intEndVal + 1;

            }

            // Clamps the last page. With 10 rows, page size 4 and page 2, the end index 11 becomes
            // 9 and the label reads "  9-10/10".
            if (intEndVal >= dtFileInfo.Rows.Count)
            {
                intEndVal = dtFileInfo.Rows.Count - 1;
                intEndVALOfDisplay = dtFileInfo.Rows.Count;
            }

            // The per-item XML files are read under the user's identity, so the image paths in the
            // script depend on that user's file access.
            bool isImpersonated = authenticator.Impersonate((WindowsIdentity)Session["_Authenticator"]);
            if (isImpersonated == true)
            {
                try
                {
                    buildThumbnailImage(intStartVal, intEndVal, dtFileInfo);
                }
                finally
                {
                    authenticator.Undo();
                }
            }
            lblTotalPage.Text = "  " + intStartVALOfDisplay.ToString() + "-" + intEndVALOfDisplay.ToString() + "/" + dtFileInfo.Rows.Count;
        }
        else
        {
            ThumbFilesNoDataLabel.Visible = true;
        }

    }//end loadThumbnailImage()
    #endregion


    //build a string to display images of thumbnail images
    #region buildThumbnailImage(int startVal, int endVal, DataTable dtfileinfo)
    private void buildThumbnailImage(int startVal, int endVal, DataTable dtfileinfo)
    {
        // For each row in the inclusive range with a non-empty ImageName, copies
        // folderPath\ImageName.xml into temp\<SessionID>\ under the mapped path. It reads the
        // third attribute (index 2) of each node named Page and emits script that writes the
        // '|'-prefixed path list into hid<hidControlName> and "/" plus the page count into
        // tbl_<hidControlName>. Two pages with attributes p1.png and p2.png give
        // "|temp/<id>/doc/p1.png|temp/<id>/doc/p2.png" and "/2".
        string PATH = string.Empty;
        string TempPath = string.Empty;
        string path = string.Empty;
        string strjavascript = string.Empty;

        // Fixed at 2 and overrides the value loadThumbnailImage set from the session page size.
        DtlstThumbNails.RepeatColumns = 2;

        strjavascript = "<script language='Javascript'> \n";
        // A local copy of the current session object that shadows the field of the same name.
        HttpSessionState sessObj = HttpContext.Current.Session;


        for (int intCount = startVal; intCount <= endVal; intCount++)
        {
            path = "";
            if (dtfileinfo.Rows[intCount]["ImageName"].ToString() != "")
            {
                PATH = dtfileinfo.Rows[intCount]["folderPath"] + "\\" + dtfileinfo.Rows[intCount]["ImageName"] + ".xml";
                TempPath = HttpContext.Current.Server.MapPath("temp\\" + sessObj.SessionID + "\\" + dtfileinfo.Rows[intCount]["ImageName"] + ".xml");

                // Rows whose source XML file does not exist produce no script, so their hidden
                // field and page count stay as rendered.
                if (File.Exists(PATH))
                {
                    // File.Delete does nothing when the file is absent but throws when the
                    // session's temp directory is absent. The copy therefore needs
                    // temp\<SessionID> to exist already.
                    File.Delete(TempPath);
                    File.Copy(PATH, TempPath);

                    System.Xml.XmlTextReader Reader = new System.Xml.XmlTextReader(TempPath);
                    // With no resolver, external references inside the XML are not fetched while
                    // reading.
                    Reader.XmlResolver = null;
                    int PageIndex = 0;
                    try
                    {
                        while (Reader.Read())
                        {
                            if (Reader.Name == "Page")
                            {
                                //PATH of the image
                                path = path + "|temp/" + sessObj.SessionID + "/" + dtfileinfo.Rows[intCount]["ImageName"] + "/" + Reader.GetAttribute(2);
                                PageIndex++;
                            }
                        }
                    }
                    finally
                    {
                        Reader.Close();
                    }

                    string hidControlName = dtfileinfo.Rows[intCount]["hidControlName"].ToString();
                    strjavascript = strjavascript + " document.frmMain.hid" + hidControlName + ".value='" + path + "'; \n";
                    strjavascript = strjavascript + " document.getElementById('tbl_" + hidControlName + "').innerHTML='/" + PageIndex + "'; \n";
                    // Items with exactly one page also get a OneNext call on the client.
                    if (PageIndex == 1)
                    {
                        strjavascript = strjavascript + " OneNext('" + hidControlName + "') ; \n";
                    }
                }
            }
        }
        strjavascript += "</script>";

        // Replaces any script written earlier in this request, so only the last page's items keep
        // their script.
        litJavascript.Text = strjavascript;
    }//end buildThumbnailImage(int startVal, int endVal, DataTable dtfileinfo)
    #endregion


    #region SetBrowseCaption()
    /// <summary>
    /// Appends a script that sets the localized browse-tab image and defines a client variable
    /// holding the localized invalid-page message. The block is appended to the literal's existing
    /// text rather than replacing it.
    /// </summary>
    private void SetBrowseCaption()
    {
        string strjavascriptBrowse = string.Empty;
        strjavascriptBrowse += "\n <script>";
        strjavascriptBrowse += "\n document.images['imgBrowseTab'].src='" + GetResourceString("browseTab") + "' ; ";
        strjavascriptBrowse += "\n var RES_STR_ALERT_MSG_INV_PAGE_NO ='" + GetResourceString("RES_STR_ALERT_MSG_INV_PAGE_NO") + "' ; ";
        strjavascriptBrowse += "\n </script>";

        litJavascriptBrowse.Text = litJavascriptBrowse.Text + strjavascriptBrowse;
    }
    #endregion

    #region loadFiles()
    /// <summary>
    /// Fetches the folder's files under impersonation, sorted by fileSortColumnName_ and SortType_,
    /// then binds the current grid page and writes the range, page text box and page-count
    /// controls. These sort fields are instance fields set only by the sort handlers, so a later
    /// postback such as paging reloads with both empty. Any exception is swallowed.
    /// </summary>
    private void loadFiles()
    {

        try
        {
            int startRange = 0;
            int endRange = 0;

            //using the sort column name to sort the datatable          


            DataTable dtFileInfo = new DataTable();
            bool isImpersonated = authenticator.Impersonate((WindowsIdentity)Session["_Authenticator"]);
            if (isImpersonated == true)
            {
                try
                {
                    dtFileInfo = PSWShareRequestBroker.GetFiles(SessionHost, SessionUser, folderID, fileSortColumnName_, SortType_);
                }
                finally
                {
                    authenticator.Undo();
                }
            }
            if (dtFileInfo.Rows.Count > 0)
            {
                if (Session["pageSize"] == null)
                {
                    // Defaults to 10 per page when no count button has been used in this session.
                    Session["pageSize"] = 10;
                }
                txtPageNo.Text = System.Convert.ToString(FilesDataGrid.CurrentPageIndex + 1);
                FilesDataGrid.PageSize =Convert.ToInt32( Session["pageSize"]);

                // work out the start and end ranges, based on the current page
                startRange = ((FilesDataGrid.CurrentPageIndex * FilesDataGrid.PageSize) + 1);
                // With 23 rows, page size 10 and page index 2, startRange is 21 and endRange 30,
                // which is clamped below to 23, giving "  21-23/23".
                endRange = startRange + FilesDataGrid.PageSize - 1;

                if (endRange > dtFileInfo.Rows.Count)
                {
                    endRange = dtFileInfo.Rows.Count;
                }

                CurrentRangeLbl.Text = "  " + startRange.ToString() + "-" + endRange.ToString() + "/" + dtFileInfo.Rows.Count;

                // update the total pages
                double totalPages = Math.Ceiling((double)dtFileInfo.Rows.Count / FilesDataGrid.PageSize);
                hidDetailTotalPages.Value = totalPages.ToString();

                // associate the datagrid with the files table
                FilesDataGrid.DataSource = dtFileInfo;
                // PageCount is read after DataBind, which is when the grid works out its page
                // count from the bound rows.
                FilesDataGrid.DataBind();

                lblFileTotal.Text = FilesDataGrid.PageCount.ToString();
            }
            else
            {
                // Also reached when impersonation fails, because the table then stays empty.
                FilesNoDataLabel.Visible = true;
                FilesDataGrid.Visible = false;
            }

        }
        catch
        {            
        }

    }
    #endregion

    #region GetResourceString( resourceKey )
    /// <summary>
    /// Returns an empty string when the lookup throws, so a control whose key cannot be resolved
    /// gets empty text or an empty image URL.
    /// </summary>
    private string GetResourceString(string resourceKey)
    {
        string resourceValue = string.Empty;
        try
        {
            resourceValue = ResourceAssistant.GetResourceValue(resourceKey);
        }
        catch (System.Exception)
        {
            resourceValue = string.Empty;
        }
        return resourceValue;
    }
    #endregion

    #region Control the Previous,Next,First and Last Buttons for Thumbnail

    #region DisableOREnableNavigation()
    /// <summary>
    /// First and previous are disabled on page 0; next and last are disabled on the final page or
    /// when there are no pages. With 3 pages and CurrentPage 2, next and last are greyed out.
    /// TotalPageCountLbl must hold an integer, which loadThumbnailImage writes when it loads a
    /// page.
    /// </summary>
    private void DisableOREnableNavigation()
    {
        // display/hide the 'Next' and 'Last' image buttons
        // as appropriate

        if (CurrentPage == 0)
        {

            PagePrevImgBtn.ImageUrl = "~/Images/PagePrevGrayed.bmp";
            PageFirstImgBtn.ImageUrl = "~/Images/PageFirstGrayed.bmp";

            PagePrevImgBtn.Enabled = false;
            PageFirstImgBtn.Enabled = false;
        }
        else
        {
            PagePrevImgBtn.ImageUrl = "~/Images/PagePrev.bmp";
            PageFirstImgBtn.ImageUrl = "~/Images/PageFirst.bmp";

            PagePrevImgBtn.Enabled = true;
            PageFirstImgBtn.Enabled = true;
        }

        if ((CurrentPage == Convert.ToInt32(TotalPageCountLbl.Text) - 1) || (Convert.ToInt32(TotalPageCountLbl.Text) == 0))
        {

            PageNextImgBtn.ImageUrl = "~/Images/PageNextGrayed.bmp";
            PageLastImgBtn.ImageUrl = "~/Images/PageLastGrayed.bmp";
            // disable the buttons
            PageNextImgBtn.Enabled = false;
            PageLastImgBtn.Enabled = false;
        }
        else
        {
            PageNextImgBtn.ImageUrl = "~/Images/PageNext.bmp";
            PageLastImgBtn.ImageUrl = "~/Images/PageLast.bmp";
            PageNextImgBtn.Enabled = true;
            PageLastImgBtn.Enabled = true;
        }
    }
    #endregion



    #region DisableOREnableDtlNavigation()
    /// <summary>
    /// Same rules for the details grid, using its CurrentPageIndex and the page count that
    /// loadFiles wrote to lblFileTotal; call it only after loadFiles.
    /// </summary>
    private void DisableOREnableDtlNavigation()
    {
        // display/hide the 'Next' and 'Last' image buttons
        // as appropriate
        if (FilesDataGrid.CurrentPageIndex == 0)
        {
            imgPagePrevDtls.ImageUrl = "~/Images/PagePrevGrayed.bmp";
            imgPageFirstDtls.ImageUrl = "~/Images/PageFirstGrayed.bmp";

            imgPagePrevDtls.Enabled = false;
            imgPageFirstDtls.Enabled = false;
        }
        else
        {
            imgPagePrevDtls.ImageUrl = "~/Images/PagePrev.bmp";
            imgPageFirstDtls.ImageUrl = "~/Images/PageFirst.bmp";

            imgPagePrevDtls.Enabled = true;
            imgPageFirstDtls.Enabled = true;
        }

        if ((FilesDataGrid.CurrentPageIndex == Convert.ToInt32(lblFileTotal.Text) - 1) || (Convert.ToInt32(lblFileTotal.Text) == 0))
        {
            imgPageNextDtls.ImageUrl = "~/Images/PageNextGrayed.bmp";
            imgPageLastDtls.ImageUrl = "~/Images/PageLastGrayed.bmp";

            imgPageNextDtls.Enabled = false;
            imgPageLastDtls.Enabled = false;
        }
        else
        {
            imgPageNextDtls.ImageUrl = "~/Images/PageNext.bmp";
            imgPageLastDtls.ImageUrl = "~/Images/PageLast.bmp";
            imgPageNextDtls.Enabled = true;
            imgPageLastDtls.Enabled = true;
        }



    }
    #endregion
    #endregion


    #region updateNoOfPageIconStatus(int noOfItemPerPage)

    /// <summary>
    /// Highlights the icon for 1, 2 or 4 thumbnails per page; any other value leaves all three
    /// images unchanged.
    /// </summary>
    private void updateNoOfPageIconStatus(int noOfItemPerPage)
    {
        if (noOfItemPerPage == 1)
        {
            CountOneImgBtn.ImageUrl = "~/Images/Count1_ON.bmp";
            CountTwoImgBtn.ImageUrl = "~/Images/Count2.bmp";
            CountFourImgBtn.ImageUrl = "~/Images/Count4.bmp";
        }
        else if (noOfItemPerPage == 2)
        {
            CountOneImgBtn.ImageUrl = "~/Images/Count1.bmp";
            CountTwoImgBtn.ImageUrl = "~/Images/Count2_ON.bmp";
            CountFourImgBtn.ImageUrl = "~/Images/Count4.bmp";
        }
        else if (noOfItemPerPage == 4)
        {
            CountOneImgBtn.ImageUrl = "~/Images/Count1.bmp";
            CountTwoImgBtn.ImageUrl = "~/Images/Count2.bmp";
            CountFourImgBtn.ImageUrl = "~/Images/Count4_ON.bmp";
        }
    }
    #endregion



    #region updateNoOfPageIconStatusDtl(int noOfItemPerPage)

    /// <summary>
    /// Highlights the icon for 10, 25, 50 or 100 rows per page; other values leave the images
    /// unchanged.
    /// </summary>
    private void updateNoOfPageIconStatusDtl(int noOfItemPerPage)
    {
        if (noOfItemPerPage == 10)
        {
            CountTenImgBtn.ImageUrl = "~/Images/Count10_ON.bmp";
            CountTwentyFiveImgBtn.ImageUrl = "~/Images/Count25.bmp";
            CountFiftyImgBtn.ImageUrl = "~/Images/Count50.bmp";
            CountHundredImgBtn.ImageUrl = "~/Images/Count100.bmp";
        }
        else if (noOfItemPerPage == 25)
        {
            CountTenImgBtn.ImageUrl = "~/Images/Count10.bmp";
            CountTwentyFiveImgBtn.ImageUrl = "~/Images/Count25_ON.bmp";
            CountFiftyImgBtn.ImageUrl = "~/Images/Count50.bmp";
            CountHundredImgBtn.ImageUrl = "~/Images/Count100.bmp";
        }
        else if (noOfItemPerPage == 50)
        {
            CountTenImgBtn.ImageUrl = "~/Images/Count10.bmp";
            CountTwentyFiveImgBtn.ImageUrl = "~/Images/Count25.bmp";
            CountFiftyImgBtn.ImageUrl = "~/Images/Count50_ON.bmp";
            CountHundredImgBtn.ImageUrl = "~/Images/Count100.bmp";
        }
        else if (noOfItemPerPage == 100)
        {
            CountTenImgBtn.ImageUrl = "~/Images/Count10.bmp";
            CountTwentyFiveImgBtn.ImageUrl = "~/Images/Count25.bmp";
            CountFiftyImgBtn.ImageUrl = "~/Images/Count50.bmp";
            CountHundredImgBtn.ImageUrl = "~/Images/Count100_ON.bmp";
        }

    }
    #endregion

    //check the webaccess
    #region ValidateWebAccess()
    private bool ValidateWebAccess()
    {
        // Asks the broker whether the client address may use the MFP web content, passing the
        // fixed account string shown. The returned client address is discarded. On an exception it
        // publishes and redirects, and that redirect ends the request before the return.
        bool bAccess = false;

        try
        {
            string clientIpAddress = string.Empty;
            bAccess = PSWShareRequestBroker.CheckWebAccess(Request.UserHostAddress, "dummydomain\\dummyuser", (int)PSWShareRequestBroker.WebContentItem.MFP, out clientIpAddress);
        }
        catch (Exception e)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("PSWShare MFP UI - Failed to check Web Access", e);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }

        return bAccess;
    }
    #endregion

    #region Page_Load(object sender, System.EventArgs e)
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Runs first so the impersonation and broker calls below have their session values, unless
        // the request has already been ended by a redirect.
        CheckSession();
        // Page_Init has already counted any "ON" flag for this request. Resetting the flags here
        // means the next postback moves the window only if a flag is set to "ON" again.
        hidNextColSts.Value = "OFF";
        hidPreviosColSts.Value = "OFF";
        // The named Windows service is checked under impersonation. If it is not running, the
        // error code is set and Redirect(url, false) is used, so the request is not aborted; the
        // return stops Page_Load but the rest of the page lifecycle still runs.
        ServiceController sc = new ServiceController();
        sc.ServiceName = "PSW Share Proxy Service";
        bool isImpersonated = authenticator.Impersonate((WindowsIdentity)Session["_Authenticator"]);
        if (isImpersonated == true)
        {
            try
            {
                if (ServiceControllerStatus.Running != sc.Status)
                {
                    Session["Error_code"] = "RES_STR_MSG_SERVICE_NOT_STARTED";
                    Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName, false);
                    return;
                }
            }
            finally
            {
                authenticator.Undo();
            }
        }
        try
        {
            this.Title = "PSW Share Web UI for MFP";

            // Client-side checks run before the Go buttons post back, and a false result cancels
            // the postback.
            GoPageImgBtn.Attributes.Add("onclick", "javascript:return IsValidPageNo()");
            fileGoImageBtn.Attributes.Add("onclick", "javascript:return IsValidDetailPageNo()");

            strVersionNavigationURL_ = "~/VersionMFP.aspx";
            strPreferenceNavigationURL_ = "~/PreferencesMFP.aspx";


            DataTable dtFolders = new DataTable();

            isImpersonated = authenticator.Impersonate((WindowsIdentity)Session["_Authenticator"]);
            if (isImpersonated == true)
            {
                try
                {
                    dtFolders = PSWShareRequestBroker.GetAllFoldersDetails(SessionHost, SessionUser);
                }
                finally
                {
                    authenticator.Undo();
                }
            }
            // When FID is absent from the query, the indexer returns null, not "". The hidden
            // field then gets null, and Convert.ToInt32(null) below yields 0, so the fallback
            // folder is used. "FID=" stores "0"; a non-numeric FID throws and reaches the error
            // redirect.
            if (Request.QueryString["FID"] == "")
            {
                hidCurrentFolderID.Value = "0";
            }
            else
            {
                hidCurrentFolderID.Value = Request.QueryString["FID"];
            }
            if (Request.QueryString["FID"] != "")
            {
                folderID = Convert.ToInt32(Request.QueryString["FID"]);
            }
            // With no usable FID, takes the folderID of row 1 when there are several folders, or
            // of row 0 when there is one; with no rows, folderID stays 0.
            if (folderID == 0)
            {
                if (dtFolders.Rows.Count > 1)
                {
                    folderID = Convert.ToInt32(dtFolders.Rows[1]["folderID"]);
                }
                else if (dtFolders.Rows.Count == 1)
                {
                    folderID = Convert.ToInt32(dtFolders.Rows[0]["folderID"]);
                }
            }

            buildFolderHyperLinks(dtFolders, folderID);

            // Stored as a string here, while the count buttons store ints; every reader goes
            // through Convert.ToInt32.
            if (Session["NoOf_Thumbnail_PerPage"] == null)
            {
                Session["NoOf_Thumbnail_PerPage"] = "1";
            }

            updateNoOfPageIconStatus(Convert.ToInt32(Session["NoOf_Thumbnail_PerPage"]));
            DtlstThumbNails.RepeatColumns = Convert.ToInt32(Session["NoOf_Thumbnail_PerPage"]);

            //if the page load is not a post back event of the page
            if (!IsPostBack)
            {
                // Clears the cached thumbnail table so a fresh visit fetches the folder chosen
                // above and not one cached from an earlier folder.
                Session["sessdtFileInfo"] = null;   // a new request of the page may show another folder
                //if hid value is true DetailsFilesPanel displayed and FoldersFilesPanel hide
                if (Convert.ToBoolean(Session["DetailsPanelStatus"].ToString()))
                {
                    loadFiles();

                    DetailsFilesPanel.Visible = true;
                    ThumbFilesPanel.Visible = false;

                    panThambnailNavigation.Visible = false;
                    panFileDtlNavigation.Visible = true;

                    DisableOREnableDtlNavigation();
                    Session["ThumnailPanelStatus"] = false;
                    Session["DetailsPanelStatus"] = true;
                    ThumbnailSelect.ImageUrl = GetResourceString("ThumbnailSelectOff");
                    DetailSelect.ImageUrl = GetResourceString("DetailSelectOn");
                    updateNoOfPageIconStatusDtl(10);
                }
                else
                {
                    ThumbnailSelect.ImageUrl = GetResourceString("ThumbnailSelectOn");
                    DetailSelect.ImageUrl = GetResourceString("DetailSelectOff");

                    loadThumbnailImage();
                    DetailsFilesPanel.Visible = false;
                    ThumbFilesPanel.Visible = true;

                    panThambnailNavigation.Visible = true;
                    panFileDtlNavigation.Visible = false;
                    Session["ThumnailPanelStatus"] = true;
                    Session["DetailsPanelStatus"] = false;
                    updateNoOfPageIconStatus(1);
                }

                Session["FirstTime"] = false;
            }

            // Runs on every request, in both views, so TotalPageCountLbl must already contain an
            // integer.
            DisableOREnableNavigation();

            if (!this.Page.IsPostBack)
            {
                // Applied after the first load, so it does not change the page size loadFiles used
                // in this request; loadFiles reads Session["pageSize"] again each time it runs.
                this.FilesDataGrid.PageSize = 10;
            }

            SetBrowseCaption();

        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to load Details page.", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch
    }
    #endregion

    #region ThumbnailSelect_Click(object sender, ImageClickEventArgs e)
    /// <summary>
    /// Switches to the thumbnail view and records that choice in session for later requests. It
    /// reloads from the cached table and keeps the current thumbnail page index.
    /// </summary>
    protected void ThumbnailSelect_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            Session["NavigationStatus"] = "";
            ThumbnailSelect.ImageUrl = GetResourceString("ThumbnailSelectOn");
            DetailSelect.ImageUrl = GetResourceString("DetailSelectOff");

            DetailsFilesPanel.Visible = false;
            ThumbFilesPanel.Visible = true;

            panThambnailNavigation.Visible = true;
            panFileDtlNavigation.Visible = false;
            Session["ThumnailPanelStatus"] = true;
            Session["DetailsPanelStatus"] = false;
            loadThumbnailImage();
            DisableOREnableNavigation();
        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to load Thumbnail Tab.", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch
    }
    #endregion

    #region DetailSelect_Click(object sender, ImageClickEventArgs e)
    /// <summary>
    /// Switches to the details view, records it in session, fetches the file list again and
    /// refreshes the details paging buttons.
    /// </summary>
    protected void DetailSelect_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            Session["NavigationStatus"] = "";
            ThumbnailSelect.ImageUrl = GetResourceString("ThumbnailSelectOff");
            DetailSelect.ImageUrl = GetResourceString("DetailSelectOn");
            DetailsFilesPanel.Visible = true;
            ThumbFilesPanel.Visible = false;

            panThambnailNavigation.Visible = false;
            panFileDtlNavigation.Visible = true;
            Session["ThumnailPanelStatus"] = false;
            Session["DetailsPanelStatus"] = true;

            loadFiles();
            DisableOREnableDtlNavigation();
        }//end try
        catch (System.Exception se)
        {

            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to load Detail Tab.", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch

    }
    #endregion

    #region DateFieldLabel_DataBinding(object sender, System.EventArgs e)
    /// <summary>
    /// Blanks a date label when its text does not parse, equals DateTime.MinValue, or equals the
    /// fixed DateTime built below. A failed TryParse leaves dt at DateTime.MinValue, so that case
    /// is caught twice. Only exact Label instances are handled, and empty text is left as it is.
    /// </summary>
    protected void DateFieldLabel_DataBinding(object sender, System.EventArgs e)
    {
        try
        {
            // get the sender
            if ((sender != null) && (sender.GetType() == typeof(System.Web.UI.WebControls.Label)))
            {
                // convert it
                Label currentLabel = (Label)sender;

                // get the date from the label
                string dateValue = currentLabel.Text;

                if ((dateValue != null) && (dateValue != string.Empty))
                {
                    DateTime dt;

                    // parse the date
                    if (DateTime.TryParse(dateValue, out dt) == false)
                        currentLabel.Text = "";

                    if (dt.CompareTo(DateTime.MinValue) == 0)
                        currentLabel.Text = "";

                    DateTime minSqlValue = new DateTime(1899, 12, 30, 0, 0, 0);
                    if (dt.CompareTo(minSqlValue) == 0)
                        currentLabel.Text = "";
                }
            }
        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the Date Field Label's Load event", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch

    }
    #endregion

    #region FilesDataGridHeaderLabel_Load(object sender, System.EventArgs e)
    /// <summary>
    /// Replaces a visible header label's text with the resource whose key is the label's ID. Hidden
    /// labels keep their text, and an unresolved key gives empty text.
    /// </summary>
    protected void FilesDataGridHeaderLabel_Load(object sender, System.EventArgs e)
    {
        try
        {
            // get a reference to the sender
            if (sender != null && (sender.GetType() == typeof(Label)))
            {
                // convert it
                Label currentLabel = (Label)sender;

                //if sender visiblity is false do the next row
                if (!currentLabel.Visible) return;

                // call the ResourceAssistant to get its text
                currentLabel.Text = GetResourceString(currentLabel.ID);
            }//end if
        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the Data Grid Label's DataBinding even", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch
    }
    #endregion

    #region PagePrevImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void PagePrevImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Not bounded here; going below page 0 is prevented only by DisableOREnableNavigation
            // disabling the button on the first page.
            CurrentPage -= 1;
            loadThumbnailImage();
            DisableOREnableNavigation();


        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to move previous page", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }
    }
    #endregion

    #region PageNextImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void PageNextImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Not bounded here; the next button is disabled on the last page by
            // DisableOREnableNavigation.
            CurrentPage += 1;
            loadThumbnailImage();
            DisableOREnableNavigation();
        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to move Next page", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }
    }
    #endregion

    #region PageFirstImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void PageFirstImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Jumps to page index 0 and reloads from the cached thumbnail table.
            CurrentPage = 0;
            loadThumbnailImage();
            DisableOREnableNavigation();
        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to move First page", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }
    }
    #endregion

    #region PageLastImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void PageLastImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // The label shows a page count, so the last index is one less; 5 pages gives index 4.
            CurrentPage = Convert.ToInt32(TotalPageCountLbl.Text) - 1;

            loadThumbnailImage();
            DisableOREnableNavigation();
        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to move Last page", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }
    }
    #endregion

    #region GoPageImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void GoPageImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {

            // The text box is one-based, so "3" becomes index 2. Non-numeric text throws and leads
            // to the error redirect, and IsValidPageNo runs on the client first.
            CurrentPage = Convert.ToInt32(GoPageTB.Text) - 1;
            loadThumbnailImage();
            DisableOREnableNavigation();
        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to show user specified page", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }
    }
    #endregion

    #region LogoffSelect_Click(object sender, ImageClickEventArgs e)
    protected void LogoffSelect_Click(object sender, ImageClickEventArgs e)
    {
        // Server.MapPath("") resolves against the current request's directory, the same base
        // buildThumbnailImage uses for its temp files.
        string PATH = Server.MapPath("") + "\\temp\\" + Session.SessionID;

            try
            {
                bool isImpersonated = authenticator.Impersonate((WindowsIdentity)Session["_Authenticator"]);
                if (isImpersonated == true)
                {
                    try
                    {
                        if (Directory.Exists(PATH) == true)
                        {
                            // Deletes the session's temp directory recursively under
                            // impersonation; any failure is ignored so logoff still completes.
                            Directory.Delete(PATH, true);
                        }
                    }
                    finally
                    {
                        authenticator.Undo();
                    }
                }
            }
            catch (Exception)
            {
            }
        
        // Abandons the session, then uses Redirect(url, false) so the request is not aborted.
        Session.Abandon();
        Response.Redirect("~/LoginMFP.aspx", false);
    }
    #endregion

    #region FilesDataGridAscSortImgBtn_Click(object sender, ImageClickEventArgs e)
    /// <summary>
    /// Takes the sort column from the clicked button's ID up to its first underscore, so an ID
    /// "FileName_Asc" sorts by "FileName". IDs without an underscore do nothing. The current grid
    /// page index is kept.
    /// </summary>
    protected void FilesDataGridAscSortImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {

            if ((sender != null) && (sender.GetType() == typeof(ImageButton)))
            {
                ImageButton currentButton = (ImageButton)sender;

                // extract the field name from the button id
                string currentButtonId = currentButton.ID;

                // get the index of the underscore
                int underscoreIndex = currentButtonId.IndexOf("_", 0);

                if (underscoreIndex != -1)
                {
                    // remove the underscore & text thereafter, to get
                    // to the field name
                    currentButtonId = currentButtonId.Substring(0, underscoreIndex);

                    // setup the files search criteria
                    fileSortColumnName_ = currentButtonId;
                    SortType_ = "Asc";
                    loadFiles();
                }
            }

        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the Details Data Grid's AscSortImgBtn button click event", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch

    }
    #endregion

    #region FilesDataGridDescSortImgBtn_Click(object sender, ImageClickEventArgs e)
    /// <summary>
    /// Mirror of the ascending handler, with SortType_ set to "Desc". The sort lasts only for this
    /// request's loadFiles call.
    /// </summary>
    protected void FilesDataGridDescSortImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            if ((sender != null) && (sender.GetType() == typeof(ImageButton)))
            {
                ImageButton currentButton = (ImageButton)sender;

                // extract the field name from the button id
                string currentButtonId = currentButton.ID;

                // get the index of the underscore
                int underscoreIndex = currentButtonId.IndexOf("_", 0);

                if (underscoreIndex != -1)
                {
                    // remove the underscore & text thereafter, to get
                    // to the field name
                    currentButtonId = currentButtonId.Substring(0, underscoreIndex);

                    // setup the files search criteria
                    fileSortColumnName_ = currentButtonId;
                    SortType_ = "Desc";
                    loadFiles();
                }
            }

        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the Details Data Grid's DescSortImgBtn button click event", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch

    }
    #endregion

    #region Set CurrentSet of columns retrived

    // Function that is called when the current set of columns has changed
    protected void MoveNextSetOfColumn_Click(object sender, ImageClickEventArgs e)
    {

    }//end MoveNextSetOfColumn_Click(object sender, ImageClickEventArgs e)

    #endregion

    #region Set CurrentSet of columns retrived

    // Function that is called when the current set of columns has changed
    protected void MovePrevousSetOfColumn_Click(object sender, ImageClickEventArgs e)
    {

    }//end MovePrevousSetOfColumn_Click(object sender, ImageClickEventArgs e)

    #endregion

    #region CountTenImgBtn_Click(object sender, ImageClickEventArgs e)
    /// <summary>
    /// Resets to the first page before reloading, because the old index may not exist at the new
    /// size. loadFiles must run before DisableOREnableDtlNavigation, which reads the page count it
    /// writes.
    /// </summary>
    protected void CountTenImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            Session["pageSize"] = 10;
            FilesDataGrid.CurrentPageIndex = 0;
            loadFiles();
            updateNoOfPageIconStatusDtl(10);
            DisableOREnableDtlNavigation();
        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the 10 button click event", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch
    }
    #endregion

    #region CountTwentyFiveImgBtn_Click(object sender, ImageClickEventArgs e)
    /// <summary>
    /// Same sequence as the 10-row handler, using 25 rows per page.
    /// </summary>
    protected void CountTwentyFiveImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            Session["pageSize"] = 25;
            FilesDataGrid.CurrentPageIndex = 0;
            loadFiles();
            updateNoOfPageIconStatusDtl(25);
            DisableOREnableDtlNavigation();
        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the 25 button click event", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch
    }
    #endregion

    #region CountFiftyImgBtn_Click(object sender, ImageClickEventArgs e)
    /// <summary>
    /// Same sequence as the 10-row handler, using 50 rows per page.
    /// </summary>
    protected void CountFiftyImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            Session["pageSize"] = 50;
            FilesDataGrid.CurrentPageIndex = 0;
            loadFiles();
            updateNoOfPageIconStatusDtl(50);
            DisableOREnableDtlNavigation();
        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the 50 button click event", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch

    }
    #endregion

    #region CountHundredImgBtn_Click(object sender, ImageClickEventArgs e)
    /// <summary>
    /// Same sequence as the 10-row handler, using 100 rows per page.
    /// </summary>
    protected void CountHundredImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            Session["pageSize"] = 100;
            FilesDataGrid.CurrentPageIndex = 0;
            loadFiles();
            updateNoOfPageIconStatusDtl(100);
            DisableOREnableDtlNavigation();
        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the 100 button click event", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch

    }
    #endregion

    #region FilePageNextImgBtn_Click(object sender, ImageClickEventArgs e)
    /// <summary>
    /// PageCount comes from the grid's last binding. With 3 pages and index 2, nothing happens.
    /// </summary>
    protected void FilePageNextImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {

            if (FilesDataGrid.CurrentPageIndex != FilesDataGrid.PageCount - 1)
            {
                FilesDataGrid.CurrentPageIndex += 1;
                loadFiles();
                DisableOREnableDtlNavigation();
            }

        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to move next page in detail view", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }
    }
    #endregion

    #region FilePagePrevImgBtn_Click(object sender, ImageClickEventArgs e)
    /// <summary>
    /// The guard keeps the index at 0 or above; at page 0 the click does nothing.
    /// </summary>
    protected void FilePagePrevImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            if (FilesDataGrid.CurrentPageIndex > 0)
            {
                FilesDataGrid.CurrentPageIndex -= 1;
                loadFiles();
                DisableOREnableDtlNavigation();
            }

        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to move previous page in detail view", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }


    }
    #endregion

    #region RefreshBtn_Click for Refresh the thumbnail

    /// <summary>
    /// Replaces the cached thumbnail table with a fresh fetch, leaving the old cache when
    /// impersonation fails, and redisplays only when the thumbnail view is active. The (bool) cast
    /// needs Session["ThumnailPanelStatus"] to have been set, which Page_Load does on a first
    /// request.
    /// </summary>
    protected void RefreshBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            bool isImpersonated = authenticator.Impersonate((WindowsIdentity)Session["_Authenticator"]);
            if (isImpersonated == true)
            {
                try
                {
                    Session["sessdtFileInfo"] = PSWShareRequestBroker.GetAllThumbnail(SessionHost, SessionUser, folderID);
                }
                finally
                {
                    authenticator.Undo();
                }
            }

            if ((bool)Session["ThumnailPanelStatus"])
            {
                loadThumbnailImage();
            }
        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to move previous page in detail view", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }

    }
    #endregion

    #region FilePageLastImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void FilePageLastImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Uses the page count from the grid's last binding; 4 pages gives index 3.
            FilesDataGrid.CurrentPageIndex = FilesDataGrid.PageCount - 1;
            loadFiles();
            DisableOREnableDtlNavigation();
        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to move last page in detail view", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }
    }
    #endregion

    #region FileGoPageImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void FileGoPageImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // One-based text box input; "2" becomes index 1. IsValidDetailPageNo runs on the
            // client before the postback.
            FilesDataGrid.CurrentPageIndex = Convert.ToInt32(txtPageNo.Text) - 1;
            loadFiles();
            DisableOREnableDtlNavigation();
        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to move user specified page in detail view", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }
    }
    #endregion

    #region FilePageFirstImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void FilePageFirstImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Jumps to the first details page and reloads the file list.
            FilesDataGrid.CurrentPageIndex = 0;
            loadFiles();
            DisableOREnableDtlNavigation();
        }
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to first in detail view", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }
    }
    #endregion


    #region Control_PreRender(object sender, EventArgs e)
    /// <summary>
    /// Localizes a control by its ID: Label text, ImageButton image or Image image URL comes from
    /// the resource with that key. Only those exact types are changed, other senders are untouched,
    /// and a null sender throws and leads to the error redirect.
    /// </summary>
    protected void Control_PreRender(object sender, EventArgs e)
    {
        try
        {
            // get a the type of the control
            Type controlType = sender.GetType();

            // if it's a label
            if (controlType == typeof(Label))
            {
                // cast it
                Label currentLabel = (Label)sender;

                // ascertain its text
                currentLabel.Text = GetResourceString(currentLabel.ID);
            }
            else if (controlType == typeof(ImageButton))
            {
                // cast it
                ImageButton currentImageButton = (ImageButton)sender;

                // ascertain its image
                currentImageButton.ImageUrl = GetResourceString(currentImageButton.ID);
            }
            else if (controlType == typeof(System.Web.UI.WebControls.Image))
            {
                // cast it
                System.Web.UI.WebControls.Image currentImage = (System.Web.UI.WebControls.Image)sender;

                // ascertain its image
                currentImage.ImageUrl = GetResourceString(currentImage.ID);
            }
        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to Control PreRender for culture", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch
    }
    #endregion

    #region PreferenceSelect_Click(object sender, ImageClickEventArgs e)
    protected void PreferenceSelect_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Redirect ends the request with ThreadAbortException, which is rethrown;
            // strPreferenceNavigationURL_ was set earlier in this request by Page_Load.
            Response.Redirect(strPreferenceNavigationURL_);
        }
        catch (System.Threading.ThreadAbortException) { throw; }
        catch (System.Exception)
        {
            ;
        }
    }
    #endregion

    #region VersionSelect_Click(object sender, ImageClickEventArgs e)
    protected void VersionSelect_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Same pattern as PreferenceSelect_Click, using the version page URL set in Page_Load.
            Response.Redirect(strVersionNavigationURL_);
        }
        catch (System.Threading.ThreadAbortException) { throw; }
        catch (System.Exception)
        {
            ;
        }
    }
    #endregion

    #region CountOneImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void CountOneImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Resets to page 0 before the size changes, since the old index may exceed the new
            // page count. The int stored here replaces the string default set in Page_Load.
            CurrentPage = 0;
            Session["NoOf_Thumbnail_PerPage"] = 1;
            loadThumbnailImage();
            updateNoOfPageIconStatus(1);
            DisableOREnableNavigation();
        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the 1 button click event", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch

    }

    #endregion

    #region CountTwoImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void CountTwoImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Same sequence as the one-per-page handler, using 2 thumbnails per page.
            CurrentPage = 0;
            Session["NoOf_Thumbnail_PerPage"] = 2;
            loadThumbnailImage();
            updateNoOfPageIconStatus(2);
            DisableOREnableNavigation();
        }//end try
        catch (System.Exception se)
        {

            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the 2 button click event", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch

    }
    #endregion

    #region CountFourImgBtn_Click(object sender, ImageClickEventArgs e)
    protected void CountFourImgBtn_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Same sequence as the one-per-page handler, using 4 thumbnails per page.
            CurrentPage = 0;
            Session["NoOf_Thumbnail_PerPage"] = 4;
            loadThumbnailImage();
            updateNoOfPageIconStatus(4);
            DisableOREnableNavigation();
        }//end try
        catch (System.Exception se)
        {
            PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to handle the 4 button click event", se);
            ExceptionManager.Publish(pswsFatalException);
            Session["_LastError"] = pswsFatalException;
            Response.Redirect("~/Error.aspx?culture=" + CurrentCultureName);
        }//end catch

    }
    #endregion
}
}
