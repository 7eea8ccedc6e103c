<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Pages.aspx.cs" Inherits="simpleBlog.Admin.WebForm9" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TextPages %>" /></h2>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Admin/WebForm10.aspx" Text="<%$ Resources:Default, AddPage %>" /></p>
    <h3><asp:Literal ID="Literal2" runat="server" Text="<%$ Resources:Default, MenuPages %>" /></h3>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title], [weight] FROM [pages] WHERE [weight] &gt; 0 ORDER BY [weight]"
        DeleteCommand="DELETE FROM [pages] WHERE [id] = @id">
        <DeleteParameters>
            <asp:Parameter Name="id" Type="Int32" />
        </DeleteParameters>
    </asp:SqlDataSource>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1"
        EmptyDataText="<%$ Resources:Default, NoMenuPages %>">
        <Columns>
            <asp:BoundField DataField="title" HeaderText="<%$ Resources:Default, TitleLabel %>" />
            <asp:HyperLinkField DataNavigateUrlFields="id,weight" DataNavigateUrlFormatString="~/Admin/Pages.aspx?dir=up&amp;weight={1}&amp;id={0}" Text="&#8593;" />
            <asp:HyperLinkField DataNavigateUrlFields="id,weight" DataNavigateUrlFormatString="~/Admin/Pages.aspx?dir=down&amp;weight={1}&amp;id={0}" Text="&#8595;" />
            <asp:HyperLinkField DataNavigateUrlFields="id" DataNavigateUrlFormatString="~/Admin/WebForm10.aspx?id={0}" Text="<%$ Resources:Default, Edit %>" />
            <asp:CommandField ShowDeleteButton="True" DeleteText="<%$ Resources:Default, Delete %>" />
        </Columns>
    </asp:GridView>
    <h3><asp:Literal ID="Literal3" runat="server" Text="<%$ Resources:Default, TextPages %>" /></h3>
    <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title], [weight] FROM [pages] WHERE [weight] = 0 ORDER BY [title]"
        DeleteCommand="DELETE FROM [pages] WHERE [id] = @id">
        <DeleteParameters>
            <asp:Parameter Name="id" Type="Int32" />
        </DeleteParameters>
    </asp:SqlDataSource>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource2">
        <Columns>
            <asp:BoundField DataField="title" HeaderText="<%$ Resources:Default, TitleLabel %>" />
            <asp:HyperLinkField DataNavigateUrlFields="id" DataNavigateUrlFormatString="~/Admin/WebForm10.aspx?id={0}" Text="<%$ Resources:Default, Edit %>" />
            <asp:CommandField ShowDeleteButton="True" DeleteText="<%$ Resources:Default, Delete %>" />
        </Columns>
    </asp:GridView>
</asp:Content>
