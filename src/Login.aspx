<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="simpleBlog.WebForm2" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal runat="server" Text="<%$ Resources:Default, AdminLogin %>" /></h2>
    <asp:Login ID="Login1" runat="server">
        <LayoutTemplate>
            <p>
                <asp:Literal runat="server" Text="<%$ Resources:Default, Login %>" />:
                <asp:TextBox ID="UserName" runat="server" Text="Login"></asp:TextBox>
            </p>
            <p>
                <asp:Literal runat="server" Text="<%$ Resources:Default, Password %>" />:
                <asp:TextBox ID="Password" runat="server" TextMode="Password"></asp:TextBox>
            </p>
            <p>
                <asp:Button ID="LoginButton" runat="server" CommandName="Login" Text="<%$ Resources:Default, Login %>" />
                <asp:LinkButton ID="LinkButton1" runat="server" CommandName="Login" Text="<%$ Resources:Default, Login %>"></asp:LinkButton>
            </p>
        </LayoutTemplate>
    </asp:Login>
</asp:Content>
