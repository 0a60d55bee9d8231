using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Welnenix.DataAccessLayer;

namespace PelvoNor {
	#region class Diagnosis

	public class Diagnosis {

		public string Code;              //Diagnosis Code, unique (see Insert)
		public string Desc;              //Diagnosis Description
		public string ICD9;              //ICD9 code
		public string ICD9Desc;          //ICD9 description
		public string ICD10;             //ICD10 code
		public string ICD10Desc;         //ICD10 description
		public int GraphicsCategory;     //Graphics Category

		///<summary>Create a new in memory Diagnosis object</summary>
		public Diagnosis(string code, string desc, string icd9, string icd9desc, string icd10, string icd10desc, int graphicsCategory) {
			Code = code;
			Desc = desc;
			ICD9 = icd9;
			ICD9Desc = icd9desc;
			ICD10 = icd10;
			ICD10Desc = icd10desc;
			GraphicsCategory = graphicsCategory;
		}


		#region Static Methods

		///<summary>Enumerate the diagnosis list by ICD9 or ICD10 code</summary>
		public static IEnumerable<Diagnosis> EnumByICD(DbCon con, string icd9, string icd10) {
			using (DbStmt s = con.NewStmt()) {
				StringBuilder sb = MakeICDQuery(s, icd9, icd10, false);
				sb.Append(" order by Code");

				s.Open(sb.ToString());
				while (s.Read())
					yield return NewFromStmt(s);
			}
		}

		public static Diagnosis FindFirstByICD(DbCon con, string icd9, string icd10) {
			using (DbStmt s = con.NewStmt()) {

				StringBuilder sb = MakeICDQuery(s, icd9, icd10, true);
				sb.Append(" order by Code");

				Diagnosis newDx = null;
				if (s.Open(sb.ToString())) {
					newDx = Diagnosis.NewFromStmt(s);
					s.Close();
				}
				return newDx;
			}
		}

		//build the select query for active diagnoses by ICD codes
		protected static StringBuilder MakeICDQuery(DbStmt s, string icd9, string icd10, bool firstOnly) {
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("select{0} d.* from Diagnosis d where Inactive = 0", firstOnly ? " top 1" : "");
			if (icd9 != null) {
				s.AddPar("icd9", icd9);
				sb.Append(" and ICD9 = @icd9");
			}
			if (icd10 != null) {
				s.AddPar("icd10", icd10);
				sb.Append(" and ICD10 = @icd10");
			}
			return sb;
		}

		//Create a new Diagnosis object from the current row of Select * from Diagnosis
		protected static Diagnosis NewFromStmt(DbStmt s) {
			return new Diagnosis(s.S("Code"), s.S("Description", ""), s.S("ICD9", ""), s.S("ICD9Description", ""), s.S("ICD10", ""), s.S("ICD10Description", ""), s.I("Graphics Category"));
		}

		#endregion

		#region Record Manipulation

		///<summary>
		///Update a diagnosis. 
		///Returns false if not found.
		///Throws Exceptions if any critical fields are wrong
		///</summary>
		public bool Update(DbCon con) {
			if ((Code ?? "") == "")
				throw new Exception(string.Format("Diagnosis:Update - Missing Code"));

			using (DbStmt s = con.NewStmt()) {
				string sql = SetupStmt(s, false);
				return s.Exec(sql) > 0;		//false if diagnosis not found
			}
		}

		///<summary>
		///Insert a diagnosis to the database. 
		///Throws Exceptions if Code already exists and makeCodeUnique is false,
		///if no unique code can be made, or if any fields are invalid
		///</summary>
		public void Insert(DbCon con, bool makeCodeUnique) {
			if ((Code ?? "") == "")
				throw new Exception(string.Format("Diagnosis:Update - Missing Code"));

			using (DbStmt s = con.NewStmt()) {
				//suffix appended to the original code to make it unique
				string origCode = Code;
				string inc = "";

				//look for a unique code until one is found or the tried code is too long
				while (true) {
					try {
						string sql = SetupStmt(s, true);
						if (s.Exec(sql) > 0)
							return;
						//if not unique but unique code isn't requested, error
						if (!makeCodeUnique)
							throw new Exception(string.Format("Diagnosis code '{0}' already exists", Code));

					} catch (System.Data.SqlClient.SqlException e) {
						//rethrow if not Unique Error
						if (e.Number != 2627 || !makeCodeUnique)
							throw;
					}

					inc = IncAlphaString(inc);

					//stop when the code would exceed the length of the Code column
					if (origCode.Length + inc.Length > WelnenixCon.FldLen("Diagnosis", "Code", s)) {
						Code = origCode;
						throw new Exception(string.Format("Unable to create unique diagnosis code for '{0}'", Code));
					}

					Code = origCode + inc;
				}
			}
		}

		///<summary>
		///Add '1' to a base 26 letter string, changing Z's to A's and adding a new letter when carrying
		///"" => A, A => B, AZ => BA, ZZ => AAA
		///</summary>
		private static string IncAlphaString(string s) {
			if (string.IsNullOrEmpty(s))
				return "A";

			for (int i = s.Length - 1; i >= 0; i--) {
				char val = s[i];
				bool carry = val >= 'Z';
				if (carry) {
					val = 'A';
				} else {
					val++;
				}
				s = (i > 0 ? s.Substring(0, i) : "") + val + (i + 1 < s.Length ? s.Substring(i + 1) : "");

				//no carry to the next position, return
				if (!carry) {
					return s;
				}
			}

			//carry out of the highest position, add another letter
			return s + "A";
		}

		//create the parameterized query string for insert or update based on the class fields
		protected string SetupStmt(DbStmt s, bool isInsert) {

			string[] fldNames = { "Description", "ICD9", "ICD9Description", "ICD10", "ICD10Description", "Graphics Category" };
			object[] args = { Desc, ICD9, ICD9Desc, ICD10, ICD10Desc, GraphicsCategory };
			int descLen = WelnenixCon.FldLen("Diagnosis", "Description", s);	//truncate these fields on insert if too long
			int[] fldLens = { descLen, 0, descLen, 0, descLen, 0, 0 };		//0 => not truncated, no limit

			if (isInsert) {
				StringBuilder sb1 = new StringBuilder("insert into Diagnosis(Code,Inactive");
				StringBuilder sb2 = new StringBuilder(") select @code,0");

				s.AddPar("code", Code);

				for (int i = 0; i < fldNames.Length; i++) {
					//dbparm names cannot contain spaces
					string dbparm = fldNames[i].Replace(" ", "");
					sb1.AppendFormat(",[{0}]", fldNames[i]);
					sb2.AppendFormat(",@{0}", dbparm);
					object objVal = args[i];
					//truncate to the column length
					if (fldLens[i] > 0 && objVal != null && ((string)objVal).Length > fldLens[i])
						objVal = ((string)objVal).Substring(0, fldLens[i]);
					s.AddPar(dbparm, objVal);
				}

				sb2.Append(" where not exists(select * from Diagnosis where Code=@code)");

				return sb1.ToString() + sb2.ToString();

			} else {
				StringBuilder sb3 = new StringBuilder("update Diagnosis set");

				for (int i = 0; i < fldNames.Length; i++) {
					string dbparm = fldNames[i].Replace(" ", "");
					sb3.AppendFormat("{0}[{1}]=@{2}", (i == 0 ? "" : ","), fldNames[i], dbparm);
					s.AddPar(dbparm, args[i]);
				}
				sb3.AppendFormat(" where Code=@code");
				s.AddPar("code", Code);
				return sb3.ToString();
			}
		}


		#endregion

	}

	#endregion

}
