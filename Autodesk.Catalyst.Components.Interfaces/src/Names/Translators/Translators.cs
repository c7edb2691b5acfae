namespace Autodesk.Catalyst.Components.Interfaces.Names.Translators
{
	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class BMP
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public BMP()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-BMP";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class JPG
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public JPG()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-JPG";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class PNG
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public PNG()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-PNG";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class VRML
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public VRML()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-VRML";
	}
	
	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class Inventor
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public Inventor()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-Inventor";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class DWF
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public DWF()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-DWF";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class C4X
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public C4X()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-C4X";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class D3D
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public D3D()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-D3D";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class JT
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public JT()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-JT";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class DXF
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public DXF()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-DXF";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class PDF
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public PDF()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-PDF";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class U3D
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public U3D()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-U3D";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class Solidworks
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public Solidworks()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-Solidworks";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class RealDWG
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public RealDWG()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-DWG";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class DWG
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public DWG()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-DWG-For-Publisher";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class ProE
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public ProE()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-ProE";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class Office
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public Office()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-Office";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class CATIAV4Import
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public CATIAV4Import()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-CATIAV4Import";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class CATIAV5Import
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public CATIAV5Import()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-CATIAV5Import";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class IGES
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public IGES()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-IGES";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class SAT
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public SAT()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-SAT";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class STEP
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public STEP()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-STEP";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class Mobile
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public Mobile()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-Mobile";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class WebO3D
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public WebO3D()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-WebO3D";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class SVG
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public SVG()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-SVG";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class SketchUp
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public SketchUp()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-SketchUp";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class JTOpen
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public JTOpen()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-JTOpen";
	}
	
	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class ParasolidText
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public ParasolidText()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-ParasolidText";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class ParasolidBinary
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public ParasolidBinary()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-ParasolidBinary";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class SWX
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public SWX()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-SWX";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class UGNX
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public UGNX()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-UGNX";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class FBX
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public FBX()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-FBX";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class OBJ
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public OBJ()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-OBJ";
	}

	/// <summary>
    /// This class represents a translator type using the %Proteins%.
	/// </summary>
	public class OneTwoThreeD
	{
		/// <summary>
		/// The public constructor for this class
		/// </summary>
		public OneTwoThreeD()
		{
		}

		/// <summary>
		/// The UniqueIdentifier of the translator type
		/// </summary>
		public static string UniqueIdentifier = "C4A-Translator-123D";
	}

}
