#region PSWShareRequestBroker
/*
 *Title: DorlaRix
 *
 *File: PSWShareRequestBroker.cs
 *
 *Description:This file acts as a handler to all the web service calls being made
 * by the application.It has one to one mapping with the WebSerivce methods. So the 
 * calls to web methods of PSWShareWebService goes through a call to this class
 */
#endregion

using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Sockets;
using System.IO;
using System.Xml;
using System.Web.SessionState;
using DralaTia;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using CalteNor;
using BrireZo.PSWShareWebService;

/// <summary>
/// This class file has all the functions making the call to the PSWShareWebService
/// which in turn is being made to the Web service which actually interacts with the PSWS
/// </summary>
namespace DorlaRix
{
    public class PSWShareRequestBroker
    {
        /// <summary>
        /// All members are static; the private constructor prevents instances.
        /// </summary>
        private PSWShareRequestBroker() { }

        #region Constants

        /// <summary>
        /// These are the keys of values kept in the ASP.NET session; every page must use these same
        /// strings.
        /// </summary>
        public const string SESSIONNAMEFORBROWSER = "_BrowserType";

        public const string SESSIONNAMEFORERROR = "_LastError";

        public const string SESSIONNAMEFORUSER = "_UserFullName"; 

        public const string SESSIONNAMEFORHOSTIP = "_HostIPAddress";

        public const string SESSIONNAMEFORINTERNALQUERYSTRING = "_PrevPageURL";

        public const string SESSIONNAMEFORAUTHENTICATOR = "_Authenticator";

        public const string SESSIONNAMEFORINTERNALSESSIONID = "_InternalSessionID";

        public const string SESSIONNAMEFORTHUMBNAILTEMPDIR = "_ThumbNailTempDir";

        public const string THUMBNAILTEMPDIRPREFIX = "thmbTemp";

        public const string SESSIONNAMEFORUSERPROFILE = "_PSWSUserProfile";

        public const string SESSIONNAMEFORPREVIOUSPAGE = "_PreviousPSWSPage";

        public const string SESSIONNAMEFORRESOURCEASSISTANT = "_ResourceAsstnt";

        public const string SESSIONNAMEFORCULTURENAME = "_CurrCultureName";

        public const string LARGE_LOCKED_ICON_PATH = "~/Images/LargeLock.bmp";

        public const int LARGE_LOCKED_ICON_WIDTH = 144;

        public const int LARGE_LOCKED_ICON_HEIGHT = 144;

        public const string MEDIUM_LOCKED_ICON_PATH = "~/Images/MediumLock.bmp";

        public const int MEDIUM_LOCKED_ICON_WIDTH = 72;

        public const int MEDIUM_LOCKED_ICON_HEIGHT = 72;

        public const string SMALL_LOCKED_ICON_PATH = "~/Images/SmallLock.bmp";

        public const int SMALL_LOCKED_ICON_WIDTH = 44;

        public const int SMALL_LOCKED_ICON_HEIGHT = 44;

        public const int daysToCountAsNew = 1;

        // web content whose access CheckWebAccess probes: its folder index
        public enum WebContentItem { MFP = 1 }

        #endregion

        #region Members

        /// <summary>
        /// GetFeedback always connects to this host and port.
        /// </summary>
        static int nPort_ = 1503;
        static string strHostName_ = "localhost";
        /// <summary>
        /// This is the size of one read. Longer replies arrive over several reads and are
        /// concatenated.
        /// </summary>
        static int MAX_IN_BUFFER_LENGTH = 2048;
        static string END_OF_MESSAGE = "$#EOM#$";
        /// <summary>
        /// A single proxy instance is shared by every request that goes through this class.
        /// </summary>
        static BrireZo.PSWShareWebService.PSWShareWebService PSWSWebService = new BrireZo.PSWShareWebService.PSWShareWebService();
        #endregion

        #region PrivateProperties
        private static PSWSUserProfile UserProfile
        {
            get
            {
                // This requires a live request with session state; HttpContext.Current is null
                // outside one.
                object userObject = HttpContext.Current.Session[PSWShareRequestBroker.SESSIONNAMEFORUSERPROFILE];

                // if the object at  session is null or no userprofile found the its an invalid session

                if (userObject == null)
                    CheckSession();

                // When CheckSession finds the session invalid it ends the response, which throws
                // ThreadAbortException, so the cast below does not run in that case.
                if (userObject.GetType() != typeof(PSWSUserProfile))
                    CheckSession();

                PSWSUserProfile userProfile = (PSWSUserProfile)userObject;
                return userProfile;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This method checks whether the session for the current user is valid or not
        /// if the session is valid then the operation is allowed otherwise it is redirected to 
        /// the login page
        /// </summary>
        public static void CheckSession()
        {

            // Response.End below ends the request by raising ThreadAbortException. That exception
            // is rethrown so the request really stops; any other failure in this check is ignored.
            try
            {
                bool  blnIsinvalidSession = false;

                // These strings are used when an invalid session is found.
                string strScript = "<script language='javascript'>" +
                    "alert( 'Currect session is invalid/has expired. Please re-login');" +
                    "</script>";

                // The script sets window.parent.location, so a page shown inside a frame sends the
                // whole parent window to the login page.
                string strload = "<script LANGUAGE=javaScript>" + "window.parent.location=\"./loginMFP.aspx\";" + "</script>";


                // The session is valid only when the browser key holds "MFP" in any letter case
                // and a user profile is stored. A missing browser key counts as invalid.
                if ((HttpContext.Current.Session[SESSIONNAMEFORBROWSER] != null))
                {
                    if (HttpContext.Current.Session[PSWShareRequestBroker.SESSIONNAMEFORBROWSER].ToString().ToUpper() != "MFP")
                    {
                        blnIsinvalidSession = true;
                    }
                }
                else
                    blnIsinvalidSession = true;

                // If no user profile object found or if it is an invalid session then display on the client browser.
                if (HttpContext.Current.Session[PSWShareRequestBroker.SESSIONNAMEFORUSERPROFILE] == null || blnIsinvalidSession == true)
                {
                    // run alert script on the client browser window
                    HttpContext.Current.Response.Write(strScript);        
                    // script to take the window to login page if it loses session.
                    HttpContext.Current.Response.Write(strload);
                    // the operation is not allowed: the page ends with these scripts
                    HttpContext.Current.Response.End();
                }
            }
            catch (System.Threading.ThreadAbortException) { throw; }
            catch
            {
                // Ignore exception as control might just be out of the main parentFrame
            }
        }


        /// <summary>
        /// This method invokes the service side method GetAllFolders and then prepares a FolderObject
        /// out of the xml data retrieved from the service
        /// </summary>
        /// <param name="isMFP"></param>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="errorString"></param>
        /// <returns>FolderObject</returns>
        public  static FolderObject GetAllFolders(bool isMFP, string sessionHost, string sessionUser,  out string errorString)
        {
            // The broker methods below follow one contract. On success errorString is empty and
            // the parsed FolderObject is returned. On an error reply the raw XML goes to
            // errorString and null is returned. The new-file period is MFPNewFileTimePeriod when
            // isMFP, otherwise NewFileTimePeriod. Reading UserProfile may end the response if the
            // session is invalid.
            FolderObject folderObj = null;
            try
            {
                //Added For PSWS2.0
                errorString = string.Empty;
                string folderXMLInfo = PSWSWebService.GetAllFolders(sessionHost, sessionUser);
                // An error reply is passed out unparsed, so callers can show or inspect the
                // service's own error XML.
                if (CheckForError(folderXMLInfo))
                {
                    errorString = folderXMLInfo;
                }
                else
                {
                    //Add Code for folder Object
                    folderObj = DralaTiaManager.GetFolderObjectFromXML(folderXMLInfo, isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod);                                        
                }
            }
            catch (Exception ex)
            {
                folderObj = null;
                // Every failure, including malformed XML found by CheckForError, surfaces as an
                // Exception with this message and the cause as its inner exception.
                throw new Exception("Unable to retrieve folder information", ex);
            }
            return folderObj;
        }

        /// <summary>
        /// This method invokes the service side method GetFolderByIndex and then prepares a 
        /// FolderObject out of the xml data retrieved from the service
        /// </summary>
        /// <param name="isMFP"></param>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="folderIndex"></param>
        /// <param name="errorString"></param>
        /// <returns>FolderObject</returns>
        public static FolderObject GetFolderByIndex(bool isMFP, string sessionHost, string sessionUser, int folderIndex, out string errorString)
        {
            // Same error contract as GetAllFolders.
            FolderObject folderObj = null;
            try
            {
                //Added For PSWS2.0
                errorString = string.Empty;
                string folderXMLInfo = PSWSWebService.GetFolderByIndex(sessionHost, sessionUser, folderIndex);
                if (CheckForError(folderXMLInfo))
                {
                    errorString = folderXMLInfo;
                }
                else
                {
                    //Add Code for folder Object
                    folderObj = DralaTiaManager.GetFolderObjectFromXML(folderXMLInfo, isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod);
                }
            }
            catch (Exception ex)
            {
                folderObj = null;
                throw new Exception("Unable to retrieve folder by index", ex);
            }
            return folderObj;
        }

        /// <summary>
        /// This method invokes the service side method GetSubFolders and then prepares a 
        /// FolderObject out of the xml data retrieved from the service
        /// </summary>
        /// <param name="isMFP"></param>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="parentFolderIndex"></param>
        /// <param name="errorString"></param>
        /// <returns>FolderObject</returns>
        public static FolderObject GetSubFolders(bool isMFP, string sessionHost, string sessionUser, int parentFolderIndex, out string errorString)
        {
            // Same error contract as GetAllFolders.
            FolderObject folderObj = null;
            try
            {
                //Added For PSWS2.0
                errorString = string.Empty;
                string folderXMLInfo = PSWSWebService.GetSubFolders(sessionHost, sessionUser, parentFolderIndex);
                if (CheckForError(folderXMLInfo))
                {
                    errorString = folderXMLInfo;
                }
                else
                {
                    //Add Code for folder Object
                    folderObj = DralaTiaManager.GetFolderObjectFromXML(folderXMLInfo, isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod);
                }
            }
            catch (Exception ex)
            {
                folderObj = null;
                throw new Exception("Unable to retrieve sub folders", ex);
            }
            return folderObj;
        }

        /// <summary>
        /// This method invokes the service side method GetFileListForFolder and then prepares a 
        /// FolderObject out of the xml data retrieved from the service
        /// </summary>
        /// <param name="isMFP"></param>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="folderIndex"></param>
        /// <param name="errorString"></param>
        /// <returns>FolderObject</returns>
        public static FolderObject GetFileListForFolder(bool isMFP, string sessionHost, string sessionUser, int folderIndex, out string errorString)
        {
            // Same error contract as GetAllFolders.
            FolderObject folderObj = null;
            try
            {
                //Added For PSWS2.0
                errorString = string.Empty;
                string folderXMLInfo = PSWSWebService.GetFileListForFolder(sessionHost, sessionUser, folderIndex);
                if (CheckForError(folderXMLInfo))
                {
                    errorString = folderXMLInfo;
                }
                else
                {
                    //Add Code for folder Object
                    folderObj = DralaTiaManager.GetFolderObjectFromXML(folderXMLInfo, isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod);
                }
            }
            catch (Exception ex)
            {
                folderObj = null;
                throw new Exception("Unable to retrieve files list", ex);
            }
            return folderObj;
        }

        /// <summary>
        /// This method invokes the service side method GetFileProperties and then prepares a 
        /// FolderObject out of the xml data retrieved from the service
        /// </summary>
        /// <param name="isMFP"></param>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="fileName"></param>
        /// <param name="parentFolderIndex"></param>
        /// <param name="errorString"></param>
        /// <returns>FolderObject</returns>
        public static FolderObject GetFileProperties(bool isMFP, string sessionHost, string sessionUser, string fileName, int parentFolderIndex, out string errorString)
        {
            // Same error contract as GetAllFolders.
            FolderObject folderObj = null;
            try
            {
                //Added For PSWS2.0
                errorString = string.Empty;
                string folderXMLInfo = PSWSWebService.GetFileProperties(sessionHost, sessionUser, fileName, parentFolderIndex);
                if (CheckForError(folderXMLInfo))
                {
                    errorString = folderXMLInfo;
                }
                else
                {
                    //Add Code for folder Object
                    folderObj = DralaTiaManager.GetFolderObjectFromXML(folderXMLInfo, isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod);
                }
            }
            catch (Exception ex)
            {
                folderObj = null;
                throw new Exception("Unable to retrieve file properties", ex);
            }
            return folderObj;
        }

        /// <summary>
        /// This method invokes the service side method SearchForFiles and then prepares a 
        /// FolderObject out of the xml data retrieved from the service
        /// </summary>
        /// <param name="isMFP"></param>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="searchCriteria"></param>
        /// <param name="includeSubFolders"></param>
        /// <param name="folderIndex"></param>
        /// <param name="fileName"></param>
        /// <param name="modifiedFrom"></param>
        /// <param name="modifiedTo"></param>
        /// <param name="errorString"></param>
        /// <returns>FolderObject</returns>
        public static FolderObject SearchForFiles(bool isMFP, string sessionHost, string sessionUser, SearchCriteria searchCriteria, bool includeSubFolders, int folderIndex, string fileName, DateTime modifiedFrom, DateTime modifiedTo, out string errorString)
        {
            // Same error contract as GetAllFolders.
            FolderObject folderObj = null;
            try
            {
                //Added For PSWS2.0
                errorString = string.Empty;
                string folderXMLInfo = PSWSWebService.SearchForFiles(sessionHost, sessionUser, searchCriteria, includeSubFolders, folderIndex, fileName, modifiedFrom, modifiedTo);
                if (CheckForError(folderXMLInfo))
                {
                    errorString = folderXMLInfo;
                }
                else
                {
                    //Add Code for folder Object
                    folderObj = DralaTiaManager.GetFolderObjectFromXML(folderXMLInfo, isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod);
                }
            }
            catch (Exception ex)
            {
                folderObj = null;
                throw new Exception("Unable to retrieve search results", ex);
            }
            return folderObj;
        }

        /// <summary>
        /// This method invokes the service side method SearchForNewFiles and then prepares a 
        /// FolderObject out of the xml data retrieved from the service
        /// </summary>
        /// <param name="isMFP"></param>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="includeSubFolders"></param>
        /// <param name="folderIndex"></param>
        /// <param name="newFilesPeriod"></param>
        /// <param name="errorString"></param>
        /// <returns>FolderObject</returns>
        public static FolderObject SearchForNewFiles(bool isMFP, string sessionHost, string sessionUser, bool includeSubFolders, int folderIndex, int newFilesPeriod, out string errorString)
        {
            // Same error contract as GetAllFolders; the period used for parsing comes from the
            // profile, not from newFilesPeriod.
            FolderObject folderObj = null;
            try
            {
                //Added For PSWS2.0
                errorString = string.Empty;
                string folderXMLInfo = PSWSWebService.SearchForNewFiles(sessionHost, sessionUser, includeSubFolders, folderIndex, newFilesPeriod);
                if (CheckForError(folderXMLInfo))
                {
                    errorString = folderXMLInfo;
                }
                else
                {
                    //Add Code for folder Object
                    folderObj = DralaTiaManager.GetFolderObjectFromXML(folderXMLInfo, isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod);
                }
            }
            catch (Exception ex)
            {
                folderObj = null;
                throw new Exception("Unable to retrieve new files' search results", ex);
            }
            return folderObj;
        }

        /// <summary>
        /// This method invokes the service side method CreateSubFolder and then prepares a 
        /// FolderObject out of the xml data retrieved from the service
        /// </summary>
        /// <param name="isMFP"></param>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="subFolderName"></param>
        /// <param name="parentFolderIndex"></param>
        /// <param name="errorString"></param>
        /// <returns>FolderObject</returns>
        public static FolderObject CreateSubFolder(bool isMFP, string sessionHost, string sessionUser, string subFolderName, int parentFolderIndex, out string errorString)
        {
            // Same error contract as GetAllFolders.
            FolderObject folderObj = null;
            try
            {
                //Added For PSWS2.0
                errorString = string.Empty;
                string folderXMLInfo = PSWSWebService.CreateSubFolder(sessionHost, sessionUser, subFolderName, parentFolderIndex);
                if (CheckForError(folderXMLInfo))
                {
                    errorString = folderXMLInfo;
                }
                else
                {
                    //Add Code for folder Object
                    folderObj = DralaTiaManager.GetFolderObjectFromXML(folderXMLInfo, isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod);
                }
            }
            catch (Exception ex)
            {
                folderObj = null;
                throw new Exception("Unable to create sub folder", ex);
            }
            return folderObj;
        }

        /// <summary>
        /// This method gets the feedback opens a socket and make a call to the webservice method
        /// </summary>
        /// <param name="strInput"></param>
        /// <returns></returns>
        private static string GetFeedback(string strInput)
        {
            string strOutput = string.Empty;
            Guid guid = new Guid();
            try
            {
                TcpClient tcpc = new TcpClient();
                tcpc.Connect(strHostName_, nPort_);
                NetworkStream ns = tcpc.GetStream();
                // Request and reply are both ASCII; characters outside ASCII are sent as '?'.
                byte[] ba = System.Text.Encoding.ASCII.GetBytes(strInput);
                ns.Write(ba, 0, ba.Length);
                bool bEndOfMessage = true;
                byte[] rba = new byte[MAX_IN_BUFFER_LENGTH];
                // Reading continues until the end marker is seen or the server closes the
                // connection, at which point Read returns 0.
                while (bEndOfMessage)
                {
                    int size = ns.Read(rba, 0, rba.Length);
                    if (size == 0)
                        break;
                    string strRead = System.Text.Encoding.ASCII.GetString(rba, 0, size);
                    if (strRead.Contains(END_OF_MESSAGE))
                    {
                        int nIndex = strRead.IndexOf(END_OF_MESSAGE);
                        if (nIndex != -1)
                        {
                            // The marker and anything after it in the same read are dropped.
                            strRead = strRead.Substring(0, nIndex);
                            bEndOfMessage = false;
                        }
                    }
                    strOutput += strRead;
                }
                ns.Close();
                tcpc.Close();
            }
            catch (Exception ex)
            {
                // Connection and I/O failures are returned as error XML instead of being thrown,
                // so callers must inspect the reply.
                strOutput = PrepareErrorMessage(ex);
            }
            return strOutput;
        }

        /// <summary>
        /// This method prepares an error message
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static string PrepareErrorMessage(Exception ex)
        {
            string strReturn = string.Empty;
            string strErrorMessage = "<error message=\"Unknown Error\"></error>";
            try
            {
                XmlDocument xdoc = new XmlDocument();
                XmlElement element = xdoc.CreateElement("error");
                element.SetAttribute("message", ex.Message);
                element.SetAttribute("source", ex.Source);
                element.SetAttribute("target", ex.TargetSite.ToString());
                element.SetAttribute("stack", ex.StackTrace);
                xdoc.AppendChild(element);
                // The result is a single error element carrying message, source, target and stack
                // attributes.
                strReturn = xdoc.OuterXml;
            }
            catch (Exception)
            {
                // If building the element fails, for instance because TargetSite is null for an
                // exception that was never thrown, the fixed "Unknown Error" element is returned
                // instead.
                return strErrorMessage;
            }
            return strReturn;
        }

        /// <summary>
        /// This method checks for an error in the Xml
        /// </summary>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        public static bool CheckForError(string xmlData)
        {
            // Returns true when the reply is an error, false when it can be parsed as data.
            try
            {
                // Null or empty text counts as an error, so callers hand it on as the error
                // string.
                if (xmlData == null || xmlData == string.Empty)
                    return true;

                XmlDocument xdoc = new XmlDocument();
                xdoc.LoadXml(xmlData);
                // The method returns false only when the root element is not named "exceptions". A
                // root named "exceptions" falls through to return true.
                if (xdoc.DocumentElement != null && xdoc.DocumentElement.NodeType == XmlNodeType.Element)
                {
                    if (xdoc.DocumentElement.Name != "exceptions")
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Text that is not well-formed XML is not reported as an error result. It throws,
                // and the callers' catch blocks wrap it again.
                throw new Exception("Unable to check error in xml", ex);
            }
            return true;
        }

        /// <summary>
        /// This method returns a Data Table containing all details of all Folders.
        /// </summary>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <returns></returns>
        public static DataTable GetAllFoldersDetails(string sessionHost, string sessionUser)
        {
            #region Variables

            XmlDocument xd = new XmlDocument();
            DataSet dsFolderDetails = new DataSet();

            DataTable dataTable = new DataTable();
            DataSet dataSet = new DataSet();

            // Session state must be enabled for the current request; the SessionID names the
            // per-session temp folder.
            HttpSessionState session = HttpContext.Current.Session;
            
            #endregion

            try
            {
                //Call the web service to retrieve the base folder list.
                string strData = PSWSWebService.GetAllFolders(sessionHost, sessionUser);
                // LoadXml throws on a reply that is not well-formed; that is wrapped below. The
                // reply is then written to temp\<SessionID>\folderInfo.xml and read back. That
                // folder must already exist, since neither File.Delete nor Save creates it.
                // File.Delete does not fail when only the file is absent.
                xd.LoadXml(strData);

                //Delete the temporary file.
                File.Delete(HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\folderInfo.xml"));
               
                //Save the file.
                xd.Save(HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\folderInfo.xml"));

                //Read the file
                XmlTextReader xtr = new XmlTextReader(HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\folderInfo.xml"));

                #region Add Columns

                //Create the table to hold all folder information currently stored in the folderInfo.xml file.
                dataTable.Columns.Add("space");
                dataTable.Columns.Add("folderID");
                dataTable.Columns.Add("folderName");
                dataTable.Columns.Add("defaultFolder");
                dataTable.Columns.Add("parentFolderID");
                dataTable.Columns.Add("shared");
                dataTable.Columns.Add("totalFiles");
                dataTable.Columns.Add("path");
                dataTable.Columns.Add("creationDateTime");
                dataTable.Columns.Add("childCount");
                dataTable.Columns.Add("display");
                dataTable.Columns.Add("shareType");
                dataTable.Columns.Add("isShareCreator");
                dataTable.Columns.Add("active");
                dataTable.Columns.Add("userFullName");
                dataTable.Columns.Add("userHasFullControl");
                dataTable.Columns.Add("userCanModify");
                dataTable.Columns.Add("userCanRead");
                dataTable.Columns.Add("inheritedFullControl");
                dataTable.Columns.Add("inheritedModify");
                dataTable.Columns.Add("inheritedRead");
                dataTable.Columns.Add("relativePath");

                #endregion

                while (xtr.Read())
                {
                    // A row is created for every node but only added for folder elements; the
                    // others are discarded.
                    DataRow dr = dataTable.NewRow();
                    switch (xtr.NodeType)
                    {
                        case XmlNodeType.Element:
                        {
                            if (xtr.HasAttributes)
                            {
                                if (xtr.Name == "folder")
                                {
                                    // Attributes are copied by position, not by name. The first
                                    // attribute goes to "space", the second to "folderID", and so
                                    // on, so the 22 columns must follow the service's attribute
                                    // order. A folder element with more than 22 attributes throws
                                    // and is wrapped below.
                                    for (int i = 0; i < xtr.AttributeCount; i++)
                                    {
                                        string Attr = xtr.GetAttribute(i);
                                        dr[i] = Attr;
                                    }

                                    dataTable.Rows.Add(dr);
                                    // AcceptChanges leaves every row Unchanged, so the returned
                                    // table reports no pending edits.
                                    dataTable.AcceptChanges();
                                }
                            }

                            break;
                        }
                        case XmlNodeType.Text:
                            break;
                        case XmlNodeType.EndElement:
                            break;
                        case XmlNodeType.Attribute:
                            break;

                    }

                }

                xtr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to retrieve folder information", ex);
            }

            return dataTable;
        }

        /// <summary>
        /// This method returns the file list for a folder based on the folder ID.
        /// </summary>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="folderID"></param>
        /// <param name="sortColumnName"></param>
        /// <param name="sortType"></param>
        /// <returns></returns>
        public static DataTable GetFiles(string sessionHost, string sessionUser, int folderID, string sortColumnName, string sortType)
        {
            #region Variables

            XmlDocument xd = new XmlDocument();
            DataSet dsFolderDetails = new DataSet();

            DataTable dataTable = new DataTable();
            DataSet dataSet = new DataSet();

            HttpSessionState session = HttpContext.Current.Session;
                        
            #endregion

            try
            {
                //Call the web service to retrieve the file list of the folder.
                string strData = PSWSWebService.GetFileListForFolder(sessionHost, sessionUser,folderID);
                // Same round trip as in GetAllFoldersDetails, through
                // temp\<SessionID>\fileList.xml.
                xd.LoadXml(strData);

                //Delete the temporary file.
                File.Delete(HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\fileList.xml"));
                //Save the file.
                xd.Save(HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\fileList.xml"));

                //Read the file
                XmlTextReader xtr = new XmlTextReader(HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\fileList.xml"));

                #region Add Columns

                //Create the table to hold all file information currently stored in the fileList.xml file.
                dataTable.Columns.Add("isNewFile");
                dataTable.Columns.Add("name");
                dataTable.Columns.Add("fileID");
                dataTable.Columns.Add("parentFolderID");
                dataTable.Columns.Add("originalCreationDate");
                dataTable.Columns.Add("modifiedDate");
                dataTable.Columns.Add("originalAccessedDate");
                dataTable.Columns.Add("originalModifiedDate");
                dataTable.Columns.Add("originalFileName");
                dataTable.Columns.Add("originalFileExtension");
                dataTable.Columns.Add("fileSize");
                dataTable.Columns.Add("totalPages");
                dataTable.Columns.Add("versionID");
                dataTable.Columns.Add("totalVersions");
                dataTable.Columns.Add("pdfTitle");
                dataTable.Columns.Add("pdfSubject");
                dataTable.Columns.Add("pdfAuthor");
                dataTable.Columns.Add("pdfCreator");
                dataTable.Columns.Add("pdfProducer");
                dataTable.Columns.Add("pdfCreationDate");
                dataTable.Columns.Add("pdfModifiedDate");
                dataTable.Columns.Add("pdfOptimized");
                dataTable.Columns.Add("pdfEncrypted");
                dataTable.Columns.Add("pdfFileSize");
                dataTable.Columns.Add("pdfKeyword");
                dataTable.Columns.Add("comment");
                dataTable.Columns.Add("importance");
                dataTable.Columns.Add("deadLine");
                dataTable.Columns.Add("modificationProgress");
                dataTable.Columns.Add("active");
                dataTable.Columns.Add("deletionDate");
                dataTable.Columns.Add("pdfAccessedDate");
                dataTable.Columns.Add("isOCR");
                dataTable.Columns.Add("isSigned");
                dataTable.Columns.Add("isTimeStamped");
                dataTable.Columns.Add("permissionType");
                dataTable.Columns.Add("parentFolderName");
                dataTable.Columns.Add("residingHost");
                dataTable.Columns.Add("parentFolderUNCPath");
                dataTable.Columns.Add("PDFURL");

                #endregion

                while (xtr.Read())
                {
                    DataRow dr = dataTable.NewRow();
                    switch (xtr.NodeType)
                    {
                        case XmlNodeType.Element:
                        {
                            if (xtr.HasAttributes)
                            {
                                if (xtr.Name == "file")
                                {
                                    // Attribute 18 of a file element is parsed as the creation
                                    // date. Because every attribute is shifted one column right,
                                    // it lands in column 19, "pdfCreationDate". A missing
                                    // attribute converts to DateTime.MinValue and so never counts
                                    // as new; an unparsable one throws and is wrapped below.
                                    bool isNewFile = PSWShareRequestBroker.isNewFile(UserProfile.MFPNewFileTimePeriod, Convert.ToDateTime(xtr.GetAttribute(18)));

                                    if (isNewFile == true)
                                    {
                                        dr[0] = "New";
                                    }
                                    else
                                    {
                                        dr[0] = "";
                                    }
                                    
                                    // Attribute i goes to column i + 1 because column 0 holds the
                                    // computed "New" flag. The column list above must therefore
                                    // keep the service's attribute order. The 38 attribute columns
                                    // end at "parentFolderUNCPath"; a 39th attribute would land in
                                    // "PDFURL" and be overwritten below, and a 40th would throw.
                                    for (int i = 0; i < xtr.AttributeCount; i++)
                                    {
                                        string Attr = xtr.GetAttribute(i);
                                        dr[i + 1] = Attr;
                                    }

                                    // Attribute 0 is the file name. PDFURL is a relative path
                                    // temp\<SessionID>\<name>.pdf and is not mapped to a physical
                                    // path.
                                    dr["PDFURL"] = "temp\\" + session.SessionID + "\\" + xtr.GetAttribute(0) + ".pdf";
                                    dataTable.Rows.Add(dr);
                                    dataTable.AcceptChanges();
                                }
                            }
                            break;
                        }
                        case XmlNodeType.Text:
                            break;
                        case XmlNodeType.EndElement:
                            break;
                        case XmlNodeType.Attribute:
                            break;

                    }

                }

                xtr.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to retrieve folder information",ex);
            }

            // An empty sort column defaults to "Name". The column lookup matches it to "name"
            // because DataColumnCollection falls back to a case-insensitive match. An unknown name
            // yields a null column and throws at the next statement, outside the try.
            if (sortColumnName == "")
            {
                sortColumnName = "Name";
            }

            if (sortType == "")
            {
                sortType = " Asc";
            }

            // Example: "fileSize" and "Desc" give "fileSize Desc"; the defaults give "name  Asc".
            dataTable.DefaultView.Sort = dataTable.Columns[sortColumnName].ColumnName + " " + sortType + "";

            return dataTable;
        }

        /// <summary>
        /// This method returns the information of all thumbnails in a particular folder with its folder ID.
        /// </summary>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="folderID"></param>
        /// <returns></returns>
        public static DataTable GetAllThumbnail(string sessionHost, string sessionUser, int folderID)
        {
            #region Variables

            XmlDocument xd = new XmlDocument();
            DataSet dsFolderDetails = new DataSet();

            DataTable Table = new DataTable();
            DataSet dataSet = new DataSet();

            string strFileId = string.Empty;
            string strParentFileID = string.Empty;
            string strImageFileName = string.Empty;
            string strSourceWithinServer = string.Empty;
            string strTargetWithinServer = string.Empty;
            string strSourceFile = string.Empty;
            bool blnIsEncrypted = false;
            string strTargetDummyPDF = string.Empty;
            DateTime dtPDFCreationDate = new DateTime();

            HttpSessionState session = HttpContext.Current.Session;
                        
            #endregion

            try
            {
                //Call the web service to retrieve the file list of the folder.
                string strData = PSWSWebService.GetFileListForFolder(sessionHost, sessionUser, folderID);
                string strCheckFileId = string.Empty;
                // Same round trip, through temp\<SessionID>\Thumbnail.xml.
                xd.LoadXml(strData);

                // Delete the temporary file.
                File.Delete(HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\Thumbnail.xml"));
                //Save the file.
                xd.Save(HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\Thumbnail.xml"));

                //Read the file
                XmlTextReader xtr = new XmlTextReader(HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\Thumbnail.xml"));

                #region Add Columns

                //Create the table to hold all thumbnail information currently stored in the Thumbnail.xml file.
                Table.Columns.Add("parentFolderID");
                Table.Columns.Add("fileID");
                Table.Columns.Add("fileName");
                Table.Columns.Add("fileUNCPath");
                Table.Columns.Add("PDFfileName");
                Table.Columns.Add("ImageName");
                Table.Columns.Add("folderPath");
                Table.Columns.Add("isNewFile");
                Table.Columns.Add("showScrolling");
                Table.Columns.Add("ForeColor");
                Table.Columns.Add("hidControlName");

                #endregion

                while (xtr.Read())
                {
                    switch (xtr.NodeType)
                    {
                        case XmlNodeType.Element:
                        {
                            string strExt = ".PDF";
                            // Reading is stateful. A file element sets the per-file fields (ids,
                            // name, encryption flag, creation date), and the thumbNails and
                            // thumbNail elements that follow use them. The service's XML must
                            // therefore list each file before its thumbnails.
                            if (xtr.Name == "file")
                            {
                                //Get the name of the PDF file.
                                strImageFileName = xtr.GetAttribute("name");
                                // This is the slash-separated relative URL of the copied PDF, used
                                // as the row's link. The physical copy is made below through
                                // MapPath.
                                strTargetDummyPDF = "temp/" + session.SessionID + "/" + xtr.GetAttribute("name") + strExt;
                                //Preparing a path residing within server to actual file on network share to 
                                //prepare image for this particular PDF file.
                                strSourceWithinServer = string.Empty;
                                strTargetWithinServer = string.Empty;
                                strSourceWithinServer = xtr.GetAttribute("parentFolderUNCPath") + "\\" + xtr.GetAttribute("name") + strExt;
                                strTargetWithinServer = HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\" + xtr.GetAttribute(0) + strExt);
                                
                                //Delete the file first before copying it and set attributes for it.
                                File.Delete(strTargetWithinServer);
                                // File.Copy without the overwrite flag throws when the target
                                // exists, hence the delete just before. The PDF is copied from the
                                // network share into this session's temp folder.
                                File.Copy(strSourceWithinServer, strTargetWithinServer);
                                File.SetAttributes(strTargetWithinServer,FileAttributes.Archive);

                                //Get the FileID attribute of the XML file.
                                strFileId = xtr.GetAttribute(1);
                                strParentFileID = xtr.GetAttribute("parentFolderID");
                                
                                //Setting the folder path for the source even if locked.
                                strSourceFile = xtr.GetAttribute("parentFolderUNCPath");

                                //Get the creation date of the PDF file
                                dtPDFCreationDate = Convert.ToDateTime(xtr.GetAttribute(18));
                                //Get whether the PDF file has been encrypted or not.
                                if (xtr.GetAttribute("pdfEncrypted") == "0")
                                {                                    
                                    blnIsEncrypted = false;
                                }
                                else
                                {
                                    blnIsEncrypted = true;
                                }
                                //Copying folder within the web server where thumbnails are generated for PDF.
                                strSourceWithinServer = string.Empty;
                                strTargetWithinServer = string.Empty;
                                // The thumbnail folder sits beside the PDF on the share under the
                                // file name plus "$#". Its whole tree is copied into
                                // temp/<SessionID>/<name>.
                                strSourceWithinServer = xtr.GetAttribute("parentFolderUNCPath") + "\\" + xtr.GetAttribute("name") + "$#" ;
                                strTargetWithinServer = HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\" + xtr.GetAttribute("name"));
                                //Copy PSWS 2.0 Generated thumbnail folder to the web server within the temp folder
                                copyDirectory(strSourceWithinServer, strTargetWithinServer);

                                //Copying dummy PDF file from the network share to Web Server folder to copy from there.
                                strSourceWithinServer = xtr.GetAttribute("parentFolderUNCPath") + "\\" + xtr.GetAttribute("name") + strExt;
                                strTargetWithinServer = HttpContext.Current.Server.MapPath(xtr.GetAttribute("name") + strExt);
                            }

                            if (xtr.Name == "thumbNails")
                            {
                                // A file without thumbnails comes as an empty thumbNails element
                                // and still gets one placeholder row, never marked new. A
                                // thumbNails element with children adds nothing here; its
                                // thumbNail children are handled below.
                                if (xtr.IsEmptyElement)
                                {
                                    //Prepare an empty data row to insert in the table
                                    DataRow dr = Table.NewRow();
                                    //Insert the file ID retrieved in the above case.
                                    dr["parentFolderID"] = strParentFileID;
                                    dr["fileID"] = strFileId;
                                    // An encrypted file gets the lock image and no PDF link.
                                    // Otherwise a placeholder bitmap links to the copied PDF.
                                    if (blnIsEncrypted == true)
                                    {
                                        dr["fileName"] = "Images/LargeLock.gif";
                                        dr["ForeColor"] = "Black";
                                        dr["PDFfileName"] = "";
                                    }
                                    else
                                    {
                                        dr["fileName"] = "Images/bitmap1.bmp";
                                        dr["ForeColor"] = "Blue";
                                        dr["PDFfileName"] = @strTargetDummyPDF;
                                    }

                                    dr["showScrolling"] = "none";
                                    dr["isNewFile"] = false;
                                    //Insert the Image File name retrieved above.
                                    dr["ImageName"] = @strImageFileName;
                                    //Get the original source of the PDF file.
                                    dr["folderPath"] = strSourceFile;
                                    Table.Rows.Add(dr);
                                    Table.AcceptChanges();
                                }
                            }
                            if (xtr.Name == "thumbNail")
                            {
                                // Only the first thumbNail of each file yields a row.
                                // strCheckFileId remembers the file whose row was already added,
                                // so later thumbNail elements of that file are skipped until the
                                // next file element changes strFileId.
                                if (strFileId != strCheckFileId)
                                {

                                    DataRow dr = Table.NewRow();
                                    //Insert the parent ID file ID and other required information
                                    dr["parentFolderID"] = strParentFileID;
                                    dr["fileID"] = strFileId;
                                    if (blnIsEncrypted == true)
                                    {
                                        dr["fileName"] = "Images/LargeLock.gif";
                                        dr["PDFfileName"] = "";
                                        dr["showScrolling"] = "none";
                                        dr["isNewFile"] = false;
                                        dr["ForeColor"] = "Black";
                                    }
                                    else
                                    {
                                        dr["fileName"] = "temp/" + session.SessionID + "/" + xtr.GetAttribute(0) + "";
                                        dr["PDFfileName"] = @strTargetDummyPDF;
                                        dr["showScrolling"] = "inline";
                                        // Only an unencrypted file can be flagged new; the check
                                        // uses the creation date read from the file element.
                                        dr["isNewFile"] = isNewFile(UserProfile.MFPNewFileTimePeriod,dtPDFCreationDate);
                                        dr["ForeColor"] = "Blue";
                                    }
                                    
                                    // For a thumbNail element, attribute 0 is the image file name
                                    // and attribute 1 its full source path. The image is copied
                                    // into the session temp folder so the page can link it under
                                    // temp/<SessionID>/.
                                    dr["fileUNCPath"] = xtr.GetAttribute(1);
                                    dr["ImageName"] = @strImageFileName;
                                    dr["folderPath"] = strSourceFile;
                                    // Spaces become underscores; for example the image name "Scan
                                    // 01" gives "Scan_01".
                                    dr["hidControlName"] = dr["ImageName"].ToString().Replace(" ", "_");
                                    //Copy the PDF thumbnail image file to the Web Server folder for that library.
                                    string strPath = xtr.GetAttribute(1);
                                    string strTargPath = HttpContext.Current.Server.MapPath("temp\\" + session.SessionID + "\\" + xtr.GetAttribute(0));
                                    // As above, the old copy is removed first so the copy without
                                    // overwrite succeeds on a repeated request.
                                    File.Delete(strTargPath);
                                    File.Copy(strPath, strTargPath);

                                    //Add to the table and accept changes
                                    Table.Rows.Add(dr);
                                    Table.AcceptChanges();
                                    strCheckFileId = strFileId;
                                }
                            }
                            break;
                        }
                        case XmlNodeType.Text:
                            break;
                        case XmlNodeType.EndElement:
                            break;
                        case XmlNodeType.Attribute:
                            break;
                    }

                }
                xtr.Close();
            }
            catch (Exception ex)
            {
                //Set Status Message
                PSWSBaseException exBase = new PSWSFatalException(ex.Message,ex);
                // Failures in this method are published and shown on the error page instead of
                // being thrown to the caller.
                ExceptionManager.Publish(exBase);
                //Add Attribute to the current Session
                HttpContext.Current.Session[PSWShareRequestBroker.SESSIONNAMEFORERROR] = exBase;
                //Redirect to error page but don't show Log Off link
                HttpContext.Current.Response.Redirect("~/Error.aspx" + "?culture=");
            }
            return Table;
        }


        /// <summary>
        /// This method is used to copy all files and directories in a particular folder.
        /// </summary>
        /// <param name="Src">Source Directory</param>
        /// <param name="Dst">Destination Directory</param>
        public static void copyDirectory(string Src, string Dst)
        {
            // Dst must be non-empty. A trailing separator is added if missing, so "temp\x" becomes
            // "temp\x\" and entry names can be appended directly.
            bool hasDirectorySeparatorChar = (Dst[Dst.Length - 1] == Path.DirectorySeparatorChar);
            if (!hasDirectorySeparatorChar)
                Dst += Path.DirectorySeparatorChar;
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(Dst)) Directory.CreateDirectory(Dst);
            // Src must exist. Its files and subfolders are copied recursively, and files already
            // present in Dst are overwritten.
            String[] Files = Directory.GetFileSystemEntries(Src);
            foreach (String Element in Files)
            {
                if (Directory.Exists(Element))
                    // Sub directories
                    copyDirectory(Element, Dst + Path.GetFileName(Element));
                else
                    // Files in directory
                    File.Copy(Element, Dst + Path.GetFileName(Element), true);
            }
        }

        /// <summary>
        /// THis method is used to check whether the current file is new or not based on certain criteria
        /// </summary>
        /// <param name="daysToCountAsNew"></param>
        /// <param name="PDFCreationDate"></param>
        /// <returns></returns>
        public static bool isNewFile(int daysToCountAsNew,DateTime PDFCreationDate)
        {
            // The parameter hides the class constant daysToCountAsNew; only the value passed in is
            // used.
            bool retVal = false;
            try
            {
                // The upper bound is today at 23:59:59 local time, so a date later than today is
                // never new.
                DateTime dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

                TimeSpan ts = new TimeSpan(daysToCountAsNew,0,0,0);

                DateTime newDate = dt.Subtract(ts);

                // The lower bound is midnight at the start of the day that lies daysToCountAsNew
                // days back. With 1, a file counts as new from yesterday 00:00:00 through today
                // 23:59:59; with 0, only today counts.
                DateTime newDate1 = new DateTime(newDate.Year,newDate.Month,newDate.Day, 0, 0, 0);

                bool beg = false;
                bool end = false;
                // Both bounds are inclusive.
                if (PDFCreationDate.CompareTo(newDate1) >= 0)
                    beg = true;
                if (PDFCreationDate.CompareTo(dt) <= 0)
                    end = true;
                if (beg && end)
                    retVal = true;
                else
                    retVal = false;
            }
            catch (Exception ex)
            {
                // A period large enough to move the bound before DateTime.MinValue throws here and
                // is rethrown wrapped.
                retVal = false;
                throw new Exception("Error determining if the file is new", ex); 
            }
            return retVal;
        }


        /// <summary>
        /// This method checks the web access for a particular session user if he has web access mapped or not.
        /// </summary>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="folderIndex"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public static bool CheckWebAccess(string sessionHost, string sessionUser, int folderIndex, out string errorMessage)
        {
            bool bReturn = false;
            try
            {
                //Added For PSWS2.0
                errorMessage = string.Empty;
                // Access counts as granted whenever GetFolderByIndex returns a non-error reply for
                // folderIndex; the folder XML itself is not inspected. An error reply is returned
                // in errorMessage together with false.
                string folderXMLInfo = PSWSWebService.GetFolderByIndex(sessionHost, sessionUser, folderIndex);
                if (CheckForError(folderXMLInfo))
                {
                    errorMessage = folderXMLInfo;
                    bReturn = false;
                }
                else
                {
                    bReturn = true;
                }
            }
            catch (Exception ex)
            {
                bReturn = false;
                throw new Exception(" Failed to check web access", ex);
            }
            return bReturn;
        }

        #endregion
    }
}
