<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Links-edit.aspx.cs" Inherits="simpleBlog.WebForm12" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="Label1" runat="server" Text="<%$ Resources:Default, AddLink %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSource6" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title] FROM [link_categories] ORDER BY [title]" />
    <asp:SqlDataSource ID="SqlDataSource5" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [id_link_category], [title], [link] FROM [links] WHERE [id] = @id"
        InsertCommand="INSERT INTO [links] ([id_link_category], [title], [link]) VALUES (@id_link_category, @title, @link)"
        UpdateCommand="UPDATE [links] SET [id_link_category] = @id_link_category, [title] = @title, [link] = @link WHERE [id] = @id">
        <SelectParameters>
            <asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="id_link_category" Type="Int32" />
            <asp:Parameter Name="title" Type="String" />
            <asp:Parameter Name="link" Type="String" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="id_link_category" Type="Int32" />
            <asp:Parameter Name="title" Type="String" />
            <asp:Parameter Name="link" Type="String" />
            <asp:Parameter Name="id" Type="Int32" />
        </UpdateParameters>
    </asp:SqlDataSource>
    <asp:FormView ID="FormView1" runat="server" DataKeyNames="id" DataSourceID="SqlDataSource5" DefaultMode="Insert"
        OnItemInserted="redirect" OnItemUpdated="redirect">
        <InsertItemTemplate>
            <table>
                <tr><td><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" /></td>
                    <td><asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal2" runat="server" Text="<%$ Resources:Default, Link %>" /></td>
                    <td><asp:TextBox ID="linkTextBox" runat="server" Text='<%# Bind("link") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal3" runat="server" Text="<%$ Resources:Default, Category %>" /></td>
                    <td><asp:DropDownList ID="categoryList" runat="server" DataSourceID="SqlDataSource6" DataTextField="title" DataValueField="id" SelectedValue='<%# Bind("id_link_category") %>' AppendDataBoundItems="True">
                            <asp:ListItem Value=""></asp:ListItem>
                        </asp:DropDownList></td></tr>
            </table>
            <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="<%$ Resources:Default, Insert %>" />
            <asp:HyperLink ID="BackLink" runat="server" NavigateUrl="~/Admin/Links.aspx" Text="<%$ Resources:Default, Cancel %>" />
        </InsertItemTemplate>
        <EditItemTemplate>
            <table>
                <tr><td><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" /></td>
                    <td><asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal2" runat="server" Text="<%$ Resources:Default, Link %>" /></td>
                    <td><asp:TextBox ID="linkTextBox" runat="server" Text='<%# Bind("link") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal3" runat="server" Text="<%$ Resources:Default, Category %>" /></td>
                    <td><asp:DropDownList ID="categoryList" runat="server" DataSourceID="SqlDataSource6" DataTextField="title" DataValueField="id" SelectedValue='<%# Bind("id_link_category") %>' AppendDataBoundItems="True">
                            <asp:ListItem Value=""></asp:ListItem>
                        </asp:DropDownList></td></tr>
            </table>
            <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="<%$ Resources:Default, Edit %>" />
            <asp:HyperLink ID="BackLink" runat="server" NavigateUrl="~/Admin/Links.aspx" Text="<%$ Resources:Default, Cancel %>" />
        </EditItemTemplate>
    </asp:FormView>
</asp:Content>
