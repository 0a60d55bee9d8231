/*
 * Picks a font and color for a report section from its section kind and field name, loading every
 * section's font from the Font Setting table once on first use. GetFontForCrystalSection chooses a
 * section index from the section kind, narrows it by substrings of the upper-cased field name,
 * then reads the arrays that Load fills. Load throws unless each index in range gets a row, so a
 * completed load leaves a font for every section.
 */
using System;
using System.Drawing;
using System.Linq;
using Welnenix.DataAccessLayer;

namespace PelvoNor {
	public class FontSetting {

		/// <summary>
		/// Values index SectFonts and SectColors; COUNT_ sizes both arrays and bounds the Report
		/// Section numbers accepted in Load.
		/// </summary>
		enum SectIx : int {
			RS_REPORT_TITLE = 0,
			RS_REGISTERED_NAME,
			RS_PRACTICE_NAME,
			RS_REPORT_DATE,
			RS_PAGE_NUMBER,
			RS_COLUMN_HEADERS,
			RS_DETAIL_LINES,
			RS_SUBTOTALS,
			RS_REPORT_TOTALS,
			COUNT_
		}

		private Font[] SectFonts;
		private Color[] SectColors;

		public bool GetFontForCrystalSection(string areaSectionKind, string fldName, out Font outFont, out Color outColor) {
			outFont = null;
			outColor = Color.Empty;

			fldName = fldName.ToUpper();
			// SectFonts stays null until the first call, so the table is read lazily, once per
			// instance.
			if (SectFonts == null)
				Load();

			SectIx iX;

			//look at general section name first
			if (areaSectionKind == "PageHeader" || areaSectionKind == "ReportHeader" || areaSectionKind == "GroupHeader") {
				iX = SectIx.RS_COLUMN_HEADERS;
			} else if (areaSectionKind == "PageFooter") {
				iX = SectIx.RS_REPORT_DATE;
			} else if (areaSectionKind == "ReportFooter") {
				iX = SectIx.RS_REPORT_TOTALS;
			} else if (areaSectionKind == "GroupFooter") {
				iX = SectIx.RS_SUBTOTALS;
			} else if (areaSectionKind == "Detail") {
				iX = SectIx.RS_DETAIL_LINES;
			} else {
				return false;
			}
			//then look for more specific information about what this text is
			if (iX == SectIx.RS_REPORT_DATE) {
				if (fldName.Contains("PAGEN")) {
					iX = SectIx.RS_PAGE_NUMBER;
				} else if (!fldName.Contains("PRINTDATE") && !fldName.Contains("PRINTTIME") && !fldName.Contains("PRINTED ON")) {
					return false;
				}
			} else if (iX == SectIx.RS_COLUMN_HEADERS) {
				if (fldName.Contains("REPORTTITLE")) {
					iX = SectIx.RS_REPORT_TITLE;
				} else if (fldName.Contains("REGISTRATIONNAME")) {
					iX = SectIx.RS_REGISTERED_NAME;
				} else if (fldName.Contains("PRACTICENAME")) {
					iX = SectIx.RS_PRACTICE_NAME;
				}
			}
			outFont = SectFonts[(int)iX];
			outColor = SectColors[(int)iX];

			return true;
		}


		//Load one font from [Font Setting] table
		private Font LoadFont(DbStmt s) {
			FontStyle style = FontStyle.Regular;
			if (s.I("") > 550)
				style |= FontStyle.Bold;
			if (s.I("Rpt Font Itlc") > 0)
				style |= FontStyle.Italic;
			if (s.I("") > 0)
				style |= FontStyle.Underline;
			if (s.I("") > 0)
				style |= FontStyle.Strikeout;

			return new Font(s.S("Rpt Font Face"), (float)s.F("") / 10.0f, style, GraphicsUnit.Point, (byte)s.I("Rpt Font Char"));
		}

		//load all fonts from FontSetting table
		private void Load() {
			SectFonts = new Font[(int)SectIx.COUNT_];
			SectColors = new Color[(int)SectIx.COUNT_];

			using (WelnenixCon con = new WelnenixCon()) {

				using (DbStmt stmt = con.NewStmt()) {
					stmt.Open("select * from [Font Setting] where [Report Type] = 0");
					while (stmt.Read()) {
						int i = stmt.I("Report Section");
						// A section number outside 0 to COUNT_ - 1 throws rather than indexing
						// past the arrays.
						if (i < 0 || i >= (int)SectIx.COUNT_)
							throw new ArgumentOutOfRangeException(string.Format("FontSetting:Load - Invalid Report Section {0} in Font Setting table", i));
						SectFonts[i] = LoadFont(stmt);
						int c = stmt.I("");
						// The low byte becomes red, the next byte green and the third blue; e.g.
						// 0x00FF8000 gives red 0, green 128, blue 255.
						SectColors[i] = Color.FromArgb(c & 0x000000ff, (c & 0x0000ff00) >> 8, (c & 0x00ff0000) >> 16);
					}
				}
			}
			// Every section index must have a row; the first one left without a font throws.
			for (int i = 0; i < (int)SectIx.COUNT_; i++)
				if (SectFonts[i] == null)
					throw new ArgumentOutOfRangeException(string.Format("FontSetting:Load - Report section {0} not found in Font Setting table", i));
		}
	}
}
