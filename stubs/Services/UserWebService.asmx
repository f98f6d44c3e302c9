<%@ WebService Language="C#" Class="Services.UserWebService, Services" %>
<%-- Stand-in for the maker's UserWebService.asmx service; code in src/, built into bin/Services.exe --%>
