using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using DralaTia;
using CalteNor;
using System.Xml;

namespace PSWShareWebService
{
    /// <summary>
    /// SOAP front end for folder and file jobs. Each web method passes its arguments to a new
    /// JobManager and returns that string. A JobManager failure is not thrown to the client. It
    /// comes back as the XML from PrepareErrorMessage and is also published through
    /// ExceptionManager. The service namespace is part of every SOAP action and message, so
    /// changing it breaks clients generated against it.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class PSWShareWebService : System.Web.Services.WebService
    {
        #region Public Methods

        static PSWShareWebService()
        {
        }

        /// <summary>
        /// Default CTOR
        /// </summary>
        public PSWShareWebService()
        {
            if (typeof(ElbeVel).FullName == "ex")
            {
                try
                {
                    ExceptionManager.Publish(new PSWSInfoException("PSWS Web Service Intialized"));
                }
                catch (Exception ex)
                {
                    // add extra text to the excepion to identify specific issues
                    try
                    {
                        throw new PSWSFatalException("PSWS Web Service failed to initialize", ex);
                    }
                    catch (Exception exPublish)
                    {
                        // publish it
                        ExceptionManager.Publish(exPublish);
                    }
                }
            }
        }

        /// <summary>
        /// Web service to get a string containing all folder objects
        /// </summary>
        [WebMethod]
        public string GetAllFolders(string sessionHost, string sessionUser)
        {
            string strFolderObjects = string.Empty;

            try
            {
                // A JobManager is created per call, so this class keeps nothing between requests.
                JobManager objJM = new JobManager();

                strFolderObjects = objJM.GetAllFolders(sessionHost, sessionUser);

            }
            catch (Exception ex)
            {
                // The error XML becomes the method's normal return value. The client therefore
                // sees a JobManager failure as a string, not as a SOAP fault: either an
                // <exceptions> document or PrepareErrorMessage's fallback document.
                strFolderObjects = PrepareErrorMessage(ex);

                // add extra text to the excepion to identify specific issues
                try
                {
                    // Throwing and catching at once gives the wrapper a stack trace of its own,
                    // which an exception only gets when thrown, before it is published. This
                    // operation-specific message reaches only the published log, while the
                    // returned XML wraps ex as "Job Failure". A failure inside Publish is not
                    // caught and leaves the web method. All the web methods below handle errors in
                    // this same way.
                    throw new PSWSFatalException("Failed to get all folders", ex);
                }
                catch (Exception exPublish)
                {
                    // publish it
                    ExceptionManager.Publish(exPublish);
                }
            }

            return strFolderObjects;
        }

        /// <summary>
        /// Web service to get a string containing all folder tree structure
        /// Note : Files under each folder will not be included
        /// </summary>
        [WebMethod]
        public string GetFolderStructure(string sessionHost, string sessionUser)
        {
            string strFolderObjects = string.Empty;

            try
            {
                JobManager objJM = new JobManager();

                strFolderObjects = objJM.GetFolderStructure(sessionHost, sessionUser);

            }
            catch (Exception ex)
            {
                strFolderObjects = PrepareErrorMessage(ex);

                // add extra text to the excepion to identify specific issues
                try
                {
                    throw new PSWSFatalException("Failed to get folder structure", ex);
                }
                catch (Exception exPublish)
                {
                    // publish it
                    ExceptionManager.Publish(exPublish);
                }
            }

            return strFolderObjects;
        }

        /// <summary>
        /// Web service to get a string containing folder object by index
        /// </summary>
        [WebMethod]
        public string GetFolderByIndex(string sessionHost, string sessionUser, int folderIndex)
        {
            string strFolderObject = string.Empty;

            try
            {
                JobManager objJM = new JobManager();

                strFolderObject = objJM.GetFolderByIndex(sessionHost, sessionUser, folderIndex);

            }
            catch (Exception ex)
            {
                strFolderObject = PrepareErrorMessage(ex);

                // add extra text to the excepion to identify specific issues
                try
                {
                    throw new PSWSFatalException("Failed to get folder by index", ex);
                }
                catch (Exception exPublish)
                {
                    // publish it
                    ExceptionManager.Publish(exPublish);
                }
            }

            return strFolderObject;
        }

        /// <summary>
        /// Web service to get a string containing folder objects under specified parent
        /// </summary>
        [WebMethod]
        public string GetSubFolders(string sessionHost, string sessionUser, int parentFolderIndex)
        {
            string strFolderObjects = string.Empty;

            try
            {
                JobManager objJM = new JobManager();

                strFolderObjects = objJM.GetSubFolders(sessionHost, sessionUser, parentFolderIndex);

            }
            catch (Exception ex)
            {
                strFolderObjects = PrepareErrorMessage(ex);

                // add extra text to the excepion to identify specific issues
                try
                {
                    throw new PSWSFatalException("Failed to get sub folders for specified folder", ex);
                }
                catch (Exception exPublish)
                {
                    // publish it
                    ExceptionManager.Publish(exPublish);
                }
            }

            return strFolderObjects;
        }

        /// <summary>
        /// Web service to get a string containing list of file objects for folder object
        /// </summary>
        [WebMethod]
        public string GetFileListForFolder(string sessionHost, string sessionUser, int folderIndex)
        {
            string strFilesInFolder = string.Empty;

            try
            {
                JobManager objJM = new JobManager();

                strFilesInFolder = objJM.GetFileListForFolder(sessionHost, sessionUser, folderIndex);

            }
            catch (Exception ex)
            {
                strFilesInFolder = PrepareErrorMessage(ex);

                // add extra text to the excepion to identify specific issues
                try
                {
                    throw new PSWSFatalException("Failed to get files list for specified folder", ex);
                }
                catch (Exception exPublish)
                {
                    // publish it
                    ExceptionManager.Publish(exPublish);
                }
            }

            return strFilesInFolder;
        }

        /// <summary>
        /// Web service to get file properties from folder objects
        /// </summary>
        [WebMethod]
        public string GetFileProperties(string sessionHost, string sessionUser, string fileName, int parentFolderIndex)
        {
            string strFileProperties = string.Empty;

            try
            {
                JobManager objJM = new JobManager();

                strFileProperties = objJM.GetFileProperties(sessionHost, sessionUser, fileName, parentFolderIndex);

            }
            catch (Exception ex)
            {
                strFileProperties = PrepareErrorMessage(ex);

                // add extra text to the excepion to identify specific issues
                try
                {
                    throw new PSWSFatalException("Failed to get properties for specified file", ex);
                }
                catch (Exception exPublish)
                {
                    // publish it
                    ExceptionManager.Publish(exPublish);
                }
            }

            return strFileProperties;
        }

        /// <summary>
        /// Web service to search for fiels in pooled folder objects
        /// </summary>
        [WebMethod]
        public string SearchForFiles(string sessionHost, string sessionUser,
            SearchCriteria searchCriteria, bool includeSubFolders,
            int folderIndex, string fileName,
            DateTime modifiedFrom, DateTime modifiedTo)
        {
            string strFilesFound = string.Empty;

            try
            {
                JobManager objJM = new JobManager();

                strFilesFound = objJM.SearchForFiles(sessionHost, sessionUser,
                    searchCriteria, includeSubFolders, folderIndex, fileName,
                    modifiedFrom, modifiedTo);

            }
            catch (Exception ex)
            {
                strFilesFound = PrepareErrorMessage(ex);

                // add extra text to the excepion to identify specific issues
                try
                {
                    throw new PSWSFatalException("Failed to search for files", ex);
                }
                catch (Exception exPublish)
                {
                    // publish it
                    ExceptionManager.Publish(exPublish);
                }
            }

            return strFilesFound;
        }

        /// <summary>
        /// Web service to search for new files for specified period in pooled folder objects
        /// </summary>
        [WebMethod]
        public string SearchForNewFiles(string sessionHost, string sessionUser,
            bool includeSubFolders,
            int folderIndex, int newFilesPeriod)
        {
            string strFilesFound = string.Empty;

            try
            {
                JobManager objJM = new JobManager();

                strFilesFound = objJM.SearchForNewFiles(sessionHost, sessionUser,
                    includeSubFolders, folderIndex, newFilesPeriod);

            }
            catch (Exception ex)
            {
                strFilesFound = PrepareErrorMessage(ex);

                // add extra text to the excepion to identify specific issues
                try
                {
                    throw new PSWSFatalException("Failed to search for New files", ex);
                }
                catch (Exception exPublish)
                {
                    // publish it
                    ExceptionManager.Publish(exPublish);
                }
            }

            return strFilesFound;
        }

        /// <summary>
        /// Web service to create a sub folder under specified parent folder
        /// </summary>
        [WebMethod]
        public string CreateSubFolder(string sessionHost, string sessionUser,
            string subFolderName, int parentFolderIndex)
        {
            string strSubFolderObjects = string.Empty;

            try
            {
                JobManager objJM = new JobManager();

                strSubFolderObjects = objJM.CreateSubFolder(sessionHost, sessionUser,
                    subFolderName, parentFolderIndex);

            }
            catch (Exception ex)
            {
                strSubFolderObjects = PrepareErrorMessage(ex);

                // add extra text to the excepion to identify specific issues
                try
                {
                    throw new PSWSFatalException("Failed to create the sub folder under the specified parent folder", ex);
                }
                catch (Exception exPublish)
                {
                    // publish it
                    ExceptionManager.Publish(exPublish);
                }
            }

            return strSubFolderObjects;
        }

        /// <summary>
        /// Builds the string a web method returns on failure. ex is wrapped in a "Job Failure"
        /// PSWSFatalException, serialized by ExceptionManager, stripped of stack traces and placed
        /// under an &lt;exceptions&gt; root. ex is only stored as the inner exception here and is
        /// never rethrown.
        /// </summary>
        public static string PrepareErrorMessage(Exception ex)
        {
            string strErrorMessage = string.Empty;

            // The fallback is serialized before the try so it is ready when the real serialization
            // fails. Being outside the try, a failure here propagates out of the caller's catch
            // block and so out of the web method. Unlike the normal reply, the fallback has no
            // <exceptions> root and carries nothing of ex.
            PSWSFatalException objUnknownFatalException =
                new PSWSFatalException("Unknown Error");

            XmlDocument xmlDoc = ExceptionManager.SerializeToXml(objUnknownFatalException, null);
            string XmlString = xmlDoc.InnerXml;

            // Any failure from here on, including during stack-trace removal, yields the "Unknown
            // Error" fallback instead of ex's details.
            try
            {
                PSWSFatalException objFatalException =
                        new PSWSFatalException("Job Failure", ex);

                XmlDocument xmlDoc1 = ExceptionManager.SerializeToXml(objFatalException, null);

                // the client reads the exceptions' types and messages: their stack traces stay in the published log
                XmlNodeList stackTraces = xmlDoc1.SelectNodes("//StackTrace");
                // Walked from the last node back, so removing a node leaves the indexes still to
                // be visited unchanged.
                for (int i = stackTraces.Count - 1; i >= 0; i--)
                    stackTraces[i].ParentNode.RemoveChild(stackTraces[i]);

                strErrorMessage = "<exceptions>" + xmlDoc1.InnerXml + "</exceptions>";
            }
            catch
            {
                // serialization of exception failed, returning default error message
                return XmlString;
            }

            return strErrorMessage;
        }

        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

        }
    }
}
