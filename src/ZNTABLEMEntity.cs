/*
 * Holds one ZNTABLEM row as public properties with no logic of their own. Each property is tagged
 * with AttributeMappingAttribute naming table ZNTABLEM and a column spelled exactly like the
 * property. Strings start as "", ints at 0, the bool at false and the dates at DateTime.MinValue,
 * so a fresh instance holds no null until a caller assigns one.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>One ZNTABLEM row: the table security of a role (key ROLE_CODE, TABLE_NAME).</summary>
	public class ZNTABLEMEntity : EntityObject
	{
		/// <summary>
		/// ROLE_CODE and TABLE_NAME are declared first. Like every mapping here, each property name
		/// matches its ColumnName exactly.
		/// </summary>
		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ROLE_CODE")]
		public string ROLE_CODE { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="TABLE_NAME")]
		public string TABLE_NAME { get; set; } = "";

		/// <summary>
		/// SECURITY_CODE1 to SECURITY_CODE6 are six separate string columns numbered 1 to 6.
		/// </summary>
		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE1")]
		public string SECURITY_CODE1 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE2")]
		public string SECURITY_CODE2 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE3")]
		public string SECURITY_CODE3 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE4")]
		public string SECURITY_CODE4 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE5")]
		public string SECURITY_CODE5 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE6")]
		public string SECURITY_CODE6 { get; set; } = "";

		/// <summary>
		/// An int column, 0 on a fresh instance.
		/// </summary>
		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_RIGHT")]
		public int SECURITY_RIGHT { get; set; }

		/// <summary>
		/// The ACCESS_, UPDATE_ and DELETE_ groups repeat one shape: six numbered string codes,
		/// then an int pair ending in _FM and _TO.
		/// </summary>
		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE1")]
		public string ACCESS_CODE1 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE2")]
		public string ACCESS_CODE2 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE3")]
		public string ACCESS_CODE3 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE4")]
		public string ACCESS_CODE4 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE5")]
		public string ACCESS_CODE5 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE6")]
		public string ACCESS_CODE6 { get; set; } = "";

		/// <summary>
		/// Both ints of the pair stay 0 until they are set.
		/// </summary>
		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_FM")]
		public int ACCESS_FM { get; set; }

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_TO")]
		public int ACCESS_TO { get; set; }

		/// <summary>
		/// A plain string column, "" until set.
		/// </summary>
		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="WHERE_CLAUSE")]
		public string WHERE_CLAUSE { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE1")]
		public string UPDATE_CODE1 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE2")]
		public string UPDATE_CODE2 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE3")]
		public string UPDATE_CODE3 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE4")]
		public string UPDATE_CODE4 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE5")]
		public string UPDATE_CODE5 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE6")]
		public string UPDATE_CODE6 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_FM")]
		public int UPDATE_FM { get; set; }

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_TO")]
		public int UPDATE_TO { get; set; }

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE1")]
		public string DELETE_CODE1 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE2")]
		public string DELETE_CODE2 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE3")]
		public string DELETE_CODE3 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE4")]
		public string DELETE_CODE4 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE5")]
		public string DELETE_CODE5 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE6")]
		public string DELETE_CODE6 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_FM")]
		public int DELETE_FM { get; set; }

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_TO")]
		public int DELETE_TO { get; set; }

		/// <summary>
		/// The only bool column, false until set.
		/// </summary>
		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DATA_ACCESS")]
		public bool DATA_ACCESS { get; set; }

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="LOGON_ID")]
		public string LOGON_ID { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UID_CODE")]
		public string UID_CODE { get; set; } = "";

		/// <summary>
		/// ZADD_DATE and ZCHG_DATE are DateTime values and hold DateTime.MinValue until set, since
		/// that is DateTime's default.
		/// </summary>
		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; }

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZADD_USER")]
		public string ZADD_USER { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; }

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZCHG_USER")]
		public string ZCHG_USER { get; set; } = "";

		/// <summary>
		/// The Z-prefixed security columns match SECURITY_CODE1 to SECURITY_CODE6 and
		/// SECURITY_RIGHT in type and numbering, but they are separate columns.
		/// </summary>
		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6 { get; set; } = "";

		[AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT { get; set; }
	}
}
