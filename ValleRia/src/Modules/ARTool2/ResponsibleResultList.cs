/*
 * Defines the responsible-party level of patient aging, keyed by Responsible Code. Each row is
 * labelled with either the responsible patient's name or the guarantor's name. RunQuery selects
 * both sets of name columns, and the label picks between them per row.
 */
using System.Collections.Generic;
using Welnenix.DataAccessLayer;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// The patient aging per responsible party: a patient (chart number) or a guarantor (code).
	/// </summary>
	public class ResponsibleResultList : ResultList {
		public ResponsibleResultList(string[] bucketLabels) : base("Responsible",true) {
			// A non-empty responsible chart number means a patient is responsible, so the
			// patient's last, first and middle name are used; an empty one falls back to the
			// guarantor's name columns.
			FieldDefs=new List<FieldDef>() {
				new FieldDef(FieldType.Text,"Responsible",s=>s.S("Responsible Patient Chart Number","")!=""
					? MakeName(s.S("Responsible Patient Last Name",""),s.S("Responsible Patient First Name",""),s.S("Responsible Patient Middle Initial",""))
					: MakeName(s.S("Responsible Guarantor Last Name",""),s.S("Responsible Guarantor First Name",""),s.S("Responsible Guarantor Middle Initial",""))),
				new FieldDef(FieldType.Text,"Code","Responsible Code"),
			};
			FieldDefs.AddRange(BucketFields(bucketLabels));
			BreadcrumbFieldIx=0;
			KeyFieldName="Responsible Code";
		}
		public override void RunQuery(DbStmt s,OptionModel options,string drilledFilters,bool preserveSortOrder) {
			// Both the patient and the guarantor name columns are selected because the Responsible
			// label decides per row which set it reads; no join is needed since the work table
			// holds them.
			RunGroupQuery(s,options,drilledFilters,
				"w.[Responsible Code], w.[Responsible Patient Chart Number], w.[Responsible Patient Last Name], w.[Responsible Patient First Name], w.[Responsible Patient Middle Initial]"+
				", w.[Responsible Guarantor Last Name], w.[Responsible Guarantor First Name], w.[Responsible Guarantor Middle Initial]","");
		}
	}
}
