<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Articles.aspx.cs" Inherits="simpleBlog.Admin.WebForm4" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, Posts %>" /></h2>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Admin/ArticlesAdd.aspx" Text="<%$ Resources:Default, AddPost %>" /></p>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title], [inserted], [active], [id_author] FROM [posts] ORDER BY [inserted] DESC"
        DeleteCommand="DELETE FROM [post_tags] WHERE [id_post] = @id; DELETE FROM [post_ratings] WHERE [id_post] = @id; DELETE FROM [comments] WHERE [id_post] = @id; DELETE FROM [posts] WHERE [id] = @id">
        <DeleteParameters>
            <asp:Parameter Name="id" Type="Int32" />
        </DeleteParameters>
    </asp:SqlDataSource>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1"
        EmptyDataText="<%$ Resources:Default, NoPosts %>">
        <Columns>
            <asp:BoundField DataField="title" HeaderText="<%$ Resources:Default, TitleLabel %>" />
            <asp:BoundField DataField="inserted" HeaderText="<%$ Resources:Default, Date %>" />
            <asp:BoundField DataField="id_author" HeaderText="<%$ Resources:Default, PostedBy %>" />
            <asp:CheckBoxField DataField="active" HeaderText="<%$ Resources:Default, Active %>" />
            <asp:HyperLinkField DataNavigateUrlFields="id" DataNavigateUrlFormatString="~/Admin/ArticlesAdd.aspx?id={0}" Text="<%$ Resources:Default, Edit %>" />
            <asp:HyperLinkField DataNavigateUrlFields="id" DataNavigateUrlFormatString="~/Articles.aspx?id={0}" Text="<%$ Resources:Default, Tags %>" />
            <asp:CommandField ShowDeleteButton="True" DeleteText="<%$ Resources:Default, Delete %>" />
        </Columns>
    </asp:GridView>
</asp:Content>
