// Stand-in for the framework's Ixlelin.Framework.Util, which cannot be had: business exceptions, the
// base64 of key data, its splitting, and the rows that a search lists (Wxf).
using System;
using System.Collections.Generic;
using System.Text;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
	/// <summary>A business exception: the field (Name), its code (Logistic) and a reference (Refx).</summary>
	public class LogisticException : Exception
	{
		public LogisticException(string name, string logistic, string refx) : base(name + " " + logistic + " " + refx)
		{
			Name = name;
			Logistic = logistic;
			Refx = refx;
		}

		public string Name { get; private set; }
		public string Logistic { get; private set; }
		public string Refx { get; private set; }
	}

	public static class Util
	{
		public static bool IsNullOrEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}
	}

	public static class ZZGeneral
	{
		public static string Base64Encoder(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}
	}

	/// <summary>Splits text on Separator, decodes each part from base64 when asked, then splits it on Separatorb into name and value.</summary>
	public class Spliter
	{
		private readonly string text;
		private readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public Spliter(string text)
		{
			this.text = text ?? "";
		}

		public char Separator { get; set; }
		public char Separatorb { get; set; }
		public bool DecodeBase64 { get; set; }

		/// <summary>The value of a name; "" for a missing one.</summary>
		public string this[string name]
		{
			get
			{
				string value;
				return values.TryGetValue(name, out value) ? value : "";
			}
		}

		public void Split()
		{
			foreach (string part in text.Split(Separator))
			{
				string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
				int at = pair.IndexOf(Separatorb);
				if (at > 0)
					values[pair.Substring(0, at)] = pair.Substring(at + 1);
			}
		}
	}

	/// <summary>Declared columns and rows of values, each row with its PK_DATA.</summary>
	public class Wxf
	{
		public class Row
		{
			public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();
			public string PK_DATA { get; set; }
		}

		private Row row;

		public List<string> Columns { get; } = new List<string>();
		public List<Row> Rows { get; } = new List<Row>();

		public object this[string name]
		{
			get { return row.Values[name]; }
			set { row.Values[name] = value; }
		}

		public string PK_DATA
		{
			get { return row.PK_DATA; }
			set { row.PK_DATA = value; }
		}

		public void XDeclareStart()
		{
			Columns.Clear();
		}

		public void XDeclare(AttributeMapping mapping)
		{
			Columns.Add(mapping.Name);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			row = new Row();
		}

		public void Update()
		{
			Rows.Add(row);
		}
	}
}
