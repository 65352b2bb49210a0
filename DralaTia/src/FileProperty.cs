/*
 * Holds the settings for one column: its database id, field name and header, whether it is
 * visible, and its list position. It also keeps the original position and visibility as a
 * baseline.
 */
namespace DralaTia
{
	public class FileProperty
	{
		public int DBIndex = -1;
		public string FieldName = string.Empty;
		public string FieldHeader = string.Empty;
		public bool IsVisible = false;
		public bool IsMandatory = false;
		public int ListIndex = -1;
		/// <summary>
		/// OrgListIndex and OrgVisibility are the saved baseline. FilePropertiesCollection.Undo
		/// copies them back into ListIndex and IsVisible, and Commit overwrites them with the
		/// current values.
		/// </summary>
		public int OrgListIndex = -1;
		public bool OrgVisibility = false;
		public System.Web.UI.WebControls.DataGridColumn GridColumn = null;
		public System.Web.UI.WebControls.DataGridColumn SearchGridColumn = null;
		public System.Web.UI.WebControls.DataGridColumn NewFilesGridColumn = null;
		public FileProperty(int dbIndex, int orgListIndex, int listIndex, string fieldName, string fieldHeader, bool orgVisibility, bool visible, bool mandatory)
		{
			DBIndex =dbIndex;
			FieldName = fieldName;
			FieldHeader = fieldHeader;
			IsVisible = visible;
			IsMandatory = mandatory;
			ListIndex = listIndex;
			OrgListIndex = orgListIndex;
			OrgVisibility = orgVisibility;
		}
	}
}
