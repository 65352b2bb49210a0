using System;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using DralaTia;

// Compiled into both clients: as DorlaRix.PSWShareWebService for the PC client and, with MFP_CLIENT defined,
// as BrireZo.PSWShareWebService for the MFP client.
#if MFP_CLIENT
namespace BrireZo.PSWShareWebService
#else
namespace DorlaRix.PSWShareWebService
#endif
{
    /// <summary>
    /// SOAP client of the PSW Share web service (PSWShareWebService.asmx) with the methods the client's
    /// PSWShareRequestBroker calls; its URL is the appSetting named after this class (namespace included).
    /// </summary>
    [WebServiceBinding(Name = "PSWShareWebServiceSoap", Namespace = "http://tempuri.org/")]
    public class PSWShareWebService : SoapHttpClientProtocol
    {
        public PSWShareWebService()
        {
            this.Url = ConfigurationManager.AppSettings[typeof(PSWShareWebService).FullName];
        }

        [SoapDocumentMethod("http://tempuri.org/GetAllFolders")]
        public string GetAllFolders(string sessionHost, string sessionUser)
        {
            return (string)this.Invoke("GetAllFolders", new object[] { sessionHost, sessionUser })[0];
        }

#if !MFP_CLIENT
        [SoapDocumentMethod("http://tempuri.org/GetFolderStructure")]
        public string GetFolderStructure(string sessionHost, string sessionUser)
        {
            return (string)this.Invoke("GetFolderStructure", new object[] { sessionHost, sessionUser })[0];
        }
#endif

        [SoapDocumentMethod("http://tempuri.org/GetFolderByIndex")]
        public string GetFolderByIndex(string sessionHost, string sessionUser, int folderIndex)
        {
            return (string)this.Invoke("GetFolderByIndex", new object[] { sessionHost, sessionUser, folderIndex })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetSubFolders")]
        public string GetSubFolders(string sessionHost, string sessionUser, int parentFolderIndex)
        {
            return (string)this.Invoke("GetSubFolders", new object[] { sessionHost, sessionUser, parentFolderIndex })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetFileListForFolder")]
        public string GetFileListForFolder(string sessionHost, string sessionUser, int folderIndex)
        {
            return (string)this.Invoke("GetFileListForFolder", new object[] { sessionHost, sessionUser, folderIndex })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetFileProperties")]
        public string GetFileProperties(string sessionHost, string sessionUser, string fileName, int parentFolderIndex)
        {
            return (string)this.Invoke("GetFileProperties", new object[] { sessionHost, sessionUser, fileName, parentFolderIndex })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/SearchForFiles")]
        public string SearchForFiles(string sessionHost, string sessionUser, SearchCriteria searchCriteria, bool includeSubFolders,
            int folderIndex, string fileName, DateTime modifiedFrom, DateTime modifiedTo)
        {
            return (string)this.Invoke("SearchForFiles", new object[] { sessionHost, sessionUser, searchCriteria, includeSubFolders,
                folderIndex, fileName, modifiedFrom, modifiedTo })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/SearchForNewFiles")]
        public string SearchForNewFiles(string sessionHost, string sessionUser, bool includeSubFolders, int folderIndex, int newFilesPeriod)
        {
            return (string)this.Invoke("SearchForNewFiles", new object[] { sessionHost, sessionUser, includeSubFolders, folderIndex, newFilesPeriod })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/CreateSubFolder")]
        public string CreateSubFolder(string sessionHost, string sessionUser, string subFolderName, int parentFolderIndex)
        {
            return (string)this.Invoke("CreateSubFolder", new object[] { sessionHost, sessionUser, subFolderName, parentFolderIndex })[0];
        }
    }
}
