/*
 * Defines the result level that ages balances per responsible insurance: name and code columns
 * followed by the shared bucket columns, with rows grouped on [Responsible Insurance].
 */
using System.Collections.Generic;
using Welnenix.DataAccessLayer;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// The insurance aging per responsible insurance.
	/// </summary>
	public class InsuranceResultList : ResultList {
		public int InsCodeFieldIx;
		public InsuranceResultList(string[] bucketLabels) : base("Insurance",true) {
			FieldDefs=new List<FieldDef>() {
				new FieldDef(FieldType.Text,"Insurance","Name"),
				new FieldDef(FieldType.Text,"Code","Responsible Insurance"),
			};
			FieldDefs.AddRange(BucketFields(bucketLabels));
			BreadcrumbFieldIx=0;
			KeyFieldName="Responsible Insurance";
			// Index of the "Code" column in FieldDefs.
			InsCodeFieldIx=1;
		}
		public override void RunQuery(DbStmt s,OptionModel options,string drilledFilters,bool preserveSortOrder) {
			RunGroupQuery(s,options,drilledFilters,"w.[Responsible Insurance], w.[Name]","");
		}
	}
}
