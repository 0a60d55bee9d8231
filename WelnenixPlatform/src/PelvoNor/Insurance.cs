/*
 * Reads insurance records and writes back their diagnosis code set and override date in one
 * transaction. EnumAll streams rows ordered by Code through NewFromStmt; UpdateCodeSets builds one
 * update per record on a single statement and commits only after all succeed. A timeout is
 * reported as false instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Welnenix.DataAccessLayer;

namespace PelvoNor {
	public class Insurance {
		public string Code;             //Insurance.Code
		public string Name;             //Insurance.Name
		public int Type;                //Insurance.Type
		public string CodeSet;          //Insurance.DiagnosisCodeSet
		public DateTime CodeSetOvrDt;
		public Insurance(string code, string name, int type, string codeSet, DateTime codeSetOvrDt) {
			Code = code; Name = name; Type = type; CodeSet = codeSet; CodeSetOvrDt = codeSetOvrDt;
		}

		#region static functions

		public static IEnumerable<Insurance> EnumAll() {
			using (WelnenixCon con = new WelnenixCon()) {
				using (DbStmt s = con.OpenStmt("select i.* from Insurance i order by Code")) {
					while (s.Read())
						yield return NewFromStmt(s);
				}
			}
		}

		protected static Insurance NewFromStmt(DbStmt s) {
			// A null override date reads back as DateTime.MinValue.
			return new Insurance(s.S("Code"), s.S("Name"), s.I("Type"), s.S("DiagnosisCodeSet"), s.T("DiagnosisCodeSetOverrideDate", DateTime.MinValue));
		}

		public static bool UpdateCodeSets(IEnumerable<Insurance> recs, bool doCodeSet, bool doOvrDt) {
			// With neither column chosen there is nothing to write, so it returns true without
			// opening a connection.
			if (!doCodeSet && !doOvrDt)
				return true;

			using (WelnenixCon con = new WelnenixCon())
			using (DbTran t = new DbTran(con))
			using (DbStmt s = con.NewStmt()) {
				s.SetTimeout(3);
				try {
					StringBuilder sql = new StringBuilder();

					foreach (Insurance rec in recs) {
						// Clearing the builder lets one instance serve every record.
						sql.Length = 0;
						sql.Append("update Insurance set ");

						if (doCodeSet) {
							sql.Append("DiagnosisCodeSet=@codeSet");
							s.AddPar("codeSet", rec.CodeSet);
						}
						if (doOvrDt) {
							if (doCodeSet)
								sql.Append(',');
							sql.Append("DiagnosisCodeSetOverrideDate=@ovrDt");
							// DateTime.MinValue is written as null, matching how NewFromStmt reads
							// a null date.
							s.AddPar("ovrDt", rec.CodeSetOvrDt == DateTime.MinValue ? null : (object)rec.CodeSetOvrDt);
						}

						sql.AppendFormat(" where Code=@code");
						s.AddPar("code", rec.Code);
						s.Exec(sql.ToString());
					}

					// The commit runs only after every record's update; an exception leaves before
					// this line.
					t.End(true);

				} catch (System.Data.SqlClient.SqlException e) {
					// A timeout is detected by the message text; any other SQL error propagates.
					if (e.Message.ToLower().Contains("timeout"))
						return false;
					throw;
				}
			}
			return true;
		}

		#endregion
	}
}
