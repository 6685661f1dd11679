// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine.ReportClass): a report whose
// layout is embedded in its own assembly under FullResourceName. The layout is plain XML:
//   <Report Name="...">
//     <Parameter Name="..." />                                   parameter fields, in order
//     <Section Name="..." Kind="ReportHeader|PageHeader|Details|ReportFooter|PageFooter"
//              NewPageBefore="true" ShownBy="parameter name">    sections, in order
//       <Field Name="..." Text="caption" Source="ReportTitle|{?Parameter}|{Table.Column}" />
//       <Picture Name="..." Source="{Table.Column}" />
//       <Subreport Name="..." Report="subreport name" />
//     </Section>
//   </Report>
using System.IO;
using System.Xml.Linq;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportClass : ReportDocument
    {
        private bool layoutLoaded;

        public virtual string ResourceName { get; set; }

        public virtual bool NewGenerator { get; set; }

        public virtual string FullResourceName { get; set; }

        internal override void LoadLayout()
        {
            if (layoutLoaded)
                return;
            layoutLoaded = true;

            XElement layout;
            using (Stream stream = GetType().Assembly.GetManifestResourceStream(FullResourceName))
            {
                if (stream == null)
                    throw new FileNotFoundException("The report layout " + FullResourceName + " is not embedded in " + GetType().Assembly.GetName().Name + ".");
                // Crystal Reports reads an embedded .rpt report file, which is not XML; this stub
                // parses the embedded resource as the XML layout described above.
                layout = XElement.Load(stream);
            }

            Name = (string)layout.Attribute("Name");
            foreach (XElement parameter in layout.Elements("Parameter"))
                dataDefinition.ParameterFields.Add(new ParameterField() { ParameterFieldName = (string)parameter.Attribute("Name") });

            foreach (XElement sectionElement in layout.Elements("Section"))
            {
                Section section = new Section()
                {
                    Name = (string)sectionElement.Attribute("Name"),
                    Kind = (string)sectionElement.Attribute("Kind"),
                    NewPageBefore = (bool?)sectionElement.Attribute("NewPageBefore") ?? false,
                    ShownBy = (string)sectionElement.Attribute("ShownBy")
                };
                foreach (XElement objectElement in sectionElement.Elements())
                {
                    ReportObject reportObject = new ReportObject()
                    {
                        Name = (string)objectElement.Attribute("Name"),
                        Kind = objectElement.Name.LocalName,
                        Text = (string)objectElement.Attribute("Text") ?? "",
                        Source = (string)objectElement.Attribute("Source"),
                        SubreportName = (string)objectElement.Attribute("Report")
                    };
                    if (reportObject.SubreportName != null)
                        subreports.Add(new ReportDocument() { Name = reportObject.SubreportName });
                    section.ReportObjects.Add(reportObject);
                    definition.ReportObjects.Add(reportObject);
                }
                definition.Sections.Add(section);
            }
        }
    }
}
