<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="WebForm14.aspx.cs" Inherits="simpleBlog.Admin.WebForm14" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/gfx/icon_accept.gif" AlternateText="<%$ Resources:Default, EditUser %>" CausesValidation="False" />
        <asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, EditUser %>" /></h2>
    <table>
        <tr><td><asp:Literal ID="Literal2" runat="server" Text="<%$ Resources:Default, Name %>" /></td>
            <td><asp:Label ID="UsernameLabel" runat="server" /></td></tr>
        <tr><td><asp:Literal ID="Literal3" runat="server" Text="<%$ Resources:Default, Email %>" /></td>
            <td><asp:TextBox ID="EmailText" runat="server" /></td></tr>
        <tr><td><asp:Literal ID="Literal4" runat="server" Text="<%$ Resources:Default, Active %>" /></td>
            <td><asp:CheckBox ID="IsApprovedCheck" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btn_Update" runat="server" Text="<%$ Resources:Default, Edit %>" OnClick="Button1_Click" />
    <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Admin/User.aspx" Text="<%$ Resources:Default, Back %>" />
</asp:Content>
