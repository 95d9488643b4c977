/*
 * Maintains records keyed by ROLE_CODE and TABLE_NAME, each holding six security, access, update
 * and delete codes with ranges, a where clause and audit data. Initialize copies the shared
 * ZZLiveBlock, Trans and logon id into the helper objects, which get them nowhere else, so it has
 * to run before any other call. Each public operation first checks a document right, then builds
 * criteria that _DataPermission narrows before Trans reads or writes. Failures are reported by
 * adding LogisticException entries to the entity's Exceptions list, and the same entity is
 * returned. objRetrieveEntity, objCondition and objEntityContainer are shared fields that each
 * method reassigns.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Entity;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	public class UID02603CM : BLogic
	{
		/// <summary>
		/// Used as the source tag for every ZZTrace.Debug call in this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02603CM";
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// These three fields hold query state between calls. Each method that uses them assigns
		/// them fresh before use, so no value carries over on purpose.
		/// </summary>
		private CriteriaRetrieve  objRetrieveEntity;
		private List<EntityObject> objEntityContainer;
		private Condition        objCondition;	
		
		/// <summary>
		/// Supplies per-field default values for Default. Its UID_CODE is set in the constructor,
		/// and its connection fields are set in Initialize.
		/// </summary>
		private ZZDefault			objDefault		= new ZZDefault();
		/// <summary>
		/// Adds row-level conditions to queries. Its TABLE_NAME selects which table's rules apply.
		/// Verify switches it to ZNROLETM for a moment and then restores ZNTABLEM.
		/// </summary>
		private ZZDataPermission	_DataPermission	= new ZZDataPermission();
		private ZZDocsPermission	_DocsPermission	= new ZZDocsPermission();
		private ZZSetting			_Setting		= new ZZSetting();
		
		private XConvert			_Convert		= new XConvert();
		
		public UID02603CM() : base()
		{
			// Only the default helper is set up at construction. Everything that needs Trans waits
			// for Initialize.
			objDefault.UID_CODE	= "UID02603C";
		}
		
		/// <summary>
		/// Wires the inherited ZZLiveBlock, Trans and ZZLOGON_ID into each helper. A helper missed
		/// here would run without a transaction.
		/// </summary>
		public void Initialize()
		{						
			objDefault.ZZLiveBlock		= ZZLiveBlock;
			objDefault.Trans			= Trans;
			objDefault.ZZLOGON_ID		= ZZLOGON_ID;
			
			_Convert.ZZLiveBlock	= ZZLiveBlock;
			_Convert.Trans			= Trans;

			_DataPermission.ZZLiveBlock	= ZZLiveBlock;
			_DataPermission.Trans		= Trans;
			// Loads the data access rights for ZNTABLEM once up front. AddNew reloads them before
			// reading ACCESS_AUTH.
			_DataPermission.TABLE_NAME	= "ZNTABLEM";
			_DataPermission.ZZLOGON_ID	= ZZLOGON_ID;
			_DataPermission.DataAccessRight();

			_DocsPermission.ZZLiveBlock	= ZZLiveBlock;
			_DocsPermission.Trans		= Trans;
			
			_Setting.ZZLOGON_ID		= ZZLOGON_ID;
			_Setting.Trans			= Trans;

		}
		
		/// <summary>
		/// Normalises and checks the key fields, then confirms that the role exists and is visible
		/// to the user. Problems are appended to Exceptions rather than stopping the method, so the
		/// caller sees all of them at once.
		/// </summary>
		public UID02603CE  Verify(UID02603CE _Entity)
		{
			ZNROLETMEntity objZNROLETMEntity;
			
			// Trim runs before the emptiness checks, so both keys must be non-null on entry.
			_Entity.ROLE_CODE		= _Entity.ROLE_CODE.Trim();
			_Entity.TABLE_NAME		= _Entity.TABLE_NAME.Trim();
			
			// Both missing-key errors can be raised in the same call, because neither check
			// returns early.
			if(Util.IsNullOrEmpty(_Entity.ROLE_CODE) )
			{
				_Entity.Exceptions.Add(new LogisticException("ROLE_CODE","DataMiss",""));
			}
			if(Util.IsNullOrEmpty(_Entity.TABLE_NAME) )
			{
				_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataMiss",""));
			}

			if(!Util.IsNullOrEmpty(_Entity.ROLE_CODE) )
			{
				// Looks up the role only when one was given. Top = 1 limits the read to at most
				// one row.
				objRetrieveEntity = new CriteriaRetrieve(typeof(ZNROLETMEntity));
				objRetrieveEntity.Top = 1;
				objCondition	  = objRetrieveEntity.NewCondition() ;
				objCondition.Equals("ROLE_CODE",_Entity.ROLE_CODE);
				// AccessCondition applies the role table's rules while TABLE_NAME is ZNROLETM.
				// Resetting it afterwards keeps later AccessCondition, UpdateCondition and
				// DeleteCondition calls on ZNTABLEM.
				_DataPermission.TABLE_NAME	= "ZNROLETM";	
				_DataPermission.AccessCondition(objCondition);
				_DataPermission.TABLE_NAME	= "ZNTABLEM";
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity); 
				if(objEntityContainer.Count == 0)
				{
					_Entity.Exceptions.Add(new LogisticException("ROLE_CODE","DataNotFd",_Entity.ROLE_CODE));
				}
				else
				{
					objZNROLETMEntity = (ZNROLETMEntity)objEntityContainer[0];
					// A row that comes back unverified is reported the same way as no row, with
					// DataNotFd and the code that was searched.
					if(objZNROLETMEntity.Verified)
					{
						// Replaces the input with the stored ROLE_CODE, so later steps use the
						// value as held in the role table.
						_Entity.ROLE_CODE						= objZNROLETMEntity.ROLE_CODE;
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("ROLE_CODE","DataNotFd",_Entity.ROLE_CODE));
					}	
				}
			}

			return _Entity;
		}
		
		/// <summary>
		/// Runs the single-entity Verify on each item in order. The new list holds the same entity
		/// objects, each carrying its own Exceptions, and no failure stops the loop.
		/// </summary>
		public List<UID02603CE> Verify(List<UID02603CE> _Entitys)
		{
			List<UID02603CE> _EntitysTmp = new List<UID02603CE>();
			foreach (UID02603CE _Entity in _Entitys)
			{
				_EntitysTmp.Add(Verify(_Entity));
			}
			return _EntitysTmp;
		}
		/// <summary>
		/// Passes every editable field through objDefault.getDefault with its field name and
		/// current value, and whatever comes back overwrites the field. ROLE_CODE and the audit
		/// fields are not touched.
		/// </summary>
		public UID02603CE  Default(UID02603CE _Entity)
		{
			_Entity.TABLE_NAME						= objDefault.getDefault("TABLE_NAME",_Entity.TABLE_NAME);
			_Entity.TABLE_NAME01					= objDefault.getDefault("TABLE_NAME01",_Entity.TABLE_NAME01);
			
			_Entity.SECURITY_CODE1					= objDefault.getDefault("SECURITY_CODE1",_Entity.SECURITY_CODE1);		
			_Entity.SECURITY_CODE2					= objDefault.getDefault("SECURITY_CODE2",_Entity.SECURITY_CODE2);		
			_Entity.SECURITY_CODE3					= objDefault.getDefault("SECURITY_CODE3",_Entity.SECURITY_CODE3);		
			_Entity.SECURITY_CODE4					= objDefault.getDefault("SECURITY_CODE4",_Entity.SECURITY_CODE4);		
			_Entity.SECURITY_CODE5					= objDefault.getDefault("SECURITY_CODE5",_Entity.SECURITY_CODE5);		
			_Entity.SECURITY_CODE6					= objDefault.getDefault("SECURITY_CODE6",_Entity.SECURITY_CODE6);		
			_Entity.SECURITY_RIGHT					= objDefault.getDefault("SECURITY_RIGHT",_Entity.SECURITY_RIGHT);		
			
			_Entity.ACCESS_CODE1					= objDefault.getDefault("ACCESS_CODE1",_Entity.ACCESS_CODE1);		
			_Entity.ACCESS_CODE2					= objDefault.getDefault("ACCESS_CODE2",_Entity.ACCESS_CODE2);		
			_Entity.ACCESS_CODE3					= objDefault.getDefault("ACCESS_CODE3",_Entity.ACCESS_CODE3);		
			_Entity.ACCESS_CODE4					= objDefault.getDefault("ACCESS_CODE4",_Entity.ACCESS_CODE4);		
			_Entity.ACCESS_CODE5					= objDefault.getDefault("ACCESS_CODE5",_Entity.ACCESS_CODE5);		
			_Entity.ACCESS_CODE6					= objDefault.getDefault("ACCESS_CODE6",_Entity.ACCESS_CODE6);		
			_Entity.ACCESS_FM						= objDefault.getDefault("ACCESS_FM",_Entity.ACCESS_FM);		
			_Entity.ACCESS_TO						= objDefault.getDefault("ACCESS_TO",_Entity.ACCESS_TO);
			_Entity.WHERE_CLAUSE					= objDefault.getDefault("WHERE_CLAUSE",_Entity.WHERE_CLAUSE);
			
			_Entity.UPDATE_CODE1					= objDefault.getDefault("UPDATE_CODE1",_Entity.UPDATE_CODE1);		
			_Entity.UPDATE_CODE2					= objDefault.getDefault("UPDATE_CODE2",_Entity.UPDATE_CODE2);		
			_Entity.UPDATE_CODE3					= objDefault.getDefault("UPDATE_CODE3",_Entity.UPDATE_CODE3);		
			_Entity.UPDATE_CODE4					= objDefault.getDefault("UPDATE_CODE4",_Entity.UPDATE_CODE4);		
			_Entity.UPDATE_CODE5					= objDefault.getDefault("UPDATE_CODE5",_Entity.UPDATE_CODE5);		
			_Entity.UPDATE_CODE6					= objDefault.getDefault("UPDATE_CODE6",_Entity.UPDATE_CODE6);		
			_Entity.UPDATE_FM						= objDefault.getDefault("UPDATE_FM",_Entity.UPDATE_FM);		
			_Entity.UPDATE_TO						= objDefault.getDefault("UPDATE_TO",_Entity.UPDATE_TO);		
			
			_Entity.DELETE_CODE1					= objDefault.getDefault("DELETE_CODE1",_Entity.DELETE_CODE1);		
			_Entity.DELETE_CODE2					= objDefault.getDefault("DELETE_CODE2",_Entity.DELETE_CODE2);		
			_Entity.DELETE_CODE3					= objDefault.getDefault("DELETE_CODE3",_Entity.DELETE_CODE3);		
			_Entity.DELETE_CODE4					= objDefault.getDefault("DELETE_CODE4",_Entity.DELETE_CODE4);		
			_Entity.DELETE_CODE5					= objDefault.getDefault("DELETE_CODE5",_Entity.DELETE_CODE5);		
			_Entity.DELETE_CODE6					= objDefault.getDefault("DELETE_CODE6",_Entity.DELETE_CODE6);		
			_Entity.DELETE_FM						= objDefault.getDefault("DELETE_FM",_Entity.DELETE_FM);		
			_Entity.DELETE_TO						= objDefault.getDefault("DELETE_TO",_Entity.DELETE_TO);

			_Entity.DATA_ACCESS						= objDefault.getDefault("DATA_ACCESS",_Entity.DATA_ACCESS);
			return _Entity;
		}
		
		/// <summary>
		/// Applies Default to each entity in turn and returns them in a new list in the same order.
		/// </summary>
		public List<UID02603CE> Default(List<UID02603CE> _Entitys)
		{
			List<UID02603CE> _EntitysTmp = new List<UID02603CE>();
			foreach (UID02603CE _Entity in _Entitys)
			{
				_EntitysTmp.Add(Default(_Entity));
			}
			return _EntitysTmp;
		}
		
		/// <summary>
		/// Runs the saved query QID02603C with up to three extra filters. The rows go into a Wxf
		/// grid, with a packed primary-key string on each row. Without the ACCESS right it returns
		/// at once with NotAccessRight.
		/// </summary>
		public UID02603CE Search(XEventArgs objEventArgs, UID02603CE _Entity)
		{
			if(!_DocsPermission.AccessRight("UID02603C", ZZLOGON_ID, "ACCESS") )
			{
				_Entity.Exceptions.Add(new LogisticException("UID02603C","NotAccessRight",""));
				return _Entity;
			}
			
			ZZSQLStatement objZZSQLStatement = new ZZSQLStatement();
			
			objZZSQLStatement.Trans								= Trans;
			objZZSQLStatement.UID_CODE							= "UID02603C";
			objZZSQLStatement.ZZLiveBlock						= ZZLiveBlock;
			// The statement is limited to Top+1 rows while the reader is given Top. For example,
			// Top = 20 gives Restrict 21 and QueryRows.Top 20.
			objZZSQLStatement.Restrict							= objEventArgs.Top+1;

			objZZSQLStatement.Process("QID02603C");

			ZZQLite objZZQLite = objZZSQLStatement.oZZQLite;

			// The filters come from the event data as pairs: T1 with V1, T2 with V2 and T3 with
			// V3. All three pairs are passed in before Make builds the final SQL.
			objZZQLite.AddXWhereClause("",objEventArgs.Data["T1"],objEventArgs.Data["V1"]);
			objZZQLite.AddXWhereClause("",objEventArgs.Data["T2"],objEventArgs.Data["V2"]);
			objZZQLite.AddXWhereClause("",objEventArgs.Data["T3"],objEventArgs.Data["V3"]);
			objZZQLite.Make();
			
			QueryRows objQueryRows		= new QueryRows(Trans);
			objQueryRows.CommandText	= objZZQLite.SQLStatement;	
			objQueryRows.Top			= objEventArgs.Top;	
			objQueryRows.Open();		
			Wxf objWxf			= new Wxf();
			// Columns are declared in AttributeMappings order, between XDeclareStart and
			// XDeclareFinal, before any row is added.
			objWxf.XDeclareStart();	
			foreach (AttributeMapping declareAttributeMapping in objZZQLite.AttributeMappings)
			{
				objWxf.XDeclare(declareAttributeMapping);	
			}	
			objWxf.XDeclareFinal();	

			ZZCOLUMN			objZZCOLUMN 		 = new ZZCOLUMN();
			string				P_DATA				 = "";
			
			objZZCOLUMN.Trans	= Trans;
			
			// Each row is read by position i in mapping order. The mappings therefore have to list
			// columns in the same order the SQL returns them.
			for( ; !objQueryRows.EOF ; objQueryRows.MoveNext() )
			{
				// P_DATA is reset for each row, so every row carries only its own key.
				P_DATA			   ="";
				objWxf.AddNew();
				int i=0;
				foreach (AttributeMapping objAttributeMapping in objZZQLite.AttributeMappings)
				{
					object obj = objQueryRows[i];
					objWxf[objAttributeMapping.Name]=obj;

					// Loads the column's metadata so PK_COLUMN_BIT shows whether it is part of the
					// primary key.
					objZZCOLUMN.getDefault(objAttributeMapping.TableName,objAttributeMapping.ColumnName);
					if(objZZCOLUMN.PK_COLUMN_BIT)
					{
						// Key columns are packed as Base64 of "COLUMN=value" and joined with "|".
						// For example, key columns ROLE_CODE = R1 and TABLE_NAME = T1 give
						// Base64("ROLE_CODE=R1")|Base64("TABLE_NAME=T1").
						if(P_DATA != "")
							P_DATA +=  "|";	
						
						P_DATA +=  ZZGeneral.Base64Encoder(objAttributeMapping.ColumnName + "=" + obj);		
					}
					i++;
				}
				
				objWxf.PK_DATA  = P_DATA;
				objWxf.Update();	
			}
			objQueryRows.Close();		
			// The filled grid goes back on the entity. Rows are only available through Wxf, not
			// through the entity's own fields.
			_Entity.Wxf = objWxf;
			return _Entity;
		}

		
		/// <summary>
		/// Loads one record for record navigation, lookup or a plain key search, chosen by
		/// UDEF_CODE. Only the first row returned is copied into the entity.
		/// </summary>
		public UID02603CE Retrieves(XEventArgs objEventArgs,  UID02603CE _Entity)
		{
			if(!_DocsPermission.AccessRight("UID02603C", ZZLOGON_ID, "ACCESS") )
			{
				_Entity.Exceptions.Add(new LogisticException("UID02603C","NotAccessRight",""));
				return _Entity;
			}
			
			List<UID02603CE>		listTmp				= new List<UID02603CE>();
			
			CriteriaRetrieve   objRetrieveEntity;
			// This local objRetrieveEntity hides the field of the same name, but objCondition is
			// still the shared field.
			objRetrieveEntity    = new CriteriaRetrieve(typeof(ZNTABLEMEntity));
			objRetrieveEntity.Top = objEventArgs.Top;
			objCondition	= objRetrieveEntity.NewCondition() ;
			// Reads the ZZOrderByAsc setting, passing "YES" as the second argument. The result
			// sets the direction that FIRST, NEXT, LOOKUP, CANCEL and the default case sort in.
			bool IsAsc			= _Setting.getBoolean("ZZOrderByAsc","YES");
			
			switch(objEventArgs.UDEF_CODE)
			{
				case "FIRST":
					objRetrieveEntity.OrderBy("TABLE_NAME",IsAsc);
					break;
				
				// LAST sorts opposite to FIRST, so the first row returned is the final record.
				case "LAST":
					objRetrieveEntity.OrderBy("TABLE_NAME",!IsAsc);
					break;
									
				// NEXT takes the first TABLE_NAME strictly beyond the current one in sort order.
				// When P_DATA is non-empty, it compares against P_DATA instead of TABLE_NAME. For
				// example, with ascending order and TABLE_NAME "B", the query is TABLE_NAME > "B"
				// sorted ascending.
				case "NEXT":
					if (_Entity.P_DATA == "")
					{
						if(IsAsc)
							objCondition.GreaterThan	("TABLE_NAME",_Entity.TABLE_NAME);
						else						
							objCondition.LessThan	("TABLE_NAME",_Entity.TABLE_NAME);	
					}
					else
					{
						if(IsAsc)
							objCondition.GreaterThan	("TABLE_NAME",_Entity.P_DATA);
						else						
							objCondition.LessThan		("TABLE_NAME",_Entity.P_DATA);	
					}
					objRetrieveEntity.OrderBy("TABLE_NAME",IsAsc);
					break;
				
				// PREV reverses both the comparison and the sort, so the nearest preceding record
				// comes first. For example, with ascending order and "B", the query is TABLE_NAME
				// < "B" sorted descending.
				case "PREV":
					if(IsAsc)
						objCondition.LessThan		("TABLE_NAME",_Entity.TABLE_NAME);
					else						
						objCondition.GreaterThan	("TABLE_NAME",_Entity.TABLE_NAME);	
					objRetrieveEntity.OrderBy("TABLE_NAME",!IsAsc);
					break;
				
				case "CANCEL":
					objRetrieveEntity.OrderBy("TABLE_NAME",IsAsc);
					break;
				
                // LOOKUP_COLUMN_NAME holds column names separated by ";". Each name may be
                // prefixed, for example "T.TABLE_NAME".
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_COLUMN_NAME...["+ objEventArgs.Data["LOOKUP_COLUMN_NAME"] );
                    ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_DATA...["+ objEventArgs.Data["LOOKUP_DATA"] );
                    string lookupColumn = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string lookupVal	= objEventArgs.Data["LOOKUP_DATA"];
                    // The appended ";" always adds an empty last element. For example,
                    // "A.TABLE_NAME;ROLE_CODE" splits into "A.TABLE_NAME", "ROLE_CODE" and "".
                    lookupColumn   += ";";
                    string[] aryColumns = lookupColumn.Split(';');
                    for( int x=0 ; x<aryColumns.Length ; x++)
                    {
                        string fldName	=  aryColumns[x];
                        // Names that match no public property or field of ZNTABLEMEntity are
                        // skipped. Empty names are not caught by this test.
                        if(fldName != "" && !IsEntityColumn(fldName))
                        {
                            continue;
                        }
                        // When the event data has more than one entry, each column's expression
                        // goes into its own nested condition. Otherwise the expression is added
                        // straight to objCondition.
                        if(objEventArgs.Data.Count > 1)
                        {   
                            Condition objInlineFilterWC = objCondition.NewCondition();
                            objInlineFilterWC.Expression(fldName,lookupVal);
                        }    
                        else
                        {
                            objCondition.Expression(fldName,lookupVal);
                        }    
                    }

                    objRetrieveEntity.OrderBy("TABLE_NAME",IsAsc);
                    break;

				// ACTIVETAB matches the exact TABLE_NAME when one is set. Without one, it lists
				// records in sort order.
				case "ACTIVETAB":
					if(_Entity.TABLE_NAME != "")
						objCondition.Equals("TABLE_NAME",_Entity.TABLE_NAME);	
					objRetrieveEntity.OrderBy("TABLE_NAME",IsAsc);
					break;

				default :
					// The plain search adds an equality only for keys that are non-empty.
					if(_Entity.ROLE_CODE != "")
						objCondition.Equals("ROLE_CODE",_Entity.ROLE_CODE);	
					if(_Entity.TABLE_NAME != "")
						objCondition.Equals("TABLE_NAME",_Entity.TABLE_NAME);	
					objRetrieveEntity.OrderBy("TABLE_NAME",IsAsc);
					break;
			}
			
			
			// Data permission rules are added after the mode's own conditions, in every mode.
			_DataPermission.AccessCondition(objCondition);
			
			
			// Every mode is also limited to the entity's ROLE_CODE when it has one. In the default
			// case this repeats the equality added above.
			if(!Util.IsNullOrEmpty(_Entity.ROLE_CODE) )
			{
				objCondition.Equals("ROLE_CODE",_Entity.ROLE_CODE);
			}
			
			// Up to objEventArgs.Top rows are fetched, but only index 0 is used below.
			List<ZNTABLEMEntity> lstZNTABLEMEntity = Trans.RetrieveEntitys<ZNTABLEMEntity>(objRetrieveEntity); 
			ZZTrace.Debug(ZFILE_NAME,"...123456...["+ lstZNTABLEMEntity.Count );
			
			// An empty result maps to a mode-specific error. NEXT gives DataEOF, PREV gives
			// DataBOF, and FIRST or LAST give DataBlank. The entity is returned unchanged.
			if(lstZNTABLEMEntity.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
			{
				_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataEOF","DataEOF"));
				return _Entity;
			}
			else
			if(lstZNTABLEMEntity.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
			{
				_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataBOF","DataBOF"));
				return _Entity;
			}
			else
			if(lstZNTABLEMEntity.Count == 0 && (objEventArgs.UDEF_CODE  == "FIRST" || objEventArgs.UDEF_CODE  == "LAST") )
			{
				_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataBlank","DataBlank"));
				return _Entity;
			}  
			else
			if(lstZNTABLEMEntity.Count == 0 && objEventArgs.UDEF_CODE  == "LOOKUP")
			{
			}
			else
			if(lstZNTABLEMEntity.Count == 0 && objEventArgs.UDEF_CODE  == "ACTIVETAB" )
			{
			}	
			else
			if(lstZNTABLEMEntity.Count == 0)
			{
				// When CANCEL finds nothing, the entity is still marked Verified. Other modes not
				// listed above leave it as is.
				if(objEventArgs.UDEF_CODE  == "CANCEL")
				{
					_Entity.DATA_STATUS_CODE 			= "Verified";
				}
			}
			else
			{
				ZNTABLEMEntity objZNTABLEMEntity	= lstZNTABLEMEntity[0];
				// Switches ZZTrace.IXLELIN_DEBUG_LOG on whenever a row is found. The flag is not
				// set back anywhere in this class.
				ZZTrace.IXLELIN_DEBUG_LOG = true;
				_Entity.ROLE_CODE						= objZNTABLEMEntity.ROLE_CODE;
				_Entity.TABLE_NAME						= objZNTABLEMEntity.TABLE_NAME;
				_Entity.SECURITY_CODE1					= objZNTABLEMEntity.SECURITY_CODE1;
				_Entity.SECURITY_CODE2					= objZNTABLEMEntity.SECURITY_CODE2;
				_Entity.SECURITY_CODE3					= objZNTABLEMEntity.SECURITY_CODE3;
				_Entity.SECURITY_CODE4					= objZNTABLEMEntity.SECURITY_CODE4;
				_Entity.SECURITY_CODE5					= objZNTABLEMEntity.SECURITY_CODE5;
				_Entity.SECURITY_CODE6					= objZNTABLEMEntity.SECURITY_CODE6;
				_Entity.SECURITY_RIGHT					= objZNTABLEMEntity.SECURITY_RIGHT;
				_Entity.ACCESS_CODE1					= objZNTABLEMEntity.ACCESS_CODE1;
				_Entity.ACCESS_CODE2					= objZNTABLEMEntity.ACCESS_CODE2;
				_Entity.ACCESS_CODE3					= objZNTABLEMEntity.ACCESS_CODE3;
				_Entity.ACCESS_CODE4					= objZNTABLEMEntity.ACCESS_CODE4;
				_Entity.ACCESS_CODE5					= objZNTABLEMEntity.ACCESS_CODE5;
				_Entity.ACCESS_CODE6					= objZNTABLEMEntity.ACCESS_CODE6;
				_Entity.ACCESS_FM						= objZNTABLEMEntity.ACCESS_FM;
				_Entity.ACCESS_TO						= objZNTABLEMEntity.ACCESS_TO;
				_Entity.WHERE_CLAUSE					= objZNTABLEMEntity.WHERE_CLAUSE;		
				_Entity.UPDATE_CODE1					= objZNTABLEMEntity.UPDATE_CODE1;
				_Entity.UPDATE_CODE2					= objZNTABLEMEntity.UPDATE_CODE2;
				_Entity.UPDATE_CODE3					= objZNTABLEMEntity.UPDATE_CODE3;
				_Entity.UPDATE_CODE4					= objZNTABLEMEntity.UPDATE_CODE4;
				_Entity.UPDATE_CODE5					= objZNTABLEMEntity.UPDATE_CODE5;
				_Entity.UPDATE_CODE6					= objZNTABLEMEntity.UPDATE_CODE6;
				_Entity.UPDATE_FM						= objZNTABLEMEntity.UPDATE_FM;
				_Entity.UPDATE_TO						= objZNTABLEMEntity.UPDATE_TO;
				_Entity.DELETE_CODE1					= objZNTABLEMEntity.DELETE_CODE1;
				_Entity.DELETE_CODE2					= objZNTABLEMEntity.DELETE_CODE2;
				_Entity.DELETE_CODE3					= objZNTABLEMEntity.DELETE_CODE3;
				_Entity.DELETE_CODE4					= objZNTABLEMEntity.DELETE_CODE4;
				_Entity.DELETE_CODE5					= objZNTABLEMEntity.DELETE_CODE5;
				_Entity.DELETE_CODE6					= objZNTABLEMEntity.DELETE_CODE6;
				_Entity.DELETE_FM						= objZNTABLEMEntity.DELETE_FM;
				_Entity.DELETE_TO						= objZNTABLEMEntity.DELETE_TO;
				_Entity.DATA_ACCESS						= objZNTABLEMEntity.DATA_ACCESS;
				
				// The audit dates are formatted to strings by _Convert. The stored Z security
				// codes are copied to the read-only U fields.
				_Entity.UZADD_DATE						= _Convert.ToDateTimeString(objZNTABLEMEntity.ZADD_DATE);
				_Entity.UZADD_USER						= objZNTABLEMEntity.ZADD_USER;
			
				_Entity.UZCHG_DATE						= _Convert.ToDateTimeString(objZNTABLEMEntity.ZCHG_DATE);
				_Entity.UZCHG_USER						= objZNTABLEMEntity.ZCHG_USER;				
				
				_Entity.USECURITY_CODE1					= objZNTABLEMEntity.ZSECURITY_CODE1;
				_Entity.USECURITY_CODE2					= objZNTABLEMEntity.ZSECURITY_CODE2;
				_Entity.USECURITY_CODE3					= objZNTABLEMEntity.ZSECURITY_CODE3;
				_Entity.USECURITY_CODE4					= objZNTABLEMEntity.ZSECURITY_CODE4;
				_Entity.USECURITY_CODE5					= objZNTABLEMEntity.ZSECURITY_CODE5;
				_Entity.USECURITY_CODE6					= objZNTABLEMEntity.ZSECURITY_CODE6;
				
				
				_Entity.DATA_STATUS_CODE 				= "Verified";
			}
			
			return _Entity;
		}
		
		/// <summary>
		/// Inserts a new record after the ADDNEW right check, Verify, and a check that the key pair
		/// is not already stored.
		/// </summary>
		public UID02603CE AddNew(UID02603CE _Entity)
		{
			ZNTABLEMEntity   objZNTABLEMEntity;
			
			if(!_DocsPermission.AccessRight("UID02603C", ZZLOGON_ID, "ADDNEW") )
			{
				_Entity.Exceptions.Add(new LogisticException("UID02603C","NotAddnewRight",""));
				return _Entity;
			}
			
			_Entity.ATVT_CODE = "ADDNEW";
			_Entity	= Verify(_Entity);
			if(_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}
			
			objZNTABLEMEntity	   = new ZNTABLEMEntity();
			ZZHDKeyLib objZZHDKeyLib	   = new ZZHDKeyLib();
			
			objZZHDKeyLib.Trans  = Trans;

			objZNTABLEMEntity.ROLE_CODE						= _Entity.ROLE_CODE;
			objZNTABLEMEntity.TABLE_NAME						= _Entity.TABLE_NAME;

			// RetrieveEntity fills the entity by its key fields. If it comes back Verified, the
			// pair already exists and DataExist is returned.
			Trans.RetrieveEntity(objZNTABLEMEntity);
			
			if(objZNTABLEMEntity.Verified)
			{
				_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataExist",_Entity.TABLE_NAME));
				return _Entity;
			}

	        // ZADD is stamped with the current time and logon id. ZCHG is not set on insert.
	        objZNTABLEMEntity.ZADD_DATE				= DateTime.Now;
	        objZNTABLEMEntity.ZADD_USER				= ZZLOGON_ID;
			
			//Data Access Right
			_DataPermission.TABLE_NAME			= "ZNTABLEM";
			// Reloads the access rights for ZNTABLEM, then stamps the user's security codes and
			// right onto the new row from ACCESS_AUTH.
			_DataPermission.DataAccessRight();
			objZNTABLEMEntity.ZSECURITY_CODE1	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			objZNTABLEMEntity.ZSECURITY_CODE2	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			objZNTABLEMEntity.ZSECURITY_CODE3	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			objZNTABLEMEntity.ZSECURITY_CODE4	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			objZNTABLEMEntity.ZSECURITY_CODE5	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			objZNTABLEMEntity.ZSECURITY_CODE6	= _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			objZNTABLEMEntity.ZSECURITY_RIGHT	= _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

			// The entity receives the audit and security stamps before the save, and these are the
			// values it returns.
			_Entity.UZADD_DATE						= _Convert.ToDateTimeString(objZNTABLEMEntity.ZADD_DATE);
			_Entity.UZADD_USER						= objZNTABLEMEntity.ZADD_USER;
		
			_Entity.UZCHG_DATE						= _Convert.ToDateTimeString(objZNTABLEMEntity.ZCHG_DATE);
			_Entity.UZCHG_USER						= objZNTABLEMEntity.ZCHG_USER;				
			
			_Entity.USECURITY_CODE1					= objZNTABLEMEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2					= objZNTABLEMEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3					= objZNTABLEMEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4					= objZNTABLEMEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5					= objZNTABLEMEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6					= objZNTABLEMEntity.ZSECURITY_CODE6;

			objZNTABLEMEntity.ROLE_CODE						= _Entity.ROLE_CODE;
			objZNTABLEMEntity.TABLE_NAME						= _Entity.TABLE_NAME;
			objZNTABLEMEntity.SECURITY_CODE1					= _Entity.SECURITY_CODE1;
			objZNTABLEMEntity.SECURITY_CODE2					= _Entity.SECURITY_CODE2;
			objZNTABLEMEntity.SECURITY_CODE3					= _Entity.SECURITY_CODE3;
			objZNTABLEMEntity.SECURITY_CODE4					= _Entity.SECURITY_CODE4;
			objZNTABLEMEntity.SECURITY_CODE5					= _Entity.SECURITY_CODE5;
			objZNTABLEMEntity.SECURITY_CODE6					= _Entity.SECURITY_CODE6;
			objZNTABLEMEntity.SECURITY_RIGHT					= _Entity.SECURITY_RIGHT;
			objZNTABLEMEntity.ACCESS_CODE1					= _Entity.ACCESS_CODE1;
			objZNTABLEMEntity.ACCESS_CODE2					= _Entity.ACCESS_CODE2;
			objZNTABLEMEntity.ACCESS_CODE3					= _Entity.ACCESS_CODE3;
			objZNTABLEMEntity.ACCESS_CODE4					= _Entity.ACCESS_CODE4;
			objZNTABLEMEntity.ACCESS_CODE5					= _Entity.ACCESS_CODE5;
			objZNTABLEMEntity.ACCESS_CODE6					= _Entity.ACCESS_CODE6;
			objZNTABLEMEntity.ACCESS_FM						= _Entity.ACCESS_FM;
			objZNTABLEMEntity.ACCESS_TO						= _Entity.ACCESS_TO;
			objZNTABLEMEntity.WHERE_CLAUSE					= _Entity.WHERE_CLAUSE;
			objZNTABLEMEntity.UPDATE_CODE1					= _Entity.UPDATE_CODE1;
			objZNTABLEMEntity.UPDATE_CODE2					= _Entity.UPDATE_CODE2;
			objZNTABLEMEntity.UPDATE_CODE3					= _Entity.UPDATE_CODE3;
			objZNTABLEMEntity.UPDATE_CODE4					= _Entity.UPDATE_CODE4;
			objZNTABLEMEntity.UPDATE_CODE5					= _Entity.UPDATE_CODE5;
			objZNTABLEMEntity.UPDATE_CODE6					= _Entity.UPDATE_CODE6;
			objZNTABLEMEntity.UPDATE_FM						= _Entity.UPDATE_FM;
			objZNTABLEMEntity.UPDATE_TO						= _Entity.UPDATE_TO;
			objZNTABLEMEntity.DELETE_CODE1					= _Entity.DELETE_CODE1;
			objZNTABLEMEntity.DELETE_CODE2					= _Entity.DELETE_CODE2;
			objZNTABLEMEntity.DELETE_CODE3					= _Entity.DELETE_CODE3;
			objZNTABLEMEntity.DELETE_CODE4					= _Entity.DELETE_CODE4;
			objZNTABLEMEntity.DELETE_CODE5					= _Entity.DELETE_CODE5;
			objZNTABLEMEntity.DELETE_CODE6					= _Entity.DELETE_CODE6;
			objZNTABLEMEntity.DELETE_FM						= _Entity.DELETE_FM;
			objZNTABLEMEntity.DELETE_TO						= _Entity.DELETE_TO;
			objZNTABLEMEntity.DATA_ACCESS					= _Entity.DATA_ACCESS;
	        // Every new row gets the fixed LOGON_ID "Everyone" and UID_CODE "Default".
	        objZNTABLEMEntity.LOGON_ID						= "Everyone";
			objZNTABLEMEntity.UID_CODE						= "Default";
			Trans.SaveChanges(objZNTABLEMEntity);
			_Entity.DATA_STATUS_CODE 				= "Verified";
			return _Entity;
		}
		
		/// <summary>
		/// Rewrites all editable fields of an existing record that the user may update, after the
		/// UPDATE right check and Verify.
		/// </summary>
		public UID02603CE Update(UID02603CE _Entity)
		{
			if(!_DocsPermission.AccessRight("UID02603C", ZZLOGON_ID, "UPDATE") )
			{
				_Entity.Exceptions.Add(new LogisticException("UID02603C","NotUpdateRight",""));
				return _Entity;
			}
			
			_Entity.ATVT_CODE = "UPDATE";
			// These checks run on the raw values, before Verify trims them. An empty key is
			// therefore reported both here and again by Verify.
			if(_Entity.ROLE_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("ROLE_CODE","DataMiss",""));
			}
			if(_Entity.TABLE_NAME == "")
			{
				_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataMiss",""));
			}
			_Entity	= Verify(_Entity);
			if(_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}	
			
			objRetrieveEntity    = new CriteriaRetrieve(typeof(ZNTABLEMEntity));
			objCondition	  = objRetrieveEntity.NewCondition() ;
			objCondition.Equals("ROLE_CODE",_Entity.ROLE_CODE);
			objCondition.Equals("TABLE_NAME",_Entity.TABLE_NAME);
			// Adds the update rules, so a row the user may not change is not read back. In that
			// case, both the null branch and the unverified branch below report DataNotFd.
			_DataPermission.UpdateCondition(objCondition);
			
			EntityObject objEntityObject;				
			objEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
			if(objEntityObject != null)
			{			
				ZNTABLEMEntity objZNTABLEMEntity	= (ZNTABLEMEntity)objEntityObject;
				if(objZNTABLEMEntity.Verified)
				{	
					// Only ZCHG is stamped. ZADD and the Z security codes keep their stored
					// values, which are then echoed back to the entity after the save.
					objZNTABLEMEntity.ZCHG_DATE				= DateTime.Now;
					objZNTABLEMEntity.ZCHG_USER				= ZZLOGON_ID;
					objZNTABLEMEntity.ROLE_CODE					= _Entity.ROLE_CODE;
					objZNTABLEMEntity.TABLE_NAME					= _Entity.TABLE_NAME;
					objZNTABLEMEntity.SECURITY_CODE1				= _Entity.SECURITY_CODE1;
					objZNTABLEMEntity.SECURITY_CODE2				= _Entity.SECURITY_CODE2;
					objZNTABLEMEntity.SECURITY_CODE3				= _Entity.SECURITY_CODE3;
					objZNTABLEMEntity.SECURITY_CODE4				= _Entity.SECURITY_CODE4;
					objZNTABLEMEntity.SECURITY_CODE5				= _Entity.SECURITY_CODE5;
					objZNTABLEMEntity.SECURITY_CODE6				= _Entity.SECURITY_CODE6;
					objZNTABLEMEntity.SECURITY_RIGHT				= _Entity.SECURITY_RIGHT;
					objZNTABLEMEntity.ACCESS_CODE1					= _Entity.ACCESS_CODE1;
					objZNTABLEMEntity.ACCESS_CODE2					= _Entity.ACCESS_CODE2;
					objZNTABLEMEntity.ACCESS_CODE3					= _Entity.ACCESS_CODE3;
					objZNTABLEMEntity.ACCESS_CODE4					= _Entity.ACCESS_CODE4;
					objZNTABLEMEntity.ACCESS_CODE5					= _Entity.ACCESS_CODE5;
					objZNTABLEMEntity.ACCESS_CODE6					= _Entity.ACCESS_CODE6;
					objZNTABLEMEntity.ACCESS_FM						= _Entity.ACCESS_FM;
					objZNTABLEMEntity.ACCESS_TO						= _Entity.ACCESS_TO;
					objZNTABLEMEntity.WHERE_CLAUSE					= _Entity.WHERE_CLAUSE;
					objZNTABLEMEntity.UPDATE_CODE1					= _Entity.UPDATE_CODE1;
					objZNTABLEMEntity.UPDATE_CODE2					= _Entity.UPDATE_CODE2;
					objZNTABLEMEntity.UPDATE_CODE3					= _Entity.UPDATE_CODE3;
					objZNTABLEMEntity.UPDATE_CODE4					= _Entity.UPDATE_CODE4;
					objZNTABLEMEntity.UPDATE_CODE5					= _Entity.UPDATE_CODE5;
					objZNTABLEMEntity.UPDATE_CODE6					= _Entity.UPDATE_CODE6;
					objZNTABLEMEntity.UPDATE_FM						= _Entity.UPDATE_FM;
					objZNTABLEMEntity.UPDATE_TO						= _Entity.UPDATE_TO;
					objZNTABLEMEntity.DELETE_CODE1					= _Entity.DELETE_CODE1;
					objZNTABLEMEntity.DELETE_CODE2					= _Entity.DELETE_CODE2;
					objZNTABLEMEntity.DELETE_CODE3					= _Entity.DELETE_CODE3;
					objZNTABLEMEntity.DELETE_CODE4					= _Entity.DELETE_CODE4;
					objZNTABLEMEntity.DELETE_CODE5					= _Entity.DELETE_CODE5;
					objZNTABLEMEntity.DELETE_CODE6					= _Entity.DELETE_CODE6;
					objZNTABLEMEntity.DELETE_FM						= _Entity.DELETE_FM;
					objZNTABLEMEntity.DELETE_TO						= _Entity.DELETE_TO;
					objZNTABLEMEntity.DATA_ACCESS					= _Entity.DATA_ACCESS;
					Trans.SaveChanges(objZNTABLEMEntity);
					
					_Entity.UZADD_DATE						= _Convert.ToDateTimeString(objZNTABLEMEntity.ZADD_DATE);
					_Entity.UZADD_USER						= objZNTABLEMEntity.ZADD_USER;
				
					_Entity.UZCHG_DATE						= _Convert.ToDateTimeString(objZNTABLEMEntity.ZCHG_DATE);
					_Entity.UZCHG_USER						= objZNTABLEMEntity.ZCHG_USER;				
					
					_Entity.USECURITY_CODE1					= objZNTABLEMEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2					= objZNTABLEMEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3					= objZNTABLEMEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4					= objZNTABLEMEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5					= objZNTABLEMEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6					= objZNTABLEMEntity.ZSECURITY_CODE6;
					
					_Entity.DATA_STATUS_CODE 				= "Verified";
				}
				else
				{	
					_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataNotFd",""));
				}
				
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataNotFd",""));
			}
			
			return _Entity;
		}
		
		/// <summary>
		/// Removes one record after the DELETE right check. Unlike Update, it does not call Verify
		/// or trim the keys, and it stops at the first missing key.
		/// </summary>
		public UID02603CE Delete(UID02603CE _Entity)
		{
			if(!_DocsPermission.AccessRight("UID02603C", ZZLOGON_ID, "DELETE") )
			{
				_Entity.Exceptions.Add(new LogisticException("UID02603C","NotDeleteRight",""));
				return _Entity;
			}
			
			_Entity.ATVT_CODE = "DELETE";
			if(_Entity.ROLE_CODE == "")
			{
				_Entity.Exceptions.Add(new LogisticException("ROLE_CODE","DataMiss",""));
				return _Entity;
			}
			if(_Entity.TABLE_NAME == "")
			{
				_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataMiss",""));
				return _Entity;
			}
			
			objRetrieveEntity    = new CriteriaRetrieve(typeof(ZNTABLEMEntity));
			objCondition	  = objRetrieveEntity.NewCondition() ;
			objCondition.Equals("ROLE_CODE",_Entity.ROLE_CODE);
			objCondition.Equals("TABLE_NAME",_Entity.TABLE_NAME);
			// The delete rules narrow the lookup, so a row outside the user's rights is reported
			// as DataNotFd instead of being deleted.
			_DataPermission.DeleteCondition(objCondition);
			
			EntityObject objEntityObject;				
			objEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
			if(objEntityObject != null)
			{			
				if(objEntityObject.Verified)
				{		
					Trans.DeleteEntity(objEntityObject);
				}
				else
				{			
					_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataNotFd",""));
					return _Entity;
				}
			}
			else
			{			
				_Entity.Exceptions.Add(new LogisticException("TABLE_NAME","DataNotFd",""));
			}
			return _Entity;	
		}


		
		
		/// <summary>
		/// Strips everything up to the first "." and then looks for a public instance property or
		/// field of that name, ignoring case. For example, "t.table_name" becomes "table_name" and
		/// matches TABLE_NAME. A name without a dot gives IndexOf -1, so Substring(0) keeps the
		/// whole name.
		/// </summary>
		private static bool IsEntityColumn(string name)
		{
			name = name.Substring(name.IndexOf('.') + 1);
			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
			return typeof(ZNTABLEMEntity).GetProperty(name, flags) != null
				|| typeof(ZNTABLEMEntity).GetField(name, flags) != null;
		}
		
		/// <summary>
		/// Dispatches custom actions by UDEF_CODE. Only SEARCH is handled, and any other code
		/// returns the entity unchanged.
		/// </summary>
		public UID02603CE UserDefine(XEventArgs objEventArgs ,UID02603CE _Entity)
		{
			switch(objEventArgs.UDEF_CODE  )
			{
				case "SEARCH" :
					_Entity = Search(objEventArgs, _Entity);
					break;
					
				default :
					break;
			}
			return _Entity;	
		}
		


	}
}
