<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Settings.aspx.cs" Inherits="simpleBlog.Admin.WebForm8" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, Settings %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title], [motto], [email] FROM [settings]"
        UpdateCommand="UPDATE [settings] SET [title] = @title, [motto] = @motto, [email] = @email WHERE [id] = @id">
        <UpdateParameters>
            <asp:Parameter Name="title" Type="String" />
            <asp:Parameter Name="motto" Type="String" />
            <asp:Parameter Name="email" Type="String" />
            <asp:Parameter Name="id" Type="Int32" />
        </UpdateParameters>
    </asp:SqlDataSource>
    <asp:FormView ID="FormView1" runat="server" DataKeyNames="id" DataSourceID="SqlDataSource1" DefaultMode="Edit">
        <EditItemTemplate>
            <table>
                <tr><td><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" /></td>
                    <td><asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' /></td></tr>
                <tr><td>motto</td>
                    <td><asp:TextBox ID="mottoTextBox" runat="server" Text='<%# Bind("motto") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal2" runat="server" Text="<%$ Resources:Default, Email %>" /></td>
                    <td><asp:TextBox ID="emailTextBox" runat="server" Text='<%# Bind("email") %>' /></td></tr>
            </table>
            <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="<%$ Resources:Default, Edit %>" />
        </EditItemTemplate>
    </asp:FormView>
</asp:Content>
