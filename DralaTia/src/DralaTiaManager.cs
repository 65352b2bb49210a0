using System;
using System.Xml;


namespace DralaTia
{
	/// <summary>
	/// This class manages the process of loading a physical file system from the XML storage.
	/// </summary>
	public class DralaTiaManager
	{
		/// <summary>
		/// The private constructor stops instances from being created, so the class is used only
		/// through its static methods.
		/// </summary>
		private DralaTiaManager(){}

		/// <summary>
		/// This function gets the root FolderObject from the specified XML representation.
		/// </summary>
		/// <returns>FolderObject</returns>
		public static FolderObject GetFolderObjectFromXML(string strXML, int newFilePeriod)
		{
			FolderObject rootFolder = null;
			
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, DTDs and external entities referenced by the input are not
				// fetched while loading.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(strXML);			
				if(xmlDoc.ChildNodes.Count==0)
					throw new Exception("Folder elements could not be found in the input XML");
				
				if(xmlDoc.DocumentElement.NodeType!=XmlNodeType.Element)
				{
					throw new Exception("The input XML does not contain a valid root element");
				}

				XmlElement rootElement = xmlDoc.DocumentElement;
				
				// The period is handed to the root folder before DeSerialize, so it is set before
				// any content is read.
				rootFolder = new FolderObject(newFilePeriod);
				rootFolder.DeSerialize(rootElement);
			}
			catch(Exception ex)
			{
				rootFolder = null;
				// Any failure, including malformed XML, is rethrown wrapped with the cause as
				// InnerException. The method never returns null.
				throw new Exception("Getting folder object from XML failed",ex);
			}

			return rootFolder;
		}

		/// <summary>
		/// This function gets the root FileObject from the specified XML representation.
		/// </summary>
		/// <returns>FileObject</returns>
		public static FileObject GetFileObjectFromXML(string strXML, int newFilePeriod)
		{
			FileObject rootFile = null;
			
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(strXML);			
				if(xmlDoc.ChildNodes.Count==0)
					throw new Exception("Folder elements could not be found in the input XML");
				
				if(xmlDoc.DocumentElement.NodeType!=XmlNodeType.Element)
				{
					throw new Exception("The input XML does not contain a valid root element");
				}

				XmlElement rootElement = xmlDoc.DocumentElement;
				
				// The root file is created with a null first argument.
				rootFile = new FileObject(null, newFilePeriod);
				rootFile.DeSerialize(rootElement);
			}
			catch(Exception ex)
			{
				rootFile = null;
				throw new Exception("Getting file object from XML failed",ex);
			}

			return rootFile;		
		}
	}
}
