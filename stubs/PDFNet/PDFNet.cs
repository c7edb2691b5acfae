// Stand-in for the PDFNet library (pdftron), which the PDF translator (Novastar.PlugIns.PDF) holds through native
// pointers. It reads and writes PDFs of a plain subset: uncompressed objects, pages with a media box,
// one content stream and annotations with a rectangle and contents (the tags of a template).
// Written pages keep their template's content, and add text in Helvetica, RGB images (Flate) and
// 3D annotations of a U3D stream with its script; documents add scripts and bookmarks that run one.
// Encryption, fonts other than Helvetica, object streams and incremental updates are not read.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace pdftron
{
    public static class PDFNet
    {
        /// <summary>
        /// Initialize does nothing in this stub, while the real PDFNet.Initialize sets up the
        /// library and has to run before any other PDFNet call.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}

namespace pdftron.PDF
{
    /// <summary>
    /// A rectangle in page units (1/72 inch), from the lower left corner.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Rect
    {
        public double x1;
        public double y1;
        public double x2;
        public double y2;

        public Rect(double left, double bottom, double right, double top)
        {
            x1 = left;
            y1 = bottom;
            x2 = right;
            y2 = top;
        }

        public double Width { get { return x2 - x1; } }

        public double Height { get { return y2 - y1; } }
    }

    /// <summary>
    /// The native objects are blocks that hold a handle to their data.
    /// </summary>
    internal static unsafe class Handles
    {
        public static IntPtr* New(object data)
        {
            IntPtr* block = (IntPtr*)Marshal.AllocHGlobal(IntPtr.Size);
            *block = GCHandle.ToIntPtr(GCHandle.Alloc(data));
            return block;
        }

        public static T Get<T>(void* block) where T : class
        {
            return (T)GCHandle.FromIntPtr(*(IntPtr*)block).Target;
        }

        public static void Free(void* block)
        {
            GCHandle.FromIntPtr(*(IntPtr*)block).Free();
            Marshal.FreeHGlobal((IntPtr)block);
        }
    }

    internal class AnnotData
    {
        public Rect Rect;
        public string Contents;
        public IntPtr Block;
        /// <summary>
        /// A 3D annotation's U3D data and the script run when it is activated; null for a text one.
        /// </summary>
        public byte[] U3D;
        public string JavaScript;
    }

    internal class PageData
    {
        public Rect MediaBox;
        public StringBuilder Content = new StringBuilder();
        public List<AnnotData> Annots = new List<AnnotData>();
        public List<Bitmap> Images = new List<Bitmap>();
        public IntPtr Block;
    }

    internal class DocData
    {
        public List<PageData> Pages = new List<PageData>();
        public List<KeyValuePair<string, string>> JavaScripts = new List<KeyValuePair<string, string>>();
        public List<KeyValuePair<string, string>> Bookmarks = new List<KeyValuePair<string, string>>();
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct Annot
    {
        private IntPtr mHandle;

        public static string GetContents(Annot* annot)
        {
            return Handles.Get<AnnotData>(annot).Contents;
        }

        public static Rect GetRect(Annot* annot)
        {
            return Handles.Get<AnnotData>(annot).Rect;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct Page
    {
        private IntPtr mHandle;

        public static Rect GetMediaBox(Page* page)
        {
            return Handles.Get<PageData>(page).MediaBox;
        }

        public static int GetNumAnnots(Page* page)
        {
            return Handles.Get<PageData>(page).Annots.Count;
        }

        public static Annot* GetAnnot(Page* page, int index)
        {
            AnnotData annot = Handles.Get<PageData>(page).Annots[index];
            if (annot.Block == IntPtr.Zero)
                annot.Block = (IntPtr)Handles.New(annot);
            return (Annot*)annot.Block;
        }

        /// <summary>
        /// Takes the annotation off the page, as a filled tag is.
        /// </summary>
        public static void AnnotRemove(Page* page, Annot* annot)
        {
            Handles.Get<PageData>(page).Annots.Remove(Handles.Get<AnnotData>(annot));
        }

        /// <summary>
        /// Writes the text in Helvetica at the rectangle's top left, one line per line of text.
        /// </summary>
        public static void WriteText(Page* page, Rect rect, string text, double fontSize)
        {
            PageData data = Handles.Get<PageData>(page);
            double y = rect.y2 - fontSize;
            foreach (string line in (text ?? string.Empty).Replace("\r", "").Split('\n'))
            {
                data.Content.AppendFormat(CultureInfo.InvariantCulture, "BT /F1 {0} Tf {1} {2} Td ({3}) Tj ET\n", fontSize, rect.x1, y, Escape(line));
                y -= fontSize * 1.2;
            }
        }

        /// <summary>
        /// Draws the image to fill the rectangle.
        /// </summary>
        public static void WriteImage(Page* page, Rect rect, Bitmap image)
        {
            PageData data = Handles.Get<PageData>(page);
            data.Images.Add(new Bitmap(image));
            data.Content.AppendFormat(CultureInfo.InvariantCulture, "q {0} 0 0 {1} {2} {3} cm /Im{4} Do Q\n", rect.Width, rect.Height, rect.x1, rect.y1, data.Images.Count);
        }

        /// <summary>
        /// Adds a 3D annotation in the rectangle that shows the U3D data and runs the script.
        /// </summary>
        public static void Add3DAnnot(Page* page, Rect rect, byte[] u3d, string javaScript)
        {
            Handles.Get<PageData>(page).Annots.Add(new AnnotData { Rect = rect, Contents = string.Empty, U3D = u3d, JavaScript = javaScript });
        }

        internal static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct PDFDoc
    {
        private IntPtr mHandle;

        public static PDFDoc* Create()
        {
            return (PDFDoc*)Handles.New(new DocData());
        }

        /// <summary>
        /// Reads the file; null when it is missing or not a PDF of the subset.
        /// </summary>
        public static PDFDoc* Open(string fileName)
        {
            DocData doc;
            try
            {
                doc = PDFReader.Read(File.ReadAllText(fileName, Encoding.GetEncoding(28591)));
            }
            catch (Exception)
            {
                return null;
            }
            return doc == null ? null : (PDFDoc*)Handles.New(doc);
        }

        public static int GetPageCount(PDFDoc* doc)
        {
            return Handles.Get<DocData>(doc).Pages.Count;
        }

        public static Page* GetPage(PDFDoc* doc, int index)
        {
            PageData page = Handles.Get<DocData>(doc).Pages[index];
            if (page.Block == IntPtr.Zero)
                page.Block = (IntPtr)Handles.New(page);
            return (Page*)page.Block;
        }

        /// <summary>
        /// Adds a copy of the page, of this or another document, at the end; the copy is returned.
        /// </summary>
        public static Page* PagePushBack(PDFDoc* doc, Page* page)
        {
            PageData source = Handles.Get<PageData>(page);
            PageData copy = new PageData { MediaBox = source.MediaBox };
            copy.Content.Append(source.Content.ToString());
            foreach (AnnotData annot in source.Annots)
                copy.Annots.Add(new AnnotData { Rect = annot.Rect, Contents = annot.Contents, U3D = annot.U3D, JavaScript = annot.JavaScript });
            foreach (Bitmap image in source.Images)
                copy.Images.Add(new Bitmap(image));
            DocData data = Handles.Get<DocData>(doc);
            data.Pages.Add(copy);
            return GetPage(doc, data.Pages.Count - 1);
        }

        /// <summary>
        /// A document script of the name, run when the document opens.
        /// </summary>
        public static void AddJavaScript(PDFDoc* doc, string name, string javaScript)
        {
            Handles.Get<DocData>(doc).JavaScripts.Add(new KeyValuePair<string, string>(name, javaScript));
        }

        /// <summary>
        /// A bookmark of the title at the end of the outline that runs the script.
        /// </summary>
        public static void AddBookmark(PDFDoc* doc, string title, string javaScript)
        {
            Handles.Get<DocData>(doc).Bookmarks.Add(new KeyValuePair<string, string>(title, javaScript));
        }

        public static void Save(PDFDoc* doc, string fileName)
        {
            PDFWriter.Write(Handles.Get<DocData>(doc), fileName);
        }

        public static void Close(PDFDoc* doc)
        {
            foreach (PageData page in Handles.Get<DocData>(doc).Pages)
            {
                foreach (AnnotData annot in page.Annots)
                    if (annot.Block != IntPtr.Zero)
                        Handles.Free((void*)annot.Block);
                if (page.Block != IntPtr.Zero)
                    Handles.Free((void*)page.Block);
            }
            Handles.Free(doc);
        }
    }

    internal static class PDFReader
    {
        private static readonly Regex ObjectPattern = new Regex(@"(\d+)\s+0\s+obj\b(.*?)endobj", RegexOptions.Singleline);
        private static readonly Regex RefPattern = new Regex(@"(\d+)\s+0\s+R");

        public static DocData Read(string text)
        {
            if (!text.StartsWith("%PDF-"))
                return null;
            Dictionary<int, string> objects = new Dictionary<int, string>();
            foreach (Match match in ObjectPattern.Matches(text))
                objects[int.Parse(match.Groups[1].Value)] = match.Groups[2].Value;

            // The pages in the order of the page tree.
            DocData doc = new DocData();
            Match root = Regex.Match(text, @"/Root\s+(\d+)\s+0\s+R");
            Match pagesRef = Regex.Match(objects[int.Parse(root.Groups[1].Value)], @"/Pages\s+(\d+)\s+0\s+R");
            AddPages(objects, int.Parse(pagesRef.Groups[1].Value), doc);
            return doc;
        }

        private static void AddPages(Dictionary<int, string> objects, int number, DocData doc)
        {
            string body = objects[number];
            Match kids = Regex.Match(body, @"/Kids\s*\[(.*?)\]", RegexOptions.Singleline);
            if (kids.Success)
            {
                foreach (Match kid in RefPattern.Matches(kids.Groups[1].Value))
                    AddPages(objects, int.Parse(kid.Groups[1].Value), doc);
                return;
            }

            PageData page = new PageData { MediaBox = ReadRect(body, "MediaBox") };
            Match contents = Regex.Match(body, @"/Contents\s+(\d+)\s+0\s+R");
            if (contents.Success)
            {
                Match stream = Regex.Match(objects[int.Parse(contents.Groups[1].Value)], @"stream\r?\n(.*?)\r?\nendstream", RegexOptions.Singleline);
                page.Content.Append(stream.Groups[1].Value).Append('\n');
            }
            Match annots = Regex.Match(body, @"/Annots\s*\[(.*?)\]", RegexOptions.Singleline);
            if (annots.Success)
            {
                foreach (Match annot in RefPattern.Matches(annots.Groups[1].Value))
                {
                    string annotBody = objects[int.Parse(annot.Groups[1].Value)];
                    page.Annots.Add(new AnnotData { Rect = ReadRect(annotBody, "Rect"), Contents = ReadString(annotBody, "Contents") });
                }
            }
            doc.Pages.Add(page);
        }

        private static Rect ReadRect(string body, string key)
        {
            Match match = Regex.Match(body, "/" + key + @"\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\]");
            Func<int, double> value = i => double.Parse(match.Groups[i].Value, CultureInfo.InvariantCulture);
            // A page without its own /MediaBox gets a fixed 612 by 792 box in this stub, since a
            // box inherited from a parent node of the page tree is not looked up, whereas PDFNet
            // resolves a media box inherited from the page tree.
            return match.Success ? new Rect(value(1), value(2), value(3), value(4)) : new Rect(0, 0, 612, 792);
        }

        /// <summary>
        /// A literal string, its escapes undone.
        /// </summary>
        private static string ReadString(string body, string key)
        {
            Match match = Regex.Match(body, "/" + key + @"\s*\(((?:\\.|[^\\)])*)\)", RegexOptions.Singleline);
            return match.Success ? Regex.Replace(match.Groups[1].Value, @"\\(.)", "$1") : string.Empty;
        }
    }

    internal static class PDFWriter
    {
        public static void Write(DocData doc, string fileName)
        {
            using (Stream file = File.Create(fileName))
            {
                List<long> offsets = new List<long>();
                Action<string> write = s => { byte[] bytes = Encoding.GetEncoding(28591).GetBytes(s); file.Write(bytes, 0, bytes.Length); };
                Action<int, string> begin = (number, body) => { while (offsets.Count < number) offsets.Add(0); offsets[number - 1] = file.Position; write(number + " 0 obj\n" + body); };
                Action<int, string, byte[]> stream = (number, keys, data) =>
                {
                    begin(number, "<< " + keys + "/Length " + data.Length + " >>\nstream\n");
                    file.Write(data, 0, data.Length);
                    write("\nendstream\nendobj\n");
                };

                write("%PDF-1.4\n");
                // 1: catalog, 2: page tree, 3: font; then each page, its content and its images.
                int next = 4;
                List<int> pageNumbers = new List<int>();
                List<Action> pageWriters = new List<Action>();
                foreach (PageData page in doc.Pages)
                {
                    int pageNumber = next++;
                    int contentNumber = next++;
                    int firstImage = next;
                    next += page.Images.Count;
                    int firstAnnot = next;
                    next += page.Annots.Count;
                    // A 3D annotation's U3D stream and script follow the page's annotations.
                    int first3D = next;
                    next += 2 * page.Annots.FindAll(annot => annot.U3D != null).Count;
                    pageNumbers.Add(pageNumber);
                    PageData current = page;
                    pageWriters.Add(() =>
                    {
                        StringBuilder images = new StringBuilder();
                        for (int i = 0; i < current.Images.Count; i++)
                            images.AppendFormat("/Im{0} {1} 0 R ", i + 1, firstImage + i);
                        StringBuilder annots = new StringBuilder();
                        for (int i = 0; i < current.Annots.Count; i++)
                            annots.AppendFormat("{0} 0 R ", firstAnnot + i);
                        begin(pageNumber, string.Format(CultureInfo.InvariantCulture,
                            "<< /Type /Page /Parent 2 0 R /MediaBox [{0} {1} {2} {3}] /Resources << /Font << /F1 3 0 R >> /XObject << {4}>> >> /Contents {5} 0 R /Annots [{6}] >>\nendobj\n",
                            current.MediaBox.x1, current.MediaBox.y1, current.MediaBox.x2, current.MediaBox.y2, images, contentNumber, annots));
                        string content = current.Content.ToString();
                        begin(contentNumber, "<< /Length " + Encoding.GetEncoding(28591).GetByteCount(content) + " >>\nstream\n");
                        write(content + "\nendstream\nendobj\n");
                        for (int i = 0; i < current.Images.Count; i++)
                        {
                            Bitmap image = current.Images[i];
                            byte[] data = Deflate(Pixels(image));
                            begin(firstImage + i, string.Format("<< /Type /XObject /Subtype /Image /Width {0} /Height {1} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /FlateDecode /Length {2} >>\nstream\n", image.Width, image.Height, data.Length));
                            file.Write(data, 0, data.Length);
                            write("\nendstream\nendobj\n");
                        }
                        int number3D = first3D;
                        for (int i = 0; i < current.Annots.Count; i++)
                        {
                            AnnotData annot = current.Annots[i];
                            if (annot.U3D != null)
                            {
                                begin(firstAnnot + i, string.Format(CultureInfo.InvariantCulture, "<< /Type /Annot /Subtype /3D /Rect [{0} {1} {2} {3}] /3DD {4} 0 R /3DA << /A /PO /DIS /I >> >>\nendobj\n",
                                    annot.Rect.x1, annot.Rect.y1, annot.Rect.x2, annot.Rect.y2, number3D));
                                stream(number3D, "/Type /3D /Subtype /U3D /OnInstantiate " + (number3D + 1) + " 0 R ", annot.U3D);
                                stream(number3D + 1, string.Empty, Encoding.GetEncoding(28591).GetBytes(annot.JavaScript ?? string.Empty));
                                number3D += 2;
                                continue;
                            }
                            begin(firstAnnot + i, string.Format(CultureInfo.InvariantCulture, "<< /Type /Annot /Subtype /FreeText /Rect [{0} {1} {2} {3}] /Contents ({4}) /DA (/Helv 10 Tf 0 g) >>\nendobj\n",
                                annot.Rect.x1, annot.Rect.y1, annot.Rect.x2, annot.Rect.y2, Page.Escape(annot.Contents)));
                        }
                    });
                }

                // The document's scripts in its name tree, its bookmarks in its outline: each with
                // its action and the action's script.
                int names = next;
                next += doc.JavaScripts.Count == 0 ? 0 : 1 + 2 * doc.JavaScripts.Count;
                int outlines = next;
                next += doc.Bookmarks.Count == 0 ? 0 : 1 + 2 * doc.Bookmarks.Count;
                begin(1, "<< /Type /Catalog /Pages 2 0 R " + (doc.JavaScripts.Count == 0 ? "" : "/Names << /JavaScript " + names + " 0 R >> ")
                    + (doc.Bookmarks.Count == 0 ? "" : "/Outlines " + outlines + " 0 R ") + ">>\nendobj\n");
                if (doc.JavaScripts.Count > 0)
                {
                    StringBuilder tree = new StringBuilder();
                    for (int i = 0; i < doc.JavaScripts.Count; i++)
                    {
                        int action = names + 1 + 2 * i;
                        tree.AppendFormat("({0}) {1} 0 R ", Page.Escape(doc.JavaScripts[i].Key), action);
                        begin(action, "<< /S /JavaScript /JS " + (action + 1) + " 0 R >>\nendobj\n");
                        stream(action + 1, string.Empty, Encoding.GetEncoding(28591).GetBytes(doc.JavaScripts[i].Value));
                    }
                    begin(names, "<< /Names [" + tree + "] >>\nendobj\n");
                }
                if (doc.Bookmarks.Count > 0)
                {
                    int count = doc.Bookmarks.Count;
                    begin(outlines, "<< /Type /Outlines /First " + (outlines + 1) + " 0 R /Last " + (outlines + 2 * count - 1) + " 0 R /Count " + count + " >>\nendobj\n");
                    for (int i = 0; i < count; i++)
                    {
                        int item = outlines + 1 + 2 * i;
                        begin(item, "<< /Title (" + Page.Escape(doc.Bookmarks[i].Key) + ") /Parent " + outlines + " 0 R "
                            + (i > 0 ? "/Prev " + (item - 2) + " 0 R " : "") + (i + 1 < count ? "/Next " + (item + 2) + " 0 R " : "")
                            + "/A << /S /JavaScript /JS " + (item + 1) + " 0 R >> >>\nendobj\n");
                        stream(item + 1, string.Empty, Encoding.GetEncoding(28591).GetBytes(doc.Bookmarks[i].Value));
                    }
                }
                StringBuilder kids = new StringBuilder();
                foreach (int number in pageNumbers)
                    kids.Append(number).Append(" 0 R ");
                begin(2, "<< /Type /Pages /Kids [" + kids + "] /Count " + pageNumbers.Count + " >>\nendobj\n");
                begin(3, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>\nendobj\n");
                foreach (Action writePage in pageWriters)
                    writePage();

                long xref = file.Position;
                StringBuilder table = new StringBuilder("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long offset in offsets)
                    table.Append(offset.ToString("D10")).Append(" 00000 n \n");
                table.Append("trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                write(table.ToString());
            }
        }

        private static byte[] Pixels(Bitmap image)
        {
            byte[] rgb = new byte[image.Width * image.Height * 3];
            using (Bitmap copy = image.Clone(new System.Drawing.Rectangle(0, 0, image.Width, image.Height), PixelFormat.Format32bppArgb))
            {
                BitmapData data = copy.LockBits(new System.Drawing.Rectangle(0, 0, copy.Width, copy.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] argb = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                copy.UnlockBits(data);
                for (int y = 0; y < copy.Height; y++)
                    for (int x = 0; x < copy.Width; x++)
                    {
                        int from = y * data.Stride + x * 4;
                        int to = (y * copy.Width + x) * 3;
                        rgb[to] = argb[from + 2];
                        rgb[to + 1] = argb[from + 1];
                        rgb[to + 2] = argb[from];
                    }
            }
            return rgb;
        }

        /// <summary>
        /// Zlib data (header, deflate, Adler-32), as FlateDecode reads it.
        /// </summary>
        private static byte[] Deflate(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                output.WriteByte(0x78);
                output.WriteByte(0x9C);
                using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
                    deflate.Write(data, 0, data.Length);
                uint a = 1, b = 0;
                foreach (byte value in data)
                {
                    a = (a + value) % 65521;
                    b = (b + a) % 65521;
                }
                uint adler = (b << 16) | a;
                output.WriteByte((byte)(adler >> 24));
                output.WriteByte((byte)(adler >> 16));
                output.WriteByte((byte)(adler >> 8));
                output.WriteByte((byte)adler);
                return output.ToArray();
            }
        }
    }
}
