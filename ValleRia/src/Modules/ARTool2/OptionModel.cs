/*
 * Holds every A/R Tracking filter option in public fields so that Json.NET and FilterDlgView's
 * reflection can reach them by name. Serialize and Deserialize round-trip the whole object, and
 * Deserialize falls back to defaults on a null result. GetFilterText turns the options in effect
 * into readable lines; AddList, AddDates and Range skip unset values and word partial ranges.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// The A/R Tracking filter and options, stored as JSON in ObjectStorage. Unset bounds are
	/// decimal.MinValue / DateTime.MinValue, an unset insurance type is -1, and an empty code list
	/// filters nothing; each list's Include flag false means "all but these".
	/// </summary>
	public class OptionModel {
		/// <summary>
		/// Public and not readonly, so it can be replaced; FilterDlgView and GetFilterText both
		/// index it by StartBucket.
		/// </summary>
		public static string[] StartBuckets=new[] { "All" };

		/// <summary>
		/// "" means not a named saved filter, and GetFilterText then omits the Filter line.
		/// </summary>
		public string FilterName="";
		public bool InsuranceAging=true;
		/// <summary>
		/// Indexes 0 to 3 mean Provider, Insurance/Responsible, Patient and Billing; GetFilterText
		/// reads values up to 0 as Provider and anything above 2 as Billing.
		/// </summary>
		public int StartLevel=0;
		public int StartBucket=0;
		public List<string> Insurances=new List<string>(); public bool InsurancesInclude=true;
		public List<string> InsuranceCats=new List<string>(); public bool InsuranceCatsInclude=true;
		public int InsuranceType=-1; public bool InsuranceTypeInclude=true;
		public bool InsPrioPrimary, InsPrioSecondary, InsPrioTertiary;
		public List<string> ChartNos=new List<string>(); public bool ChartNosInclude=true;
		public List<string> PatCodes=new List<string>(); public bool PatCodesInclude=true;
		public List<string> PatTypes=new List<string>(); public bool PatTypesInclude=true;
		public List<string> PatHoldCodes=new List<string>(); public bool PatHoldCodesInclude=true;
		public List<string> BillStatusCodes=new List<string>(); public bool BillStatusCodesInclude=true;
		public decimal BalanceFrom=decimal.MinValue, BalanceTo=decimal.MinValue;
		public List<string> PatArStatuses=new List<string>(); public bool PatArStatusesInclude=true;
		public List<string> BillArStatuses=new List<string>(); public bool BillArStatusesInclude=true;
		public DateTime SvcDateFrom=DateTime.MinValue, SvcDateTo=DateTime.MinValue;
		public DateTime BillCreatedFrom=DateTime.MinValue, BillCreatedTo=DateTime.MinValue;
		public DateTime LastPrintedFrom=DateTime.MinValue, LastPrintedTo=DateTime.MinValue;
		public List<string> TranCodes=new List<string>(); public bool TranCodesInclude=true;
		public List<string> DiagCodes=new List<string>(); public bool DiagCodesInclude=true;
		/// <summary>
		/// Both false means all billings.
		/// </summary>
		public bool AssignStatusAssigned, AssignStatusUnassigned;
		public List<string> AssignedTos=new List<string>(); public bool AssignedTosInclude=true;
		public List<string> Tasks=new List<string>(); public bool TasksInclude=true;
		public DateTime TaskDueFrom=DateTime.MinValue, TaskDueTo=DateTime.MinValue;
		public List<string> Locations=new List<string>(); public bool LocationsInclude=true;
		public List<string> Facilities=new List<string>(); public bool FacilitiesInclude=true;
		public List<string> Providers=new List<string>(); public bool ProvidersInclude=true;

		/// <summary>
		/// Replace makes lists read from JSON take the place of the initialized lists instead of
		/// being added into them.
		/// </summary>
		static readonly JsonSerializerSettings JsonSettings=new JsonSerializerSettings { ObjectCreationHandling=ObjectCreationHandling.Replace };

		public string Serialize() => JsonConvert.SerializeObject(this,JsonSettings);

		/// <summary>
		/// A JSON "null" gives a default OptionModel; fields absent from the JSON keep their
		/// initial values.
		/// </summary>
		public static OptionModel Deserialize(string json) => JsonConvert.DeserializeObject<OptionModel>(json,JsonSettings)??new OptionModel();

		public static string ListToString(List<string> items,string separator) => string.Join(separator,items);

		/// <summary>
		/// Replaces the contents of into with one line per option in effect.
		/// </summary>
		public void GetFilterText(List<string> into) {
			// Clears the list first, so any earlier lines are dropped.
			into.Clear();
			if (FilterName!="") into.Add("Filter: "+FilterName);
			into.Add(InsuranceAging ? "Insurance aging" : "Patient aging");
			// For example, StartLevel 1 with patient aging reads "Start at: Responsible".
			into.Add("Start at: "+(StartLevel<=0 ? "Provider" : StartLevel==1 ? (InsuranceAging ? "Insurance" : "Responsible") : StartLevel==2 ? "Patient" : "Billing"));
			// An index outside StartBuckets is shown as the bare number.
			into.Add("Aging: "+(StartBucket>=0 && StartBucket<StartBuckets.Length ? StartBuckets[StartBucket] : StartBucket.ToString()));
			AddList(into,"Insurances",Insurances,InsurancesInclude);
			AddList(into,"Insurance categories",InsuranceCats,InsuranceCatsInclude);
			if (InsuranceType!=-1) into.Add("Insurance type"+(InsuranceTypeInclude ? ": " : " not: ")+InsuranceType);
			// The line appears only when the three flags differ; primary and tertiary on gives
			// "Responsible: primary, tertiary", and all on or all off gives no line.
			if (InsPrioPrimary!=InsPrioSecondary || InsPrioSecondary!=InsPrioTertiary)
				into.Add("Responsible: "+string.Join(", ",new[] { InsPrioPrimary ? "primary" : null,InsPrioSecondary ? "secondary" : null,InsPrioTertiary ? "tertiary" : null }.Where(x=>x!=null)));
			AddList(into,"Charts",ChartNos,ChartNosInclude);
			AddList(into,"Patient codes",PatCodes,PatCodesInclude);
			AddList(into,"Patient types",PatTypes,PatTypesInclude);
			AddList(into,"Patient hold codes",PatHoldCodes,PatHoldCodesInclude);
			AddList(into,"Billing status codes",BillStatusCodes,BillStatusCodesInclude);
			if (BalanceFrom!=decimal.MinValue || BalanceTo!=decimal.MinValue)
				into.Add("Balance: "+Range(BalanceFrom==decimal.MinValue ? null : BalanceFrom.ToString("0.00",CultureInfo.InvariantCulture),BalanceTo==decimal.MinValue ? null : BalanceTo.ToString("0.00",CultureInfo.InvariantCulture)));
			AddList(into,"Patient A/R status",PatArStatuses,PatArStatusesInclude);
			AddList(into,"Billing A/R status",BillArStatuses,BillArStatusesInclude);
			AddDates(into,"Service date",SvcDateFrom,SvcDateTo);
			AddDates(into,"Billing created",BillCreatedFrom,BillCreatedTo);
			AddDates(into,"Last billed",LastPrintedFrom,LastPrintedTo);
			AddList(into,"Transaction codes",TranCodes,TranCodesInclude);
			AddList(into,"Diagnosis codes",DiagCodes,DiagCodesInclude);
			// As in the dialog, Assigned wins when both flags are set.
			if (AssignStatusAssigned) into.Add("Assigned billings");
			else if (AssignStatusUnassigned) into.Add("Unassigned billings");
			AddList(into,"Assigned to",AssignedTos,AssignedTosInclude);
			AddList(into,"Tasks",Tasks,TasksInclude);
			AddDates(into,"Task due",TaskDueFrom,TaskDueTo);
			AddList(into,"Locations",Locations,LocationsInclude);
			AddList(into,"Facilities",Facilities,FacilitiesInclude);
			AddList(into,"Providers",Providers,ProvidersInclude);
		}

		/// <summary>
		/// For example, ["A","B"] with include false gives "Insurances not: A, B"; an empty list
		/// adds nothing.
		/// </summary>
		static void AddList(List<string> into,string label,List<string> items,bool include) {
			if (items.Count>0) into.Add(label+(include ? ": " : " not: ")+string.Join(", ",items));
		}

		/// <summary>
		/// The line appears only when at least one end is set.
		/// </summary>
		static void AddDates(List<string> into,string label,DateTime from,DateTime to) {
			if (from!=DateTime.MinValue || to!=DateTime.MinValue)
				into.Add(label+": "+Range(from==DateTime.MinValue ? null : from.ToString("MM/dd/yyyy",CultureInfo.InvariantCulture),to==DateTime.MinValue ? null : to.ToString("MM/dd/yyyy",CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// With from null the result is "up to X", with to null "from X", otherwise "X - Y";
		/// callers pass at least one value.
		/// </summary>
		static string Range(string from,string to) => from==null ? "up to "+to : to==null ? "from "+from : from+" - "+to;
	}
}
