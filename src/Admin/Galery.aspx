<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Galery.aspx.cs" Inherits="simpleBlog.Admin.WebForm7" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, Images %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [idimg], [filename] FROM [tb_img] ORDER BY [idimg] DESC" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="idimg" DataSourceID="SqlDataSource1">
        <Columns>
            <asp:ImageField DataImageUrlField="idimg" DataImageUrlFormatString="~/getImage.aspx?ID={0}&amp;ThumbNail=1" HeaderText="<%$ Resources:Default, Image %>" />
            <asp:HyperLinkField DataNavigateUrlFields="idimg" DataNavigateUrlFormatString="~/getImage.aspx?ID={0}" DataTextField="filename" HeaderText="<%$ Resources:Default, Filename %>" />
        </Columns>
    </asp:GridView>
</asp:Content>
