using System;
using System.Collections.Generic;
using System.Linq;
using Welnenix.DataAccessLayer;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// One level of the A/R drill-down: its columns, its loaded rows (each data row holds one value
	/// per field plus the key; a summary row, if any, is last and has no key), the drilled rows
	/// and the sort order.
	/// </summary>
	public abstract class ResultList {
		public List<FieldDef> FieldDefs;
		public int BreadcrumbFieldIx;
		public string KeyFieldName;
		public string BreadcrumbLabel { get; }
		public bool GroupToBuckets { get; }
		public List<List<object>> Values { get; set; }
		public int[] DrilledIx { get; set; }
		public bool HasSummaryRow { get; set; }
		int SortFieldIx=-1;
		bool SortAscending=true;

		protected ResultList(string breadcrumbLabel,bool groupToBuckets) {
			BreadcrumbLabel=breadcrumbLabel;
			GroupToBuckets=groupToBuckets;
		}

		public abstract void RunQuery(DbStmt s,OptionModel options,string drilledFilters,bool preserveSortOrder);

		protected void ResetSortOrder(int fieldIx,bool ascending) {
			SortFieldIx=fieldIx;
			SortAscending=ascending;
		}

		/// <summary>
		/// "Last, First M", the middle initial only when present.
		/// </summary>
		protected static string MakeName(string last,string first,string middle) {
			string name=(last??"").Trim();
			if ((first??"").Trim()!="") name+=", "+first.Trim();
			if ((middle??"").Trim()!="") name+=" "+middle.Trim();
			return name;
		}

		public void ClearValues() {
			Values=null;
			DrilledIx=null;
		}

		int DataRowCount => Values==null ? 0 : Values.Count-(HasSummaryRow && Values.Count>0 ? 1 : 0);

		public object GetKeyValue(int ix) {
			if (KeyFieldName==null || ix<0 || ix>=DataRowCount) return null;
			var row=Values[ix];
			return row.Count>FieldDefs.Count ? row[FieldDefs.Count] : null;
		}

		public object GetKeyForIndex(int ix) => GetKeyValue(ix);

		public object[] GetKeysForIndices(int[] ix) => ix.Select(GetKeyValue).ToArray();

		public object[] GetDrilledKeys() => DrilledIx==null ? null : DrilledIx.Select(GetKeyValue).Where(k=>k!=null).ToArray();

		public int FindKey(object key) {
			if (key==null) return -1;
			for (int i=0;i<DataRowCount;i++)
				if (key.Equals(GetKeyValue(i))) return i;
			return -1;
		}

		public int GetIndexForKey(object key) => FindKey(key);

		/// <summary>
		/// Sorts the data rows by a field (the same field again reverses the order; -1 keeps the
		/// current order) and keeps the summary row last. DrilledIx is set to the rows of
		/// drilledKeys, or, without them, follows the rows it pointed at.
		/// </summary>
		public void Sort(int fieldIx,object[] drilledKeys=null) {
			if (Values==null) return;
			var keys=drilledKeys??GetDrilledKeys();
			if (fieldIx!=-1) {
				SortAscending=fieldIx==SortFieldIx ? !SortAscending : true;
				SortFieldIx=fieldIx;
			}
			if (SortFieldIx>=0 && SortFieldIx<FieldDefs.Count) {
				int n=DataRowCount;
				var rows=Values.Take(n).Select((row,i)=>new { row, i }).ToList();
				rows.Sort((a,b)=>{
					int c=CompareVals(a.row[SortFieldIx],b.row[SortFieldIx]);
					return c!=0 ? (SortAscending ? c : -c) : a.i.CompareTo(b.i);
				});
				Values=rows.Select(r=>r.row).Concat(Values.Skip(n)).ToList();
			}
			if (keys!=null) DrilledIx=keys.Select(FindKey).Where(i=>i!=-1).ToArray();
		}

		static int CompareVals(object a,object b) {
			if (a==null || a is DBNull) return b==null || b is DBNull ? 0 : -1;
			if (b==null || b is DBNull) return 1;
			if (a.GetType()==b.GetType() && a is IComparable) {
				if (a is string) return string.Compare((string)a,(string)b,StringComparison.CurrentCultureIgnoreCase);
				return ((IComparable)a).CompareTo(b);
			}
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
			return string.Compare(a.ToString(),b.ToString(),StringComparison.CurrentCultureIgnoreCase);
		}

		static bool IsNumber(object o) => o is int || o is long || o is short || o is byte || o is decimal || o is double || o is float;

		/// <summary>
		/// Group levels: the five aging buckets, their total and the billing counts, as
		/// placeholders the presenter fills per group.
		/// </summary>
		protected static IEnumerable<FieldDef> BucketFields(string[] bucketLabels) {
			for (int i=0;i<5;i++)
				yield return new FieldDef(FieldType.NumSum,bucketLabels[i]??"","*bucket"+(i+1),"C");
			yield return new FieldDef(FieldType.NumSum,"Balance","*buckettotal","C");
			yield return new FieldDef(FieldType.NumVal,"Billings","*totalbillingct");
			yield return new FieldDef(FieldType.NumVal,"Assigned","*assignedbillingct");
			yield return new FieldDef(FieldType.NumVal,"Unassigned","*unassignedbillingct");
		}

		/// <summary>
		/// Group levels: one row per work-table row of the user's aging, ordered by the key and
		/// the billing so groups and billings come adjacent, with the columns BucketCalculator
		/// and the billing counts read.
		/// </summary>
		protected void RunGroupQuery(DbStmt s,OptionModel options,string drilledFilters,string columns,string joins) {
			s.AddPar("user",MainPresenter.User);
			s.AddPar("caType",options.InsuranceAging ? "I" : "P");
			s.Open(
				"select "+columns+", w.[Billing Num], w.[Aging Bucket], w.[Balance], ca.[User Assigned]"+
				" from "+(options.InsuranceAging ? "WrkInsuranceAging" : "WrkPatientAging")+" w "+joins+
				" left join [Collection Assignmnt] ca on ca.[Billing] = w.[Billing Num] and ca.[Date Completed] is null and ca.[Balance Type] = @caType"+
				" where w.[User] = @user and w.[Row Deleted] in (0,1) "+(drilledFilters=="" ? "" : "and "+drilledFilters)+
				" order by w.["+KeyFieldName+"], w.[Billing Num]");
		}
	}
}
