// Stand-in for the DWG reading library (RealDWG) that the DWG translator (Novastar.PlugIns.DWG) reads drawings with. It reads
// a drawing kept in this stand-in's own plain form, an XML file that the callers write:
//   <drawing>
//     <layer name="Walls" color="255,0,0" weight="0.5" linetype="DASHED" off="false" />
//     <block name="*Model_Space">
//       <line layer="Walls" points="0,0,0 10,0,0 10,5,0" />       (a line or an open polyline)
//       <mesh layer="Walls" points="0,0,0 1,0,0 0,1,0" faces="0 1 2" />  (a solid's triangles)
//       <insert block="Bolt" layer="Walls" at="5,5,0" />
//     </block>
//     <layout name="Layout1" block="*Paper_Space" />
//   </drawing>
// A file in any other form is not a drawing and can't be read.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace RealDWG
{
    public struct DwgPoint
    {
        public double X, Y, Z;

        public DwgPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class DwgLayer
    {
        public string Name;
        public Color Color;
        /// <summary>Line weight in millimetres.</summary>
        public double LineWeight;
        public string LineType;
        public bool IsOff;
    }

    public abstract class DwgEntity
    {
        public string Layer;
    }

    public class DwgLine : DwgEntity
    {
        public List<DwgPoint> Points = new List<DwgPoint>();
    }

    public class DwgMesh : DwgEntity
    {
        public List<DwgPoint> Points = new List<DwgPoint>();
        public List<int> Faces = new List<int>();
    }

    public class DwgInsert : DwgEntity
    {
        public string Block;
        public DwgPoint Position;
    }

    public class DwgBlock
    {
        public string Name;
        public List<DwgEntity> Entities = new List<DwgEntity>();
    }

    public class DwgLayout
    {
        public string Name;
        public string Block;
    }

    public class DwgDatabase
    {
        public const string ModelSpace = "*Model_Space";

        public readonly List<DwgLayer> Layers = new List<DwgLayer>();
        public readonly Dictionary<string, DwgBlock> Blocks = new Dictionary<string, DwgBlock>(StringComparer.OrdinalIgnoreCase);
        public readonly List<DwgLayout> Layouts = new List<DwgLayout>();

        /// <summary>
        /// Reads a drawing; throws an InvalidDataException for a file that holds none.
        /// </summary>
        public static DwgDatabase Read(string fileName)
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            try
            {
                xml.Load(fileName);
            }
            catch (XmlException ex)
            {
                throw new InvalidDataException("Not a drawing: " + fileName, ex);
            }
            if (xml.DocumentElement.Name != "drawing")
            {
                throw new InvalidDataException("Not a drawing: " + fileName);
            }

            DwgDatabase database = new DwgDatabase();
            foreach (XmlElement element in xml.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                switch (element.Name)
                {
                    case "layer":
                        database.Layers.Add(new DwgLayer
                        {
                            Name = element.GetAttribute("name"),
                            Color = ReadColor(element.GetAttribute("color")),
                            LineWeight = element.HasAttribute("weight") ? double.Parse(element.GetAttribute("weight"), CultureInfo.InvariantCulture) : 0.25,
                            LineType = element.HasAttribute("linetype") ? element.GetAttribute("linetype") : "Continuous",
                            IsOff = element.GetAttribute("off") == "true"
                        });
                        break;
                    case "block":
                        DwgBlock block = new DwgBlock { Name = element.GetAttribute("name") };
                        foreach (XmlElement entity in element.ChildNodes.OfType<XmlElement>())
                        {
                            block.Entities.Add(ReadEntity(entity));
                        }
                        database.Blocks[block.Name] = block;
                        break;
                    case "layout":
                        database.Layouts.Add(new DwgLayout { Name = element.GetAttribute("name"), Block = element.GetAttribute("block") });
                        break;
                }
            }
            return database;
        }

        public DwgLayer GetLayer(string name)
        {
            // Layer names are matched case-sensitively here, unlike the block names above and
            // unlike DWG symbol tables, where names ignore case.
            return Layers.FirstOrDefault(layer => layer.Name == name);
        }

        static DwgEntity ReadEntity(XmlElement element)
        {
            DwgEntity entity;
            switch (element.Name)
            {
                case "line":
                    entity = new DwgLine { Points = ReadPoints(element.GetAttribute("points")) };
                    break;
                case "mesh":
                    entity = new DwgMesh
                    {
                        Points = ReadPoints(element.GetAttribute("points")),
                        Faces = element.GetAttribute("faces").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList()
                    };
                    break;
                case "insert":
                    entity = new DwgInsert { Block = element.GetAttribute("block"), Position = ReadPoints(element.GetAttribute("at")).Single() };
                    break;
                default:
                    throw new InvalidDataException("Unknown entity " + element.Name);
            }
            // An entity with no layer goes on "0", but GetLayer finds that layer only if the file
            // declares it, while every real DWG drawing always has a layer "0".
            entity.Layer = element.HasAttribute("layer") ? element.GetAttribute("layer") : "0";
            return entity;
        }

        static List<DwgPoint> ReadPoints(string text)
        {
            return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(point =>
            {
                double[] xyz = point.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                return new DwgPoint(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0.0);
            }).ToList();
        }

        static Color ReadColor(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Color.White;
            }
            int[] rgb = text.Split(',').Select(int.Parse).ToArray();
            return Color.FromArgb(rgb[0], rgb[1], rgb[2]);
        }
    }
}
