<%@ Application Codebehind="Global.asax.cs" Inherits="OnlineUserInAsp.Global" Language="C#" %>
