<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrireZo.DetailsMFP" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>PSW Share Web UI for MFP</title>
    <link href="MFP.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript" src="DetailsMFP.js"></script>
</head>
<body>
    <form id="frmMain" runat="server">
        <div class="header">
            <asp:Image ID="Image1" runat="server" OnPreRender="Control_PreRender" />
            <asp:Image ID="Image7" runat="server" OnPreRender="Control_PreRender" />
            <asp:ImageButton ID="PreferencesSelect" runat="server" ImageUrl="~/Images/PreferencesSelect.gif" OnClick="PreferenceSelect_Click" OnPreRender="Control_PreRender" />
            <asp:ImageButton ID="VersionSelect" runat="server" ImageUrl="~/Images/VersionSelect.gif" OnClick="VersionSelect_Click" OnPreRender="Control_PreRender" />
            <asp:ImageButton ID="LogoffSelect" runat="server" ImageUrl="~/Images/LogoffSelect.gif" OnClick="LogoffSelect_Click" OnPreRender="Control_PreRender" />
            <asp:HyperLink ID="HelpSelect" runat="server" Text="?" />
        </div>
        <div class="tabs">
            <img name="imgBrowseTab" alt="" src="Images/browseTab.gif" />
            <asp:ImageButton ID="ThumbnailSelect" runat="server" OnClick="ThumbnailSelect_Click" />
            <asp:ImageButton ID="DetailSelect" runat="server" OnClick="DetailSelect_Click" />
            <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/Images/ImageButton1.gif" OnClick="RefreshBtn_Click" OnPreRender="Control_PreRender" />
            <asp:Image ID="Image3" runat="server" OnPreRender="Control_PreRender" />
        </div>
        <div class="folders"><asp:Literal ID="litFolderHyperLinks" runat="server" /></div>

        <asp:Panel ID="panThambnailNavigation" runat="server" CssClass="navigation">
            <asp:Label ID="TotalLbl" runat="server" OnPreRender="Control_PreRender" /><asp:Label ID="lblTotalPage" runat="server" />
            <asp:ImageButton ID="CountOneImgBtn" runat="server" OnClick="CountOneImgBtn_Click" />
            <asp:ImageButton ID="CountTwoImgBtn" runat="server" OnClick="CountTwoImgBtn_Click" />
            <asp:ImageButton ID="CountFourImgBtn" runat="server" OnClick="CountFourImgBtn_Click" />
            <asp:ImageButton ID="PageFirstImgBtn" runat="server" OnClick="PageFirstImgBtn_Click" />
            <asp:ImageButton ID="PagePrevImgBtn" runat="server" OnClick="PagePrevImgBtn_Click" />
            <asp:TextBox ID="GoPageTB" runat="server" Columns="3" /><asp:Label ID="SlashLabel1" runat="server" OnPreRender="Control_PreRender" /><asp:Label ID="TotalPageCountLbl" runat="server" Text="0" />
            <asp:ImageButton ID="PageNextImgBtn" runat="server" OnClick="PageNextImgBtn_Click" />
            <asp:ImageButton ID="PageLastImgBtn" runat="server" OnClick="PageLastImgBtn_Click" />
            <asp:ImageButton ID="GoPageImgBtn" runat="server" ImageUrl="~/Images/GoPageImgBtn.gif" OnClick="GoPageImgBtn_Click" OnPreRender="Control_PreRender" />
        </asp:Panel>

        <asp:Panel ID="panFileDtlNavigation" runat="server" CssClass="navigation">
            <asp:Label ID="Label1" runat="server" Text="Total" /><asp:Label ID="CurrentRangeLbl" runat="server" />
            <asp:ImageButton ID="CountTenImgBtn" runat="server" ImageUrl="~/Images/Count10_ON.bmp" OnClick="CountTenImgBtn_Click" />
            <asp:ImageButton ID="CountTwentyFiveImgBtn" runat="server" ImageUrl="~/Images/Count25.bmp" OnClick="CountTwentyFiveImgBtn_Click" />
            <asp:ImageButton ID="CountFiftyImgBtn" runat="server" ImageUrl="~/Images/Count50.bmp" OnClick="CountFiftyImgBtn_Click" />
            <asp:ImageButton ID="CountHundredImgBtn" runat="server" ImageUrl="~/Images/Count100.bmp" OnClick="CountHundredImgBtn_Click" />
            <asp:ImageButton ID="imgPageFirstDtls" runat="server" OnClick="FilePageFirstImgBtn_Click" />
            <asp:ImageButton ID="imgPagePrevDtls" runat="server" OnClick="FilePagePrevImgBtn_Click" />
            <asp:TextBox ID="txtPageNo" runat="server" Columns="3" /><asp:Label ID="Label2" runat="server" Text="/" /><asp:Label ID="lblFileTotal" runat="server" Text="0" />
            <asp:ImageButton ID="imgPageNextDtls" runat="server" OnClick="FilePageNextImgBtn_Click" />
            <asp:ImageButton ID="imgPageLastDtls" runat="server" OnClick="FilePageLastImgBtn_Click" />
            <asp:ImageButton ID="fileGoImageBtn" runat="server" ImageUrl="~/Images/fileGoImageBtn.gif" OnClick="FileGoPageImgBtn_Click" OnPreRender="Control_PreRender" />
        </asp:Panel>

        <asp:Panel ID="DetailsFilesPanel" runat="server">
            <asp:Panel ID="DetailsFilesDataGridPanel" runat="server">
                <asp:DataGrid ID="FilesDataGrid" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="files"
                    OnItemDataBound="FilesDataGrid_ItemDataBound" OnPreRender="FilesDataGrid_PreRender">
                    <PagerStyle Visible="false" />
                    <HeaderStyle CssClass="filesHeader" />
                    <Columns>
                    <asp:TemplateColumn HeaderText="LeftArrow">
                        <HeaderTemplate><asp:ImageButton ID="leftArrowBtn" runat="server" ImageUrl="~/Images/MoveLeft.gif" OnClick="MovePrevousSetOfColumn_Click" /></HeaderTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Name">
                        <HeaderTemplate><asp:Label ID="NameHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="name_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="name_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("name") %> <span class="new"><%# Eval("isNewFile") %></span></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Created">
                        <HeaderTemplate><asp:Label ID="PdfCreationDateHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="pdfCreationDate_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="pdfCreationDate_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><asp:Label ID="pdfCreationDateLbl" runat="server" Text='<%# Eval("pdfCreationDate") %>' OnDataBinding="DateFieldLabel_DataBinding" /></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Modified">
                        <HeaderTemplate><asp:Label ID="PdfModifiedDateHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="pdfModifiedDate_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="pdfModifiedDate_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><asp:Label ID="pdfModifiedDateLbl" runat="server" Text='<%# Eval("pdfModifiedDate") %>' OnDataBinding="DateFieldLabel_DataBinding" /></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Size">
                        <HeaderTemplate><asp:Label ID="FileSizeHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="fileSize_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="fileSize_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("fileSize") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Pages">
                        <HeaderTemplate><asp:Label ID="TotalPagesHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="totalPages_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="totalPages_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("totalPages") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Title">
                        <HeaderTemplate><asp:Label ID="PdfTitleHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="pdfTitle_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="pdfTitle_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("pdfTitle") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Subject">
                        <HeaderTemplate><asp:Label ID="PdfSubjectHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="pdfSubject_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="pdfSubject_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("pdfSubject") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Author">
                        <HeaderTemplate><asp:Label ID="PdfAuthorHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="pdfAuthor_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="pdfAuthor_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("pdfAuthor") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Keywords">
                        <HeaderTemplate><asp:Label ID="PdfKeywordHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="pdfKeyword_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="pdfKeyword_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("pdfKeyword") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Creator">
                        <HeaderTemplate><asp:Label ID="PdfCreatorHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="pdfCreator_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="pdfCreator_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("pdfCreator") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Producer">
                        <HeaderTemplate><asp:Label ID="PdfProducerHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="pdfProducer_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="pdfProducer_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("pdfProducer") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Security">
                        <HeaderTemplate><asp:Label ID="PdfEncryptedHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="pdfEncrypted_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="pdfEncrypted_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("pdfEncrypted") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Signature">
                        <HeaderTemplate><asp:Label ID="IsSignedHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="isSigned_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="isSigned_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("isSigned") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="OCR">
                        <HeaderTemplate><asp:Label ID="IsOCRHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="isOCR_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="isOCR_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("isOCR") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Time Stamp">
                        <HeaderTemplate><asp:Label ID="IsTimeStampedHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="isTimeStamped_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="isTimeStamped_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("isTimeStamped") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Comment">
                        <HeaderTemplate><asp:Label ID="CommentHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="comment_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="comment_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("comment") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Importance">
                        <HeaderTemplate><asp:Label ID="ImportanceHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="importance_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="importance_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("importance") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Deadline">
                        <HeaderTemplate><asp:Label ID="DeadLineHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="deadLine_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="deadLine_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><asp:Label ID="deadLineLbl" runat="server" Text='<%# Eval("deadLine") %>' OnDataBinding="DateFieldLabel_DataBinding" /></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Progress">
                        <HeaderTemplate><asp:Label ID="ModificationProgressHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="modificationProgress_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="modificationProgress_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("modificationProgress") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Original Name">
                        <HeaderTemplate><asp:Label ID="OriginalFileNameHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="originalFileName_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="originalFileName_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("originalFileName") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Original Created">
                        <HeaderTemplate><asp:Label ID="OriginalCreationDateHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="originalCreationDate_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="originalCreationDate_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><asp:Label ID="originalCreationDateLbl" runat="server" Text='<%# Eval("originalCreationDate") %>' OnDataBinding="DateFieldLabel_DataBinding" /></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Original Modified">
                        <HeaderTemplate><asp:Label ID="OriginalModifiedDateHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="originalModifiedDate_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="originalModifiedDate_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><asp:Label ID="originalModifiedDateLbl" runat="server" Text='<%# Eval("originalModifiedDate") %>' OnDataBinding="DateFieldLabel_DataBinding" /></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="Folder">
                        <HeaderTemplate><asp:Label ID="ParentFolderNameHdrLbl" runat="server" OnLoad="FilesDataGridHeaderLabel_Load" /><asp:ImageButton ID="parentFolderName_Asc" runat="server" ImageUrl="~/Images/SortAsc.gif" OnClick="FilesDataGridAscSortImgBtn_Click" /><asp:ImageButton ID="parentFolderName_Desc" runat="server" ImageUrl="~/Images/SortDesc.gif" OnClick="FilesDataGridDescSortImgBtn_Click" /></HeaderTemplate>
                        <ItemTemplate><%# Eval("parentFolderName") %></ItemTemplate>
                    </asp:TemplateColumn>
                    <asp:TemplateColumn HeaderText="RightArrow">
                        <HeaderTemplate><asp:ImageButton ID="rightArrowBtn" runat="server" ImageUrl="~/Images/MoveRight.gif" OnClick="MoveNextSetOfColumn_Click" /></HeaderTemplate>
                    </asp:TemplateColumn>
                    </Columns>
                </asp:DataGrid>
                <asp:Label ID="FilesNoDataLabel" runat="server" Visible="false" OnPreRender="Control_PreRender" />
                <asp:XmlDataSource ID="fileXMLDataSource" runat="server" />
            </asp:Panel>
        </asp:Panel>

        <asp:Panel ID="ThumbFilesPanel" runat="server">
            <asp:Panel ID="ThumbNailViewPanel" runat="server">
                <asp:Label ID="ThumbFilesNoDataLabel" runat="server" Visible="false" OnPreRender="Control_PreRender" />
                <asp:DataList ID="DtlstThumbNails" runat="server" RepeatDirection="Horizontal">
                    <ItemTemplate>
                        <div class="thumbnail">
                            <a href='<%# Eval("PDFfileName") %>' target="_blank"><img id='img_<%# Eval("hidControlName") %>' src='<%# Eval("fileName") %>' width='<%# Twidth %>' height='<%# Theight %>' alt='<%# Eval("ImageName") %>' /></a>
                            <div style='color:<%# Eval("ForeColor") %>'><%# Eval("ImageName") %> <span class="new"><%# Eval("isNewFile").ToString() == "True" ? "New" : "" %></span></div>
                            <div style='display:<%# Eval("showScrolling") %>'>
                                <input type="hidden" name='hid<%# Eval("hidControlName") %>' value="" />
                                <a href="#" onclick="return movePage('<%# Eval("hidControlName") %>', -1)">&lt;</a>
                                <span id='cur_<%# Eval("hidControlName") %>'>1</span><span id='tbl_<%# Eval("hidControlName") %>'></span>
                                <a href="#" id='next_<%# Eval("hidControlName") %>' onclick="return movePage('<%# Eval("hidControlName") %>', 1)">&gt;</a>
                            </div>
                        </div>
                    </ItemTemplate>
                </asp:DataList>
            </asp:Panel>
        </asp:Panel>

        <asp:HiddenField ID="hidSessionID" runat="server" />
        <asp:HiddenField ID="hidCurrentFolderID" runat="server" />
        <asp:HiddenField ID="hidCurrentPage" runat="server" Value="0" />
        <asp:HiddenField ID="hidTotalPages" runat="server" />
        <asp:HiddenField ID="hidDetailTotalPages" runat="server" />
        <asp:HiddenField ID="hidColNumber" runat="server" />
        <asp:HiddenField ID="hidNextColSts" runat="server" />
        <asp:HiddenField ID="hidPreviosColSts" runat="server" />
        <asp:HiddenField ID="hidLeftColNumber" runat="server" />
        <input type="hidden" id="panelid_" runat="server" />
        <input type="hidden" id="viewid_" runat="server" />
        <asp:Literal ID="litJavascriptBrowse" runat="server" />
        <asp:Literal ID="litJavascript" runat="server" />
    </form>
</body>
</html>
