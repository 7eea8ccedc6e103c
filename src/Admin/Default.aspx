<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="simpleBlog.Admin.WebForm1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, Welcome %>" />
        <asp:LoginName ID="LoginName1" runat="server" /></h2>
</asp:Content>
