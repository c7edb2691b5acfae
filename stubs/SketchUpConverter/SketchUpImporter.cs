// Stand-in for the SketchUp converter: the COM server (CLSID below) that loads a SketchUp document
// in the host program and writes its components, bodies, faces, materials and instances as the XML
// of SketchUpServer's schema, for the SketchUp translator (Novastar.PlugIns.SketchUp) to read. The host program is not to
// be had here, so the documents it can load are the models given to it by file path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using SketchUpServer;

namespace SketchUpConverter
{
    [ComVisible(true), Guid("D3F06C68-700D-448B-9326-5DF388BE76C3")]
    public class SketchUpImporter
    {
        /// <summary>
        /// The models of the SketchUp files, by full path.
        /// </summary>
        public static readonly Dictionary<string, SketchUpModel> Documents =
            new Dictionary<string, SketchUpModel>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loads the file and writes its model to a new temporary XML file, whose path it returns
        /// (the caller deletes it); null when the file is missing or holds no model.
        /// </summary>
        public string DumpDocumentToFile(string fileName)
        {
            SketchUpModel model;
            if (!File.Exists(fileName) || !Documents.TryGetValue(Path.GetFullPath(fileName), out model))
            {
                return null;
            }

            string xmlFileName = Path.GetTempFileName();
            using (FileStream stream = new FileStream(xmlFileName, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(typeof(SketchUpModel)).Serialize(stream, model);
            }
            return xmlFileName;
        }
    }
}
