<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Topic.aspx.cs" Inherits="simpleBlog.WebForm15" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal runat="server" Text="<%$ Resources:Default, Topics %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT id, title FROM topic ORDER BY title">
    </asp:SqlDataSource>
    <ul>
        <asp:Repeater ID="Repeater1" runat="server" DataSourceID="SqlDataSource1" OnItemDataBound="Repeater1_ItemDataBound">
            <ItemTemplate>
                <li><asp:HyperLink ID="HyperLink1" runat="server" Text='<%# Eval("title") %>'></asp:HyperLink></li>
            </ItemTemplate>
        </asp:Repeater>
    </ul>
</asp:Content>
