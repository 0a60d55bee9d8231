/*
 * Defines the line-item grid listing billing detail rows for every billing matched by the aging
 * work table and drilled filters, as the billing grid does. The constructor fixes the column
 * layout and records the positions of the chart, billing and sub-item flag columns and of the
 * columns shown for sub-items; RunQuery loads the rows these positions index into.
 */
using System.Collections.Generic;

using Welnenix.DataAccessLayer;
using System.Linq;

namespace ValleRia.Modules.ARTool2 {
	public class DetailResultList : ResultList {
		public int ChartNoFieldIx;
		public int BillingNoFieldIx;
		public int IsSubitemFieldIx;
		/// <summary>
		/// Positions of the six headings listed in the constructor, in that order, which with this
		/// layout gives [0,1,2,3,4,11].
		/// </summary>
		public int[] ShowSubItemFieldIx;
		public DetailResultList() : base("Billing Item",false) {
			FieldDefs=new List<FieldDef>() {
				new FieldDef(FieldType.Text,"Billing","Billing"),
				new FieldDef(FieldType.Date,"DOS","Service Date 1"),
				new FieldDef(FieldType.Text,"Tx","Transaction Code"),
				new FieldDef(FieldType.NumVal,"Units","Units"),
				new FieldDef(FieldType.NumVal,"Amount","Charge","C"),
				new FieldDef(FieldType.Text,"Billing Provider","BillingProviderName"),
				new FieldDef(FieldType.Text,"Rendering Provider","RenderingProviderName"),
				new FieldDef(FieldType.Text,"M1","Modifier 1"),
				new FieldDef(FieldType.Text,"M2","Modifier 2"),
				new FieldDef(FieldType.Text,"M3","Modifier 3"),
				new FieldDef(FieldType.Text,"M4","Modifier 4"),
				new FieldDef(FieldType.Text,"Detail Note","Detail Note"),
				new FieldDef(FieldType.Text,"Dx1","Diagnosis 1"),
				new FieldDef(FieldType.Text,"Dx2","Diagnosis 2"),
				new FieldDef(FieldType.Text,"Dx3","Diagnosis 3"),
				new FieldDef(FieldType.Text,"Dx4","Diagnosis 4"),
				new FieldDef(FieldType.Text,"Dx5","Diagnosis 5"),
				new FieldDef(FieldType.Text,"Dx6","Diagnosis 6"),
				new FieldDef(FieldType.Text,"Dx7","Diagnosis 7"),
				new FieldDef(FieldType.Text,"Dx8","Diagnosis 8"),
				new FieldDef(FieldType.Text,"Dx9","Diagnosis 9"),
				new FieldDef(FieldType.Text,"Dx10","Diagnosis 10"),
				new FieldDef(FieldType.Text,"Dx11","Diagnosis 11"),
				new FieldDef(FieldType.Text,"Dx12","Diagnosis 12"),
				new FieldDef(FieldType.Hidden,"Chart","Chart"),
				new FieldDef(FieldType.Hidden,"Detail ID","Detail ID"),
				new FieldDef(FieldType.Hidden,"IsSubItem","IsSubItem"),
			};
			BreadcrumbFieldIx=-1;
			// Rows are keyed by the detail line's Unique ID, returned as Detail ID, because one
			// billing has several lines.
			KeyFieldName="Detail ID";
			// Chart, Detail ID and IsSubItem are Hidden columns at the end, so Chart is index 24
			// and IsSubItem 26.
			ChartNoFieldIx=FieldDefs.FindIndex(fld=>string.Compare(fld.Heading,"Chart",true)==0);
			BillingNoFieldIx=FieldDefs.FindIndex(fld=>string.Compare(fld.Heading,"Billing",true)==0);
			IsSubitemFieldIx=FieldDefs.FindIndex(fld=>string.Compare(fld.Heading,"IsSubItem",true)==0);
			ShowSubItemFieldIx=(
				new[] {"Billing","DOS","Tx","Units","Amount","Detail Note"}
					.Select(colName=>FieldDefs.FindIndex(fld=>string.Compare(fld.Heading,colName,true)==0))
			).ToArray();
		}
		/// <summary>
		/// The derived table takes distinct billing numbers, so a billing on several work rows
		/// still lists each detail line once; the inner joins drop billings with no header or no
		/// detail lines.
		/// </summary>
		public override void RunQuery(DbStmt s,OptionModel options,string drilledFilters,bool preserveSortOrder) {
			s.AddPar("user",MainPresenter.User);
			// IsSubItem is 1 when Sub Item is above zero and 0 otherwise, and the order by keeps
			// each billing's lines grouped by Item, then Sub Item.
			s.Open(
				@"select  bh.[Billing], bh.[Chart], bd.[Unique ID] [Detail ID]
						, bd.[Service Date 1], bd.[Transaction Code], bd.[Units], bd.[Charge]
						, bd.[Modifier 1], bd.[Modifier 2], bd.[Modifier 3], bd.[Modifier 4]
						, bd.[Diagnosis 1], bd.[Diagnosis 2], bd.[Diagnosis 3], bd.[Diagnosis 4], bd.[Diagnosis 5], bd.[Diagnosis 6], bd.[Diagnosis 7], bd.[Diagnosis 8], bd.[Diagnosis 9], bd.[Diagnosis 10], bd.[Diagnosis 11], bd.[Diagnosis 12]
						, bd.[Detail Note]
						, case when billprov.[Name] <> '' then billprov.[Name] else billprov.[Last Name] + ', ' + billprov.[First Name] + ltrim(' ' + billprov.[Middle Initial]) end BillingProviderName
						, case when rendprov.[Name] <> '' then rendprov.[Name] else rendprov.[Last Name] + ', ' + rendprov.[First Name] + ltrim(' ' + rendprov.[Middle Initial]) end RenderingProviderName
						, case when bd.[Sub Item] > 0 then 1 else 0 end [IsSubItem]
				from (select distinct w.[Billing Num] BillNo from "+(options.InsuranceAging ? "WrkInsuranceAging": "WrkPatientAging")+@" w where w.[User] = @user and w.[Row Deleted] in (0,1) "+(
					drilledFilters=="" ? "" : "and "+drilledFilters
				)+@") ww
						inner join [Billing Header] bh on bh.Billing = ww.BillNo
						inner join [Billing Detail] bd on bd.Billing = bh.Billing
						left join [Provider] billprov on billprov.[Code] = bh.[Provider]
						left join [Provider] rendprov on rendprov.[Code] = bd.[Provider Code]
				order by bh.[Billing], bd.[Item], bd.[Sub Item]"
			);
		}
	}
}
