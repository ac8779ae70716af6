<%@ Application Codebehind="Global.asax.cs" Inherits="flpybird.Global_asax" Language="C#" %>
