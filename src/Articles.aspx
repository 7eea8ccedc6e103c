<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Articles.aspx.cs" Inherits="simpleBlog.WebForm6" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, PostTags %>" /></h2>
    <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>"
        SelectCommand="SELECT [id], [title] FROM [tags] ORDER BY [title]" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False" DataSourceID="SqlDataSource1" ShowHeader="False"
        OnDataBound="GridView1_DataBound" EmptyDataText="<%$ Resources:Default, NoTags %>">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:CheckBox ID="tagChecked" runat="server" Text='<%# Eval("title") %>' />
                    <asp:HiddenField ID="idTag" runat="server" Value='<%# Eval("id") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/gfx/icon_accept.gif" AlternateText="<%$ Resources:Default, Edit %>" OnClick="ImageButton1_Click" />
    <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Admin/Articles.aspx" Text="<%$ Resources:Default, Back %>" />
</asp:Content>
