/*
 * Describes one PDF and keeps an ordered list of thumbnail images with a shared cursor over it.
 * The four-argument constructor records the file details, and the single-argument one only marks
 * the PDF secured and sets its name. AddThumbNailImage appends images. GetThumbNailImageAt with
 * isSeeking, GetNextThumbNailImage and GetPrevThumbNailImage move the cursor, and
 * GetCurrentThumbNailImage reads the image at it. Reset parks the cursor at -1, before the first
 * image.
 */
using System;
using System.Collections.ObjectModel;

namespace DralaTia
{
	[Serializable]
	public class ThumbNailPDF
	{
		private string PDFFileName_ = string.Empty;
		private string filePropertyURL_ = string.Empty;
		private string fileURL_ = string.Empty;
		private bool isNewFile_ = false;
		private bool isSecured_ = false;
		private Collection<ThumbNailImage> thumbNailImageCollection_ = new Collection<ThumbNailImage>();
		/// <summary>
		/// Starts at 0, so the first image added becomes current at once. Only Reset sets it to -1.
		/// </summary>
		private int currentThumbNailImageIndex_ = 0;

		public ThumbNailPDF(string PDFFileName, string filePropertyURL, string fileURL, bool isNewFile)
		{
			try
			{
				if(PDFFileName==null || PDFFileName==string.Empty)
				{
					throw new Exception("PDF file name is not specified");
				}
				// A null filePropertyURL becomes empty, but a null fileURL is stored as given.
				if(filePropertyURL==null)
					filePropertyURL=string.Empty;

				this.PDFFileName_ = PDFFileName;
				this.filePropertyURL_ = filePropertyURL;
				this.fileURL_ = fileURL;
				this.isNewFile_ = isNewFile;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		public ThumbNailPDF(string securedPDFFileName)
		{
			try
			{
				if(securedPDFFileName==null || securedPDFFileName==string.Empty)
				{
					throw new Exception("Secured PDF file name is not specified");
				}

				// The secured form leaves both URLs empty and IsNewFile false.
				this.isSecured_ = true;
				this.PDFFileName_ = securedPDFFileName;			
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#region Public Properties
		public string PDFFileName
		{
			get
			{
				return this.PDFFileName_;
			}
		}

		public string FilePropertyURL
		{
			get
			{
				return this.filePropertyURL_;
			}
		}

		public string FileURL
		{
			get
			{
				return this.fileURL_;
			}
		}

		public bool IsNewFile
		{
			get
			{
				return this.isNewFile_;
			}
		}

		public int ThumbNailImageCount
		{
			get
			{
				return this.thumbNailImageCollection_.Count;
			}
		}

		public bool IsSecured
		{
			get
			{
				return this.isSecured_;
			}
		}

		public int CurrentThumbNailImageIndex
		{
			get
			{
				// An empty list reports -1 whatever the stored cursor holds.
				if(this.thumbNailImageCollection_==null ||
					(this.thumbNailImageCollection_!=null && this.thumbNailImageCollection_.Count==0))
					return -1;
				return this.currentThumbNailImageIndex_;
			}
		}

		#endregion Public Properties

		#region Public Methods
		public void AddThumbNailImage(string imageFileName, string imageURL)
		{
			try
			{
				// ThumbNailImage's constructor throws for an empty name or URL, so nothing is
				// added in that case.
				ThumbNailImage thumbImg = new ThumbNailImage(imageFileName, imageURL);
				this.thumbNailImageCollection_.Add(thumbImg);
			}
			catch(Exception ex)
			{
				throw ex;
			}			
		}

		public ThumbNailImage GetThumbNailImageAt(int index)
		{
			try
			{
				// An out-of-range index returns null instead of throwing, and this overload never
				// moves the cursor.
				if(index >= 0 && index < this.thumbNailImageCollection_.Count)
				{
					return this.thumbNailImageCollection_[index];
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return null;	
		}

		public ThumbNailImage GetThumbNailImageAt(int index, bool isSeeking)
		{
			try
			{
				if(index >= 0 && index < this.thumbNailImageCollection_.Count)
				{
					// With isSeeking true, a valid index also becomes the position that the next
					// and previous methods step from.
					if(isSeeking)
						this.currentThumbNailImageIndex_ = index;
					return this.thumbNailImageCollection_[index];
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return null;	
		}

		public ThumbNailImage GetCurrentThumbNailImage()
		{
			try
			{
				// Returns null when the cursor is -1 after Reset, or is otherwise outside the
				// list.
				if(this.ThumbNailImageCount >0 &&
					this.currentThumbNailImageIndex_>=0 && this.currentThumbNailImageIndex_<this.ThumbNailImageCount)
				{
					return this.thumbNailImageCollection_[currentThumbNailImageIndex_];
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}			
			return null;
		}

		public ThumbNailImage GetNextThumbNailImage()
		{
			try
			{
				// Advances only while a later image exists. For example, with 3 images the cursor
				// goes 0, 1, 2, and the next call returns null without moving. After Reset the
				// first call lands on index 0.
				if(this.ThumbNailImageCount >0 &&
					this.currentThumbNailImageIndex_<this.ThumbNailImageCount-1)
				{
					this.currentThumbNailImageIndex_++;
					return GetCurrentThumbNailImage();
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}			
			return null;
		}

		public ThumbNailImage GetPrevThumbNailImage()
		{
			try
			{
				// Steps back only from index 1 or above. At 0 or -1 it returns null and leaves the
				// cursor where it is.
				if(this.ThumbNailImageCount >0 &&
					this.currentThumbNailImageIndex_>0)
				{
					this.currentThumbNailImageIndex_--;
					return GetCurrentThumbNailImage();
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}			
			return null;
		}

		public void Reset()
		{
			try
			{
				this.currentThumbNailImageIndex_ = -1 ;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion Public Methods
	}
}
