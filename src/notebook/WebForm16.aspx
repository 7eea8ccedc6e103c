<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="WebForm16.aspx.cs" Inherits="notebook.WebForm16" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="Label1" runat="server" Text="<%$ Resources:Default, AddTopic %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title] FROM [topic] WHERE [id] = @id"
        InsertCommand="INSERT INTO [topic] ([title]) VALUES (@title)"
        UpdateCommand="UPDATE [topic] SET [title] = @title WHERE [id] = @id">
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
            <asp:HyperLink ID="BackLink" runat="server" NavigateUrl="~/Admin/Topics.aspx" Text="<%$ Resources:Default, Cancel %>" />
        </InsertItemTemplate>
        <EditItemTemplate>
            <asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" />
            <asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' />
            <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="<%$ Resources:Default, Edit %>" />
            <asp:HyperLink ID="BackLink" runat="server" NavigateUrl="~/Admin/Topics.aspx" Text="<%$ Resources:Default, Cancel %>" />
        </EditItemTemplate>
    </asp:FormView>
</asp:Content>
