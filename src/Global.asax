<%@ Application Codebehind="Global.asax.cs" Inherits="IpCameraSetup.MvcApplication" Language="C#" %>
