<%@ Application Inherits="Renrorel.UI.Manager.Global" Language="C#" %>
