/*
 * Checks ReportsView's report rules by calling its non-public members through reflection, with no
 * practice open and no report shown. ButtonMap swaps a private dictionary into the static map
 * while the program's loader fills it, then restores the shared one. Parameter calls the hidden
 * CreateParameter, and ValueOf reads back its single discrete value. The font tests build report
 * definitions one area and section per object with Put, inject a font setting's private arrays,
 * and run the hidden SetFontOptions on the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Welnenix.Legacy;
using Xunit;
using ZendaVel;

namespace Welnenix.Tests
{
    // The rules ReportsView applies on its own: ribbon key -> report type, typed parameter values, fonts per section.
    [Collection("Reports")]
    public class ReportRulesTests
    {
        /// <summary>
        /// A single flag set finds hidden members whether they are static or instance.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        private static Dictionary<string, CrystalReportType> ButtonMap()
        {
            // The map is static and filled once by the program; a copy is loaded into a fresh dictionary so that the
            // program's own one-time call stays possible.
            var field = typeof(ReportsView).GetField("CrystalReportButtonNameToTypeMap", Hidden);
            var shared = field.GetValue(null);
            var own = new Dictionary<string, CrystalReportType>();
            // The finally block restores the shared map even if loading throws, so other code
            // still sees the program's dictionary.
            field.SetValue(null, own);
            try { ReportsView.LoadReportButtonNameToTypeMap(); }
            finally { field.SetValue(null, shared); }
            return own;
        }

        private static ParameterField Parameter(string name, string value)
        {
            // The (string, object) overload is chosen explicitly by its parameter types.
            var m = typeof(ReportsView).GetMethod("CreateParameter", Hidden, null, new[] { typeof(string), typeof(object) }, null);
            return (ParameterField)m.Invoke(null, new object[] { name, value });
        }

        /// <summary>
        /// Single asserts the parameter carries exactly one discrete current value.
        /// </summary>
        private static object ValueOf(ParameterField p) { return ((ParameterDiscreteValue)p.CurrentValues.Single()).Value; }

        [Fact]
        public void RibbonKeysMapEachToTheirOwnReportType()
        {
            var map = ButtonMap();
            Assert.Equal(78, map.Count);
            Assert.Equal(CrystalReportType.CR_LIST_OF_PATIENTS, map["PatientsReportButton"]);
            Assert.Equal(CrystalReportType.CR_LIST_OF_PATIENTS_ARCHIVED, map["ArchivedPatientsReportButton"]);
            Assert.Equal(CrystalReportType.CR_BILLING_HISTORY_DENTAL, map["ItemBillingHistoryReportButton"]);
            Assert.Equal(CrystalReportType.CR_MANAGED_CARE_ANALYSIS, map["ManageCareAnalysisReportButton"]);
            // Equal counts of keys and distinct values mean no two ribbon keys share a report
            // type.
            Assert.Equal(map.Count, map.Values.Distinct().Count());
            Assert.DoesNotContain(CrystalReportType.CR_NOT_A_REPORT, map.Values);
            // The unmapped marker is the enum's zero value, so a default enum value never passes
            // for a mapped report.
            Assert.Equal(0, (int)CrystalReportType.CR_NOT_A_REPORT);
        }

        [Fact]
        public void UnknownOrEmptyRibbonKeyShowsNoReport()
        {
            Assert.False(ReportsView.ShowReport("NoSuchReportButton"));
            Assert.False(ReportsView.ShowReport(""));
            Assert.False(ReportsView.ShowReport((string)null));
        }

        [Fact]
        public void ParameterValuesAreTypedByTheirPrefix()
        {
            // The braces and question mark are stripped from the name, so "{?StartDate}" becomes
            // StartDate.
            var date = Parameter("{?StartDate}", "Date:2020-01-31");
            Assert.Equal("StartDate", date.Name);
            // A valid date is stored as the DateTime's current-culture string, not as a DateTime.
            Assert.Equal(new DateTime(2020, 1, 31).ToString(), ValueOf(date));
            Assert.Equal(ParameterType.ReportParameter, date.ReportParameterType);

            // An unparsable date falls back to a fixed far-future DateTime instead of throwing.
            Assert.Equal(new DateTime(9999, 12, 31), ValueOf(Parameter("End", "Date:not a date")));
            // A Number value becomes a boxed int, and unparsable text gives 0.
            Assert.Equal(12, ValueOf(Parameter("Count", "Number:12")));
            Assert.Equal(0, ValueOf(Parameter("Count", "Number:twelve")));
            // Only the leading type prefix is removed, so the rest of the value, including a
            // second prefix, is kept verbatim.
            Assert.Equal("Number:5", ValueOf(Parameter("Label", "Text:Number:5")));
            Assert.Equal("plain 7", ValueOf(Parameter("Label", "plain 7")));
        }

        /// <summary>
        /// Each array holds nine entries, one per Font Setting row, indexed as listed in the
        /// comment in the test below.
        /// </summary>
        private static PelvoNor.FontSetting Fonts(Font[] fonts, Color[] colors)
        {
            var fs = new PelvoNor.FontSetting();
            typeof(PelvoNor.FontSetting).GetField("SectFonts", Hidden).SetValue(fs, fonts);
            typeof(PelvoNor.FontSetting).GetField("SectColors", Hidden).SetValue(fs, colors);
            return fs;
        }

        private static void ApplyFonts(PelvoNor.FontSetting fs, ReportDocument report, bool colorOnly)
        {
            typeof(ReportsView).GetMethod("SetFontOptions", Hidden).Invoke(null, new object[] { fs, report, colorOnly });
        }

        /// <summary>
        /// Each object gets its own area of the given kind, with one section named after the kind,
        /// such as DetailSection1.
        /// </summary>
        private static T Put<T>(ReportDocument report, AreaSectionKind kind, T obj) where T : ReportObject
        {
            var area = new Area(kind);
            var section = new Section(kind + "Section1");
            section.ReportObjects.Add(obj);
            area.Sections.Add(section);
            report.ReportDefinition.Areas.Add(area);
            return obj;
        }

        [Fact]
        public void FontSettingsGoToObjectsBySectionAndName()
        {
            // Font Setting rows by section: title, registered name, practice name, date, page number, column
            // headers, detail lines, subtotals, totals.
            var fonts = Enumerable.Range(0, 9).Select(i => new Font(FontFamily.GenericSansSerif, 8 + i)).ToArray();
            // Fonts grow from size 8 and colors vary by red value per index, so every row can be
            // told apart.
            var colors = Enumerable.Range(0, 9).Select(i => Color.FromArgb(10 * i, 0, 0)).ToArray();
            var report = new ZendaVel.Reports.PatientList();
            var title = Put(report, AreaSectionKind.ReportHeader, new FieldObject("ReportTitle1"));
            var practice = Put(report, AreaSectionKind.PageHeader, new FieldObject("PracticeName1"));
            var heading = Put(report, AreaSectionKind.GroupHeader, new TextObject("Patient Name"));
            var page = Put(report, AreaSectionKind.PageFooter, new FieldObject("PageNofM1"));
            var footerText = Put(report, AreaSectionKind.PageFooter, new TextObject("Confidential"));
            var detail = Put(report, AreaSectionKind.Detail, new FieldObject("Balance1"));
            var subtotal = Put(report, AreaSectionKind.GroupFooter, new FieldObject("SumOfBalance1"));
            var sub = new ReportDocument();
            var subDetail = Put(sub, AreaSectionKind.Detail, new FieldObject("Amount1"));
            report.Subreports.Add(sub);

            ApplyFonts(Fonts(fonts, colors), report, false);

            // The report-header title takes row 0, the practice name row 2, the page-number field
            // row 4, and the group-header text row 5 along with its color.
            Assert.Same(fonts[0], title.Font);
            Assert.Same(fonts[2], practice.Font);
            Assert.Same(fonts[5], heading.Font);
            Assert.Equal(colors[5], heading.Color);
            Assert.Same(fonts[4], page.Font);
            // A text object in the page footer is left untouched, keeping a null font and an empty
            // color.
            Assert.Null(footerText.Font);
            Assert.Equal(Color.Empty, footerText.Color);
            // Detail fields take row 6 and group-footer fields row 7; the subreport's detail field
            // also takes row 6, so subreports are covered.
            Assert.Same(fonts[6], detail.Font);
            Assert.Same(fonts[7], subtotal.Font);
            Assert.Same(fonts[6], subDetail.Font);
        }

        [Fact]
        public void ReportThatKeepsItsFontsGetsOnlyTheColors()
        {
            var fonts = Enumerable.Range(0, 9).Select(i => new Font(FontFamily.GenericSansSerif, 8 + i)).ToArray();
            var colors = Enumerable.Range(0, 9).Select(i => Color.FromArgb(0, 10 * i, 0)).ToArray();
            var report = new ZendaVel.Reports.PatientList();
            var total = Put(report, AreaSectionKind.ReportFooter, new FieldObject("GrandTotal1"));

            ApplyFonts(Fonts(fonts, colors), report, true);

            // With colorOnly the object's font stays unset, and the report footer still receives
            // the totals color from row 8.
            Assert.Null(total.Font);
            Assert.Equal(colors[8], total.Color);
        }
    }
}
