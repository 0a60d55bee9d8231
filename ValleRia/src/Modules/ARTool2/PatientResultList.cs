/*
 * Defines the patient level of the aging drill-down, with one row per chart number. Each row shows
 * the formatted patient name and the chart number, then the insured ID when insurance aging is on,
 * then the shared bucket and count columns. RunQuery groups the user's work-table rows by chart
 * number.
 */
using System.Collections.Generic;
using Welnenix.DataAccessLayer;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// The aging per patient; in insurance aging with the insured ID of the patient's first row.
	/// </summary>
	public class PatientResultList : ResultList {
		public int ChartNoFieldIx;
		public PatientResultList(string[] bucketLabels,OptionModel options) : base("Patient",true) {
			// The Patient column has no source column; MakeName builds it per row from the three
			// name columns that RunQuery selects.
			FieldDefs=new List<FieldDef>() {
				new FieldDef(FieldType.Text,"Patient",s=>MakeName(s.S("Last Name",""),s.S("First Name",""),s.S("Middle Initial",""))),
				new FieldDef(FieldType.Text,"Chart","Chart Num"),
			};
			// With insurance aging the bucket columns start at index 3 instead of 2, but
			// ChartNoFieldIx stays 1.
			if (options.InsuranceAging) FieldDefs.Add(new FieldDef(FieldType.Text,"Insured ID","Insured ID"));
			FieldDefs.AddRange(BucketFields(bucketLabels));
			BreadcrumbFieldIx=0;
			KeyFieldName="Chart Num";
			ChartNoFieldIx=1;
		}
		public override void RunQuery(DbStmt s,OptionModel options,string drilledFilters,bool preserveSortOrder) {
			// The extra select columns must match what the FieldDefs read, so Insured ID is
			// selected only when its field was added.
			RunGroupQuery(s,options,drilledFilters,"w.[Chart Num], w.[Last Name], w.[First Name], w.[Middle Initial]"+(options.InsuranceAging ? ", w.[Insured ID]" : ""),"");
		}
	}
}
