<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Categories-edit.aspx.cs" Inherits="simpleBlog.Admin.WebForm3" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="Label1" runat="server" Text="<%$ Resources:Default, AddCategory %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title] FROM [categories] WHERE [id] = @id"
        InsertCommand="INSERT INTO [categories] ([title]) VALUES (@title)"
        UpdateCommand="UPDATE [categories] SET [title] = @title WHERE [id] = @id">
        <SelectParameters>
            <asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="title" Type="String" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="title" Type="String" />
            <asp:Parameter Name="id" Type="Int32" />
        </UpdateParameters>
    </asp:SqlDataSource>
    <asp:FormView ID="FormView1" runat="server" DataKeyNames="id" DataSourceID="SqlDataSource1" DefaultMode="Insert"
        OnItemInserted="redirect" OnItemUpdated="redirect">
        <InsertItemTemplate>
            <asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" />
            <asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' />
            <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="<%$ Resources:Default, Insert %>" />
            <asp:HyperLink ID="BackLink" runat="server" NavigateUrl="~/Admin/Categories.aspx" Text="<%$ Resources:Default, Cancel %>" />
        </InsertItemTemplate>
        <EditItemTemplate>
            <asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" />
            <asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' />
            <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="<%$ Resources:Default, Edit %>" />
            <asp:HyperLink ID="BackLink" runat="server" NavigateUrl="~/Admin/Categories.aspx" Text="<%$ Resources:Default, Cancel %>" />
        </EditItemTemplate>
    </asp:FormView>
</asp:Content>
