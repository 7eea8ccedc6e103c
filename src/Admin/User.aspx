<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="User.aspx.cs" Inherits="simpleBlog.Admin.WebForm12" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, Users %>" /></h2>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Admin/WebForm11.aspx" Text="<%$ Resources:Default, AddUser %>" /></p>
    <asp:GridView ID="gvUsers" runat="server" AutoGenerateColumns="False" OnDataBound="gvUsers_DataBound"
        EmptyDataText="<%$ Resources:Default, NoUsers %>">
        <Columns>
            <asp:BoundField DataField="UserName" HeaderText="<%$ Resources:Default, Name %>" />
            <asp:BoundField DataField="Email" HeaderText="<%$ Resources:Default, Email %>" />
            <asp:TemplateField HeaderText="<%$ Resources:Default, Active %>">
                <ItemTemplate>
                    <asp:Label ID="Label3" runat="server" Text='<%# Eval("IsApproved") %>' Visible="False" />
                    <asp:Image ID="Image1" runat="server" AlternateText='<%# Eval("IsApproved") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:HyperLinkField DataNavigateUrlFields="UserName" DataNavigateUrlFormatString="~/Admin/WebForm14.aspx?Id={0}" Text="<%$ Resources:Default, Edit %>" />
            <asp:HyperLinkField DataNavigateUrlFields="UserName" DataNavigateUrlFormatString="~/Admin/User.aspx?delete={0}" Text="<%$ Resources:Default, Delete %>" />
        </Columns>
    </asp:GridView>
</asp:Content>
