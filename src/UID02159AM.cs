/*
 * Business logic behind a user panel for account records in the ACCDTBM table, keyed by COMP_CODE
 * and ACC_CODE. It checks input, fills defaults, runs a configurable grid search, steps through
 * records, and adds, updates or deletes rows. Initialize must run once the base class has
 * ZZLiveBlock, Trans and ZZLOGON_ID, because that is the only place the helper objects receive
 * them. Search, Retrieves, AddNew, Update and Delete first check a document right through
 * _DocsPermission. Every method reports problems by adding LogisticException entries to the
 * entity's Exceptions list and returning the same entity instead of throwing.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Ixlelin.Entity;

/// <summary>
/// UID02159AM
/// </summary>
namespace Ixlelin.UserPanel {
	/// <summary>
	/// UID02159AM
	/// </summary>
	public class UID02159AM : BLogic {

		/// <summary>
		/// Used as the source tag for the ZZTrace.Debug calls in Retrieves.
		/// </summary>
		private const string ZFILE_NAME = "UID02159AM";
		private const string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// These query objects are shared by every method and replaced on each lookup. Retrieves
		/// declares its own local objRetrieveEntity but still assigns the shared objCondition.
		/// </summary>
		private CriteriaRetrieve objRetrieveEntity = null;
		private List<EntityObject> objEntityContainer = null;
		private Condition objCondition = null;

		private ZZDefault objDefault = new ZZDefault();
		/// <summary>
		/// TABLE_NAME on this helper is mutable state. Verify switches it to ZNCOMPTM and back to
		/// ACCDTBM, and the later AccessCondition, UpdateCondition and DeleteCondition calls use
		/// whatever value is left.
		/// </summary>
		private ZZDataPermission _DataPermission = new ZZDataPermission();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		private ZZSetting _Setting = new ZZSetting();
		private XConvert _Convert = new XConvert();

		/// <summary>
		/// UID02159AM
		/// </summary>
		public UID02159AM() : base() {
			// Set in the constructor so objDefault already carries the panel code before Default
			// is called.
			objDefault.UID_CODE = "UID02159A";
		}

		/// <summary>
		/// Initialize
		/// </summary>
		public void Initialize() {
			// The helpers are created empty by their field initializers and get the shared
			// transaction, context and logon id only here.
			objDefault.ZZLiveBlock = ZZLiveBlock;
			objDefault.Trans = Trans;
			objDefault.ZZLOGON_ID = ZZLOGON_ID;

			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;

			_DataPermission.ZZLiveBlock = ZZLiveBlock;
			_DataPermission.Trans = Trans;
			_DataPermission.TABLE_NAME = "ACCDTBM";
			_DataPermission.ZZLOGON_ID = ZZLOGON_ID;

			// Works out the data access rights for ACCDTBM once at start-up. AddNew runs this
			// again before it reads ACCESS_AUTH.
			_DataPermission.DataAccessRight();

			_DocsPermission.ZZLiveBlock = ZZLiveBlock;
			_DocsPermission.Trans = Trans;

			_Setting.ZZLOGON_ID = ZZLOGON_ID;
			_Setting.Trans = Trans;
		}

		/// <summary>
		/// 資料驗證
		/// </summary>
		/// <returns>UID02159AE</returns>
		/// <param name="_Entity">UID02159AE</param>
		public UID02159AE Verify(UID02159AE _Entity) {

			// Trim is called before the emptiness checks, so a code made only of spaces counts as
			// missing. Both codes must be non-null, or Trim throws.
			_Entity.COMP_CODE = _Entity.COMP_CODE.Trim();
			_Entity.ACC_CODE = _Entity.ACC_CODE.Trim();

			/*column_name*/
			if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.COMP_CODE)) {
				// Missing fields are collected without returning early, so one call reports every
				// missing field together.
				_Entity.Exceptions.Add(new LogisticException("COMP_CODE","DataMiss",""));
			}

			if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.ACC_CODE)) {
				_Entity.Exceptions.Add(new LogisticException("ACC_CODE","DataMiss",""));
			}

			if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.ACC_NAME01)) {
				_Entity.Exceptions.Add(new LogisticException("ACC_NAME01","DataMiss",""));
			}

			if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.ABBR_NAME)) {
				_Entity.Exceptions.Add(new LogisticException("ABBR_NAME","DataMiss",""));
			}

			/*column_verify: IS.PARENT*/
			if (!Dot.StreamObject.Util.IsNullOrEmpty(_Entity.COMP_CODE)) {

				// The lookup runs only when COMP_CODE is present, so a missing code gets DataMiss
				// but never DataNotFd as well.
				objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCOMPTMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("COMP_CODE",_Entity.COMP_CODE);
				// Switches the permission table so the company lookup is filtered by the company
				// table's rules instead of the account table's.
				_DataPermission.TABLE_NAME = "ZNCOMPTM";
				_DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

				if (objEntityContainer.Count == 0) {
					_Entity.Exceptions.Add(new LogisticException("COMP_CODE","DataNotFd",_Entity.COMP_CODE));
				} else {
					ZNCOMPTMEntity znComptmEntity = (ZNCOMPTMEntity)objEntityContainer[0];
					// A row that comes back but is not Verified is treated the same as no row.
					if (znComptmEntity.Verified) {
						// Copies the stored company code back onto the entity.
						_Entity.COMP_CODE = znComptmEntity.COMP_CODE;
					} else {
						_Entity.Exceptions.Add(new LogisticException("COMP_CODE","DataNotFd",_Entity.COMP_CODE));
					}
				}
				
			}

			/*column_verify: IS.CHILD*/
			if (!Dot.StreamObject.Util.IsNullOrEmpty(_Entity.PARENT_ACC_CODE)) {

				// PARENT_ACC_CODE is optional, and an empty value skips this check. The match is
				// on ACC_CODE alone, with no COMP_CODE condition.
				objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("ACC_CODE",_Entity.PARENT_ACC_CODE);
				// Restores ACCDTBM as the permission table, which Retrieves, Update and Delete
				// then rely on.
				_DataPermission.TABLE_NAME = "ACCDTBM";
				_DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

				if (objEntityContainer.Count == 0) {
					_Entity.Exceptions.Add(new LogisticException("PARENT_ACC_CODE","DataNotFd",_Entity.PARENT_ACC_CODE));
				} else {
					ACCDTBMEntity accDtbmEntity = (ACCDTBMEntity)objEntityContainer[0];
					if (accDtbmEntity.Verified) {
						_Entity.PARENT_ACC_CODE = accDtbmEntity.ACC_CODE;
					} else {
						_Entity.Exceptions.Add(new LogisticException("PARENT_ACC_CODE","DataNotFd",_Entity.PARENT_ACC_CODE));
					}
				}
				
			}


			// The same instance comes back, carrying the trimmed codes and any exceptions it
			// collected.
			return _Entity;

		}

		/// <summary>
		/// 資料驗證
		/// </summary>
		/// <returns>UID02159AE</returns>
		/// <param name="_Entitys">List(UID02159AE)</param>
		public List<UID02159AE> Verify(List<UID02159AE> _Entitys) {
			// Builds a new list holding the same entity instances, each passed through Verify in
			// order. An empty input gives an empty list.
			List<UID02159AE> pUID02159AEs = new List<UID02159AE>();
			foreach (UID02159AE uid02159aEntity in _Entitys) {
				pUID02159AEs.Add(this.Verify(uid02159aEntity));
			}
			return pUID02159AEs;
		}

		/// <summary>
		/// 初值設定
		/// </summary>
		/// <returns>UID02159AE</returns>
		/// <param name="_Entity">UID02159AE</param>
		public UID02159AE Default(UID02159AE _Entity) {

			/*column_default*/
			_Entity.COMP_CODE = objDefault.getDefault("COMP_CODE", _Entity.COMP_CODE);
			// Each field goes through getDefault together with its current value, which lets
			// objDefault decide whether to keep it or replace it.
			_Entity.ACC_CODE = objDefault.getDefault("ACC_CODE", _Entity.ACC_CODE);
			_Entity.ACC_NAME01 = objDefault.getDefault("ACC_NAME01", _Entity.ACC_NAME01);
			_Entity.ABBR_NAME = objDefault.getDefault("ABBR_NAME", _Entity.ABBR_NAME);
			_Entity.ACC_TP_CODE = objDefault.getDefault("ACC_TP_CODE", _Entity.ACC_TP_CODE);
			_Entity.SIGN_CODE = objDefault.getDefault("SIGN_CODE", _Entity.SIGN_CODE);
			_Entity.ACC_DT_BIT = objDefault.getDefault("ACC_DT_BIT", _Entity.ACC_DT_BIT);
			_Entity.INACTIVE_BIT = objDefault.getDefault("INACTIVE_BIT", _Entity.INACTIVE_BIT);
			_Entity.CASH_FLOW_CLASS = objDefault.getDefault("CASH_FLOW_CLASS", _Entity.CASH_FLOW_CLASS);
			_Entity.PARENT_ACC_CODE = objDefault.getDefault("PARENT_ACC_CODE", _Entity.PARENT_ACC_CODE);

			return _Entity;

		}

		/// <summary>
		/// 初值設定
		/// </summary>
		/// <returns>List(UID02159AE)</returns>
		/// <param name="_Entitys">List(UID02159AE)</param>
		public List<UID02159AE> Default(List<UID02159AE> _Entitys) {
			// Builds a new list holding the same instances in order, each passed through Default.
			List<UID02159AE> pUID02159AEs = new List<UID02159AE>();
			foreach (UID02159AE uid02159aEntity in _Entitys) {
				pUID02159AEs.Add(this.Default(uid02159aEntity));
			}
			return pUID02159AEs;
		}

		/// <summary>
		/// Search
		/// </summary>
		/// <returns>UID02159AE</returns>
		/// <param name="_Entity">UID02159AE</param>
		public UID02159AE Search(XEventArgs objEventArgs,UID02159AE _Entity) {
			// Without the ACCESS right, the grid is not built and _Entity.Wxf is left as it was.
			if (!_DocsPermission.AccessRight("UID02159A", ZZLOGON_ID, "ACCESS")) {
				_Entity.Exceptions.Add(new LogisticException("UID02159A", "NotAccessRight",""));
				return _Entity;
			}

			ZZSQLStatement oZZSQLStatement = new ZZSQLStatement();
			oZZSQLStatement.Trans = this.Trans;
			oZZSQLStatement.UID_CODE = "UID02159A";
			oZZSQLStatement.ZZLiveBlock = this.ZZLiveBlock;
			// Asks for one row more than the caller's Top, so a Top of 50 gives a Restrict of 51.
			oZZSQLStatement.Restrict = (objEventArgs.Top + 1);
			oZZSQLStatement.Process("QID02159A");
			ZZQLite oZZQLite = oZZSQLStatement.oZZQLite;
			// Adds up to three filters, each a T/V pair taken from the event data.
			oZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
			oZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
			oZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
			oZZQLite.Make();
			QueryRows queryRows = new QueryRows(Trans);
			queryRows.CommandText = oZZQLite.SQLStatement;
			queryRows.Top = oZZSQLStatement.Restrict;
			queryRows.Open();

			Wxf wxf = new Wxf();

			wxf.XDeclareStart();
			// Columns are declared in the AttributeMappings order, which is also the order the row
			// loop reads queryRows by index.
			foreach(AttributeMapping attributeMapping in oZZQLite.AttributeMappings) {
				wxf.XDeclare(attributeMapping);
			}
			wxf.XDeclareFinal();

			ZZCOLUMN pZZCOLUMN = new ZZCOLUMN();
			pZZCOLUMN.Trans = this.Trans;

			string l_PK_DATA;
			// The loop's step part stores the row's key string, commits the row with Update and
			// then advances. Every row is therefore finished before the next AddNew, and an empty
			// result adds no rows.
			for (; !queryRows.EOF; wxf.PK_DATA = l_PK_DATA, wxf.Update(), queryRows.MoveNext()) {

				l_PK_DATA = "";
				wxf.AddNew();
				int columnIndex = 0;
				foreach(AttributeMapping attributeMapping in oZZQLite.AttributeMappings) {
					object q_DATA = queryRows[columnIndex];
					wxf[attributeMapping.Name] = q_DATA;
					// Loads the column's metadata so PK_COLUMN_BIT tells whether this column
					// belongs to the primary key.
					pZZCOLUMN.getDefault(attributeMapping.TableName, attributeMapping.ColumnName);
					if (pZZCOLUMN.PK_COLUMN_BIT) {
						if (l_PK_DATA != "") {
							l_PK_DATA = l_PK_DATA + "|";
						}
						// Each key column becomes the Base64 of "COLUMN=value", joined with '|'.
						// For example, key columns COMP_CODE=01 and ACC_CODE=1101 give
						// Base64("COMP_CODE=01") + "|" + Base64("ACC_CODE=1101").
						l_PK_DATA = l_PK_DATA + ZZGeneral.Base64Encoder(attributeMapping.ColumnName + "=" + q_DATA);
					}
					columnIndex++;
				}
			}
			queryRows.Close();

			// The results go back to the caller through the entity's Wxf property, not through the
			// return value itself.
			_Entity.Wxf = wxf;

			return _Entity;

		}

		/// <summary>
		/// Retrieves
		/// </summary>
		/// <returns>UID02159AE</returns>
		/// <param name="_Entity">UID02159AE</param>
		public UID02159AE Retrieves(XEventArgs objEventArgs,UID02159AE _Entity) {
			if (!_DocsPermission.AccessRight("UID02159A", ZZLOGON_ID, "ACCESS")) {
				_Entity.Exceptions.Add(new LogisticException("UID02159A", "NotAccessRight",""));
				return _Entity;
			}

			// This local variable hides the shared field for the rest of the method.
			CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
			objRetrieveEntity.Top = objEventArgs.Top;
			objCondition = objRetrieveEntity.NewCondition();

			// The configured sort direction. Each navigation mode below either keeps it or flips
			// it.
			bool bcAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");
			switch (objEventArgs.UDEF_CODE) {
				case "FIRST":
					objRetrieveEntity.OrderBy("ACC_CODE",bcAsc);
					break;
				case "LAST":
					// LAST sorts in the reverse direction, so the first row returned is the final
					// record.
					objRetrieveEntity.OrderBy("ACC_CODE",!bcAsc);
					break;
				case "NEXT":
					// NEXT uses P_DATA as its cursor when it is set, and ACC_CODE otherwise. With
					// an ascending sort and ACC_CODE "1101", the query asks for ACC_CODE > "1101"
					// in ascending order, and the first row is the following record.
					if (_Entity.P_DATA == "") {
						if (bcAsc) {
							objCondition.GreaterThan("ACC_CODE", _Entity.ACC_CODE);
						} else {
							objCondition.LessThan("ACC_CODE", _Entity.ACC_CODE);
						}
					} else {
						if (bcAsc) {
							objCondition.GreaterThan("ACC_CODE", _Entity.P_DATA);
						} else {
							objCondition.LessThan("ACC_CODE", _Entity.P_DATA);
						}
					}
					objRetrieveEntity.OrderBy("ACC_CODE",bcAsc);
					break;
				case "PREV":
					// PREV flips both the comparison and the sort, so the first row is the closest
					// earlier record. Unlike NEXT, it ignores P_DATA.
					if (bcAsc) {
						objCondition.LessThan("ACC_CODE", _Entity.ACC_CODE);
					} else {
						objCondition.GreaterThan("ACC_CODE", _Entity.ACC_CODE);
					}
					objRetrieveEntity.OrderBy("ACC_CODE",!bcAsc);
					break;
				case "CANCEL":
					objRetrieveEntity.OrderBy("ACC_CODE",bcAsc);
					break;
				case "LOOKUP":
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...["+objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...["+objEventArgs.Data["LOOKUP_DATA"]);
					string lookupColumnName = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					string lookupData = objEventArgs.Data["LOOKUP_DATA"];
					// The extra ';' means a single name still splits into an array. "ACC_CODE"
					// becomes ["ACC_CODE", ""], and the loop visits both elements.
					lookupColumnName = lookupColumnName+";";
					string[] list = lookupColumnName.Split(';');
					for (int i=0;i<list.Length;i++) {
						string lName = list[i];
						// When the event data holds more than one entry, each name gets its own
						// nested condition from objCondition.NewCondition(). Otherwise the
						// expression is added straight to objCondition.
						if (objEventArgs.Data.Count>1) {
							Condition newCondition  = objCondition.NewCondition();
							newCondition.Expression(lName, lookupData);
						} else {
							objCondition.Expression(lName, lookupData);
						}
					}
					objRetrieveEntity.OrderBy("ACC_CODE", bcAsc);
					break;
				case "ACTIVETAB":
					// The key filters apply only to non-empty values. With both codes empty, the
					// query returns the first row in sort order.
					if (_Entity.COMP_CODE != "") {
						objCondition.Equals("COMP_CODE",_Entity.COMP_CODE);
					}
					if (_Entity.ACC_CODE != "") {
						objCondition.Equals("ACC_CODE",_Entity.ACC_CODE);
					}
					objRetrieveEntity.OrderBy("ACC_CODE",bcAsc);
					break;
				default:
					if (_Entity.COMP_CODE != "") {
						objCondition.Equals("COMP_CODE",_Entity.COMP_CODE);
					}
					if (_Entity.ACC_CODE != "") {
						objCondition.Equals("ACC_CODE",_Entity.ACC_CODE);
					}
					objRetrieveEntity.OrderBy("ACC_CODE",bcAsc);
					break;
			}
			// The data permission filter is added last, on top of whatever the chosen mode built.
			_DataPermission.AccessCondition(objCondition);
			List<ACCDTBMEntity> entitys = Trans.RetrieveEntitys<ACCDTBMEntity>(objRetrieveEntity);
			ZZTrace.Debug(ZFILE_NAME, "...123456..."+"["+entitys.Count);
			// When nothing is found, each mode ends its own way. NEXT reports DataEOF, PREV
			// reports DataBOF, FIRST and LAST report DataBlank, and LOOKUP and ACTIVETAB return
			// silently.
			if ((entitys.Count == 0) && (objEventArgs.UDEF_CODE == "NEXT")) {
				_Entity.Exceptions.Add(new LogisticException("ACC_CODE","DataEOF","DataEOF"));
				return _Entity;
			}
			if ((entitys.Count == 0) && (objEventArgs.UDEF_CODE == "PREV")) {
				_Entity.Exceptions.Add(new LogisticException("ACC_CODE","DataBOF","DataBOF"));
				return _Entity;
			}
			if ((entitys.Count == 0) && ((objEventArgs.UDEF_CODE == "FIRST") || (objEventArgs.UDEF_CODE == "LAST"))) {
				_Entity.Exceptions.Add(new LogisticException("ACC_CODE","DataBlank","DataBlank"));
				return _Entity;
			} 
			if ((entitys.Count == 0) && (objEventArgs.UDEF_CODE == "LOOKUP")) {
				return _Entity;
			} 
			if ((entitys.Count == 0) && (objEventArgs.UDEF_CODE == "ACTIVETAB")) {
				return _Entity;
			}

			// Any other mode with no row returns the entity unchanged, except CANCEL, which still
			// marks it Verified.
			if (entitys.Count == 0) {
				if (objEventArgs.UDEF_CODE == "CANCEL") {
					_Entity.DATA_STATUS_CODE = "Verified";
				}
				return _Entity;
			}

			// Only the first row is used, even when Top allows more.
			ACCDTBMEntity entity = entitys[0];
			ZZTrace.IXLELIN_DEBUG_LOG=true;
			_Entity.COMP_CODE = entity.COMP_CODE;
			_Entity.ACC_CODE = entity.ACC_CODE;
			_Entity.ACC_NAME01 = entity.ACC_NAME01;
			_Entity.ABBR_NAME = entity.ABBR_NAME;
			_Entity.ACC_TP_CODE = entity.ACC_TP_CODE;
			_Entity.SIGN_CODE = entity.SIGN_CODE;
			_Entity.ACC_DT_BIT = entity.ACC_DT_BIT;
			_Entity.INACTIVE_BIT = entity.INACTIVE_BIT;
			_Entity.CASH_FLOW_CLASS = entity.CASH_FLOW_CLASS;
			_Entity.PARENT_ACC_CODE = entity.PARENT_ACC_CODE;
			// Audit dates are turned into strings for the entity's display fields.
			_Entity.UZADD_DATE = _Convert.ToDateTimeString(entity.ZADD_DATE);
			_Entity.UZADD_USER = entity.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(entity.ZCHG_DATE);
			_Entity.UZCHG_USER = entity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = entity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = entity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = entity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = entity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = entity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = entity.ZSECURITY_CODE6;
			_Entity.DATA_STATUS_CODE = "Verified";
			return _Entity;

		}

		/// <summary>
		/// Add New
		/// </summary>
		/// <returns>UID02159AE</returns>
		/// <param name="_Entity">UID02159AE</param>
		public UID02159AE AddNew(UID02159AE _Entity) {

			if (!_DocsPermission.AccessRight("UID02159A", ZZLOGON_ID, "ADDNEW")) {
				_Entity.Exceptions.Add(new LogisticException("UID02159A", "NotAddnewRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "ADDNEW";
			// Verify trims the keys and checks that the company and parent exist, and any error
			// stops the insert.
			_Entity = Verify(_Entity);
			if (_Entity.Exceptions.Count > 0) {
				return _Entity;
			}

			// Only the key fields are set before RetrieveEntity. If the entity comes back
			// Verified, a row with that key already exists and the insert is refused with
			// DataExist.
			ACCDTBMEntity entity = new ACCDTBMEntity();
			ZZHDKeyLib num = new ZZHDKeyLib();
			num.Trans = this.Trans;
			entity.COMP_CODE = _Entity.COMP_CODE;
			entity.ACC_CODE = _Entity.ACC_CODE;
			Trans.RetrieveEntity(entity);
			if (entity.Verified) {
				_Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataExist", _Entity.ACC_CODE));
				return _Entity;
			}
			// Only the add audit fields are stamped. ZCHG_DATE and ZCHG_USER keep whatever the new
			// entity starts with.
			entity.ZADD_DATE = DateTime.Now;
			entity.ZADD_USER = ZZLOGON_ID;

			// Recomputes the rights for ACCDTBM so ACCESS_AUTH holds the security codes stamped
			// onto the new row.
			_DataPermission.TABLE_NAME = "ACCDTBM";
			_DataPermission.DataAccessRight();
			entity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			entity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			entity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			entity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			entity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			entity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			entity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

			_Entity.UZADD_DATE = _Convert.ToDateTimeString(entity.ZADD_DATE);
			_Entity.UZADD_USER = entity.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(entity.ZCHG_DATE);
			_Entity.UZCHG_USER = entity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = entity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = entity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = entity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = entity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = entity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = entity.ZSECURITY_CODE6;

			// The user-entered fields are copied onto the row after the audit and security fields,
			// and the keys are copied again.
			entity.COMP_CODE = _Entity.COMP_CODE;
			entity.ACC_CODE = _Entity.ACC_CODE;
			entity.ACC_NAME01 = _Entity.ACC_NAME01;
			entity.ABBR_NAME = _Entity.ABBR_NAME;
			entity.ACC_TP_CODE = _Entity.ACC_TP_CODE;
			entity.SIGN_CODE = _Entity.SIGN_CODE;
			entity.ACC_DT_BIT = _Entity.ACC_DT_BIT;
			entity.INACTIVE_BIT = _Entity.INACTIVE_BIT;
			entity.CASH_FLOW_CLASS = _Entity.CASH_FLOW_CLASS;
			entity.PARENT_ACC_CODE = _Entity.PARENT_ACC_CODE;

			Trans.SaveChanges(entity);
			// Verified on the returned entity marks a successful save.
			_Entity.DATA_STATUS_CODE = "Verified";
			return _Entity;

		}

		/// <summary>
		/// Update
		/// </summary>
		/// <returns>UID02159AE</returns>
		/// <param name="_Entity">UID02159AE</param>
		public UID02159AE Update(UID02159AE _Entity) {

			if (!_DocsPermission.AccessRight("UID02159A", ZZLOGON_ID, "UPDATE")) {
				_Entity.Exceptions.Add(new LogisticException("UID02159A", "NotUpdateRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "UPDATE";
			// These compare against "" before Verify trims. A code made only of spaces passes
			// here, and Verify's own check then reports it.
			if (_Entity.COMP_CODE=="") {
				_Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataMiss", ""));
			}
			if (_Entity.ACC_CODE=="") {
				_Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataMiss", ""));
			}
			_Entity = Verify(_Entity);
			if (_Entity.Exceptions.Count > 0) {
				return _Entity;
			}

			// Matches on both keys, and UpdateCondition limits the match to rows this user may
			// change.
			objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("COMP_CODE", _Entity.COMP_CODE);
			objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);
			_DataPermission.TABLE_NAME = "ACCDTBM";
			_DataPermission.UpdateCondition(objCondition);
			// Either no row or an unverified row gives DataNotFd with an empty detail.
			EntityObject entityObject = Trans.RetrieveEntity(objRetrieveEntity);
			if (entityObject != null) {
				ACCDTBMEntity entity = (ACCDTBMEntity)entityObject;
				if (entity.Verified) {
					// Only the change audit fields are set. ZADD_DATE, ZADD_USER and the security
					// codes keep their stored values.
					entity.ZCHG_DATE = DateTime.Now;
					entity.ZCHG_USER = ZZLOGON_ID;
					entity.COMP_CODE = _Entity.COMP_CODE;
					entity.ACC_CODE = _Entity.ACC_CODE;
					entity.ACC_NAME01 = _Entity.ACC_NAME01;
					entity.ABBR_NAME = _Entity.ABBR_NAME;
					entity.ACC_TP_CODE = _Entity.ACC_TP_CODE;
					entity.SIGN_CODE = _Entity.SIGN_CODE;
					entity.ACC_DT_BIT = _Entity.ACC_DT_BIT;
					entity.INACTIVE_BIT = _Entity.INACTIVE_BIT;
					entity.CASH_FLOW_CLASS = _Entity.CASH_FLOW_CLASS;
					entity.PARENT_ACC_CODE = _Entity.PARENT_ACC_CODE;
					// Saves first, then copies the stored audit and security values back onto the
					// entity.
					Trans.SaveChanges(entity);
					_Entity.UZADD_DATE = _Convert.ToDateTimeString(entity.ZADD_DATE);
					_Entity.UZADD_USER = entity.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(entity.ZCHG_DATE);
					_Entity.UZCHG_USER = entity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = entity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = entity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = entity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = entity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = entity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = entity.ZSECURITY_CODE6;
					_Entity.DATA_STATUS_CODE = "Verified";
				} else {
					_Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataNotFd", ""));
				}
			} else {
				_Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataNotFd", ""));
			}

			return _Entity;

		}

		/// <summary>
		/// Delete
		/// </summary>
		/// <returns>UID02159AE</returns>
		/// <param name="_Entity">UID02159AE</param>
		public UID02159AE Delete(UID02159AE _Entity) {

			if (!_DocsPermission.AccessRight("UID02159A", ZZLOGON_ID, "DELETE")) {
				_Entity.Exceptions.Add(new LogisticException("UID02159A", "NotDeleteRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "DELETE";
			// Unlike Update, Delete returns on the first missing key, and it neither trims nor
			// calls Verify.
			if (_Entity.COMP_CODE == "")  {
				_Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataMiss", ""));
				return _Entity;
			}
			if (_Entity.ACC_CODE == "")  {
				_Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataMiss", ""));
				return _Entity;
			}
			
			objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("COMP_CODE", _Entity.COMP_CODE);
			objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);
			// TABLE_NAME is not set here, so this relies on the ACCDTBM value left by Initialize
			// or Verify.
			_DataPermission.DeleteCondition(objCondition);
			EntityObject entityObject = Trans.RetrieveEntity(objRetrieveEntity);
			if (entityObject != null) {
				if (entityObject.Verified) {
					// A successful delete adds no exception and leaves DATA_STATUS_CODE unchanged.
					Trans.DeleteEntity(entityObject);
				} else {
					_Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataNotFd", ""));
					return _Entity;
				}
			} else {
				_Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataNotFd", ""));
			}
			return _Entity;
		}

		/// <summary>
		/// UserDefine
		/// </summary>
		/// <returns>UID02159AE</returns>
		/// <param name="_Entity">UID02159AE</param>
		public UID02159AE UserDefine(XEventArgs objEventArgs,UID02159AE _Entity) {

			// Returns the entity untouched and ignores the event arguments.
			return _Entity;
		}



	}
}
