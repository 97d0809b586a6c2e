<%@ Application Language="C#" Inherits="RptInputData.Web.Global" %>
