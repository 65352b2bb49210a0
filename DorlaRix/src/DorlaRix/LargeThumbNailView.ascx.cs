/*
 * Shows a paged grid of PDF thumbnails in one of three fixed tables (large 34×3, medium 25×4,
 * small 20×5), with only one table visible at a time. The size, the page, the page size and a
 * hide-properties flag are kept in view state. Page_Load first restores the size through
 * GetThumbNailSize, which sets the id prefix and the row and column counts that every lookup and
 * loop depends on. It then wires each thumbnail in the visible table so that its update event is
 * re-raised as UpdateThumbNailViewEvent. InitializeView stores the collection and calls ResetPage,
 * which clears the grid and calls SeekToPage; that takes one page of items and attaches them cell
 * by cell, hiding unused cells and rows. Cells, rows and thumbnails are found with FindControl by
 * ids built from the prefix, the kind of control, and the row and column digits.
 */
namespace DorlaRix
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using DralaTia;

	/// <summary>
	/// Never creates rows, cells or thumbnails: it only finds the ones declared in the markup by
	/// id, then sets their visibility and content, so an id missing from the markup comes back as
	/// null and is skipped.
	/// </summary>
	public class LargeThumbNailView : System.Web.UI.UserControl
	{
		#region constants
		/// <summary>
		/// Id prefixes for the three tables; the lookup methods put one in front of every id, so
		/// "L" + "Row" + 4 gives "LRow4".
		/// </summary>
		private const string LARGE_THUMBNAIL_PREFIX				= "L";
		private const string MEDIUM_THUMBNAIL_PREFIX			= "M";
		private const string SMALL_THUMBNAIL_PREFIX				= "S";

		/// <summary>
		/// Rows and columns of each table. Their products cap what one table can show: 102 large,
		/// 100 medium and 100 small thumbnails. Rows past these counts are not found by GetRowAt,
		/// so any items that would need them are not shown.
		/// </summary>
		private const int LARGE_THUMBNAIL_TOTAL_ROWS			= 34;
		private const int LARGE_THUMBNAIL_TOTAL_COLUMNS_PER_ROW = 3;

		private const int MEDIUM_THUMBNAIL_TOTAL_ROWS			= 25;
		private const int MEDIUM_THUMBNAIL_TOTAL_COLUMNS_PER_ROW = 4;

		private const int SMALL_THUMBNAIL_TOTAL_ROWS			= 20;
		private const int SMALL_THUMBNAIL_TOTAL_COLUMNS_PER_ROW = 5;
		#endregion

		#region events
		/// <summary>
		/// Raised by OnUpdateThumbNailViewEvent each time a wired thumbnail in the visible table
		/// raises its own update event.
		/// </summary>
		public event UpdateThumbNailViewEventHandler UpdateThumbNailViewEvent;
		#endregion

		#region web controls
		/// <summary>
		/// Large table: rows LRow1 to LRow34, each with three cells and thumbnails whose ids end in
		/// the row digits then the column digit; LThumb342 is row 34, column 2.
		/// </summary>
		protected Table LargeThumbNailTable;
		protected TableRow LRow1;
		protected TableCell LCell11;
		protected LargeThumbnail LThumb11;
		protected TableCell LCell12;
		protected LargeThumbnail LThumb12;
		protected TableCell LCell13;
		protected LargeThumbnail LThumb13;
		protected TableRow LRow2;
		protected TableCell LCell21;
		protected LargeThumbnail LThumb21;
		protected TableCell LCell22;
		protected LargeThumbnail LThumb22;
		protected TableCell LCell23;
		protected LargeThumbnail LThumb23;
		protected TableRow LRow3;
		protected TableCell LCell31;
		protected LargeThumbnail LThumb31;
		protected TableCell LCell32;
		protected LargeThumbnail LThumb32;
		protected TableCell LCell33;
		protected LargeThumbnail LThumb33;
		protected TableRow LRow4;
		protected TableCell LCell41;
		protected LargeThumbnail LThumb41;
		protected TableCell LCell42;
		protected LargeThumbnail LThumb42;
		protected TableCell LCell43;
		protected LargeThumbnail LThumb43;
		protected TableRow LRow5;
		protected TableCell LCell51;
		protected LargeThumbnail LThumb51;
		protected TableCell LCell52;
		protected LargeThumbnail LThumb52;
		protected TableCell LCell53;
		protected LargeThumbnail LThumb53;
		protected TableRow LRow6;
		protected TableCell LCell61;
		protected LargeThumbnail LThumb61;
		protected TableCell LCell62;
		protected LargeThumbnail LThumb62;
		protected TableCell LCell63;
		protected LargeThumbnail LThumb63;
		protected TableRow LRow7;
		protected TableCell LCell71;
		protected LargeThumbnail LThumb71;
		protected TableCell LCell72;
		protected LargeThumbnail LThumb72;
		protected TableCell LCell73;
		protected LargeThumbnail LThumb73;
		protected TableRow LRow8;
		protected TableCell LCell81;
		protected LargeThumbnail LThumb81;
		protected TableCell LCell82;
		protected LargeThumbnail LThumb82;
		protected TableCell LCell83;
		protected LargeThumbnail LThumb83;
		protected TableRow LRow9;
		protected TableCell LCell91;
		protected LargeThumbnail LThumb91;
		protected TableCell LCell92;
		protected LargeThumbnail LThumb92;
		protected TableCell LCell93;
		protected LargeThumbnail LThumb93;
		protected TableRow LRow10;
		protected TableCell LCell101;
		protected LargeThumbnail LThumb101;
		protected TableCell LCell102;
		protected LargeThumbnail LThumb102;
		protected TableCell LCell103;
		protected LargeThumbnail LThumb103;
		protected TableRow LRow11;
		protected TableCell LCell111;
		protected LargeThumbnail LThumb111;
		protected TableCell LCell112;
		protected LargeThumbnail LThumb112;
		protected TableCell LCell113;
		protected LargeThumbnail LThumb113;
		protected TableRow LRow12;
		protected TableCell LCell121;
		protected LargeThumbnail LThumb121;
		protected TableCell LCell122;
		protected LargeThumbnail LThumb122;
		protected TableCell LCell123;
		protected LargeThumbnail LThumb123;
		protected TableRow LRow13;
		protected TableCell LCell131;
		protected LargeThumbnail LThumb131;
		protected TableCell LCell132;
		protected LargeThumbnail LThumb132;
		protected TableCell LCell133;
		protected LargeThumbnail LThumb133;
		protected TableRow LRow14;
		protected TableCell LCell141;
		protected LargeThumbnail LThumb141;
		protected TableCell LCell142;
		protected LargeThumbnail LThumb142;
		protected TableCell LCell143;
		protected LargeThumbnail LThumb143;
		protected TableRow LRow15;
		protected TableCell LCell151;
		protected LargeThumbnail LThumb151;
		protected TableCell LCell152;
		protected LargeThumbnail LThumb152;
		protected TableCell LCell153;
		protected LargeThumbnail LThumb153;
		protected TableRow LRow16;
		protected TableCell LCell161;
		protected LargeThumbnail LThumb161;
		protected TableCell LCell162;
		protected LargeThumbnail LThumb162;
		protected TableCell LCell163;
		protected LargeThumbnail LThumb163;
		protected TableRow LRow17;
		protected TableCell LCell171;
		protected LargeThumbnail LThumb171;
		protected TableCell LCell172;
		protected LargeThumbnail LThumb172;
		protected TableCell LCell173;
		protected LargeThumbnail LThumb173;
		protected TableRow LRow18;
		protected TableCell LCell181;
		protected LargeThumbnail LThumb181;
		protected TableCell LCell182;
		protected LargeThumbnail LThumb182;
		protected TableCell LCell183;
		protected LargeThumbnail LThumb183;
		protected TableRow LRow19;
		protected TableCell LCell191;
		protected LargeThumbnail LThumb191;
		protected TableCell LCell192;
		protected LargeThumbnail LThumb192;
		protected TableCell LCell193;
		protected LargeThumbnail LThumb193;
		protected TableRow LRow20;
		protected TableCell LCell201;
		protected LargeThumbnail LThumb201;
		protected TableCell LCell202;
		protected LargeThumbnail LThumb202;
		protected TableCell LCell203;
		protected LargeThumbnail LThumb203;
		protected TableRow LRow21;
		protected TableCell LCell211;
		protected LargeThumbnail LThumb211;
		protected TableCell LCell212;
		protected LargeThumbnail LThumb212;
		protected TableCell LCell213;
		protected LargeThumbnail LThumb213;
		protected TableRow LRow22;
		protected TableCell LCell221;
		protected LargeThumbnail LThumb221;
		protected TableCell LCell222;
		protected LargeThumbnail LThumb222;
		protected TableCell LCell223;
		protected LargeThumbnail LThumb223;
		protected TableRow LRow23;
		protected TableCell LCell231;
		protected LargeThumbnail LThumb231;
		protected TableCell LCell232;
		protected LargeThumbnail LThumb232;
		protected TableCell LCell233;
		protected LargeThumbnail LThumb233;
		protected TableRow LRow24;
		protected TableCell LCell241;
		protected LargeThumbnail LThumb241;
		protected TableCell LCell242;
		protected LargeThumbnail LThumb242;
		protected TableCell LCell243;
		protected LargeThumbnail LThumb243;
		protected TableRow LRow25;
		protected TableCell LCell251;
		protected LargeThumbnail LThumb251;
		protected TableCell LCell252;
		protected LargeThumbnail LThumb252;
		protected TableCell LCell253;
		protected LargeThumbnail LThumb253;
		protected TableRow LRow26;
		protected TableCell LCell261;
		protected LargeThumbnail LThumb261;
		protected TableCell LCell262;
		protected LargeThumbnail LThumb262;
		protected TableCell LCell263;
		protected LargeThumbnail LThumb263;
		protected TableRow LRow27;
		protected TableCell LCell271;
		protected LargeThumbnail LThumb271;
		protected TableCell LCell272;
		protected LargeThumbnail LThumb272;
		protected TableCell LCell273;
		protected LargeThumbnail LThumb273;
		protected TableRow LRow28;
		protected TableCell LCell281;
		protected LargeThumbnail LThumb281;
		protected TableCell LCell282;
		protected LargeThumbnail LThumb282;
		protected TableCell LCell283;
		protected LargeThumbnail LThumb283;
		protected TableRow LRow29;
		protected TableCell LCell291;
		protected LargeThumbnail LThumb291;
		protected TableCell LCell292;
		protected LargeThumbnail LThumb292;
		protected TableCell LCell293;
		protected LargeThumbnail LThumb293;
		protected TableRow LRow30;
		protected TableCell LCell301;
		protected LargeThumbnail LThumb301;
		protected TableCell LCell302;
		protected LargeThumbnail LThumb302;
		protected TableCell LCell303;
		protected LargeThumbnail LThumb303;
		protected TableRow LRow31;
		protected TableCell LCell311;
		protected LargeThumbnail LThumb311;
		protected TableCell LCell312;
		protected LargeThumbnail LThumb312;
		protected TableCell LCell313;
		protected LargeThumbnail LThumb313;
		protected TableRow LRow32;
		protected TableCell LCell321;
		protected LargeThumbnail LThumb321;
		protected TableCell LCell322;
		protected LargeThumbnail LThumb322;
		protected TableCell LCell323;
		protected LargeThumbnail LThumb323;
		protected TableRow LRow33;
		protected TableCell LCell331;
		protected LargeThumbnail LThumb331;
		protected TableCell LCell332;
		protected LargeThumbnail LThumb332;
		protected TableCell LCell333;
		protected LargeThumbnail LThumb333;
		protected TableRow LRow34;
		protected TableCell LCell341;
		protected LargeThumbnail LThumb341;
		protected TableCell LCell342;
		protected LargeThumbnail LThumb342;
		protected TableCell LCell343;
		protected LargeThumbnail LThumb343;

		/// <summary>
		/// Medium table: rows MRow1 to MRow25 with four cells each; MThumb254 is row 25, column 4.
		/// </summary>
		protected Table MediumThumbNailTable;
		protected TableRow MRow1;
		protected TableCell MCell11;
		protected MediumThumbnail MThumb11;
		protected TableCell MCell12;
		protected MediumThumbnail MThumb12;
		protected TableCell MCell13;
		protected MediumThumbnail MThumb13;
		protected TableCell MCell14;
		protected MediumThumbnail MThumb14;
		protected TableRow MRow2;
		protected TableCell MCell21;
		protected MediumThumbnail MThumb21;
		protected TableCell MCell22;
		protected MediumThumbnail MThumb22;
		protected TableCell MCell23;
		protected MediumThumbnail MThumb23;
		protected TableCell MCell24;
		protected MediumThumbnail MThumb24;
		protected TableRow MRow3;
		protected TableCell MCell31;
		protected MediumThumbnail MThumb31;
		protected TableCell MCell32;
		protected MediumThumbnail MThumb32;
		protected TableCell MCell33;
		protected MediumThumbnail MThumb33;
		protected TableCell MCell34;
		protected MediumThumbnail MThumb34;
		protected TableRow MRow4;
		protected TableCell MCell41;
		protected MediumThumbnail MThumb41;
		protected TableCell MCell42;
		protected MediumThumbnail MThumb42;
		protected TableCell MCell43;
		protected MediumThumbnail MThumb43;
		protected TableCell MCell44;
		protected MediumThumbnail MThumb44;
		protected TableRow MRow5;
		protected TableCell MCell51;
		protected MediumThumbnail MThumb51;
		protected TableCell MCell52;
		protected MediumThumbnail MThumb52;
		protected TableCell MCell53;
		protected MediumThumbnail MThumb53;
		protected TableCell MCell54;
		protected MediumThumbnail MThumb54;
		protected TableRow MRow6;
		protected TableCell MCell61;
		protected MediumThumbnail MThumb61;
		protected TableCell MCell62;
		protected MediumThumbnail MThumb62;
		protected TableCell MCell63;
		protected MediumThumbnail MThumb63;
		protected TableCell MCell64;
		protected MediumThumbnail MThumb64;
		protected TableRow MRow7;
		protected TableCell MCell71;
		protected MediumThumbnail MThumb71;
		protected TableCell MCell72;
		protected MediumThumbnail MThumb72;
		protected TableCell MCell73;
		protected MediumThumbnail MThumb73;
		protected TableCell MCell74;
		protected MediumThumbnail MThumb74;
		protected TableRow MRow8;
		protected TableCell MCell81;
		protected MediumThumbnail MThumb81;
		protected TableCell MCell82;
		protected MediumThumbnail MThumb82;
		protected TableCell MCell83;
		protected MediumThumbnail MThumb83;
		protected TableCell MCell84;
		protected MediumThumbnail MThumb84;
		protected TableRow MRow9;
		protected TableCell MCell91;
		protected MediumThumbnail MThumb91;
		protected TableCell MCell92;
		protected MediumThumbnail MThumb92;
		protected TableCell MCell93;
		protected MediumThumbnail MThumb93;
		protected TableCell MCell94;
		protected MediumThumbnail MThumb94;
		protected TableRow MRow10;
		protected TableCell MCell101;
		protected MediumThumbnail MThumb101;
		protected TableCell MCell102;
		protected MediumThumbnail MThumb102;
		protected TableCell MCell103;
		protected MediumThumbnail MThumb103;
		protected TableCell MCell104;
		protected MediumThumbnail MThumb104;
		protected TableRow MRow11;
		protected TableCell MCell111;
		protected MediumThumbnail MThumb111;
		protected TableCell MCell112;
		protected MediumThumbnail MThumb112;
		protected TableCell MCell113;
		protected MediumThumbnail MThumb113;
		protected TableCell MCell114;
		protected MediumThumbnail MThumb114;
		protected TableRow MRow12;
		protected TableCell MCell121;
		protected MediumThumbnail MThumb121;
		protected TableCell MCell122;
		protected MediumThumbnail MThumb122;
		protected TableCell MCell123;
		protected MediumThumbnail MThumb123;
		protected TableCell MCell124;
		protected MediumThumbnail MThumb124;
		protected TableRow MRow13;
		protected TableCell MCell131;
		protected MediumThumbnail MThumb131;
		protected TableCell MCell132;
		protected MediumThumbnail MThumb132;
		protected TableCell MCell133;
		protected MediumThumbnail MThumb133;
		protected TableCell MCell134;
		protected MediumThumbnail MThumb134;
		protected TableRow MRow14;
		protected TableCell MCell141;
		protected MediumThumbnail MThumb141;
		protected TableCell MCell142;
		protected MediumThumbnail MThumb142;
		protected TableCell MCell143;
		protected MediumThumbnail MThumb143;
		protected TableCell MCell144;
		protected MediumThumbnail MThumb144;
		protected TableRow MRow15;
		protected TableCell MCell151;
		protected MediumThumbnail MThumb151;
		protected TableCell MCell152;
		protected MediumThumbnail MThumb152;
		protected TableCell MCell153;
		protected MediumThumbnail MThumb153;
		protected TableCell MCell154;
		protected MediumThumbnail MThumb154;
		protected TableRow MRow16;
		protected TableCell MCell161;
		protected MediumThumbnail MThumb161;
		protected TableCell MCell162;
		protected MediumThumbnail MThumb162;
		protected TableCell MCell163;
		protected MediumThumbnail MThumb163;
		protected TableCell MCell164;
		protected MediumThumbnail MThumb164;
		protected TableRow MRow17;
		protected TableCell MCell171;
		protected MediumThumbnail MThumb171;
		protected TableCell MCell172;
		protected MediumThumbnail MThumb172;
		protected TableCell MCell173;
		protected MediumThumbnail MThumb173;
		protected TableCell MCell174;
		protected MediumThumbnail MThumb174;
		protected TableRow MRow18;
		protected TableCell MCell181;
		protected MediumThumbnail MThumb181;
		protected TableCell MCell182;
		protected MediumThumbnail MThumb182;
		protected TableCell MCell183;
		protected MediumThumbnail MThumb183;
		protected TableCell MCell184;
		protected MediumThumbnail MThumb184;
		protected TableRow MRow19;
		protected TableCell MCell191;
		protected MediumThumbnail MThumb191;
		protected TableCell MCell192;
		protected MediumThumbnail MThumb192;
		protected TableCell MCell193;
		protected MediumThumbnail MThumb193;
		protected TableCell MCell194;
		protected MediumThumbnail MThumb194;
		protected TableRow MRow20;
		protected TableCell MCell201;
		protected MediumThumbnail MThumb201;
		protected TableCell MCell202;
		protected MediumThumbnail MThumb202;
		protected TableCell MCell203;
		protected MediumThumbnail MThumb203;
		protected TableCell MCell204;
		protected MediumThumbnail MThumb204;
		protected TableRow MRow21;
		protected TableCell MCell211;
		protected MediumThumbnail MThumb211;
		protected TableCell MCell212;
		protected MediumThumbnail MThumb212;
		protected TableCell MCell213;
		protected MediumThumbnail MThumb213;
		protected TableCell MCell214;
		protected MediumThumbnail MThumb214;
		protected TableRow MRow22;
		protected TableCell MCell221;
		protected MediumThumbnail MThumb221;
		protected TableCell MCell222;
		protected MediumThumbnail MThumb222;
		protected TableCell MCell223;
		protected MediumThumbnail MThumb223;
		protected TableCell MCell224;
		protected MediumThumbnail MThumb224;
		protected TableRow MRow23;
		protected TableCell MCell231;
		protected MediumThumbnail MThumb231;
		protected TableCell MCell232;
		protected MediumThumbnail MThumb232;
		protected TableCell MCell233;
		protected MediumThumbnail MThumb233;
		protected TableCell MCell234;
		protected MediumThumbnail MThumb234;
		protected TableRow MRow24;
		protected TableCell MCell241;
		protected MediumThumbnail MThumb241;
		protected TableCell MCell242;
		protected MediumThumbnail MThumb242;
		protected TableCell MCell243;
		protected MediumThumbnail MThumb243;
		protected TableCell MCell244;
		protected MediumThumbnail MThumb244;
		protected TableRow MRow25;
		protected TableCell MCell251;
		protected MediumThumbnail MThumb251;
		protected TableCell MCell252;
		protected MediumThumbnail MThumb252;
		protected TableCell MCell253;
		protected MediumThumbnail MThumb253;
		protected TableCell MCell254;
		protected MediumThumbnail MThumb254;

		/// <summary>
		/// Small table: rows SRow1 to SRow20 with five cells each; SThumb205 is row 20, column 5.
		/// </summary>
		protected Table SmallThumbNailTable;
		protected TableRow SRow1;
		protected TableCell SCell11;
		protected SmallThumbnail SThumb11;
		protected TableCell SCell12;
		protected SmallThumbnail SThumb12;
		protected TableCell SCell13;
		protected SmallThumbnail SThumb13;
		protected TableCell SCell14;
		protected SmallThumbnail SThumb14;
		protected TableCell SCell15;
		protected SmallThumbnail SThumb15;
		protected TableRow SRow2;
		protected TableCell SCell21;
		protected SmallThumbnail SThumb21;
		protected TableCell SCell22;
		protected SmallThumbnail SThumb22;
		protected TableCell SCell23;
		protected SmallThumbnail SThumb23;
		protected TableCell SCell24;
		protected SmallThumbnail SThumb24;
		protected TableCell SCell25;
		protected SmallThumbnail SThumb25;
		protected TableRow SRow3;
		protected TableCell SCell31;
		protected SmallThumbnail SThumb31;
		protected TableCell SCell32;
		protected SmallThumbnail SThumb32;
		protected TableCell SCell33;
		protected SmallThumbnail SThumb33;
		protected TableCell SCell34;
		protected SmallThumbnail SThumb34;
		protected TableCell SCell35;
		protected SmallThumbnail SThumb35;
		protected TableRow SRow4;
		protected TableCell SCell41;
		protected SmallThumbnail SThumb41;
		protected TableCell SCell42;
		protected SmallThumbnail SThumb42;
		protected TableCell SCell43;
		protected SmallThumbnail SThumb43;
		protected TableCell SCell44;
		protected SmallThumbnail SThumb44;
		protected TableCell SCell45;
		protected SmallThumbnail SThumb45;
		protected TableRow SRow5;
		protected TableCell SCell51;
		protected SmallThumbnail SThumb51;
		protected TableCell SCell52;
		protected SmallThumbnail SThumb52;
		protected TableCell SCell53;
		protected SmallThumbnail SThumb53;
		protected TableCell SCell54;
		protected SmallThumbnail SThumb54;
		protected TableCell SCell55;
		protected SmallThumbnail SThumb55;
		protected TableRow SRow6;
		protected TableCell SCell61;
		protected SmallThumbnail SThumb61;
		protected TableCell SCell62;
		protected SmallThumbnail SThumb62;
		protected TableCell SCell63;
		protected SmallThumbnail SThumb63;
		protected TableCell SCell64;
		protected SmallThumbnail SThumb64;
		protected TableCell SCell65;
		protected SmallThumbnail SThumb65;
		protected TableRow SRow7;
		protected TableCell SCell71;
		protected SmallThumbnail SThumb71;
		protected TableCell SCell72;
		protected SmallThumbnail SThumb72;
		protected TableCell SCell73;
		protected SmallThumbnail SThumb73;
		protected TableCell SCell74;
		protected SmallThumbnail SThumb74;
		protected TableCell SCell75;
		protected SmallThumbnail SThumb75;
		protected TableRow SRow8;
		protected TableCell SCell81;
		protected SmallThumbnail SThumb81;
		protected TableCell SCell82;
		protected SmallThumbnail SThumb82;
		protected TableCell SCell83;
		protected SmallThumbnail SThumb83;
		protected TableCell SCell84;
		protected SmallThumbnail SThumb84;
		protected TableCell SCell85;
		protected SmallThumbnail SThumb85;
		protected TableRow SRow9;
		protected TableCell SCell91;
		protected SmallThumbnail SThumb91;
		protected TableCell SCell92;
		protected SmallThumbnail SThumb92;
		protected TableCell SCell93;
		protected SmallThumbnail SThumb93;
		protected TableCell SCell94;
		protected SmallThumbnail SThumb94;
		protected TableCell SCell95;
		protected SmallThumbnail SThumb95;
		protected TableRow SRow10;
		protected TableCell SCell101;
		protected SmallThumbnail SThumb101;
		protected TableCell SCell102;
		protected SmallThumbnail SThumb102;
		protected TableCell SCell103;
		protected SmallThumbnail SThumb103;
		protected TableCell SCell104;
		protected SmallThumbnail SThumb104;
		protected TableCell SCell105;
		protected SmallThumbnail SThumb105;
		protected TableRow SRow11;
		protected TableCell SCell111;
		protected SmallThumbnail SThumb111;
		protected TableCell SCell112;
		protected SmallThumbnail SThumb112;
		protected TableCell SCell113;
		protected SmallThumbnail SThumb113;
		protected TableCell SCell114;
		protected SmallThumbnail SThumb114;
		protected TableCell SCell115;
		protected SmallThumbnail SThumb115;
		protected TableRow SRow12;
		protected TableCell SCell121;
		protected SmallThumbnail SThumb121;
		protected TableCell SCell122;
		protected SmallThumbnail SThumb122;
		protected TableCell SCell123;
		protected SmallThumbnail SThumb123;
		protected TableCell SCell124;
		protected SmallThumbnail SThumb124;
		protected TableCell SCell125;
		protected SmallThumbnail SThumb125;
		protected TableRow SRow13;
		protected TableCell SCell131;
		protected SmallThumbnail SThumb131;
		protected TableCell SCell132;
		protected SmallThumbnail SThumb132;
		protected TableCell SCell133;
		protected SmallThumbnail SThumb133;
		protected TableCell SCell134;
		protected SmallThumbnail SThumb134;
		protected TableCell SCell135;
		protected SmallThumbnail SThumb135;
		protected TableRow SRow14;
		protected TableCell SCell141;
		protected SmallThumbnail SThumb141;
		protected TableCell SCell142;
		protected SmallThumbnail SThumb142;
		protected TableCell SCell143;
		protected SmallThumbnail SThumb143;
		protected TableCell SCell144;
		protected SmallThumbnail SThumb144;
		protected TableCell SCell145;
		protected SmallThumbnail SThumb145;
		protected TableRow SRow15;
		protected TableCell SCell151;
		protected SmallThumbnail SThumb151;
		protected TableCell SCell152;
		protected SmallThumbnail SThumb152;
		protected TableCell SCell153;
		protected SmallThumbnail SThumb153;
		protected TableCell SCell154;
		protected SmallThumbnail SThumb154;
		protected TableCell SCell155;
		protected SmallThumbnail SThumb155;
		protected TableRow SRow16;
		protected TableCell SCell161;
		protected SmallThumbnail SThumb161;
		protected TableCell SCell162;
		protected SmallThumbnail SThumb162;
		protected TableCell SCell163;
		protected SmallThumbnail SThumb163;
		protected TableCell SCell164;
		protected SmallThumbnail SThumb164;
		protected TableCell SCell165;
		protected SmallThumbnail SThumb165;
		protected TableRow SRow17;
		protected TableCell SCell171;
		protected SmallThumbnail SThumb171;
		protected TableCell SCell172;
		protected SmallThumbnail SThumb172;
		protected TableCell SCell173;
		protected SmallThumbnail SThumb173;
		protected TableCell SCell174;
		protected SmallThumbnail SThumb174;
		protected TableCell SCell175;
		protected SmallThumbnail SThumb175;
		protected TableRow SRow18;
		protected TableCell SCell181;
		protected SmallThumbnail SThumb181;
		protected TableCell SCell182;
		protected SmallThumbnail SThumb182;
		protected TableCell SCell183;
		protected SmallThumbnail SThumb183;
		protected TableCell SCell184;
		protected SmallThumbnail SThumb184;
		protected TableCell SCell185;
		protected SmallThumbnail SThumb185;
		protected TableRow SRow19;
		protected TableCell SCell191;
		protected SmallThumbnail SThumb191;
		protected TableCell SCell192;
		protected SmallThumbnail SThumb192;
		protected TableCell SCell193;
		protected SmallThumbnail SThumb193;
		protected TableCell SCell194;
		protected SmallThumbnail SThumb194;
		protected TableCell SCell195;
		protected SmallThumbnail SThumb195;
		protected TableRow SRow20;
		protected TableCell SCell201;
		protected SmallThumbnail SThumb201;
		protected TableCell SCell202;
		protected SmallThumbnail SThumb202;
		protected TableCell SCell203;
		protected SmallThumbnail SThumb203;
		protected TableCell SCell204;
		protected SmallThumbnail SThumb204;
		protected TableCell SCell205;
		protected SmallThumbnail SThumb205;
		#endregion

		#region protected methods
		/// <summary>
		/// On update thumb nail view event.
		/// </summary>
		/// <remarks>
		/// On update thumb nail view event.
		/// </remarks>
		protected virtual void OnUpdateThumbNailViewEvent(EventArgs e)
		{
			// With no subscribers nothing is raised. Any exception from a subscriber is wrapped in
			// PSWSFatalException, with the original kept as the inner exception.
			try
			{
				if (UpdateThumbNailViewEvent != null)
					UpdateThumbNailViewEvent(this, e);
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
				("Failed to raise the thumbnail view's update event", 
					exc);
			}
		}
		#endregion

		#region event handlers
		/// <summary>
		/// Shared handler that SetUpdateHandlersForAllThumbNails subscribes to every thumbnail in
		/// the visible table. It drops the sender and the original arguments and re-raises with
		/// fresh EventArgs, so listeners cannot tell which thumbnail changed.
		/// </summary>
		protected void ThumbNailControl_UpdateThumbNailEvent(object sender, EventArgs e)
		{
			// Exceptions from OnUpdateThumbNailViewEvent, including a wrapped subscriber failure,
			// end here and do not reach the thumbnail that raised the event.
			try
			{
				EventArgs newEvent = new EventArgs();

				OnUpdateThumbNailViewEvent(newEvent);
			}
			catch
			{
			}
		}
		#endregion
		
		#region public methods
		/// <summary>
		/// Applies the stored size first, so the prefix and the row and column counts match the
		/// visible table. ResetPage then clears the grid and shows the page in currentPage_, which
		/// is 1 on a fresh request. A null or empty collection hides every row.
		/// </summary>
		public void InitializeView(ThumbNailPDFCollection thumbNailPDFCollection)
		{
			try
			{
				GetThumbNailSize();

				thumbNailPDFCollection_ = thumbNailPDFCollection;
				ResetPage();
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to initialize the thumb nail view", exc);

			}
		}

		/// <summary>
		/// Clears the thumbnails of the table being left while currentThumbNailSize_ still names
		/// it, then applies the new size and returns to page 1.
		/// </summary>
		public void SetThumbNailSize(ThumbNailSize thumbNailSize)
		{
			try
			{
				ClearAllThumbNails();
				SetThumbNailSize(thumbNailSize, true);
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// Changes the prefix, the row and column counts and the table visibility together, because
		/// every id lookup and loop reads them. With resetPage false only the layout and view state
		/// change. With true, the page field goes to 1 and ResetPage refills the grid.
		/// </summary>
		private void SetThumbNailSize(ThumbNailSize thumbNailSize, bool resetPage)
		{
			try
			{
				currentThumbNailSize_ = thumbNailSize;

				switch (currentThumbNailSize_)
				{
					case ThumbNailSize.Large:
					{
						// The prefix has to be set here: GetThumbNailPrefix only derives it while
						// it is empty, so otherwise lookups would keep using the previous table's
						// prefix.
						currentThumbNailPrefix_ = LARGE_THUMBNAIL_PREFIX;

						TOTAL_NUMBER_OF_ROWS = LARGE_THUMBNAIL_TOTAL_ROWS;
						COLUMNS_PER_ROW		 = LARGE_THUMBNAIL_TOTAL_COLUMNS_PER_ROW;

						MediumThumbNailTable.Visible = false;
						SmallThumbNailTable.Visible	 = false;
						LargeThumbNailTable.Visible  = true;
					}
						break;
					case ThumbNailSize.Medium :
					{
						currentThumbNailPrefix_ = MEDIUM_THUMBNAIL_PREFIX;

						TOTAL_NUMBER_OF_ROWS = MEDIUM_THUMBNAIL_TOTAL_ROWS;
						COLUMNS_PER_ROW		 = MEDIUM_THUMBNAIL_TOTAL_COLUMNS_PER_ROW;


						LargeThumbNailTable.Visible  = false;
						SmallThumbNailTable.Visible	 = false;
						MediumThumbNailTable.Visible = true;
					}
						break;
					case ThumbNailSize.Small :										
					{
						currentThumbNailPrefix_ = SMALL_THUMBNAIL_PREFIX;

						TOTAL_NUMBER_OF_ROWS = SMALL_THUMBNAIL_TOTAL_ROWS;
						COLUMNS_PER_ROW		 = SMALL_THUMBNAIL_TOTAL_COLUMNS_PER_ROW;

						LargeThumbNailTable.Visible  = false;
						MediumThumbNailTable.Visible = false;
						SmallThumbNailTable.Visible	 = true;
					}
						break;
					// An unknown value leaves the prefix, counts and visibility as they were, but
					// the value is still saved to view state below.
					default :
						break;
				}

                

				//..save the current thumb nail size
				ViewState[VSK_THUMBNAILVIEW_CURRENT_THUMBNAIL_SIZE] = currentThumbNailSize_;

				// Only the field is set to 1 here; the page index in view state keeps its old
				// value until CurrentPageIndex is next set.
				if (resetPage)	
				{
					currentPage_ = 1;
					ResetPage();
				}
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to set the thumb nail size", exc);

			}
		}

		/// <summary>
		/// Fields start fresh on each request (size Large, 31 rows, empty prefix), so Page_Load
		/// calls this before any lookup. A missing stored size, or one of another type, is replaced
		/// with Large, so the cast below always receives a ThumbNailSize. The size is then applied
		/// without reloading content.
		/// </summary>
		public void GetThumbNailSize()
		{
			try
			{
				if (ViewState[VSK_THUMBNAILVIEW_CURRENT_THUMBNAIL_SIZE] == null	||
					(ViewState[VSK_THUMBNAILVIEW_CURRENT_THUMBNAIL_SIZE] != null &&
					ViewState[VSK_THUMBNAILVIEW_CURRENT_THUMBNAIL_SIZE].GetType() != typeof(ThumbNailSize)))
				{
					//..default to large if there is nothing on the view state
					ViewState[VSK_THUMBNAILVIEW_CURRENT_THUMBNAIL_SIZE] = ThumbNailSize.Large;
				}
				
				//..get the current thumb nail size			
				SetThumbNailSize(((ThumbNailSize)ViewState[VSK_THUMBNAILVIEW_CURRENT_THUMBNAIL_SIZE]), false);
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to get the thumb nail size", exc);

			}
		}

		/// <summary>
		/// Moves forward one page unless already on the last one. Example: on the second of three
		/// pages, the stored index is 1; currentPage_ becomes 2 and then 3, and setting the index
		/// to 2 stores 3 and calls SeekToPage(3). On the last page, or with no items (TotalPages
		/// 0), it returns without seeking.
		/// </summary>
		public void MoveToNextPage()
		{

			try
			{
				currentPage_ = CurrentPageIndex + 1;	//..the page shown, kept in the view state
				if (currentPage_ < TotalPages) currentPage_ += 1;
				else return;

				CurrentPageIndex = currentPage_ - 1;	//..keeps it and seeks to it
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to move to the next page in thumb nail view", exc);

			}
		}

		/// <summary>
		/// Mirror of MoveToNextPage: it goes back one page, or returns without seeking when already
		/// on page 1.
		/// </summary>
		public void MoveToPreviousPage()
		{
			try
			{
				currentPage_ = CurrentPageIndex + 1;	//..the page shown, kept in the view state
				if (currentPage_ > 1) currentPage_ -= 1;
				else return;

				CurrentPageIndex = currentPage_ - 1;	//..keeps it and seeks to it
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to move to the previous page in thumb nail view", exc);

			}
		}

		/// <summary>
		/// Shows one 1-based page. Items startIndex to endIndex are attached in row order, left to
		/// right, to the visible table. Cells after the last item in the final row are hidden, and
		/// so is every row below it.
		/// </summary>
		public void SeekToPage(int pageNumber)
		{
			try
			{
				//..handle no records
				if (pageNumber == 0 || 
					thumbNailPDFCollection_ == null || 
					(thumbNailPDFCollection_ != null && thumbNailPDFCollection_.Count == 0))
				{
					// Page 0, a null collection or an empty one clears every thumbnail and hides
					// all rows.
					ClearAllThumbNails();
					HideRowsFrom(1);
					return;
				}
	
				// The ItemsPerPage value is used as its integer value. Example with 10 per page,
				// 23 items and page 3: startIndex 20 and endIndex 29, which is clamped to 22
				// below.
				int itemsPerPage	= (int)this.PageSize;
				int startIndex		= itemsPerPage * (pageNumber - 1);
				int endIndex		= itemsPerPage * pageNumber - 1;
				
				// A page past the end returns without touching the grid, so the grid keeps
				// whatever it showed before.
				if (startIndex >= thumbNailPDFCollection_.Count)
				{
					return;
				}

				if (endIndex >= thumbNailPDFCollection_.Count)
					endIndex = thumbNailPDFCollection_.Count - 1;

				// Rows are the item count divided by the columns, rounded up. Example: 3 items in
				// the 4-column medium table give 0 full rows plus 3 items in the last row, so 1
				// row.
				int totalItemsInCurrentPage			= endIndex + 1 - startIndex;
				int totalNumberOfRowsInCurrentPage	= totalItemsInCurrentPage / COLUMNS_PER_ROW;
				int columnsInLastRow				= totalItemsInCurrentPage % COLUMNS_PER_ROW;

				if (columnsInLastRow > 0)
					totalNumberOfRowsInCurrentPage += 1;
                
                // This reduces to columnsInLastRow. When the last row is full it is 0 and no cell
                // gets hidden; in the example it is 3, so column 4 of row 1 is hidden.
                int columnsRemainingInLastRow	    = COLUMNS_PER_ROW - (COLUMNS_PER_ROW - columnsInLastRow);
				int currentIndex					= startIndex;


				for (int currentRow = 1; currentRow <= totalNumberOfRowsInCurrentPage; ++currentRow)
				{
					TableRow tr = GetRowAt(currentRow); 

					if (tr != null)
					{
						tr.Visible = true;

						for (int currentColumn = 1; currentColumn <= COLUMNS_PER_ROW; ++currentColumn)
						{
							TableCell tc = GetCellAt(currentRow, currentColumn);  

							if (tc != null)
							{
								// Cells past the last item in the final row are hidden, with their
								// thumbnail content left as it was.
								if (currentRow == totalNumberOfRowsInCurrentPage &&
									columnsRemainingInLastRow > 0 &&
									currentColumn > columnsRemainingInLastRow)
								{
									tc.Visible = false;
								}
								else
								{
									tc.Visible = true;
									Control c = GetThumbNailControlAt(currentRow, currentColumn);
					
									// currentIndex only advances when a thumbnail control is
									// found, so a missing control pushes later items one cell
									// along instead of skipping one. Items left when the cells run
									// out are not shown.
									if (c != null && currentIndex <= endIndex)
									{
										if (currentThumbNailSize_ == ThumbNailSize.Large)
										{
											((LargeThumbnail)c).AttachPDFThumbNails(thumbNailPDFCollection_[currentIndex++]);

                                            // Hiding is applied only when the flag is true;
                                            // nothing here shows the icon again when the flag is
                                            // false.
                                            if (ShouldHidePropertiesIcon)
                                                ((LargeThumbnail)c).HidePropertiesIcon();

										}
										else if (currentThumbNailSize_ == ThumbNailSize.Medium)
										{
											((MediumThumbnail)c).AttachPDFThumbNails(thumbNailPDFCollection_[currentIndex++]);

                                            if (ShouldHidePropertiesIcon)
                                                ((MediumThumbnail)c).HidePropertiesIcon();
										}
										else if (currentThumbNailSize_ == ThumbNailSize.Small)
										{
											((SmallThumbnail)c).AttachPDFThumbNails(thumbNailPDFCollection_[currentIndex++]);

                                            if (ShouldHidePropertiesIcon)
                                                ((SmallThumbnail)c).HidePropertiesIcon();
										}
									}
								}
							}
						}
					}
				}
				
				// Rows after the filled ones are hidden, up to the table's row count; in the
				// medium example that is rows 2 to 25.
				for (int currentRow = totalNumberOfRowsInCurrentPage + 1;
					currentRow <= TOTAL_NUMBER_OF_ROWS;
					++currentRow)
				{
					TableRow tr = GetRowAt(currentRow); 
					if (tr != null)  tr.Visible = false;
				}
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to seek to the specified page in thumb nail view", exc);

			}
		}

		#endregion
		#region private methods

		/// <summary>
		/// Clears the grid and shows the page in currentPage_ as it stands, which is what the
		/// PageSize setter and SetThumbNailSize count on. With no items, the page count is set to
		/// 0, the page field to 1, and all rows are hidden.
		/// </summary>
		private void ResetPage()
		{
			try
			{
				ClearAllThumbNails();

				if (thumbNailPDFCollection_ != null && thumbNailPDFCollection_.Count > 0)
				{
					// Reading TotalPages also refreshes totalPages_; a result of 0 puts the page
					// back to 1 before seeking.
					if (TotalPages == 0) 
						currentPage_ = 1;
						
					SeekToPage(currentPage_);
				}
				else
				{
					totalPages_		= 0;
					currentPage_	= 1;
					HideRowsFrom(1);
				}
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to reset the thumb nail view", exc);

			}
		}

		/// <summary>
		/// Calls ClearThumbNail on each thumbnail of the visible table, found by the current prefix
		/// and size; the other two tables' controls are not matched by GetThumbNailControlAt and so
		/// are left alone.
		/// </summary>
		private void ClearAllThumbNails()
		{
			try
			{
				for (int row = 1; row <= TOTAL_NUMBER_OF_ROWS; ++row)
				{
					for (int col = 1; col <= COLUMNS_PER_ROW; ++col)
					{
						Control c = GetThumbNailControlAt(row, col);
					
						if (c != null)
						{
							if (currentThumbNailSize_ == ThumbNailSize.Large)
							{
								((LargeThumbnail)c).ClearThumbNail();
							}
							else if (currentThumbNailSize_ == ThumbNailSize.Medium)
							{
								((MediumThumbnail)c).ClearThumbNail();
							}
							else if (currentThumbNailSize_ == ThumbNailSize.Small)
							{
								((SmallThumbnail)c).ClearThumbNail();
							}
						}
					}

				}
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to clear all thumb nails", exc);

			}
		}

        /// <summary>
        /// Subscribes the shared handler only to the thumbnails of the table visible when this is
        /// called. The subscription lives on this request's control instances, which is why
        /// Page_Load calls it on every request, right after GetThumbNailSize.
        /// </summary>
        private void SetUpdateHandlersForAllThumbNails()
        {
            try
            {
                for (int row = 1; row <= TOTAL_NUMBER_OF_ROWS; ++row)
                {
                    for (int col = 1; col <= COLUMNS_PER_ROW; ++col)
                    {
                        Control c = GetThumbNailControlAt(row, col);

                        if (c != null)
                        {
                            if (currentThumbNailSize_ == ThumbNailSize.Large)
                            {
                                ((LargeThumbnail)c).UpdateThumbNailEvent += new UpdateThumbNailEventHandler(ThumbNailControl_UpdateThumbNailEvent);
                            }
                            else if (currentThumbNailSize_ == ThumbNailSize.Medium)
                            {
                                ((MediumThumbnail)c).UpdateThumbNailEvent += new UpdateThumbNailEventHandler(ThumbNailControl_UpdateThumbNailEvent);
                            }
                            else if (currentThumbNailSize_ == ThumbNailSize.Small)
                            {
                                ((SmallThumbnail)c).UpdateThumbNailEvent += new UpdateThumbNailEventHandler(ThumbNailControl_UpdateThumbNailEvent);
                            }
                        }
                    }

                }
            }
            catch (Exception exc)
            {
                throw new CalteNor.PSWSFatalException
                    ("Failed to clear all thumb nails", exc);

            }
        }
		
		/// <summary>
		/// Finds a cell by id; row 10, column 2 of the large table gives "LCell102". Row and column
		/// digits are joined without a separator, and the ids stay unique because no table has more
		/// than five columns. Returns null if the id is absent or the control is not exactly a
		/// TableCell.
		/// </summary>
		private TableCell GetCellAt(int row, int column)
		{
			TableCell rc = null;
			
			try
			{
				string cellID = GetThumbNailPrefix() + "Cell" + row + column;
				
				Control c = FindControl(cellID);
				
				if (c != null && c.GetType() == typeof(TableCell))
					rc = (TableCell)c;
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to find the specified cell", exc);
			}
			
			return rc;
		}

		/// <summary>
		/// Same lookup for rows, as in "MRow7". Returns null when the id is absent, which happens
		/// for rows past a table's declared count.
		/// </summary>
		private TableRow GetRowAt(int row)
		{
			TableRow rc = null;
			
			try
			{
				string rowID = GetThumbNailPrefix() + "Row" + row;
				
				Control c = FindControl(rowID);
				
				if (c != null && c.GetType() == typeof(TableRow))
					rc = (TableRow)c;
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to find the specified row", exc);
			}
			
			return rc;
		}

		/// <summary>
		/// Returns a thumbnail only if it belongs to the current size and its runtime type's
		/// immediate base is the matching thumbnail class; in every other case it returns null and
		/// callers skip the position. This check is what keeps the callers' casts by
		/// currentThumbNailSize_ valid.
		/// </summary>
		private Control GetThumbNailControlAt(int row, int column)
		{
			Control rc = null;
			
			try
			{
				string thumbNailID = GetThumbNailPrefix() + "Thumb" + row + column;
				
				Control c = FindControl(thumbNailID);
				
				if (c != null)
				{
					if (currentThumbNailSize_ == ThumbNailSize.Large &&
						c.GetType().BaseType == typeof(LargeThumbnail))
          {
						rc = (LargeThumbnail)c;
          }
					else if (currentThumbNailSize_ == ThumbNailSize.Medium && 
						c.GetType().BaseType == typeof(MediumThumbnail))
					{
						rc = (MediumThumbnail)c;
          }
					else if (currentThumbNailSize_ == ThumbNailSize.Small &&
						c.GetType().BaseType == typeof(SmallThumbnail))
					{
						rc = (SmallThumbnail)c;
					}
				}
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to find the specified thumbnail control", exc);
			}
			
			return rc;
		}

		/// <summary>
		/// Returns the cached prefix and derives it from currentThumbNailSize_ only while it is
		/// empty; SetThumbNailSize overwrites it on each size change. An unknown size leaves it
		/// empty, so the ids are built with no prefix.
		/// </summary>
		private string GetThumbNailPrefix()
		{
			try
			{
				if (currentThumbNailPrefix_ == null ||
					currentThumbNailPrefix_ == string.Empty)
				{
					switch (currentThumbNailSize_)
					{
						case ThumbNailSize.Large :
							currentThumbNailPrefix_ = LARGE_THUMBNAIL_PREFIX;
							break;
						case ThumbNailSize.Medium :
							currentThumbNailPrefix_ = MEDIUM_THUMBNAIL_PREFIX;
							break;
						case ThumbNailSize.Small :
							currentThumbNailPrefix_ = SMALL_THUMBNAIL_PREFIX;
							break;
						default :
							break;
					}										
				}
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to get the thumbnail prefix", exc);
			}
			
			return currentThumbNailPrefix_;
		}

		/// <summary>
		/// Hides rows from startIndex through the table's last row; a start outside 1 to
		/// TOTAL_NUMBER_OF_ROWS does nothing.
		/// </summary>
		private void HideRowsFrom(int startIndex)
		{
			try
			{
				if (startIndex > 0 && startIndex <= TOTAL_NUMBER_OF_ROWS)
				{
					for (int currentIndex = startIndex; currentIndex <= TOTAL_NUMBER_OF_ROWS; ++currentIndex)
					{
						TableRow tRow = GetRowAt(currentIndex);
						
						if (tRow != null)
							tRow.Visible = false;
					}
				}
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to hide the rows in thumbnail view", exc);
			}
		}

		/// <summary>
		/// Hides the thumbnail controls, not their cells, in one row from startCellIndex to the
		/// last column; out-of-range arguments do nothing.
		/// </summary>
		private void HideThumbNailControlsFrom(int rowNumber, int startCellIndex)
		{
			try
			{
				if (rowNumber > 0 && rowNumber <= TOTAL_NUMBER_OF_ROWS &&
					startCellIndex > 0 && startCellIndex <= COLUMNS_PER_ROW)
				{
					for (int currentCell = startCellIndex; currentCell <= COLUMNS_PER_ROW; ++currentCell)
					{
						Control c = GetThumbNailControlAt(rowNumber, currentCell);
						
						if (c != null)
						{
							if (currentThumbNailSize_ == ThumbNailSize.Large)
							{
								((LargeThumbnail)c).Visible = false;
							}
							else if (currentThumbNailSize_ == ThumbNailSize.Medium)
							{
								((MediumThumbnail)c).Visible = false;
							}
							else if (currentThumbNailSize_ == ThumbNailSize.Small)
							{
								((SmallThumbnail)c).Visible = false;
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to hide the rows in thumbnail view", exc);
			}
		}

		#endregion

		#region properties

        /// <summary>
        /// View state keys. The page entry holds the 1-based page, as a string when written by the
        /// CurrentPageIndex getter and as an int when written by its setter.
        /// </summary>
        private static string VSK_THUMBNAILVIEW_CURRENT_PAGE_INDEX      = "tnvCurrentPageIndex_";
        private static string VSK_THUMBNAILVIEW_CURRENT_THUMBNAIL_SIZE = "tnvCurrentThumbSize_";
        private static string VSK_THUMBNAILVIEW_CURRENT_ITEMS_PER_PAGE = "tnvCurrentItemsPerPage_";
        private static string VSK_THUMBNAILVIEW_HIDE_PROPERTIES_ICON   = "tnvHidePropertiesIcon_";

		/// <summary>
		/// Starts as an empty collection rather than null, so the first request goes through
		/// InitializeView and ResetPage, which hides all rows.
		/// </summary>
		ThumbNailPDFCollection thumbNailPDFCollection_ = new ThumbNailPDFCollection();

		/// <summary>
		/// 1-based page for this request. The CurrentPageIndex getter reloads it from view state,
		/// while ResetPage and SeekToPage use it as it stands.
		/// </summary>
		int currentPage_ = 1;
		/// <summary>
		/// Last page count worked out by TotalPages, or set to 0 by ResetPage.
		/// </summary>
		int totalPages_;
		/// <summary>
		/// Rows a full page needs in the current table, set on the first request only; 10 items
		/// over 3 columns give 4 rows.
		/// </summary>
		int rowsRequiredPerPage_;

		/// <summary>
		/// Page size used by PageSize when view state holds none.
		/// </summary>
		ItemsPerPage defaultItemsPerPage_ = ItemsPerPage.Ten;
		ItemsPerPage itemsPerPage_        = ItemsPerPage.Ten;

		/// <summary>
		/// These defaults hold only until GetThumbNailSize applies the stored size; until then the
		/// row count is 31, not the large table's 34.
		/// </summary>
		ThumbNailSize currentThumbNailSize_   = ThumbNailSize.Large;
		bool hideFilePropertiesIcon_          = false;

		string currentThumbNailPrefix_ = string.Empty;

		/// <summary>
		/// Set by SetThumbNailSize; these bound every row and column loop and every id lookup.
		/// </summary>
		int TOTAL_NUMBER_OF_ROWS			= 31;
		int COLUMNS_PER_ROW					= 3;	//..for large thumb nails

		/// <summary>
		/// 0-based page index on top of the 1-based page kept in view state.
		/// </summary>
		public int CurrentPageIndex
		{
			get
			{
				string thPageIndex = string.Empty;
				
				if (ViewState[VSK_THUMBNAILVIEW_CURRENT_PAGE_INDEX] != null)
				{
					thPageIndex = ViewState[VSK_THUMBNAILVIEW_CURRENT_PAGE_INDEX].ToString();
				}
				else
				{
					thPageIndex = "1"; //default to page 1
				}

				if (thPageIndex != null && thPageIndex != string.Empty)
				{
					int pageIndex = 0;

					// A value that does not parse falls back to page 1. The result is written back
					// as a string and also stored in currentPage_, so reading the property updates
					// state. Example: a stored "3" returns 2.
					if (int.TryParse(thPageIndex, out pageIndex) == true)
					{
						currentPage_ = pageIndex;
					}
					else
					{
						currentPage_ = 1;
					}
				}
				else
				{
					currentPage_ = 1;
				}

				ViewState[VSK_THUMBNAILVIEW_CURRENT_PAGE_INDEX] = 
						currentPage_.ToString();

				return currentPage_ - 1; //send 0 based page index
			}
			set
			{
				// Negative values are ignored. Otherwise the 1-based page is stored and the grid
				// is refilled by SeekToPage.
				if (value >= 0)
				{
					currentPage_ = value + 1; // +1 for 1 based index							
					ViewState[VSK_THUMBNAILVIEW_CURRENT_PAGE_INDEX] = currentPage_;
					
					SeekToPage(currentPage_);
				}
			}
		}								


		/// <summary>
		/// Items divided by page size, rounded up: 23 items at 10 per page give 2 whole pages plus
		/// 3 left over, so 3 pages. A null or empty collection gives 0.
		/// </summary>
		public int TotalPages
		{
			get
			{
				if (thumbNailPDFCollection_ != null && thumbNailPDFCollection_.Count > 0)
				{
					int totalPDFs	= thumbNailPDFCollection_.Count;
					int itemsPerPage = (int)this.PageSize;


					int totalPages = totalPDFs / itemsPerPage;
					int remaining	= totalPDFs % itemsPerPage;

					if (remaining > 0)
						totalPages += 1;

					totalPages_ = totalPages;
				}
				else
				{
					totalPages_ = 0;
				}

				return totalPages_;
			}
		}


		/// <summary>
		/// Page size from view state; a missing entry, or one of another type, is replaced by
		/// defaultItemsPerPage_ and saved.
		/// </summary>
		public ItemsPerPage PageSize
		{
			get
			{
				object thItemsPerPage = ViewState[VSK_THUMBNAILVIEW_CURRENT_ITEMS_PER_PAGE];

				if (thItemsPerPage == null ||
					(thItemsPerPage != null && thItemsPerPage.GetType() != typeof(ItemsPerPage)))
				{
					//..default to 10
					thItemsPerPage = ViewState[VSK_THUMBNAILVIEW_CURRENT_ITEMS_PER_PAGE] = defaultItemsPerPage_;
				}

                itemsPerPage_ = (ItemsPerPage)ViewState[VSK_THUMBNAILVIEW_CURRENT_ITEMS_PER_PAGE];
				return itemsPerPage_;
			}
			set
			{
				// Setting the page size refills the grid at the current page field, without moving
				// back to page 1.
				itemsPerPage_ = value;
				ViewState[VSK_THUMBNAILVIEW_CURRENT_ITEMS_PER_PAGE] = itemsPerPage_;
				
				//..reset all thumb nails
				ResetPage();
			}
		}

		/// <summary>
		/// Read-only; the size changes only through SetThumbNailSize or GetThumbNailSize.
		/// </summary>
		public ThumbNailSize CurrentThumbNailSize
		{
			get
			{
				return currentThumbNailSize_;
			}
		}


        /// <summary>
        /// Flag read by SeekToPage for each attached thumbnail. The setter stores a bool. The
        /// getter reads it through ToString and bool.TryParse, which accepts "True" and "False" in
        /// any case, treats anything unparsable as false, and writes the result back as a string.
        /// </summary>
        public bool ShouldHidePropertiesIcon
        {
            get
            {
                string strHidePropertiesIcon = string.Empty;

                if (ViewState[VSK_THUMBNAILVIEW_HIDE_PROPERTIES_ICON] != null)
                {
                    strHidePropertiesIcon = ViewState[VSK_THUMBNAILVIEW_HIDE_PROPERTIES_ICON].ToString();
                }
                else
                {
                    strHidePropertiesIcon = "false";
                }

                if (strHidePropertiesIcon != null && strHidePropertiesIcon != string.Empty)
                {
                    bool shouldHidePI = false;

                    if (bool.TryParse(strHidePropertiesIcon, out shouldHidePI) == true)
                    {
                        hideFilePropertiesIcon_ = shouldHidePI;
                    }
                    else
                    {
                        hideFilePropertiesIcon_ = false;
                    }
                }
                else
                {
                    hideFilePropertiesIcon_ = false;
                }

                ViewState[VSK_THUMBNAILVIEW_HIDE_PROPERTIES_ICON] =
                        hideFilePropertiesIcon_.ToString();

                return hideFilePropertiesIcon_;
            }
            set
            {
                hideFilePropertiesIcon_ = value;
                ViewState[VSK_THUMBNAILVIEW_HIDE_PROPERTIES_ICON] = hideFilePropertiesIcon_;
            }
        }

		/// <summary>
		/// Returns the session's "_InternalSessionID" entry when it is a string, and an empty
		/// string otherwise.
		/// </summary>
		private string InternalSessionID
		{
			get
			{
				string sessionID = string.Empty;

				if (Session["_InternalSessionID"] != null)
				{
					object o = Session["_InternalSessionID"];
					if (o.GetType() == typeof(System.String))
					{
						sessionID = o.ToString();
					}
				}
				return sessionID;
			}
		}
		
		#endregion

		#region Event Handler's Here
		/// <summary>
		/// On every request, the stored size is applied and the visible table's thumbnails are
		/// wired before anything else. Only on the first request is the row count worked out and
		/// the grid set up; with the default empty collection, that hides all rows.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				GetThumbNailSize();
                SetUpdateHandlersForAllThumbNails();

				if (Page.IsPostBack == false)
				{
					rowsRequiredPerPage_		= (int)PageSize / COLUMNS_PER_ROW;
					int columnsRequiredPerRow	= (int)PageSize % COLUMNS_PER_ROW;

					if (columnsRequiredPerRow > 0)
						rowsRequiredPerPage_		+= 1;

					if (thumbNailPDFCollection_ == null)
						HideRowsFrom(1);
					else
						InitializeView(thumbNailPDFCollection_);
				}
			}
			catch(Exception exc)
			{
				throw new CalteNor.PSWSFatalException
					("Failed to load the page", exc);
			}
		}

		protected void Page_Unload(object sender, EventArgs e)
		{
		}
		#endregion
	}
}
