// Stand-in for the framework's Ixlelin.Framework and Ixlelin.Framework.Business, which cannot be had:
// event arguments, trace, defaults, rights, settings, data permission and stored queries, read from
// the tables of stubs/schema.sql (and the role's ZNTABLEM rows).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Common;
using System.Globalization;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework
{
	public class XEventArgs
	{
		public string Events { get; set; } = "";
		public string UDEF_CODE { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string Sender { get; set; } = "";

		/// <summary>Page size.</summary>
		public int Top { get; set; } = 10;

		public NameValueCollection Data { get; } = new NameValueCollection();
	}

	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG;

		public static void Debug(string file, string text)
		{
			if (IXLELIN_DEBUG_LOG)
				Console.Error.WriteLine(file + ": " + text);
		}

		public static void Error(string file, Exception error)
		{
			Console.Error.WriteLine(file + ": " + error);
		}
	}

	/// <summary>The values configured in ZZDEFAULT for a panel's columns.</summary>
	public class ZZDefault : BLogic
	{
		public string UID_CODE { get; set; }

		public string getDefault(string column, string value)
		{
			object configured = Trans.Scalar("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column);
			return configured == null ? value : configured.ToString();
		}

		public int getDefault(string column, int value)
		{
			int configured;
			return int.TryParse(getDefault(column, ""), out configured) ? configured : value;
		}

		public bool getDefault(string column, bool value)
		{
			string configured = getDefault(column, "");
			return configured == "" ? value : configured == "YES";
		}
	}

	/// <summary>The document rights of ZZDOCSRIGHT.</summary>
	public class ZZDocsPermission : BLogic
	{
		public bool AccessRight(string uid, string logon, string action)
		{
			return Trans.Scalar("SELECT 1 FROM ZZDOCSRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND ACTION_CODE = @p2", uid, logon, action) != null;
		}
	}

	/// <summary>The logon's settings of ZZSETTING; YES is true.</summary>
	public class ZZSetting : BLogic
	{
		public bool getBoolean(string name, string defaultValue)
		{
			object value = Trans.Scalar("SELECT SETTING_VALUE FROM ZZSETTING WHERE LOGON_ID = @p0 AND SETTING_NAME = @p1", ZZLOGON_ID, name);
			return (value == null ? defaultValue : value.ToString()) == "YES";
		}
	}

	/// <summary>One row's values by column name; "" and 0 where there is none.</summary>
	public class ZZAccessAuth
	{
		private readonly Dictionary<string, object> values;

		internal ZZAccessAuth(Dictionary<string, object> values)
		{
			this.values = values;
		}

		public string getValue(string name)
		{
			object value;
			return values.TryGetValue(name, out value) && !(value is DBNull) ? value.ToString() : "";
		}

		public int getInteger(string name)
		{
			int value;
			return int.TryParse(getValue(name), out value) ? value : 0;
		}
	}

	/// <summary>
	/// The ZNTABLEM row of the logon's role (ZZLOGON) for TABLE_NAME: it stamps new rows and, when it
	/// has DATA_ACCESS, restricts the rows read, updated and deleted by their ZSECURITY columns.
	/// </summary>
	public class ZZDataPermission : BLogic
	{
		public string TABLE_NAME { get; set; }

		public ZZAccessAuth ACCESS_AUTH { get; private set; } = new ZZAccessAuth(new Dictionary<string, object>());

		public void DataAccessRight()
		{
			ACCESS_AUTH = Load();
		}

		public void AccessCondition(Condition condition) { Restrict(condition, "ACCESS_"); }
		public void UpdateCondition(Condition condition) { Restrict(condition, "UPDATE_"); }
		public void DeleteCondition(Condition condition) { Restrict(condition, "DELETE_"); }

		private ZZAccessAuth Load()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			string sql = "SELECT M.* FROM ZNTABLEM M JOIN ZZLOGON L ON L.ROLE_CODE = M.ROLE_CODE WHERE L.LOGON_ID = @p0 AND M.TABLE_NAME = @p1";
			using (DbCommand command = Trans.Command(sql, new object[] { ZZLOGON_ID, TABLE_NAME }))
			using (DbDataReader reader = command.ExecuteReader())
			{
				if (reader.Read())
				{
					for (int i = 0; i < reader.FieldCount; i++)
						values[reader.GetName(i)] = reader.GetValue(i);
				}
			}
			return new ZZAccessAuth(values);
		}

		private void Restrict(Condition condition, string kind)
		{
			ZZAccessAuth row = Load();
			if (row.getInteger("DATA_ACCESS") == 0)
				return;
			for (int n = 1; n <= 6; n++)
			{
				string code = row.getValue(kind + "CODE" + n);
				if (code != "")
					condition.Equals("ZSECURITY_CODE" + n, code);
			}
			if (row.getInteger(kind + "TO") > 0)
			{
				condition.Add("ZSECURITY_RIGHT >= {0}", row.getInteger(kind + "FM"));
				condition.Add("ZSECURITY_RIGHT <= {0}", row.getInteger(kind + "TO"));
			}
			if (kind == "ACCESS_" && row.getValue("WHERE_CLAUSE") != "")
				condition.Add(row.getValue("WHERE_CLAUSE"), null);
		}
	}

	public class XConvert : BLogic
	{
		public string ToDateTimeString(DateTime value)
		{
			return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>Loads a stored query of ZZQUERY ("SELECT TABLE.COLUMN, ... FROM ...").</summary>
	public class ZZSQLStatement : BLogic
	{
		public string UID_CODE { get; set; }
		public int Restrict { get; set; }
		public ZZQLite oZZQLite { get; private set; }

		public void Process(string queryId)
		{
			object text = Trans.Scalar("SELECT SQL_TEXT FROM ZZQUERY WHERE QUERY_ID = @p0", queryId);
			oZZQLite = new ZZQLite(Trans, text.ToString(), Restrict);
		}
	}

	public class ZZQLite
	{
		private readonly StreamContext trans;
		private readonly string select;
		private readonly int restrict;
		private readonly Condition where = new Condition();

		internal ZZQLite(StreamContext trans, string select, int restrict)
		{
			this.trans = trans;
			this.select = select;
			this.restrict = restrict;
			int from = select.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
			foreach (string item in select.Substring("SELECT".Length, from - "SELECT".Length).Split(','))
			{
				string[] names = item.Trim().Split('.');
				AttributeMappings.Add(new AttributeMapping { Name = names[1], TableName = names[0], ColumnName = names[1] });
			}
		}

		/// <summary>One per select item.</summary>
		public List<AttributeMapping> AttributeMappings { get; } = new List<AttributeMapping>();

		public string SQLStatement { get; private set; }

		/// <summary>The item "TABLE.COLUMN" equals the value; nothing for an empty or unlisted column.</summary>
		public void AddXWhereClause(string conjunction, string column, string value)
		{
			if (AttributeMappings.Exists(mapping => mapping.TableName + "." + mapping.ColumnName == column))
				where.Equals(column, value);
		}

		public void Make()
		{
			List<object> values = new List<object>();
			string sql = where.ToSql(values);
			SQLStatement = select + (sql == "" ? "" : " WHERE " + sql) + " LIMIT " + restrict;
			trans.QueryParameters = values;
		}
	}

	public class ZZCOLUMN : BLogic
	{
		public bool PK_COLUMN_BIT { get; private set; }

		public void getDefault(string table, string column)
		{
			PK_COLUMN_BIT = Trans.KeyColumns(table).Contains(column);
		}
	}

	public class ZZHDKeyLib : BLogic
	{
	}
}

namespace Ixlelin.Framework.Business
{
	public class BLogic
	{
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; }
		public string ZZLOGON_ID { get; set; }
	}

	/// <summary>A panel's action: Process hands the posted event to its handler.</summary>
	public abstract class BaseAction
	{
		public StreamContext Trans { get; set; }
		public string DbName { get; set; }
		public XEventArgs ZZEventArgs { get; set; }
		public string ZZVIEW_STATUS_CODE { get; set; }

		public virtual void OnInit(HttpContext context) { }
		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnDefault() { }
		public virtual void OnAddNew() { }
		public virtual void OnUpdate() { }
		public virtual void OnDelete() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }
		public virtual void Render(HtmlTextWriter writer) { }

		public virtual void Process()
		{
			switch (ZZEventArgs.Events)
			{
				case "RETRIEVE": OnRetrieve(ZZEventArgs.UDEF_CODE); break;
				case "DEFAULT": OnDefault(); break;
				case "ADDNEW": OnAddNew(); break;
				case "UPDATE": OnUpdate(); break;
				case "DELETE": OnDelete(); break;
				case "": break;
				default: OnUserDef(ZZEventArgs.Events, ZZEventArgs.UDEF_CODE); break;
			}
		}
	}
}
