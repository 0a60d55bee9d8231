/*
 * Binds several Crystal Reports definitions, each embedded as an .rpt resource, to typed C#
 * classes, and pairs each one with a component the report engine can cache. Each ReportClass
 * subclass names its resource with fixed strings. It exposes the definition's sections and
 * parameter fields as properties that read fixed positions from ReportDefinition.Sections and
 * DataDefinition.ParameterFields. Each Cached companion builds a fresh instance of its report in
 * CreateReport, passes along its own designer Site, and answers the caching questions with
 * constants. Neither kind of class declares fields, so all state lives in the base ReportClass or
 * Component.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;
using CrystalDecisions.CrystalReports.Engine;
namespace ZendaVel.Reports
{
/// <summary>
/// Typed wrapper over UserLoginReport.rpt. Section positions 0 to 4 and parameter positions 0 to 3
/// must follow the order stored in that file. The properties look up only by position, so
/// reordering the file quietly changes what each property returns.
/// </summary>
public class UserLoginReport : ReportClass
{
	public UserLoginReport()
	{
	}

  /// <summary>
  /// The getter always returns the short file name and the setter discards the value. Assignments
  /// from the designer or from callers have no effect, and this literal is the only source of the
  /// name.
  /// </summary>
  public override string ResourceName
  {
    get
    {
      return "UserLoginReport.rpt";
    }
    set
    {
      // do nothing
    }
  }

  /// <summary>
  /// Fixed at true; the empty setter means no caller can switch it off.
  /// </summary>
  public override bool NewGenerator
  {
    get { return true; }
    set { }
  }
  /// <summary>
  /// A literal that is not built from the namespace or from ResourceName. Renaming the class, the
  /// namespace or the .rpt file leaves it unchanged, so it has to be edited by hand to stay in step
  /// with them.
  /// </summary>
  public override string FullResourceName
  {
    get
    {
      return "ZendaVel.Reports.UserLoginReport.rpt";
    }
    set
    {
      // do nothing
    }
  }

  /// <summary>
  /// Browsable(false) keeps the property out of the designer's property grid, and Hidden stops the
  /// designer from writing code for it. Every section and parameter accessor in these classes
  /// carries the same pair.
  /// </summary>
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section ReportHeaderSection1
  {
    get
    {
      // Position 0 is the report header. Each later property reads the next index, so the report
      // footer is at 3 and the page footer comes after it at 4 in the collection order.
      return ReportDefinition.Sections[0];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section PageHeaderSection1
  {
    get
    {
      return ReportDefinition.Sections[1];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section DetailSection1
  {
    get
    {
      return ReportDefinition.Sections[2];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section ReportFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[3];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section PageFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[4];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__UAC_PracticeName
  {
    get
    {
      // Parameters are read by position: PracticeName 0, RegistrationName 1, CoverPage 2, Guid 3.
      // Each call returns whatever field sits at that position; nothing here checks the field's
      // name.
      return DataDefinition.ParameterFields[0];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__UAC_RegistrationName
  {
    get
    {
      return DataDefinition.ParameterFields[1];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public IParameterField Parameter__UAC_CoverPage
  {
    get
    {
      return DataDefinition.ParameterFields[2];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__UAC_Guid
  {
    get
    {
      return DataDefinition.ParameterFields[3];
    }
  }
}
/// <summary>
/// ToolboxBitmap loads report.bmp from the assembly that holds ExportOptions, so the toolbox icon
/// comes from the Crystal library and not from this assembly. The class is the cacheable source
/// that the engine asks for UserLoginReport documents.
/// </summary>
[ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
public class CachedUserLoginReport : Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedUserLoginReport()
	{
	}

 /// <summary>
 /// Always true, and the setter ignores its input, so every instance offers its report for caching.
 /// </summary>
 [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual bool IsCacheable
  {
    get
    {
      return true;
    }
    set
    {
      //Do nothing; 
    }
  }

	/// <summary>
	/// Always false; the setter discards the value, so this component never asks for database logon
	/// details to be shared.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual bool ShareDBLogonInfo
  {
    get
    {
      return false;
    }
    set
    {
      //Do nothing; 
    }
  }
		
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public virtual TimeSpan CacheTimeOut
  {
    get
    {
      // Hands back the library's default constant. No per-report timeout is stored, and assigning
      // one has no effect.
      return CachedReportConstants.DEFAULT_TIMEOUT;
    }
    set 
    { 
      //Do nothing; 
    }
  }

  /// <summary>
  /// Builds a new UserLoginReport on every call, so each caller gets its own document with its own
  /// parameter values; no instance is reused here.
  /// </summary>
  public virtual ReportDocument CreateReport()
  {
    UserLoginReport rpt = new UserLoginReport();
    // Copies this component's Site onto the report so that the report joins the same designer
    // container. When the component is not sited, Site is null and the report stays unsited too.
    rpt.Site = Site;
    return rpt; 
  }

  /// <summary>
  /// Ignores the request and always returns null, so no request data ever goes into a key produced
  /// here.
  /// </summary>
  public virtual string GetCustomizedCacheKey(RequestContext request)
  {
    string key = null;
    
		return key;
  }
}
}
namespace ZendaVel.Reports.Sub_Reports
{
/// <summary>
/// Has the same five-section layout as UserLoginReport, from the report header at 0 to the page
/// footer at 4, but exposes no parameter fields.
/// </summary>
public class SalesTax_ProviderTotals : ReportClass
{
	public SalesTax_ProviderTotals()
	{
	}

  public override string ResourceName
  {
    get
    {
      return "SalesTax_ProviderTotals.rpt";
    }
    set
    {
      // do nothing
    }
  }

  public override bool NewGenerator
  {
    get { return true; }
    set { }
  }
  public override string FullResourceName
  {
    get
    {
      // The path contains "Sub Reports" with a space, while the C# namespace is Sub_Reports with
      // an underscore. Because the literal is not derived from the namespace, either one can
      // change without the other, so the two must be kept in step by hand.
      return "ZendaVel.Reports.Sub Reports.SalesTax_ProviderTotals.rpt";
    }
    set
    {
      // do nothing
    }
  }

  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section ReportHeaderSection1
  {
    get
    {
      return ReportDefinition.Sections[0];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section PageHeaderSection1
  {
    get
    {
      return ReportDefinition.Sections[1];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section DetailSection1
  {
    get
    {
      return ReportDefinition.Sections[2];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section ReportFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[3];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section PageFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[4];
    }
  }
}
/// <summary>
/// Cacheable source for the SalesTax_ProviderTotals subreport. It answers the caching questions
/// with the same constants as the other Cached classes.
/// </summary>
[ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
public class CachedSalesTax_ProviderTotals : Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedSalesTax_ProviderTotals()
	{
	}

 [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual bool IsCacheable
  {
    get
    {
      return true;
    }
    set
    {
      //Do nothing; 
    }
  }

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual bool ShareDBLogonInfo
  {
    get
    {
      return false;
    }
    set
    {
      //Do nothing; 
    }
  }
		
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual TimeSpan CacheTimeOut
  {
    get
    {
      return CachedReportConstants.DEFAULT_TIMEOUT;
    }
    set 
    { 
      //Do nothing; 
    }
  }

  /// <summary>
  /// Returns a new subreport document on each call. The fully qualified type name resolves to the
  /// class just above.
  /// </summary>
  public virtual ReportDocument CreateReport()
  {
    ZendaVel.Reports.Sub_Reports.SalesTax_ProviderTotals rpt = new ZendaVel.Reports.Sub_Reports.SalesTax_ProviderTotals();
    // Passes the component's Site, which may be null, to the new subreport, as the other
    // CreateReport methods do.
    rpt.Site = Site;
    return rpt; 
  }

  /// <summary>
  /// Always null, whatever the request holds.
  /// </summary>
  public virtual string GetCustomizedCacheKey(RequestContext request)
  {
    string key = null;
    
		return key;
  }
}
}
namespace ZendaVel.Reports.Sub_Reports
{
/// <summary>
/// This report has two detail sections, so the later indexes shift: DetailSection2 is at 3, the
/// report footer at 4 and the page footer at 5. Code that reaches its sections by position must use
/// these numbers, not those of the five-section reports.
/// </summary>
public class ManagedCareAnalysis_ProviderTotals : ReportClass
{
	public ManagedCareAnalysis_ProviderTotals()
	{
	}

  public override string ResourceName
  {
    get
    {
      return "ManagedCareAnalysis_ProviderTotals.rpt";
    }
    set
    {
      // do nothing
    }
  }

  public override bool NewGenerator
  {
    get { return true; }
    set { }
  }
  public override string FullResourceName
  {
    get
    {
      return "ZendaVel.Reports.Sub Reports.ManagedCareAnalysis_ProviderTotals.rpt";
    }
    set
    {
      // do nothing
    }
  }

  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section ReportHeaderSection1
  {
    get
    {
      return ReportDefinition.Sections[0];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section PageHeaderSection1
  {
    get
    {
      return ReportDefinition.Sections[1];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section DetailSection1
  {
    get
    {
      return ReportDefinition.Sections[2];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section DetailSection2
  {
    get
    {
      // Second detail section, between DetailSection1 at 2 and the report footer at 4.
      return ReportDefinition.Sections[3];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section ReportFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[4];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section PageFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[5];
    }
  }
}
/// <summary>
/// Cacheable source for ManagedCareAnalysis_ProviderTotals, with the same fixed answers: cacheable,
/// no shared logon, default timeout.
/// </summary>
[ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
public class CachedManagedCareAnalysis_ProviderTotals : Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedManagedCareAnalysis_ProviderTotals()
	{
	}

 [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual bool IsCacheable
  {
    get
    {
      return true;
    }
    set
    {
      //Do nothing; 
    }
  }

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public virtual bool ShareDBLogonInfo
  {
    get
    {
      return false;
    }
    set
    {
      //Do nothing; 
    }
  }
		
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual TimeSpan CacheTimeOut
  {
    get
    {
      return CachedReportConstants.DEFAULT_TIMEOUT;
    }
    set 
    { 
      //Do nothing; 
    }
  }

  /// <summary>
  /// Each call creates a separate subreport instance and gives it this component's Site.
  /// </summary>
  public virtual ReportDocument CreateReport()
  {
    ZendaVel.Reports.Sub_Reports.ManagedCareAnalysis_ProviderTotals rpt = new ZendaVel.Reports.Sub_Reports.ManagedCareAnalysis_ProviderTotals();
    rpt.Site = Site;
    return rpt; 
  }

  /// <summary>
  /// No key is built from the request; the result is always null.
  /// </summary>
  public virtual string GetCustomizedCacheKey(RequestContext request)
  {
    string key = null;
    
		return key;
  }
}
}
namespace ZendaVel.Reports
{
/// <summary>
/// Eight sections and eight parameters. The digits in the section property names do not give their
/// positions, so use the index each getter reads.
/// </summary>
public class PatientPaymentDetail : ReportClass
{
	public PatientPaymentDetail()
	{
	}

  public override string ResourceName
  {
    get
    {
      return "PatientPaymentDetail.rpt";
    }
    set
    {
      // do nothing
    }
  }

  public override bool NewGenerator
  {
    get { return true; }
    set { }
  }
  public override string FullResourceName
  {
    get
    {
      return "ZendaVel.Reports.PatientPaymentDetail.rpt";
    }
    set
    {
      // do nothing
    }
  }

  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section ReportHeaderSection1
  {
    get
    {
      return ReportDefinition.Sections[0];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section PageHeaderSection1
  {
    get
    {
      return ReportDefinition.Sections[1];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section GroupHeaderSection2
  {
    get
    {
      // GroupHeaderSection2 reads index 2 and GroupHeaderSection3 reads index 3. The digits match
      // here, but not for DetailSection5 at 4 or GroupFooterSection1 at 5.
      return ReportDefinition.Sections[2];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section GroupHeaderSection3
  {
    get
    {
      return ReportDefinition.Sections[3];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section DetailSection5
  {
    get
    {
      // Index 4, not 5: the digit in the name is not the position.
      return ReportDefinition.Sections[4];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section GroupFooterSection1
  {
    get
    {
      // The single group footer sits at 5, after the detail section and before the report footer
      // at 6.
      return ReportDefinition.Sections[5];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section ReportFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[6];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section PageFooterSection1
  {
    get
    {
      // The page footer is the last section, at 7.
      return ReportDefinition.Sections[7];
    }
  }
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__UAC_Year
  {
    get
    {
      // Year is parameter 0. The practice fields follow in a fixed order: name 1, Addr1 2, Addr2
      // 3, City 4, State 5, Zip 6, ZipPlus4 7. Unlike the UAC_ parameters of the other reports,
      // none of these has a GUID or cover page entry.
      return DataDefinition.ParameterFields[0];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public IParameterField Parameter__PracticeName
  {
    get
    {
      return DataDefinition.ParameterFields[1];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__PracticeAddr1
  {
    get
    {
      return DataDefinition.ParameterFields[2];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__PracticeAddr2
  {
    get
    {
      return DataDefinition.ParameterFields[3];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public IParameterField Parameter__PracticeCity
  {
    get
    {
      return DataDefinition.ParameterFields[4];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__PracticeState
  {
    get
    {
      return DataDefinition.ParameterFields[5];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__PracticeZip
  {
    get
    {
      return DataDefinition.ParameterFields[6];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__PracticeZipPlus4
  {
    get
    {
      // ZipPlus4 is the last position, 7; any parameter added to the .rpt after it would need a
      // new index here.
      return DataDefinition.ParameterFields[7];
    }
  }
}
/// <summary>
/// Cacheable source for PatientPaymentDetail; its caching answers are constants, as in the other
/// Cached classes.
/// </summary>
[ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
public class CachedPatientPaymentDetail : Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedPatientPaymentDetail()
	{
	}

 [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual bool IsCacheable
  {
    get
    {
      return true;
    }
    set
    {
      //Do nothing; 
    }
  }

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual bool ShareDBLogonInfo
  {
    get
    {
      return false;
    }
    set
    {
      //Do nothing; 
    }
  }
		
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual TimeSpan CacheTimeOut
  {
    get
    {
      return CachedReportConstants.DEFAULT_TIMEOUT;
    }
    set 
    { 
      //Do nothing; 
    }
  }

  public virtual ReportDocument CreateReport()
  {
    // A fresh PatientPaymentDetail on each call, so the parameter values set on one document do
    // not carry over to another.
    PatientPaymentDetail rpt = new PatientPaymentDetail();
    rpt.Site = Site;
    return rpt; 
  }

  public virtual string GetCustomizedCacheKey(RequestContext request)
  {
    // The request is not read; the key is always null.
    string key = null;
    
		return key;
  }
}
}
namespace ZendaVel.Reports
{
/// <summary>
/// Six sections, with two detail sections at 2 and 3. The parameters appear in the same order as in
/// UserLoginReport: PracticeName, RegistrationName, CoverPage, Guid.
/// </summary>
public class EligibilityResults : ReportClass
{
	public EligibilityResults()
	{
	}

  public override string ResourceName
  {
    get
    {
      return "EligibilityResults.rpt";
    }
    set
    {
      // do nothing
    }
  }

  public override bool NewGenerator
  {
    get { return true; }
    set { }
  }
  public override string FullResourceName
  {
    get
    {
      return "ZendaVel.Reports.EligibilityResults.rpt";
    }
    set
    {
      // do nothing
    }
  }

  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section ReportHeaderSection2
  {
    get
    {
      // Named ReportHeaderSection2, but reads index 0, the first section.
      return ReportDefinition.Sections[0];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section PageHeaderSection1
  {
    get
    {
      return ReportDefinition.Sections[1];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section DetailSection1
  {
    get
    {
      return ReportDefinition.Sections[2];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section DetailSection2
  {
    get
    {
      // The second detail section, at 3; the report footer follows at 4 and the page footer at 5.
      return ReportDefinition.Sections[3];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section ReportFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[4];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section PageFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[5];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__UAC_PracticeName
  {
    get
    {
      // Positions 0 to 3 hold PracticeName, RegistrationName, CoverPage and Guid, the same layout
      // as UserLoginReport.
      return DataDefinition.ParameterFields[0];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public IParameterField Parameter__UAC_RegistrationName
  {
    get
    {
      return DataDefinition.ParameterFields[1];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public IParameterField Parameter__UAC_CoverPage
  {
    get
    {
      return DataDefinition.ParameterFields[2];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__UAC_Guid
  {
    get
    {
      return DataDefinition.ParameterFields[3];
    }
  }
}
/// <summary>
/// Cacheable source for EligibilityResults, using the same constant caching answers.
/// </summary>
[ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
public class CachedEligibilityResults : Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedEligibilityResults()
	{
	}

 [Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public virtual bool IsCacheable
  {
    get
    {
      return true;
    }
    set
    {
      //Do nothing; 
    }
  }

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual bool ShareDBLogonInfo
  {
    get
    {
      return false;
    }
    set
    {
      //Do nothing; 
    }
  }
		
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual TimeSpan CacheTimeOut
  {
    get
    {
      return CachedReportConstants.DEFAULT_TIMEOUT;
    }
    set 
    { 
      //Do nothing; 
    }
  }

  public virtual ReportDocument CreateReport()
  {
    // Each call yields a separate EligibilityResults and gives it this component's Site.
    EligibilityResults rpt = new EligibilityResults();
    rpt.Site = Site;
    return rpt; 
  }

  public virtual string GetCustomizedCacheKey(RequestContext request)
  {
    // Always null, regardless of the request.
    string key = null;
    
		return key;
  }
}
}
namespace ZendaVel.Reports
{
/// <summary>
/// Five sections laid out as in UserLoginReport, but with the last two parameters in a different
/// order.
/// </summary>
public class DiagnosisCodeList : ReportClass
{
	public DiagnosisCodeList()
	{
	}

  public override string ResourceName
  {
    get
    {
      return "DiagnosisCodeList.rpt";
    }
    set
    {
      // do nothing
    }
  }

  public override bool NewGenerator
  {
    get { return true; }
    set { }
  }
  public override string FullResourceName
  {
    get
    {
      return "ZendaVel.Reports.DiagnosisCodeList.rpt";
    }
    set
    {
      // do nothing
    }
  }

  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section ReportHeaderSection1
  {
    get
    {
      return ReportDefinition.Sections[0];
    }
  }
  
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  [Browsable(false)]
  public Section PageHeaderSection1
  {
    get
    {
      return ReportDefinition.Sections[1];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section DetailSection1
  {
    get
    {
      return ReportDefinition.Sections[2];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section ReportFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[3];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Section PageFooterSection1
  {
    get
    {
      return ReportDefinition.Sections[4];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__UAC_PracticeName
  {
    get
    {
      return DataDefinition.ParameterFields[0];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__UAC_RegistrationName
  {
    get
    {
      return DataDefinition.ParameterFields[1];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__UAC_Guid
  {
    get
    {
      // Guid is at 2 and CoverPage at 3, the reverse of UserLoginReport and EligibilityResults.
      // Code that sets parameters by position therefore cannot share one index table across these
      // reports.
      return DataDefinition.ParameterFields[2];
    }
  }
  
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IParameterField Parameter__UAC_CoverPage
  {
    get
    {
      return DataDefinition.ParameterFields[3];
    }
  }
}
/// <summary>
/// Cacheable source for DiagnosisCodeList, with fixed caching answers and the library's default
/// timeout.
/// </summary>
[ToolboxBitmapAttribute(typeof(ExportOptions), "report.bmp")]
public class CachedDiagnosisCodeList : Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedDiagnosisCodeList()
	{
	}

 [Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public virtual bool IsCacheable
  {
    get
    {
      return true;
    }
    set
    {
      //Do nothing; 
    }
  }

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public virtual bool ShareDBLogonInfo
  {
    get
    {
      return false;
    }
    set
    {
      //Do nothing; 
    }
  }
		
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
  public virtual TimeSpan CacheTimeOut
  {
    get
    {
      return CachedReportConstants.DEFAULT_TIMEOUT;
    }
    set 
    { 
      //Do nothing; 
    }
  }

  public virtual ReportDocument CreateReport()
  {
    // A new DiagnosisCodeList per call; no instance is kept by this component.
    DiagnosisCodeList rpt = new DiagnosisCodeList();
    rpt.Site = Site;
    return rpt; 
  }

  public virtual string GetCustomizedCacheKey(RequestContext request)
  {
    // The request plays no part; the returned key is always null.
    string key = null;
    
		return key;
  }
}
}
