// Stand-in for the host CAD program's conversion server and its documents: the server is started
// once; it holds the parts and assemblies it is given, by full file name, with their occurrences,
// transforms and meshes, and opens those. A file it holds nothing for cannot be opened.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Inventor
{
    public static class InventorServer
    {
        public static readonly Dictionary<string, ServerDocument> Documents = new Dictionary<string, ServerDocument>(StringComparer.OrdinalIgnoreCase);

        public static bool IsStarted { get; private set; }

        public static void Start()
        {
            IsStarted = true;
        }

        public static ServerDocument Open(string fullFileName)
        {
            ServerDocument document;
            if (!IsStarted)
                throw new COMException("The server is not started.", -2147221008); // CO_E_NOTINITIALIZED
            if (fullFileName == null || !Documents.TryGetValue(fullFileName, out document))
                throw new COMException("The file cannot be opened: " + fullFileName, -2147287038); // STG_E_FILENOTFOUND
            return document;
        }
    }

    /// <summary>A part (meshes only) or an assembly (occurrences of other documents).</summary>
    public class ServerDocument
    {
        public string FullFileName;
        public string DisplayName;
        public readonly List<ServerMesh> Meshes = new List<ServerMesh>();
        public readonly List<ServerOccurrence> Occurrences = new List<ServerOccurrence>();

        public bool IsAssembly
        {
            get { return Occurrences.Count > 0; }
        }
    }

    public class ServerOccurrence
    {
        public string Name;
        public ServerDocument Definition;

        /// <summary>The placement in the parent, a row-major 4x4 matrix.</summary>
        public double[] Transformation = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
    }

    public class ServerMesh
    {
        public readonly List<float> Vertices = new List<float>();
        public readonly List<float> Normals = new List<float>();
        public readonly List<int> Indices = new List<int>();
        public int Color = unchecked((int)0xFFC0C0C0);
    }
}
