<%@ Page Title="" Language="C#" MasterPageFile="~/template.Master" AutoEventWireup="true" CodeBehind="WebForm11.aspx.cs" Inherits="simpleBlog.Admin.WebForm11" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Default, AddUser %>" /></h2>
    <asp:CreateUserWizard ID="CreateUserWizard1" runat="server" LoginCreatedUser="False"
        ContinueDestinationPageUrl="~/Admin/User.aspx"
        CreateUserButtonText="<%$ Resources:Default, AddUser %>"
        ContinueButtonText="<%$ Resources:Default, Back %>"
        UserNameLabelText="<%$ Resources:Default, Name %>"
        PasswordLabelText="<%$ Resources:Default, Password %>"
        ConfirmPasswordLabelText="<%$ Resources:Default, PasswordConfirm %>"
        EmailLabelText="<%$ Resources:Default, Email %>"
        QuestionLabelText="<%$ Resources:Default, Question %>"
        AnswerLabelText="<%$ Resources:Default, Answer %>"
        UserNameRequiredErrorMessage="<%$ Resources:Default, Required %>"
        PasswordRequiredErrorMessage="<%$ Resources:Default, Required %>"
        ConfirmPasswordRequiredErrorMessage="<%$ Resources:Default, Required %>"
        EmailRequiredErrorMessage="<%$ Resources:Default, Required %>"
        QuestionRequiredErrorMessage="<%$ Resources:Default, Required %>"
        AnswerRequiredErrorMessage="<%$ Resources:Default, Required %>"
        ConfirmPasswordCompareErrorMessage="<%$ Resources:Default, NoMatch %>"
        DuplicateUserNameErrorMessage="<%$ Resources:Default, UserNameExists %>"
        DuplicateEmailErrorMessage="<%$ Resources:Default, EmailExists %>"
        InvalidPasswordErrorMessage="<%$ Resources:Default, MinimumLength %>"
        InvalidEmailErrorMessage="<%$ Resources:Default, BadFormat %>"
        InvalidQuestionErrorMessage="<%$ Resources:Default, InvalidQuestion %>"
        InvalidAnswerErrorMessage="<%$ Resources:Default, InvalidAnswer %>"
        CompleteSuccessText="<%$ Resources:Default, UserAdded %>">
        <WizardSteps>
            <asp:CreateUserWizardStep ID="CreateUserWizardStep1" runat="server" Title="<%$ Resources:Default, AddUser %>" />
            <asp:CompleteWizardStep ID="CompleteWizardStep1" runat="server" Title="<%$ Resources:Default, Finish %>" />
        </WizardSteps>
    </asp:CreateUserWizard>
</asp:Content>
