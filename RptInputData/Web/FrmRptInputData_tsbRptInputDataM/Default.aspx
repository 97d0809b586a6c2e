<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="RptInputData.Web.FrmRptInputData_tsbRptInputDataM.Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>報送原始資料維護</title>
    <script type="text/javascript" src="../Scripts/MyLibraryJs.js"></script>
    <script type="text/javascript">
        function OpenModifyWindow(mode, keys) {
            MyLibraryJs.JqPluginExt.fnKendoWindowOpen('Modify.aspx?formStatus=' + mode + '&' + keys, '報送原始資料設定');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="pnlSearch" runat="server">
            審核日：<asp:TextBox ID="txttsbDecideDate_RPID" runat="server" />
            申請文號：<asp:TextBox ID="txttsbApplyWordNum_RPID" runat="server" />
            計畫單位：<asp:DropDownList ID="ddltsbWorkUnitNo_RPID" runat="server" />
            計畫負責人：<asp:TextBox ID="txttsbWorkUserNo_RPID" runat="server" /><br />
            經費來源：<asp:DropDownList ID="ddltsbPlanCode_RPID" runat="server" />
            計畫名稱：<asp:TextBox ID="txttsbTrustSubsidyName_RPID" runat="server" />
            受款單位：<asp:TextBox ID="txttsbPayeeName_RPID" runat="server" />
            設定狀態：<asp:DropDownList ID="ddlSetupStatus_RPID" runat="server" />
        </asp:Panel>
        <asp:Button ID="btnList" runat="server" Text="查詢" OnClick="btnList_Click" />
        <asp:Button ID="btnClear" runat="server" Text="清除" OnClick="btnClear_Click" />
        <input type="hidden" id="hdfMenuID" runat="server" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCommand="GridView1_RowCommand" OnRowDataBound="GridView1_RowDataBound">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:HyperLink ID="hlkSelect" runat="server" Text="　" /></ItemTemplate></asp:TemplateField>
                <asp:ButtonField CommandName="Select" Text="設定" />
                <asp:TemplateField HeaderText="年度"><ItemTemplate><asp:Label ID="lbltsbYear" runat="server" Text='<%# Eval("tsbYear") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="申請號"><ItemTemplate><asp:Label ID="lbltsbApplyNo" runat="server" Text='<%# Eval("tsbApplyNo") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="申請序"><ItemTemplate><asp:Label ID="lbltsbApplySeq" runat="server" Text='<%# Eval("tsbApplySeq") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="核定號"><ItemTemplate><asp:Label ID="lbltsbDecideNo" runat="server" Text='<%# Eval("tsbDecideNo") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="核定序"><ItemTemplate><asp:Label ID="lbltsbDecideSeq" runat="server" Text='<%# Eval("tsbDecideSeq") %>' /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="tsbApplyWordNum" HeaderText="申請文號" />
                <asp:BoundField DataField="PlanName" HeaderText="經費來源" />
                <asp:BoundField DataField="tsbTrustSubsidyName" HeaderText="計畫名稱" />
                <asp:BoundField DataField="tsbPayeeName" HeaderText="受款單位" />
                <asp:BoundField DataField="oulOutlayName" HeaderText="用途別" />
                <asp:BoundField DataField="tsbMoney" HeaderText="核定金額" DataFormatString="{0:N0}" />
                <asp:TemplateField HeaderText="審核日"><ItemTemplate><%# ADtoToTaiwan(string.Format("{0:yyyy/MM/dd}", Eval("tsbDecideDate"))) %></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="設定狀態"><ItemTemplate><asp:Label ID="lblSetupStats" runat="server" Text='<%# (string)Eval("SetupStatus") == "1" ? "V" : "X" %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField><ItemTemplate><asp:HyperLink ID="hlkDelete" runat="server" Text="刪除" Visible='<%# (string)Eval("SetupStatus") == "1" %>'
                    NavigateUrl='<%# string.Format("javascript:OpenModifyWindow(\"Del\",\"tsbYear={0}&tsbApplyNo={1}&tsbApplySeq={2}&tsbDecideNo={3}&tsbDecideSeq={4}\");", Eval("tsbYear"), Eval("tsbApplyNo"), Eval("tsbApplySeq"), Eval("tsbDecideNo"), Eval("tsbDecideSeq")) %>' /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Panel ID="divPagination" runat="server" CssClass="pagination" />
    </form>
</body>
</html>
