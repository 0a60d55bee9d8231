/*
 * Defines the billing-level result grid: the constructor lays out the column definitions and
 * records where key columns end up, and RunQuery fills rows from the current user's insurance or
 * patient aging work table. The constructor flag and options.InsuranceAging must agree, since
 * Insured ID and Group No exist in FieldDefs only with the flag and are selected only with the
 * option. After RunQuery has loaded Values, GetValuesForBilling finds one row through the stored
 * billing column index.
 */
using System;
using System.Collections.Generic;
using Welnenix.DataAccessLayer;
using System.Linq;

namespace ValleRia.Modules.ARTool2 {
	public class BillingResultList : ResultList {
		/// <summary>
		/// Positions of the Chart, Billing and Assigned To columns, looked up by heading after the
		/// optional columns are settled; Assigned To is index 11 with insurance aging and 9
		/// without.
		/// </summary>
		public int ChartNoFieldIx;
		public int BillingNoFieldIx;
		public int AssignedToFieldIx;
		public BillingResultList(bool insuranceAging) : base("Billing", false) {
			// Patient is built from the name parts through MakeName, and the four payment columns
			// negate their sums, so a PrimaryInsPmt of -120 shows as 120.
			FieldDefs=new List<FieldDef>() {
				new FieldDef(FieldType.NumVal,"Billing","Billing Num"),
				new FieldDef(FieldType.Text,"Chart","Chart Num"),
				new FieldDef(FieldType.Text,"Patient",s=>MakeName(s.S("Last Name"),s.S("First Name"),s.S("Middle Initial"))),
				new FieldDef(FieldType.Text,"Insured ID","Insured ID"),
				new FieldDef(FieldType.Text,"Group No","Insured Policy"),
				new FieldDef(FieldType.Date,"Created Date","BillCreated"),
				new FieldDef(FieldType.Date,"Last Billed","LastPrinted"),
				new FieldDef(FieldType.Text,"Billing Provider Code","ProvCode"),
				new FieldDef(FieldType.Text,"Billing Provider Name","ProvName"),
				new FieldDef(FieldType.NumSum,"Balance","BillBalance","C"),
				new FieldDef(FieldType.Text,"A/R Status","BhCollectionStatusCode"),
				new FieldDef(FieldType.Text,"Assigned To","CaUser"),
				new FieldDef(FieldType.Text,"Task","WtTask"),
				new FieldDef(FieldType.Date,"Due Date","WtDueDate"),
				new FieldDef(FieldType.Date,"Last Worked Date","LastWorkedDate"),
				new FieldDef(FieldType.Text,"Last Worked By","LastWorkedBy"),
				new FieldDef(FieldType.NumSum,"Charges","BillTotalCharges","C"),
				new FieldDef(FieldType.NumSum,"Pri Pmt",s=>-s.D("PrimaryInsPmt"),"C"),
				new FieldDef(FieldType.NumSum,"Sec Pmt",s=>-s.D("SecondaryInsPmt"),"C"),
				new FieldDef(FieldType.NumSum,"Ter Pmt",s=>-s.D("TertiaryInsPmt"),"C"),
				new FieldDef(FieldType.NumSum,"Pat Pmt",s=>-s.D("PatientPmt"),"C"),
				new FieldDef(FieldType.NumSum,"Adj","Adjustments","C"),
			};
			// Without insurance aging the query returns no Insured ID or Insured Policy, so those
			// definitions are dropped; the true argument makes the heading match case-insensitive.
			if (!insuranceAging) {
				FieldDefs.RemoveAt(FieldDefs.FindIndex(fld=>string.Compare(fld.Heading,"Insured ID",true)==0));
				FieldDefs.RemoveAt(FieldDefs.FindIndex(fld=>string.Compare(fld.Heading,"Group No",true)==0));
			}
			BreadcrumbFieldIx=-1;
			KeyFieldName="Billing Num";
			// Indices are found here, after the removal, because dropping two columns shifts every
			// later position down by two.
			ChartNoFieldIx=FieldDefs.FindIndex(fld=>string.Compare(fld.Heading,"Chart",true)==0);
			BillingNoFieldIx=FieldDefs.FindIndex(fld=>string.Compare(fld.Heading,"Billing",true)==0);
			AssignedToFieldIx=FieldDefs.FindIndex(fld=>string.Compare(fld.Heading,"Assigned To",true)==0);
		}
		public override void RunQuery(DbStmt s,OptionModel options,string drilledFilters,bool preserveSortOrder) {
			s.AddPar("user",MainPresenter.User);
			s.AddPar("caType",options.InsuranceAging ? "I" : "P");
			// BillBalance adds charges and payments, so charges 500 and payments -200 give 300.
			// The group by has no aggregates, so it folds duplicate join rows into one, while rows
			// differing in any grouped column, such as another note's user or date, stay separate.
			s.Open(
				@"select  w.[Chart Num], w.[First Name], w.[Last Name], w.[Middle Initial]"+(options.InsuranceAging ? ", w.[Insured ID]" : "")+(options.InsuranceAging ? ", w.[Insured Policy]" : "")+
				@", w.[Billing Num], w.[BillTotalCharges], w.[BillTotalCharges] + w.[BillTotalPayments] BillBalance, w.[BillCreated], w.[LastPrinted]
							, bh.[Collection Status] BhCollectionStatusCode, prov.[Code] ProvCode, case when prov.[Name] <> '' then prov.[Name] else prov.[Last Name] + ', ' + prov.[First Name] + case when prov.[Middle Initial] = '' then '' else ' ' + prov.[Middle Initial] end end ProvName, ca.[User Assigned] CaUser, wt.[Task Code] WtTask, wt.[Date Due] WtDueDate, cn.[LastUpdateUser] LastWorkedBy, cn.[LastUpdateDate] LastWorkedDate
							, (select isnull(sum(bd.Extended),0) from [Billing Detail] bd inner join [Transaction Code] tc on tc.Code = bd.[Transaction Code] where bd.[Billing] = w.[Billing Num] and tc.[Type] in (2,10)) PrimaryInsPmt
							, (select isnull(sum(bd.Extended),0) from [Billing Detail] bd inner join [Transaction Code] tc on tc.Code = bd.[Transaction Code] where bd.[Billing] = w.[Billing Num] and tc.[Type] in (6,11)) SecondaryInsPmt
							, (select isnull(sum(bd.Extended),0) from [Billing Detail] bd inner join [Transaction Code] tc on tc.Code = bd.[Transaction Code] where bd.[Billing] = w.[Billing Num] and tc.[Type] in (9,12)) TertiaryInsPmt
							, (select isnull(sum(bd.Extended),0) from [Billing Detail] bd inner join [Transaction Code] tc on tc.Code = bd.[Transaction Code] where bd.[Billing] = w.[Billing Num] and tc.[Type] in (3,17)) PatientPmt
							, (select isnull(sum(bd.Extended),0) from [Billing Detail] bd inner join [Transaction Code] tc on tc.Code = bd.[Transaction Code] where bd.[Billing] = w.[Billing Num] and tc.[Type] in (4,5,8,13,15)) Adjustments
					from "+(options.InsuranceAging ? "WrkInsuranceAging": "WrkPatientAging")+@" w
							inner join [Billing Header] bh on bh.[Billing] = w.[Billing Num]
							left join [Provider] prov on prov.[Code] = bh.[Provider]
							left join [Collection Assignmnt] ca on ca.[Billing] = w.[Billing Num] and ca.[Date Completed] is null and ca.[Balance Type] = @caType
							left join [Worklist Task] wt on wt.[Billing] = w.[Billing Num] and wt.[Date Completed] is null and wt.[Balance Type] = @caType
							left join [Collection Note] cn on cn.[Billing] = w.[Billing Num]
					  where w.[User] = @user and w.[Row Deleted] in (0,1) "+(
						drilledFilters=="" ? "" : "and "+drilledFilters
					)+@"
					  group by  w.[Chart Num], w.[First Name], w.[Last Name], w.[Middle Initial]"+(options.InsuranceAging ? ", w.[Insured ID]" : "")+(options.InsuranceAging ? ", w.[Insured Policy]" : "")+@", w.[Billing Num], w.[BillTotalCharges], w.[BillTotalPayments], w.[BillCreated], w.[LastPrinted], bh.[Collection Status]
							 , prov.[Code], prov.[Name], prov.[Last Name], prov.[First Name], prov.[Middle Initial]
							 , ca.[User Assigned], wt.[Task Code], wt.[Date Due] 
							 , cn.[LastUpdateUser], cn.[LastUpdateDate]
					  order by w.[Billing Num]
				"
			);
			// Unless the caller keeps the current order, sorting resets to the Billing column,
			// matching the query's order by.
			if (!preserveSortOrder) ResetSortOrder(FieldDefs.FindIndex(fld=>string.Compare(fld.Heading,"Billing",true)==0),true);
		}
		/// <summary>
		/// Returns the first loaded row whose billing value equals billingNo, or null when none
		/// does; Equals on the boxed value matches only a boxed int of that value.
		/// </summary>
		public List<object> GetValuesForBilling(int billingNo) => Values.FirstOrDefault(row=>row[BillingNoFieldIx].Equals(billingNo));
	}
}
