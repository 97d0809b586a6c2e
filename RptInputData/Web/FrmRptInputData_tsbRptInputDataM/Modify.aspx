<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Modify.aspx.cs" Inherits="RptInputData.Web.FrmRptInputData_tsbRptInputDataM.Modify" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>報送原始資料設定</title>
    <script type="text/javascript">
        function SelectDtl(link) {
            var cells = link.parentNode.parentNode.cells;
            document.getElementById('<%= txttsbShareOrgName.ClientID %>').value = cells[1].innerText;
            document.getElementById('<%= txttsbShareOrgNameEdit.ClientID %>').value = cells[1].innerText;
            document.getElementById('<%= txttsbOtherNum.ClientID %>').value = cells[2].innerText;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:FormView ID="FormView1" runat="server">
            <ItemTemplate>
                經費來源：<asp:TextBox ID="txtPlanName" runat="server" Text='<%# Eval("PlanName") %>' /><br />
                計畫名稱：<asp:TextBox ID="txttsbTrustSubsidyName" runat="server" Text='<%# Eval("tsbTrustSubsidyName") %>' /><br />
                用途別：<asp:TextBox ID="txtoulOutlayName" runat="server" Text='<%# Eval("oulOutlayName") %>' /><br />
                受款單位：<asp:TextBox ID="txttsbPayeeName" runat="server" Text='<%# Eval("tsbPayeeName") %>' /><br />
                分攤捐助款合計：<asp:TextBox ID="txttsbOtherNumTot" runat="server" Text='<%# Eval("tsbOtherNumTot") %>' /><br />
                自籌款：<asp:TextBox ID="txttsbSelfNum" runat="server" Text='<%# Eval("tsbSelfNum") %>' /><br />
                活動起始日：<asp:TextBox ID="txttsbStartDate" runat="server" Text='<%# ConverDate_ADtoROC(Eval("tsbStartDate", "{0:yyyy/MM/dd}")) %>' />
                活動結束日：<asp:TextBox ID="txttsbEndDate" runat="server" Text='<%# ConverDate_ADtoROC(Eval("tsbEndDate", "{0:yyyy/MM/dd}")) %>' />
            </ItemTemplate>
        </asp:FormView>
        <asp:Panel ID="Panel2" runat="server">
            <asp:TextBox ID="txttsbDecideSeq" runat="server" Visible="false" />
            選取的機關：<asp:TextBox ID="txttsbShareOrgName" runat="server" />
            分攤捐助款機關名稱：<asp:TextBox ID="txttsbShareOrgNameEdit" runat="server" />
            金額：<asp:TextBox ID="txttsbOtherNum" runat="server" />
            <asp:Button ID="btnAddRptInputDataDtl" runat="server" formnovalidate="formnovalidate" Text="新增" OnClick="btnAddRptInputDataDtl_Click" />
            <asp:Button ID="btnModifyRptInputDataDtl" runat="server" formnovalidate="formnovalidate" Text="修改" OnClick="btnModifyRptInputDataDtl_Click" />
            <asp:Button ID="btnDeleteRptInputDataDtl" runat="server" formnovalidate="formnovalidate" Text="刪除" OnClick="btnDeleteRptInputDataDtl_Click" />
        </asp:Panel>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:TemplateField><ItemTemplate><a href="javascript:void(0)" onclick="SelectDtl(this)">選取</a></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="tsbShareOrgName" HeaderText="分攤捐助款機關名稱" />
                <asp:BoundField DataField="tsbOtherNum" HeaderText="金額" />
            </Columns>
        </asp:GridView>
        <asp:Panel ID="divPagination" runat="server" />
        <asp:Panel ID="Panel1" runat="server">
            <asp:Button ID="btnDelete" runat="server" formnovalidate="formnovalidate" Text="刪除" OnClick="btnDelete_Click" />
            <asp:Button ID="btnSave" runat="server" Text="儲存" OnClick="btnSave_Click" />
            <asp:Button ID="btnClose" runat="server" formnovalidate="formnovalidate" Text="關閉" OnClick="btnClose_Click1" />
        </asp:Panel>
    </form>
</body>
</html>
