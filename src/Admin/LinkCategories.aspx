<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="LinkCategories.aspx.cs" Inherits="simpleBlog.WebForm9" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, LinkCategories %>" /></h2>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/WebForm10.aspx" Text="<%$ Resources:Default, AddCategory %>" /></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title] FROM [link_categories] ORDER BY [title]"
        DeleteCommand="DELETE FROM [link_categories] WHERE [id] = @id">
        <DeleteParameters>
            <asp:Parameter Name="id" Type="Int32" />
        </DeleteParameters>
    </asp:SqlDataSource>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1"
        EmptyDataText="<%$ Resources:Default, NoCategories %>">
        <Columns>
            <asp:BoundField DataField="title" HeaderText="<%$ Resources:Default, Category %>" />
            <asp:HyperLinkField DataNavigateUrlFields="id" DataNavigateUrlFormatString="~/WebForm10.aspx?id={0}" Text="<%$ Resources:Default, Edit %>" />
            <asp:CommandField ShowDeleteButton="True" DeleteText="<%$ Resources:Default, Delete %>" />
        </Columns>
    </asp:GridView>
</asp:Content>
