using System;
using Welnenix.DataAccessLayer;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// Reads a statement ordered by a key and sums [Balance] into the five aging buckets by
	/// [Aging Bucket] (1-5) per run of equal keys. A group's rows come as NewGroup then Continue;
	/// after its last row FlushGroup is returned with ResultBuckets holding the group's totals,
	/// then the next group's first row comes as NewGroup, and EOF ends it.
	/// </summary>
	public class BucketCalculator {
		public enum State { EOF, NewGroup, Continue, FlushGroup }
		public decimal[] ResultBuckets=new decimal[5];
		object GroupKey;
		bool InGroup, Pending, Done;

		public State ReadRow(DbStmt s,string keyFieldName) {
			if (Pending) {
				Pending=false;
				return StartGroup(s,keyFieldName);
			}
			if (Done) return State.EOF;
			if (!s.Read()) {
				Done=true;
				if (!InGroup) return State.EOF;
				InGroup=false;
				return State.FlushGroup;
			}
			if (!InGroup) return StartGroup(s,keyFieldName);
			if (!Equals(Key(s,keyFieldName),GroupKey)) {
				InGroup=false;
				Pending=true;
				return State.FlushGroup;
			}
			AddRow(s);
			return State.Continue;
		}

		State StartGroup(DbStmt s,string keyFieldName) {
			ResultBuckets=new decimal[5];
			GroupKey=Key(s,keyFieldName);
			InGroup=true;
			AddRow(s);
			return State.NewGroup;
		}

		static object Key(DbStmt s,string keyFieldName) {
			object k=s.O(keyFieldName);
			return k is DBNull ? null : k;
		}

		void AddRow(DbStmt s) {
			int bucket=Math.Min(5,Math.Max(1,s.I("Aging Bucket",1)));
			object bal=s.O("Balance");
			if (bal!=null && !(bal is DBNull))
				ResultBuckets[bucket-1]+=Convert.ToDecimal(bal);
		}
	}
}
