using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>One ZNROLETM row: a role.</summary>
	public class ZNROLETMEntity : EntityObject
	{
		[AttributeMappingAttribute(TableName="ZNROLETM",ColumnName="ROLE_CODE")]
		public string ROLE_CODE { get; set; } = "";
	}
}
