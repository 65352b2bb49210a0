/*
 * Represents one PDF document held in a folder. DeSerialize loads it from a "file" XML element
 * into private fields, and after that it is read through getters and written back out. Before any
 * attribute is read, the constructor fixes the parent folder and the new-file period. DeSerialize
 * also takes a new-file snapshot and rebuilds the thumbnail set, and it must finish before GetXML,
 * GetBlankXML or AddToDataTable give meaningful output. The table path needs AddColumnsToDataTable
 * to create the schema before AddToDataTable adds rows. The encryption level decides whether links
 * are built. Each link carries the ids, the current thread culture and, for script calls, a fresh
 * GUID, so it can differ on every read.
 */
using System;
using System.Data;
using System.Xml;
using System.Threading;

namespace DralaTia
{
	/// <summary>
	/// The file object
	/// </summary>
	[Serializable]
	public class FileObject
	{
		public const int TOTAL_NUMBER_OF_COLUMNS	=	23;

		#region member variables
		
		/// <summary>
		/// Stored without an extension. FileURL appends ".pdf" to it, while FilePath and the
		/// property links percent-encode it through URLizeString first.
		/// </summary>
		private string name_ = string.Empty;
		
		/// <summary>
		/// The only attribute DeSerialize requires. A missing or unparsable fileID aborts the whole
		/// load.
		/// </summary>
		private long  fileID_	=	0;
		
		/// <summary>
		/// Filled from the parentFolderID attribute. GetXML writes it under both folderID and
		/// parentFolderID, but DeSerialize reads back only parentFolderID.
		/// </summary>
		private int folderID_ = 0;

		/// <summary>
		/// A date field that is never assigned keeps DateTime's default value, which equals
		/// defaultDate_. GetXML writes such dates as an empty attribute; AddToDataTable stores the
		/// raw value.
		/// </summary>
		private DateTime originalCreationDate_;

		private DateTime modifiedDate_;

		private DateTime originalAccessedDate_;

		private DateTime originalModifiedDate_;

		private string originalFileName_ = string.Empty;
		
		private string originalFileExtension_ = string.Empty;

		/// <summary>
		/// Kept in bytes. GetXML's formatted mode and AddToDataTable report it divided by 1024, so
		/// 1536000 becomes 1500.
		/// </summary>
		private long fileSize_ = 0;

		private long totalPages_ = 0;

		private bool merged_ = false;

		private string versionID_ = string.Empty;

		private int totalVersions_ = 0;

		private long binderID_ = 0;

		private long binderOrder_ = 0;

		private string pdfTitle_ = string.Empty;

		private string pdfSubject_ = string.Empty;

		private string pdfAuthor_ = string.Empty;

		private string pdfKeyword_ = string.Empty;

		private string pdfCreator_ = string.Empty;

		private string pdfProducer_ = string.Empty;

		private DateTime pdfCreationDate_;

		private DateTime pdfModifiedDate_;

		private bool pdfOptimized_ = false;

		/// <summary>
		/// A nonzero value suppresses FileURL, FilePath and the property links and selects the
		/// blank property icon. The values 0, 1 and 2 map to security labels; any other value gets
		/// an empty XML label and leaves the table cells unset.
		/// </summary>
		private int pdfEncrypted_ = 0;

		/// <summary>
		/// Held in bytes as an int, unlike fileSize_, which is a long. Both outputs divide it by
		/// 1024.0, so the KB figure is a double.
		/// </summary>
		private int pdfFileSize_ = 0;

		private string comment_ = string.Empty;

		/// <summary>
		/// Compared case-insensitively with high, low and normal only in AddToDataTable. Any other
		/// text, the empty default included, is shown with the not-applicable label.
		/// </summary>
		private string importance_ = string.Empty;

		private double modificationProgress_ = 0;

		private DateTime deadLine_;
		
		private long thumbnailTopLeftX_ = 0;
		
		private long thumbnailTopLeftY_ = 0;
		
		private float thumbnailBotLeftX_ = 0;
		
		private float thumbnailBotLeftY_ = 0;

		private bool active_ = false;

		private DateTime deletionDate_;

		private bool undoMode_ = false;

		private string blankPage_ = string.Empty;

		private DateTime pdfAccessedDate_;

		/// <summary>
		/// returns true if the pdf file is un-read, false otherwise
		/// </summary>
		private bool isUnRead_ = false;

		/// <summary>
		/// returns true if the original file has been modified, false otherwise
		/// </summary>
		private bool isOrgModified_ = false;

		/// <summary>
		/// returns true if the file has been OCR-ed, false otherwise
		/// </summary>
		private bool isOCR_ = false;

		/// <summary>
		/// returns true if the pdf file is opened, false otherwise
		/// </summary>
		private bool isOpen_ = false;

		/// <summary>
		/// returns true if the pdf file has been digitally signed, false otherwise
		/// </summary>
		private bool isSigned_ = false;

		/// <summary>
		/// returns true if the pdf file has been timestamped, false otherwise
		/// </summary>
		private bool isTimeStamped_ = false;

		/// <summary>
		/// A snapshot taken once, in DeSerialize, against the clock at load time, and emitted by
		/// GetXML and AddToDataTable. The IsNewFile property recomputes on every read, so the two
		/// can disagree after midnight passes or after NewFilesPeriod changes.
		/// </summary>
		private bool isNewFile_ = false;

		private int permissionType_ = 0;

		/// <summary>
		/// new DateTime() equals DateTime.MinValue. GetXML compares date fields against it to find
		/// dates that were never assigned, and DeSerialize uses it to tell whether a PDF creation
		/// date is present.
		/// </summary>
		private DateTime defaultDate_ = new DateTime();

		/// <summary>
		/// Caches the folder's name. An empty value means "not resolved yet" to the
		/// ParentFolderName getter, which fills it lazily.
		/// </summary>
		private string parentFolderName_ = string.Empty;

		/// <summary>
		/// Only its null-ness and its FolderName are used here. When it is null, FileURL and
		/// FilePath both return empty strings.
		/// </summary>
		private FolderObject parentFolder_ = null;

		private string residingHost_ = string.Empty;

		/// <summary>
		/// The backslash path from which FileURL is built. A blank value makes FileURL empty even
		/// when a parent folder is present.
		/// </summary>
		private string parentFolderUNCPath_ = string.Empty;

		/// <summary>
		/// DeSerialize replaces this wholesale, so thumbnails set on the object before a load are
		/// discarded.
		/// </summary>
		private ThumbNailPDF PDFThumbs_ = new ThumbNailPDF("N/A", string.Empty,string.Empty,false);

		/// <summary>
		/// The initial 7 is always overwritten by the constructor argument.
		/// </summary>
		private int daysToCountAsNew_ = 7;

		#endregion member variables

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentFolder">the folder that holds this file</param>
		/// <param name="newFilePeriod">the no. of days to count a file as new</param>
		public FileObject(FolderObject parentFolder, int newFilePeriod)
		{
			// May be null. The object still loads, but FileURL and FilePath then yield empty
			// strings, and so does the FilePath handed to the thumbnail set.
			parentFolder_ = parentFolder;
			// Not validated. Zero counts only files created today, and a negative value makes
			// IsNewFileForDays return false for every date.
			daysToCountAsNew_ = newFilePeriod;
		}

		/// <summary>
		/// The file's id 
		/// </summary>
		public long ID
		{ get{ return fileID_; }}

		/// <summary>
		/// The name of the file
		/// </summary>
		public string Name
		{ get{ return name_; } }

		/// <summary>
		/// The folder's ID
		/// </summary>
		public int FolderID
		{ get { return folderID_;  } }

		/// <summary>
		/// The original creation date of the original file
		/// </summary>
		public DateTime OriginalCreationDate
		{ get { return originalCreationDate_; }	}

		/// <summary>
		/// the modified date of the original file
		/// </summary>
		public DateTime ModifiedDate
		{ get { return this.modifiedDate_; } }		

		/// <summary>
		/// The last accessed date of the original file
		/// </summary>
		public DateTime OriginalAccessDate
		{ get{ return originalAccessedDate_; }	}

		/// <summary>
		/// The last modified date of the original file
		/// </summary>
		public DateTime OriginalModifiedDate
		{ get{ return originalModifiedDate_; } }

		/// <summary>
		/// the original file name
		/// </summary>
		public string OriginalFileName
		{ get{ return originalFileName_; } }

		/// <summary>
		/// The original file extension
		/// </summary>
		public string OriginalFileExtension
		{ get{ return originalFileExtension_; } }

		/// <summary>
		/// The file size of the original file
		/// </summary>
		public long FileSize
		{ get{ return this.fileSize_; } }

		/// <summary>
		/// The total number of pages in the pdf document
		/// </summary>
		public long TotalPages
		{ get{ return totalPages_; } }

		/// <summary>
		/// A flag indicating whether this is a 
		/// merged(i.e., multi) page document
		/// </summary>
		public bool Merged
		{ get{ return merged_; } }

		/// <summary>
		/// The original file version id (assigned when the file is deleted, so that
		/// if the same file name is used for each and every operation, the undelete
		/// op can still work)
		/// </summary>
		public string VersionID
		{ get{ return versionID_; } }

		/// <summary>
		/// during undelete, this number is the number to be used for appending to name
		/// </summary>
		public int TotalVersions
		{ get{ return totalVersions_; } }

		/// <summary>
		/// The binder id and order are carried through XML and the data table unchanged; nothing in
		/// this class interprets them.
		/// </summary>
		public long BinderID
		{ get{ return binderID_; } }

		/// <summary>
		/// Exposes binderOrder_; the XML attribute and the table column are both named binderOrder.
		/// </summary>
		public long BindOrder
		{ get{ return binderOrder_; } }

		/// <summary>
		/// The PDF title from the PDF document properties
		/// </summary>
		public string PDFTitle
		{ get { return pdfTitle_; } }

		/// <summary>
		/// The PDF subject from the PDF document properties
		/// </summary>
		public string PDFSubject
		{ get { return pdfSubject_; } }

		/// <summary>
		/// The PDF author from the PDF document properties
		/// </summary>
		public string PDFAuthor
		{ get { return pdfAuthor_; } }

		/// <summary>
		/// The PDF keyword from the PDF document properties
		/// </summary>
		public string PDFKeyword
		{ get { return pdfKeyword_; } }

		/// <summary>
		/// The PDF creator from the PDF document properties
		/// </summary>
		public string PDFCreator
		{ get { return pdfCreator_; } }

		/// <summary>
		/// The PDF producer from the PDF document properties
		/// </summary>
		public string PDFProducer
		{ get { return pdfProducer_; } }

		/// <summary>
		/// The PDF creation date from the PDF document properties
		/// </summary>
		public DateTime PDFCreationDate
		{ get { return pdfCreationDate_; } }

		/// <summary>
		/// The PDF modified date from the PDF document properties
		/// </summary>
		public DateTime PDFModifiedDate
		{ get { return pdfModifiedDate_; } }

		/// <summary>
		/// A true/false flag indicating if the PDF document is optimized for Fast Web Viewing
		/// </summary>
		public bool PDFOptimized
		{ get { return pdfOptimized_; } }

		/// <summary>
		/// 0 if un-encrypted, 1 if encrypted by pwd, 2 if encrypted by public/private keys
		/// </summary>
		public int PDFEncrypted
		{ get { return pdfEncrypted_; } }

		/// <summary>
		/// The file size of the pdf document in Bytes
		/// </summary>
		public int PDFFileSize
		{ get { return pdfFileSize_; } }

		/// <summary>
		/// The file size of the pdf document in KB
		/// </summary>
		public double PDFFileSizeInKB
		{ get { return pdfFileSize_ / 1024.0; } }

		/// <summary>
		/// The file's comment
		/// </summary>
		public string Comment
		{ get{ return comment_; } }

		/// <summary>
		/// The file's importance
		/// </summary>
		public string Importance
		{ get{ return this.importance_; } }

		/// <summary>
		/// The file's modification progress
		/// </summary>
		public double ModificationProgress
		{ get { return modificationProgress_; } }

		/// <summary>
		/// The file's dead line
		/// </summary>
		public DateTime DeadLine
		{ get { return deadLine_; } }

		public long ThumbNailTopLeftX
		{ get{ return thumbnailTopLeftX_; }	}

		public long ThumbNailTopLeftY
		{ get { return thumbnailTopLeftY_; } }

		public float ThumbNailBotLeftX
		{ get { return thumbnailBotLeftX_; } }

		public float ThumbNailBotLeftY
		{ get { return thumbnailBotLeftY_; } }

		public bool Active
		{ get{ return active_; }}

		public DateTime DeletionDate
		{ get { return deletionDate_; }}

		public bool UndoMode
		{ get{ return undoMode_; } }

		public string BlankPage
		{ get{ return blankPage_; } }

		public DateTime PDFAccessDate
		{ get{ return pdfAccessedDate_; } }

		/// <summary>
		/// returns true if the pdf file is un-read, false otherwise
		/// </summary>
		public bool IsUnread
		{ get { return isUnRead_; } }

		/// <summary>
		/// returns true if the original file has been modified, false otherwise
		/// </summary>
		public bool IsOrgModified
		{ get { return isOrgModified_; } }

		/// <summary>
		/// returns true if the file has been ocr-ed
		/// </summary>
		public bool IsOCR
		{ get{ return isOCR_; } }

		/// <summary>
		/// returns true if the pdf file is opened, false otherwise
		/// </summary>
		public bool IsOpen
		{ get { return isOpen_; } }

		/// <summary>
		/// returns true if the pdf file has been digitally signed, false otherwise
		/// </summary>
		public bool IsSigned
		{ get { return isSigned_; } }

		/// <summary>
		/// returns true if the pdf file has been timestamped, false otherwise
		/// </summary>
		public bool IsTimeStamped
		{ get { return isTimeStamped_; } }

		/// <summary>
		/// returns an integer which indicates the permssion type for this file
		/// </summary>
		public int PermissionType
		{ get { return permissionType_; } }

		/// <summary>
		/// checks to see if the file is a new file (i.e., it is not old)
		/// </summary>
		public bool IsNewFile
		{ get{ return IsNewFileForDays(daysToCountAsNew_); } }

		/// <summary>
		/// Builds an http link to the PDF from the parent folder's UNC path, with the folder id,
		/// file id and current thread culture as query parameters.
		/// </summary>
		public string FileURL
		{
			get 
			{
				// Every early exit below returns this empty string, so callers test for empty
				// rather than for null.
				string openFileURL = string.Empty;
                
                // Encrypted documents get no direct link.
                if(pdfEncrypted_ != 0)
                    return openFileURL;

				// Without a folder object there is no link, even if a UNC path was loaded.
				if(parentFolder_ == null)
					return openFileURL;
                // The Trim keeps a path made only of spaces from producing a bare "http:" link.
                if(parentFolderUNCPath_.Trim() != string.Empty)
                {
                    openFileURL = "http:" + parentFolderUNCPath_;
                    openFileURL = openFileURL.Replace("\\","/");
                    // name_ is added after the slash replacement and without URLizeString, so it
                    // appears as stored. With name Report, folder 4, file 12 and culture en-US,
                    // the tail is /Report.pdf?folderID=4&fileID=12&uiCulture=en-US.
                    openFileURL = openFileURL + "/" + name_ + ".pdf" + "?folderID="
                        + folderID_.ToString() + "&fileID="
                        + fileID_.ToString()
                        + "&uiCulture=" + System.Threading.Thread.CurrentThread.CurrentCulture.Name;

                }
				return openFileURL;
			}
		}

		/// <summary>
		/// Yields a JavaScript call string for a page handler, not a file-system path. It is empty
		/// for encrypted files and when no folder object is set.
		/// </summary>
		public string FilePath
		{
			get 
			{
				string openFilePath = string.Empty;
                
                if(pdfEncrypted_ != 0)
                    return openFilePath;
				
				if(parentFolder_ == null)
					return openFilePath;

				// With name "Plan A", folder 4, file 12 and culture en-US, the result is
				// OpenPDFFile('FileOpener.aspx?fileName=Plan%20A&folderID=4&fileID=12&uiCulture=en-US',
				// '<32 hex digits>'). An apostrophe in the name becomes %27 inside the quoted
				// argument. GetUniqueName runs on every read, so two reads differ in the second
				// argument.
				openFilePath = "OpenPDFFile('FileOpener.aspx?fileName=" 
					+ URLizeString(name_) + "&folderID=" + folderID_.ToString()
					+ "&fileID=" + fileID_.ToString() 
					+ "&uiCulture=" + System.Threading.Thread.CurrentThread.CurrentCulture.Name
					+ "', '" + GetUniqueName() + "');";

				return openFilePath;
			}
		}

        /// <summary>
        /// gets the name of the parent folder
        /// </summary>
        public string ParentFolderName
		{
			get 
			{
				// An empty cache triggers a lookup. A non-empty value set earlier, including one
				// read from the parentFolderName attribute in DeSerialize, takes precedence over
				// the folder object.
				if (parentFolderName_ == null || parentFolderName_ == string.Empty)
				{
					if ( parentFolder_ != null && parentFolder_.FolderName != null)
					{ 
						// Once cached, the name is kept even if the folder object's FolderName
						// changes later.
						parentFolderName_ = parentFolder_.FolderName;
					}
					else 
						parentFolderName_ = string.Empty;
				}
				// Guarantees that callers never receive null, even if the folder object reported
				// null.
				if(parentFolderName_ == null)
					parentFolderName_ = string.Empty;
				return parentFolderName_ ;
			}
		}

		/// <summary>
		/// the no. of days to use for 'New Files'
		/// </summary>
		public int NewFilesPeriod
		{ 
			get 
			{ 
				// Reads the same field the constructor set, which IsNewFile and DeSerialize use.
				return this.daysToCountAsNew_; 
			}
			set
			{
				// Affects later IsNewFile reads and later DeSerialize calls only. The isNewFile_
				// snapshot and the flag already passed to PDFThumbs_ keep their old values until
				// the next load.
				this.daysToCountAsNew_ = value; 
			}
		}

		/// <summary>
		/// gets the residing host value
		/// </summary>
		public string ResidingHost
		{ get { return residingHost_; }	}

		/// <summary>
		/// returns the full parent folder UNC path
		/// </summary>
		public string ParentFolderUNCPath
		{ 
			get { return parentFolderUNCPath_; } 
		}

		/// <summary>
		/// returns the thumb nail list of images for this pdf document
		/// </summary>
		public ThumbNailPDF ThumbNailPDF
		{ get { return PDFThumbs_; } }

		/// <summary>
		/// Percent-encodes a string for the query strings built here. ASCII digits, ASCII letters
		/// and every character above code 127 pass through, and everything else becomes % plus its
		/// uppercase hex code. For example, "Plan A.v2" becomes "Plan%20A%2Ev2".
		/// </summary>
		private string URLizeString(string unURLizedString)
		{
			string URLizedString = unURLizedString;

			try
			{
				// The empty string is returned untouched. A null input fails in the loop and
				// surfaces as the wrapped exception below.
				if(URLizedString != string.Empty)
				{
					string tmpString = string.Empty;
					foreach (char theChar in URLizedString)
					{
						int charVal = (int)theChar;
						string hexVal = string.Empty;
						// PadRight with width 1 on the empty string yields the character itself as
						// a one-character string; it is replaced only if the character needs
						// encoding.
						hexVal = hexVal.PadRight(1,theChar);
						// The kept ranges are 48–57 (digits), 65–90 (A–Z), 97–122 (a–z) and
						// anything above 127. Code 47 and below, 58–64, 91–96 and 123–127 are
						// encoded.
						if(!(charVal >47 && ((charVal < 58) || (charVal>64 && charVal <91) 
							|| (charVal>96 && charVal < 123) || (charVal>127))))
						{
							// {0:X} writes the code in uppercase hex with no fixed width, so a
							// space (32) becomes 20 and a dot (46) becomes 2E.
							hexVal = string.Format("{0:X}", charVal);
							hexVal = "%" + hexVal;
						}
						tmpString += hexVal;
					}
					// Any non-empty input yields a non-empty result, so this replaces the original
					// whenever the loop ran.
					if(tmpString != string.Empty)
						URLizedString = tmpString;
				}

			}
			catch(Exception err)
			{
				// Every failure during encoding reaches the caller as this wrapped exception, with
				// the original as its inner exception.
				throw new Exception("Failed to un URLize the specified string", err);
			}

			return URLizedString;
		}

		private string GetUniqueName()
		{
			// Guid's default string form is 32 hex digits in hyphenated groups. Stripping the
			// hyphens leaves a 32-character token, which is passed as the second argument of the
			// generated script calls.
			string uniqueName = Guid.NewGuid().ToString().Replace("{","").Replace("-","");
			return uniqueName;
		}


		/// <summary>
		/// Fills the object from a file element's attributes in a fixed order, then rebuilds the
		/// thumbnail set. It returns true on success and reports every failure by throwing; it
		/// never returns false.
		/// </summary>
		public bool DeSerialize(XmlElement currentElem)
		{
			try
			{
				// A null element and an element with any other name are both rejected before any
				// field changes.
				if(currentElem == null)
					throw new Exception("The input XML does not contain a valid 'file' element");
				if(currentElem.Name != "file")
					throw new Exception("The input XML does not contain a valid 'file' element");

				// Reused for every attribute. An absent attribute leaves its field unchanged, so
				// loading twice into one object merges the two elements rather than resetting
				// fields.
				string stringData = string.Empty;
				// fileID is mandatory and must convert to a long. Every other attribute below is
				// optional.
				if(currentElem.HasAttribute("fileID"))
				{
					stringData = currentElem.GetAttribute("fileID");
					long longData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out longData), false);
					if(!convStatus) throw new Exception("The id attribute is not valid");
					this.fileID_ = longData;
				}
				else
				{
					throw new Exception ("The fileID attribute is missing");
				}
				// The name is optional, but when present it must not be empty as Utilities.IsEmpty
				// judges it; otherwise the load aborts.
				if(currentElem.HasAttribute("name"))
				{ 
					stringData = currentElem.GetAttribute("name");
					bool emptyTest = Utilities.IsEmpty(stringData);
					if(emptyTest) throw new Exception("The name attribute is not valid");
					this.name_ = stringData;
				}
				
				// The attribute parentFolderID, not folderID, feeds folderID_. GetXML writes both,
				// so reloading its output reads the same value back.
				if(currentElem.HasAttribute("parentFolderID"))
				{
					stringData = currentElem.GetAttribute("parentFolderID");
					int intData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out intData), false);
					if(!convStatus) throw new Exception("The folderID attribute is not valid");
					this.folderID_ = intData;
				}
				
				if(currentElem.HasAttribute("originalCreationDate"))
				{ 
					stringData = currentElem.GetAttribute("originalCreationDate");
					// The DateTime.Now seed is never used, because an out argument must be
					// assigned by TryConvert. Only the conversion status decides whether the value
					// is kept.
					DateTime tmpTime = DateTime.Now;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpTime));
					if(!convStatus) throw new Exception("The originalCreationDate attribute is not valid");
					this.originalCreationDate_ = tmpTime;
				}

				if(currentElem.HasAttribute("modifiedDate"))
				{ 
					stringData = currentElem.GetAttribute("modifiedDate");
					DateTime tmpTime = DateTime.Now;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpTime));
					if(!convStatus) throw new Exception("The modifiedDate attribute is not valid");
					this.modifiedDate_ = tmpTime;
				}

				if(currentElem.HasAttribute("originalAccessedDate"))
				{ 
					stringData = currentElem.GetAttribute("originalAccessedDate");
					DateTime tmpTime = DateTime.Now;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpTime));
					if(!convStatus) throw new Exception("The originalAccessedDate attribute is not valid");
					this.originalAccessedDate_ = tmpTime;
				}

				if(currentElem.HasAttribute("originalModifiedDate"))
				{ 
					stringData = currentElem.GetAttribute("originalModifiedDate");
					DateTime tmpTime = DateTime.Now;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpTime));
					if(!convStatus) throw new Exception("The originalModifiedDate attribute is not valid");
					this.originalModifiedDate_ = tmpTime;
				}

				// Free-text attributes such as the original name, extension, version id, PDF
				// properties, comment, importance, blank page, host and UNC path are copied
				// verbatim without conversion.
				if(currentElem.HasAttribute("originalFileName"))
				{ 
					stringData = currentElem.GetAttribute("originalFileName");
					originalFileName_ = stringData;
				}
				
				if(currentElem.HasAttribute("originalFileExtension"))
				{ 
					stringData = currentElem.GetAttribute("originalFileExtension");
					originalFileExtension_ = stringData;
				}
				
				// Each numeric attribute must convert to the field's type. A failed conversion
				// throws, which abandons the rest of the load.
				if(currentElem.HasAttribute("fileSize"))
				{
					stringData = currentElem.GetAttribute("fileSize");
					long longData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out longData));
					if(!convStatus) throw new Exception("The id fileSize is not valid");
					this.fileSize_ = longData;
				}

				if(currentElem.HasAttribute("totalPages"))
				{
					stringData = currentElem.GetAttribute("totalPages");
					long longData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out longData));
					if(!convStatus) throw new Exception("The id totalPages is not valid");
					this.totalPages_ = longData;
				}
			
				// Boolean attributes go through the same TryConvert and CheckConversionError pair
				// as the numbers.
				if(currentElem.HasAttribute("merged"))
				{ 
					stringData = currentElem.GetAttribute("merged");
					bool tmpBool = false;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData,out tmpBool));
					if(!convStatus) throw new Exception("The merged attribute is not valid");
					this.merged_ = tmpBool;
				}
				if(currentElem.HasAttribute("versionID"))
				{
					stringData = currentElem.GetAttribute("versionID");
					versionID_ = stringData;
				}

				if(currentElem.HasAttribute("totalVersions"))
				{
					stringData = currentElem.GetAttribute("totalVersions");
					int intData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out intData));
					if(!convStatus) throw new Exception("The totalVersions attribute is not valid");
					this.totalVersions_ = intData;
				}

				if(currentElem.HasAttribute("binderID"))
				{
					stringData = currentElem.GetAttribute("binderID");
					long longData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out longData));
					if(!convStatus) throw new Exception("The id binderID is not valid");
					this.binderID_ = longData;
				}

				if(currentElem.HasAttribute("binderOrder"))
				{
					stringData = currentElem.GetAttribute("binderOrder");
					long longData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out longData));
					if(!convStatus) throw new Exception("The id binderOrder is not valid");
					this.binderOrder_ = longData;
				}

				if(currentElem.HasAttribute("pdfTitle"))
				{
					stringData = currentElem.GetAttribute("pdfTitle");
					pdfTitle_ = stringData;
				}

				if(currentElem.HasAttribute("pdfSubject"))
				{
					stringData = currentElem.GetAttribute("pdfSubject");
					pdfSubject_ = stringData;
				}
				if(currentElem.HasAttribute("pdfAuthor"))
				{
					stringData = currentElem.GetAttribute("pdfAuthor");
					pdfAuthor_ = stringData;
				}
				if(currentElem.HasAttribute("pdfKeyword"))
				{
					stringData = currentElem.GetAttribute("pdfKeyword");
					pdfKeyword_ = stringData;
				}
				if(currentElem.HasAttribute("pdfCreator"))
				{
					stringData = currentElem.GetAttribute("pdfCreator");
					pdfCreator_ = stringData;
				}
				if(currentElem.HasAttribute("pdfProducer"))
				{
					stringData = currentElem.GetAttribute("pdfProducer");
					pdfProducer_ = stringData;
				}
				if(currentElem.HasAttribute("pdfCreationDate"))
				{ 
					stringData = currentElem.GetAttribute("pdfCreationDate");
					DateTime tmpTime = DateTime.Now;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpTime));
					if(!convStatus) throw new Exception("The pdfCreationDate attribute is not valid");
					pdfCreationDate_ = tmpTime;
				}

				if(currentElem.HasAttribute("pdfModifiedDate"))
				{ 
					stringData = currentElem.GetAttribute("pdfModifiedDate");
					DateTime tmpTime = DateTime.Now;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpTime));
					if(!convStatus) throw new Exception("The pdfModifiedDate attribute is not valid");
					pdfModifiedDate_ = tmpTime;
				}
				
				if(currentElem.HasAttribute("pdfOptimized"))
				{ 
					stringData = currentElem.GetAttribute("pdfOptimized");
					bool tmpBool = false;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpBool));
					if(!convStatus) throw new Exception("The pdfOptimized attribute is not valid");
					pdfOptimized_ = tmpBool;
				}
				
				// This must be parsed before the thumbnail block at the end, which branches on it,
				// and before any FilePath read, which returns empty when it is nonzero.
				if(currentElem.HasAttribute("pdfEncrypted"))
				{
					stringData = currentElem.GetAttribute("pdfEncrypted");
					int intData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out intData));
					if(!convStatus) throw new Exception("The pdfEncrypted attribute is not valid");
					pdfEncrypted_ = intData;
				}

				if(currentElem.HasAttribute("pdfFileSize"))
				{
					stringData = currentElem.GetAttribute("pdfFileSize");
					int intData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out intData),true);
					if(!convStatus) throw new Exception("The pdfFileSize pdfFileSize is not valid");
					this.pdfFileSize_ = intData;
				}

				if(currentElem.HasAttribute("comment"))
				{
					stringData = currentElem.GetAttribute("comment");
					comment_ = stringData;
				}

				if(currentElem.HasAttribute("importance"))
				{
					stringData = currentElem.GetAttribute("importance");
					importance_ = stringData;
				}

				// Parsed as a double; the field is only stored and re-emitted, and never checked
				// against a range.
				if(currentElem.HasAttribute("modificationProgress"))
				{
					stringData = currentElem.GetAttribute("modificationProgress");
					double doubleData = 0.0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out doubleData));
					if(!convStatus) throw new Exception("The id modificationProgress is not valid");
					this.modificationProgress_ = doubleData;
				}

				if(currentElem.HasAttribute("deadLine"))
				{ 
					stringData = currentElem.GetAttribute("deadLine");
					DateTime tmpTime = DateTime.Now;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpTime),true);
					if(!convStatus) throw new Exception("The deadLine attribute is not valid");
					this.deadLine_ = tmpTime;
				}

				if(currentElem.HasAttribute("thumbnailTopLeftX"))
				{
					stringData = currentElem.GetAttribute("thumbnailTopLeftX");
					long longData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out longData));
					if(!convStatus) throw new Exception("The id thumbnailTopLeftX is not valid");
					this.thumbnailTopLeftX_ = longData;
				}

				if(currentElem.HasAttribute("thumbnailTopLeftY"))
				{
					stringData = currentElem.GetAttribute("thumbnailTopLeftY");
					long longData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out longData));
					if(!convStatus) throw new Exception("The thumbnailTopLeftY attribute is not valid");
					this.thumbnailTopLeftY_ = longData;
				}

				if(currentElem.HasAttribute("thumbnailBotLeftX"))
				{
					stringData = currentElem.GetAttribute("thumbnailBotLeftX");
					float floatData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out floatData));
					if(!convStatus) throw new Exception("The id thumbnailBotLeftX is not valid");
					this.thumbnailBotLeftX_ = floatData;
				}

				if(currentElem.HasAttribute("thumbnailBotLeftY"))
				{
					stringData = currentElem.GetAttribute("thumbnailBotLeftY");
					float floatData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out floatData));
					if(!convStatus) throw new Exception("The id thumbnailBotLeftY is not valid");
					this.thumbnailBotLeftY_ = floatData;
				}
				
				if(currentElem.HasAttribute("active"))
				{ 
					stringData = currentElem.GetAttribute("active");
					bool tmpBool = false;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpBool), true);
					if(!convStatus) throw new Exception("The active attribute is not valid");
					this.active_ = tmpBool;
				}

				if(currentElem.HasAttribute("deletionDate"))
				{ 
					stringData = currentElem.GetAttribute("deletionDate");
					DateTime tmpTime = DateTime.Now;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpTime), true);
					if(!convStatus) throw new Exception("The deletionDate attribute is not valid");
					deletionDate_ = tmpTime;
				}
				
				if(currentElem.HasAttribute("undoMode"))
				{ 
					stringData = currentElem.GetAttribute("undoMode");
					bool tmpBool = false;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpBool), true);
					if(!convStatus) throw new Exception("The undoMode attribute is not valid");
					undoMode_ = tmpBool;
				}

				if(currentElem.HasAttribute("blankPage"))
				{
					stringData = currentElem.GetAttribute("blankPage");
					blankPage_ = stringData;
				}

				if(currentElem.HasAttribute("pdfAccessedDate"))
				{ 
					stringData = currentElem.GetAttribute("pdfAccessedDate");
					DateTime tmpTime = DateTime.Now;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpTime), true);
					if(!convStatus) throw new Exception("The pdfAccessedDate attribute is not valid");
					pdfAccessedDate_ = tmpTime;
				}

				if(currentElem.HasAttribute("isUnRead"))
				{ 
					stringData = currentElem.GetAttribute("isUnRead");
					bool tmpBool = false;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpBool), true);
					if(!convStatus) throw new Exception("The isUnRead attribute is not valid");
					isUnRead_ = tmpBool;
				}

				if(currentElem.HasAttribute("isOrgModified"))
				{ 
					stringData = currentElem.GetAttribute("isOrgModified");
					bool tmpBool = false;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpBool), true);
					if(!convStatus) throw new Exception("The isOrgModified attribute is not valid");
					isOrgModified_ = tmpBool;
				}

				if(currentElem.HasAttribute("isOCR"))
				{ 
					stringData = currentElem.GetAttribute("isOCR");
					bool tmpBool = false;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpBool), true);
					if(!convStatus) throw new Exception("The isOCR attribute is not valid");
					isOCR_ = tmpBool;
				}
				
				if(currentElem.HasAttribute("isOpen"))
				{ 
					stringData = currentElem.GetAttribute("isOpen");
					bool tmpBool = false;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpBool), true);
					if(!convStatus) throw new Exception("The isOpen attribute is not valid");
					isOpen_ = tmpBool;
				}

				if(currentElem.HasAttribute("isSigned"))
				{ 
					stringData = currentElem.GetAttribute("isSigned");
					bool tmpBool = false;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpBool), true);
					if(!convStatus) throw new Exception("The isSigned attribute is not valid");
					isSigned_ = tmpBool;
				}

				if(currentElem.HasAttribute("isTimeStamped"))
				{ 
					stringData = currentElem.GetAttribute("isTimeStamped");
					bool tmpBool = false;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out tmpBool), true);
					if(!convStatus) throw new Exception("The isTimeStamped attribute is not valid");
					isTimeStamped_ = tmpBool;
				}


				if(currentElem.HasAttribute("permissionType"))
				{
					stringData = currentElem.GetAttribute("permissionType");
					int intData = 0;
					bool convStatus = Utilities.CheckConversionError(Utilities.TryConvert(stringData, out intData), true);
					if(!convStatus) throw new Exception("The permissionType attribute is not valid");
					this.permissionType_ = intData;
				}
				
				// A value taken from this attribute fills the ParentFolderName cache, so it wins
				// over the folder object's own name.
				if(currentElem.HasAttribute("parentFolderName"))
				{
					stringData = currentElem.GetAttribute("parentFolderName");
					parentFolderName_ = stringData;
				}

				// Needs pdfCreationDate_ parsed above and daysToCountAsNew_ from the constructor
				// or setter. Without a creation date the snapshot is skipped, so it keeps its
				// previous value, which is false on a fresh object.
				if(pdfCreationDate_.CompareTo(defaultDate_) > 0)
				{
					isNewFile_ = IsNewFileForDays(this.daysToCountAsNew_);
				}

				if(currentElem.HasAttribute("residingHost"))
				{
					stringData = currentElem.GetAttribute("residingHost");
					residingHost_ = stringData;
				}

				// Read after the thumbnail-independent fields; FileURL uses it, but nothing in the
				// thumbnail block depends on it.
				if(currentElem.HasAttribute("parentFolderUNCPath"))
				{
					stringData = currentElem.GetAttribute("parentFolderUNCPath");
					parentFolderUNCPath_ = stringData;
				}
               
				// Selected up front, but consulted only in the unencrypted branch.
				XmlNode thumbNailsNode = currentElem.SelectSingleNode("./thumbNails");
                if(pdfEncrypted_ == 0)
                {
                    // Same script-call form as the propertyURL column in AddToDataTable, with a
                    // fresh GUID. GetXML instead writes the bare page URL.
                    string propertyURL = "OpenFileProp('FileProperties.aspx?fileName=" 
                        + URLizeString(name_) + "&parentFolderID=" + folderID_.ToString()
                        + "&fileID=" + fileID_.ToString() 
                        + "&uiCulture=" + System.Threading.Thread.CurrentThread.CurrentCulture.Name
                        + "', '" + GetUniqueName() + "');";

                    // Reads Name, FilePath and IsNewFile, so it must come after every attribute
                    // above. IsNewFile is recomputed here, and FilePath is empty when no folder
                    // object was given.
                    PDFThumbs_ = new ThumbNailPDF(Name, propertyURL, FilePath, IsNewFile);
                    if( thumbNailsNode!=null && thumbNailsNode.NodeType == XmlNodeType.Element)
                    {
                        XmlNodeList thumbNailNodeList = ((XmlElement) thumbNailsNode).SelectNodes("./thumbNail");
                        if(thumbNailNodeList != null && thumbNailNodeList.Count > 0)
                        {
                            foreach(XmlNode currentNode in thumbNailNodeList)
                            {
                                if(currentNode.NodeType == XmlNodeType.Element)
                                {
                                    XmlElement currentThumbNailElem = (XmlElement) currentNode;
                                    // Entries missing either attribute, or with a blank value for
                                    // either, are skipped silently.
                                    if(currentThumbNailElem.HasAttribute("fileName") && currentThumbNailElem.HasAttribute("fileUNCPath"))
                                    {
                                        string imageFileName = currentThumbNailElem.GetAttribute("fileName");
                                        string imageFileURL = currentThumbNailElem.GetAttribute("fileUNCPath");
                                        if( imageFileName!=null && imageFileName.Trim() != string.Empty 
                                            && imageFileURL != null && imageFileURL.Trim() != string.Empty)
                                        {
                                            // Any exception from adding one image is swallowed, so
                                            // a single bad entry does not abort the whole load or
                                            // lose the images already added.
                                            try
                                            {
                                                PDFThumbs_.AddThumbNailImage(imageFileName, imageFileURL);
                                            }
                                            catch(Exception)
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Encrypted files get a thumbnail set carrying only the name. Any thumbNail
                    // children in the XML are ignored.
                    PDFThumbs_ = new ThumbNailPDF(Name);
                }

			}
			catch(Exception err)
			{
				// Wraps every failure. Fields assigned before the failing attribute keep their new
				// values, so the object can be left partly loaded.
				throw new Exception("Error de-serializing the file object", err);
			}
			return true;
		}

		/// <summary>
		/// checks to see if this file was created during the given number of days
		/// </summary>
		/// <param name="daysToCountAsNew">for how many days do we want to treat a file is 'new'</param>
		public bool IsNewFileForDays(int daysToCountAsNew) 
		{
			// Tests whether the PDF creation date falls within a window that runs from midnight a
			// given number of days ago through the last second of today, both ends inclusive, in
			// local time.
			bool isNew = false;
			try
			{
				// The end of the window is 23:59:59 today, so anything created earlier today
				// always falls inside it.
				DateTime presentDate = new DateTime(DateTime.Now.Year,DateTime.Now.Month,
					DateTime.Now.Day,23,59,59);
				TimeSpan dropDay = new TimeSpan(daysToCountAsNew,0,0,0);
				DateTime startDate = presentDate.Subtract(dropDay);
				// The start is moved back to midnight. With 7 days, presentDate minus 7 days lands
				// at 23:59:59 seven days ago and is then set to 00:00:00 that day, so the window
				// spans eight calendar days. A file created at noon seven days ago counts as new;
				// one created the evening before does not.
				DateTime newStartDate = new DateTime(startDate.Year, startDate.Month, startDate.Day,0,0,0);
				bool startDateTest = false;
				bool endDateTest = false;
				// An unset creation date equals DateTime.MinValue and lands before any start, so
				// it is never new.
				int startStatus = this.PDFCreationDate.CompareTo(newStartDate);
				if(startStatus >= 0)
					startDateTest = true;
				// A creation date after tonight fails this end test, so future-dated files are not
				// new.
				int endStatus = this.PDFCreationDate.CompareTo(presentDate);
				if(endStatus <= 0)
					endDateTest = true;

				// With a negative day count, the start falls after presentDate and no date can
				// pass both tests.
				if(startDateTest && endDateTest)
					isNew = true;
				else
					isNew = false;
			}
			catch(Exception err)
			{
				isNew = false;
				// A day count too large for the date range makes the subtraction above throw; it
				// reaches the caller wrapped here.
				throw new Exception("Error determining if the file is new", err);
			}
			return isNew;
		}

		/// <summary>
		/// Emits raw values: booleans as True or False, and sizes in bytes.
		/// </summary>
		public XmlElement GetUnFormattedXML(ref XmlDocument xmlDoc)
		{
			XmlElement elem = null;
			try
			{
				// Delegates to the main overload and only adds its own wrapper around failures.
				elem = GetXML(ref xmlDoc, false);
			}
			catch(Exception err)
			{
				throw new Exception("The un-formatted XML for the file object cannot be created", err);
			}
			return elem;
		}

		/// <summary>
		/// Emits the display form: sizes in KB with en-US grouping and booleans as labels.
		/// </summary>
		public XmlElement GetXML(ref XmlDocument xmlDoc)
		{
			XmlElement elem = null;
			try
			{
				elem = GetXML(ref xmlDoc, true);
			}
			catch(Exception err)
			{
				throw new Exception("The XML for the file object cannot be created", err);
			}
			return elem;
		}

		/// <summary>
		/// Builds a file element from the current fields. formatAttribs switches sizes and most
		/// flags between raw and display text, and dates, ids and links are written the same way in
		/// both modes.
		/// </summary>
		public XmlElement GetXML(ref XmlDocument xmlDoc, bool formatAttribs)
		{
			// The element is created but not appended, so the caller must attach it. A null xmlDoc
			// fails here, outside the try, so that exception is not wrapped.
			XmlElement elem = xmlDoc.CreateElement("file");
			try
			{ 
				elem.SetAttribute("fileID", fileID_.ToString());
				elem.SetAttribute("name", name_.ToString());
				elem.SetAttribute("folderID", folderID_.ToString());
				// The id is written twice because DeSerialize reads parentFolderID while consumers
				// of the output may read folderID.
				elem.SetAttribute("parentFolderID", folderID_.ToString());
				// Unset dates become empty attributes. Set dates use DateTime.ToString under the
				// current thread culture, so their text varies by culture.
				if(originalCreationDate_.CompareTo(defaultDate_) == 0)
					elem.SetAttribute("originalCreationDate","");
				else
					elem.SetAttribute("originalCreationDate",originalCreationDate_.ToString());
				if(originalAccessedDate_.CompareTo(defaultDate_) == 0)
					elem.SetAttribute("originalAccessedDate","");
				else
					elem.SetAttribute("originalAccessedDate",originalAccessedDate_.ToString());
				if(originalModifiedDate_.CompareTo(defaultDate_) == 0)
					elem.SetAttribute("originalModifiedDate","");
				else
					elem.SetAttribute("originalModifiedDate",originalModifiedDate_.ToString());
				elem.SetAttribute("originalFileName", originalFileName_.ToString());
				elem.SetAttribute("originalFileExtension", originalFileExtension_.ToString());
				double fileSize = 0.0;
				//we want to use a fixed number formatting engine here, which is US-English
				System.Globalization.NumberFormatInfo numberInformation = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
				// The unformatted branch writes the byte count through the default ToString, with
				// no grouping.
				if(formatAttribs)
				{
					//don't localize this one please
					fileSize = this.fileSize_ / 1024.0;
					elem.SetAttribute("fileSize", fileSize.ToString("N", numberInformation));
				}
				else
					elem.SetAttribute("fileSize", this.fileSize_.ToString());
				elem.SetAttribute("totalPages", this.totalPages_.ToString());
				// The display labels here, and for the other flags below, are fixed English text.
				// The localized labels appear only in AddToDataTable.
				if(formatAttribs)
					elem.SetAttribute("merged", (merged_ ? "Merged" : "Not Merged" ));
				else
					elem.SetAttribute("merged", this.merged_.ToString());
				elem.SetAttribute("versionID", this.versionID_.ToString());
				elem.SetAttribute("totalVersions", this.totalVersions_.ToString());
				elem.SetAttribute("binderID", this.binderID_.ToString());
				elem.SetAttribute("binderOrder", this.binderOrder_.ToString());
				elem.SetAttribute("pdfTitle", this.pdfTitle_.ToString());
				elem.SetAttribute("pdfSubject", this.pdfSubject_.ToString());
				elem.SetAttribute("pdfAuthor", this.pdfAuthor_.ToString());
				elem.SetAttribute("pdfKeyword", this.pdfKeyword_.ToString());
				elem.SetAttribute("pdfCreator", this.pdfCreator_.ToString());
				elem.SetAttribute("pdfProducer", this.pdfProducer_.ToString());
				if(pdfCreationDate_.CompareTo(defaultDate_) == 0)
					elem.SetAttribute("pdfCreationDate","");
				else
					elem.SetAttribute("pdfCreationDate",pdfCreationDate_.ToString());
				if(pdfModifiedDate_.CompareTo(defaultDate_) == 0)
					elem.SetAttribute("pdfModifiedDate","");
				else
					elem.SetAttribute("pdfModifiedDate",pdfModifiedDate_.ToString());
				if(formatAttribs)
					elem.SetAttribute("pdfOptimized", (pdfOptimized_ ? "Optimized" : "Not Optimized" ));
				else
					elem.SetAttribute("pdfOptimized", this.pdfOptimized_.ToString());
				// Written as the raw number in both modes; the readable form goes into the
				// security attribute further down.
				elem.SetAttribute("pdfEncrypted", pdfEncrypted_.ToString());
				if(formatAttribs)
				{
					//don't localize this one please
					fileSize = this.pdfFileSize_ / 1024.0;
					elem.SetAttribute("pdfFileSize", fileSize.ToString("N", numberInformation));
				}
				else
				{
					elem.SetAttribute("pdfFileSize", this.pdfFileSize_.ToString());
				}
				elem.SetAttribute("comment", this.comment_.ToString());
				elem.SetAttribute("importance", this.importance_.ToString());
				// These numeric values, like deadLine, use the current culture's default ToString
				// in both modes. deadLine gets no empty-string treatment for an unset date.
				elem.SetAttribute("modificationProgress", this.modificationProgress_.ToString());
				elem.SetAttribute("deadLine", this.deadLine_.ToString());
				elem.SetAttribute("thumbnailTopLeftX", this.thumbnailTopLeftX_.ToString());
				elem.SetAttribute("thumbnailTopLeftY", this.thumbnailTopLeftY_.ToString());
				elem.SetAttribute("thumbnailBotLeftX", this.thumbnailBotLeftX_.ToString());
				elem.SetAttribute("thumbnailBotLeftY", this.thumbnailBotLeftY_.ToString());
				if(formatAttribs)
					elem.SetAttribute("active", (active_ ? "Active" : "Inactive"));
				else
					elem.SetAttribute("active", this.active_.ToString());
				if(deletionDate_.CompareTo(defaultDate_) == 0)
					elem.SetAttribute("deletionDate","");
				else
					elem.SetAttribute("deletionDate",deletionDate_.ToString());
				// Always written as raw True or False, even in formatted mode.
				elem.SetAttribute("undoMode", undoMode_.ToString());
				elem.SetAttribute("blankPage", this.blankPage_.ToString());
				if(pdfAccessedDate_.CompareTo(defaultDate_) == 0)
					elem.SetAttribute("pdfAccessedDate","");
				else
					elem.SetAttribute("pdfAccessedDate",pdfAccessedDate_.ToString());
				if(formatAttribs)
					elem.SetAttribute("isUnRead", (isUnRead_ ? "Unread" : "Not Unread"));
				else
					elem.SetAttribute("isUnRead", this.isUnRead_.ToString ());
				if(formatAttribs)
					elem.SetAttribute("isOrgModified", (isOrgModified_ ? "Modified" : "Not Modified"));
				else
					elem.SetAttribute("isOrgModified", this.isOrgModified_.ToString());
				if(formatAttribs)
					elem.SetAttribute("isOCR", (isOCR_ ? "Yes" : "No"));
				else
					elem.SetAttribute("isOCR", this.isOCR_.ToString());
				if(formatAttribs)
					elem.SetAttribute("isOpen", (isOpen_ ? "Open" : "Not Open"));
				else
					elem.SetAttribute("isOpen", this.isOpen_.ToString());
				if(formatAttribs)
					elem.SetAttribute("isSigned", (isSigned_ ? "Signed" : "Unsigned"));
				else
					elem.SetAttribute("isSigned", this.isSigned_.ToString());
				if(formatAttribs)
					elem.SetAttribute("isTimeStamped", (isTimeStamped_ ? "Timestamped" : "Not Timestamped"));
				else
					elem.SetAttribute("isTimeStamped", this.isTimeStamped_.ToString());
				elem.SetAttribute("permissionType", this.permissionType_.ToString());
				// The icon is picked by encryption alone; the same blank icon is used by
				// GetBlankXML.
				if(pdfEncrypted_ != 0)
					elem.SetAttribute("propImageURL", "~/Images/BlankProp.ico");
				else
					elem.SetAttribute("propImageURL", "~/Images/infoicon.jpg");
				// Uses the snapshot from DeSerialize, not a fresh IsNewFileForDays check.
				elem.SetAttribute("isNewFile", (isNewFile_ ? "NEW" : "")); 
				// Unlike DeSerialize and AddToDataTable, this is the bare page URL without the
				// OpenFileProp wrapper or a GUID.
				if(pdfEncrypted_ != 0)
					elem.SetAttribute("propertyURL", "");
				else
					elem.SetAttribute("propertyURL", "FileProperties.aspx?fileName=" 
												+ URLizeString(name_) + "&parentFolderID=" + folderID_.ToString()
												+ "&fileID=" + fileID_.ToString()
												+ "&uiCulture=" + System.Threading.Thread.CurrentThread.CurrentCulture.Name);
				// FilePath generates a new GUID on each call, so two GetXML calls never give
				// identical filePath values.
				elem.SetAttribute("filePath", FilePath);
				// Going through the property may resolve and cache the folder name as a side
				// effect.
				elem.SetAttribute("parentFolderName", ParentFolderName);
				elem.SetAttribute("residingHost", residingHost_);
				elem.SetAttribute("parentFolderUNCPath", parentFolderUNCPath_);

				// Fixed English labels for 0, 1 and 2. Any other code gets an empty label.
				if (this.pdfEncrypted_ == 0)
					elem.SetAttribute("security", "Not Encrypted");
				else if (this.pdfEncrypted_ == 1)
					elem.SetAttribute("security", "Encrypted by Password");
				else if (this.pdfEncrypted_ == 2)
					elem.SetAttribute("security", "Encrypted by Digital ID");
				else
					elem.SetAttribute("security", "");

				// The thumbNails element is always appended, even when empty. Its children use the
				// thumbNail, fileName and fileUNCPath names that DeSerialize reads back.
				XmlElement thumbNailsNode = xmlDoc.CreateElement("thumbNails");
				if(PDFThumbs_ != null && PDFThumbs_.ThumbNailImageCount > 0)
				{
					for(int i=0; i<PDFThumbs_.ThumbNailImageCount; i++)
					{
						// Null entries returned by the thumbnail set are skipped rather than
						// written as empty children.
						ThumbNailImage currentThumbNailImage = PDFThumbs_.GetThumbNailImageAt(i);
						if(currentThumbNailImage != null)
						{
							XmlElement thumbNailNode = xmlDoc.CreateElement("thumbNail");
							thumbNailNode.SetAttribute("fileName", currentThumbNailImage.ImageFileName);
							thumbNailNode.SetAttribute("fileUNCPath", currentThumbNailImage.ImageURL);
							thumbNailsNode.AppendChild(thumbNailNode);
						}
					}
				}
				elem.AppendChild(thumbNailsNode);
			}
			catch(Exception err)
			{
				// Failures inside the body reach callers wrapped in this message, and the public
				// overloads wrap them once more.
				throw new Exception("The XML for the file object cannot be created", err);
			}
			return elem;
		}

		/// <summary>
		/// Appends one row for this file. The table must already carry the columns created by
		/// AddColumnsToDataTable, and resourceDelegate supplies the localized labels.
		/// </summary>
		public void AddToDataTable(ref DataTable dataTable, GetResourceStringDelegate resourceDelegate) 
		{
			DataRow dataRow = null;
			try
			{
				// A null table is reported by throwing, unlike AddColumnsToDataTable, which
				// ignores one.
				if(dataTable != null)
				{
					// Each assignment below names a column. If a name is missing from the table,
					// the indexer throws, and the exception is wrapped at the end.
					dataRow = dataTable.NewRow();
					dataRow["fileID"] = fileID_;
					dataRow["name"] = name_;
					dataRow["folderID"] = folderID_;
					dataRow["parentFolderID"] = folderID_;
					// Dates are stored raw, so an unset one appears as DateTime.MinValue rather
					// than as the empty string that GetXML writes.
					dataRow["originalCreationDate"] = originalCreationDate_;
					dataRow["originalAccessedDate"] = originalAccessedDate_;
					dataRow["originalModifiedDate"] = originalModifiedDate_;
					dataRow["originalFileName"] = originalFileName_;
					dataRow["originalFileExtension"] = originalFileExtension_;
					//don't localize this one please
					double fileSize = this.fileSize_ / 1024.0;
					dataRow["fileSize"] = fileSize;
					dataRow["totalPages"] = this.totalPages_;
					dataRow["merged"] = (merged_ ? "Merged" : "Not Merged" );
					dataRow["versionID"] = this.versionID_;
					dataRow["totalVersions"] = this.totalVersions_;
					dataRow["binderID"] = this.binderID_;
					dataRow["binderOrder"] = this.binderOrder_;
					dataRow["pdfTitle"] = this.pdfTitle_;
					dataRow["pdfSubject"] = this.pdfSubject_;
					dataRow["pdfAuthor"] = this.pdfAuthor_;
					dataRow["pdfKeyword"] = this.pdfKeyword_;
					dataRow["pdfCreator"] = this.pdfCreator_;
					dataRow["pdfProducer"] = this.pdfProducer_;
					dataRow["pdfCreationDate"] = this.pdfCreationDate_;
					dataRow["pdfModifiedDate"] = this.pdfModifiedDate_;
					dataRow["pdfOptimized"] = (pdfOptimized_ ? "Optimized" : "Not Optimized" );

					// Codes other than 0, 1 and 2 assign nothing, so the cell stays DBNull.
					if (this.pdfEncrypted_ == 0)
						dataRow["pdfEncrypted"] = resourceDelegate("RES_STR_TEXT_NOT_ENCRYPTED");
					else if (this.pdfEncrypted_ == 1)
						dataRow["pdfEncrypted"] = resourceDelegate("RES_STR_TEXT_ENCRYPTED_BY_PASSWORD");
					else if (this.pdfEncrypted_ == 2)
						dataRow["pdfEncrypted"] = resourceDelegate("RES_STR_TEXT_ENCRYPTED_BY_DIGITAL_ID");

					//don't localize this one please
					fileSize = this.pdfFileSize_ / 1024.0;
					dataRow["pdfFileSize"] = fileSize;
					dataRow["comment"] = this.comment_;

					// The importance branch always calls resourceDelegate, so every row needs a
					// non-null delegate.
					if (string.Compare(this.importance_, "high", true) == 0)
						dataRow["importance"] = resourceDelegate("RES_STR_TEXT_IMPORTANCE_HIGH");
					else if (string.Compare(this.importance_, "low", true) == 0)
						dataRow["importance"] = resourceDelegate("RES_STR_TEXT_IMPORTANCE_LOW");
					else if (string.Compare(this.importance_, "normal", true) == 0)
						dataRow["importance"] = resourceDelegate("RES_STR_TEXT_IMPORTANCE_NORMAL");
					else
						dataRow["importance"] = resourceDelegate("RES_STR_TEXT_IMPORTANCE_NA");

					dataRow["modificationProgress"] = this.modificationProgress_;
					dataRow["deadLine"] = this.deadLine_;
					dataRow["thumbnailTopLeftX"] = this.thumbnailTopLeftX_;
					dataRow["thumbnailTopLeftY"] = this.thumbnailTopLeftY_;
					dataRow["thumbnailBotLeftX"] = this.thumbnailBotLeftX_;
					dataRow["thumbnailBotLeftY"] = this.thumbnailBotLeftY_;
					dataRow["active"] = (active_ ? "Active" : "Inactive");
					dataRow["deletionDate"] = this.deletionDate_;
					dataRow["undoMode"] = this.undoMode_;
					dataRow["blankPage"] = this.blankPage_;
					dataRow["pdfAccessedDate"] = this.pdfAccessedDate_;
					dataRow["isUnRead"] = (isUnRead_ ? "Unread" : "Not Unread");
					dataRow["isOrgModified"] = (isOrgModified_ ? "Modified" : "Not Modified");
					// The OCR, signature and timestamp labels are localized, while the merged,
					// optimized, active, unread, modified and open labels stay fixed English.
					dataRow["isOCR"] = (isOCR_ ? resourceDelegate("RES_STR_TEXT_FINISHED") : resourceDelegate("RES_STR_TEXT_NOT_FINISHED"));
					dataRow["isOpen"] = (isOpen_ ? "Open" : "Not Open");
					dataRow["isSigned"] = (isSigned_ ? resourceDelegate("RES_STR_TEXT_SIGNED") : resourceDelegate("RES_STR_TEXT_UNSIGNED"));
					dataRow["isTimeStamped"] = (isTimeStamped_ ? resourceDelegate("RES_STR_TEXT_TIME_STAMPED") : resourceDelegate("RES_STR_TEXT_NOT_TIME_STAMPED"));
					dataRow["permissionType"] = this.permissionType_;

					if(pdfEncrypted_ != 0)
						dataRow["propImageURL"] = "~/Images/BlankProp.ico";
					else
						dataRow["propImageURL"] = "~/Images/infoicon.jpg";

					// Uses the same DeSerialize-time snapshot as GetXML.
					dataRow["isNewFile"] = (isNewFile_ ? "NEW" : ""); 

					// The script-call form, with a fresh GUID, matching what DeSerialize passes to
					// the thumbnail set.
					if(pdfEncrypted_ != 0)
						dataRow["propertyURL"] = "";
					else
						dataRow["propertyURL"] = "OpenFileProp('FileProperties.aspx?fileName=" 
							+ URLizeString(name_) + "&parentFolderID=" + folderID_.ToString()
							+ "&fileID=" + fileID_.ToString() 
							+ "&uiCulture=" + System.Threading.Thread.CurrentThread.CurrentCulture.Name
							+ "', '" + GetUniqueName() + "');";
					dataRow["filePath"] = FilePath;
					dataRow["parentFolderName"] = ParentFolderName;
					dataRow["residingHost"] = residingHost_;
					dataRow["parentFolderUNCPath"] = parentFolderUNCPath_;

					if (this.pdfEncrypted_ == 0)
						dataRow["security"] = resourceDelegate("RES_STR_TEXT_NOT_ENCRYPTED");
					else if (this.pdfEncrypted_ == 1)
						dataRow["security"] = resourceDelegate("RES_STR_TEXT_ENCRYPTED_BY_PASSWORD");
					else if (this.pdfEncrypted_ == 2)
						dataRow["security"] = resourceDelegate("RES_STR_TEXT_ENCRYPTED_BY_DIGITAL_ID");
					
					// AcceptChanges marks every row in the table as unchanged, including rows
					// added by earlier calls, so RowState cannot be used afterwards to find the
					// new rows.
					dataTable.Rows.Add(dataRow);
					dataTable.AcceptChanges();
				}
				else
				{
					throw new Exception("DataTable was not initialized");
				}
			}
			catch(Exception err)
			{
				throw new Exception("The DataRow for the file object cannot be created", err);
			}
		}

		/// <summary>
		/// Creates the schema that AddToDataTable fills. Run it once per table: a second call fails
		/// on the first duplicate column name and surfaces as the wrapped exception. A null table
		/// is ignored silently.
		/// </summary>
		public static void AddColumnsToDataTable(ref DataTable dataTable) 
		{
			try
			{
				if(dataTable != null)
				{
					dataTable.Columns.Add("fileID", typeof(Int64));
					dataTable.Columns.Add("name", typeof(string));
					dataTable.Columns.Add("folderID", typeof(Int32));
					dataTable.Columns.Add("parentFolderID", typeof(Int32));
					dataTable.Columns.Add("originalCreationDate", typeof(DateTime));
					dataTable.Columns.Add("originalAccessedDate", typeof(DateTime));
					dataTable.Columns.Add("originalModifiedDate", typeof(DateTime));
					dataTable.Columns.Add("originalFileName", typeof(string));
					dataTable.Columns.Add("originalFileExtension", typeof(string));
					// A double holds the KB value computed in AddToDataTable, not the raw byte
					// count.
					dataTable.Columns.Add("fileSize", typeof(double));
					dataTable.Columns.Add("totalPages", typeof(Int64));
					dataTable.Columns.Add("merged", typeof(string));
					dataTable.Columns.Add("versionID", typeof(string));
					dataTable.Columns.Add("totalVersions", typeof(Int32));
					dataTable.Columns.Add("binderID", typeof(Int64));
					dataTable.Columns.Add("binderOrder", typeof(Int64));
					dataTable.Columns.Add("pdfTitle", typeof(string));
					dataTable.Columns.Add("pdfSubject", typeof(string));
					dataTable.Columns.Add("pdfAuthor", typeof(string));
					dataTable.Columns.Add("pdfKeyword", typeof(string));
					dataTable.Columns.Add("pdfCreator", typeof(string));
					dataTable.Columns.Add("pdfProducer", typeof(string));
					dataTable.Columns.Add("pdfCreationDate", typeof(DateTime));
					dataTable.Columns.Add("pdfModifiedDate", typeof(DateTime));
					dataTable.Columns.Add("pdfOptimized", typeof(string));
					// Holds the localized encryption label rather than the numeric code, which is
					// why it is a string column.
					dataTable.Columns.Add("pdfEncrypted", typeof(string));
					dataTable.Columns.Add("pdfFileSize", typeof(double));
					dataTable.Columns.Add("comment", typeof(string));
					dataTable.Columns.Add("importance", typeof(string));
					dataTable.Columns.Add("modificationProgress", typeof(double));
					dataTable.Columns.Add("deadLine", typeof(DateTime));
					dataTable.Columns.Add("thumbnailTopLeftX", typeof(Int64));
					dataTable.Columns.Add("thumbnailTopLeftY", typeof(Int64));
					dataTable.Columns.Add("thumbnailBotLeftX", typeof(float));
					dataTable.Columns.Add("thumbnailBotLeftY", typeof(float));
					dataTable.Columns.Add("active", typeof(string));
					dataTable.Columns.Add("deletionDate", typeof(DateTime));
					// The only Boolean column; the other flags are string columns that hold
					// labels.
					dataTable.Columns.Add("undoMode", typeof(Boolean));
					dataTable.Columns.Add("blankPage", typeof(string));
					dataTable.Columns.Add("pdfAccessedDate", typeof(DateTime));
					dataTable.Columns.Add("isUnRead", typeof(string));
					dataTable.Columns.Add("isOrgModified", typeof(string));
					dataTable.Columns.Add("isOCR", typeof(string));
					dataTable.Columns.Add("isOpen", typeof(string));
					dataTable.Columns.Add("isSigned", typeof(string));
					dataTable.Columns.Add("isTimeStamped", typeof(string));
					dataTable.Columns.Add("permissionType", typeof(Int32));
					dataTable.Columns.Add("propImageURL", typeof(string));
					dataTable.Columns.Add("isNewFile", typeof(string));
					dataTable.Columns.Add("propertyURL", typeof(string));
					// Receives the FilePath script call, not a file-system path.
					dataTable.Columns.Add("filePath", typeof(string));
					dataTable.Columns.Add("parentFolderName", typeof(string));
					dataTable.Columns.Add("residingHost", typeof(string));
					dataTable.Columns.Add("parentFolderUNCPath", typeof(string));
					dataTable.Columns.Add("security", typeof(string));
				}
			}
			catch(Exception err)
			{
				throw new Exception("Failed to set the data types for the data set columns", err);
			}
		}

		/// <summary>
		/// Static and independent of any instance. It emits a file element with the same attribute
		/// names as GetXML plus isDummy, every value empty except the icon, and no thumbNails
		/// child.
		/// </summary>
		public static XmlElement GetBlankXML(ref XmlDocument xmlDoc)
		{
			XmlElement elem = xmlDoc.CreateElement("file");
			try
			{ 
				// The only place isDummy is written; GetXML never sets it, so its presence marks
				// this blank element.
				elem.SetAttribute("isDummy", "true");
				elem.SetAttribute("fileID", "");
				elem.SetAttribute("name", "");
				elem.SetAttribute("folderID", "");
				elem.SetAttribute("parentFolderID", "");
				elem.SetAttribute("originalCreationDate","");
				elem.SetAttribute("originalAccessedDate", "");
				elem.SetAttribute("originalModifiedDate", "");
				elem.SetAttribute("originalFileName", "");
				elem.SetAttribute("originalFileExtension", "");
				elem.SetAttribute("fileSize", "");
				elem.SetAttribute("totalPages", "");
				elem.SetAttribute("merged", "");
				elem.SetAttribute("versionID", "");
				elem.SetAttribute("totalVersions", "");
				elem.SetAttribute("binderID", "");
				elem.SetAttribute("binderOrder", "");
				elem.SetAttribute("pdfTitle", "");
				elem.SetAttribute("pdfSubject", "");
				elem.SetAttribute("pdfAuthor", "");
				elem.SetAttribute("pdfKeyword", "");
				elem.SetAttribute("pdfCreator", "");
				elem.SetAttribute("pdfProducer", "");
				elem.SetAttribute("pdfCreationDate","");
				elem.SetAttribute("pdfModifiedDate","");
				elem.SetAttribute("pdfOptimized", "");
				elem.SetAttribute("pdfEncrypted", "");
				elem.SetAttribute("pdfFileSize", "");
				elem.SetAttribute("comment", "");
				elem.SetAttribute("importance", "");
				elem.SetAttribute("modificationProgress", "");
				elem.SetAttribute("deadLine","");
				elem.SetAttribute("thumbnailTopLeftX", "");
				elem.SetAttribute("thumbnailTopLeftY", "");
				elem.SetAttribute("thumbnailBotLeftX", "");
				elem.SetAttribute("thumbnailBotLeftY", "");
				elem.SetAttribute("active", "");
				elem.SetAttribute("deletionDate", "");
				elem.SetAttribute("undoMode", "");
				elem.SetAttribute("blankPage", "");
				elem.SetAttribute("pdfAccessedDate", "");
				elem.SetAttribute("isUnRead", "");
				elem.SetAttribute("isOrgModified", "");
				elem.SetAttribute("isOCR", "");
				elem.SetAttribute("isOpen", "");
				elem.SetAttribute("isSigned", "");
				elem.SetAttribute("isTimeStamped", "");
				elem.SetAttribute("permissionType", "");
				// Uses the same icon that GetXML chooses for encrypted files.
				elem.SetAttribute("propImageURL", "~/Images/BlankProp.ico");
				elem.SetAttribute("isNewFile",""); 
				elem.SetAttribute("propertyURL", "");
				elem.SetAttribute("filePath", "");
				elem.SetAttribute("parentFolderName", "");
				elem.SetAttribute("residingHost", "");
				elem.SetAttribute("parentFolderUNCPath", "");

				elem.SetAttribute("security", "");
			}
			catch(Exception err)
			{
				throw new Exception("The XML for the file object cannot be created", err);
			}
			return elem;
		}
	}
}
