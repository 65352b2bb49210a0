/*
 * Turns each public request into a text job token, sends it over TCP to a listener on the
 * configured host at port 1503, and returns the reply text up to an end-of-message marker. Each
 * public method takes a fresh ticket from GetNewJobTicket and passes a job number and its
 * arguments to a ProcessJob overload. That overload packs the arguments into a StringCollection
 * for the generic overload, which frames the token with FrameJobToken and sends it with
 * GetTheJobDone. The two search methods work differently: they fetch a folder tree as XML through
 * GetAllFoldersByIndex, load it into a FolderObject and search it in this process. Failures in the
 * public methods are rethrown as a PSWSFatalException that carries the instance's session ID and
 * the call's ticket.
 */
using System;
using System.Text;
using System.Configuration;
using System.Net.Sockets;
using System.Xml;
using DralaTia;
using System.Collections.Specialized;
using CalteNor;

namespace PSWShareWebService
{
    /// <summary>
    /// One instance keeps one session ID for its whole lifetime and puts it in every exception it
    /// raises. Each job opens and closes its own connection, so no connection outlives a call.
    /// </summary>
    public class JobManager
    {
        #region Private Members

        // default port
        private int nPort_ = 1503;  // PSWS listening on default port 1503

        // default server name
        private string strHostName_ = "localhost";

        // for every request - job manager will assign a job session ID
        private string jobManagerID_ = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// The ID is a new GUID's text with its four dashes removed, which leaves 32 hex digits. If
        /// building it fails, the thrown exception carries the field's initial empty value.
        /// </summary>
        public JobManager()
        {
            try
            {
                // job session ID will be fixed till the job manager object is alive
                jobManagerID_ = Guid.NewGuid().ToString().Replace("-", "");

            }
            catch (Exception ex)
            {
                throw new PSWSFatalException(jobManagerID_, "Failed to intiate Job Manager", ex);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the ID fixed by the constructor; the same value is the first argument of the
        /// PSWSFatalException instances this class throws with IDs.
        /// </summary>
        public string JobSessionID
        {
            get { return jobManagerID_; }
        }

        /// <summary>
        /// Bytes taken per network read. Decoding 2048 bytes of UTF-16, plus at most one byte
        /// carried over, yields about 1024 chars, so a char buffer of the same length is never
        /// overrun.
        /// </summary>
        private static int MAX_IN_BUFFER_LENGTH = 2048;
        /// <summary>
        /// The reply must end with this marker. Reading stops at its first occurrence, and anything
        /// after it in that read is dropped. Its 7 characters set the carry of 6 characters kept
        /// back between reads.
        /// </summary>
        private static string PSWS_END_OF_MESSAGE = "$#EOM#$";

        // tokens
        private static string PSWS_JOB_ID_START_TOKEN = "$#";
        /// <summary>
        /// Together with the start token and a three-digit job number, these frame the ID part,
        /// e.g. job 104 gives "$#104#$".
        /// </summary>
        private static string PSWS_JOB_ID_END_TOKEN = "#$";
        /// <summary>
        /// Host, user and ticket sit between this pair, each preceded by the delimiter, e.g.
        /// "[$@/srv/bob/&lt;ticket&gt;@$]".
        /// </summary>
        private static string PSWS_JOB_INFO_START_TOKEN = "[$@";
        private static string PSWS_JOB_INFO_END_TOKEN = "@$]";
        /// <summary>
        /// Written once before each of the three info fields, so the info part has a delimiter
        /// straight after its start token.
        /// </summary>
        private static string PSWS_JOB_INFO_DELIMITER = "/";
        /// <summary>
        /// The parameters follow the info part inside this pair, each preceded by the delimiter,
        /// e.g. "[$^/7/a.txt^$]". A job sent with a null list has no such part at all.
        /// </summary>
        private static string PSWS_JOB_PARAM_START_TOKEN = "[$^";
        private static string PSWS_JOB_PARAM_END_TOKEN = "^$]";
        /// <summary>
        /// FrameJobParametersToken rejects any parameter that contains this delimiter or the
        /// parameter end token.
        /// </summary>
        private static string PSWS_JOB_PARAM_DELIMITER = "/";
        /// <summary>
        /// Digits reserved for the job number. FrameJobIDToken pads with the 000 format, and 101 to
        /// 108 fill all three digits.
        /// </summary>
        private static int PSWS_JOB_ID_LEN = 3;

        // jobs
        private static int PSWS_GET_ALL_FOLDERS = 101;
        /// <summary>
        /// These job numbers go into the ID part of the token. Each public method that calls
        /// ProcessJob sends one of them, and both searches go through 106.
        /// </summary>
        private static int PSWS_GET_FOLDER_BY_INDEX = 102;
        /// <summary>
        /// Sent with the parent folder index first and the file name second.
        /// </summary>
        private static int PSWS_GET_FILE_PROPERTIES = 103;
        private static int PSWS_GET_FILE_LIST_FOR_INDEX = 104;
        private static int PSWS_GET_SUBFOLDERS = 105;
        private static int PSWS_GET_ALL_FOLDERS_BY_INDEX = 106;
        /// <summary>
        /// Sent with the parent index first and the new folder's name second.
        /// </summary>
        private static int PSWS_CREATE_SUB_FOLDER = 107;
        private static int PSWS_GET_FOLDER_STRUCTURE = 108;

        // empty search list
        private static string EMPTY_SEARCH_LIST = "<search></search>";

        // properties
        private int PSWS_JOB_ID_START_TOKEN_LEN { get { return PSWS_JOB_ID_START_TOKEN.Length; } }
        private int PSWS_JOB_ID_END_TOKEN_LEN { get { return PSWS_JOB_ID_END_TOKEN.Length; } }
        private int PSWS_JOB_INFO_START_TOKEN_LEN { get { return PSWS_JOB_INFO_START_TOKEN.Length; } }
        private int PSWS_JOB_INFO_END_TOKEN_LEN { get { return PSWS_JOB_INFO_END_TOKEN.Length; } }
        private int PSWS_JOB_INFO_DELIMITER_LEN { get { return PSWS_JOB_INFO_DELIMITER.Length; } }
        private int PSWS_JOB_PARAM_START_TOKEN_LEN { get { return PSWS_JOB_PARAM_START_TOKEN.Length; } }
        private int PSWS_JOB_PARAM_END_TOKEN_LEN { get { return PSWS_JOB_PARAM_END_TOKEN.Length; } }
        private int PSWS_JOB_PARAM_DELIMITER_LEN { get { return PSWS_JOB_PARAM_DELIMITER.Length; } }
        /// <summary>
        /// Length of the whole ID part: 2 + 3 + 2 = 7 characters, as in "$#101#$".
        /// </summary>
        private int PSWS_JOB_TOKEN_LEN { get { return PSWS_JOB_ID_START_TOKEN_LEN + PSWS_JOB_ID_LEN + PSWS_JOB_ID_END_TOKEN_LEN; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sends job 101 with the single parameter "1", so the token ends in "[$^/1^$]". The reply
        /// text is returned exactly as read, up to the end marker.
        /// </summary>
        public string GetAllFolders(string sessionHost, string sessionUser)
        {
            string strFolderObjects = string.Empty;

            // A new ticket is made for each call. It goes both into the token and into the
            // wrapping exception, which ties a failure to the job that was sent.
            string jobTicket = GetNewJobTicket();

            try
            {
                // The integer argument picks the one-integer overload, which turns 1 into a
                // one-item parameter list.
                strFolderObjects = ProcessJob(
                    sessionHost,
                    sessionUser,
                    jobTicket,
                    PSWS_GET_ALL_FOLDERS,
                    1);
            }
            catch (Exception ex)
            {
                // Errors from framing, connecting or reading arrive here already wrapped two or
                // more times, so the root cause sits several InnerException levels down.
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to get all folders", ex);
            }

            return strFolderObjects;
        }

        /// <summary>
        /// Sends job 108 with the same fixed parameter "1" that GetAllFolders uses.
        /// </summary>
        public string GetFolderStructure(string sessionHost, string sessionUser)
        {
            string strFolderStructure = string.Empty;

            string jobTicket = GetNewJobTicket();

            try
            {
                strFolderStructure = ProcessJob(
                    sessionHost,
                    sessionUser,
                    jobTicket,
                    PSWS_GET_FOLDER_STRUCTURE,
                    1);
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to get folder structure", ex);
            }

            return strFolderStructure;
        }

        /// <summary>
        /// Sends job 106 with the folder index as its only parameter. Both search methods call this
        /// to fetch the tree they search.
        /// </summary>
        public string GetAllFoldersByIndex(string sessionHost, string sessionUser, int folderIndex)
        {
            string strFolderObjects = string.Empty;

            string jobTicket = GetNewJobTicket();

            try
            {
                strFolderObjects = ProcessJob(
                    sessionHost,
                    sessionUser,
                    jobTicket,
                    PSWS_GET_ALL_FOLDERS_BY_INDEX,
                    folderIndex);
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to get all folders", ex);
            }

            return strFolderObjects;
        }

        /// <summary>
        /// Sends job 102 with the folder index as its only parameter.
        /// </summary>
        public string GetFolderByIndex(string sessionHost, string sessionUser, int folderIndex)
        {
            string strFolderObject = string.Empty;

            string jobTicket = GetNewJobTicket();

            try
            {
                strFolderObject = ProcessJob(
                    sessionHost,
                    sessionUser,
                    jobTicket,
                    PSWS_GET_FOLDER_BY_INDEX,
                    folderIndex);
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to get folder by index", ex);
            }

            return strFolderObject;
        }

        /// <summary>
        /// Sends job 105 with the parent's index as its only parameter.
        /// </summary>
        public string GetSubFolders(string sessionHost, string sessionUser, int parentFolderIndex)
        {
            string strFolderObjects = string.Empty;

            string jobTicket = GetNewJobTicket();

            try
            {
                strFolderObjects = ProcessJob(
                    sessionHost,
                    sessionUser,
                    jobTicket,
                    PSWS_GET_SUBFOLDERS,
                    parentFolderIndex);
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to get sub folders", ex);
            }

            return strFolderObjects;
        }

        /// <summary>
        /// Sends job 104 with the folder index as its only parameter.
        /// </summary>
        public string GetFileListForFolder(string sessionHost, string sessionUser, int folderIndex)
        {
            string strFilesInFolder = string.Empty;

            string jobTicket = GetNewJobTicket();

            try
            {
                strFilesInFolder = ProcessJob(
                    sessionHost,
                    sessionUser,
                    jobTicket,
                    PSWS_GET_FILE_LIST_FOR_INDEX,
                    folderIndex);
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to get files list for folder", ex);
            }

            return strFilesInFolder;
        }

        /// <summary>
        /// Sends job 103 with the index first and the name second, e.g. index 7 and "a.txt" give
        /// "[$^/7/a.txt^$]". A name containing "/" is rejected before any connection is made, and a
        /// null name fails in that same check because Contains is called on it.
        /// </summary>
        public string GetFileProperties(string sessionHost, string sessionUser,
            string fileName, int parentFolderIndex)
        {
            string strFileProperties = string.Empty;

            string jobTicket = GetNewJobTicket();

            try
            {
                strFileProperties = ProcessJob(
                    sessionHost,
                    sessionUser,
                    jobTicket,
                    PSWS_GET_FILE_PROPERTIES,
                    parentFolderIndex, fileName);
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to get file properties", ex);
            }

            return strFileProperties;
        }

        /// <summary>
        /// Fetches the tree under folderIndex as XML and searches it locally. The result is the
        /// search XML if the root element is "folder", the fetched XML unchanged if the root is
        /// "exceptions", and "&lt;search&gt;&lt;/search&gt;" for any other root.
        /// </summary>
        public string SearchForFiles(string sessionHost, string sessionUser,
            SearchCriteria searchCriteria, bool includeSubFolders,
            int folderIndex, string fileName,
            DateTime modifiedFrom, DateTime modifiedTo)
        {
            // This default is returned when the fetched root is neither "folder" nor "exceptions".
            string strFilesFound = EMPTY_SEARCH_LIST;

            // This ticket only labels errors here; the fetch below takes its own ticket inside
            // GetAllFoldersByIndex.
            string jobTicket = GetNewJobTicket();

            try
            {
                // can not use search over network - we have to de-serialize the folder object

                // get all folders form the specified location
                // this will allow us to get one specific folder
                // and deseralize it
                string strAllFoldersXml = GetAllFoldersByIndex(sessionHost, sessionUser, folderIndex);

                // de-serialize the folder object - so that
                // we can search in it . if the folder object is not 
                // de-serialized then we can not search in it
                // search is performed on a folder object
                XmlDocument xmlDoc = new XmlDocument();
                // An empty or malformed reply makes LoadXml throw, and that exception ends in the
                // catch below.
                xmlDoc.LoadXml(strAllFoldersXml);

                if (xmlDoc.DocumentElement != null &&
                    xmlDoc.DocumentElement.Name == "folder")
                {
                    // The constructor argument is 0 here, while SearchForNewFiles passes its
                    // period.
                    FolderObject objFolderObject = new FolderObject(0); // search, no need of period

                    // this will initialize all folder properties from Xml 
                    // and will make us ready to perform search
                    if (objFolderObject.DeSerialize(xmlDoc.DocumentElement))
                    {
                        // we dont need the data for this folder object
                        // so free it
                        strAllFoldersXml = string.Empty;
                        xmlDoc = null;

                        // Note : folder index doesnt matter as we have read only one folder
                        // so file index values will always start from "0000" by default
                        XmlDocument objSearchList =
                            objFolderObject.SearchForFiles(searchCriteria, includeSubFolders,
                                                            folderIndex, fileName,
                                                            modifiedFrom, modifiedTo);

                        // A null result from the folder search becomes an exception rather than
                        // the default empty list.
                        if (objSearchList != null)
                        {
                            strFilesFound = objSearchList.OuterXml;
                            objSearchList = null;
                        }
                        else
                        {
                            // handle failure
                            throw new PSWSFatalException(jobManagerID_, jobTicket, "Search failed on folder object");
                        }
                    }
                    else
                    {
                        // handle failure
                        throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to de-serialize folder object");
                    }
                }
                else if (xmlDoc.DocumentElement != null &&
                         xmlDoc.DocumentElement.Name == "exceptions")
                {
                    // there was exception, 
                    // gotta play safe - send it to parent
                    strFilesFound = strAllFoldersXml;
                }
            }
            catch (Exception ex)
            {
                // Failures from the nested fetch are already PSWSFatalExceptions and are wrapped
                // once more here.
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to search for files", ex);
            }

            return strFilesFound;
        }

        /// <summary>
        /// Follows the same flow as SearchForFiles. The difference is that the period is checked
        /// first and is passed both to the FolderObject constructor and to its SearchForNewFiles
        /// call.
        /// </summary>
        public string SearchForNewFiles(string sessionHost, string sessionUser,
            bool includeSubFolders,
            int folderIndex, int newFilesPeriod)
        {
            string strFilesFound = EMPTY_SEARCH_LIST;

            string jobTicket = GetNewJobTicket();

            try
            {
                // Zero is accepted; only a negative period stops the method before any network
                // call.
                if (newFilesPeriod < 0)
                {
                    // Thrown without IDs, then caught below and rewrapped with the session ID and
                    // ticket.
                    throw new PSWSFatalException("Invalid new files period");
                }

                // can not use search over network - we have to de-serialize the folder object

                // get all folders form the specified location
                // this will allow us to get one specific folder
                // and deseralize it
                string strAllFoldersXml = GetAllFoldersByIndex(sessionHost, sessionUser, folderIndex);

                // de-serialize the folder object - so that
                // we can search in it . if the folder object is not 
                // de-serialized then we can not search in it
                // search is performed on a folder object
                XmlDocument xmlDoc = new XmlDocument();
                // An empty or malformed reply makes LoadXml throw into the catch below.
                xmlDoc.LoadXml(strAllFoldersXml);

                if (xmlDoc.DocumentElement != null &&
                    xmlDoc.DocumentElement.Name == "folder")
                {
                    // Unlike the plain search, the FolderObject is built with the requested
                    // period.
                    FolderObject objFolderObject = new FolderObject(newFilesPeriod); 

                    // this will initialize all folder properties from Xml 
                    // and will make us ready to perform search
                    if (objFolderObject.DeSerialize(xmlDoc.DocumentElement))
                    {
                        // we dont need the data for this folder object
                        // so free it
                        xmlDoc = null;

                        // Note : folder index doesnt matter as we have read only one folder
                        // so file index values will always start from "0000" by default
                        XmlDocument objSearchList = objFolderObject.SearchForNewFiles(
                                                           includeSubFolders,
                                                           folderIndex, newFilesPeriod);

                        // A null search result is turned into an exception instead of returning
                        // the empty list.
                        if (objSearchList != null)
                        {
                            strFilesFound = objSearchList.OuterXml;
                            objSearchList = null;
                        }
                        else
                        {
                            // handle failure
                            throw new PSWSFatalException(jobManagerID_, jobTicket, "Search failed on folder object");
                        }
                    }
                    else
                    {
                        // handle failure
                        throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to de-serialize folder object");
                    }
                }
                else if (xmlDoc.DocumentElement != null &&
                         xmlDoc.DocumentElement.Name == "exceptions")
                {
                    // there was exception, 
                    // gotta play safe - send it to parent
                    strFilesFound = strAllFoldersXml;
                }
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to search for New files", ex);
            }

            return strFilesFound;
        }

        /// <summary>
        /// Sends job 107 with the parent index first and the new name second. A name containing "/"
        /// or "^$]" is rejected before connecting. Whatever text the listener replies is returned
        /// unchanged.
        /// </summary>
        public string CreateSubFolder(string sessionHost, string sessionUser,
            string subFolderName, int parentFolderIndex)
        {
            string strSubFolderObjects = string.Empty;

            string jobTicket = GetNewJobTicket();

            try
            {
                strSubFolderObjects = ProcessJob(
                    sessionHost,
                    sessionUser,
                    jobTicket,
                    PSWS_CREATE_SUB_FOLDER,
                    parentFolderIndex, subFolderName);
            }
            catch (Exception ex)
            {
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to create sub folder", ex);
            }

            return strSubFolderObjects;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Opens one TCP connection per job and writes the token as UTF-16 little-endian bytes. It
        /// then reads until the end-of-message marker and returns the text before it. A connection
        /// that ends before the marker counts as an error, not a short reply, and the connection is
        /// closed on every path.
        /// </summary>
        private string GetTheJobDone(string jobTicket, string jobToken)
        {
            string strOutBuffer = string.Empty;
            NetworkStream objNetworkStream = null;
            TcpClient objTcpClient = null;

            try
            {
                // get the host name
                try
                {
                    // A missing or empty key, or any error while reading configuration, falls back
                    // to localhost. The result is stored in the instance field and read again on
                    // every job.
                    string strTemp = ConfigurationManager.AppSettings["hostname"];

                    if (strTemp != null && strTemp != string.Empty)
                    {
                        strHostName_ = strTemp;
                    }
                    else
                    {
                        // not configured - gotta play with local host
                        strHostName_ = "localhost";
                    }

                }
                catch
                {
                    // dont throw
                    // not configured
                    // gotta play with local host
                    strHostName_ = "localhost";
                }

                // create socket to connect
                objTcpClient = new TcpClient();

                try
                {
                    // The port comes from the field initializer, 1503; only the host can be
                    // configured.
                    objTcpClient.Connect(strHostName_, nPort_);
                }
                catch (SocketException exSocket)
                {
                    // A SocketException, such as a refused connection, gets its own message,
                    // separate from other connect failures.
                    throw new PSWSFatalException(jobManagerID_, jobTicket,
                        "(PSWShare Web UI) Proxy is down", exSocket);
                }
                catch (Exception ex)
                {
                    throw new PSWSFatalException(jobManagerID_, jobTicket,
                        "(PSWShare Web UI) Failed to connect to proxy", ex);
                }

                // write to the stream
                objNetworkStream = objTcpClient.GetStream();

                // prepare the stream
                Byte[] outData = Encoding.Unicode.GetBytes(jobToken);

                // now write the data
                if (objNetworkStream.CanWrite)
                {
                    // The whole token is written in one call, with no length prefix and nothing
                    // after it.
                    objNetworkStream.Write(outData, 0, outData.Length);
                }
                else
                {
                    throw new PSWSFatalException(jobManagerID_, jobTicket,
                        "(PSWShare Web UI) Failed to communicate with proxy");
                }

                // read the whole data

                byte[] inBuffer = new byte[MAX_IN_BUFFER_LENGTH];
                bool bReading = true;
                // Running count of the bytes received across all reads.
                int nTotalLength = 0;
                // a character split between two reads is kept by the decoder until its second byte comes
                Decoder objDecoder = Encoding.Unicode.GetDecoder();
                char[] inChars = new char[MAX_IN_BUFFER_LENGTH];

                // Each pass decodes one read and moves up to six trailing characters of the stored
                // text in front of it. This way a marker split across two reads is still found.
                while (bReading)
                {
                    int nLength = 0;

                    if (objNetworkStream.CanRead)
                    {
                        // A read may return fewer bytes than the buffer holds, and each chunk is
                        // handled whatever its size.
                        nLength = objNetworkStream.Read(inBuffer, 0, inBuffer.Length);
                    }
                    else
                    {
                        throw new PSWSFatalException(jobManagerID_, jobTicket,
                            "(PSWShare Web UI) Failed to communicate with proxy");
                    }

                    // Zero means the peer closed the stream. Without this check the loop would
                    // keep reading zero bytes forever.
                    if (nLength == 0)
                    {
                        // connection closed before the end of message
                        throw new PSWSFatalException(jobManagerID_, jobTicket,
                            "(PSWShare Web UI) Failed to communicate with proxy");
                    }

                    nTotalLength += nLength;

                    // GetChars returns how many chars it produced, and that count bounds the new
                    // string.
                    string strTemp = new string(inChars, 0, objDecoder.GetChars(inBuffer, 0, nLength, inChars, 0));

                    // the end of message may have begun in the previous read
                    int nCarry = Math.Min(strOutBuffer.Length, PSWS_END_OF_MESSAGE.Length - 1);
                    // E.g. with stored text "abc$#EO" and a new chunk "M#$x", the carry is 6. So
                    // "bc$#EO" moves over, giving "bc$#EOM#$x", where the marker is found at index
                    // 2.
                    strTemp = strOutBuffer.Substring(strOutBuffer.Length - nCarry) + strTemp;
                    // Removes those same characters from the stored text so they are not appended
                    // twice.
                    strOutBuffer = strOutBuffer.Substring(0, strOutBuffer.Length - nCarry);

                    if (strTemp.Contains(PSWS_END_OF_MESSAGE))
                    {
                        // end of job

                        // remove PSWS_END_OF_MESSAGE
                        int endLoc = strTemp.IndexOf(PSWS_END_OF_MESSAGE);
                        if (endLoc != -1)
                        {
                            // Text after the marker in this chunk, like the "x" above, is dropped.
                            strTemp = strTemp.Substring(0, endLoc);
                            bReading = false;
                        }

                        strOutBuffer += strTemp;
                    }
                    else
                    {
                        strOutBuffer += strTemp;
                    }
                }


            }
            catch (Exception ex)
            {
                // Every failure above is wrapped again under this message, including the ones that
                // already carry more specific messages.
                throw new PSWSFatalException(jobManagerID_, jobTicket, "Failed to process job", ex);
            }
            finally
            {
                // free the resources
                if (objNetworkStream != null)
                {
                    // The stream is closed before the client that owns it.
                    objNetworkStream.Close();
                    objNetworkStream.Dispose();
                    objNetworkStream = null;
                }

                if (objTcpClient != null)
                {
                    objTcpClient.Close();
                }

                objTcpClient = null;
            }

            // This line is reached only after the marker was found, because every other way out of
            // the loop throws.
            return strOutBuffer;
        }

        // no params
        private string ProcessJob(string sessionHost, string sessionUser, string jobTicket, int jobID)
        {
            string strResult = string.Empty;

            // Passing null makes FrameJobToken leave out the parameter part entirely. An empty
            // list would be different: it would still send "[$^^$]".
            try
            {
                // get the result
                strResult = ProcessJob(sessionHost, sessionUser, jobTicket, jobID, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return strResult;
        }

        // 1 integer param
        private string ProcessJob(string sessionHost, string sessionUser,
                            string jobTicket, int jobID, int folderIndex)
        {
            string strResult = string.Empty;

            try
            {
                // add parameters
                StringCollection objParams = new StringCollection();
                // A negative index goes out with its minus sign, e.g. -3 as "-3", which passes the
                // delimiter check.
                objParams.Add(folderIndex.ToString());

                // get the result
                strResult = ProcessJob(sessionHost, sessionUser, jobTicket, jobID, objParams);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return strResult;
        }

        // 1 stringparam and 1 integer param
        private string ProcessJob(string sessionHost, string sessionUser,
            string jobTicket, int jobID, int folderIndex, string fileName)
        {
            string strResult = string.Empty;

            try
            {
                // add parameters
                StringCollection objParams = new StringCollection();
                // The index is always the first parameter and the name the second; the listener
                // gets them in this order.
                objParams.Add(folderIndex.ToString());
                objParams.Add(fileName);

                // get the result
                strResult = ProcessJob(sessionHost, sessionUser, jobTicket, jobID, objParams);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return strResult;
        }

        // 3 string params
        private string ProcessJob(string sessionHost, string sessionUser,
            string jobTicket, int jobID, string domainName, string userName, string password)
        {
            string strResult = string.Empty;

            try
            {
                // add parameters
                StringCollection objParams = new StringCollection();
                // The three values are sent in this order. Any of them containing "/" or "^$]" is
                // rejected when the token is framed.
                objParams.Add(domainName);
                objParams.Add(userName);
                objParams.Add(password);

                // get the result
                strResult = ProcessJob(sessionHost, sessionUser, jobTicket, jobID, objParams);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return strResult;
        }

        // generic method
        private string ProcessJob(string sessionHost, string sessionUser,
                                    string jobTicket, int jobID, StringCollection parameters)
        {
            string strResult = string.Empty;

            try
            {
                // create the job token
                string strJobToken = FrameJobToken(sessionHost, sessionUser, jobTicket, jobID, parameters);

                // get the job done
                strResult = GetTheJobDone(jobTicket, strJobToken);
            }
            catch (Exception ex)
            {
                // Wrapped as a plain Exception, so callers receive a non-PSWS exception with the
                // PSWS one inside it.
                throw new Exception("Failed to process job", ex);
            }

            return strResult;
        }

        /// <summary>
        /// Joins the ID part with the parameter part when parameters is not null. E.g. job 102,
        /// index 4 gives "$#102#$[$@/srv/bob/&lt;ticket&gt;@$][$^/4^$]".
        /// </summary>
        private string FrameJobToken(string sessionHost, string sessionUser,
                                        string jobTicket, int jobID, StringCollection parameters)
        {
            string strJobToken = string.Empty;

            try
            {
                strJobToken = FrameJobIDToken(sessionHost, sessionUser, jobTicket, jobID);

                if (parameters != null)
                {
                    strJobToken += FrameJobParametersToken(parameters);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to create Job token", ex);
            }

            return strJobToken;
        }

        /// <summary>
        /// Builds the job-number part and then the info part. The 000 format only pads, so a job
        /// number above 999 would print more than three digits.
        /// </summary>
        private string FrameJobIDToken(string sessionHost, string sessionUser,
                                        string jobTicket, int jobID)
        {
            string strJobIDToken = string.Empty;

            try
            {
                // frame the ID token
                strJobIDToken = string.Format("{0}{1:000}{2}",
                                    PSWS_JOB_ID_START_TOKEN,
                                    jobID,
                                    PSWS_JOB_ID_END_TOKEN);

                // null check for userName
                if (sessionUser == null)
                {
                    // A null user becomes empty text, leaving two delimiters in a row, e.g.
                    // "[$@/srv//<ticket>@$]". sessionHost is not checked, but string.Format writes
                    // a null argument as empty text anyway.
                    sessionUser = string.Empty;
                }

                if (jobTicket == null)
                {
                    jobTicket = string.Empty;
                }

                // frame the ID properties token
                string strIDPropertiesToken = string.Format("{0}{1}{2}{1}{3}{1}{4}{5}",
                                PSWS_JOB_INFO_START_TOKEN,
                                PSWS_JOB_INFO_DELIMITER,
                                sessionHost,
                                sessionUser,
                                jobTicket,
                                PSWS_JOB_INFO_END_TOKEN);

                // append job properties to the ID token
                strJobIDToken += strIDPropertiesToken;
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to create Job ID token", ex);
            }

            return strJobIDToken;
        }

        /// <summary>
        /// Puts the delimiter before each parameter, so "7" and "a.txt" give "[$^/7/a.txt^$]", and
        /// an empty collection gives "[$^^$]".
        /// </summary>
        private string FrameJobParametersToken(StringCollection parameters)
        {
            string strParamToken = string.Empty;

            try
            {
                strParamToken = PSWS_JOB_PARAM_START_TOKEN;

                // Parameters are checked in order. Those before a rejected one are already
                // appended, but the throw discards the whole token.
                foreach (string param in parameters)
                {
                    // the proxy would read such a parameter as other parameters than those meant
                    if (param.Contains(PSWS_JOB_PARAM_DELIMITER) || param.Contains(PSWS_JOB_PARAM_END_TOKEN))
                        throw new ArgumentException("Invalid job parameter " + param);

                    strParamToken = strParamToken + PSWS_JOB_PARAM_DELIMITER + param;
                }

                strParamToken += PSWS_JOB_PARAM_END_TOKEN;
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to create Job Parameters token", ex);
            }

            return strParamToken;
        }

        /// <summary>
        /// Each call returns a new GUID's 32 hex digits with the dashes removed, or empty text if
        /// creating it fails. An empty ticket leaves nothing between the last delimiter and "@$]".
        /// </summary>
        private string GetNewJobTicket()
        {
            string strTicket = string.Empty;

            try
            {
                strTicket = Guid.NewGuid().ToString().Replace("-", "");
            }
            catch
            {
                strTicket = string.Empty;
            }

            return strTicket;
        }

        #endregion
    }
}
