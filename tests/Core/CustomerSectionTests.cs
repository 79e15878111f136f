/*
 * Checks that a CustomerSection subclass fills its marked fields from the program's config file
 * and leaves fields the file omits at their initial values.
 */
using System;
using System.IO;
using PeldaRo.Attribute;
using PeldaRo.Configurations;
using Xunit;

namespace PeldaRo.Tests.Core
{
    public class Point
    {
        public int X;
    }

    [CustomerSection("Sample")]
    public class SampleSection : CustomerSection<SampleSection>
    {
        [CustomerField("Count")] public int Count = 1;
        [CustomerField("Day")] public DayOfWeek Day;
        [CustomerField("Point")] public Point Point;
        [CustomerField("Name")] public string Name = "none";
    }

    public class CustomerSectionTests
    {
        [Fact]
        public void SectionLoadsConfiguredFieldsAndKeepsDefaultsOfMissingOnes()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            // The section is declared with IgnoreSectionHandler so the config system accepts the
            // Sample element.
            File.WriteAllText(file, "<configuration><configSections><section name=\"Sample\" type=\"System.Configuration.IgnoreSectionHandler, System\" /></configSections><Sample><Count>7</Count><Day>Friday</Day><Point><X>3</X></Point></Sample></configuration>");
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = file };
            // The new domain reads this file as its config; the callback runs inside it, so the
            // values come back as one string through SetData.
            AppDomain domain = AppDomain.CreateDomain("config", null, setup);
            try
            {
                domain.DoCallBack(() =>
                {
                    SampleSection s = SampleSection.Instance;
                    AppDomain.CurrentDomain.SetData("r", s.Count + "," + s.Day + "," + s.Point.X + "," + s.Name);
                });
                // Count 7 and Day Friday replace their defaults, Point is filled from its nested X
                // element, and Name, absent from the file, keeps "none".
                Assert.Equal("7,Friday,3,none", domain.GetData("r"));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(file);
            }
        }
    }
}
