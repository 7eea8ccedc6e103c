<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Tags.aspx.cs" Inherits="simpleBlog.Admin.WebForm15" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, Tags %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title] FROM [tags] ORDER BY [title]"
        InsertCommand="INSERT INTO [tags] ([title]) VALUES (@title)"
        UpdateCommand="UPDATE [tags] SET [title] = @title WHERE [id] = @id"
        DeleteCommand="DELETE FROM [post_tags] WHERE [id_tag] = @id; DELETE FROM [tags] WHERE [id] = @id">
        <InsertParameters>
            <asp:Parameter Name="title" Type="String" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="title" Type="String" />
            <asp:Parameter Name="id" Type="Int32" />
        </UpdateParameters>
        <DeleteParameters>
            <asp:Parameter Name="id" Type="Int32" />
        </DeleteParameters>
    </asp:SqlDataSource>
    <asp:FormView ID="FormView1" runat="server" DataSourceID="SqlDataSource1" DefaultMode="Insert">
        <InsertItemTemplate>
            <asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" />
            <asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' />
            <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="<%$ Resources:Default, AddTag %>" />
        </InsertItemTemplate>
    </asp:FormView>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="id" DataSourceID="SqlDataSource1"
        EmptyDataText="<%$ Resources:Default, NoTags %>">
        <Columns>
            <asp:BoundField DataField="title" HeaderText="<%$ Resources:Default, TitleLabel %>" />
            <asp:CommandField ShowEditButton="True" ShowDeleteButton="True" EditText="<%$ Resources:Default, Edit %>"
                UpdateText="<%$ Resources:Default, Edit %>" CancelText="<%$ Resources:Default, Cancel %>" DeleteText="<%$ Resources:Default, Delete %>" />
        </Columns>
    </asp:GridView>
</asp:Content>
