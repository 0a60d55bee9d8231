using System;
using System.Collections.Generic;
using Welnenix.DataAccessLayer;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// The statement and collection-letter print queues the legacy side prints from: one row per
	/// patient and letter type.
	/// </summary>
	public static class CollectionLetterModel {
		/// <summary>
		/// Queues the patient of each billing once; returns how many patients were added (0 when
		/// all were already queued).
		/// </summary>
		public static int AddToPrintQueue(COLLECTION_LETTER_TYPE type,List<int> billings,string user) {
			int added=0;
			using (WelnenixCon con=new WelnenixCon())
			using (DbTran tr=new DbTran(con))
			using (DbStmt s=con.NewStmt()) {
				foreach (int billing in billings) {
					s.AddPar("type",(int)type);
					s.AddPar("user",user);
					s.AddPar("now",DateTime.Now);
					s.AddPar("billing",billing);
					added+=s.Exec("insert into [Collection Letter Queue]([Chart],[Letter Type],[Date Added],[Added By])"+
						" select bh.[Chart], @type, @now, @user from [Billing Header] bh where bh.[Billing] = @billing"+
						" and not exists(select * from [Collection Letter Queue] q where q.[Chart] = bh.[Chart] and q.[Letter Type] = @type)");
				}
				tr.End(true);
			}
			return added;
		}
	}
}
