// Stand-in for the QAIT launcher SDK: an adapter's description (platforms, their programs, the
// programs' features and parameters), written out as XML. Indexers create what they name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace QAITBase
{
    public class AdapterDescribe
    {
        public readonly Named<Platform> Platforms = new Named<Platform>(name => new Platform(name));

        public string XML
        {
            get
            {
                return new XElement("Adapter", Platforms.Items.Select(platform =>
                    new XElement("Platform", new XAttribute("Name", platform.Name), platform.Programs.Items.Select(program =>
                        new XElement("Program", new XAttribute("Name", program.Name), new XAttribute("Version", program.Version),
                            new XAttribute("DisplayName", program.DisplayName ?? ""), new XAttribute("DefaultFeature", program.DefaultFeature ?? ""),
                            new XAttribute("LicenseType", program.LicensingInfo.LicenseType), new XAttribute("LicenseVisible", program.LicensingInfo.Visible),
                            program.Features.Items.Select(feature =>
                                new XElement("Feature", new XAttribute("Name", feature.FeatureName), new XAttribute("Owner", feature.Owner),
                                    new XAttribute("NeedsConnection", feature.NeedsConnection), new XAttribute("Licensed", feature.Licensed),
                                    feature.Parameters.Items.Select(parameter =>
                                        new XElement("Parameter", new XAttribute("Name", parameter.Name), new XAttribute("Required", parameter.Required)))))))))).ToString();
            }
        }
    }

    public class Named<T>
    {
        private readonly Func<string, T> create;
        private readonly Dictionary<string, T> items = new Dictionary<string, T>();
        internal readonly List<T> Items = new List<T>();

        internal Named(Func<string, T> create)
        {
            this.create = create;
        }

        public T this[string name]
        {
            get
            {
                T item;
                if (!items.TryGetValue(name, out item))
                {
                    items[name] = item = create(name);
                    Items.Add(item);
                }
                return item;
            }
        }
    }

    public class Platform
    {
        public readonly string Name;
        public readonly ProgramCollection Programs = new ProgramCollection();

        internal Platform(string name)
        {
            Name = name;
        }
    }

    public class ProgramCollection
    {
        internal readonly List<Program> Items = new List<Program>();

        public Program this[string name, Version version]
        {
            get
            {
                Program program = Items.FirstOrDefault(p => p.Name == name && p.Version == version);
                if (program == null)
                    Items.Add(program = new Program(name, version));
                return program;
            }
        }
    }

    public class Program
    {
        public readonly string Name;
        public readonly Version Version;
        public string DisplayName;
        public string DefaultFeature;
        public readonly LicensingInfo LicensingInfo = new LicensingInfo();
        public readonly FeatureCollection Features = new FeatureCollection();

        internal Program(string name, Version version)
        {
            Name = name;
            Version = version;
        }
    }

    public class LicensingInfo
    {
        public LicenseOptions LicenseType;
        public bool Visible = true;
    }

    public class FeatureCollection
    {
        internal readonly List<Feature> Items = new List<Feature>();

        public Feature Add(string featureName, Guid owner)
        {
            Feature feature = new Feature(featureName, owner);
            Items.Add(feature);
            return feature;
        }
    }

    public class Feature
    {
        public readonly string FeatureName;
        public readonly Guid Owner;
        public bool NeedsConnection = true;
        public LicenseOptions Licensed;
        public readonly Named<Parameter> Parameters = new Named<Parameter>(name => new Parameter(name));

        internal Feature(string featureName, Guid owner)
        {
            FeatureName = featureName;
            Owner = owner;
        }
    }

    public class Parameter
    {
        public readonly string Name;
        public bool Required;

        internal Parameter(string name)
        {
            Name = name;
        }
    }
}
