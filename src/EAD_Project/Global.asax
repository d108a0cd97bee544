<%@ Application Codebehind="Global.asax.cs" Inherits="EAD_Project.MvcApplication" Language="C#" %>
