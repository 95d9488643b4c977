/*
 * Turns one posted request for the UID02603C panel into view state, and turns that state back into
 * HTML. OnInit must run first: it keeps the request that setValue and Read use, copies the event,
 * stage, view status, lookup text and column choice into properties, and finds or creates the
 * ZZPanels object in the session. setValue copies posted inputs into Entity by reflection, and
 * getValue writes stage and view status into ZZPanels. Render writes a form whose hidden fields
 * and button URLs carry the same names, so the next request's OnInit reads them again.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// View of the UID02603C panel: reads the posted request, fills the entity from the posted
	/// fields, keeps the panel state in the session and writes the panel as one plain HTML form.
	/// </summary>
	public class UID02603CV
	{
		/// <summary>
		/// Panel code that getValue uses as the first key of both entries it writes into ZZPanels.
		/// The title, heading and form action in Render spell the same code out separately.
		/// </summary>
		private const string UID_CODE = "UID02603C";

		/// <summary>Read-only fields that show who added and changed the row and its security stamp.</summary>
		private static readonly string[] AuditFields = { "UZADD_DATE", "UZADD_USER", "UZCHG_DATE", "UZCHG_USER",
			"USECURITY_CODE1", "USECURITY_CODE2", "USECURITY_CODE3", "USECURITY_CODE4", "USECURITY_CODE5", "USECURITY_CODE6" };

		/// <summary>Caption, event and user code of each button.</summary>
		private static readonly string[,] Buttons = { { "First", "RETRIEVE", "FIRST" }, { "Prev", "RETRIEVE", "PREV" },
			{ "Next", "RETRIEVE", "NEXT" }, { "Last", "RETRIEVE", "LAST" }, { "Cancel", "RETRIEVE", "CANCEL" },
			{ "Lookup", "RETRIEVE", "LOOKUP" }, { "Search", "USERDEF", "SEARCH" }, { "New", "DEFAULT", "" },
			{ "Add", "ADDNEW", "" }, { "Update", "UPDATE", "" }, { "Delete", "DELETE", "" } };

		/// <summary>
		/// Set by OnInit and read by setValue and Read, so neither of them works before OnInit has
		/// run on the current request.
		/// </summary>
		private HttpRequest _Request;

		/// <summary>
		/// Starts as a fresh instance. setValue overwrites only the inputs that were posted, plus
		/// every bool, so other properties keep whatever they held before it ran.
		/// </summary>
		public UID02603CE Entity { get; set; } = new UID02603CE();
		public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();
		public XEventArgs ZZEventArgs { get; } = new XEventArgs();
		/// <summary>
		/// OnInit takes this from the session or stores it there, so it is the object the session
		/// holds, and getValue writes into that shared object.
		/// </summary>
		public ZZPanels ZZPanels { get; private set; }

		public string DbName { get; private set; }
		public string ZZLOGON_ID { get; private set; }
		public string ZZLiveBlock { get; private set; }

		public string ZZEventStatus { get; set; }
		public string ZZEventStage { get; set; }
		public string ZZEventOpts { get; set; }
		public string ZZLookup { get; set; }
		public string ZZWebOption { get; set; }
		public string ZZVIEW_STATUS_CODE { get; set; }
		public string ZZVIEW_STAGEU_CODE { get; set; }

		public void OnInit(HttpContext objHttpContext)
		{
			_Request = objHttpContext.Request;

			// The three event values arrive in the query string of the button's formaction built
			// by WriteButton. For example, the Update button posts ZZEvents=UPDATE,
			// ZZEventStatus=UPDATE and an empty ZZUDEF_CODE.
			ZZEventArgs.Events = Read("ZZEvents");
			ZZEventArgs.UDEF_CODE = Read("ZZUDEF_CODE");
			ZZEventArgs.STATUS_CODE = ZZEventStatus = Read("ZZEventStatus");
			// The hidden ZZEventStage input, which Render writes from ZZVIEW_STAGEU_CODE, fills
			// both stage properties here, so the stage carries over from one post to the next.
			ZZEventStage = ZZVIEW_STAGEU_CODE = Read("ZZEventStage");
			ZZEventOpts = Read("ZZEventOpts");
			ZZLookup = Read("ZZLookup");
			ZZWebOption = Read("ZZWebOption");
			ZZVIEW_STATUS_CODE = Read("ZZVIEW_STATUS_CODE");

			// AppSettings gives null for a missing key, so DbName can be null.
			DbName = ConfigurationManager.AppSettings["DbName"];
			ZZLOGON_ID = (objHttpContext.Session["LOGON_ID"] as string) ?? "";
			ZZLiveBlock = objHttpContext.Session.SessionID;
			// The first request of a session finds nothing here (or a value of another type) and
			// stores a new ZZPanels, so later requests of that session share one object.
			ZZPanels = objHttpContext.Session["ZZPanels"] as ZZPanels;
			if (ZZPanels == null)
			{
				ZZPanels = new ZZPanels();
				objHttpContext.Session["ZZPanels"] = ZZPanels;
			}
		}

		/// <summary>Copies each posted mapped field into Entity; an unticked checkbox is false.</summary>
		public void setValue()
		{
			// Each entity property that carries AttributeMappingAttribute is matched to the
			// request value of the same property name. The attribute's ColumnName plays no part in
			// this.
			foreach (PropertyInfo property in MappedFields())
			{
				string value = _Request[property.Name];
				// An int input that does not parse becomes 0: "42" gives 42, while "", "4x" or
				// "99999999999" give 0. A missing string or int input leaves the property
				// untouched.
				int number;
				// A checkbox is posted only when it is ticked, so presence with any value means
				// true and absence means false.
				if (property.PropertyType == typeof(bool))
					property.SetValue(Entity, value != null, null);
				else if (value == null)
					continue;
				else if (property.PropertyType == typeof(int))
					property.SetValue(Entity, int.TryParse(value, out number) ? number : 0, null);
				else
					property.SetValue(Entity, value, null);
			}
		}

		/// <summary>Keeps the stage and view status in the panel state for ACTIVETAB.</summary>
		public void getValue()
		{
			// Both keys are fixed, so each call replaces the stage and view status stored by the
			// previous post.
			ZZPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;
			ZZPanels[UID_CODE, "view_status"] = ZZVIEW_STATUS_CODE;
		}

		public void Render(HtmlTextWriter objTextWriter)
		{
			objTextWriter.Write("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>UID02603C</title></head><body>\n");
			objTextWriter.Write("<h1>UID02603C table security of a role</h1>\n<form method=\"post\" action=\"UID02603C.aspx\">\n<ul class=\"exceptions\">\n");
			foreach (LogisticException exception in Exceptions)
				objTextWriter.Write("<li>" + Encode(exception.Name) + ": " + Encode(exception.Logistic) + " (" + Encode(exception.Refx) + ")</li>\n");
			objTextWriter.Write("</ul>\n<p>View status: " + Encode(ZZVIEW_STATUS_CODE) + "</p>\n");
			// OnInit reads these two hidden inputs back into ZZVIEW_STATUS_CODE and ZZEventStage
			// on the next post.
			objTextWriter.Write("<input type=\"hidden\" name=\"ZZVIEW_STATUS_CODE\" value=\"" + Encode(ZZVIEW_STATUS_CODE) + "\">\n");
			objTextWriter.Write("<input type=\"hidden\" name=\"ZZEventStage\" value=\"" + Encode(ZZVIEW_STAGEU_CODE) + "\">\n<table>\n");
			// Inputs are named after the properties so that setValue finds them again. A bool
			// becomes a checkbox, checked when true; any other type becomes a text input holding
			// its encoded ToString text.
			foreach (PropertyInfo property in MappedFields())
			{
				object value = property.GetValue(Entity, null);
				if (property.PropertyType == typeof(bool))
					objTextWriter.Write("<tr><th>" + property.Name + "</th><td><input type=\"checkbox\" name=\"" + property.Name + "\"" + ((bool)value ? " checked" : "") + "></td></tr>\n");
				else
					objTextWriter.Write("<tr><th>" + property.Name + "</th><td><input name=\"" + property.Name + "\" value=\"" + Encode(value.ToString()) + "\"></td></tr>\n");
			}
			foreach (string name in AuditFields)
				objTextWriter.Write("<tr><th>" + name + "</th><td><input name=\"" + name + "\" value=\"" + Encode((string)typeof(UID02603CE).GetProperty(name).GetValue(Entity, null)) + "\" readonly></td></tr>\n");
			objTextWriter.Write("</table>\n<p>Lookup <input name=\"ZZLookup\" value=\"" + Encode(ZZLookup) + "\"> in <select name=\"ZZWebOption\">\n");
			// WriteOption never writes an empty value, so when ZZWebOption is "" or matches no
			// option, nothing is marked selected. The browser then shows this first option and
			// posts back "".
			objTextWriter.Write("<option value=\"\">TABLE_NAME</option>\n");
			foreach (PropertyInfo property in MappedFields())
			{
				// Only properties whose mapping names table ZNTABLEM become choices, each using
				// its property name as both value and caption.
				if (Mapping(property).TableName == "ZNTABLEM")
					WriteOption(objTextWriter, property.Name, property.Name);
			}
			WriteOption(objTextWriter, "ZZLOOKUP_ANY_COLUMN", "any column");
			objTextWriter.Write("</select></p>\n<p>\n");
			for (int i = 0; i < Buttons.GetLength(0); i++)
				WriteButton(objTextWriter, Buttons[i, 0], Buttons[i, 1], Buttons[i, 2], "");
			objTextWriter.Write("</p>\n");

			// A table of search results is written only when the entity's Wxf has rows; an empty
			// result writes nothing.
			Wxf objWxf = Entity.Wxf;
			if (objWxf.Rows.Count > 0)
			{
				objTextWriter.Write("<table class=\"search\">\n<tr>");
				foreach (string column in objWxf.Columns)
					objTextWriter.Write("<th>" + Encode(column) + "</th>");
				objTextWriter.Write("<th></th></tr>\n");
				foreach (Wxf.Row row in objWxf.Rows)
				{
					objTextWriter.Write("<tr>");
					foreach (string column in objWxf.Columns)
						objTextWriter.Write("<td>" + Encode(row.Values[column].ToString()) + "</td>");
					objTextWriter.Write("<td>");
					// The row's PK_DATA rides in the Pick URL as ZZEventOpts, so the next OnInit
					// reads it back together with event RETRIEVE and code PICKUP.
					WriteButton(objTextWriter, "Pick", "RETRIEVE", "PICKUP", row.PK_DATA);
					objTextWriter.Write("</td></tr>\n");
				}
				objTextWriter.Write("</table>\n");
			}
			objTextWriter.Write("</form>\n</body></html>\n");
		}

		/// <summary>
		/// HttpRequest's indexer looks through the query string, form, cookies and server variables
		/// in that order, so a button URL value wins over a form field of the same name. A name
		/// found nowhere gives "".
		/// </summary>
		private string Read(string name)
		{
			return _Request[name] ?? "";
		}

		private void WriteOption(HtmlTextWriter objTextWriter, string value, string caption)
		{
			objTextWriter.Write("<option value=\"" + value + "\"" + (ZZWebOption == value ? " selected" : "") + ">" + caption + "</option>\n");
		}

		/// <summary>A button that posts the form with its event in the formaction.</summary>
		private static void WriteButton(HtmlTextWriter objTextWriter, string caption, string events, string code, string opts)
		{
			// Example: the Search row gives
			// UID02603C.aspx?ZZEvents=USERDEF&ZZUDEF_CODE=SEARCH&ZZEventStatus=USERDEF. The event
			// is repeated as the status, and ZZEventOpts is appended, URL-encoded, only when opts
			// is not empty.
			string action = "UID02603C.aspx?ZZEvents=" + events + "&ZZUDEF_CODE=" + code + "&ZZEventStatus=" + events
				+ (opts == "" ? "" : "&ZZEventOpts=" + HttpUtility.UrlEncode(opts));
			// formaction sends the form to this URL for this button only, so the event travels in
			// the query string while the inputs go in the body. HtmlEncode turns each & into
			// &amp;, which the browser decodes back.
			objTextWriter.Write("<button type=\"submit\" formaction=\"" + Encode(action) + "\">" + caption + "</button>\n");
		}

		private static string Encode(string text)
		{
			return HttpUtility.HtmlEncode(text ?? "");
		}

		private static AttributeMappingAttribute Mapping(PropertyInfo property)
		{
			return (AttributeMappingAttribute)System.Attribute.GetCustomAttribute(property, typeof(AttributeMappingAttribute));
		}

		private static List<PropertyInfo> MappedFields()
		{
			// Rebuilt by reflection on every call, three times per Render. Rows and options follow
			// the order GetProperties returns, which reflection does not guarantee.
			return new List<PropertyInfo>(typeof(UID02603CE).GetProperties()).FindAll(property => Mapping(property) != null);
		}
	}
}
