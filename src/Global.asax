<%@ Application Codebehind="Global.asax.cs" Inherits="TalleRex.MvcApplication" Language="C#" %>
