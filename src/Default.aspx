<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="simpleBlog.WebForm1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server">
    </asp:ScriptManager>
    <asp:PlaceHolder ID="noItems" runat="server">
        <p><asp:Literal runat="server" Text="<%$ Resources:Default, NoPosts %>" /></p>
    </asp:PlaceHolder>
    <asp:DataList ID="DataList1" runat="server" DataSourceID="SqlDataSource2" OnItemDataBound="DataList1_ItemDataBound">
        <ItemTemplate>
            <h2><asp:HyperLink runat="server" NavigateUrl='<%# "~/article/" + Eval("alias") + ".aspx" %>' Text='<%# Eval("title") %>' /></h2>
            <p>
                <%# Eval("inserted") %> |
                <asp:Literal runat="server" Text="<%$ Resources:Default, Category %>" />: <%# Eval("kategoria") %> |
                <asp:Literal runat="server" Text="<%$ Resources:Default, Comments %>" />: <%# Eval("com_num") %> |
                <asp:Literal runat="server" Text="<%$ Resources:Default, PostedBy %>" />
                <asp:HyperLink ID="authorLink" runat="server" Text='<%# Eval("id_author") %>' />
                <asp:HyperLink ID="profiLink" runat="server" NavigateUrl="~/Default.aspx?custom=technicke" Text="technické" Visible='<%# Eval("hardcore").Equals(true) %>' />
                <asp:HyperLink ID="lifeLink" runat="server" NavigateUrl="~/Default.aspx?custom=lifestyle" Text="lifestyle" Visible='<%# Eval("lifestyle").Equals(true) %>' />
            </p>
            <p><%# Eval("subtitle") %></p>
            <p>
                <asp:Literal runat="server" Text="<%$ Resources:Default, Rating %>" />:
                <cc1:Rating ID="Rating1" runat="server" OnChanged="Rating1_Changed" />
                <asp:Label ID="ratingVotes" runat="server" Text="0" />
                <asp:Label ID="hlasovLabel" runat="server" Text="<%$ Resources:Default, Votes %>" />
            </p>
            <p>
                <asp:Label ID="tagyLabel" runat="server" Text="<%$ Resources:Default, Tags %>" Visible="false" />
                <asp:PlaceHolder ID="tagHolder" runat="server"></asp:PlaceHolder>
            </p>
        </ItemTemplate>
    </asp:DataList>
    <asp:SqlDataSource ID="SqlDataSource2" runat="server" ConnectionString="<%$ ConnectionStrings:blogCS %>">
    </asp:SqlDataSource>
    <p>
        <asp:HyperLink ID="newerLink" runat="server" Visible="false" Text="<%$ Resources:Default, NewerPosts %>" />
        <asp:HyperLink ID="olderLink" runat="server" Visible="false" Text="<%$ Resources:Default, OlderPosts %>" />
    </p>
</asp:Content>
