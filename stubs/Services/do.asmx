<%@ WebService Language="C#" Class="Services.Do, Services" %>
<%-- Stand-in for the maker's do.asmx service; code in src/, built into bin/Services.exe --%>
