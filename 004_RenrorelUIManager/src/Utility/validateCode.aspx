<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Utility.validateCode" %>
