// The report "ECCs and nodes" (commissioning/service report) as Manager.Report.cs fills it: its sections with the text
// objects SetReportText sets, the subreport "Statistik Armaturen" (statistics table of the fittings, own Text1..Text12)
// in GroupFooterSection2, and the parameter fields SetReportParameterFields sets. Built on the report engine stand-in.
using CrystalDecisions.CrystalReports.Engine;

namespace A3000.Manager
{
    /// <summary>
    /// The whole layout is built in the constructor; callers reach the sections through the
    /// read-only properties below and reach the text objects by the names registered here.
    /// </summary>
    public class RptEccsNodes : ReportClass
    {
        public RptEccsNodes()
        {
            // Each section gets its text objects as one space-separated string of names. The
            // numbering has gaps and follows no order, so filling code must use a name exactly as
            // it appears here.
            Section1 = AddSection("Section1", "Text18 Text82 Text26 Text21 Text43 Text44 Text45 Text46 Text24 Text22 Text47 Text48 Text49 Text19 Text23 Text25 Text130");
            ReportHeaderSection2 = AddSection("ReportHeaderSection2", "Text125 Text37 Text41 Text83 Text84 Text86 Text40 Text92 Text91 Text89 Text39 Text96 Text95 Text93 Text38 Text100 Text99 Text97 Text42 Text104 Text103 Text101 Text185");
            // GroupHeaderSection1 holds more text objects than any other section here, including
            // Text1, Text3 and Text4, names that the subreport uses again.
            GroupHeaderSection1 = AddSection("GroupHeaderSection1", "Text15 Text196 Text56 Text31 Text4 Text1 Text3 Text64 Text63 Text57 Text62 Text67 Text66 Text68 Text69 Text70 Text58 Text61 Text53 Text65 Text17 Text29 Text186 Text187 Text152 Text154 Text188 Text155 Text157 Text189 Text182 Text180 Text179 Text178 Text190 Text184 Text183");
            GroupHeaderSection2 = AddSection("GroupHeaderSection2", "Text195 Text16 Text7 Text33 Text8 Text11 Text2 Text129 Text12 Text127 Text28 Text79 Text80 Text81 Text20 Text34 Text13");
            GroupFooterSection2 = AddSection("GroupFooterSection2", "Text128 Text137");
            GroupFooterSection1 = AddSection("GroupFooterSection1", "Text27 Text124");
            GroupFooterSection4 = AddSection("GroupFooterSection4", "Text54 Text72 Text73 Text74 Text115 Text55 Text71 Text143 Text144 Text145 Text139 Text140 Text141 Text142");
            GroupFooterSection5 = AddSection("GroupFooterSection5", "Text158 Text161 Text162 Text163 Text164 Text159 Text160 Text132 Text149 Text148 Text147 Text146");
            GroupFooterSection3 = AddSection("GroupFooterSection3", "Text165 Text166 Text169 Text170 Text171 Text167 Text168 Text172 Text173 Text174 Text175 Text176 Text177 Text150 Text151");
            ReportFooterSection2 = AddSection("ReportFooterSection2", "Text133 Text134");
            Section4 = AddSection("Section4", "Text126 Text6 Text105 Text110 Text131 Text88 Text87 Text78 Text77 Text117 Text116 Text119 Text118 Text121 Text120 Text123 Text122 Text106 Text107 Text108 Text109 Text114 Text113 Text112");
            // The subreport takes GroupFooterSection2 as its host, so this call must come after
            // that section is assigned; placed earlier, it would receive null. Its detail section
            // lists Text1 to Text12, several of which also occur in the main report's sections, so
            // a name alone does not identify an object without knowing which report it is looked
            // up in.
            AddSubreport(GroupFooterSection2, "Statistik Armaturen", "DetailSection1", "Text1 Text2 Text3 Text4 Text5 Text6 Text7 Text8 Text9 Text10 Text11 Text12");
            // Parameter names contain hyphens but no spaces, so spaces alone separate them. Every
            // concatenated piece ends with a space so joining does not fuse two names. The names
            // come in families: eight REPORT-Page flags, four numbered CONFIG values plus an Info
            // entry for each of TD, HYG, CLN, SET and PC, and PERSONNEL-Name1 to Name5.
            AddParameterFields(
                "REPORT-Page-Cover REPORT-Page-Config REPORT-Page-Ecc REPORT-Page-FittingConfig " +
                "REPORT-Page-FittingStatistics REPORT-Page-Modules REPORT-Page-IDInfo REPORT-Page-Service " +
                "SOFTWARE-Version REPORT-Addressee REPORT-Addressee-Name REPORT-Addressee-Name2 " +
                "REPORT-Addressee-Street REPORT-Addressee-City REPORT-Typ COMPANY-Telsavex COMPANY-Address-Short " +
                "COMPANY-Address-Long PROJECT-Project-Name PROJECT-Structure-Name PROJECT-Object-Nr PROJECT-Street " +
                "PROJECT-City ORDERER-Name ORDERER-Name2 ORDERER-Street ORDERER-City ORDERER-Phone ORDERER-Contact " +
                "TECHNICIAN-Name TECHNICIAN-Phone CUSTOMER-Name CUSTOMER-Phone CONFIG-TD1 CONFIG-TD2 CONFIG-TD3 " +
                "CONFIG-TD4 CONFIG-TD-Info CONFIG-HYG1 CONFIG-HYG2 CONFIG-HYG3 CONFIG-HYG4 CONFIG-HYG-Info CONFIG-CLN1 " +
                "CONFIG-CLN2 CONFIG-CLN3 CONFIG-CLN4 CONFIG-CLN-Info CONFIG-SET1 CONFIG-SET2 CONFIG-SET3 CONFIG-SET4 " +
                "CONFIG-SET-Info CONFIG-PC1 CONFIG-PC2 CONFIG-PC3 CONFIG-PC4 CONFIG-PC-Info CONFIG-Components " +
                "SERVICE-Transfer SERVICE-Transfer-Info SERVICE-Briefing SERVICE-Briefing-Info SERVICE-Remarks " +
                "PERSONNEL-Name1 PERSONNEL-Name2 PERSONNEL-Name3 PERSONNEL-Name4 PERSONNEL-Name5 ");
        }

        /// <summary>
        /// The private setters leave all assignment to the constructor, so each property keeps
        /// pointing at the section built there.
        /// </summary>
        public Section Section1 { get; private set; }
        public Section ReportHeaderSection2 { get; private set; }
        public Section GroupHeaderSection1 { get; private set; }
        public Section GroupHeaderSection2 { get; private set; }
        public Section GroupFooterSection2 { get; private set; }
        public Section GroupFooterSection1 { get; private set; }
        public Section GroupFooterSection4 { get; private set; }
        public Section GroupFooterSection5 { get; private set; }
        public Section GroupFooterSection3 { get; private set; }
        public Section ReportFooterSection2 { get; private set; }
        public Section Section4 { get; private set; }
    }
}
