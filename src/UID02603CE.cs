/*
 * Holds one ZNTABLEM row, identified by ROLE_CODE and TABLE_NAME, together with the state the
 * panel controller needs around it. Properties carrying AttributeMappingAttribute map to ZNTABLEM
 * columns, except TABLE_NAME01, which maps to the name VARIABLE. The other properties are unmapped
 * and hold status, activity, user security and audit values. The controller takes a returned
 * instance back only when its Exceptions list is empty, or, for a retrieval, when DATA_STATUS_CODE
 * is Verified. PK_DATA builds the key string that the controller's PICKUP request reads back.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Every field starts with a value (an empty string, 0, false or a new object), so no property
	/// returns null until a caller assigns one.
	/// </summary>
	public class UID02603CE : EntityObject
	{
        /// <summary>
        /// These are the key fields, and PK_DATA and the controller's PICKUP branch use only these
        /// two.
        /// </summary>
        private string   _ROLE_CODE              = "";
        private	string	_TABLE_NAME              = "";
        private	string	_TABLE_NAME01	         = "";
        /// <summary>
        /// Each group has six codes: security codes are followed by one SECURITY_RIGHT number,
        /// while the ACCESS, UPDATE and DELETE groups are each followed by an FM and TO pair. The
        /// controller's any-column lookup searches the codes but none of the numbers.
        /// </summary>
        private string   _SECURITY_CODE1         = "";
        private string   _SECURITY_CODE2         = "";
        private string   _SECURITY_CODE3         = "";
        private string   _SECURITY_CODE4         = "";
        private string   _SECURITY_CODE5         = "";
        private string   _SECURITY_CODE6         = "";
        private int      _SECURITY_RIGHT         = 0;
        private string   _ACCESS_CODE1           = "";
        private string   _ACCESS_CODE2           = "";
        private string   _ACCESS_CODE3           = "";
        private string   _ACCESS_CODE4           = "";
        private string   _ACCESS_CODE5           = "";
        private string   _ACCESS_CODE6           = "";
        private int      _ACCESS_FM              = 0;
        private int      _ACCESS_TO              = 0;
        private string   _WHERE_CLAUSE           = "";
        private string   _UPDATE_CODE1           = "";
        private string   _UPDATE_CODE2           = "";
        private string   _UPDATE_CODE3           = "";
        private string   _UPDATE_CODE4           = "";
        private string   _UPDATE_CODE5           = "";
        private string   _UPDATE_CODE6           = "";
        private int      _UPDATE_FM              = 0;
        private int      _UPDATE_TO              = 0;
        private string   _DELETE_CODE1           = "";
        private string   _DELETE_CODE2           = "";
        private string   _DELETE_CODE3           = "";
        private string   _DELETE_CODE4           = "";
        private string   _DELETE_CODE5           = "";
        private string   _DELETE_CODE6           = "";
        private int      _DELETE_FM              = 0;
        private int      _DELETE_TO              = 0;
        private bool     _DATA_ACCESS            = false;

        /// <summary>
        /// Exceptions is a public field, not a property, and it is unmapped. The controller treats
        /// an empty list as success and copies the list to the view in every case.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        
        private string   _DATA_ATVT_CODE         = "";
        /// <summary>
        /// Starts as Unproven. After a retrieval the controller replaces the view's entity only
        /// when the manager has set this to Verified.
        /// </summary>
        private string   _DATA_STATUS_CODE       = "Unproven";
        private string   _ATVT_CODE              = "";
        private string   _P_DATA                 = "";
        /// <summary>
        /// A new Wxf is created per instance so the property never starts null.
        /// </summary>
        private Wxf      _Wxf                    = new Wxf();

        /// <summary>
        /// These are unmapped counterparts of the security columns. USECURITY_RIGHT starts at 50,
        /// while SECURITY_RIGHT starts at 0.
        /// </summary>
        private string   _USECURITY_CODE1        = "";
        private string   _USECURITY_CODE2        = "";
        private string   _USECURITY_CODE3        = "";
        private string   _USECURITY_CODE4        = "";
        private string   _USECURITY_CODE5        = "";
        private string   _USECURITY_CODE6        = "";
        private int      _USECURITY_RIGHT        = 50;
        /// <summary>
        /// The audit values are held as strings rather than dates and are not mapped to any column.
        /// </summary>
        private	string	_UZADD_DATE   	         = "";
        private	string	_UZADD_USER   	         = "";
        private	string	_UZCHG_DATE   	         = "";
        private	string	_UZCHG_USER   	         = "";

        /// <summary>
        /// This is one half of the key, and both the PICKUP and ACTIVETAB requests write it.
        /// </summary>
        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ROLE_CODE")]
		public string  ROLE_CODE
		{
			get{ return this._ROLE_CODE; }
			set{ this._ROLE_CODE = value;}
		}

        /// <summary>
        /// This is the other half of the key. PICKUP sets it, while ACTIVETAB leaves it as it was.
        /// </summary>
        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="TABLE_NAME")]
        public	string	TABLE_NAME
		{
			get{ return this._TABLE_NAME; }
			set{ this._TABLE_NAME = value;}
		}

        /// <summary>
        /// This is the only mapped property whose TableName is VARIABLE, and it is outside the
        /// any-column lookup list.
        /// </summary>
        [AttributeMappingAttribute(TableName = "VARIABLE", ColumnName = "TABLE_NAME01")]
        public string TABLE_NAME01
		{
			get{ return this._TABLE_NAME01; }
			set{ this._TABLE_NAME01 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE1")]
        public	string	SECURITY_CODE1
		{
			get{ return this._SECURITY_CODE1; }
			set{ this._SECURITY_CODE1 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE2")]
        public	string	SECURITY_CODE2
		{
			get{ return this._SECURITY_CODE2; }
			set{ this._SECURITY_CODE2 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE3")]
        public	string	SECURITY_CODE3
		{
			get{ return this._SECURITY_CODE3; }
			set{ this._SECURITY_CODE3 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE4")]
        public	string	SECURITY_CODE4
		{
			get{ return this._SECURITY_CODE4; }
			set{ this._SECURITY_CODE4 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE5")]
        public	string	SECURITY_CODE5
		{
			get{ return this._SECURITY_CODE5; }
			set{ this._SECURITY_CODE5 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_CODE6")]
        public	string	SECURITY_CODE6
		{
			get{ return this._SECURITY_CODE6; }
			set{ this._SECURITY_CODE6 = value;}
		}

        /// <summary>
        /// Integer columns such as this one default to 0 and are left out of the any-column lookup.
        /// </summary>
        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="SECURITY_RIGHT")]
        public	int  SECURITY_RIGHT
		{
			get{ return this._SECURITY_RIGHT; }
			set{ this._SECURITY_RIGHT = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE1")]
        public	string	ACCESS_CODE1
		{
			get{ return this._ACCESS_CODE1; }
			set{ this._ACCESS_CODE1 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE2")]
        public	string	ACCESS_CODE2
		{
			get{ return this._ACCESS_CODE2; }
			set{ this._ACCESS_CODE2 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE3")]
        public	string	ACCESS_CODE3
		{
			get{ return this._ACCESS_CODE3; }
			set{ this._ACCESS_CODE3 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE4")]
        public	string	ACCESS_CODE4
		{
			get{ return this._ACCESS_CODE4; }
			set{ this._ACCESS_CODE4 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE5")]
        public	string	ACCESS_CODE5
		{
			get{ return this._ACCESS_CODE5; }
			set{ this._ACCESS_CODE5 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_CODE6")]
        public	string	ACCESS_CODE6
		{
			get{ return this._ACCESS_CODE6; }
			set{ this._ACCESS_CODE6 = value;}
		}

        /// <summary>
        /// ACCESS_FM and ACCESS_TO store any pair of ints, including an FM greater than TO, because
        /// the setters do no range check.
        /// </summary>
        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_FM")]
        public	int  ACCESS_FM
		{
			get{ return this._ACCESS_FM; }
			set{ this._ACCESS_FM = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="ACCESS_TO")]
        public	int  ACCESS_TO
		{
			get{ return this._ACCESS_TO; }
			set{ this._ACCESS_TO = value;}
		}

        /// <summary>
        /// WHERE_CLAUSE is the only text column outside the key and the four code groups, and it is
        /// included in the any-column lookup list.
        /// </summary>
        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="WHERE_CLAUSE")]
        public	string	WHERE_CLAUSE
		{
			get{ return this._WHERE_CLAUSE; }
			set{ this._WHERE_CLAUSE = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE1")]
        public	string	UPDATE_CODE1
		{
			get{ return this._UPDATE_CODE1; }
			set{ this._UPDATE_CODE1 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE2")]
        public	string	UPDATE_CODE2
		{
			get{ return this._UPDATE_CODE2; }
			set{ this._UPDATE_CODE2 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE3")]
        public	string	UPDATE_CODE3
		{
			get{ return this._UPDATE_CODE3; }
			set{ this._UPDATE_CODE3 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE4")]
        public	string	UPDATE_CODE4
		{
			get{ return this._UPDATE_CODE4; }
			set{ this._UPDATE_CODE4 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE5")]
        public	string	UPDATE_CODE5
		{
			get{ return this._UPDATE_CODE5; }
			set{ this._UPDATE_CODE5 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_CODE6")]
        public	string	UPDATE_CODE6
		{
			get{ return this._UPDATE_CODE6; }
			set{ this._UPDATE_CODE6 = value;}
		}

        /// <summary>
        /// Like the ACCESS pair, UPDATE_FM and UPDATE_TO accept any int without a check.
        /// </summary>
        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_FM")]
        public	int  UPDATE_FM
		{
			get{ return this._UPDATE_FM; }
			set{ this._UPDATE_FM = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="UPDATE_TO")]
        public	int  UPDATE_TO
		{
			get{ return this._UPDATE_TO; }
			set{ this._UPDATE_TO = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE1")]
        public	string	DELETE_CODE1
		{
			get{ return this._DELETE_CODE1; }
			set{ this._DELETE_CODE1 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE2")]
        public	string	DELETE_CODE2
		{
			get{ return this._DELETE_CODE2; }
			set{ this._DELETE_CODE2 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE3")]
        public	string	DELETE_CODE3
		{
			get{ return this._DELETE_CODE3; }
			set{ this._DELETE_CODE3 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE4")]
        public	string	DELETE_CODE4
		{
			get{ return this._DELETE_CODE4; }
			set{ this._DELETE_CODE4 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE5")]
        public	string	DELETE_CODE5
		{
			get{ return this._DELETE_CODE5; }
			set{ this._DELETE_CODE5 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_CODE6")]
        public	string	DELETE_CODE6
		{
			get{ return this._DELETE_CODE6; }
			set{ this._DELETE_CODE6 = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_FM")]
        public	int  DELETE_FM
		{
			get{ return this._DELETE_FM; }
			set{ this._DELETE_FM = value;}
		}

        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DELETE_TO")]
        public	int  DELETE_TO
		{
			get{ return this._DELETE_TO; }
			set{ this._DELETE_TO = value;}
		}

        /// <summary>
        /// DATA_ACCESS defaults to false and, like the numeric columns, is outside the any-column
        /// lookup.
        /// </summary>
        [AttributeMappingAttribute(TableName="ZNTABLEM",ColumnName="DATA_ACCESS")]
        public	bool  DATA_ACCESS
		{
			get{ return this._DATA_ACCESS; }
			set{ this._DATA_ACCESS = value;}
		}

        /// <summary>
        /// The controller compares this with the string Verified using C# ==, which is ordinal, so
        /// the manager must match that casing exactly.
        /// </summary>
        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

        /// <summary>
        /// DATA_ATVT_CODE, ATVT_CODE and P_DATA are unmapped text holders with empty defaults.
        /// </summary>
        public string DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }

        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        public string P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }

        /// <summary>
        /// The setter accepts null, which would replace the default instance.
        /// </summary>
        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }

        /// <summary>
        /// Read-only and computed on each read. Each name=value pair goes through
        /// ZZGeneral.Base64Encoder, and the two results are joined by '|', with ROLE_CODE first.
        /// With ROLE_CODE "R1" and TABLE_NAME "T1", the result is the encoding of "ROLE_CODE=R1",
        /// then "|", then the encoding of "TABLE_NAME=T1". When both values are empty it still
        /// returns two encoded pairs, "ROLE_CODE=" and "TABLE_NAME=".
        /// </summary>
        public string PK_DATA
        {
            get
            {
                return ZZGeneral.Base64Encoder("ROLE_CODE=" + ROLE_CODE) 
                    + "|" +  ZZGeneral.Base64Encoder("TABLE_NAME=" + TABLE_NAME)
                    ;
            }
        }
    
        /// <summary>
        /// The USECURITY codes are unmapped, and no code in the class ties their values to the
        /// SECURITY_CODE columns.
        /// </summary>
        public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }

        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }

        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }

        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }

        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }

        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }

        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }

        /// <summary>
        /// The dates are kept as text, and no format is enforced on them.
        /// </summary>
        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }

        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }

        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }
    }
}
