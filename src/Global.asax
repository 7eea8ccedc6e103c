<%@ Application Codebehind="Global.asax.cs" Inherits="simpleBlog.Global" Language="C#" %>
