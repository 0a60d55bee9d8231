/*
 * Defines the billing-provider level of the aging drill-down, keyed by provider code. RunQuery
 * joins each work-table row to its provider record for the display name. The bucket columns come
 * from the shared ResultList helpers.
 */
using System.Collections.Generic;
using Welnenix.DataAccessLayer;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// The aging per billing provider.
	/// </summary>
	public class ProviderResultList : ResultList {
		public ProviderResultList(string[] bucketLabels) : base("Provider",true) {
			FieldDefs=new List<FieldDef>() {
				new FieldDef(FieldType.Text,"Provider","ProvName"),
				new FieldDef(FieldType.Text,"Code","Provider Code"),
			};
			FieldDefs.AddRange(BucketFields(bucketLabels));
			BreadcrumbFieldIx=0;
			KeyFieldName="Provider Code";
		}
		public override void RunQuery(DbStmt s,OptionModel options,string drilledFilters,bool preserveSortOrder) {
			// ProvName is the provider's Name when it is not empty, otherwise "Last, First" plus "
			// M" when there is a middle initial; for example Name '' with Last 'L', First 'F' and
			// MI '' gives 'L, F'. The left join keeps work rows whose code matches no provider.
			RunGroupQuery(s,options,drilledFilters,
				"w.[Provider Code], case when prov.[Name] <> '' then prov.[Name] else prov.[Last Name] + ', ' + prov.[First Name] + case when prov.[Middle Initial] = '' then '' else ' ' + prov.[Middle Initial] end end ProvName",
				"left join [Provider] prov on prov.[Code] = w.[Provider Code]");
		}
	}
}
