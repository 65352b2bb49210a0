/*
 * Appends published exception XML to an hourly log file. Publish gets the folder from
 * CreateLogDirectoryIfNotExists, which creates it and returns it with a trailing backslash. It
 * names the file by prefix and local hour, then loads that file or starts a new exceptions root.
 * It adds the incoming root element under that root and saves, wrapping any failure in one outer
 * exception.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Specialized;
using System.Xml.XPath;
using Microsoft.ApplicationBlocks.ExceptionManagement;

namespace CalteNor
{
	public class ElbeVel : IExceptionXmlPublisher
	{
		#region IExceptionXmlPublisher Members

		public void Publish( XmlDocument ExceptionInfo, NameValueCollection ConfigSettings )
		{
			try
			{
				// Default prefix, kept when filePrefix is missing or empty.
				string	LogFilePrefix = "ZENRIVIA";
				string	FileName = string.Empty;
				string	localPath = string.Empty;
				string	filePrefix = string.Empty;
				DateTime DTNow;

				if(ConfigSettings != null)
				{
					localPath = ConfigSettings["logPath"];
					// A missing logPath key yields an empty folder, so the file is written
					// relative to the working directory.
					localPath = this.CreateLogDirectoryIfNotExists(localPath);
					filePrefix = ConfigSettings["filePrefix"];
					if(filePrefix != null && filePrefix != string.Empty)
						LogFilePrefix = filePrefix;
				}
				DTNow = DateTime.Now;
				// The stamp is year, abbreviated month name, day, underscore and hour, so all
				// exceptions in the same local hour share one file.
				FileName = string.Format("{0}{1}{2}.xml",localPath , LogFilePrefix, DTNow.ToString("yyyyMMMdd_HH"));
				XmlDocument xmlExcepDoc = new XmlDocument();

				if(File.Exists(FileName))
				{
					// Load the existing file
					xmlExcepDoc.Load(FileName);
					if(xmlExcepDoc.DocumentElement != null)
					{
						if(xmlExcepDoc.DocumentElement.NodeType == XmlNodeType.Element)
						{
							if(string.Compare(xmlExcepDoc.DocumentElement.Name,"exceptions",true)!=0)
							{
								throw ( new Exception("Exception XML is invalid or corrupted"));							
							}

						}
						else
							throw(new Exception("Exception XML is invalid or corrupted"));
					}
					else
						throw(new Exception("Exception XML is invalid or corrupted"));

				}
				else
				{
					XmlElement xmlExcRoot;

					xmlExcRoot = xmlExcepDoc.CreateElement("exceptions");
					xmlExcepDoc.AppendChild(xmlExcRoot);
				}

				// Finally add the exception XML.
				xmlExcepDoc.DocumentElement.InnerXml += ExceptionInfo.DocumentElement.OuterXml;

				xmlExcepDoc.Save(FileName);
			}
			catch(Exception ex)
			{
				throw(new Exception("Unable to publish to XML",ex));
			}
		}

		#endregion

		private string CreateLogDirectoryIfNotExists(string dirPath)
		{
			string retPath = string.Empty;

			try
			{
				if(dirPath == null)
					return string.Empty;

				dirPath = dirPath.Trim();
				// For C:\Logs\App the parts are C:, Logs and App; the loop then creates C:\Logs\
				// and C:\Logs\App\ and returns the latter.
				string[] parts = dirPath.Split(new char[]{'\\'});
				if(parts.Length > 0)
				{
					string drivePath = parts[0].Trim();
					if(drivePath != "")
					{
						// A first part without a colon gets a leading backslash, so it becomes a
						// folder at the current drive root and is created there.
						if(!drivePath.EndsWith(":"))
						{
							drivePath = "\\" + drivePath;
							if(!Directory.Exists(drivePath))
								Directory.CreateDirectory(drivePath);
						}
						if(!drivePath.EndsWith("\\"))
							drivePath += "\\";
						retPath = drivePath;
					}
					else
					{
						retPath = "\\";
					}

					if(parts.Length > 1)
					{
						for(int i = 1; i < parts.Length; i++)
						{
							string dirName = parts[i];
							retPath = retPath + dirName + "\\";
							if(!Directory.Exists(retPath))
								Directory.CreateDirectory(retPath);
						}
					}

				}
				else
				{
					string tempPath = "\\"+dirPath;
					if(!Directory.Exists(tempPath))
					{
						Directory.CreateDirectory(tempPath);
					}
					retPath = tempPath;

				}
			}
			catch(Exception ex)
			{
				retPath = string.Empty;
				throw ex;
			}

			return retPath;
		}

	}
}
