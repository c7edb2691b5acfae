  using System; using System.Collections; using System.Collections.Generic; using Autodesk.Catalyst.Components.Framework; using Autodesk.Catalyst.Components.Framework.Objects; using Autodesk.Catalyst.Components.Interfaces.Framework; using Autodesk.Catalyst.Components.Core.Utility; using Autodesk.Catalyst.Components.Interfaces.Display; using Autodesk.Catalyst.Components.Display.Scene; using Autodesk.Catalyst.Components.Interfaces.Storage; using Autodesk.Catalyst.Components.Interfaces.Types; using Autodesk.Catalyst.Components.Core.Math; 
namespace Autodesk.Catalyst.Components.Model.Objects {
/// <summary>
/// Cameras are used to generate visual representations from the scene.  A sheet must have at least one camera to
/// draw from.
/// </summary>
public class Cameras : StorageObject, IEnumerable<Camera>
{
	// Private Members

	private StorageObjectHandle<ModelSheet> mSheet;
	/// <summary>
	/// Holds handles rather than cameras. Add passes a Camera straight in, so a Camera converts to
	/// its handle, and enumeration resolves each handle back to a Camera.
	/// </summary>
	private List<StorageObjectHandle<Camera>> mCameras;

	#region Constructor Methods

	/// <summary>
	/// This constructor is required for object deserialization.
	/// Do not use this constructor to create a new Cameras instance.
	/// </summary>
	/// <param name="context">An IRegisteredTypeActivationContext reference.</param>
	public Cameras(IRegisteredTypeActivationContext context) : base(context)
	{
	}

	/// <summary>
	/// Use this constructor to create a new instance of Sheet Cameras.
	/// </summary>
	/// <param name="sheet">The sheet that contains the cameras.</param>
	public Cameras(ModelSheet sheet) : base(sheet._StorageProvider)
	{
		// Only this constructor sets the sheet and the list. The activation-context constructor
		// leaves both null until Load fills them.
		mSheet = sheet;
		mCameras = new List<StorageObjectHandle<Camera>>();
	}

	#endregion Constructor Methods

	#region Methods / Properties

	#region General

	/// <summary>
	/// Returns the Application object that is the logical root of all Catalyst objects.
	/// </summary>
	public Application Application
	{
		get
		{
			return Application.ApplicationInstance;
		}
	}

	#endregion General

	#region Sheet Members

	/// <summary>
	/// Returns the sheet that owns the cameras.
	/// </summary>
	public ModelSheet Sheet
	{
		get
		{
			return mSheet;
		}
	}

	#endregion Sheet Members

	#region Camera Methods

	/// <summary>
	/// Adds a new camera to the sheet with default settings.
	/// </summary>
	/// <returns>A reference to the added canera.</returns>
	public Camera Add()
	{
		Camera camera = new Camera(Sheet);
		// The camera is initialized before it joins the list, so Add never leaves an uninitialized
		// camera in it.
		camera.InitializeNew();

		mCameras.Add(camera);

		return camera;
	}

	#endregion  Camera Methods
	
	#region Storage

	/// <summary>
	/// This method will write to the stream all state needed to save the sheet.
	/// </summary>
	/// <param name="context">An IStorageContext reference.</param> 
	public override void Save(IStorageContext context)
	{
		context.CurrentStream.SaveHandle("Sheet", mSheet);
		// The keys "Sheet" and "Cameras" must match the ones Load reads. Renaming only one side
		// breaks loading of saved sheets.
		context.CurrentStream.SaveListHandles("Cameras", mCameras);
	}

	/// <summary>
	/// Loads all the state required to create and hydrate a Cameras object.
	/// </summary>
	/// <param name="context">An IStorageContext reference.</param> 
	public override void Load(IStorageContext context)
	{
		// First, get the version we read from storage
		ulong version = context.CurrentObject.StorageObjectVersion;

		// Use this section as a way to drop old data or transform another way.
		if (version == 0)
		{
			// Only version 0 is read. Any other version leaves both fields as they were, which is
			// null for an object made by the activation-context constructor.
			context.CurrentStream.LoadHandle("Sheet", out mSheet);
			context.CurrentStream.LoadListHandles("Cameras", out mCameras);
		}
	}

	#endregion Storage

	IEnumerator<Camera> IEnumerable<Camera>.GetEnumerator()
	{
		return new StorageObjectHandleEnumerator<Camera>(mCameras.GetEnumerator());
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return new StorageObjectHandleEnumerator<Camera>(mCameras.GetEnumerator());
	}

	#endregion Methods / Properties
}
}
