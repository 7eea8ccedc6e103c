<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="ArticlesAdd.aspx.cs" Inherits="simpleBlog.Admin.WebForm5" ValidateRequest="false" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <cc1:ToolkitScriptManager ID="ScriptManager1" runat="server" />
    <h2><asp:Label ID="Label1" runat="server" Text="<%$ Resources:Default, AddPost %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSourceT" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title] FROM [tags] ORDER BY [title]" />
    <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title] FROM [categories] ORDER BY [title]" />
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT * FROM [posts] WHERE [id] = @id"
        InsertCommand="INSERT INTO [posts] ([alias], [title], [subtitle], [text], [active], [id_category], [id_author], [hits], [hardcore], [lifestyle]) VALUES (@alias, @title, @subtitle, @text, @active, @id_category, @id_author, 0, @hardcore, @lifestyle); SET @id = SCOPE_IDENTITY()"
        UpdateCommand="UPDATE [posts] SET [alias] = @alias, [title] = @title, [subtitle] = @subtitle, [text] = @text, [active] = @active, [id_category] = @id_category, [id_author] = @id_author, [hardcore] = @hardcore, [lifestyle] = @lifestyle WHERE [id] = @id"
        OnInserted="SqlDataSource1_Inserted">
        <SelectParameters>
            <asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="alias" Type="String" />
            <asp:Parameter Name="title" Type="String" />
            <asp:Parameter Name="subtitle" Type="String" />
            <asp:Parameter Name="text" Type="String" />
            <asp:Parameter Name="active" Type="Boolean" />
            <asp:Parameter Name="id_category" Type="Int32" />
            <asp:Parameter Name="id_author" Type="String" />
            <asp:Parameter Name="hardcore" Type="Boolean" />
            <asp:Parameter Name="lifestyle" Type="Boolean" />
            <asp:Parameter Name="id" Direction="Output" Type="Int32" Size="10" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="alias" Type="String" />
            <asp:Parameter Name="title" Type="String" />
            <asp:Parameter Name="subtitle" Type="String" />
            <asp:Parameter Name="text" Type="String" />
            <asp:Parameter Name="active" Type="Boolean" />
            <asp:Parameter Name="id_category" Type="Int32" />
            <asp:Parameter Name="id_author" Type="String" />
            <asp:Parameter Name="hardcore" Type="Boolean" />
            <asp:Parameter Name="lifestyle" Type="Boolean" />
            <asp:Parameter Name="id" Type="Int32" />
        </UpdateParameters>
    </asp:SqlDataSource>
    <asp:FormView ID="FormView1" runat="server" DataKeyNames="id" DataSourceID="SqlDataSource1" DefaultMode="Insert" RenderOuterTable="False"
        OnItemInserting="FormView1_ItemInserting" OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="redirect">
        <InsertItemTemplate>
            <table>
                <tr><td><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" /></td>
                    <td><asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' AutoPostBack="True" OnTextChanged="titleTextBox_TextChanged" /></td></tr>
                <tr><td>alias</td>
                    <td><asp:TextBox ID="aliasTextBox" runat="server" Text='<%# Bind("alias") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal2" runat="server" Text="<%$ Resources:Default, Subtitle %>" /></td>
                    <td><asp:TextBox ID="subtitleTextBox" runat="server" Text='<%# Bind("subtitle") %>' TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
                <tr><td><asp:Literal ID="Literal3" runat="server" Text="<%$ Resources:Default, Text %>" /></td>
                    <td><asp:TextBox ID="textTextBox" runat="server" Text='<%# Bind("text") %>' TextMode="MultiLine" Rows="15" Columns="60" /></td></tr>
                <tr><td><asp:Literal ID="Literal4" runat="server" Text="<%$ Resources:Default, Category %>" /></td>
                    <td><asp:DropDownList ID="categoryList" runat="server" DataSourceID="SqlDataSource2" DataTextField="title" DataValueField="id" SelectedValue='<%# Bind("id_category") %>' AppendDataBoundItems="True">
                            <asp:ListItem Value=""></asp:ListItem>
                        </asp:DropDownList></td></tr>
                <tr><td><asp:Literal ID="Literal5" runat="server" Text="<%$ Resources:Default, PostedBy %>" /></td>
                    <td><asp:TextBox ID="authorBox" runat="server" Text='<%# Bind("id_author") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal6" runat="server" Text="<%$ Resources:Default, Active %>" /></td>
                    <td><asp:CheckBox ID="activeCheckBox" runat="server" Checked='<%# Bind("active") %>' /></td></tr>
                <tr><td>hardcore</td>
                    <td><asp:CheckBox ID="hardcoreCheckBox" runat="server" Checked='<%# Bind("hardcore") %>' /></td></tr>
                <tr><td>lifestyle</td>
                    <td><asp:CheckBox ID="lifestyleCheckBox" runat="server" Checked='<%# Bind("lifestyle") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal7" runat="server" Text="<%$ Resources:Default, Tags %>" /></td>
                    <td><asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataSourceID="SqlDataSourceT" ShowHeader="False"
                            OnDataBound="GridView1_DataBound" EmptyDataText="<%$ Resources:Default, NoTags %>">
                            <Columns>
                                <asp:TemplateField>
                                    <ItemTemplate>
                                        <asp:CheckBox ID="tagChecked" runat="server" Text='<%# Eval("title") %>' />
                                        <asp:HiddenField ID="idTag" runat="server" Value='<%# Eval("id") %>' />
                                    </ItemTemplate>
                                </asp:TemplateField>
                            </Columns>
                        </asp:GridView></td></tr>
            </table>
            <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="<%$ Resources:Default, Insert %>" />
            <asp:HyperLink ID="BackLink" runat="server" NavigateUrl="~/Admin/Articles.aspx" Text="<%$ Resources:Default, Cancel %>" />
        </InsertItemTemplate>
        <EditItemTemplate>
            <table>
                <tr><td><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, TitleLabel %>" /></td>
                    <td><asp:TextBox ID="titleTextBox" runat="server" Text='<%# Bind("title") %>' AutoPostBack="True" OnTextChanged="titleTextBox_TextChanged" /></td></tr>
                <tr><td>alias</td>
                    <td><asp:TextBox ID="aliasTextBox" runat="server" Text='<%# Bind("alias") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal2" runat="server" Text="<%$ Resources:Default, Subtitle %>" /></td>
                    <td><asp:TextBox ID="subtitleTextBox" runat="server" Text='<%# Bind("subtitle") %>' TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
                <tr><td><asp:Literal ID="Literal3" runat="server" Text="<%$ Resources:Default, Text %>" /></td>
                    <td><asp:TextBox ID="textTextBox" runat="server" Text='<%# Bind("text") %>' TextMode="MultiLine" Rows="15" Columns="60" /></td></tr>
                <tr><td><asp:Literal ID="Literal4" runat="server" Text="<%$ Resources:Default, Category %>" /></td>
                    <td><asp:DropDownList ID="categoryList" runat="server" DataSourceID="SqlDataSource2" DataTextField="title" DataValueField="id" SelectedValue='<%# Bind("id_category") %>' AppendDataBoundItems="True">
                            <asp:ListItem Value=""></asp:ListItem>
                        </asp:DropDownList></td></tr>
                <tr><td><asp:Literal ID="Literal5" runat="server" Text="<%$ Resources:Default, PostedBy %>" /></td>
                    <td><asp:TextBox ID="authorBox" runat="server" Text='<%# Bind("id_author") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal6" runat="server" Text="<%$ Resources:Default, Active %>" /></td>
                    <td><asp:CheckBox ID="activeCheckBox" runat="server" Checked='<%# Bind("active") %>' /></td></tr>
                <tr><td>hardcore</td>
                    <td><asp:CheckBox ID="hardcoreCheckBox" runat="server" Checked='<%# Bind("hardcore") %>' /></td></tr>
                <tr><td>lifestyle</td>
                    <td><asp:CheckBox ID="lifestyleCheckBox" runat="server" Checked='<%# Bind("lifestyle") %>' /></td></tr>
                <tr><td><asp:Literal ID="Literal7" runat="server" Text="<%$ Resources:Default, Tags %>" /></td>
                    <td><asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataSourceID="SqlDataSourceT" ShowHeader="False"
                            OnDataBound="GridView1_DataBound" EmptyDataText="<%$ Resources:Default, NoTags %>">
                            <Columns>
                                <asp:TemplateField>
                                    <ItemTemplate>
                                        <asp:CheckBox ID="tagChecked" runat="server" Text='<%# Eval("title") %>' />
                                        <asp:HiddenField ID="idTag" runat="server" Value='<%# Eval("id") %>' />
                                    </ItemTemplate>
                                </asp:TemplateField>
                            </Columns>
                        </asp:GridView></td></tr>
            </table>
            <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="<%$ Resources:Default, Edit %>" />
            <asp:HyperLink ID="BackLink" runat="server" NavigateUrl="~/Admin/Articles.aspx" Text="<%$ Resources:Default, Cancel %>" />
        </EditItemTemplate>
    </asp:FormView>
</asp:Content>
