/*
 * Keeps a thumbnail image's file name and location, and both must be non-empty when the object is
 * constructed. The image is opened from that location only when a property asks for it.
 */
using System;
using System.Drawing;

namespace DralaTia
{
	[Serializable]
	public class ThumbNailImage
	{
		private Bitmap imageBitmap_ = null;
		private string imageFileName_ = string.Empty;
		private string imageURL_ = string.Empty;		
		private int imageWidth_ = 0;
		private int imageHeight_ = 0;
		

		public ThumbNailImage(string imageFileName, string imageURL) 
		{
			try
			{
				if(imageFileName==null || imageFileName==string.Empty)
					throw new Exception("Image file name is not specified");
				if(imageURL==null || imageURL==string.Empty)
					throw new Exception("Image URL is not specified");

				this.imageFileName_ = imageFileName;
				this.imageURL_ = imageURL;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		#region Public Properties
		public string ImageFileName
		{
			get
			{
				return this.imageFileName_;
			}
		}

		public string ImageURL
		{
			get
			{
				return this.imageURL_;
			}
		}

		public Bitmap ImageBitmap
		{
			get
			{
				// Each read opens a new Bitmap from ImageURL and returns it undisposed, so the
				// caller owns it. If the load fails, it returns null instead of throwing.
				this.imageBitmap_ = null;
				try
				{
					this.imageBitmap_ = new Bitmap(this.imageURL_);
				}
				catch(Exception)
				{
					this.imageBitmap_ = null;
				}
				return this.imageBitmap_;
			}	
		}

		public int ImageWidth
		{
			get
			{
				// Loads the image only to read its width and then disposes it. A failed load
				// leaves the width at 0.
				this.imageWidth_ = 0;
				try
				{
					this.imageBitmap_ = new Bitmap(this.imageURL_); 
					this.imageWidth_ = this.imageBitmap_.Width;
					this.imageBitmap_.Dispose();
				}
				catch(Exception){}
				return this.imageWidth_;
			}
		}


		public int ImageHeight
		{
			get
			{
				// Uses the same load, read and dispose pattern as ImageWidth, and returns 0 when
				// the image cannot be opened.
				this.imageHeight_ = 0;
				try
				{
					this.imageBitmap_ = new Bitmap(this.imageURL_); 
					this.imageHeight_ = this.imageBitmap_.Height;
					this.imageBitmap_.Dispose();
				}
				catch(Exception){}
				return this.imageHeight_;
			}
		}
		#endregion Public Properties
	}
}
