using System.Collections.Generic;
using Welnenix.DataAccessLayer;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// Billing changes made from A/R Tracking: the A/R (collection) status of billings or of their
	/// patients, and re-billing the insurance.
	/// </summary>
	public static class BillingModel {
		public enum CollectionStatusLevel { Billing, Patient }

		public static bool IsValidCollectionStatus(string code) {
			using (WelnenixCon con=new WelnenixCon())
			using (DbStmt s=con.NewStmt()) {
				s.AddPar("code",code);
				return s.Open("select [Code] from [Collection Status] where [Code] = @code");
			}
		}

		/// <summary>
		/// Sets the status on each billing, or on the patient of each billing; "" clears it.
		/// Returns the number of rows changed.
		/// </summary>
		public static int ChangeCollectionStatus(List<int> billings,string user,string status,CollectionStatusLevel level) {
			int changed=0;
			using (WelnenixCon con=new WelnenixCon())
			using (DbTran tr=new DbTran(con))
			using (DbStmt s=con.NewStmt()) {
				foreach (int billing in billings) {
					s.AddPar("status",status);
					s.AddPar("billing",billing);
					changed+=s.Exec(level==CollectionStatusLevel.Billing
						? "update [Billing Header] set [Collection Status] = @status where [Billing] = @billing and isnull([Collection Status], '') <> @status"
						: "update [Patient] set [Collection Status] = @status where [Chart Number] = (select [Chart] from [Billing Header] where [Billing] = @billing) and isnull([Collection Status], '') <> @status");
				}
				tr.End(true);
			}
			return changed;
		}

		/// <summary>
		/// Marks each billing to be billed to its insurance again; false when all already were.
		/// </summary>
		public static bool RebillInsurance(List<int> billings,string user) {
			int changed=0;
			using (WelnenixCon con=new WelnenixCon())
			using (DbTran tr=new DbTran(con))
			using (DbStmt s=con.NewStmt()) {
				foreach (int billing in billings) {
					s.AddPar("billing",billing);
					changed+=s.Exec("update [Billing Header] set [Bill Insurance] = 1 where [Billing] = @billing and isnull([Bill Insurance], 0) = 0");
				}
				tr.End(true);
			}
			return changed>0;
		}
	}
}
