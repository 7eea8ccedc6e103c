<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="WebForm10.aspx.cs" Inherits="simpleBlog.Admin.WebForm10" ValidateRequest="false" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="Label1" runat="server" Text="<%$ Resources:Default, AddPage %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT * FROM [pages] WHERE [id] = @id"
        InsertCommand="INSERT INTO [pages] ([alias], [title], [text], [weight]) VALUES (@alias, @title, @text, @weight)"
        UpdateCommand="UPDATE [pages] SET [alias] = @alias, [title] = @title, [text] = @text, [weight] = @weight WHERE [id] = @id">
        <SelectParameters>
            <asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="alias" Type="String" />
            <asp:Parameter Name="title" Type="String" />
            <asp:Parameter Name="text" Type="String" />
            <asp:Parameter Name="weight" Type="Int32" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="alias" Type="String" />
            <asp:Parameter Name="title" Type="String" />
            <asp:Parameter Name="text" Type="String" />
            <asp:Parameter Name="weight" Type="Int32" />
            <asp:Parameter Name="id" Type="Int32" />
        </UpdateParameters>
    </asp:SqlDataSource>
    <asp:FormView ID="FormView1" runat="server" DataKeyNames="id" DataSourceID="SqlDataSource1" DefaultMode="Insert" RenderOuterTable="False"
        OnItemInserted="redirect" OnItemUpdated="redirect">
        <InsertItemTemplate>
            <table>
                <tr><td><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" /></td>
                    <td><asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' AutoPostBack="True" OnTextChanged="titleTextBox_TextChanged" /></td></tr>
                <tr><td>alias</td>
                    <td><asp:TextBox ID="aliasTextBox" runat="server" Text='<%# Bind("alias") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal2" runat="server" Text="<%$ Resources:Default, Text %>" /></td>
                    <td><asp:TextBox ID="textTextBox" runat="server" Text='<%# Bind("text") %>' TextMode="MultiLine" Rows="15" Columns="60" /></td></tr>
                <tr><td><asp:Literal ID="Literal3" runat="server" Text="<%$ Resources:Default, MenuItem %>" /></td>
                    <td><asp:TextBox ID="weightTextBox" runat="server" Text='<%# Bind("weight") %>' /></td></tr>
            </table>
            <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="<%$ Resources:Default, Insert %>" />
            <asp:HyperLink ID="BackLink" runat="server" NavigateUrl="~/Admin/Pages.aspx" Text="<%$ Resources:Default, Cancel %>" />
        </InsertItemTemplate>
        <EditItemTemplate>
            <table>
                <tr><td><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" /></td>
                    <td><asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' AutoPostBack="True" OnTextChanged="titleTextBox_TextChanged" /></td></tr>
                <tr><td>alias</td>
                    <td><asp:TextBox ID="aliasTextBox" runat="server" Text='<%# Bind("alias") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal2" runat="server" Text="<%$ Resources:Default, Text %>" /></td>
                    <td><asp:TextBox ID="textTextBox" runat="server" Text='<%# Bind("text") %>' TextMode="MultiLine" Rows="15" Columns="60" /></td></tr>
                <tr><td><asp:Literal ID="Literal3" runat="server" Text="<%$ Resources:Default, MenuItem %>" /></td>
                    <td><asp:TextBox ID="weightTextBox" runat="server" Text='<%# Bind("weight") %>' /></td></tr>
            </table>
            <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="<%$ Resources:Default, Edit %>" />
            <asp:HyperLink ID="BackLink" runat="server" NavigateUrl="~/Admin/Pages.aspx" Text="<%$ Resources:Default, Cancel %>" />
        </EditItemTemplate>
    </asp:FormView>
</asp:Content>
