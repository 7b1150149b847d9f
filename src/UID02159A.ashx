<%@ WebHandler Language="C#" Class="Ixlelin.UserPanel.UID02159A" %>
