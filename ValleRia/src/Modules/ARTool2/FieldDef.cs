using System;
using System.Globalization;
using Welnenix.DataAccessLayer;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// One column of a result list: a column name of the query, a function of the row, or a
	/// "*tag" placeholder the presenter fills per group.
	/// </summary>
	public class FieldDef {
		static readonly NumberFormatInfo Money=MakeMoneyFormat();
		public FieldType DataType;
		public string Heading;
		public object ValExpr;
		public string Format;
		public FieldDef(FieldType dataType,string heading,string valExpr,string format=null) {
			DataType=dataType; Heading=heading; ValExpr=valExpr; Format=format;
		}
		public FieldDef(FieldType dataType,string heading,Func<DbStmt,object> valExpr,string format=null) {
			DataType=dataType; Heading=heading; ValExpr=valExpr; Format=format;
		}
		/// <summary>
		/// The raw value of the current row; a database null gives null.
		/// </summary>
		public object GetVal(DbStmt s) {
			object v=ValExpr is Func<DbStmt,object> f ? f(s) : s.O((string)ValExpr);
			return v is DBNull ? null : v;
		}
		public string FormatVal(object v) {
			if (v==null || v is DBNull) return "";
			if (v is string) return (string)v;
			if (v is DateTime) {
				var d=(DateTime)v;
				return d==DateTime.MinValue ? "" : DataType==FieldType.Date ? d.ToString("MM/dd/yyyy",CultureInfo.InvariantCulture) : d.ToString(CultureInfo.InvariantCulture);
			}
			if (Format!=null && v is IFormattable) return ((IFormattable)v).ToString(Format,Format=="C" ? (IFormatProvider)Money : CultureInfo.InvariantCulture);
			return Convert.ToString(v,CultureInfo.InvariantCulture);
		}
		static NumberFormatInfo MakeMoneyFormat() {
			var nf=(NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
			nf.CurrencySymbol="$";
			nf.CurrencyPositivePattern=0;
			nf.CurrencyNegativePattern=1;
			return nf;
		}
	}
}
