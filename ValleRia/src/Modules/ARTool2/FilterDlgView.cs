/*
 * Edits the A/R Tracking options in a dialog that is built in code as a four-column grid once the
 * presenter is ready. The list and date rows are generated from ListFields and DateFields, and
 * LoadOptions and WriteOptions reach the matching OptionModel fields by reflection, using the same
 * name strings. LoadOptions copies the options into the controls. WriteOptions parses every field
 * before writing any of them, so a bad entry leaves the options unchanged. While the Loading flag
 * is set, the saved-filter selection does not reach the presenter, so refilling the controls
 * cannot trigger a filter switch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// Edits every A/R Tracking filter option. Code lists are typed separated by commas; "Exclude"
	/// turns a list into "all but these"; empty fields are unset. Saved filters can be picked,
	/// saved as and deleted.
	/// </summary>
	public class FilterDlgView : WfViewBase<FilterDlgPresenter>, FilterDlgPresenter.IFilterDlg {
		// OptionModel list field and its label; each list has a "<field>Include" flag.
		static readonly string[][] ListFields={
			new[] {"Insurances","Insurance codes"}, new[] {"InsuranceCats","Insurance categories"},
			new[] {"ChartNos","Chart numbers"}, new[] {"PatCodes","Patient codes"}, new[] {"PatTypes","Patient types"},
			new[] {"PatHoldCodes","Patient hold codes"}, new[] {"BillStatusCodes","Billing status codes"},
			new[] {"PatArStatuses","Patient A/R statuses"}, new[] {"BillArStatuses","Billing A/R statuses"},
			new[] {"TranCodes","Transaction codes"}, new[] {"DiagCodes","Diagnosis codes"},
			new[] {"AssignedTos","Assigned to"}, new[] {"Tasks","Tasks"}, new[] {"Locations","Locations"},
			new[] {"Facilities","Facilities"}, new[] {"Providers","Providers"},
		};
		// OptionModel date range: "<name>From" / "<name>To".
		static readonly string[][] DateFields={
			new[] {"SvcDate","Service date"}, new[] {"BillCreated","Billing created"},
			new[] {"LastPrinted","Last billed"}, new[] {"TaskDue","Task due"},
		};
		/// <summary>
		/// Also the first pattern WriteOptions accepts; the second pattern, M/d/yyyy, admits months
		/// and days without a leading zero.
		/// </summary>
		const string DateFormat="MM/dd/yyyy";

		/// <summary>
		/// Created in OnPresenterReady and null before it.
		/// </summary>
		ComboBox SavedFiltersCtl, StartLevelCtl, StartBucketCtl, AssignStatusCtl;
		RadioButton InsuranceAgingCtl, PatientAgingCtl;
		TextBox InsuranceTypeCtl, BalanceFromCtl, BalanceToCtl;
		CheckBox InsuranceTypeExcludeCtl, PrioPrimaryCtl, PrioSecondaryCtl, PrioTertiaryCtl;
		/// <summary>
		/// Keys are OptionModel field names, for example "Insurances", or "SvcDateFrom" in
		/// DateCtls. A key without a matching field makes GetField return null, and LoadOptions or
		/// WriteOptions then throws.
		/// </summary>
		readonly Dictionary<string,TextBox> ListCtls=new Dictionary<string,TextBox>();
		readonly Dictionary<string,CheckBox> ExcludeCtls=new Dictionary<string,CheckBox>();
		readonly Dictionary<string,TextBox> DateCtls=new Dictionary<string,TextBox>();
		/// <summary>
		/// Set during LoadFilterList and LoadOptions so that programmatic selection changes are not
		/// sent to the presenter.
		/// </summary>
		bool Loading;

		internal override void OnPresenterReady() {
			base.OnPresenterReady();
			// Column 0 holds the labels at 150 pixels, columns 1 and 2 share the rest, and column
			// 3 holds Exclude boxes or buttons at 80 pixels.
			var grid=new TableLayoutPanel { ColumnCount=4, AutoScroll=true, Padding=new Padding(6) };
			grid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute,150));
			grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent,50));
			grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent,50));
			grid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute,80));

			SavedFiltersCtl=new ComboBox { Name="SavedFiltersCtl", DropDownStyle=ComboBoxStyle.DropDownList, Dock=DockStyle.Fill };
			SavedFiltersCtl.SelectedIndexChanged+=(s,a)=>{ if (!Loading && SavedFiltersCtl.SelectedItem!=null) Presenter.OnFilterSelected((string)SavedFiltersCtl.SelectedItem); };
			var saveAs=new Button { Name="SaveAsCtl", Text="Save As...", AutoSize=true };
			// The control values are written into the options first; if the input is invalid, the
			// user has already been told and Save As does not proceed.
			saveAs.Click+=(s,a)=>{ if (WriteOptions()) Presenter.OnSaveAs(); };
			var delete=new Button { Name="DeleteCtl", Text="Delete", AutoSize=true };
			delete.Click+=(s,a)=>Presenter.OnDelete();
			AddRow(grid,"Saved filter",SavedFiltersCtl,saveAs,delete);

			InsuranceAgingCtl=new RadioButton { Name="InsuranceAgingCtl", Text="Insurance aging", AutoSize=true };
			PatientAgingCtl=new RadioButton { Name="PatientAgingCtl", Text="Patient aging", AutoSize=true };
			var aging=new FlowLayoutPanel { AutoSize=true, Dock=DockStyle.Fill };
			aging.Controls.AddRange(new Control[] { InsuranceAgingCtl,PatientAgingCtl });
			AddRow(grid,"Aging",aging);
			StartLevelCtl=new ComboBox { Name="StartLevelCtl", DropDownStyle=ComboBoxStyle.DropDownList, Dock=DockStyle.Fill };
			StartLevelCtl.Items.AddRange(new object[] { "Provider","Insurance / Responsible","Patient","Billing" });
			AddRow(grid,"Start at",StartLevelCtl);
			StartBucketCtl=new ComboBox { Name="StartBucketCtl", DropDownStyle=ComboBoxStyle.DropDownList, Dock=DockStyle.Fill };
			// The index chosen here is what StartBucket stores.
			StartBucketCtl.Items.AddRange(OptionModel.StartBuckets.Cast<object>().ToArray());
			AddRow(grid,"Start bucket",StartBucketCtl);

			InsuranceTypeCtl=new TextBox { Name="InsuranceTypeCtl", Dock=DockStyle.Fill };
			InsuranceTypeExcludeCtl=new CheckBox { Name="InsuranceTypeExcludeCtl", Text="Exclude", AutoSize=true };
			// With only c3 given, the text box spans columns 1 and 2 and Exclude sits in column 3.
			AddRow(grid,"Insurance type",InsuranceTypeCtl,null,InsuranceTypeExcludeCtl);
			PrioPrimaryCtl=new CheckBox { Name="PrioPrimaryCtl", Text="Primary", AutoSize=true };
			PrioSecondaryCtl=new CheckBox { Name="PrioSecondaryCtl", Text="Secondary", AutoSize=true };
			PrioTertiaryCtl=new CheckBox { Name="PrioTertiaryCtl", Text="Tertiary", AutoSize=true };
			var prio=new FlowLayoutPanel { AutoSize=true, Dock=DockStyle.Fill };
			prio.Controls.AddRange(new Control[] { PrioPrimaryCtl,PrioSecondaryCtl,PrioTertiaryCtl });
			AddRow(grid,"Responsible insurance",prio);
			BalanceFromCtl=new TextBox { Name="BalanceFromCtl", Dock=DockStyle.Fill };
			BalanceToCtl=new TextBox { Name="BalanceToCtl", Dock=DockStyle.Fill };
			AddRow(grid,"Balance from / to",BalanceFromCtl,BalanceToCtl);
			// The keys "<name>From" and "<name>To" must equal OptionModel's DateTime field names.
			foreach (var d in DateFields) {
				DateCtls[d[0]+"From"]=new TextBox { Name=d[0]+"FromCtl", Dock=DockStyle.Fill };
				DateCtls[d[0]+"To"]=new TextBox { Name=d[0]+"ToCtl", Dock=DockStyle.Fill };
				AddRow(grid,d[1]+" from / to",DateCtls[d[0]+"From"],DateCtls[d[0]+"To"]);
			}
			AssignStatusCtl=new ComboBox { Name="AssignStatusCtl", DropDownStyle=ComboBoxStyle.DropDownList, Dock=DockStyle.Fill };
			AssignStatusCtl.Items.AddRange(new object[] { "All billings","Assigned billings","Unassigned billings" });
			AddRow(grid,"Assignment",AssignStatusCtl);
			// Rows are added directly instead of through AddRow; RowCount is incremented only on
			// the last Add, so all three controls land on the same row.
			foreach (var l in ListFields) {
				ListCtls[l[0]]=new TextBox { Name=l[0]+"Ctl", Dock=DockStyle.Fill };
				ExcludeCtls[l[0]]=new CheckBox { Name=l[0]+"ExcludeCtl", Text="Exclude", AutoSize=true };
				grid.Controls.Add(new Label { Text=l[1], AutoSize=true, Anchor=AnchorStyles.Left },0,grid.RowCount);
				grid.Controls.Add(ListCtls[l[0]],1,grid.RowCount);
				grid.SetColumnSpan(ListCtls[l[0]],2);
				grid.Controls.Add(ExcludeCtls[l[0]],3,grid.RowCount++);
			}
			// OK closes the dialog only when every field parses.
			InitDialog("A/R Tracking Filters",grid,()=>{ if (WriteOptions()) Close(Welnenix.ViewFactory.ModalResult.OK); });
			FormBorderStyle=FormBorderStyle.Sizable;
			ClientSize=new Size(620,640);
			// The saved-filter list is still empty at this point, so the selection falls to null
			// until OnShown refills the list.
			LoadOptions();
		}

		/// <summary>
		/// The Shown handlers include the presenter's OnViewCreatedAsync, which reads the saved
		/// filters; the list is filled after it.
		/// </summary>
		protected override void OnShown(EventArgs e) {
			base.OnShown(e);
			LoadFilterList();
		}

		/// <summary>
		/// Span rules: with c2 given, c1 takes column 1 only; with only c3, c1 spans columns 1 and
		/// 2; with neither, c1 spans columns 1 through 3.
		/// </summary>
		static void AddRow(TableLayoutPanel grid,string label,Control c1,Control c2=null,Control c3=null) {
			int row=grid.RowCount++;
			grid.Controls.Add(new Label { Text=label, AutoSize=true, Anchor=AnchorStyles.Left },0,row);
			grid.Controls.Add(c1,1,row);
			if (c2!=null) grid.Controls.Add(c2,2,row);
			else if (c3==null) grid.SetColumnSpan(c1,3);
			else grid.SetColumnSpan(c1,2);
			if (c3!=null) grid.Controls.Add(c3,3,row);
		}

		public void LoadFilterList() {
			Loading=true;
			try {
				SavedFiltersCtl.Items.Clear();
				// Names are the presenter's SavedFilters keys, ordered with the default string
				// comparer.
				SavedFiltersCtl.Items.AddRange(Presenter.SavedFilters.Keys.OrderBy(k=>k).Cast<object>().ToArray());
				SavedFiltersCtl.SelectedItem=Presenter.Options.FilterName;
			}
			finally { Loading=false; }
		}

		public void LoadOptions() {
			var o=Presenter.Options;
			Loading=true;
			try {
				// Selects nothing when the current FilterName is not among the saved filters.
				SavedFiltersCtl.SelectedItem=SavedFiltersCtl.Items.Contains(o.FilterName) ? o.FilterName : null;
				InsuranceAgingCtl.Checked=o.InsuranceAging;
				PatientAgingCtl.Checked=!o.InsuranceAging;
				// Clamps to the four list entries: 7 gives 3 and -1 gives 0.
				StartLevelCtl.SelectedIndex=Math.Max(0,Math.Min(3,o.StartLevel));
				// An out-of-range bucket falls back to the first entry.
				StartBucketCtl.SelectedIndex=o.StartBucket>=0 && o.StartBucket<StartBucketCtl.Items.Count ? o.StartBucket : 0;
				// -1 means unset and is shown as an empty box.
				InsuranceTypeCtl.Text=o.InsuranceType==-1 ? "" : o.InsuranceType.ToString();
				// The Exclude boxes always show the inverse of the Include flags.
				InsuranceTypeExcludeCtl.Checked=!o.InsuranceTypeInclude;
				PrioPrimaryCtl.Checked=o.InsPrioPrimary;
				PrioSecondaryCtl.Checked=o.InsPrioSecondary;
				PrioTertiaryCtl.Checked=o.InsPrioTertiary;
				// decimal.MinValue means unset; any other value is shown with two decimals, for
				// example 1234.5 as "1234.50".
				BalanceFromCtl.Text=o.BalanceFrom==decimal.MinValue ? "" : o.BalanceFrom.ToString("0.00",CultureInfo.InvariantCulture);
				BalanceToCtl.Text=o.BalanceTo==decimal.MinValue ? "" : o.BalanceTo.ToString("0.00",CultureInfo.InvariantCulture);
				foreach (var kv in DateCtls) {
					// The cast requires the field to be a DateTime; MinValue is shown as empty.
					var d=(DateTime)typeof(OptionModel).GetField(kv.Key).GetValue(o);
					kv.Value.Text=d==DateTime.MinValue ? "" : d.ToString(DateFormat,CultureInfo.InvariantCulture);
				}
				// Should both flags be true, "Assigned billings" wins.
				AssignStatusCtl.SelectedIndex=o.AssignStatusAssigned ? 1 : o.AssignStatusUnassigned ? 2 : 0;
				foreach (var l in ListFields) {
					ListCtls[l[0]].Text=string.Join(", ",(List<string>)typeof(OptionModel).GetField(l[0]).GetValue(o));
					ExcludeCtls[l[0]].Checked=!(bool)typeof(OptionModel).GetField(l[0]+"Include").GetValue(o);
				}
			}
			finally { Loading=false; }
		}

		/// <summary>
		/// Writes the controls into the presenter's options; false (after telling the user) when a
		/// number or date does not parse.
		/// </summary>
		bool WriteOptions() {
			// Every value is parsed into locals first; the options are touched only after all of
			// them pass.
			var o=Presenter.Options;
			int insType=-1;
			decimal balFrom=decimal.MinValue, balTo=decimal.MinValue;
			var dates=new Dictionary<string,DateTime>();
			// An empty box keeps insType at -1, which means unset.
			if (InsuranceTypeCtl.Text.Trim()!="" && !int.TryParse(InsuranceTypeCtl.Text.Trim(),out insType))
				return Invalid("The insurance type must be a number.");
			// A leading '$' is stripped and NumberStyles.Number allows a sign, a decimal point and
			// thousands separators, so "$1,250.00" gives 1250.00.
			if (BalanceFromCtl.Text.Trim()!="" && !decimal.TryParse(BalanceFromCtl.Text.Trim().TrimStart('$'),NumberStyles.Number,CultureInfo.InvariantCulture,out balFrom))
				return Invalid("The balance must be a number.");
			if (BalanceToCtl.Text.Trim()!="" && !decimal.TryParse(BalanceToCtl.Text.Trim().TrimStart('$'),NumberStyles.Number,CultureInfo.InvariantCulture,out balTo))
				return Invalid("The balance must be a number.");
			foreach (var kv in DateCtls) {
				DateTime d=DateTime.MinValue;
				// Either accepted pattern works; an empty box stores DateTime.MinValue, meaning
				// unset.
				if (kv.Value.Text.Trim()!="" && !DateTime.TryParseExact(kv.Value.Text.Trim(),new[] { DateFormat,"M/d/yyyy" },CultureInfo.InvariantCulture,DateTimeStyles.None,out d))
					return Invalid("Dates must be entered as "+DateFormat+".");
				dates[kv.Key]=d;
			}
			o.InsuranceAging=InsuranceAgingCtl.Checked;
			// SelectedIndex -1, meaning no selection, is stored as 0.
			o.StartLevel=Math.Max(0,StartLevelCtl.SelectedIndex);
			o.StartBucket=Math.Max(0,StartBucketCtl.SelectedIndex);
			o.InsuranceType=insType;
			o.InsuranceTypeInclude=!InsuranceTypeExcludeCtl.Checked;
			o.InsPrioPrimary=PrioPrimaryCtl.Checked;
			o.InsPrioSecondary=PrioSecondaryCtl.Checked;
			o.InsPrioTertiary=PrioTertiaryCtl.Checked;
			o.BalanceFrom=balFrom;
			o.BalanceTo=balTo;
			foreach (var kv in dates) typeof(OptionModel).GetField(kv.Key).SetValue(o,kv.Value);
			// Index 0, "All billings", clears both flags.
			o.AssignStatusAssigned=AssignStatusCtl.SelectedIndex==1;
			o.AssignStatusUnassigned=AssignStatusCtl.SelectedIndex==2;
			foreach (var l in ListFields) {
				// Splits on commas, trims, and drops empties: " A, ,B " becomes ["A","B"].
				typeof(OptionModel).GetField(l[0]).SetValue(o,ListCtls[l[0]].Text.Split(',').Select(x=>x.Trim()).Where(x=>x!="").ToList());
				typeof(OptionModel).GetField(l[0]+"Include").SetValue(o,!ExcludeCtls[l[0]].Checked);
			}
			return true;
		}

		/// <summary>
		/// Shows the message and returns false, so callers can write "return Invalid(...)".
		/// </summary>
		bool Invalid(string message) {
			ViewFactory.ShowError(message);
			return false;
		}
	}
}
