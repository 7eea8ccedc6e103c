<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="WebForm6.aspx.cs" Inherits="simpleBlog.Admin.WebForm6" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/gfx/icon_image.gif" AlternateText="<%$ Resources:Default, AddImage %>" CausesValidation="False" />
        <asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, AddImage %>" /></h2>
    <p>
        <input type="file" id="Upload" runat="server" />
    </p>
    <p>
        <asp:Literal ID="Literal2" runat="server" Text="<%$ Resources:Default, Size %>" />
        <asp:RadioButtonList ID="velkost" runat="server">
            <asp:ListItem Value="noresize" Selected="True" Text="<%$ Resources:Default, Original %>" />
            <asp:ListItem Value="small" Text="<%$ Resources:Default, Small %>" />
            <asp:ListItem Value="medium" Text="<%$ Resources:Default, Medium %>" />
            <asp:ListItem Value="large" Text="<%$ Resources:Default, Large %>" />
        </asp:RadioButtonList>
    </p>
    <p><asp:Button ID="Button1" runat="server" Text="<%$ Resources:Default, Insert %>" OnClick="Button1_Click" /></p>
    <h2><asp:Literal ID="Literal3" runat="server" Text="<%$ Resources:Default, Images %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [idimg], [filename] FROM [tb_img] ORDER BY [idimg] DESC"
        DeleteCommand="DELETE FROM [tb_img] WHERE [idimg] = @idimg">
        <DeleteParameters>
            <asp:Parameter Name="idimg" Type="Int32" />
        </DeleteParameters>
    </asp:SqlDataSource>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataKeyNames="idimg" DataSourceID="SqlDataSource1">
        <Columns>
            <asp:ImageField DataImageUrlField="idimg" DataImageUrlFormatString="~/getImage.aspx?ID={0}&amp;ThumbNail=1" HeaderText="<%$ Resources:Default, Image %>" />
            <asp:HyperLinkField DataNavigateUrlFields="idimg" DataNavigateUrlFormatString="~/getImage.aspx?ID={0}" DataTextField="filename" HeaderText="<%$ Resources:Default, Filename %>" />
            <asp:CommandField ShowDeleteButton="True" DeleteText="<%$ Resources:Default, Delete %>" />
        </Columns>
    </asp:GridView>
</asp:Content>
