// Stand-in for the framework's Dot.StreamObject ORM, which cannot be had: entities are mapped by
// AttributeMappingAttribute onto the tables of a database reached through ADO.NET DbProviderFactories.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Globalization;
using System.Reflection;

namespace Dot.StreamObject
{
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMappingAttribute : Attribute
	{
		public string TableName { get; set; }
		public string ColumnName { get; set; }
	}

	public class AttributeMapping
	{
		public string Name { get; set; }
		public string TableName { get; set; }
		public string ColumnName { get; set; }
	}

	public class EntityObject
	{
		/// <summary>True once the entity was read from or written to its table.</summary>
		public bool Verified { get; internal set; }
	}

	/// <summary>
	/// Terms of one condition are AND-ed; its non-empty sub-conditions are OR-ed as one group.
	/// Values always go as parameters.
	/// </summary>
	public class Condition
	{
		private readonly List<KeyValuePair<string, object>> terms = new List<KeyValuePair<string, object>>();
		private readonly List<Condition> groups = new List<Condition>();

		public void Equals(string column, object value) { Add(column + " = {0}", value); }
		public void GreaterThan(string column, object value) { Add(column + " > {0}", value); }
		public void LessThan(string column, object value) { Add(column + " < {0}", value); }

		/// <summary>The text is contained in the column; an empty column or text adds nothing.</summary>
		public void Expression(string column, string text)
		{
			if (!string.IsNullOrEmpty(column) && !string.IsNullOrEmpty(text))
				Add(column + " LIKE '%' || {0} || '%'", text);
		}

		public Condition NewCondition()
		{
			Condition condition = new Condition();
			groups.Add(condition);
			return condition;
		}

		/// <summary>Adds a term whose {0} takes the value; a null value adds the term as typed.</summary>
		internal void Add(string term, object value)
		{
			terms.Add(new KeyValuePair<string, object>(term, value));
		}

		internal string ToSql(List<object> values)
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, object> term in terms)
			{
				if (term.Value == null)
				{
					parts.Add("(" + term.Key + ")");
					continue;
				}
				parts.Add(string.Format(term.Key, "@p" + values.Count));
				values.Add(term.Value);
			}
			List<string> alternatives = new List<string>();
			foreach (Condition group in groups)
			{
				string sql = group.ToSql(values);
				if (sql != "")
					alternatives.Add(sql);
			}
			if (alternatives.Count > 0)
				parts.Add("(" + string.Join(" OR ", alternatives) + ")");
			return parts.Count == 0 ? "" : "(" + string.Join(" AND ", parts) + ")";
		}
	}

	public class CriteriaRetrieve
	{
		internal readonly Type EntityType;
		internal Condition Root;
		internal readonly List<string> Orders = new List<string>();

		public CriteriaRetrieve(Type entityType)
		{
			EntityType = entityType;
		}

		/// <summary>Rows read at most; 0 is no limit.</summary>
		public int Top { get; set; }

		/// <summary>The root condition.</summary>
		public Condition NewCondition()
		{
			if (Root == null)
				Root = new Condition();
			return Root;
		}

		public void OrderBy(string column, bool asc)
		{
			Orders.Add(column + (asc ? " ASC" : " DESC"));
		}
	}

	/// <summary>
	/// One connection of the connection string named dbName. While Writeable, all work runs in a
	/// transaction: Commit keeps it and starts the next one, RollBack and Close drop it.
	/// </summary>
	public class StreamContext
	{
		private readonly DbConnection connection;
		private DbTransaction transaction;
		private readonly Dictionary<string, List<string>> keys = new Dictionary<string, List<string>>();

		/// <summary>The values of the statement that ZZQLite.Make built last, for QueryRows.</summary>
		internal List<object> QueryParameters = new List<object>();

		public StreamContext(string dbName)
		{
			ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[dbName];
			connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
			connection.ConnectionString = settings.ConnectionString;
			connection.Open();
		}

		public bool Writeable
		{
			get { return transaction != null; }
			set
			{
				if (value && transaction == null)
					transaction = connection.BeginTransaction();
			}
		}

		public void Commit()
		{
			transaction.Commit();
			transaction = connection.BeginTransaction();
		}

		public void RollBack()
		{
			transaction.Rollback();
			transaction = connection.BeginTransaction();
		}

		public void Close()
		{
			if (transaction != null)
				transaction.Rollback();
			transaction = null;
			connection.Close();
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
		{
			return Retrieve(criteria, criteria.Top);
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
		{
			return Retrieve(criteria, criteria.Top).ConvertAll(entity => (T)entity);
		}

		/// <summary>The first row that the criteria find, or null.</summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
		{
			List<EntityObject> entitys = Retrieve(criteria, 1);
			return entitys.Count == 0 ? null : entitys[0];
		}

		/// <summary>Reads the row whose primary key the entity holds; Verified tells whether it was found.</summary>
		public void RetrieveEntity(EntityObject entity)
		{
			string table;
			List<KeyValuePair<PropertyInfo, string>> map = Mapping(entity.GetType(), out table);
			List<object> values = new List<object>();
			string sql = "SELECT * FROM " + table + " WHERE " + KeyWhere(entity, map, table, values);
			using (DbCommand command = Command(sql, values))
			using (DbDataReader reader = command.ExecuteReader())
			{
				entity.Verified = false;
				if (reader.Read())
					Fill(entity, map, reader);
			}
		}

		/// <summary>Inserts an entity that is not Verified, else updates its row by the primary key.</summary>
		public void SaveChanges(EntityObject entity)
		{
			string table;
			List<KeyValuePair<PropertyInfo, string>> map = Mapping(entity.GetType(), out table);
			List<object> values = new List<object>();
			List<string> columns = new List<string>();
			foreach (KeyValuePair<PropertyInfo, string> column in map)
			{
				columns.Add(entity.Verified ? column.Value + " = @p" + values.Count : column.Value);
				values.Add(column.Key.GetValue(entity, null));
			}
			string sql;
			if (entity.Verified)
			{
				sql = "UPDATE " + table + " SET " + string.Join(", ", columns) + " WHERE " + KeyWhere(entity, map, table, values);
			}
			else
			{
				List<string> names = new List<string>();
				for (int i = 0; i < values.Count; i++)
					names.Add("@p" + i);
				sql = "INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", names) + ")";
			}
			Execute(sql, values);
			entity.Verified = true;
		}

		public void DeleteEntity(EntityObject entity)
		{
			string table;
			List<KeyValuePair<PropertyInfo, string>> map = Mapping(entity.GetType(), out table);
			List<object> values = new List<object>();
			Execute("DELETE FROM " + table + " WHERE " + KeyWhere(entity, map, table, values), values);
			entity.Verified = false;
		}

		/// <summary>The columns of the table's primary key.</summary>
		internal List<string> KeyColumns(string table)
		{
			List<string> columns;
			if (keys.TryGetValue(table, out columns))
				return columns;
			columns = new List<string>();
			using (DbCommand command = Command("PRAGMA table_info(" + table + ")", new object[0]))
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					if (Convert.ToInt32(reader["pk"]) > 0)
						columns.Add(reader["name"].ToString());
				}
			}
			keys[table] = columns;
			return columns;
		}

		internal DbCommand Command(string sql, IList<object> values)
		{
			DbCommand command = connection.CreateCommand();
			command.Transaction = transaction;
			command.CommandText = sql;
			for (int i = 0; i < values.Count; i++)
			{
				DbParameter parameter = command.CreateParameter();
				parameter.ParameterName = "@p" + i;
				parameter.Value = ToDb(values[i]);
				command.Parameters.Add(parameter);
			}
			return command;
		}

		internal void Execute(string sql, IList<object> values)
		{
			using (DbCommand command = Command(sql, values))
				command.ExecuteNonQuery();
		}

		/// <summary>The first column of the first row, or null.</summary>
		internal object Scalar(string sql, params object[] values)
		{
			using (DbCommand command = Command(sql, values))
			{
				object value = command.ExecuteScalar();
				return value is DBNull ? null : value;
			}
		}

		private List<EntityObject> Retrieve(CriteriaRetrieve criteria, int top)
		{
			string table;
			List<KeyValuePair<PropertyInfo, string>> map = Mapping(criteria.EntityType, out table);
			List<object> values = new List<object>();
			string where = criteria.Root == null ? "" : criteria.Root.ToSql(values);
			string sql = "SELECT * FROM " + table
				+ (where == "" ? "" : " WHERE " + where)
				+ (criteria.Orders.Count == 0 ? "" : " ORDER BY " + string.Join(", ", criteria.Orders))
				+ (top > 0 ? " LIMIT " + top : "");
			List<EntityObject> entitys = new List<EntityObject>();
			using (DbCommand command = Command(sql, values))
			using (DbDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					EntityObject entity = (EntityObject)Activator.CreateInstance(criteria.EntityType);
					Fill(entity, map, reader);
					entitys.Add(entity);
				}
			}
			return entitys;
		}

		private string KeyWhere(EntityObject entity, List<KeyValuePair<PropertyInfo, string>> map, string table, List<object> values)
		{
			List<string> terms = new List<string>();
			foreach (KeyValuePair<PropertyInfo, string> column in map)
			{
				if (!KeyColumns(table).Contains(column.Value))
					continue;
				terms.Add(column.Value + " = @p" + values.Count);
				values.Add(column.Key.GetValue(entity, null));
			}
			return string.Join(" AND ", terms);
		}

		/// <summary>The mapped properties of a type whose table is the one that its first mapping names.</summary>
		private static List<KeyValuePair<PropertyInfo, string>> Mapping(Type type, out string table)
		{
			table = null;
			List<KeyValuePair<PropertyInfo, string>> map = new List<KeyValuePair<PropertyInfo, string>>();
			foreach (PropertyInfo property in type.GetProperties())
			{
				AttributeMappingAttribute mapping = (AttributeMappingAttribute)Attribute.GetCustomAttribute(property, typeof(AttributeMappingAttribute));
				if (mapping == null)
					continue;
				if (table == null)
					table = mapping.TableName;
				if (mapping.TableName == table)
					map.Add(new KeyValuePair<PropertyInfo, string>(property, mapping.ColumnName));
			}
			return map;
		}

		private static void Fill(EntityObject entity, List<KeyValuePair<PropertyInfo, string>> map, DbDataReader reader)
		{
			foreach (KeyValuePair<PropertyInfo, string> column in map)
				column.Key.SetValue(entity, FromDb(reader[column.Value], column.Key.PropertyType), null);
			entity.Verified = true;
		}

		private static object FromDb(object value, Type type)
		{
			if (value == null || value is DBNull)
				return type == typeof(string) ? "" : Activator.CreateInstance(type);
			if (type == typeof(DateTime))
				return value is DateTime ? value : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
			if (type == typeof(bool))
				return Convert.ToInt64(value) != 0;
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		private static object ToDb(object value)
		{
			if (value is bool)
				return (bool)value ? 1 : 0;
			if (value is DateTime)
				return (DateTime)value == DateTime.MinValue ? (object)DBNull.Value : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			return value ?? DBNull.Value;
		}
	}

	/// <summary>Reads the rows of CommandText with the values recorded on the StreamContext.</summary>
	public class QueryRows
	{
		private readonly StreamContext trans;
		private DbCommand command;
		private DbDataReader reader;
		private int read;

		public QueryRows(StreamContext trans)
		{
			this.trans = trans;
		}

		public string CommandText { get; set; }

		/// <summary>Rows read at most; 0 is no limit.</summary>
		public int Top { get; set; }

		public bool EOF { get; private set; }

		public object this[int index]
		{
			get { return reader.GetValue(index); }
		}

		public void Open()
		{
			command = trans.Command(CommandText, trans.QueryParameters);
			reader = command.ExecuteReader();
			read = 0;
			MoveNext();
		}

		public void MoveNext()
		{
			EOF = (Top > 0 && read >= Top) || !reader.Read();
			read++;
		}

		public void Close()
		{
			reader.Close();
			command.Dispose();
		}
	}
}
