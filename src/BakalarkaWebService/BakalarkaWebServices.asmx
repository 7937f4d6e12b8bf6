<%@ WebService Language="C#" Class="BakalarkaWebService.BakalarkaSample" %>
