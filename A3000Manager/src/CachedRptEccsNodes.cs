/*
 * Wraps the RptEccsNodes report as a designer component that implements ICachedReport, so a report
 * cache can ask it for a new report document on demand. Its cache settings are fixed: cacheable,
 * no shared database logon and the default timeout, and every setter discards the value assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;

namespace A3000.Manager
{
    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedRptEccsNodes : Component, ICachedReport
    {
        public CachedRptEccsNodes()
        {
        }
        #region ICachedReport members
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Boolean IsCacheable
        {
            get { return true; }
            // Assignments are ignored, so IsCacheable always reads true.
            set { }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Boolean ShareDBLogonInfo
        {
            get { return false; }
            set { }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get { return CachedReportConstants.DEFAULT_TIMEOUT; }
            set { }
        }
        public virtual ReportDocument CreateReport()
        {
            RptEccsNodes rptDoc = new RptEccsNodes();
            // The new report takes this component's Site, placing it in the same container.
            rptDoc.Site = Site;
            return rptDoc;
        }
        public virtual String GetCustomizedCacheKey(RequestContext request)
        {
            // Default key generated based on the name, parameter fields, 
            // selection formula, sort order and drill down info.
            String key = null;
            // Always returns null, since nothing from the request is used to build a key.
            return key;
        }
        #endregion
    }
}
