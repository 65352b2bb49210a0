using System;
using System.Data;
using System.Collections;

namespace DralaTia
{
	public class FilePropertiesCollection
	{
		private ArrayList addedFileProperties_ = new ArrayList();
		private ArrayList removedFileProperties_ = new ArrayList();

		public FilePropertiesCollection(DataTable dtColumnPreferences)
		{
			try
			{
				if(dtColumnPreferences==null)
					throw new Exception("The column prefrences DataTable is not set properly");
				InitFileProperties(dtColumnPreferences);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		public ArrayList FileProperties
		{
			get
			{
				return this.addedFileProperties_;
			}
		}

		#region Public Methods
		///<summary>
		/// Initialize the array of FileProperties based on the input DataTable
		///</summary>
		public void InitFileProperties(DataTable dtColumnPreferences)
		{
			try
			{
				if(dtColumnPreferences==null)
					throw new Exception("The column prefrences DataTable is not set properly");
				// More rows than FileObject.TOTAL_NUMBER_OF_COLUMNS are accepted; only fewer are
				// rejected.
				if(dtColumnPreferences.Rows.Count < FileObject.TOTAL_NUMBER_OF_COLUMNS)
					throw new Exception("The number of columns in column preferences is not valid");

				// Rows are appended without clearing the list, so a second call adds a second set.
				// The list keeps row order; it is only reordered by ListIndex in Undo.
				for(int i=0;i<dtColumnPreferences.Rows.Count;i++)
				{
					// COLUMN_LIST_INDEX is read as 1-based and stored 0-based, so 3 becomes
					// ListIndex 2. Current and original values start equal, so an Undo straight
					// after loading changes nothing.
					FileProperty fp = new FileProperty((int)dtColumnPreferences.Rows[i]["COLUMN_ID"],
														(int)dtColumnPreferences.Rows[i]["COLUMN_LIST_INDEX"]-1,
														(int)dtColumnPreferences.Rows[i]["COLUMN_LIST_INDEX"]-1,
														dtColumnPreferences.Rows[i]["COLUMN_FIELDNAME"].ToString(),
														dtColumnPreferences.Rows[i]["COLUMN_FIELDHEADER"].ToString(),
														(bool)dtColumnPreferences.Rows[i]["COLUMN_VISIBLE"],
														(bool)dtColumnPreferences.Rows[i]["COLUMN_VISIBLE"],
														false);
					this.addedFileProperties_.Add(fp);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		///<summary>
		/// Returns the FileProperty reference that matches the input FieldHeader
		///</summary>
		public FileProperty GetPropertyByHeader(string header)
		{
			FileProperty fp = null;
			try
			{
				foreach(FileProperty tfp in this.addedFileProperties_)
				{
					// Matching ignores case and stops at the first hit, so of two equal headers
					// only the earlier is ever found.
					if(string.Compare(tfp.FieldHeader,header,true)==0)
					{
						fp = tfp;
						break;
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return fp;		
		}

		///<summary>
		/// Performs add to grid operation on the FileProperty corresponding to the input FieldHeader
		///</summary>
		public bool AddFileProperty(string header)
		{
			try
			{
				FileProperty fileProperty = GetPropertyByHeader(header);				
				if(fileProperty!=null)
				{
					fileProperty.IsVisible = true;
					return true;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return false;
		}

		///<summary>
		/// Performs delete from grid operation on the FileProperty corresponding to the input FieldHeader
		///</summary>
		public bool RemoveFileProperty(string header)
		{
			try
			{
				FileProperty fileProperty = GetPropertyByHeader(header);
				if(fileProperty!=null)
				{
					fileProperty.IsVisible = false;
					return true;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return false;		
		}


		///<summary>
		/// Performs move up operation on the FileProperty corresponding to the input FieldHeader
		/// in the collection. Reorders the internal collection
		///</summary>
		public bool MoveUp(string header)
		{
			try
			{
				FileProperty fileProperty = GetPropertyByHeader(header);				
				if(fileProperty!=null && fileProperty.IsVisible)
				{		                    
					int index = this.addedFileProperties_.IndexOf(fileProperty);
					if(index==0)
						return false;
					
					int swapWith = -1;

					// Hidden properties are skipped, so the move jumps to the nearest visible one
					// above. For [A(v), h, B(v)], moving B up gives [B, A, h].
					for(int i=index-1;i>=0;i--)
					{
						FileProperty fptemp = (FileProperty)(this.addedFileProperties_[i]);
						if(fptemp.IsVisible)
						{
							swapWith = i;
							break;
						}
					}
					if(swapWith!=-1)
					{
						this.addedFileProperties_.Remove(fileProperty);		
						this.addedFileProperties_.Insert(swapWith, fileProperty);
						UpdateListIndices();
					}
					else
						return false;
				}
				else
					return false;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return true;
		}

		///<summary>
		/// Performs move down operation on the FileProperty corresponding to the input FieldHeader
		/// in the collection. Reorders the internal collection
		///</summary>
		public bool MoveDown(string header)
		{
			try
			{
				FileProperty fileProperty = GetPropertyByHeader(header);				
				if(fileProperty!=null && fileProperty.IsVisible)
				{
					int index = this.addedFileProperties_.IndexOf(fileProperty);
					if(index==this.addedFileProperties_.Count-1)
						return false;
					
					int swapWith = -1;
					for(int i=index+1;i<this.addedFileProperties_.Count;i++)
					{
						FileProperty fptemp = (FileProperty)(this.addedFileProperties_[i]);
						if(fptemp.IsVisible)
						{
							swapWith = i;
							break;
						}
					}

					if(swapWith!=-1)
					{
						// Removing first shifts later items left by one, so inserting at swapWith
						// lands just after the visible neighbour. For [A(v), h, B(v)], moving A
						// down gives [h, B, A].
						this.addedFileProperties_.Remove(fileProperty);		
						this.addedFileProperties_.Insert(swapWith, fileProperty);	
						UpdateListIndices();
					}
					else
						return false;
				}
				else
					return false;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return true;
		}

		///<summary>
		/// Performs move last operation on the FileProperty corresponding to the input FieldHeader
		/// in the collection. Reorders the internal collection
		///</summary>
		public bool MoveLast(string header)
		{
			try
			{
				FileProperty fileProperty = GetPropertyByHeader(header);				
				// Unlike MoveUp and MoveDown, an unknown or hidden header still ends in a true
				// result.
				if(fileProperty!=null && fileProperty.IsVisible)
				{				
					int index = this.addedFileProperties_.IndexOf(fileProperty);
					if(index==this.addedFileProperties_.Count-1)
						return true;

					int lastVisibleIndex = -1;

					// The loop keeps the highest visible index, so hidden properties after the
					// last visible one stay after the moved property.
					for(int i=index+1;i<this.addedFileProperties_.Count;i++)
					{
						FileProperty fptemp = (FileProperty)(this.addedFileProperties_[i]);
						if(fptemp.IsVisible)
						{
							lastVisibleIndex = i;							
						}						
					}

					if(lastVisibleIndex!=-1)
					{
						this.addedFileProperties_.Remove(fileProperty);				
						this.addedFileProperties_.Insert(lastVisibleIndex, fileProperty);					
						UpdateListIndices();
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return true;
		}


		///<summary>
		/// Performs move top operation on the FileProperty corresponding to the input FieldHeader
		/// in the collection. Reorders the internal collection
		///</summary>
		public bool MoveFirst(string header)
		{
			try
			{
				FileProperty fileProperty = GetPropertyByHeader(header);				
				if(fileProperty!=null && fileProperty.IsVisible)
				{					
					int index = this.addedFileProperties_.IndexOf(fileProperty);
					if(index==0)
						return true;

					int firstVisibleIndex = -1;

					// The index keeps being overwritten while scanning down, so it ends at the
					// lowest visible position, and leading hidden properties stay ahead.
					for(int i=index-1;i>=0;i--)
					{
						FileProperty fptemp = (FileProperty)(this.addedFileProperties_[i]);
						if(fptemp.IsVisible)
						{
							firstVisibleIndex = i;							
						}
					}

					if(firstVisibleIndex!=-1)
					{
						this.addedFileProperties_.Remove(fileProperty);				
						this.addedFileProperties_.Insert(firstVisibleIndex, fileProperty);					
						UpdateListIndices();					
					}				
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return true;
		}
		#endregion Public Methods

		#region Private Methods

		///<summary>
		/// sorts the exisitng list of filesproperties based on the listindex property
		///</summary>
		private void Sort()
		{
			try
			{
				int count = this.addedFileProperties_.Count;
				if(count>0)
				{
					for(int i=0;i<count;i++)
					{
						for(int j=i+1;j<count;j++)
						{
							// Exchange sort by ListIndex, quadratic in the number of properties.
							if(((FileProperty)(this.addedFileProperties_[i])).ListIndex>((FileProperty)(this.addedFileProperties_[j])).ListIndex)
							{
								FileProperty temp = (FileProperty)(this.addedFileProperties_[i]);
								this.addedFileProperties_[i] = this.addedFileProperties_[j];
								this.addedFileProperties_[j] = temp;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		///<summary>
		/// rollback all the FileProperty objects in the exisiting collection to the original value
		///</summary>
		public void Undo()
		{
			try
			{
				foreach(FileProperty fileProperty in this.addedFileProperties_)
				{
					fileProperty.ListIndex = fileProperty.OrgListIndex;
					fileProperty.IsVisible = fileProperty.OrgVisibility;
				}
				// Positions in the list must follow the restored indices, hence the sort after
				// rolling back.
				Sort();
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		///<summary>
		/// commits all the FileProperty objects in the exisiting collection by making the original value 
		/// equal to the new value and all the add/remove and reorder operations
		///</summary>
		public void Commit()
		{
			try
			{
				foreach(FileProperty fileProperty in this.addedFileProperties_)
				{
					// Only values are copied; list order already matches ListIndex because every
					// move renumbers it.
					fileProperty.OrgListIndex = fileProperty.ListIndex;
					fileProperty.OrgVisibility = fileProperty.IsVisible;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		///<summary>
		/// updates the list indices for all the file properties based on position in the array list
		///</summary>
		private bool UpdateListIndices()
		{
			try
			{
				int index =0;
				foreach(FileProperty fileProperty in this.addedFileProperties_)
				{
					// Every property is numbered, hidden ones included, so ListIndex runs 0 to
					// Count-1 in list order.
					fileProperty.ListIndex = index++;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return true;		
		}
		#endregion Private Methods

	}
}
