/*
 * Handles the panel's requests for one ZNTABLEM row keyed by ROLE_CODE and TABLE_NAME. It sits
 * between the view object _UID02603CV, which holds the posted entity and the saved panel state,
 * and the manager _UID02603CM, which reads and writes the data. OnInit copies the database name,
 * event arguments and view status from the view into the base action. Process then opens a
 * writeable StreamContext, hands it to the manager, calls Initialize and runs base.Process. Each
 * handler passes the view's entity to the manager, takes the result back only on success, and
 * copies the returned exceptions to the view in every case. Render asks the view for its values
 * before writing HTML.
 */
using System;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	public class UID02603CUI : Ixlelin.Framework.Business.BaseAction
	{
        /// <summary>
        /// Tag passed to every ZZTrace call in the class, which marks this class's lines in the
        /// trace output.
        /// </summary>
        private const string ZFILE_NAME = "UID02603CC";
		private const string IXLELIN_EDITION = "MIN";
		
		#region ... Variables ...

        /// <summary>
        /// One instance serves the whole request. OnRetrieve and OnUserDef write UDEF_CODE and
        /// other values into it before calling the manager, so a later call in the same request
        /// sees whatever an earlier one left in it.
        /// </summary>
        private XEventArgs								_XEventArgs                     = new XEventArgs();
        private UID02603CM _UID02603CM                   = new UID02603CM();
        private WebLookup                               objWebLookup                    = new WebLookup();
        private WebOption								objWebOption					= new WebOption();

		private WebCellsPanel							oWebWxfPanel					= new WebCellsPanel();
        private ZZCaptions                              _Captions                       = new ZZCaptions();
		/// <summary>
		/// Holds the current entity, the panel state in ZZPanels and the exceptions shown to the
		/// user. Every handler reads from it and writes back to it.
		/// </summary>
		private UID02603CV _UID02603CV                   = new UID02603CV();

		#endregion

		#region ... Constructor ...

        public UID02603CUI()
        {
		}
		
		#endregion
		
		#region ... ControlHandler  ...

		/// <summary>
		/// Loads an entity for the panel, and cDefined_Code picks how the request is prepared.
		/// LOOKUP sets the search text and column, PICKUP takes the key from the posted event
		/// options, and ACTIVETAB restores saved panel state. Any other code, such as NEXT from
		/// OnDelete, goes straight to the manager with the view's entity as it is.
		/// </summary>
		public override void OnRetrieve(string cDefined_Code)
		{
            _XEventArgs.UDEF_CODE = cDefined_Code;

            UID02603CE objEntity = _UID02603CV.Entity;

			// The ZZPanels entries "lookup" and "column" are saved in each branch here, so that a
			// later ACTIVETAB request can restore the search.
			if(cDefined_Code == "LOOKUP")
			{
				if(_UID02603CV.ZZWebOption != "")
				{
					// A named column is searched directly, while ZZLOOKUP_ANY_COLUMN is expanded
					// below into a list of columns.
					if(_UID02603CV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
					{
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02603CV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02603CV.ZZWebOption;

                        _UID02603CV.ZZPanels["UID02603C", "lookup"] = _UID02603CV.ZZLookup;
                        _UID02603CV.ZZPanels["UID02603C", "column"] = _UID02603CV.ZZWebOption;
                    }
					else
					{
						// Builds a list with a semicolon before every name, such as
						// ";ZNTABLEM.ROLE_CODE;ZNTABLEM.TABLE_NAME;...", 27 columns in all. They
						// are the two key columns, the six SECURITY, ACCESS, UPDATE and DELETE
						// codes, and WHERE_CLAUSE. Numeric columns and DATA_ACCESS are not in it.
						string	cLOOKUPCOLUMN;	

						cLOOKUPCOLUMN		= "";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.ROLE_CODE";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.TABLE_NAME";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.SECURITY_CODE1";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.SECURITY_CODE2";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.SECURITY_CODE3";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.SECURITY_CODE4";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.SECURITY_CODE5";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.SECURITY_CODE6";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.ACCESS_CODE1";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.ACCESS_CODE2";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.ACCESS_CODE3";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.ACCESS_CODE4";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.ACCESS_CODE5";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.ACCESS_CODE6";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.WHERE_CLAUSE";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.UPDATE_CODE1";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.UPDATE_CODE2";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.UPDATE_CODE3";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.UPDATE_CODE4";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.UPDATE_CODE5";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.UPDATE_CODE6";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.DELETE_CODE1";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.DELETE_CODE2";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.DELETE_CODE3";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.DELETE_CODE4";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.DELETE_CODE5";
						cLOOKUPCOLUMN		= cLOOKUPCOLUMN + ";ZNTABLEM.DELETE_CODE6";
						
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02603CV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cLOOKUPCOLUMN;

                        _UID02603CV.ZZPanels["UID02603C", "lookup"] = _UID02603CV.ZZLookup;
                        // The marker is saved rather than the expanded list, so a value restored
                        // by ACTIVETAB brings a later LOOKUP back to this branch.
                        _UID02603CV.ZZPanels["UID02603C", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
				else
				{
                    // With no column chosen, the search uses TABLE_NAME, but the empty ZZWebOption
                    // is what gets saved. Once restored it is still empty and leads here again.
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02603CV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "TABLE_NAME";

                    _UID02603CV.ZZPanels["UID02603C", "lookup"] = _UID02603CV.ZZLookup;
                    _UID02603CV.ZZPanels["UID02603C", "column"] = _UID02603CV.ZZWebOption;
                }
            }
			else if(cDefined_Code == "PICKUP")
			{
				// Reads the key from ZZEventOpts with '|' between pairs, '=' between name and
				// value, and DecodeBase64 set. This is the layout the entity's PK_DATA builds.
				// Only ROLE_CODE and TABLE_NAME are copied into the entity.
				Spliter	objSpliter	= new Spliter(_UID02603CV.ZZEventOpts);

				objSpliter.Separator	= '|';
				objSpliter.Separatorb	= '=';
				objSpliter.DecodeBase64	= true;
				objSpliter.Split();
				
				objEntity.ROLE_CODE	= objSpliter["ROLE_CODE"];
				objEntity.TABLE_NAME	= objSpliter["TABLE_NAME"];
			}
			else if(cDefined_Code == "ACTIVETAB")
			{
				// Restores the search saved by an earlier LOOKUP, together with the stage and the
				// view status.
				_UID02603CV.ZZLookup			= _UID02603CV.ZZPanels["UID02603C", "lookup"];
				_UID02603CV.ZZWebOption			= _UID02603CV.ZZPanels["UID02603C", "column"];
				_UID02603CV.ZZEventStage		= _UID02603CV.ZZPanels["UID02603C", "stage"];

                oWebWxfPanel.VIEW_STATUS = _UID02603CV.ZZPanels.getVContexts("UID02603C", "view_status");
            
				// ROLE_CODE comes from panel UID02603A's saved XROLE_CODE, while TABLE_NAME keeps
				// whatever the view's entity already holds.
				objEntity.ROLE_CODE	= _UID02603CV.ZZPanels["UID02603A", "XROLE_CODE"];
				
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 " );  
			UID02603CE	tEntity;

			// The manager also receives the event arguments, so it sees UDEF_CODE and any lookup
			// data set above.
			tEntity	= _UID02603CM.Retrieves(_XEventArgs,objEntity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + tEntity.DATA_STATUS_CODE);

            foreach (LogisticException ex in tEntity.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + ex.Name + " - " + ex.Logistic + " - " + ex.Refx);  

            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + tEntity.Exceptions.Count);  

            
            ZZTrace.Debug(ZFILE_NAME, tEntity.ROLE_CODE );
            ZZTrace.Debug(ZFILE_NAME, tEntity.TABLE_NAME );

            
            // In both branches the view's entity is replaced only when the manager marks the
            // result Verified. The entity's own default is Unproven, so a result left unmarked
            // keeps the old entity on screen.
            if(cDefined_Code == "LOOKUP")
			{
                if (tEntity.DATA_STATUS_CODE == "Verified")
                {
                    _UID02603CV.Entity = tEntity;

                    _UID02603CV.ZZVIEW_STATUS_CODE = _UID02603CV.ZZEventStatus;
                    _UID02603CV.ZZVIEW_STAGEU_CODE = _UID02603CV.ZZEventStage;  
                }

            }


			else
			{
                if (tEntity.DATA_STATUS_CODE == "Verified")
                {
                    _UID02603CV.Entity = tEntity;

                    _UID02603CV.ZZVIEW_STATUS_CODE = _UID02603CV.ZZEventStatus;
                    _UID02603CV.ZZVIEW_STAGEU_CODE = _UID02603CV.ZZEventStage;  
                }

            }

            
            _UID02603CV.Exceptions		= tEntity.Exceptions;

		}

		/// <summary>
		/// Asks the manager for a default built from the current entity. When there are no
		/// exceptions, the transaction is committed before the view takes the result.
		/// </summary>
		public override void OnDefault()
		{
			UID02603CE	tEntity;

			tEntity	= _UID02603CM.Default(_UID02603CV.Entity);

			if(tEntity.Exceptions.Count == 0)
			{
                base.Trans.Commit();

                _UID02603CV.Entity = tEntity;

                _UID02603CV.ZZVIEW_STATUS_CODE = _UID02603CV.ZZEventStatus;
                _UID02603CV.ZZVIEW_STAGEU_CODE = _UID02603CV.ZZEventStage;
            }
            _UID02603CV.Exceptions = tEntity.Exceptions;

		}

		/// <summary>
		/// Follows the same steps as OnDefault using the manager's Update, plus trace lines for the
		/// status and for each exception.
		/// </summary>
		public override void OnUpdate()
		{
			UID02603CE	tEntity;

			tEntity	= _UID02603CM.Update(_UID02603CV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + tEntity.DATA_STATUS_CODE);

            foreach (LogisticException ex in tEntity.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + ex.Name + " - " + ex.Logistic + " - " + ex.Refx);  

            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + tEntity.Exceptions.Count);

            if (tEntity.Exceptions.Count == 0)
			{
                base.Trans.Commit();

                _UID02603CV.Entity = tEntity;

                _UID02603CV.ZZVIEW_STATUS_CODE = _UID02603CV.ZZEventStatus;
                _UID02603CV.ZZVIEW_STAGEU_CODE = _UID02603CV.ZZEventStage;
            }
            _UID02603CV.Exceptions = tEntity.Exceptions;
		}

        /// <summary>
        /// Follows the same steps as OnUpdate using the manager's AddNew.
        /// </summary>
        public override void OnAddNew()
		{
			UID02603CE	tEntity;

			tEntity	= _UID02603CM.AddNew(_UID02603CV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + tEntity.DATA_STATUS_CODE);

            foreach (LogisticException ex in tEntity.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + ex.Name + " - " + ex.Logistic + " - " + ex.Refx);  

            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + tEntity.Exceptions.Count);

            if (tEntity.Exceptions.Count == 0)
			{
                base.Trans.Commit();

                _UID02603CV.Entity = tEntity;

                _UID02603CV.ZZVIEW_STATUS_CODE = _UID02603CV.ZZEventStatus;
                _UID02603CV.ZZVIEW_STAGEU_CODE = _UID02603CV.ZZEventStage;
            }
            _UID02603CV.Exceptions = tEntity.Exceptions;
		}

		/// <summary>
		/// After a successful delete and commit, the view reloads through OnRetrieve("NEXT"). NEXT
		/// matches no branch there, so the manager gets the view's entity as it stands, and the
		/// view keeps that entity unless the result is Verified.
		/// </summary>
		public override void OnDelete()
		{
			UID02603CE	tEntity;

			tEntity	= _UID02603CM.Delete(_UID02603CV.Entity);

			if(tEntity.Exceptions.Count == 0)
			{
                base.Trans.Commit();

				OnRetrieve("NEXT");

                // These are set after the reload, so they are the last values written whatever
                // OnRetrieve did.
                _UID02603CV.ZZVIEW_STATUS_CODE = _UID02603CV.ZZEventStatus;
                _UID02603CV.ZZVIEW_STAGEU_CODE = _UID02603CV.ZZEventStage;
			}
			_UID02603CV.Exceptions		= tEntity.Exceptions;
		}

		/// <summary>
		/// Passes the action, the defined code, the current view status and the sender name
		/// UID02603C to UserDefine. Unlike the other changing handlers it never commits; when there
		/// are no exceptions it only adopts the result.
		/// </summary>
		public override void OnUserDef(string cAction_Code,string cDefined_Code)
		{
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID02603CV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID02603C";
            

            UID02603CE	tEntity;

			tEntity	= _UID02603CM.UserDefine(_XEventArgs,_UID02603CV.Entity);

			if(tEntity.Exceptions.Count == 0)
			{
                _UID02603CV.Entity = tEntity;

                _UID02603CV.ZZVIEW_STATUS_CODE = _UID02603CV.ZZEventStatus;
                _UID02603CV.ZZVIEW_STAGEU_CODE = _UID02603CV.ZZEventStage;


                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            
			}
			_UID02603CV.Exceptions		= tEntity.Exceptions;
		}

		/// <summary>
		/// The order of steps matters here. The context must exist and be given to the manager,
		/// along with ZZLiveBlock, before Initialize and base.Process run. The handlers in this
		/// class call base.Trans.Commit on the context opened here.
		/// </summary>
		public override void Process()
		{
			try
			{
				base.Trans		        = new StreamContext(base.DbName);
                base.Trans.Writeable    = true;
                _UID02603CM.Trans        = base.Trans;

                _UID02603CM.ZZLiveBlock = _UID02603CV.ZZLiveBlock;

                _UID02603CM.Initialize();

				base.Process();
				
                ZZTrace.Debug(ZFILE_NAME, "Process");
		    }

			catch(LogisticException err)
			{
                // Business exceptions are shown to the user as they are; other exceptions by their message.
                _UID02603CV.Exceptions.Add(err);
				ZZTrace.Error(ZFILE_NAME, err);
				
				// A failed rollback is logged and kept from leaving Process, so the error already
				// added to the view stays the one the user sees.
				try
				{
                    base.Trans.RollBack();
                }
				catch(Exception err1)
				{
					ZZTrace.Error(ZFILE_NAME, err1);
				}
			}
			
			catch(Exception err)
			{
				// Wraps the error with UID02603C as sender and an empty third argument, so the
				// view's list holds only LogisticException.
				_UID02603CV.Exceptions.Add(new LogisticException("UID02603C", err.Message, ""));
				ZZTrace.Error(ZFILE_NAME,err);
				
				// Here a failed rollback is dropped without a trace line, unlike in the branch
				// above.
				try
				{
                    base.Trans.RollBack();
                }
				catch(Exception)
				{
				}
			}
			
			finally
			{
                // Runs on success and on failure alike, and closes the context Process opened.
                base.Trans.Close();

                ZZTrace.Debug(ZFILE_NAME, "Finally");
        
			}
		}

		/// <summary>
		/// The view loads from the HTTP context first, because DbName, the event arguments, the
		/// view status and the logon id are all read from it afterward. Process later opens its
		/// context on the DbName set here.
		/// </summary>
		public override void OnInit(HttpContext objHttpContext)
		{
            _UID02603CV.OnInit(objHttpContext);
            base.DbName = _UID02603CV.DbName;
            base.ZZEventArgs = _UID02603CV.ZZEventArgs;
            base.ZZVIEW_STATUS_CODE = _UID02603CV.ZZVIEW_STATUS_CODE;

            _UID02603CM.ZZLOGON_ID = _UID02603CV.ZZLOGON_ID;

            _UID02603CV.setValue();
		}

		/// <summary>
		/// getValue runs before the view renders.
		/// </summary>
		public override void Render(HtmlTextWriter objTextWriter)
		{
			_UID02603CV.getValue();
            _UID02603CV.Render(objTextWriter);
        }
		
		#endregion
		
		#region ... Server Panel ...

		#endregion
	} 
}
