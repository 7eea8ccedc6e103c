<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Page.aspx.cs" Inherits="simpleBlog.WebForm4" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Label ID="titleLabel" runat="server"></asp:Label></h2>
    <div>
        <asp:Label ID="textLabel" runat="server"></asp:Label>
    </div>
</asp:Content>
