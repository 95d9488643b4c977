/*
 * Drives the UID02603CUI page through built HTTP requests and checks both the rendered HTML and
 * the rows left in ZNTABLEM. xUnit makes a new instance for each test, so each test gets a new
 * temporary database directory and a new session collection. The constructor fills the database
 * from two schema scripts, and Dispose deletes the directory. Post wraps that one session in every
 * request's context, so panel state saved by one request is read by the next within the same test.
 * Field pulls an input's value out of the page, and Rows reads the table back directly for
 * assertions on what was written.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Ixlelin.UserPanel;
using Xunit;

// Each request runs through UID02603CUI as the start page joins it, on a fresh SQLite file made from
// stubs/schema.sql and src/App_Data/schema.sql. Seed: ADMIN holds every right, CLERK only ACCESS and
// reads only the rows stamped HQ; ZNTABLEM holds ADMIN/ZNROLETM, ADMIN/ZNTABLEM (both HQ, right 90)
// and CLERK/ZNTABLEM (right 10).
public class UID02603CTests : IDisposable
{
	/// <summary>
	/// A new GUID per instance gives each test its own directory, so no database file left by one
	/// test is seen by another.
	/// </summary>
	private readonly string directory = Path.Combine(Path.GetTempPath(), "UID02603C-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// All requests of a test share this collection: Post wraps it in a new container each time, so
	/// LOGON_ID and any values the page stores carry over between Posts, as the ACTIVETAB test
	/// needs.
	/// </summary>
	private readonly SessionStateItemCollection session = new SessionStateItemCollection();

	/// <summary>
	/// Runs once, before the first test instance, so the configuration system is settled before any
	/// constructor reads a connection string.
	/// </summary>
	static UID02603CTests()
	{
		// Outside a web host, Mono's System.Web turns ConfigurationManager to a web.config lookup that
		// finds no application file: keep this test's own App.config in force.
		FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
		// Reading a setting first makes ConfigurationManager load its configuration system, so the
		// object saved next is the one bound to this test's own config.
		ConfigurationManager.AppSettings.Get("DbName");
		object own = system.GetValue(null);
		// The context is discarded at once; only its side effect on the configuration system
		// matters, and the next line undoes it.
		new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
		system.SetValue(null, own);
	}

	public UID02603CTests()
	{
		Directory.CreateDirectory(directory);
		// Setting DataDirectory before any connection opens lets a connection string that uses
		// |DataDirectory| resolve into this test's directory.
		AppDomain.CurrentDomain.SetData("DataDirectory", directory);
		string here = AppDomain.CurrentDomain.BaseDirectory;
		// Both scripts are joined and run as one command text, the first script's statements
		// before the second's, so the second can build on tables the first creates.
		Sql(File.ReadAllText(Path.Combine(here, "stubs.schema.sql")) + File.ReadAllText(Path.Combine(here, "App_Data.schema.sql")));
	}

	public void Dispose()
	{
		// The recursive delete removes the database file with the directory.
		Directory.Delete(directory, true);
	}

	/// <summary>
	/// Opens a new connection per call, from the IXLELIN connection string and its provider, runs
	/// the whole text as one command and returns the first column of the first row, or null when no
	/// row comes back.
	/// </summary>
	private static object Sql(string sql)
	{
		ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["IXLELIN"];
		using (DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection())
		{
			connection.ConnectionString = settings.ConnectionString;
			connection.Open();
			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = sql;
				return command.ExecuteScalar();
			}
		}
	}

	/// <summary>One request of the logon, as the start page runs it; returns the page.</summary>
	private string Post(string logon, string query)
	{
		// Every field travels in the query string, and the response writer is never read; the page
		// is rendered to its own writer below.
		HttpContext context = new HttpContext(new HttpRequest("UID02603C.aspx", "http://localhost/UID02603C.aspx", query), new HttpResponse(new StringWriter()));
		// A new container each request, but over the same item collection, so the session outlives
		// the request.
		SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", session,
			new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
		// Set before OnInit so this request runs as that user; NOBODY holds no seeded rights and
		// drives the refusal cases.
		session["LOGON_ID"] = logon;
		UID02603CUI action = new UID02603CUI();
		// OnInit, Process and Render run in this order, as the start page runs them: bind to the
		// context, do the job, then write the HTML.
		action.OnInit(context);
		action.Process();
		StringWriter page = new StringWriter();
		action.Render(new HtmlTextWriter(page));
		return page.ToString();
	}

	private static string Field(string page, string name)
	{
		// Matches an input written as name="X" value="..." in that attribute order; the name goes
		// into the pattern as is, which works for the plain upper-case names used here. Null means
		// no such input, unlike "" for an empty one.
		Match match = Regex.Match(page, "name=\"" + name + "\" value=\"([^\"]*)\"");
		return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
	}

	private static string Rows(string where)
	{
		// Joins ROLE_CODE/TABLE_NAME of the matching rows with spaces in key order, so the seed
		// reads "ADMIN/ZNROLETM ADMIN/ZNTABLEM CLERK/ZNTABLEM"; with no match group_concat gives
		// NULL, which ExecuteScalar returns as DBNull and the as cast turns into null.
		return Sql("SELECT group_concat(ROLE_CODE || '/' || TABLE_NAME, ' ') FROM (SELECT * FROM ZNTABLEM WHERE " + where + " ORDER BY ROLE_CODE, TABLE_NAME)") as string;
	}

	[Fact]
	public void Browse_moves_by_table_name()
	{
		// FIRST and LAST ignore any posted key, while NEXT moves on from the posted TABLE_NAME in
		// table-name order.
		Assert.Equal("ZNROLETM", Field(Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=FIRST"), "TABLE_NAME"));
		Assert.Equal("ZNTABLEM", Field(Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=NEXT&TABLE_NAME=ZNROLETM"), "TABLE_NAME"));
		Assert.Equal("ZNTABLEM", Field(Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=LAST"), "TABLE_NAME"));
		// PREV from ZNTABLEM lands on ZNROLETM, and the page also carries that row's stamp columns
		// under U-prefixed names and the view status.
		string page = Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=PREV&ZZEventStatus=RETRIEVE&TABLE_NAME=ZNTABLEM");
		Assert.Equal("ZNROLETM", Field(page, "TABLE_NAME"));
		Assert.Equal("HQ", Field(page, "USECURITY_CODE1"));
		Assert.Equal("2026-01-01 00:00:00", Field(page, "UZADD_DATE"));
		Assert.Contains("View status: RETRIEVE", page);
	}

	[Fact]
	public void Browse_past_the_ends_keeps_the_row_and_tells_why()
	{
		// NEXT from the last row fails with DataEOF, and the posted SECURITY_CODE1 comes back
		// unchanged, so the form is not cleared.
		string page = Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=NEXT&TABLE_NAME=ZNTABLEM&SECURITY_CODE1=KEPT");
		Assert.Contains("TABLE_NAME: DataEOF", page);
		Assert.Equal("KEPT", Field(page, "SECURITY_CODE1"));
		Assert.Contains("TABLE_NAME: DataBOF", Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=PREV&TABLE_NAME=ZNROLETM"));
		// With the table empty, FIRST and LAST report DataBlank rather than BOF or EOF.
		Sql("DELETE FROM ZNTABLEM");
		Assert.Contains("TABLE_NAME: DataBlank", Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=FIRST"));
		Assert.Contains("TABLE_NAME: DataBlank", Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=LAST"));
	}

	[Fact]
	public void Order_setting_NO_reverses_the_browse()
	{
		// A per-user ZZOrderByAsc of NO flips the order: FIRST gives the largest table name, and
		// NEXT runs downward until DataEOF.
		Sql("INSERT INTO ZZSETTING VALUES ('ADMIN', 'ZZOrderByAsc', 'NO')");
		Assert.Equal("ZNTABLEM", Field(Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=FIRST"), "TABLE_NAME"));
		Assert.Equal("ZNROLETM", Field(Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=NEXT&TABLE_NAME=ZNTABLEM"), "TABLE_NAME"));
		Assert.Contains("TABLE_NAME: DataEOF", Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=NEXT&TABLE_NAME=ZNROLETM"));
	}

	[Fact]
	public void Cancel_and_plain_retrieve()
	{
		Assert.Equal("ZNROLETM", Field(Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=CANCEL&TABLE_NAME=ZNTABLEM"), "TABLE_NAME"));
		Assert.Equal("ZNTABLEM", Field(Post("ADMIN", "ZZEvents=RETRIEVE&TABLE_NAME=ZNTABLEM"), "TABLE_NAME"));
		// Plain RETRIEVE reads by the posted key: ROLE_CODE=CLERK picks the CLERK row, whose right
		// is 10.
		Assert.Equal("10", Field(Post("ADMIN", "ZZEvents=RETRIEVE&ROLE_CODE=CLERK&TABLE_NAME=ZNTABLEM"), "SECURITY_RIGHT"));
		// No row: the posted entity stays, and no exception.
		string page = Post("ADMIN", "ZZEvents=RETRIEVE&TABLE_NAME=NOSUCH");
		Assert.Equal("NOSUCH", Field(page, "TABLE_NAME"));
		Assert.DoesNotContain("<li>", page);
	}

	[Fact]
	public void Lookup_in_table_name_or_a_chosen_column()
	{
		// Without ZZWebOption the lookup text is sought within TABLE_NAME; naming a column in
		// ZZWebOption searches that column instead, as LER within CLERK shows.
		Assert.Equal("ZNROLETM", Field(Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=LOOKUP&ZZLookup=ROLE"), "TABLE_NAME"));
		Assert.Equal("CLERK", Field(Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=LOOKUP&ZZLookup=LER&ZZWebOption=ROLE_CODE"), "ROLE_CODE"));
		// A lookup that finds nothing keeps the posted fields and adds no error item.
		string page = Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=LOOKUP&ZZLookup=NOWHERE&ZZWebOption=ROLE_CODE&TABLE_NAME=KEPT");
		Assert.Equal("KEPT", Field(page, "TABLE_NAME"));
		Assert.DoesNotContain("<li>", page);
	}

	[Fact]
	public void Lookup_in_any_column_needs_the_text_in_one_of_them()
	{
		// After this, BLUE in SECURITY_CODE1 is the only place LU occurs, so the any-column search
		// must match outside the key.
		Sql("DELETE FROM ZNTABLEM WHERE ROLE_CODE = 'ADMIN' AND TABLE_NAME = 'ZNTABLEM'; UPDATE ZNTABLEM SET SECURITY_CODE1 = 'BLUE' WHERE ROLE_CODE = 'CLERK'");
		string page = Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=LOOKUP&ZZLookup=LU&ZZWebOption=ZZLOOKUP_ANY_COLUMN");
		Assert.Equal("CLERK", Field(page, "ROLE_CODE"));
		Assert.Equal("BLUE", Field(page, "SECURITY_CODE1"));
		page = Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=LOOKUP&ZZLookup=NOWHERE&ZZWebOption=ZZLOOKUP_ANY_COLUMN&TABLE_NAME=KEPT");
		Assert.Equal("KEPT", Field(page, "TABLE_NAME"));
		// ROLE_CODE comes back as an empty input, not an absent one.
		Assert.Equal("", Field(page, "ROLE_CODE"));
		Assert.DoesNotContain("<li>", page);
	}

	[Fact]
	public void Pickup_opens_the_row_of_the_posted_key()
	{
		// PICKUP keys are base64 name=value pairs joined by |, the form Spliter reads;
		// URL-encoding keeps base64's + and = intact in the query.
		string key = Convert.ToBase64String(Encoding.UTF8.GetBytes("ROLE_CODE=ADMIN")) + "|" + Convert.ToBase64String(Encoding.UTF8.GetBytes("TABLE_NAME=ZNROLETM"));
		string page = Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=PICKUP&TABLE_NAME=ZNTABLEM&ZZEventOpts=" + HttpUtility.UrlEncode(key));
		Assert.Equal("ZNROLETM", Field(page, "TABLE_NAME"));
		key = Convert.ToBase64String(Encoding.UTF8.GetBytes("ROLE_CODE=CLERK")) + "|" + Convert.ToBase64String(Encoding.UTF8.GetBytes("TABLE_NAME=ZNTABLEM"));
		page = Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=PICKUP&ZZEventOpts=" + HttpUtility.UrlEncode(key));
		Assert.Equal("CLERK", Field(page, "ROLE_CODE"));
		Assert.Equal("10", Field(page, "SECURITY_RIGHT"));
	}

	[Fact]
	public void Search_lists_the_rows_and_each_can_be_picked()
	{
		string page = Post("ADMIN", "ZZEvents=USERDEF&ZZUDEF_CODE=SEARCH");
		Assert.Contains("<th>ROLE_CODE</th><th>TABLE_NAME</th><th>SECURITY_CODE1</th>", page);
		// CLERK's SECURITY_CODE1 cell is empty, and the cell after it holds its right of 10.
		Assert.Contains("<td>CLERK</td><td>ZNTABLEM</td><td></td><td>10</td>", page);
		// Each listed row carries a PICKUP button whose formaction holds its key; three matches
		// mean one per seeded row, and the first is posted back after HTML decoding.
		MatchCollection picks = Regex.Matches(page, "formaction=\"[^\"]*ZZUDEF_CODE=PICKUP[^\"]*ZZEventOpts=([^\"]*)\"");
		Assert.Equal(3, picks.Count);
		string opened = Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=PICKUP&ZZEventOpts=" + WebUtility.HtmlDecode(picks[0].Groups[1].Value));
		Assert.Equal("ZNROLETM", Field(opened, "TABLE_NAME"));
		// A user without rights gets NotAccessRight under the page's name instead of the list.
		Assert.Contains("UID02603C: NotAccessRight", Post("NOBODY", "ZZEvents=USERDEF&ZZUDEF_CODE=SEARCH"));
	}

	[Fact]
	public void Activetab_restores_the_panel_state()
	{
		// This request stores the lookup text, option and stage in the session's panel state;
		// ACTIVETAB in the next request puts them back into the form while keeping the posted
		// TABLE_NAME.
		Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=LOOKUP&ZZLookup=LER&ZZWebOption=ROLE_CODE&ZZEventStatus=RETRIEVE&ZZEventStage=S2");
		string page = Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=ACTIVETAB&TABLE_NAME=ZNROLETM");
		Assert.Equal("LER", Field(page, "ZZLookup"));
		Assert.Contains("<option value=\"ROLE_CODE\" selected>", page);
		Assert.Equal("S2", Field(page, "ZZEventStage"));
		Assert.Equal("ZNROLETM", Field(page, "TABLE_NAME"));
		// A lookup with no ZZWebOption leaves no option stored, so ACTIVETAB then marks none
		// selected.
		Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=LOOKUP&ZZLookup=SECURITY_RIGHT");
		Assert.DoesNotMatch("<option value=\"[^\"]+\" selected>", Post("ADMIN", "ZZEvents=RETRIEVE&ZZUDEF_CODE=ACTIVETAB"));
	}

	[Fact]
	public void Default_fills_the_configured_values()
	{
		// DEFAULT fills SECURITY_RIGHT and ACCESS_TO, while the posted ACCESS_FM of 7 comes back
		// as posted.
		string page = Post("ADMIN", "ZZEvents=DEFAULT&ACCESS_FM=7");
		Assert.Equal("50", Field(page, "SECURITY_RIGHT"));
		Assert.Equal("99", Field(page, "ACCESS_TO"));
		Assert.Equal("7", Field(page, "ACCESS_FM"));
	}

	[Fact]
	public void Addnew_inserts_a_stamped_row()
	{
		// ADDNEW stamps the row with the user and the HQ code and right 90 of ADMIN's ZNTABLEM
		// access row, sets an add date but no change date, and stores the checkbox value on as 1.
		string page = Post("ADMIN", "ZZEvents=ADDNEW&ROLE_CODE=SALES&TABLE_NAME=ZZQUERY&SECURITY_CODE1=S1&ACCESS_TO=5&DATA_ACCESS=on");
		Assert.DoesNotContain("<li>", page);
		Assert.Equal("ADMIN", Field(page, "UZADD_USER"));
		Assert.Equal("SALES/ZZQUERY", Rows("ZADD_USER = 'ADMIN' AND ZSECURITY_CODE1 = 'HQ' AND ZSECURITY_RIGHT = 90 AND SECURITY_CODE1 = 'S1' AND ACCESS_TO = 5 AND DATA_ACCESS = 1 AND ZADD_DATE LIKE '2%' AND ZCHG_DATE IS NULL"));
	}

	[Fact]
	public void Addnew_refusals_keep_nothing()
	{
		// ROLE_CODE=+ decodes to a space, so a blank key part counts as missing, like an empty
		// one; both keys are reported on one page.
		string page = Post("ADMIN", "ZZEvents=ADDNEW&ROLE_CODE=+&TABLE_NAME=");
		Assert.Contains("ROLE_CODE: DataMiss", page);
		Assert.Contains("TABLE_NAME: DataMiss", page);
		// ROLE_CODE must name an existing role and the key must be new; the row check shows the
		// refused insert wrote no NEW.
		Assert.Contains("ROLE_CODE: DataNotFd (NOBODY)", Post("ADMIN", "ZZEvents=ADDNEW&ROLE_CODE=NOBODY&TABLE_NAME=T1"));
		Assert.Contains("TABLE_NAME: DataExist (ZNTABLEM)", Post("ADMIN", "ZZEvents=ADDNEW&ROLE_CODE=CLERK&TABLE_NAME=ZNTABLEM&SECURITY_CODE1=NEW"));
		Assert.Equal("ADMIN/ZNROLETM ADMIN/ZNTABLEM CLERK/ZNTABLEM", Rows("SECURITY_CODE1 <> 'NEW'"));
	}

	[Fact]
	public void Update_changes_the_row_and_refuses_a_missing_one()
	{
		// UPDATE sets the change user but leaves the add stamps as they were.
		string page = Post("ADMIN", "ZZEvents=UPDATE&ROLE_CODE=ADMIN&TABLE_NAME=ZNROLETM&SECURITY_CODE2=S2&SECURITY_RIGHT=42");
		Assert.DoesNotContain("<li>", page);
		Assert.Equal("ADMIN", Field(page, "UZCHG_USER"));
		Assert.Equal("ADMIN/ZNROLETM", Rows("SECURITY_CODE2 = 'S2' AND SECURITY_RIGHT = 42 AND ZCHG_USER = 'ADMIN' AND ZADD_USER = 'ADMIN' AND ZSECURITY_CODE1 = 'HQ'"));
		Assert.Contains("TABLE_NAME: DataNotFd", Post("ADMIN", "ZZEvents=UPDATE&ROLE_CODE=SALES&TABLE_NAME=ZNROLETM"));
		Assert.Contains("ROLE_CODE: DataNotFd", Post("ADMIN", "ZZEvents=UPDATE&ROLE_CODE=NOBODY&TABLE_NAME=ZNROLETM"));
		Assert.Contains("TABLE_NAME: DataMiss", Post("ADMIN", "ZZEvents=UPDATE&ROLE_CODE=ADMIN"));
		// The role's ZNROLETM row, read by the role check, does not stand for the ZNTABLEM row.
		Sql("UPDATE ZNTABLEM SET DATA_ACCESS = 1, UPDATE_FM = 1, UPDATE_TO = 50 WHERE ROLE_CODE = 'ADMIN' AND TABLE_NAME = 'ZNROLETM'");
		Assert.DoesNotContain("<li>", Post("ADMIN", "ZZEvents=UPDATE&ROLE_CODE=ADMIN&TABLE_NAME=ZNTABLEM&SECURITY_CODE2=S3&SECURITY_RIGHT=90"));
	}

	[Fact]
	public void Delete_removes_the_row_and_shows_the_next()
	{
		// After a delete the page shows the next row in order.
		string page = Post("ADMIN", "ZZEvents=DELETE&ROLE_CODE=ADMIN&TABLE_NAME=ZNROLETM");
		Assert.Equal("ZNTABLEM", Field(page, "TABLE_NAME"));
		Assert.Equal("ADMIN/ZNTABLEM CLERK/ZNTABLEM", Rows("1"));
		// A second delete finds nothing, and a missing ROLE_CODE is refused before anything is
		// removed.
		Assert.Contains("TABLE_NAME: DataNotFd", Post("ADMIN", "ZZEvents=DELETE&ROLE_CODE=ADMIN&TABLE_NAME=ZNROLETM"));
		Assert.Contains("ROLE_CODE: DataMiss", Post("ADMIN", "ZZEvents=DELETE&TABLE_NAME=ZNTABLEM"));
		Assert.Equal("ADMIN/ZNTABLEM CLERK/ZNTABLEM", Rows("1"));
	}

	[Fact]
	public void Rights_refuse_each_job_without_them()
	{
		// Each job checks its own right: CLERK holds only ACCESS, and the last check shows that no
		// refused update wrote anything.
		Assert.Contains("UID02603C: NotAccessRight", Post("NOBODY", "ZZEvents=RETRIEVE&ZZUDEF_CODE=FIRST"));
		Assert.Contains("UID02603C: NotAddnewRight", Post("CLERK", "ZZEvents=ADDNEW&ROLE_CODE=SALES&TABLE_NAME=T1"));
		Assert.Contains("UID02603C: NotUpdateRight", Post("CLERK", "ZZEvents=UPDATE&ROLE_CODE=ADMIN&TABLE_NAME=ZNROLETM&SECURITY_CODE2=S2"));
		Assert.Contains("UID02603C: NotDeleteRight", Post("CLERK", "ZZEvents=DELETE&ROLE_CODE=ADMIN&TABLE_NAME=ZNROLETM"));
		Assert.Equal("ADMIN/ZNROLETM ADMIN/ZNTABLEM CLERK/ZNTABLEM", Rows("SECURITY_CODE2 = ''"));
	}

	[Fact]
	public void Data_permission_restricts_the_rows_read()
	{
		// CLERK reads only rows stamped HQ: its own row is hidden.
		Assert.Equal("", Field(Post("CLERK", "ZZEvents=RETRIEVE&ZZUDEF_CODE=LOOKUP&ZZLookup=CLERK&ZZWebOption=ROLE_CODE"), "ROLE_CODE"));
		// A right range and a typed WHERE_CLAUSE join the access condition.
		Sql("UPDATE ZNTABLEM SET ACCESS_CODE1 = '', ACCESS_FM = 5, ACCESS_TO = 10 WHERE ROLE_CODE = 'CLERK'");
		Assert.Equal("CLERK", Field(Post("CLERK", "ZZEvents=RETRIEVE&ZZUDEF_CODE=FIRST"), "ROLE_CODE"));
		// WHERE_CLAUSE text joins the read condition, so a clause no row meets turns FIRST into
		// DataBlank.
		Sql("UPDATE ZNTABLEM SET WHERE_CLAUSE = 'TABLE_NAME = ''NONE''' WHERE ROLE_CODE = 'CLERK'");
		Assert.Contains("TABLE_NAME: DataBlank", Post("CLERK", "ZZEvents=RETRIEVE&ZZUDEF_CODE=FIRST"));
	}

	[Fact]
	public void Data_permission_restricts_the_rows_deleted()
	{
		// With data access on and a delete range of 1 to 50, ADMIN may delete only rows whose
		// right falls in it: ADMIN/ZNROLETM at 90 is reported not found, while CLERK at 10 goes.
		Sql("UPDATE ZNTABLEM SET DATA_ACCESS = 1, DELETE_FM = 1, DELETE_TO = 50 WHERE ROLE_CODE = 'ADMIN' AND TABLE_NAME = 'ZNTABLEM'");
		Assert.Contains("TABLE_NAME: DataNotFd", Post("ADMIN", "ZZEvents=DELETE&ROLE_CODE=ADMIN&TABLE_NAME=ZNROLETM"));
		Post("ADMIN", "ZZEvents=DELETE&ROLE_CODE=CLERK&TABLE_NAME=ZNTABLEM");
		Assert.Equal("ADMIN/ZNROLETM ADMIN/ZNTABLEM", Rows("1"));
	}

	[Fact]
	public void A_failed_request_keeps_nothing_it_wrote()
	{
		// The insert itself stands, then the trigger fails the request before the commit; the page tells why.
		Sql("CREATE TRIGGER FAILS AFTER INSERT ON ZNTABLEM BEGIN SELECT RAISE(FAIL, 'refused'); END");
		// The trigger's message appears as an error item under the page's name, followed by empty
		// parentheses, and the row check shows the insert was rolled back.
		Assert.Matches("<li>UID02603C: [^<]*refused \\(\\)</li>", Post("ADMIN", "ZZEvents=ADDNEW&ROLE_CODE=SALES&TABLE_NAME=ZZQUERY"));
		Assert.Equal("ADMIN/ZNROLETM ADMIN/ZNTABLEM CLERK/ZNTABLEM", Rows("1"));
	}
}
