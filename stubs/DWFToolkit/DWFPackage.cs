// Stand-in for the DWF Toolkit: the package writer and reader of the DWF translator (Novastar.PlugIns.DWF). A package
// holds sections, each a list of resources (a role, a title and text; a picture as base64 text); its 3D graphics resources are
// model scenes (DWFModelScene). The real toolkit writes zipped DWF or DWFx packages with W3D streams;
// this one writes a plain XML file of its own and reads back only what it wrote.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DWFToolkit
{
    public class DWFException : Exception
    {
        public DWFException(string message) : base(message) { }
    }

    public class DWFResource
    {
        public const string RoleGraphics3d = "3d streaming graphics";
        public const string RoleMarkup = "markup";
        public const string RoleAnimation = "animation";
        public const string RoleThumbnail = "thumbnail";

        public DWFResource(string role, string title, string content)
        {
            Role = role;
            Title = title;
            Content = content;
        }

        public string Role { get; private set; }
        public string Title { get; private set; }
        public string Content { get; private set; }
    }

    public class DWFSection
    {
        private readonly List<DWFResource> mResources = new List<DWFResource>();

        public DWFSection(string type, string title)
        {
            Type = type;
            Title = title;
        }

        public string Type { get; private set; }
        public string Title { get; private set; }

        public IList<DWFResource> Resources
        {
            get { return mResources; }
        }

        public void AddResource(DWFResource resource)
        {
            mResources.Add(resource);
        }

        public IEnumerable<DWFResource> FindResourcesByRole(string role)
        {
            return mResources.Where(resource => resource.Role == role);
        }
    }

    public class DWFPackageWriter
    {
        private readonly string mFileName;
        private readonly List<DWFSection> mSections = new List<DWFSection>();

        public DWFPackageWriter(string fileName)
        {
            mFileName = fileName;
        }

        public void AddSection(DWFSection section)
        {
            mSections.Add(section);
        }

        /// <summary>
        /// Writes the package; a .dwfx file is marked as the XPS form of the package.
        /// </summary>
        public void WritePackage()
        {
            bool xps = string.Equals(Path.GetExtension(mFileName), ".dwfx", StringComparison.OrdinalIgnoreCase);
            XElement package = new XElement("DWFPackage", new XAttribute("format", xps ? "DWFx" : "DWF"),
                mSections.Select(section => new XElement("Section",
                    new XAttribute("type", section.Type), new XAttribute("title", section.Title ?? ""),
                    section.Resources.Select(resource => new XElement("Resource",
                        new XAttribute("role", resource.Role), new XAttribute("title", resource.Title ?? ""),
                        resource.Content ?? "")))));
            package.Save(mFileName);
        }
    }

    public class DWFPackageReader
    {
        private readonly string mFileName;

        public DWFPackageReader(string fileName)
        {
            mFileName = fileName;
        }

        /// <summary>
        /// The format the package was written in, "DWF" or "DWFx".
        /// </summary>
        public string Format
        {
            get { return (string)Load().Attribute("format"); }
        }

        public List<DWFSection> GetSections()
        {
            List<DWFSection> sections = new List<DWFSection>();
            foreach (XElement element in Load().Elements("Section"))
            {
                DWFSection section = new DWFSection((string)element.Attribute("type"), (string)element.Attribute("title"));
                foreach (XElement resource in element.Elements("Resource"))
                    section.AddResource(new DWFResource((string)resource.Attribute("role"), (string)resource.Attribute("title"), resource.Value));
                sections.Add(section);
            }
            return sections;
        }

        private XElement Load()
        {
            XElement package;
            try
            {
                package = XElement.Load(mFileName);
            }
            catch (System.Xml.XmlException)
            {
                throw new DWFException("Not a DWF package: " + mFileName);
            }
            if (package.Name != "DWFPackage")
                throw new DWFException("Not a DWF package: " + mFileName);
            return package;
        }
    }
}
