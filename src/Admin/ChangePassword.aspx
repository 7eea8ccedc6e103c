<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="ChangePassword.aspx.cs" Inherits="simpleBlog.Admin.WebForm13" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, ChangePassword %>" /></h2>
    <asp:ChangePassword ID="ChangePassword1" runat="server"
        CancelDestinationPageUrl="~/Admin/Default.aspx"
        ContinueDestinationPageUrl="~/Admin/Default.aspx"
        ChangePasswordTitleText=""
        PasswordLabelText="<%$ Resources:Default, Password %>"
        NewPasswordLabelText="<%$ Resources:Default, NewPassword %>"
        ConfirmNewPasswordLabelText="<%$ Resources:Default, PasswordConfirm %>"
        ChangePasswordButtonText="<%$ Resources:Default, ChangePassword %>"
        CancelButtonText="<%$ Resources:Default, Cancel %>"
        ContinueButtonText="<%$ Resources:Default, Back %>"
        PasswordRequiredErrorMessage="<%$ Resources:Default, Required %>"
        NewPasswordRequiredErrorMessage="<%$ Resources:Default, Required %>"
        ConfirmPasswordRequiredErrorMessage="<%$ Resources:Default, Required %>"
        ConfirmPasswordCompareErrorMessage="<%$ Resources:Default, NoMatch %>"
        ChangePasswordFailureText="<%$ Resources:Default, WrongPassword %>"
        SuccessTitleText=""
        SuccessText="<%$ Resources:Default, ChangeSuccessful %>" />
</asp:Content>
