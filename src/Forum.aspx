<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Forum.aspx.cs" Inherits="simpleBlog.WebForm17" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="topicLabel" runat="server"></asp:Label></h2>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT id, name, email, text, inserted FROM forum_post WHERE id_topic = @id ORDER BY inserted, id">
        <SelectParameters>
            <asp:QueryStringParameter Name="id" QueryStringField="id" Type="Int32" />
        </SelectParameters>
    </asp:SqlDataSource>
    <asp:DataList ID="DataList1" runat="server" DataSourceID="SqlDataSource1" OnItemDataBound="DataList1_ItemDataBound">
        <ItemTemplate>
            <p>
                <%# NextNumber() %> <strong><%# Eval("name") %></strong> |
                <asp:Label ID="insertedLabel" runat="server"></asp:Label>
                <asp:HyperLink ID="delLink" runat="server" Visible="false" Text="<%$ Resources:Default, Delete %>"></asp:HyperLink>
            </p>
            <p><%# Eval("text") %></p>
        </ItemTemplate>
    </asp:DataList>

    <h3><asp:Literal runat="server" Text="<%$ Resources:Default, Answer %>" /></h3>
    <p>
        <asp:Literal runat="server" Text="<%$ Resources:Default, Name %>" />:
        <asp:TextBox ID="nameTextBox" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="nameTextBox" Text="*" ErrorMessage="<%$ Resources:Default, Required %>"></asp:RequiredFieldValidator>
    </p>
    <p>
        <asp:Literal runat="server" Text="<%$ Resources:Default, Email %>" />:
        <asp:TextBox ID="emailTextBox" runat="server"></asp:TextBox>
    </p>
    <p>
        <asp:Literal runat="server" Text="<%$ Resources:Default, Solve %>" />:
        <asp:Label ID="captcha1" runat="server"></asp:Label> + <asp:Label ID="captcha2" runat="server"></asp:Label> =
        <asp:TextBox ID="captcha" runat="server" Columns="3"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="captcha" Text="*" ErrorMessage="<%$ Resources:Default, Required %>"></asp:RequiredFieldValidator>
    </p>
    <p>
        <asp:Literal runat="server" Text="<%$ Resources:Default, Text %>" />:<br />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="textTextBox" Text="*" ErrorMessage="<%$ Resources:Default, Required %>"></asp:RequiredFieldValidator>
        <asp:TextBox ID="textTextBox" runat="server" TextMode="MultiLine" Rows="6" Columns="50"></asp:TextBox>
    </p>
    <p>
        <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/gfx/send.gif" AlternateText="<%$ Resources:Default, Answer %>" OnClick="InsertButton_Click" />
        <asp:LinkButton ID="InsertButton" runat="server" Text="<%$ Resources:Default, Answer %>" OnClick="InsertButton_Click"></asp:LinkButton>
    </p>
</asp:Content>
