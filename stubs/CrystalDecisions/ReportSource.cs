// Stand-in for the outside report engine (namespace CrystalDecisions.ReportSource), written from the manager's
// CachedRptEccsNodes: the ICachedReport interface a cached report component implements, and its default timeout.
using System;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.ReportSource
{
    /// <summary>A component that creates its report on demand and says how it may be cached.</summary>
    public interface ICachedReport
    {
        bool IsCacheable { get; set; }
        bool ShareDBLogonInfo { get; set; }
        TimeSpan CacheTimeOut { get; set; }
        ReportDocument CreateReport();
        string GetCustomizedCacheKey(RequestContext request);
    }

    public static class CachedReportConstants
    {
        /// <summary>Cache time of a cached report unless it says otherwise.</summary>
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromMinutes(60);
    }
}
