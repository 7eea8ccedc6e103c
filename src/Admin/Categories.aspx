<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Categories.aspx.cs" Inherits="simpleBlog.Admin.WebForm2" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, Categories %>" /></h2>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Admin/Categories-edit.aspx" Text="<%$ Resources:Default, AddCategory %>" /></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title] FROM [categories] ORDER BY [title]"
        DeleteCommand="DELETE FROM [categories] WHERE [id] = @id">
        <DeleteParameters>
            <asp:Parameter Name="id" Type="Int32" />
        </DeleteParameters>
    </asp:SqlDataSource>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1"
        EmptyDataText="<%$ Resources:Default, NoCategories %>">
        <Columns>
            <asp:BoundField DataField="title" HeaderText="<%$ Resources:Default, Category %>" />
            <asp:HyperLinkField DataNavigateUrlFields="id" DataNavigateUrlFormatString="~/Admin/Categories-edit.aspx?id={0}" Text="<%$ Resources:Default, Edit %>" />
            <asp:CommandField ShowDeleteButton="True" DeleteText="<%$ Resources:Default, Delete %>" />
        </Columns>
    </asp:GridView>
</asp:Content>
