/*
 * Holds one node of a folder tree that is loaded from nested 'folder' and 'file' XML elements, and
 * turns that tree back into XML documents, a DataTable of files and file search results.
 * DeSerialize fills the scalar fields from attributes, then builds child FolderObject and
 * FileObject instances recursively and collects each file's thumbnail. The XML exports and the
 * file-list gathering walk aryFiles_ and arySubFolders_ recursively and skip subfolders whose IDs
 * are in restrictedFolderIDs, while GetFolderByIndex searches every folder. DeSerialize has to run
 * on a freshly constructed instance before the other methods, since they only read what it loaded.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using System.Data;
using System.Collections;

namespace DralaTia
{
	/// <summary>
	/// Each instance is one folder: its children live in arySubFolders_ and its files in aryFiles_,
	/// and DeSerialize fills both.
	/// </summary>
	[Serializable] public class FolderObject
	{
		/// <summary>
		/// Values outside 1 to 31 leave daysToCountAsNew_ at its default of 7, so 0 or 45 give 7
		/// while 14 gives 14; DeSerialize later hands the period to every child folder and file it
		/// creates.
		/// </summary>
		public FolderObject(int newFilePeriod)
		{
			if(newFilePeriod >= 1 && newFilePeriod <= 31)
				daysToCountAsNew_ = newFilePeriod;
		}

		#region Properties
		public int FolderID { get { return this.folderID_; } }
		public string FolderName { get { return  this.folderName_; } }
		public bool DefaultFolder { get { return  this.defaultFolder_; } }
		public int ParentFolderID { get { return  this.parentFolderID_; } }
		public bool Shared { get { return  this.shared_; } }
		public int Color { get { return  this.color_; } }
		public int TotalFiles { get { return  this.totalFiles_; } }
		public string Path { get { return  this.path_; } }
		/// <summary>
		/// Returns the same path_ value as Path; no relative form is computed.
		/// </summary>
		public string relativePath { get { return  this.path_; } }
		public System.DateTime CreationDateTime { get { return  this.creationDateTime_; } }
		public int ChildCount { get { return  this.childCount_; } }
		public bool Display { get { return  this.display_; } }
		public int ShareType { get { return  this.shareType_; } }
		public bool IsShareCreator { get { return  this.isShareCreator_; } }
		public bool Active { get { return  this.active_; } }
		public int RedoUndoType { get { return  this.redoUndoType_; } }
		public bool OverWriteStatus { get { return  this.overWriteStatus_; } }
		public int SelFiles { get { return  this.selFiles_; } }
		public int SelDirs { get { return  this.selDirs_; } }
		public int PartSelDirs { get { return  this.partSelDirs_; } }
		public int XTOPLeft { get { return  this.xTOPLeft_; } }
		public int YTOPLeft { get { return  this.yTOPLeft_; } }
		public int LastView_Size { get { return  this.lastViewSize_; } }
		public int FolderAccessType { get { return  this.folderAccessType_; } }
		/// <summary>
		/// Counts the FileObject entries actually loaded from 'file' elements, which need not equal
		/// TotalFiles, the number read from the totalFiles attribute.
		/// </summary>
		public int FilesCount { get { return  aryFiles_.Count; } }
		/// <summary>
		/// Returns the internal list itself, so changes made through it alter this folder's
		/// children.
		/// </summary>
		public ArrayList SubFolders { get { return  this.arySubFolders_; } }
		public int SubFoldersCount { get { return  this.arySubFolders_.Count; } }
		/// <summary>
		/// The setter stores any value without the 1 to 31 check the constructor applies; child
		/// folders already built keep their own copy of the int, so only children created by a
		/// later DeSerialize see the new value.
		/// </summary>
		public int NewFilesPeriod 
		{
			get { return  this.daysToCountAsNew_; } 
			set { this.daysToCountAsNew_ = value; }
		}
		public string UserFullName { get { return  this.userFullName_; } }
		public bool UserHasFullControl { get { return this.userHasFullControl_; } }
		public bool UserCanModify { get { return this.userCanModify_; } }
		public bool UserCanRead { get { return this.userCanRead_; } }
		/// <summary>
		/// True when either the modify flag or the full-control flag read from XML is set; both are
		/// false when their attributes are absent.
		/// </summary>
		public bool UserHasModifyPermission { get { return this.UserCanModify || this.UserHasFullControl; } }
		public bool InheritedFullControl { get { return this.inheritedFullControl_; } }
		public bool InheritedModify { get { return this.inheritedModify_; } }
		public bool InheritedRead { get { return this.inheritedRead_; } }
		/// <summary>
		/// Same rule as UserHasModifyPermission, applied to the inherited flags.
		/// </summary>
		public bool UserHasInheritedModifyPermission { get { return this.InheritedModify || this.InheritedFullControl; } }
		/// <summary>
		/// Holds thumbnails of this folder's own files only, added in file order during
		/// DeSerialize; subfolder thumbnails stay in the subfolders' collections.
		/// </summary>
		public ThumbNailPDFCollection ThumbNailPDFCollection { get { return this.thumbNailPDFs_; } }
		#endregion

		#region Methods

		/// <summary>
		/// This function de-serializes the XML element for the folder into
		/// the folder object that the current instance of this object contains.
		/// </summary>
		public bool DeSerialize(XmlElement currentElem)
		{
			// Either returns true or throws. Any failure, including one in a nested child, is
			// wrapped by the catch below, so a deep error arrives as a chain of inner exceptions.
			// Fields assigned before the failure keep their new values.
			try
			{
				// A null element and an element with another name are both rejected before any
				// field is touched.
				if(null == currentElem) throw new Exception("The input XML does not contain a valid 'folder' element");
				if("folder" != currentElem.Name) throw new Exception("The input XML does not contain a valid 'folder' element");

				string s = string.Empty;
				// Required attributes (folderID, folderName, parentFolderID, shared, totalFiles,
				// path, creationDateTime, childCount, active) throw when missing; the rest are
				// optional and, when absent, leave the field at its initial value.
				if(currentElem.HasAttribute("folderID"))
				{
					s = currentElem.GetAttribute("folderID");
					int temp = 0;
					// A value that fails the TryConvert check aborts the whole load instead of
					// storing a partial number.
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp), false))
						throw new Exception("The folderID attribute is not valid");
					this.folderID_ = temp;
				}
				else
				{
					throw new Exception("The folderID attribute is not found");
				}			
		
				if(currentElem.HasAttribute("folderName"))
				{
					s = currentElem.GetAttribute("folderName");
					// When Utilities.IsEmpty reports the value as empty, the load is aborted
					// instead of storing it.
					if(Utilities.IsEmpty(s)) throw new Exception("The folderName attribute is not valid");
					this.folderName_ = s;
				}
				else
				{
					throw new Exception("The folderName attribute is not found");
				}			
		
				if(currentElem.HasAttribute("defaultFolder"))
				{
					s = currentElem.GetAttribute("defaultFolder");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp), false))
						throw new Exception("The defaultFolder attribute is not valid");
					this.defaultFolder_ = temp;
				}
		
				if(currentElem.HasAttribute("parentFolderID"))
				{
					s = currentElem.GetAttribute("parentFolderID");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp), false))
						throw new Exception("The parentFolderID attribute is not valid");
					this.parentFolderID_ = temp;
				}
				else
				{
					throw new Exception("The parentFolderID attribute is not found");
				}			

				if(currentElem.HasAttribute("shared"))
				{
					s = currentElem.GetAttribute("shared");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp), false))
						throw new Exception("The shared attribute is not valid");
					this.shared_ = temp;
				}
				else
				{
					throw new Exception("The shared attribute is not found");
				}			
		
				if(currentElem.HasAttribute("color"))
				{
					s = currentElem.GetAttribute("color");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The color attribute is not valid");
					this.color_ = temp;
				}			

				if(currentElem.HasAttribute("totalFiles"))
				{
					s = currentElem.GetAttribute("totalFiles");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp), false))
						throw new Exception("The totalFiles attribute is not valid");
					this.totalFiles_ = temp;
				}
				else
				{
					throw new Exception("The totalFiles attribute is not found");
				}			
			
				if(currentElem.HasAttribute("path"))
				{
					s = currentElem.GetAttribute("path");
					if(Utilities.IsEmpty(s)) throw new Exception("The path attribute is not valid");
					this.path_ = s;
				}
				else
				{
					throw new Exception("The path attribute is not found");
				}			
		
				if(currentElem.HasAttribute("creationDateTime"))
				{
					s = currentElem.GetAttribute("creationDateTime");
					// The Now value only initialises the out variable; after a passing check the
					// converted value is what gets stored.
					System.DateTime temp = System.DateTime.Now;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp), false))
						throw new Exception("The creationDateTime attribute is not valid");
					this.creationDateTime_ = temp;
				}
				else
				{
					throw new Exception("The creationDateTime attribute is not found");
				}	
		
				if(currentElem.HasAttribute("childCount"))
				{
					s = currentElem.GetAttribute("childCount");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp), false))
						throw new Exception("The childCount attribute is not valid");
					this.childCount_ = temp;
				}
				else
				{
					throw new Exception("The childCount attribute is not found");
				}			

				if(currentElem.HasAttribute("display"))
				{
					s = currentElem.GetAttribute("display");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The display attribute is not valid");
					this.display_ = temp;
				}
		
				if(currentElem.HasAttribute("shareType"))
				{
					s = currentElem.GetAttribute("shareType");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp, true)))
						throw new Exception("The shareType attribute is not valid");
					this.shareType_ = temp;
				}
		
				if(currentElem.HasAttribute("isShareCreator"))
				{
					s = currentElem.GetAttribute("isShareCreator");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The isShareCreator attribute is not valid");
					this.isShareCreator_ = temp;
				}

				if(currentElem.HasAttribute("active"))
				{
					s = currentElem.GetAttribute("active");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp), false))
						throw new Exception("The active attribute is not valid");
					this.active_ = temp;
				}
				else
				{
					throw new Exception("The active attribute is not found");
				}			
		
				if(currentElem.HasAttribute("redoUndoType"))
				{
					s = currentElem.GetAttribute("redoUndoType");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The redoUndoType attribute is not valid");
					this.redoUndoType_ = temp;
				}

				if(currentElem.HasAttribute("overWriteStatus"))
				{
					s = currentElem.GetAttribute("overWriteStatus");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The overWriteStatus attribute is not valid");
					this.overWriteStatus_ = temp;
				}
		
				if(currentElem.HasAttribute("selFiles"))
				{
					s = currentElem.GetAttribute("selFiles");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The selFiles attribute is not valid");
					this.selFiles_ = temp;
				}
		
				if(currentElem.HasAttribute("selDirs"))
				{
					s = currentElem.GetAttribute("selDirs");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The selDirs attribute is not valid");
					this.selDirs_ = temp;
				}

				if(currentElem.HasAttribute("partSelDirs"))
				{
					s = currentElem.GetAttribute("partSelDirs");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The partSelDirs attribute is not valid");
					this.partSelDirs_ = temp;
				}
		
				if(currentElem.HasAttribute("xTOPLeft"))
				{
					s = currentElem.GetAttribute("xTOPLeft");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The xTOPLeft attribute is not valid");
					this.xTOPLeft_ = temp;
				}

				if(currentElem.HasAttribute("yTOPLeft"))
				{
					s = currentElem.GetAttribute("yTOPLeft");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The yTOPLeft attribute is not valid");
					this.yTOPLeft_ = temp;
				}
		
				if(currentElem.HasAttribute("lastViewSize"))
				{
					s = currentElem.GetAttribute("lastViewSize");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The lastViewSize attribute is not valid");
					this.lastViewSize_ = temp;
				}
		
				if(currentElem.HasAttribute("folderAccessType"))
				{
					s = currentElem.GetAttribute("folderAccessType");
					int temp = 0;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The folderAccessType attribute is not valid");
					this.folderAccessType_ = temp;
				}

				// userFullName is optional, but when present it must pass the same emptiness check
				// as folderName and path.
				if(currentElem.HasAttribute("userFullName"))
				{
					s = currentElem.GetAttribute("userFullName");
					if(Utilities.IsEmpty(s)) throw new Exception("The userFullName attribute is not valid");
					this.userFullName_ = s;
				}

				if(currentElem.HasAttribute("userHasFullControl"))
				{
					s = currentElem.GetAttribute("userHasFullControl");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The userHasFullControl attribute is not valid");
					this.userHasFullControl_ = temp;
				}

				if(currentElem.HasAttribute("userCanModify"))
				{
					s = currentElem.GetAttribute("userCanModify");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The userCanModify attribute is not valid");
					this.userCanModify_ = temp;
				}

				if(currentElem.HasAttribute("userCanRead"))
				{
					s = currentElem.GetAttribute("userCanRead");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The userCanRead attribute is not valid");
					this.userCanRead_ = temp;
				}

				if(currentElem.HasAttribute("inheritedFullControl"))
				{
					s = currentElem.GetAttribute("inheritedFullControl");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The inheritedFullControl attribute is not valid");
					this.inheritedFullControl_ = temp;
				}

				if(currentElem.HasAttribute("inheritedModify"))
				{
					s = currentElem.GetAttribute("inheritedModify");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The inheritedModify attribute is not valid");
					this.inheritedModify_ = temp;
				}

				if(currentElem.HasAttribute("inheritedRead"))
				{
					s = currentElem.GetAttribute("inheritedRead");
					bool temp = false;
					if(!Utilities.CheckConversionError(Utilities.TryConvert(s, out temp)))
						throw new Exception("The inheritedRead attribute is not valid");
					this.inheritedRead_ = temp;
				}

				// Only direct 'folder' children are selected; deeper levels are reached because
				// each child's DeSerialize does the same.
				XmlNodeList xnlFolders = currentElem.SelectNodes("./folder");
				if(null != xnlFolders && xnlFolders.Count > 0)
				{
					foreach(XmlNode currentNode in xnlFolders)
					{
						if(currentNode.NodeType == XmlNodeType.Element)
						{
							// Each child gets the period this folder holds when DeSerialize runs,
							// so the whole subtree shares one value.
							FolderObject childFolder = new FolderObject(daysToCountAsNew_);
							// Nested DeSerialize only returns true or throws, so this condition
							// sees true; failures come through as exceptions.
							if(!(childFolder.DeSerialize((XmlElement)currentNode)))
								throw new Exception("Error de-serializing the sub folder nodes");
							// Children are appended, not replaced, so a second DeSerialize on the
							// same instance would add them again.
							arySubFolders_.Add(childFolder);
						}
					}
				}
				
				// Files are read after subfolders, and document order is kept within each list.
				XmlNodeList xnlFiles = currentElem.SelectNodes("./file");
				if(null != xnlFiles && xnlFiles.Count > 0)
				{
					foreach(XmlNode currentNode in xnlFiles)
					{
						if(currentNode.NodeType == XmlNodeType.Element)
						{
							// Each file is constructed with a reference to this folder and the
							// current new-file period.
							FileObject currentFile = new FileObject(this, daysToCountAsNew_);
							if(!(currentFile.DeSerialize((XmlElement)currentNode)))
								throw new Exception("Error de-serializing the file nodes");
							aryFiles_.Add(currentFile);

							// Files without a thumbnail return null here and are left out of
							// thumbNailPDFs_.
							ThumbNailPDF tnPDF = currentFile.ThumbNailPDF;
							if(null != tnPDF) this.thumbNailPDFs_.Add(tnPDF);
						}
					}
				}
			
			}
			catch(Exception ex)
			{
				throw new Exception("Error de-serializing the folder object", ex);
			}

			return true;
		}

		public XmlDocument GetXMLForFolderStructure()
		{
			// Produces the whole subtree below this folder through GetXML with all flags set:
			// non-restricted subfolders at every level, each with its files.
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				
				XmlElement mainElem = this.GetXML(ref xmlDoc, true, true, true);
				if(null != mainElem)
					xmlDoc.AppendChild(mainElem);
			}
			catch(Exception ex)
			{
				throw new Exception("The XML for the folder structure cannot be created", ex);
			}

			return xmlDoc;
		}

		public DataTable GetDataTable(string tableName, DralaTia.GetResourceStringDelegate resourceDelegate)
		{
			DataTable tbl = null;
			try
			{
				// Columns come from FileObject so that each file's row matches them; only this
				// folder's own files are added, not subfolder files.
				tbl = new DataTable(tableName);
				FileObject.AddColumnsToDataTable(ref tbl);

				if(null != aryFiles_ && aryFiles_.Count > 0)
				{
					foreach(FileObject file in aryFiles_)
					{
						file.AddToDataTable(ref tbl, resourceDelegate);
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception("The XML for the folder structure cannot be created", ex);
			}

			return tbl;
		}


		public XmlDocument GetXMLForFolder()
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				
				// With all flags false, GetXML returns just this folder's element with its
				// attributes, no child folders or files.
				XmlElement mainElem = this.GetXML(ref xmlDoc, false, false, false);
				if(null != mainElem)
					xmlDoc.AppendChild(mainElem);
			}
			catch(Exception ex)
			{
				throw new Exception("The XML for the folder structure cannot be created", ex);
			}

			return xmlDoc;
		}


		public XmlDocument GetXMLForFilesList()
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				// Holds this folder's files only; when there are none, GetXMLForFiles adds a blank
				// file element and marks this 'files' element with isDummy="true".
				XmlElement mainElem = xmlDoc.CreateElement("files");
				this.GetXMLForFiles(ref xmlDoc, ref mainElem);
				xmlDoc.AppendChild(mainElem);
			}
			catch(Exception ex)
			{
				throw new Exception("The XML for the folder structure cannot be created", ex);
			}

			return xmlDoc;
		}

		public XmlDocument GetXMLForAllFilesList()
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				// Gathers files from this folder and all non-restricted descendants into one flat
				// 'files' element; unlike GetXMLForFilesList, an empty result gives an empty
				// element with no dummy entry.
				XmlElement mainElem = xmlDoc.CreateElement("files");
				this.GetXMLForAllFiles(ref xmlDoc, ref mainElem);
				xmlDoc.AppendChild(mainElem);
			}
			catch(Exception ex)
			{
				throw new Exception("The XML for the folder structure cannot be created", ex);
			}

			return xmlDoc;
		}

		public FileObject GetFileByName(string fileName)
		{
			FileObject retFile = null;
			try
			{
				// Matching ignores case and the first match in load order wins; only this folder's
				// files are searched, and null means no match.
				if(aryFiles_.Count > 0)
				{
					foreach(FileObject file in aryFiles_)
					{
						if(0 == string.Compare(file.Name, fileName, true))
						{
							retFile = file;
							break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception("The file by the specified name could not be retrieved", ex);
			}

			return retFile;
		}

		public FileObject GetFileByID(int fileID)
		{
			FileObject retFile = null;
			try
			{
				// Searches this folder's files only and returns the first with that ID, or null.
				if(aryFiles_.Count > 0)
				{
					foreach(FileObject file in aryFiles_)
					{
						if(file.ID == fileID)
						{
							retFile = file;
							break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception("The file by the specified ID could not be retrieved", ex);
			}

			return retFile;
		}

		public XmlDocument GetXMLForFile(int nFileID)
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				// The folder element carries all folder attributes; at most one file is appended,
				// the first whose ID matches.
				XmlElement mainElem = this.GetXMLForCurrentElement(ref xmlDoc);
				if(null != mainElem)
				{
					foreach(FileObject file in aryFiles_)
					{
						if(file.ID == nFileID)
						{
							XmlElement fileElem = file.GetXML(ref xmlDoc);
							if(null != fileElem)
								mainElem.AppendChild(fileElem);
							else
								throw new Exception("Creation of XML for the required file failed");
							break;
						}
					}
					// When no file matches, the folder element is still appended, without
					// children, rather than throwing.
					xmlDoc.AppendChild(mainElem);
				}
				else
					throw new Exception("The XML for the current folder could not be created");
			}
			catch(Exception ex)
			{
				throw new Exception("The XML for the required file cannot be created", ex);
			}

			return xmlDoc;
		}

		public FolderObject GetFolderByIndex(int nIndex)
		{
			try
			{
				// Matches on folderID, not list position: a root with ID 1 and children with IDs 2
				// and 7 returns the child with ID 7 for nIndex 7. The search is depth-first, tests
				// each folder before its children and does not skip restricted folders.
				if(this.folderID_ == nIndex)
				{
					return this;
				}
				else
				{
					foreach(FolderObject subFolder in this.arySubFolders_)
					{
						FolderObject retFolder = subFolder.GetFolderByIndex(nIndex);
						if(null != retFolder) return retFolder;
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception("The retrieval of folder by index failed", ex);
			}

			return null;
		}

		public FolderObject GetFolderByName(string folderName)
		{
			try
			{
				// Only direct children are compared, ignoring case; this folder's own name and
				// deeper folders are not checked.
				foreach(FolderObject subFolder in this.arySubFolders_)
				{
					if(0 == string.Compare(subFolder.FolderName, folderName, true))
						return subFolder;
				}
			}
			catch(Exception ex)
			{
				throw new Exception("The retrieval of folder by index failed", ex);
			}

			return null;
		}

		public XmlDocument GetXMLForFolderByIndex(int nIndex)
		{
			XmlDocument xmlDoc = null;

			try
			{
				// Returns null, not an empty document, when no folder in the subtree has that ID.
				FolderObject xmlFolder = this.GetFolderByIndex(nIndex);
				if(null != xmlFolder)
				{
					xmlDoc = xmlFolder.GetXMLForFolderStructure();
				}
			}
			catch(Exception ex)
			{
				throw new Exception("The retrieval of folder by index failed", ex);
			}

			return xmlDoc;
		}

		/// <summary>
		/// Returns this folder's element (attributes only) with the matching files appended as
		/// unformatted file XML. Files come from this folder and, if includeSubFolders is set, from
		/// all non-restricted descendants; the name pass runs first, then the date pass adds, keeps
		/// or removes entries depending on searchCriteria.
		/// </summary>
		public XmlDocument SearchForFiles(SearchCriteria searchCriteria, bool includeSubFolders, int folderIndex, string fileName, DateTime modifiedFrom, DateTime modifiedTo)
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				XmlElement mainElem = this.GetXML(ref xmlDoc, false, false, false);
				if(null != mainElem) xmlDoc.AppendChild(mainElem);

				// fileName must not be null, since Trim is called on it directly.
				fileName = fileName.Trim();
				// For ByNameAndModifiedDates an empty name matches nothing, so the folder element
				// comes back with no files.
				if(SearchCriteria.ByNameAndModifiedDates == searchCriteria && fileName.Length == 0)
				{
					return xmlDoc;
				}

				// Both the search text and each file name are upper-cased, which makes the match
				// ignore case.
				fileName = fileName.Trim().ToUpper();

				bool starterIncludedInSearch = false;
				// '*' separates keywords that must appear in the file name in the given order;
				// without '*' the whole text must appear as a substring anywhere in the name.
				if(fileName.Contains("*")) starterIncludedInSearch = true;

				StringCollection retKeywords = new StringCollection();
				if(starterIncludedInSearch)
				{
					// Leading, trailing or doubled '*' produce empty keywords, which the match
					// loop skips; '*AB**CD' splits into '', 'AB', '', 'CD'.
					string[] temp = fileName.Split('*');
					retKeywords.AddRange(temp);
				}
				else
				{
					retKeywords.Add(fileName);
				}

				ArrayList totalFilesList = new ArrayList();
				this.GetFilesList(ref totalFilesList, includeSubFolders);

				// No files in scope means no search; the folder element is returned alone.
				if(totalFilesList.Count <= 0) return xmlDoc;

				ArrayList filteredFilesList = new ArrayList();

				//Searching for names in the files
				if(SearchCriteria.ByName == searchCriteria || SearchCriteria.ByNameAndModifiedDates == searchCriteria ||
					SearchCriteria.ByNameOrModifiedDates == searchCriteria)
				{
					//Some search strings are provided
					if(fileName != string.Empty)
					{
						// Reached only with a non-empty name, so for ByName an empty name yields
						// no files and ByNameOrModifiedDates falls back to the date pass alone.
						if(totalFilesList.Count > 0)
						{
							foreach(FileObject file in totalFilesList)
							{
								if(retKeywords.Count == 0)
								{
									filteredFilesList.Add(file);
								}
								else
								{
									// Each keyword is searched from the end of the previous match:
									// for 'AB*CD', 'XABYCD.PDF' finds AB at 1, moves lastStart to
									// 3, finds CD at 4 and matches, while 'CDAB.PDF' finds AB at
									// 2, moves to 4 and fails on CD.
									bool isFound = true;
									int lastStart = 0;
									string fileStringToTest = file.Name.Trim().ToUpper();
									for(int i = 0; i < retKeywords.Count; i++)
									{
										string testString = retKeywords[i];
										if(testString != string.Empty)
										{
											int nextStart = fileStringToTest.IndexOf(retKeywords[i], lastStart);
											if(nextStart != -1)
											{
												lastStart = nextStart + retKeywords[i].Length;
											}
											else
											{
												isFound = false;
												break;
											}
										}
									}

									if(isFound)
									{
										filteredFilesList.Add(file);
									}
								}
							}
						}
					}
				}

				//Searching for the modified dates in the files
				if(SearchCriteria.ByModifiedFromDate == searchCriteria || SearchCriteria.ByModifiedToDate == searchCriteria ||
					SearchCriteria.ByNameAndModifiedDates == searchCriteria || SearchCriteria.ByModifiedFromAndToDates == searchCriteria ||
					SearchCriteria.ByNameOrModifiedDates == searchCriteria)
				{
					bool dateFlagsOn = true;
					DateTime blankDT = new DateTime();
					// A default DateTime counts as no lower bound; since every date compares at or
					// after it, each file then passes the from-check below.
					if(modifiedFrom.CompareTo(blankDT) == 0) 
					{
						dateFlagsOn = false;
					}
					
					if(modifiedTo.CompareTo(blankDT) == 0) 
					{
						// A blank upper bound becomes 23:59:59 today in local time, so files
						// modified at any time today still qualify.
						modifiedTo = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month,
							System.DateTime.Now.Day, 23, 59, 59);
					}
					
					if(totalFilesList.Count > 0)
					{
						foreach(FileObject file in totalFilesList)
						{
							bool gotModifiedFrom = false;
							bool gotModifiedTo = false;
							
							// Both bounds are inclusive: with modifiedFrom at 1 March 00:00 and
							// modifiedTo at 31 March 23:59:59, a file modified at exactly either
							// moment passes both checks.
							if(file.PDFModifiedDate.CompareTo(modifiedFrom) >= 0) gotModifiedFrom = true;
							if(file.PDFModifiedDate.CompareTo(modifiedTo) <= 0) gotModifiedTo = true;
							
							if(SearchCriteria.ByModifiedFromDate == searchCriteria)
							{
								// The single-bound and from-and-to modes add directly; the name
								// pass did not run for them, so the list has no earlier entries.
								if(gotModifiedFrom) filteredFilesList.Add(file);
							}
							else if(SearchCriteria.ByModifiedToDate == searchCriteria)
							{
								if(gotModifiedTo) filteredFilesList.Add(file);
							}
							else if(SearchCriteria.ByModifiedFromAndToDates == searchCriteria)
							{
								if(gotModifiedFrom && gotModifiedTo) filteredFilesList.Add(file);
							}
							else if(SearchCriteria.ByNameAndModifiedDates == searchCriteria)
							{
								// In this mode the date pass only removes: a name match is dropped
								// unless its date lies within both bounds, and files the name pass
								// rejected are never added.
								if(!(gotModifiedFrom && gotModifiedTo))
								{
									if(filteredFilesList.Contains(file)) filteredFilesList.Remove(file);
								}
							}
							else if(SearchCriteria.ByNameOrModifiedDates == searchCriteria)
							{
								// In this mode a file within both bounds is added only if the name
								// pass did not already add it, giving the union of name and date
								// matches without duplicates.
								if(gotModifiedFrom && gotModifiedTo)
								{
									if(!(filteredFilesList.Contains(file))) filteredFilesList.Add(file);
								}
							}
						}
					}
				}

				if(filteredFilesList.Count > 0)
				{
					foreach(FileObject foundFile in filteredFilesList)
					{
						// Files are written in list order, name matches first and date additions
						// after them.
						XmlElement fileElem = foundFile.GetUnFormattedXML(ref xmlDoc);
						if(null != fileElem)
						{
							mainElem.AppendChild(fileElem);
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception("The XML for the folder structure cannot be created", ex);
			}

			return xmlDoc;
		}

		public XmlDocument SearchForNewFiles(bool includeSubFolders, int folderIndex, int daysToCountAsNew)
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				// The folder element carries attributes only; the new files are appended to it
				// below.
				XmlElement mainElem = this.GetXML(ref xmlDoc, false, false, false);
				if(null != mainElem) xmlDoc.AppendChild(mainElem);

				ArrayList totalFilesList = new ArrayList();
				this.GetFilesList(ref totalFilesList, includeSubFolders);

				if(totalFilesList.Count <= 0) return xmlDoc;

				//Searching for the new files
				ArrayList filteredFilesList = new ArrayList();
				if(totalFilesList.Count > 0)
				{
					foreach(FileObject file in totalFilesList)
					{
						// The daysToCountAsNew argument decides what counts as new here, not this
						// folder's NewFilesPeriod.
						if(file.IsNewFileForDays(daysToCountAsNew)) filteredFilesList.Add(file);
					}
				}

				if(filteredFilesList.Count > 0)
				{
					foreach(FileObject foundFile in filteredFilesList)
					{
						XmlElement fileElem = foundFile.GetUnFormattedXML(ref xmlDoc);
						if(null != fileElem)
						{
							mainElem.AppendChild(fileElem);
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception("The XML for the folder structure cannot be created", ex);
			}

			return xmlDoc;
		}

		#endregion

		#region Private Methods

		private ThumbNailPDFCollection GetThumbNailPDFCollection()
		{
			// Builds a fresh collection from this folder's current files on each call, unlike
			// thumbNailPDFs_, which DeSerialize fills.
			ThumbNailPDFCollection tnPDFCollection = new ThumbNailPDFCollection();

			try
			{
				if(null != aryFiles_ && aryFiles_.Count > 0)
				{
					foreach(FileObject file in aryFiles_)
					{
						ThumbNailPDF tnPDF = file.ThumbNailPDF;
						if(null != tnPDF) tnPDFCollection.Add(tnPDF);
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception("Failed to retrieve the ThumbNailPDFCollection object", ex);
			}

			return tnPDFCollection;
		}

		/// <summary>
		/// Subfolder elements are appended before this folder's files. Restricted subfolders are
		/// skipped, and each included child recurses with the same flags, so with
		/// bIncludeSubFolders the whole non-restricted subtree is written.
		/// </summary>
		private XmlElement GetXML(ref XmlDocument xmlDoc, bool bIncludeSubFolders, bool bIncludeFiles, bool bRecurseSubFolders)
		{
			XmlElement mainElem = null;

			try
			{
				if(null == xmlDoc) throw new Exception("The XML Document object is not initialized properly");
				mainElem = this.GetXMLForCurrentElement(ref xmlDoc);

				if(bIncludeSubFolders)
				{
					if(arySubFolders_.Count > 0)
					{
						foreach(FolderObject sFolder in arySubFolders_)
						{
							bool skipThisFolder = false;

							//The folders are not to be included in here so skipping.
							if(IsRestrictedFolder(sFolder.FolderID)) skipThisFolder = true;

							if(!skipThisFolder)
							{
								XmlElement elem = sFolder.GetXML(ref xmlDoc, bIncludeSubFolders, bIncludeFiles, bRecurseSubFolders);
								if(null != elem)
									mainElem.AppendChild(elem);
							}
						}
					}
				}

				if(bIncludeFiles)
				{
					// A folder with no loaded files gets a blank file element and isDummy="true"
					// instead of no file children.
					this.GetXMLForFiles(ref xmlDoc, ref mainElem);
				}
			}
			catch(Exception ex)
			{
				throw new Exception("The XML for the folder object cannot be created", ex);
			}

			return mainElem;
		}

		private void GetXMLForFiles(ref XmlDocument xmlDoc, ref XmlElement parentElem)
		{
			try
			{
				// parentElem has to be created by the caller; it is passed by ref but never
				// reassigned here.
				if(null == parentElem)
					throw new Exception("The parent element is not initialized");
				if(aryFiles_.Count > 0)
				{
					foreach(FileObject currentFile in aryFiles_)
					{
						XmlElement elem = currentFile.GetXML(ref xmlDoc);
						if(null != elem) 					
							parentElem.AppendChild(elem);
					}
				}
				else
				{
					XmlElement fileElem = FileObject.GetBlankXML(ref xmlDoc);
					// The attribute goes on the parent, and the one blank file element is added
					// under it, so even an empty folder has a file child.
					parentElem.SetAttribute("isDummy", "true");
					parentElem.AppendChild(fileElem);
				}
			}
			catch(Exception ex)
			{
				throw new Exception("Failed to create XML for files", ex);
			}

		}

		private void GetXMLForAllFiles(ref XmlDocument xmlDoc, ref XmlElement parentElem)
		{
			try
			{
				// All levels append into the same parentElem, giving a flat list rather than
				// nested folders; ref lets a folder element created here for a null parent be
				// shared by the recursive calls.
				if(null == parentElem)
					parentElem = this.GetXMLForCurrentElement(ref xmlDoc);

				if(aryFiles_.Count > 0)
				{
					foreach(FileObject currentFile in aryFiles_)
					{
						XmlElement elem = currentFile.GetXML(ref xmlDoc);
						if(null != elem) 					
							parentElem.AppendChild(elem);
					}
				}

				if(arySubFolders_.Count > 0)
				{
					foreach(FolderObject currentFolder in arySubFolders_)
					{
						if(!IsRestrictedFolder(currentFolder.FolderID))
						{
							currentFolder.GetXMLForAllFiles(ref xmlDoc, ref parentElem);
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception("Failed to create XML for files", ex);
			}
		}

		private void GetFilesList(ref ArrayList filesList, bool includeSubFolders)
		{
			try
			{
				// Appends this folder's files first, then descendants' files depth-first, into the
				// caller's list.
				if(aryFiles_.Count > 0)
				{
					foreach(FileObject currentFile in aryFiles_)
					{
						filesList.Add(currentFile);
					}
				}

				if(includeSubFolders && arySubFolders_.Count > 0)
				{
					foreach(FolderObject currentFolder in arySubFolders_)
					{
						// A restricted subfolder is skipped together with everything below it.
						if(!IsRestrictedFolder(currentFolder.FolderID))
						{
							currentFolder.GetFilesList(ref filesList, includeSubFolders);
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw new Exception("Failed to create list for files", ex);
			}
		}

		private XmlElement GetXMLForCurrentElement(ref XmlDocument xmlDoc)
		{
			XmlElement mainElem = xmlDoc.CreateElement("folder");
			try
			{
				// Every scalar field is written as an attribute; booleans use bool.ToString and so
				// appear as "True" or "False".
				mainElem.SetAttribute("folderID", this.folderID_.ToString());
				mainElem.SetAttribute("folderName", this.folderName_);
				mainElem.SetAttribute("defaultFolder", this.defaultFolder_.ToString());
				mainElem.SetAttribute("parentFolderID", this.parentFolderID_.ToString());
				mainElem.SetAttribute("shared", this.shared_.ToString());
				mainElem.SetAttribute("color", this.color_.ToString());
				mainElem.SetAttribute("totalFiles", this.totalFiles_.ToString());
				mainElem.SetAttribute("path", this.path_);
				// In a custom format string '/' is the current culture's date separator, so the
				// written text can differ between cultures.
				mainElem.SetAttribute("creationDateTime", this.creationDateTime_.ToString("MM/dd/yyyy HH:mm:ss"));
				mainElem.SetAttribute("childCount", this.childCount_.ToString());
				mainElem.SetAttribute("display", this.display_.ToString());
				mainElem.SetAttribute("shareType", this.shareType_.ToString());
				mainElem.SetAttribute("isShareCreator", this.isShareCreator_.ToString());
				mainElem.SetAttribute("active", this.active_.ToString());
				mainElem.SetAttribute("redoUndoType", this.redoUndoType_.ToString());
				mainElem.SetAttribute("overWriteStatus", this.overWriteStatus_.ToString());
				mainElem.SetAttribute("selFiles", this.selFiles_.ToString());
				mainElem.SetAttribute("selDirs", this.selDirs_.ToString());
				mainElem.SetAttribute("partSelDirs", this.partSelDirs_.ToString());
				mainElem.SetAttribute("xTOPLeft", this.xTOPLeft_.ToString());
				mainElem.SetAttribute("yTOPLeft", this.yTOPLeft_.ToString());
				mainElem.SetAttribute("lastViewSize", this.lastViewSize_.ToString());
				mainElem.SetAttribute("folderAccessType", this.folderAccessType_.ToString());
				// Written out, but DeSerialize does not read daysToCountAsNew back; a loaded
				// folder takes its period from the constructor.
				mainElem.SetAttribute("daysToCountAsNew", this.daysToCountAsNew_.ToString());
				mainElem.SetAttribute("userFullName", this.userFullName_);
				mainElem.SetAttribute("userHasFullControl", this.userHasFullControl_.ToString());
				mainElem.SetAttribute("userCanModify", this.userCanModify_.ToString());
				mainElem.SetAttribute("userCanRead", this.userCanRead_.ToString());
				mainElem.SetAttribute("inheritedFullControl", this.inheritedFullControl_.ToString());
				mainElem.SetAttribute("inheritedModify", this.inheritedModify_.ToString());
				mainElem.SetAttribute("inheritedRead", this.inheritedRead_.ToString());

			}
			catch(Exception ex)
			{
				throw new Exception("The XML for the current folder object could be created", ex);
			}

			return mainElem;
		}

		private bool IsRestrictedFolder(int folderID)
		{
			try
			{
				// Linear scan of restrictedFolderIDs; callers test only subfolders, so a
				// restricted folder used as the starting folder is still processed.
				foreach(int fldrID in restrictedFolderIDs)
				{
					if(folderID == fldrID)
					{
						return true;
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return false;
		}
		#endregion

		#region Private Variables

		/// <summary>
		/// These fields hold the values read from the folder element's attributes; optional
		/// attributes that are absent leave these initial values.
		/// </summary>
		private int folderID_ = 0;
		private string folderName_ = string.Empty;
		private bool defaultFolder_ = false;
		private int parentFolderID_ = 0;
		private bool shared_ = false;
		private int color_ = 0;
		private int totalFiles_ = 0;
		private string path_ = string.Empty;
		/// <summary>
		/// Stays at the DateTime default until DeSerialize reads the required creationDateTime
		/// attribute.
		/// </summary>
		private System.DateTime creationDateTime_;
		private int childCount_ = 0;
		private bool display_ = false;
		private int shareType_ = 0;
		private bool isShareCreator_ = false;
		private bool active_ = false;
		private int redoUndoType_ = 0;
		private bool overWriteStatus_ = false;
		private int selFiles_ = 0;
		private int selDirs_ = 0;
		private int partSelDirs_ = 0;
		private int xTOPLeft_ = 0;
		private int yTOPLeft_ = 0;
		private int lastViewSize_ = 0;
		private int folderAccessType_ = 0;
		/// <summary>
		/// New-file period of 7 days, kept when the constructor gets a value outside 1 to 31.
		/// </summary>
		private int daysToCountAsNew_ = 7;
		private string userFullName_ = string.Empty;
		private bool userHasFullControl_ = false;
		private bool userCanModify_ = false;
		private bool userCanRead_ = false;
		private bool inheritedFullControl_ = false;
		private bool inheritedModify_ = false;
		private bool inheritedRead_ = false;
		/// <summary>
		/// Both lists start empty with the instance and are filled by DeSerialize.
		/// </summary>
		private ArrayList aryFiles_ = new ArrayList();
		private ArrayList arySubFolders_ = new ArrayList();

		private ThumbNailPDFCollection thumbNailPDFs_ = new ThumbNailPDFCollection();
		#endregion

		#region Static Variables
		
		/// <summary>
		/// The values of these static fields are copied into restrictedFolderIDs when each instance
		/// is created.
		/// </summary>
		private static int SCANNER_FOLDER_ID = 3;
		private static int EMAIL_FOLDER_ID = 4;
		private static int TRASH_FOLDER_ID = 5;
		private static int SEARCH_RESULTS_FOLDER_ID = 6;
		
		/// <summary>
		/// Subfolders with these IDs are left out of the XML exports and file lists, though
		/// GetFolderByIndex and GetFolderByName can still return them.
		/// </summary>
		private int[] restrictedFolderIDs = new int[]{DralaTia.FolderObject.SCANNER_FOLDER_ID,
													  DralaTia.FolderObject.EMAIL_FOLDER_ID,
													  DralaTia.FolderObject.TRASH_FOLDER_ID,
													  DralaTia.FolderObject.SEARCH_RESULTS_FOLDER_ID};

		#endregion
	}
}
