<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Article.aspx.cs" Inherits="simpleBlog.WebForm3" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server">
    </asp:ScriptManager>
    <h2><asp:Label ID="titleLabel" runat="server"></asp:Label></h2>
    <p>
        <asp:Label ID="dateLabel" runat="server"></asp:Label> |
        <asp:Literal runat="server" Text="<%$ Resources:Default, PostedBy %>" />
        <asp:HyperLink ID="authorLink" runat="server"></asp:HyperLink>
    </p>
    <div>
        <asp:Literal ID="textLabel" runat="server"></asp:Literal>
    </div>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <p>
                <asp:Literal runat="server" Text="<%$ Resources:Default, Rating %>" />:
                <cc1:Rating ID="Rating1" runat="server" OnChanged="Rating1_Changed" />
                <asp:Label ID="ratingVotes" runat="server" Text="0"></asp:Label>
                <asp:Label ID="hlasovLabel" runat="server" Text="<%$ Resources:Default, Votes %>"></asp:Label>
            </p>
        </ContentTemplate>
    </asp:UpdatePanel>
    <p>
        <asp:Label ID="tagyLabel" runat="server" Text="<%$ Resources:Default, Tags %>" Visible="false"></asp:Label>
        <asp:PlaceHolder ID="tagHolder" runat="server"></asp:PlaceHolder>
    </p>
    <p>
        <asp:HyperLink ID="upravitLink" runat="server">
            <asp:Image ID="Image4" runat="server" ImageUrl="~/gfx/edit.gif" AlternateText="<%$ Resources:Default, EditPost %>" />
            <asp:Literal runat="server" Text="<%$ Resources:Default, EditPost %>" />
        </asp:HyperLink>
    </p>

    <h3><asp:Literal runat="server" Text="<%$ Resources:Default, Comments %>" /></h3>
    <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>" EnableViewState="false">
    </asp:SqlDataSource>
    <asp:Label ID="noComms" runat="server" Text="<%$ Resources:Default, NoComments %>"></asp:Label>
    <asp:DataList ID="DataList1" runat="server" DataSourceID="SqlDataSource2" OnItemDataBound="DataList1_ItemDataBound">
        <ItemTemplate>
            <a name='com_<%# Eval("id") %>' id='com_<%# Eval("id") %>'></a>
            <p>
                <%# NextNumber() %> <strong><%# Eval("name") %></strong> | <%# Eval("inserted") %>
                <asp:HyperLink ID="delLink" runat="server" Visible="false" Text="<%$ Resources:Default, Delete %>"></asp:HyperLink>
            </p>
            <p><asp:Literal ID="textLabel" runat="server"></asp:Literal></p>
        </ItemTemplate>
    </asp:DataList>

    <h3><asp:Literal runat="server" Text="<%$ Resources:Default, AddComment %>" /></h3>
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
        <asp:TextBox ID="textTextBox" runat="server" TextMode="MultiLine" Rows="6" Columns="50"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="textTextBox" Text="*" ErrorMessage="<%$ Resources:Default, Required %>"></asp:RequiredFieldValidator>
    </p>
    <p>
        <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/gfx/send.gif" AlternateText="<%$ Resources:Default, AddComment %>" OnClick="InsertButton_Click" />
        <asp:LinkButton ID="InsertButton" runat="server" Text="<%$ Resources:Default, AddComment %>" OnClick="InsertButton_Click"></asp:LinkButton>
    </p>
</asp:Content>
