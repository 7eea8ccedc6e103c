<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Links.aspx.cs" Inherits="simpleBlog.WebForm11" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, Links %>" /></h2>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Links-edit.aspx" Text="<%$ Resources:Default, AddLink %>" /></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [links].[id], [links].[title], [links].[link], [link_categories].[title] AS [category] FROM [links] LEFT JOIN [link_categories] ON [links].[id_link_category] = [link_categories].[id] ORDER BY [link_categories].[title], [links].[title]"
        DeleteCommand="DELETE FROM [links] WHERE [id] = @id">
        <DeleteParameters>
            <asp:Parameter Name="id" Type="Int32" />
        </DeleteParameters>
    </asp:SqlDataSource>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1"
        EmptyDataText="<%$ Resources:Default, NoLinks %>">
        <Columns>
            <asp:BoundField DataField="title" HeaderText="<%$ Resources:Default, TitleLabel %>" />
            <asp:HyperLinkField DataNavigateUrlFields="link" DataTextField="link" HeaderText="<%$ Resources:Default, Link %>" />
            <asp:BoundField DataField="category" HeaderText="<%$ Resources:Default, Category %>" />
            <asp:HyperLinkField DataNavigateUrlFields="id" DataNavigateUrlFormatString="~/Links-edit.aspx?id={0}" Text="<%$ Resources:Default, Edit %>" />
            <asp:CommandField ShowDeleteButton="True" DeleteText="<%$ Resources:Default, Delete %>" />
        </Columns>
    </asp:GridView>
</asp:Content>
