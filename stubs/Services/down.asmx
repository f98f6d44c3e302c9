<%@ WebService Language="C#" Class="Services.Down, Services" %>
<%-- Stand-in for the maker's down.asmx service; code in src/, built into bin/Services.exe --%>
