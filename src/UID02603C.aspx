<%-- The start page of the panel. Signing in here is a stand-in for the framework's sign-in, which
     cannot be had: ?LOGON_ID= names the logon, kept in the session. --%>
<%@ Page Language="C#" EnableViewState="false" %>
<%@ Import Namespace="Ixlelin.UserPanel" %>
<script runat="server">
	protected override void Render(HtmlTextWriter writer)
	{
		if (Request.QueryString["LOGON_ID"] != null)
			Session["LOGON_ID"] = Request.QueryString["LOGON_ID"];

		UID02603CUI objUID02603CUI = new UID02603CUI();
		objUID02603CUI.OnInit(Context);
		objUID02603CUI.Process();
		objUID02603CUI.Render(writer);
	}
</script>
