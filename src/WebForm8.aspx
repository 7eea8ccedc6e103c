<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="WebForm8.aspx.cs" Inherits="simpleBlog.WebForm8" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal runat="server" Text="<%$ Resources:Default, ContactUs %>" /></h2>
    <p><asp:Label ID="Label1" runat="server"></asp:Label></p>
    <p>
        <asp:Literal runat="server" Text="<%$ Resources:Default, Subject %>" />:
        <asp:TextBox ID="subjectTextBox" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="subjectTextBox" Text="*" ErrorMessage="<%$ Resources:Default, Required %>"></asp:RequiredFieldValidator>
    </p>
    <p>
        <asp:Literal runat="server" Text="<%$ Resources:Default, Email %>" />:
        <asp:TextBox ID="emailTextBox" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="emailTextBox" Text="*" ErrorMessage="<%$ Resources:Default, Required %>"></asp:RequiredFieldValidator>
    </p>
    <p>
        <asp:Literal runat="server" Text="<%$ Resources:Default, Solve %>" />:
        <asp:Label ID="captcha1" runat="server"></asp:Label> + <asp:Label ID="captcha2" runat="server"></asp:Label> =
        <asp:TextBox ID="captcha" runat="server" Columns="3"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="captcha" Text="*" ErrorMessage="<%$ Resources:Default, Required %>"></asp:RequiredFieldValidator>
    </p>
    <p>
        <asp:Literal runat="server" Text="<%$ Resources:Default, Text %>" />:<br />
        <asp:TextBox ID="textTextBox" runat="server" TextMode="MultiLine" Rows="8" Columns="50"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="textTextBox" Text="*" ErrorMessage="<%$ Resources:Default, Required %>"></asp:RequiredFieldValidator>
    </p>
    <p>
        <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/gfx/send.gif" AlternateText="<%$ Resources:Default, Contact %>" OnClick="InsertButton_Click" />
    </p>
</asp:Content>
