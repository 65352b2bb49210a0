using System;
using System.Web;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using DralaTia;
using CalteNor;

using DorlaRix.PSWShareWebService;
using System.Drawing;
using Microsoft.ApplicationBlocks.ExceptionManagement;
namespace DorlaRix
{
    ///<summary>
    ///Specifies the core seession object names
    ///</summary>
    public class PSWShareRequestBroker
    {
        #region implementation
        /// <summary>
        /// The private constructor stops instances from being made. All members are static.
        /// </summary>
        PSWShareRequestBroker() { }

        /// <summary>
        /// Gets the user profile.
        /// </summary>
        /// <value>The user profile.</value>
        static PSWSUserProfile UserProfile
        {
            get
            {
                // This gives null when no profile is stored or when the stored object is not
                // exactly a PSWSUserProfile. Because the type test is exact, subclasses also give
                // null.
                object oUserProfile = HttpContext.Current.Session[SESSIONNAMEFORUSERPROFILE];
                //User is not logged in
                if (oUserProfile == null)
                    return null;
                //User is not logged in - if validated there should be a PSWSUserProfile object in a session
                if (oUserProfile.GetType() != typeof(PSWSUserProfile))
                    return null;

                return (PSWSUserProfile)oUserProfile;
            }
        }

        /// <summary>
        /// Checks the session.
        /// </summary>
        public static void CheckSession()
        {
            try
            {
                bool sessionInvalid = false;
                if (HttpContext.Current.Session[SESSIONNAMEFORBROWSER] != null)
                {
                    // The browser marker must read "MFP" in any letter case. Any other value, or
                    // no value at all, marks the session invalid.
                    if (HttpContext.Current.Session[SESSIONNAMEFORBROWSER].ToString().ToUpper() != "MFP")
                        sessionInvalid = true;
                }
                else
                {
                    sessionInvalid = true;
                }
                // A valid session needs both a stored user profile and the MFP browser marker.
                if (HttpContext.Current.Session[SESSIONNAMEFORUSERPROFILE] == null || sessionInvalid)
                    throw new CalteNor.PSWSFatalException("Currect session is invalid/has expired. Please re-login"); 
                
            }
            catch (CalteNor.PSWSFatalException pex)
            {
                // Error.aspx reads the exception from this session key, so it has to be stored
                // before the redirect.
                HttpContext.Current.Session[PSWShareRequestBroker.SESSIONNAMEFORERROR] = pex;
                HttpContext.Current.Response.Redirect("~/Error.aspx");
            }
            catch (Exception ex)
            {
                // Other failures, for example no current HttpContext or session, are wrapped as
                // fatal and are not redirected.
                throw new CalteNor.PSWSFatalException("Failed to validate session", ex);
            }
        }


        //*************************FILE SYSTEM API Functions*********************************/
        /// <summary>
        /// Returns all the top-level folders the user has access to.
        /// </summary>
        /// <returns></returns>
        public static FolderObject GetAllFolders(
            bool isMFP,
            string sessionHost,
            string sessionUser,
            out string errorMessage)
        {
            FolderObject fldObj = null;
            try
            {
                errorMessage = string.Empty;
                String dataContent = PSWSWebService.GetAllFolders(sessionHost, sessionUser);
                //Check if there are any errors and exceptions.
                if (CheckForError(dataContent))
                {
                    //There are errors.
                    errorMessage = dataContent;
                }
                else
                {
                    // This needs a PSWSUserProfile in the session. Without one, reading the time
                    // period throws, and the catch below wraps that as "Unable to retrieve folder
                    // information". isMFP chooses which new-file period of the profile is used.
                    fldObj = DralaTiaManager.GetFolderObjectFromXML(dataContent, (isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod));
                } 
            }
            catch (Exception ex)
            {
                fldObj = null;
                // Failures from the web service call, the error check or the XML conversion all
                // come out as this one wrapped exception.
                throw new Exception("Unable to retrieve folder information", ex);
            }

            return fldObj;
        }

        /// <summary>
        /// Gets the folder structure.
        /// </summary>
        /// <param name="isMFP">if set to <c>true</c> [is MFP].</param>
        /// <param name="sessionHost">The session host.</param>
        /// <param name="sessionUser">The session user.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        public static FolderObject GetFolderStructure(
            bool isMFP,
            string sessionHost,
            string sessionUser,
            out string errorMessage)
        {
            FolderObject fldObj = null;
            try
            {
                errorMessage = string.Empty;
                // This follows the same contract as GetAllFolders. A reply the error check flags
                // goes back raw in errorMessage with a null result, and any throw is wrapped.
                String dataContent = PSWSWebService.GetFolderStructure(sessionHost, sessionUser);
                //Check if there are any errors and exceptions.
                if (CheckForError(dataContent))
                {
                    //There are errors.
                    errorMessage = dataContent;
                }
                else
                {
                    fldObj = DralaTiaManager.GetFolderObjectFromXML(dataContent, (isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod));
                } 
            }
            catch (Exception ex)
            {
                fldObj = null;
                throw new Exception("Unable to retrieve folder structure", ex);
            }

            return fldObj;
        }

        /// <summary>
        /// Tries to access a top-level folder to see if the web site has access to the file system
        /// </summary>
        /// <param name="folderIndex">Top Level Index</param>
        /// <returns>True if the top level can be accessed. False if not</returns>
        /// <remarks>We don't care what the content of the directory is, it ether returns an error or it doesn't</remarks>
        public static bool CheckWebAccess(
            string sessionHost,
            string sessionUser,
            int folderIndex,
            out string errorMessage)
        {
            bool returnValue = false;
            try
            {
                errorMessage = string.Empty;
                // Only the success or failure of the lookup matters. The folder content that comes
                // back is never parsed.
                String dataContent = PSWSWebService.GetFolderByIndex(sessionHost, sessionUser, folderIndex);
                //Check if there are any errors and exceptions.
                if (CheckForError(dataContent))
                {
                    //There are errors.
                    errorMessage = dataContent;
                    returnValue = false;
                }
                else
                {
                    returnValue = true;
                } 
            }
            catch (Exception ex)
            {
                returnValue = false;
                // A transport or XML failure is thrown rather than reported as false. A false
                // return therefore always comes with an error string.
                throw new Exception("Unable to retrieve folder by index", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Gets a folder's information by the folder index.
        /// </summary>
        /// <param name="isMFP">if set to <c>true</c> [is MFP].</param>
        /// <param name="sessionHost">The session host.</param>
        /// <param name="sessionUser">The session user.</param>
        /// <param name="folderIndex">Top Level Index</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        public static FolderObject GetFolderByIndex(
            bool isMFP,
            string sessionHost,
            string sessionUser,
            int folderIndex,
            out string errorMessage)
        {
            FolderObject fldObj = null;
            try
            {
                errorMessage = string.Empty;
                String dataContent = PSWSWebService.GetFolderByIndex(sessionHost, sessionUser, folderIndex);
                //Check if there are any errors and exceptions.
                if (CheckForError(dataContent))
                {
                    //There are errors.
                    errorMessage = dataContent;
                }
                else
                {
                    fldObj = DralaTiaManager.GetFolderObjectFromXML(dataContent, (isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod));
                } 
            }
            catch (Exception ex)
            {
                fldObj = null;
                throw new Exception("Unable to retrieve folder by index", ex);
            }
            return fldObj;
        }

        /// <summary>
        /// Gets the sub folders of a folder by passing in the parent folder's index and 
        /// by specifying how many levels of sub tree you would like to retrieve.
        /// </summary>
        /// <param name="isMFP">if set to <c>true</c> [is MFP].</param>
        /// <param name="sessionHost"></param>
        /// <param name="sessionUser"></param>
        /// <param name="parentFolderIndex">Index of the folder.</param>
        /// <param name="errorMessage">Error message if any.</param>
        /// <returns></returns>
        public static FolderObject GetSubFolders(
            bool isMFP, 
            string sessionHost,
            string sessionUser,
            int parentFolderIndex,
            out string errorString)
        {
            FolderObject folderOjb = null;
            try
            {
                errorString = string.Empty;
                // This follows the same contract as GetAllFolders. A reply the error check flags
                // goes back raw in errorString with a null result, and UserProfile must be
                // present.
                String dataContent = PSWSWebService.GetSubFolders(sessionHost, sessionUser, parentFolderIndex);
                //Check if there are any errors and exceptions.
                if (CheckForError(dataContent))
                {
                    //There are errors.
                    errorString = dataContent;
                }
                else
                {
                    folderOjb = DralaTiaManager.GetFolderObjectFromXML(dataContent, (isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod));
                } 
            }
            catch (Exception ex)
            {
                folderOjb = null;
                throw new Exception("Unable to retrieve sub folders", ex);
            }

            return folderOjb;
        }


        public static FolderObject GetFileListForFolder(
            bool isMFP,
            string sessionHost,
            string sessionUser,
            int folderIndex,
            out string errorString)
        {
            FolderObject fldObj =null;
            try
            {
                errorString = string.Empty;
                // This follows the same reply handling as GetAllFolders, with the error text
                // returned in errorString.
                string dataContent = PSWSWebService.GetFileListForFolder(sessionHost, sessionUser, folderIndex);
                //Check if there are any errors and exceptions.
                if (CheckForError(dataContent))
                {
                    //There are errors.
                    errorString = dataContent;
                }
                else
                {
                    fldObj = DralaTiaManager.GetFolderObjectFromXML(dataContent, (isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod));
                }
            }
            catch (Exception ex)
            {
                fldObj = null;
                throw new Exception("Unable to retrieve files list", ex);
            }

            return fldObj ;

        }

        public static FolderObject GetFileProperties(
            bool isMFP,
            string sessionHost,
            string sessionUser,
            string fileName,
            int parentFolderIndex,
            out string errorString)
        {
            FolderObject fldObj = null;
            try
            {
                errorString = string.Empty;
                string dataContent = PSWSWebService.GetFileProperties(sessionHost, sessionUser, fileName, parentFolderIndex);
                //Check if there are any errors and exceptions.
                if (CheckForError(dataContent))
                {
                    //There are errors.
                    errorString = dataContent;
                }
                else
                {
                    fldObj = DralaTiaManager.GetFolderObjectFromXML(dataContent, (isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod));
                }
            }
            catch (Exception ex)
            {
                fldObj = null;
                throw new Exception("Unable to retrieve file properties", ex);
            }
            return fldObj;
        }

        public static FolderObject SearchForFiles(
            bool isMFP,
            string sessionHost,
            string sessionUser,
            SearchCriteria searchCriteria,
            bool includeSubFolders,
            int folderIndex, 
            string fileName,
            DateTime modifiedFrom,
            DateTime modifiedTo,
            out string errorString)
        {
            FolderObject fldObj =null;
            try
            {
                errorString = string.Empty;
                // Every search argument is passed straight to the web service. This method checks
                // none of them, including the modifiedFrom/modifiedTo range.
                String dataContent = PSWSWebService.SearchForFiles(sessionHost, sessionUser,
                    searchCriteria, includeSubFolders, folderIndex, fileName, modifiedFrom, modifiedTo);
                //Check if there are any errors and exceptions.
                if (CheckForError(dataContent))
                {
                    //There are errors.
                    errorString = dataContent;
                }
                else
                {
                    fldObj = DralaTiaManager.GetFolderObjectFromXML(dataContent, (isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod));
                }
            }
            catch (Exception ex)
            {
                fldObj = null;
                throw new Exception("Unable to retrieve search results", ex);
            }
            return fldObj;

        }

        /// <summary>
        /// Search for new files by passing in the search criteria.
        /// </summary>
        /// <param name="newFilesPeriod">Period in days from today to include as new files.</param>
        /// <param name="includeSubFolders">search all sub folders.</param>
        /// <param name="folderIndex">Index of the folder.</param>
        /// <param name="errorMessage">error message if any.</param>
        public static FolderObject SearchForNewFiles(
            bool isMFP,
            string sessionHost,
            string sessionUser,
            bool includeSubFolders, 
            int folderIndex,
            int newFilesPeriod,
            out string errorString)
        {
            FolderObject fldObj = null;
            try
            {
                errorString = string.Empty;
                // newFilesPeriod only goes into the query. The FolderObject conversion below still
                // takes its period from the user profile.
                String dataContent = PSWSWebService.SearchForNewFiles(sessionHost, sessionUser,
                     includeSubFolders, folderIndex, newFilesPeriod);
                //Check if there are any errors and exceptions.
                if (CheckForError(dataContent))
                {
                    //There are errors.
                    errorString = dataContent;
                }
                else
                {
                    fldObj = DralaTiaManager.GetFolderObjectFromXML(dataContent, (isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod));
                } 
            }
            catch (Exception ex)
            {
                fldObj = null;
                throw new Exception("Unable to retrieve new files' search results", ex);
            }
            return fldObj;
        }

        /// <summary>
        /// Create a sub directory.
        /// </summary>
        /// <param name="isMFP">if set to <c>true</c> [is MFP].</param>
        /// <param name="subFolderName">Name of the sub folder.</param>
        /// <param name="parentFolderIndex">Index of the parent folder.</param>
        /// <returns>A FolderObject that contains a newley created directory.</returns>
        public static FolderObject CreateSubFolder(
            bool isMFP,
            string sessionHost,
            string sessionUser,
            string subFolderName,
            int parentFolderIndex,
            out string errorString)
        {
            FolderObject fldObj = null;
            try
            {
                errorString = string.Empty;
                // Any error reply from the service goes back as the error string, and no
                // FolderObject is built from it.
                String dataContent = PSWSWebService.CreateSubFolder(sessionHost, sessionUser, subFolderName, parentFolderIndex);
                //Check if there are any errors and exceptions.
                if (CheckForError(dataContent))
                {
                    //There are errors.
                    errorString = dataContent;
                }
                else
                {
                    fldObj = DralaTiaManager.GetFolderObjectFromXML(dataContent, (isMFP ? UserProfile.MFPNewFileTimePeriod : UserProfile.NewFileTimePeriod));
                } 
            }
            catch (Exception ex)
            {
                fldObj = null;
                throw new Exception("Unable to create sub folder", ex);
            }
            return fldObj;
        }
         
        /// <summary>
        /// Gets the feedback.
        /// </summary>
        /// <param name="strInput">The STR input.</param>
        /// <returns></returns>
        private static String GetFeedback(String strInput)
        {
            String strFeedback = String.Empty;
            try
            {
                TcpClient tcpClient = new TcpClient();
                tcpClient.Connect(strHostName_, nPort_);

                NetworkStream ns = tcpClient.GetStream();
                // ASCII encoding turns every non-ASCII character into '?' in both directions, so
                // the exchange only carries 7-bit text intact.
                Byte[] bytesSent = Encoding.ASCII.GetBytes(strInput);
                ns.Write(bytesSent, 0, bytesSent.Length);

                // This is the size of each read, not a limit on the message. Replies longer than
                // this are put together across loop passes.
                Byte[] bytesReceived = new Byte[MAX_IN_BUFFER_LENGTH];
                Boolean flag = true;
                while (flag)
                {
                    Int32 bytes = ns.Read(bytesReceived, 0, bytesReceived.Length);
                    // A zero-byte read means the peer closed the stream, so the loop ends with
                    // whatever text arrived, even without the end marker.
                    if (bytes == 0)
                        break;
                    String strTemp = Encoding.ASCII.GetString(bytesReceived, 0, bytes);

                    // the end of message may have begun in the previous read
                    int carry = Math.Min(strFeedback.Length, END_OF_MESSAGE.Length - 1);
                    // Moves up to END_OF_MESSAGE.Length - 1 trailing chars (6 for "$#EOM#$") from
                    // the gathered text back in front of this read, so a marker split across two
                    // reads is still found. Example: earlier reads gave "abc$#E" and this read is
                    // "OM#$xyz". Then carry = 6, strTemp becomes "abc$#EOM#$xyz" and strFeedback
                    // becomes "". The marker is at index 3, so "abc" is kept and "xyz" is dropped.
                    strTemp = strFeedback.Substring(strFeedback.Length - carry) + strTemp;
                    strFeedback = strFeedback.Substring(0, strFeedback.Length - carry);
 
                    if (strTemp.Contains(END_OF_MESSAGE))
                    {
                        int index = strTemp.IndexOf(END_OF_MESSAGE);
                        // Contains has already confirmed the marker, so IndexOf cannot give -1
                        // here. Everything from the marker on is discarded, and so is anything the
                        // peer sent after it.
                        if (index != -1)
                        {
                            strTemp = strTemp.Substring(0,index);
                            flag = false;
                        }
                    }
                    strFeedback += strTemp;
                }
                ns.Close();
                tcpClient.Close();
            }
            catch (Exception ex)
            {
                // Any connect, write or read failure is turned into the string from
                // PrepareErrorMessage rather than thrown to the caller.
                strFeedback = PrepareErrorMessage(ex);
            }

            return strFeedback;
        }

        /// <summary>
        /// Preparses the error message.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        public static string PrepareErrorMessage(Exception ex)
        {
            return string.Empty;
        }


        /// <summary>
        /// Checks for error.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <returns></returns>
        public static bool CheckForError(string xmlData)
        {
            try
            {
                // A missing or empty reply counts as an error, and the caller gets it back as the
                // error string.
                if (xmlData == null || xmlData == string.Empty)
                    return true;

                XmlDocument doc = new XmlDocument();
                // With no resolver set, DTDs and external entities named in the reply are never
                // fetched.
                doc.XmlResolver = null;
                // Malformed XML makes LoadXml throw. That exception is rethrown below, and the
                // broker methods' catch blocks wrap it in their "Unable to ..." exceptions.
                doc.LoadXml(xmlData);
                // Success means only this: the root is an element whose name is not exactly
                // "exceptions". The test is case-sensitive.
                if ((doc.DocumentElement != null) &&
                    (doc.DocumentElement.NodeType == XmlNodeType.Element) &&
                    (doc.DocumentElement.Name != "exceptions"))
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // This is reached only when the root element is named "exceptions" or is missing.
            return true;
        }

        /// <summary>
        /// Extracts the exception information from an xml data.
        /// </summary>
        /// <param name="XMLData">The XML data.</param>
        /// <returns></returns>
        public static Exception[] ExtractExceptionInformation(string XMLData)
        {
            Exception[] exceptionArray = null;
            try
            {
                // A null or empty input gives null, the same result as XML that holds no
                // exceptions.
                if (XMLData == null || XMLData == string.Empty)
                    return null;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                XmlElement exceptionsElem = null;

                doc.LoadXml(XMLData);
                // This root-name match ignores case, unlike the one in CheckForError.
                if ((doc.DocumentElement != null) && 
                    (String.Compare(doc.DocumentElement.Name, "exceptions", true) == 0))
                {
                    exceptionsElem = doc.DocumentElement;
                }

                //if the xml doesn't contain any errors return null
                if (exceptionsElem == null)
                    return null;

                //retrieve all pwsws errors
                XmlNodeList exceptionsList = exceptionsElem.SelectNodes("./ExceptionInformation");
                if (exceptionsList != null && exceptionsList.Count > 0)
                {
                    // The array is sized by the count of ExceptionInformation nodes, not by how
                    // many of them end up parsed.
                    exceptionArray = new Exception[exceptionsList.Count];

                    //traverse all errors nodes and retrieve infroamtion about each
                    int arrayIndex = 0;
                    foreach (XmlNode exceptionNode in exceptionsList)
                    {
                        if (exceptionNode.NodeType == XmlNodeType.Element)
                        {
                            XmlNode addInfoNode = ((XmlElement)exceptionNode).SelectSingleNode("./AdditionalInformationProperty");
                            if (addInfoNode == null || (addInfoNode != null && addInfoNode.NodeType != XmlNodeType.Element))
                                addInfoNode = null;

                            XmlNode exceptionRootNode = ((XmlElement)exceptionNode).SelectSingleNode("./Exception");
                            if (exceptionRootNode != null && exceptionRootNode.NodeType == XmlNodeType.Element)
                            {
                                try
                                {
                                    // ParseExceptionElement reports its result by throwing. The
                                    // exception caught here is the parsed exception and not a
                                    // failure.
                                    ParseExceptionElement((XmlElement)exceptionRootNode, (XmlElement)addInfoNode);
                                }
                                catch (Exception ex)
                                {
                                    // arrayIndex advances only when an exception is stored.
                                    // Entries with no Exception child leave trailing slots null,
                                    // so the array may hold nulls at its end.
                                    exceptionArray[arrayIndex++] = ex;
                                }
                            }

                        }
                    }
                    return exceptionArray;
                }
            }
            catch
            {
                // Any XML or XPath failure here also gives null, so callers cannot tell bad input
                // from "no exceptions".
                return null;
            }

            return null;
        }

         /// <summary>
        /// Parses the exception element.
        /// </summary>
        /// <param name="exceptionElem">The exception elem.</param>
        /// <param name="additionalInfoElem">The additional info elem.</param>
        public static void ParseExceptionElement(XmlElement exceptionElem, XmlElement additionalInfoElem)
        {
            // Whenever exceptionElem is not null this method always ends in a throw. Each
            // Exception element becomes a thrown exception, and nested elements become its
            // InnerException chain.
            try
            {
                if (exceptionElem != null)
                {
                    //get exception type
                    int exceptionType = -1;
                    string exceptionTypeName = string.Empty;
                    if (exceptionType == -1)
                    {
                        if (exceptionElem.HasAttribute("ExceptionType"))
                        {
                            exceptionTypeName = exceptionElem.GetAttribute("ExceptionType");
                            // The match is by substring, and the first hit wins. For example
                            // "CalteNor.PSWSFatalException" gives index 4. The index picks the
                            // case in the switches below, so the order of ExceptionTypes must stay
                            // in step with them.
                            for (int i = 0; i < ExceptionTypes.Length; i++)
                            {
                                if (exceptionTypeName.Contains(ExceptionTypes[i]))
                                {
                                    exceptionType = i;
                                    break;
                                }
                            }
                        }
                    }
                    else
                        exceptionType = -1;

                    //get message
                    string exMessage = "Unknown Error";
                    // This default applies when the element has no Message attribute.
                    if (exceptionElem.HasAttribute("Message"))
                        exMessage = exceptionElem.GetAttribute("Message");

                    // Nested Exception children are parsed recursively. Only the first element
                    // child has any effect, because its throw leaves the loop through the catch.
                    XmlNodeList exceptionRootList = exceptionElem.SelectNodes("./Exception");
                    if (exceptionRootList != null && exceptionRootList.Count > 0)
                    {
                        foreach (XmlNode exceptionNode in exceptionRootList)
                        {
                            if (exceptionNode.NodeType == XmlNodeType.Element)
                            {
                                XmlNode addInfoNode = ((XmlElement)exceptionNode).SelectSingleNode("./AdditionalInformationProperty");
                                if (addInfoNode == null || (addInfoNode != null && addInfoNode.NodeType != XmlNodeType.Element))
                                    addInfoNode = null;

                                try
                                {
                                    ParseExceptionElement((XmlElement)exceptionNode, (XmlElement)addInfoNode);
                                }
                                catch (Exception ex)
                                {
                                    // The nested exception becomes the InnerException of an
                                    // exception of this level's type.
                                    switch (exceptionType)
                                    {
                                        case 0: throw new PSWSInfoException(exMessage, ex);
                                        case 1: throw new PSWSProcException(exMessage, ex);
                                        case 2: throw new PSWSBlockException(exMessage, ex);
                                        case 3: throw new PSWSWarningException(exMessage, ex);
                                        case 4: throw new PSWSFatalException(exMessage, ex);
                                        // An unrecognised or missing type gives a plain Exception
                                        // with the type name in brackets. For example type
                                        // "IOError" with message "Disk full" gives "[IOError]Disk
                                        // full", and a missing type gives "[]Disk full".
                                        default: throw new Exception("[" + exceptionTypeName + "]" + exMessage, ex);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //This is the last exception
                        switch (exceptionType)
                        {
                            case 0: throw new PSWSInfoException(exMessage);
                            case 1: throw new PSWSProcException(exMessage);
                            case 2: throw new PSWSBlockException(exMessage);
                            case 3: throw new PSWSWarningException(exMessage);
                            case 4: throw new PSWSFatalException(exMessage);
                            default: throw new Exception("[" + exceptionTypeName + "]" + exMessage);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Every exception built above goes out through this rethrow.
                throw ex;
            }
        }
        #endregion implementation

        #region data
        //*************************NETWORK VARIABLE********************************/
        private static int nPort_ = 1503;
        private static string strHostName_ = "localhost";
        private static int MAX_IN_BUFFER_LENGTH = 2048;
        /// <summary>
        /// Replies sent over the socket must end with this marker. Its first appearance ends the
        /// message, so the payload itself cannot contain it.
        /// </summary>
        private static string END_OF_MESSAGE = "$#EOM#$";
        /// <summary>
        /// This single web service proxy is shared by every request and thread in the application.
        /// </summary>
        private static PSWShareWebService.PSWShareWebService PSWSWebService = new PSWShareWebService.PSWShareWebService();

        //Browser information.
        public const string SESSIONNAMEFORBROWSER = "_BrowserType";
        //Session key name for the exception.
        public const string SESSIONNAMEFORERROR = "_LastError";
        //Session key name for logging in user.
        public const string SESSIONNAMEFORUSER = "_UserFullName";
        //Session key name for the host or IP that the user inputs.
        public const string SESSIONNAMEFORHOSTIP = "_HostIPAddress";
        //Session key name for the internal query string.
        public const string SESSIONNAMEFORINTERNALQUERYSTRING = "_PrevPageURL";
        //Session key name for the authenticator id.
        public const string SESSIONNAMEFORAUTHENTICATOR = "_Authenticator";
        //Session key name for the internal session id.
        public const string SESSIONNAMEFORINTERNALSESSIONID = "_InternalSessionID";
        //Session key name for the thumbnail temp directory.
        public const string SESSIONNAMEFORTHUMBNAILTEMPDIR = "_ThumbNailTempDir";
        /// <summary>
        /// This is the prefix for the temporary thumbnail directory whose name is stored under
        /// SESSIONNAMEFORTHUMBNAILTEMPDIR.
        /// </summary>
        public const string THUMBNAILTEMPDIRPREFIX = "thmbTemp";
        //Session key name for the user object
        public const string SESSIONNAMEFORUSERPROFILE = "_PSWSUserProfile";
        //Session key name for storing the previous page's URL.
        public const string SESSIONNAMEFORPREVIOUSPAGE = "_PreviousPSWSPage";
        //Session key name for storing the resource assistant object.
        public const string SESSIONNAMEFORRESOURCEASSISTANT = "_ResourceAsstnt";
        //Session key name for the current culture name.
        public const string SESSIONNAMEFORCULTURENAME = "_CurrCultureName";

        //Session key name for the current navigation stack.
        public const string SESSIONNAMEFORCURRENTPAGE = "_NavCurrentPage";
        //Session key name for the current postback state.
        public const string SESSIONNAMEFORPOSTBACKSTATE = "_PostBackState";
        //Session key name for the current postback state id count.
        public const string SESSIONNAMEFORPOSTBACKCOUNT = "_PostBackCount";
        //Session key name for the current postback state id.
        public const string SESSIONNAMEFORCURRENTSTATEID = "_CurrentStateID";
        //Session key name for the current postback state page.
        public const string SESSIONNAMEFORCURRENTSTATEPAGE = "_CurrentStatePage";
        public const string SESSIONPASSWORDFORUSER = "_UserPassword";

        // Image size information
        public const string LARGE_LOCKED_ICON_PATH = @"~/Images/LargeLock.gif";
        /// <summary>
        /// The medium icon is 3/4 of the large one on both sides (144/192 and 204/272). The small
        /// one is about 45% (86/192 and 123/272).
        /// </summary>
        public const int LARGE_LOCKED_ICON_WIDTH = 192;       // px
        public const int LARGE_LOCKED_ICON_HEIGHT = 272;      // px

        public const string MEDIUM_LOCKED_ICON_PATH = @"~/Images/MediumLock.gif";
        public const int MEDIUM_LOCKED_ICON_WIDTH = 144;       // px
        public const int MEDIUM_LOCKED_ICON_HEIGHT = 204;      // px

        public const string SMALL_LOCKED_ICON_PATH = @"~/Images/SmallLock.gif";
        public const int SMALL_LOCKED_ICON_WIDTH = 86;       // px
        public const int SMALL_LOCKED_ICON_HEIGHT = 123;      // px

        // Default Thumbnail images
        public const string DEFAULT_MEDIUM_THUMBNAIL_ICON_PATH = @"~/Images/DefaultTNMedium.bmp";
        public const string DEFAULT_SMALL_THUMBNAIL_ICON_PATH = @"~/Images/DefaultTNSmall.bmp";
        public const string DEFAULT_LARGE_THUMBNAIL_ICON_PATH = @"~/Images/DefaultTNLarge.bmp";

        
        ///<summary>
        ///Navigation Parameters
        ///</summary>
        public const string LOGIN_NAVIGATION_TOKEN = "";
        public const string DETAILS_NAVIGATION_TOKEN = "PSWS_Nav_Details";
        public const string PREFERENCE_NAVIGATION_TOKEN = "PSWS_Nav_Preference";
        public const string VERSION_NAVIGATION_TOKEN = "PSWS_Nav_Version";
        public const string NAVERROR_NAVIGATION_TOKEN = "PSWS_Nav_NavError";
        public const string ERROR_NAVIGATION_TOKEN = "PSWS_Nav_Error";


        /// <summary>
        /// Each position here is the case number used by the switches in ParseExceptionElement (0
        /// Info to 4 Fatal). Reordering these names changes which exception type is thrown.
        /// </summary>
        private static string[] ExceptionTypes = new string[] { "PSWSInfoException", "PSWSProcException", "PSWSBlockException", "PSWSWarningException", "PSWSFatalException" };

        #endregion data
    }
}
