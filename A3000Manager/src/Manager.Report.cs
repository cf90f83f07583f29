/*
 * Fills an RptEccsNodes Crystal Reports document from the Manager form's controls. SetReportText
 * visits the report's sections one after another and hands captions to SetReportTextObjects by
 * text-object name. The captions come from three sources: form control texts, Texte entries, and
 * inline German/English literal pairs chosen by the current culture. SetReportParameterFields
 * copies checkbox states and text box contents into named report parameters. The two methods share
 * no state besides reading the same form controls, and neither one reassigns the rpt reference it
 * receives.
 */
using A3000.Manager.Properties;
using CrystalDecisions.CrystalReports.Engine;
using System;
using System.Windows.Forms;

namespace A3000.Manager
{
    public partial class Manager : Form, IA3000Host
    {

        #region - Report -

        /// <summary>
        /// Reassigns unsect to each report section in turn and pairs it with object names such as
        /// "Text12", so an object name only means something together with its section. The same
        /// name recurs across sections with different captions: "Text12" is "Sensor range A [cm]"
        /// in GroupHeaderSection2 but "Name" in GroupFooterSection2. rpt is never assigned here, so
        /// passing it by ref leaves the caller's variable pointing at the same report.
        /// </summary>
        private void SetReportText(ref RptEccsNodes rpt)
        {
            // CurrentCulture (the formatting culture, not CurrentUICulture) drives both the
            // German/English choice below and every ToUpper(ci) call, so uppercasing follows that
            // culture's casing rules.
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            // Only the first two letters of the culture name are compared, so "de-DE", "de-AT" and
            // "de-CH" all give true, and "en-US" or "fr-FR" give false and select the English
            // literals. A culture name shorter than two characters, such as the invariant
            // culture's empty name, makes Substring throw ArgumentOutOfRangeException.
            bool language = (ci.Name.Substring(0, 2) == "de");

            // The null initializer is overwritten on the next line; unsect is then reassigned once
            // per section, and every call that follows targets whichever section it currently
            // holds.
            Section unsect = null;
            unsect = rpt.Section1;
            // Common
            SetReportTextObjects(unsect, "Text18", Texte.Date);
            // Configuration
            SetReportTextObjects(unsect, "Text82", gbReport.Text.ToUpper(ci));
            // -------- Project --------
            SetReportTextObjects(unsect, "Text26", gbProject.Text.ToUpper(ci));
            // The project field captions are the form's own label texts, so renaming a label on
            // the form changes the matching report caption as well.
            SetReportTextObjects(unsect, "Text21", lProjectProObj.Text);
            SetReportTextObjects(unsect, "Text43", lProjectStrUni.Text);
            SetReportTextObjects(unsect, "Text44", lProjectObjNr.Text);
            SetReportTextObjects(unsect, "Text45", lProjectStreet.Text);
            SetReportTextObjects(unsect, "Text46", lProjectLocation.Text);
            // -------- Customer --------
            SetReportTextObjects(unsect, "Text24", gbCustomer.Text.ToUpper(ci));
            // The customer block is filled from the orderer labels; Text19 takes the caption of
            // lOrdererCustomerName.
            SetReportTextObjects(unsect, "Text22", lOrdererName.Text);
            SetReportTextObjects(unsect, "Text47", lOrdererStreet.Text);
            SetReportTextObjects(unsect, "Text48", lOrdererLocation.Text);
            SetReportTextObjects(unsect, "Text49", lOrdererPhone.Text);
            SetReportTextObjects(unsect, "Text19", lOrdererCustomerName.Text);
            // -------- Technician --------
            SetReportTextObjects(unsect, "Text23", gbTechnician.Text.ToUpper(ci));
            // Technician name and phone captions are copied from the form's technician labels
            // without uppercasing.
            SetReportTextObjects(unsect, "Text25", lTelsavexTechnician.Text);
            SetReportTextObjects(unsect, "Text130", lTelsavexTechnicianPhone.Text);

            // In the report header section, the page heading and the components heading are
            // uppercased, while the five configuration group headings go in exactly as the form
            // shows them.
            unsect = rpt.ReportHeaderSection2;
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text125", gbProject.Text.ToUpper(ci) + ":");
            // -------- Configuration --------
            SetReportTextObjects(unsect, "Text37", chbReportKonfig.Text.ToUpper(ci));
            // -------- Thermal Disinfection --------
            SetReportTextObjects(unsect, "Text41", gbConfigTd.Text);
            // Only checkboxes 1, 2 and 4 of each configuration group get a caption here; the third
            // checkbox of each group reaches the report only as a CONFIG-*3 parameter in
            // SetReportParameterFields.
            SetReportTextObjects(unsect, "Text83", cbConfigTd1.Text);
            SetReportTextObjects(unsect, "Text84", cbConfigTd2.Text);
            SetReportTextObjects(unsect, "Text86", cbConfigTd4.Text);
            // -------- Hygiene Flush --------
            SetReportTextObjects(unsect, "Text40", gbConfigHyg.Text);
            SetReportTextObjects(unsect, "Text92", cbConfigHyg1.Text);
            SetReportTextObjects(unsect, "Text91", cbConfigHyg2.Text);
            SetReportTextObjects(unsect, "Text89", cbConfigHyg4.Text);
            // -------- Thermal Cleaning --------
            SetReportTextObjects(unsect, "Text39", gbConfigClean.Text);
            SetReportTextObjects(unsect, "Text96", cbConfigClean1.Text);
            SetReportTextObjects(unsect, "Text95", cbConfigClean2.Text);
            SetReportTextObjects(unsect, "Text93", cbConfigClean4.Text);
            // -------- Setting Revers--------
            SetReportTextObjects(unsect, "Text38", gbConfigSetRev.Text);
            SetReportTextObjects(unsect, "Text100", cbConfigSetRev1.Text);
            SetReportTextObjects(unsect, "Text99", cbConfigSetRev2.Text);
            SetReportTextObjects(unsect, "Text97", cbConfigSetRev4.Text);
            // -------- Data Transfer--------
            SetReportTextObjects(unsect, "Text42", gbConfigPc.Text);
            SetReportTextObjects(unsect, "Text104", cbConfigPc1.Text);
            SetReportTextObjects(unsect, "Text103", cbConfigPc2.Text);
            SetReportTextObjects(unsect, "Text101", cbConfigPc4.Text);
            // -------- Components --------
            SetReportTextObjects(unsect, "Text185", gbConfigComponents.Text.ToUpper(ci));

            // GroupHeaderSection1 holds the per-ECC captions; the "ECC:" literal is identical in
            // both languages.
            unsect = rpt.GroupHeaderSection1;
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text15", "ECC:");
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text196", ((Control)tabReportConfiguration).Text.ToUpper(ci) + " ECC");
            // -------- Network --------
            SetReportTextObjects(unsect, "Text56", netMenu.Text);
            // From here on, language picks a German or an English literal. Pairs such as
            // "Firmware"/"Firmware" and "Port"/"Port" have identical branches, so those captions
            // print the same either way.
            SetReportTextObjects(unsect, "Text31", language ? "MAC-Adresse" : "MAC address");
            SetReportTextObjects(unsect, "Text4", language ? "Firmware" : "Firmware");
            SetReportTextObjects(unsect, "Text1", language ? "ECC IP-Adresse" : "ECC IP address");
            SetReportTextObjects(unsect, "Text3", language ? "Port" : "Port");
            SetReportTextObjects(unsect, "Text64", language ? "Ziel IP-Adresse" : "Target IP address");
            SetReportTextObjects(unsect, "Text63", language ? "Port" : "Port");
            // -------- Thermal Disinfection --------
            SetReportTextObjects(unsect, "Text57", gbConfigTd.Text);
            // Thermal disinfection timing captions are inline literal pairs, while the group
            // heading above them is the form's gbConfigTd text.
            SetReportTextObjects(unsect, "Text62", language ? "Aufheizzeit" : "Preheating time");
            SetReportTextObjects(unsect, "Text67", language ? "Einwirkzeit" : "Treatment time");
            SetReportTextObjects(unsect, "Text66", language ? "Wiederaufheizzeit" : "Reheating time");
            SetReportTextObjects(unsect, "Text68", language ? "Sicherheitszeit" : "Safety time window");
            SetReportTextObjects(unsect, "Text69", language ? "Quittierung" : "Confirm");
            SetReportTextObjects(unsect, "Text70", language ? "Netzweite TD" : "Netwide TD");
            // -------- Thermal Cleaning --------
            SetReportTextObjects(unsect, "Text58", gbConfigClean.Text);
            SetReportTextObjects(unsect, "Text61", language ? "Reinigungszeit" : "Cleaning durati.");
            SetReportTextObjects(unsect, "Text53", language ? "min." : "min");
            // The notes caption comes straight from the eccNotes control rather than from a
            // literal pair.
            SetReportTextObjects(unsect, "Text65", eccNotes.Text);
            // -------- I/O --------
            SetReportTextObjects(unsect, "Text17", Texte.Inputs);
            SetReportTextObjects(unsect, "Text29", Texte.Outputs);
            // -------- Status --------
            SetReportTextObjects(unsect, "Text186", Texte.Status.ToUpper(ci) + " ECC");
            SetReportTextObjects(unsect, "Text187", label72.Text);
            SetReportTextObjects(unsect, "Text152", Texte.VoltageOK);
            SetReportTextObjects(unsect, "Text154", Texte.USVAvailable);
            SetReportTextObjects(unsect, "Text188", Texte.SDCard);
            SetReportTextObjects(unsect, "Text155", Texte.SDModule);
            SetReportTextObjects(unsect, "Text157", Texte.SDCardInserted);
            SetReportTextObjects(unsect, "Text189", Texte.Inputs);
            // The numbered input and output captions carry their channel number inside the literal
            // ("1 Start ...", "2 ..."), so renumbering means editing both language branches.
            SetReportTextObjects(unsect, "Text182", language ? "1 Start Thermische Desinfektion" : "1 Start thermal disinfection");
            SetReportTextObjects(unsect, "Text180", language ? "2 Start Hygienespülung" : "2 Start hygiene flush");
            SetReportTextObjects(unsect, "Text179", language ? "3 Start Reinigungsabschaltung" : "3 Start cleaning switch-off");
            SetReportTextObjects(unsect, "Text178", language ? "4 Set Umschaltung Set B" : "4 Set switching set B");
            SetReportTextObjects(unsect, "Text190", Texte.Outputs);
            SetReportTextObjects(unsect, "Text184", language ? "1 TD OK/Fehlgeschlagen" : "1 TD OK/failed");
            SetReportTextObjects(unsect, "Text183", language ? "2 Sammelstörung" : "2 Cumulative error");

            // GroupHeaderSection2 heading joins the uppercased tab text and Texte.Fittings with a
            // space; for example, "Configuration" and "Fittings" give "CONFIGURATION FITTINGS".
            unsect = rpt.GroupHeaderSection2;
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text195", "ECC:");
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text16", ((Control)tabReportConfiguration).Text.ToUpper(ci) + " " + Texte.Fittings.ToUpper(ci));
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text7", language ? "Name" : "Name");
            // Units and code hints in brackets are part of each literal; the German yes/no marker
            // is "[j/n]" and the English one is "[y/n]", so both branches must change together.
            SetReportTextObjects(unsect, "Text33", language ? "Serien ID" : "Serial ID");
            SetReportTextObjects(unsect, "Text8", language ? "Gruppe" : "Group");
            SetReportTextObjects(unsect, "Text11", language ? "Armatur" : "Fitting");
            SetReportTextObjects(unsect, "Text2", language ? "Fließzeit A [s]" : "Flow duration A [s]");
            SetReportTextObjects(unsect, "Text129", language ? "Fließzeit B [s]" : "Flow duration B [s]");
            SetReportTextObjects(unsect, "Text12", language ? "Reichweite A [cm]" : "Sensor range A [cm]");
            SetReportTextObjects(unsect, "Text127", language ? "Reichweite B [cm]" : "Sensor range B [cm]");
            SetReportTextObjects(unsect, "Text28", language ? "Tmp Sensor [1/2]" : "Tmp Sensor [1/2]");
            SetReportTextObjects(unsect, "Text79", language ? "Hyg Typ [D/F]" : "Hyg Type [D/F]");
            SetReportTextObjects(unsect, "Text80", language ? "Hyg Intervall [m]" : "Hyg Interval [m]");
            SetReportTextObjects(unsect, "Text81", language ? "Hyg Fließzeit [s]" : "Hyg Flow durati. [s]");
            SetReportTextObjects(unsect, "Text20", language ? "Td Modus [T/Z]" : "Td Mode [T/Z]");
            SetReportTextObjects(unsect, "Text34", language ? "Td Zeit [m]" : "Td Time [m]");
            SetReportTextObjects(unsect, "Text13", language ? "ID modifiziert [j/n]" : "ID modified [y/n]");

            unsect = rpt.GroupFooterSection2;
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text128", "ECC:");
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text137", Texte.Statistics.ToUpper(ci) + " " + Texte.Fittings.ToUpper(ci));
            // grp is passed as the extra argument of the four-argument SetReportTextObjects
            // overload for all twelve statistics captions. It is a fixed German string whatever
            // language is active, while the captions passed with it switch language.
            string grp = "Statistik Armaturen";
            SetReportTextObjects(unsect, grp, "Text12", language ? "Name" : "Name");
            SetReportTextObjects(unsect, grp, "Text11", language ? "Serien ID" : "Serial ID");
            SetReportTextObjects(unsect, grp, "Text10", language ? "Gruppe" : "Group");
            SetReportTextObjects(unsect, grp, "Text9", language ? "Letzter Alarm [h]" : "Last alarm [h]");
            SetReportTextObjects(unsect, grp, "Text8", language ? "Letzte Hyg [h]" : "Last hyg [h]");
            SetReportTextObjects(unsect, grp, "Text7", language ? "Letzte TD [h]" : "Last TD [h]");
            // The German literal contains two spaces before "[j/n]", so the two branches differ in
            // spacing as well as in wording.
            SetReportTextObjects(unsect, grp, "Text6", language ? "TD Erfolg  [j/n]" : "TD successful [y/n]");
            SetReportTextObjects(unsect, grp, "Text5", language ? "Aktor 1 Zähler" : "Actuator 1 counter");
            SetReportTextObjects(unsect, grp, "Text4", language ? "Aktor 1 Zeit [s]" : "Actuator 1 time [s]");
            SetReportTextObjects(unsect, grp, "Text3", language ? "Aktor 2 Zähler" : "Actuator 2 counter");
            SetReportTextObjects(unsect, grp, "Text2", language ? "Aktor 2 Zeit [s]" : "Actuator 2 time [s]");
            SetReportTextObjects(unsect, grp, "Text1", language ? "Betriebszeit [h]" : "Operating time [h]");

            // GroupFooterSection1 only receives the "ECC:" label and the uppercased
            // Texte.FmSpecial heading.
            unsect = rpt.GroupFooterSection1;
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text27", "ECC:");
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text124", Texte.FmSpecial.ToUpper(ci));

            // GroupFooterSection4 heading joins two group box captions with " - ", so "A" and "B"
            // give "A - B". label146, label64, label62, label22, label38, label104 and label31 are
            // reused in GroupFooterSection5, and several of them also in GroupFooterSection3, so
            // editing one label changes every section that uses it.
            unsect = rpt.GroupFooterSection4;
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text54", gbConfigTd.Text + " - " + groupBox15.Text);
            SetReportTextObjects(unsect, "Text72", label146.Text);
            SetReportTextObjects(unsect, "Text73", label64.Text);
            SetReportTextObjects(unsect, "Text74", label62.Text);
            SetReportTextObjects(unsect, "Text115", label22.Text);
            // These captions join two label texts with "/", so "X" and "Y" give "X/Y"; label84
            // supplies the left part of three of them.
            SetReportTextObjects(unsect, "Text55", label84.Text + "/" + tdmP3ValveOpen.Text);
            SetReportTextObjects(unsect, "Text71", label84.Text + "/" + label83.Text);
            SetReportTextObjects(unsect, "Text143", label84.Text + "/" + label86.Text);
            SetReportTextObjects(unsect, "Text144", label87.Text + "/" + tdmP4QuickHeating.Text);
            SetReportTextObjects(unsect, "Text145", label88.Text + "/" + label90.Text);
            SetReportTextObjects(unsect, "Text139", label38.Text);
            SetReportTextObjects(unsect, "Text140", label104.Text);
            // "TD OK" is a fixed literal that is not localized, and GroupFooterSection5 repeats
            // it.
            SetReportTextObjects(unsect, "Text141", "TD OK");
            SetReportTextObjects(unsect, "Text142", label31.Text);

            // GroupFooterSection5 follows the same pattern as GroupFooterSection4, but its heading
            // uses groupBox14 instead of groupBox15 and its middle captions come from label74,
            // label77 and label59.
            unsect = rpt.GroupFooterSection5;
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text158", gbConfigTd.Text + " - " + groupBox14.Text);
            SetReportTextObjects(unsect, "Text161", label146.Text);
            SetReportTextObjects(unsect, "Text162", label64.Text);
            SetReportTextObjects(unsect, "Text163", label62.Text);
            SetReportTextObjects(unsect, "Text164", label22.Text);
            SetReportTextObjects(unsect, "Text159", label74.Text);
            SetReportTextObjects(unsect, "Text160", label77.Text);
            SetReportTextObjects(unsect, "Text132", label59.Text);
            SetReportTextObjects(unsect, "Text149", label38.Text);
            SetReportTextObjects(unsect, "Text148", label104.Text);
            SetReportTextObjects(unsect, "Text147", "TD OK");
            SetReportTextObjects(unsect, "Text146", label31.Text);

            // The GroupFooterSection3 heading is groupBox37 alone, without the thermal
            // disinfection prefix used in the two sections before it.
            unsect = rpt.GroupFooterSection3;
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text165", groupBox37.Text);
            SetReportTextObjects(unsect, "Text166", label146.Text);
            SetReportTextObjects(unsect, "Text169", label64.Text);
            SetReportTextObjects(unsect, "Text170", label62.Text);
            SetReportTextObjects(unsect, "Text171", label22.Text);
            SetReportTextObjects(unsect, "Text167", groupBox41.Text);
            SetReportTextObjects(unsect, "Text168", groupBox42.Text);
            SetReportTextObjects(unsect, "Text172", groupBox40.Text);
            SetReportTextObjects(unsect, "Text173", groupBox43.Text);
            // The three checkbox captions are taken as text only; their checked state is not used
            // anywhere in this method.
            SetReportTextObjects(unsect, "Text174", chbApmPayTime.Text);
            SetReportTextObjects(unsect, "Text175", chbApmExpTime.Text);
            SetReportTextObjects(unsect, "Text176", chbApmReleaseDelay.Text);
            SetReportTextObjects(unsect, "Text177", groupBox73.Text);
            SetReportTextObjects(unsect, "Text150", label38.Text);
            SetReportTextObjects(unsect, "Text151", label31.Text);

            // ReportFooterSection2 repeats the uppercased project heading with a trailing colon
            // and the uppercased Texte.UsedFittingsID heading.
            unsect = rpt.ReportFooterSection2;
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text133", gbProject.Text.ToUpper(ci) + ":");
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text134", Texte.UsedFittingsID.ToUpper(ci));

            // Section4 gets label146 five times, each paired with Texte.DateSignature, in the
            // object pairs Text78/Text77, Text117/Text116, Text119/Text118, Text121/Text120 and
            // Text123/Text122.
            unsect = rpt.Section4;
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text126", gbProject.Text.ToUpper(ci) + ":");
            // -------- Next Text --------
            SetReportTextObjects(unsect, "Text6", gbExecuted.Text.ToUpper(ci));
            // The executed-work checkboxes contribute their captions here and their checked states
            // as SERVICE-* parameters in SetReportParameterFields.
            SetReportTextObjects(unsect, "Text105", cbExecutedTraDoc.Text);
            SetReportTextObjects(unsect, "Text110", cbExecutedOpeBri.Text);
            SetReportTextObjects(unsect, "Text131", groupBox98.Text.ToUpper(ci));
            SetReportTextObjects(unsect, "Text88", Texte.InstructionAccepted.ToUpper(ci));
            SetReportTextObjects(unsect, "Text87", groupBox97.Text);
            SetReportTextObjects(unsect, "Text78", label146.Text);
            SetReportTextObjects(unsect, "Text77", Texte.DateSignature);
            SetReportTextObjects(unsect, "Text117", label146.Text);
            SetReportTextObjects(unsect, "Text116", Texte.DateSignature);
            SetReportTextObjects(unsect, "Text119", label146.Text);
            SetReportTextObjects(unsect, "Text118", Texte.DateSignature);
            SetReportTextObjects(unsect, "Text121", label146.Text);
            SetReportTextObjects(unsect, "Text120", Texte.DateSignature);
            SetReportTextObjects(unsect, "Text123", label146.Text);
            SetReportTextObjects(unsect, "Text122", Texte.DateSignature);
            // The acceptance block gets an uppercased Texte heading, a group box caption, label241
            // and its own date/signature caption.
            SetReportTextObjects(unsect, "Text106", Texte.SystemAccepted.ToUpper(ci));
            SetReportTextObjects(unsect, "Text107", groupBox96.Text);
            SetReportTextObjects(unsect, "Text108", label241.Text);
            SetReportTextObjects(unsect, "Text109", Texte.DateSignature);
            // The technician heading here is gbTechnician.Text without ToUpper, unlike the
            // uppercased technician heading in Section1.
            SetReportTextObjects(unsect, "Text114", gbTechnician.Text);
            SetReportTextObjects(unsect, "Text113", lTelsavexTechnician.Text);
            SetReportTextObjects(unsect, "Text112", Texte.DateSignature);

        }

        /// <summary>
        /// Looks up each parameter by its exact name in rpt.ParameterFields and calls AddValue on
        /// its CurrentValues, so every name used must exist in the report definition. CurrentValues
        /// is not cleared first, so each value is appended to whatever the parameter already holds
        /// on this report object.
        /// </summary>
        private void SetReportParameterFields(ref RptEccsNodes rpt)
        {
            // Page switches are one boolean per report page, read from the report tab checkboxes.
            rpt.ParameterFields["REPORT-Page-Cover"].CurrentValues.AddValue(chbReportKopf.Checked);
            rpt.ParameterFields["REPORT-Page-Config"].CurrentValues.AddValue(chbReportKonfig.Checked);
            rpt.ParameterFields["REPORT-Page-Ecc"].CurrentValues.AddValue(chbReportEccs.Checked);
            // FittingConfig and FittingStatistics both read chbReportFittings, so the two fitting
            // pages are always set to the same value.
            rpt.ParameterFields["REPORT-Page-FittingConfig"].CurrentValues.AddValue(chbReportFittings.Checked);
            rpt.ParameterFields["REPORT-Page-FittingStatistics"].CurrentValues.AddValue(chbReportFittings.Checked);
            rpt.ParameterFields["REPORT-Page-Modules"].CurrentValues.AddValue(chbReportModule.Checked);
            rpt.ParameterFields["REPORT-Page-IDInfo"].CurrentValues.AddValue(chbReportIDInfo.Checked);
            rpt.ParameterFields["REPORT-Page-Service"].CurrentValues.AddValue(chbReportUnterschrift.Checked);
            // The form title becomes the version text; a title "X" gives "Version: X".
            rpt.ParameterFields["SOFTWARE-Version"].CurrentValues.AddValue("Version: " + this.Text);
            rpt.ParameterFields["REPORT-Addressee"].CurrentValues.AddValue(chbReportAddressee.Checked);
            // When chbReportAddressee is cleared, all four addressee parameters get String.Empty,
            // while the ORDERER-* parameters below still receive the same text boxes' contents.
            rpt.ParameterFields["REPORT-Addressee-Name"].CurrentValues.AddValue(chbReportAddressee.Checked ? tbOrdererName.Text : String.Empty);
            rpt.ParameterFields["REPORT-Addressee-Name2"].CurrentValues.AddValue(chbReportAddressee.Checked ? tbOrdererCustomerName.Text : String.Empty);
            rpt.ParameterFields["REPORT-Addressee-Street"].CurrentValues.AddValue(chbReportAddressee.Checked ? tbOrdererStreet.Text : String.Empty);
            rpt.ParameterFields["REPORT-Addressee-City"].CurrentValues.AddValue(chbReportAddressee.Checked ? tbOrdererLocation.Text : String.Empty);
            rpt.ParameterFields["REPORT-Typ"].CurrentValues.AddValue(cbReportTyp.Text);
            // This company flag is always set to false, whatever the form shows.
            rpt.ParameterFields["COMPANY-Telsavex"].CurrentValues.AddValue(false);
            // The short address is one line with " - " between parts; "Name", "Street" and "City"
            // give "Name - Street - City", and an empty street still keeps both separators ("Name
            // -  - City").
            string address2 =
                tbReportCompanyName.Text +
                " - " +
                tbReportCompanyStreet.Text +
                " - " +
                tbReportCompanyLocation.Text;
            rpt.ParameterFields["COMPANY-Address-Short"].CurrentValues.AddValue(address2);
            // The long address puts a CRLF after every one of the seven entries, including the
            // last, so empty boxes become blank lines and the value always ends with a line break.
            string address1 =
                tbReportCompanyName.Text + "\r\n" +
                tbReportCompanyStreet.Text + "\r\n" +
                tbReportCompanyLocation.Text + "\r\n" +
                tbReportCompanyPhone.Text + "\r\n" +
                tbReportCompanyMail.Text + "\r\n" +
                tbReportCompanyWeb.Text + "\r\n" +
                tbReportCompanyMore1.Text + "\r\n";
            rpt.ParameterFields["COMPANY-Address-Long"].CurrentValues.AddValue(address1);
            rpt.ParameterFields["PROJECT-Project-Name"].CurrentValues.AddValue(tbProjectProObj.Text);
            rpt.ParameterFields["PROJECT-Structure-Name"].CurrentValues.AddValue(tbProjectStrUni.Text);
            rpt.ParameterFields["PROJECT-Object-Nr"].CurrentValues.AddValue(tbProjectObjNr.Text);
            rpt.ParameterFields["PROJECT-Street"].CurrentValues.AddValue(tbProjectStreet.Text);
            rpt.ParameterFields["PROJECT-City"].CurrentValues.AddValue(tbProjectLocation.Text);
            // ORDERER-Name2 and ORDERER-Contact are both filled from tbOrdererCustomerName.
            rpt.ParameterFields["ORDERER-Name"].CurrentValues.AddValue(tbOrdererName.Text);
            rpt.ParameterFields["ORDERER-Name2"].CurrentValues.AddValue(tbOrdererCustomerName.Text);
            rpt.ParameterFields["ORDERER-Street"].CurrentValues.AddValue(tbOrdererStreet.Text);
            rpt.ParameterFields["ORDERER-City"].CurrentValues.AddValue(tbOrdererLocation.Text);
            rpt.ParameterFields["ORDERER-Phone"].CurrentValues.AddValue(tbOrdererPhone.Text);
            rpt.ParameterFields["ORDERER-Contact"].CurrentValues.AddValue(tbOrdererCustomerName.Text);
            rpt.ParameterFields["TECHNICIAN-Name"].CurrentValues.AddValue(tbTechnicianName.Text);
            rpt.ParameterFields["TECHNICIAN-Phone"].CurrentValues.AddValue(tbTechnicianPhone.Text);
            rpt.ParameterFields["CUSTOMER-Name"].CurrentValues.AddValue(tbCustomerName.Text);
            rpt.ParameterFields["CUSTOMER-Phone"].CurrentValues.AddValue(tbCustomerPhone.Text);
            // Each configuration group sends all four checkbox states, including the third, which
            // has no caption in SetReportText, plus its free-text info box.
            rpt.ParameterFields["CONFIG-TD1"].CurrentValues.AddValue(cbConfigTd1.Checked);
            rpt.ParameterFields["CONFIG-TD2"].CurrentValues.AddValue(cbConfigTd2.Checked);
            rpt.ParameterFields["CONFIG-TD3"].CurrentValues.AddValue(cbConfigTd3.Checked);
            rpt.ParameterFields["CONFIG-TD4"].CurrentValues.AddValue(cbConfigTd4.Checked);
            rpt.ParameterFields["CONFIG-TD-Info"].CurrentValues.AddValue(tbConfigTd.Text);
            rpt.ParameterFields["CONFIG-HYG1"].CurrentValues.AddValue(cbConfigHyg1.Checked);
            rpt.ParameterFields["CONFIG-HYG2"].CurrentValues.AddValue(cbConfigHyg2.Checked);
            rpt.ParameterFields["CONFIG-HYG3"].CurrentValues.AddValue(cbConfigHyg3.Checked);
            rpt.ParameterFields["CONFIG-HYG4"].CurrentValues.AddValue(cbConfigHyg4.Checked);
            rpt.ParameterFields["CONFIG-HYG-Info"].CurrentValues.AddValue(tbConfigHyg.Text);
            rpt.ParameterFields["CONFIG-CLN1"].CurrentValues.AddValue(cbConfigClean1.Checked);
            rpt.ParameterFields["CONFIG-CLN2"].CurrentValues.AddValue(cbConfigClean2.Checked);
            rpt.ParameterFields["CONFIG-CLN3"].CurrentValues.AddValue(cbConfigClean3.Checked);
            rpt.ParameterFields["CONFIG-CLN4"].CurrentValues.AddValue(cbConfigClean4.Checked);
            rpt.ParameterFields["CONFIG-CLN-Info"].CurrentValues.AddValue(tbConfigClean.Text);
            rpt.ParameterFields["CONFIG-SET1"].CurrentValues.AddValue(cbConfigSetRev1.Checked);
            rpt.ParameterFields["CONFIG-SET2"].CurrentValues.AddValue(cbConfigSetRev2.Checked);
            rpt.ParameterFields["CONFIG-SET3"].CurrentValues.AddValue(cbConfigSetRev3.Checked);
            rpt.ParameterFields["CONFIG-SET4"].CurrentValues.AddValue(cbConfigSetRev4.Checked);
            rpt.ParameterFields["CONFIG-SET-Info"].CurrentValues.AddValue(tbConfigSetRev.Text);
            rpt.ParameterFields["CONFIG-PC1"].CurrentValues.AddValue(cbConfigPc1.Checked);
            rpt.ParameterFields["CONFIG-PC2"].CurrentValues.AddValue(cbConfigPc2.Checked);
            rpt.ParameterFields["CONFIG-PC3"].CurrentValues.AddValue(cbConfigPc3.Checked);
            rpt.ParameterFields["CONFIG-PC4"].CurrentValues.AddValue(cbConfigPc4.Checked);
            rpt.ParameterFields["CONFIG-PC-Info"].CurrentValues.AddValue(tbConfigPc.Text);
            rpt.ParameterFields["CONFIG-Components"].CurrentValues.AddValue(tbConfigComponents.Text);
            // Each service item sends its checkbox state together with the text box holding its
            // details.
            rpt.ParameterFields["SERVICE-Transfer"].CurrentValues.AddValue(cbExecutedTraDoc.Checked);
            rpt.ParameterFields["SERVICE-Transfer-Info"].CurrentValues.AddValue(tbExecutedTraDoc.Text);
            rpt.ParameterFields["SERVICE-Briefing"].CurrentValues.AddValue(cbExecutedOpeBri.Checked);
            rpt.ParameterFields["SERVICE-Briefing-Info"].CurrentValues.AddValue(tbExecutedOpeBri.Text);
            // Service remarks are passed as typed, so any line breaks in the text box stay in the
            // value.
            rpt.ParameterFields["SERVICE-Remarks"].CurrentValues.AddValue(tbServiceRemarks.Text);
            // The five personnel names are passed as typed, with no trimming or empty-value
            // substitution.
            rpt.ParameterFields["PERSONNEL-Name1"].CurrentValues.AddValue(tbPersonalName1.Text);
            rpt.ParameterFields["PERSONNEL-Name2"].CurrentValues.AddValue(tbPersonalName2.Text);
            rpt.ParameterFields["PERSONNEL-Name3"].CurrentValues.AddValue(tbPersonalName3.Text);
            rpt.ParameterFields["PERSONNEL-Name4"].CurrentValues.AddValue(tbPersonalName4.Text);
            rpt.ParameterFields["PERSONNEL-Name5"].CurrentValues.AddValue(tbPersonalName5.Text);
        }
        #endregion - Report -
    }
}
