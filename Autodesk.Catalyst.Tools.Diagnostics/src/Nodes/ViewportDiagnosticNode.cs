/*
 * Diagnostics tree node whose constructor asks the user, through CreateViewportForm, for a clip
 * shape, dimension, position, size and background. It then builds a scene viewport from a copy of
 * the scene view, the scene's lights, clip geometry with an outline strip, and the chosen model
 * node. All of this sits under a translated group added to the scene's top node. A camera tied to
 * the new view is added to the active model sheet, and Created reports whether the build finished.
 * Context operations remove the viewport, activate or reset its camera, and arm a one-shot
 * double-click pick that marks a hit point and its world remapping with spheres.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using static Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Tools.Diagnostics.Properties;
using Autodesk.Catalyst.Tools.Diagnostics.UI;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
using Autodesk.Catalyst.Components.Environments;
using View = Autodesk.Catalyst.Components.Display.Common.View;
using SceneViewport = Autodesk.Catalyst.Components.Display.Scene.Viewport;
using ModelViewport = Autodesk.Catalyst.Components.Model.Objects.Viewport;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
	internal class ViewportDiagnosticNode : DiagnosticsNode
	{
		/// <summary>
		/// Shared by all instances: each construction takes the current value for its label and
		/// then increments it, giving Viewport 0, Viewport 1, and so on.
		/// </summary>
		private static int _kId;
		private SceneDiagnosticsNode mParent;

		/// <summary>
		/// Set only at the end of a completed build in the constructor; read through Created.
		/// </summary>
		private bool mCreated;

		private Group mGrpViewport;
		private SceneViewport mVpNode;
		private Size mSize = new System.Drawing.Size(100, 100);
		private Point3d mPosition = new Point3d(0, 0, 0);
		private ClipShape mClipShape;
		private ClipDimension mClipD;
		/// <summary>
		/// Created on the first double-click pick and reused by every marker instance after that.
		/// </summary>
		private Geometry mHitSphere;

		private class ViewportsGroup
		{
			public ViewportsGroup()
			{
			}
		}

		/// <summary>
		/// The label number is taken before the dialog opens, so a cancelled dialog still advances
		/// the counter.
		/// </summary>
		public ViewportDiagnosticNode(SceneDiagnosticsNode parent) : base(string.Format("Viewport {0}", _kId++))
		{
			this.mParent = parent;

			CreateViewportForm form = new CreateViewportForm();
			if (form.ShowDialog() == DialogResult.OK)
			{
				mClipShape = form.ClipShap;
				mClipD = form.ClipDimension;
				mPosition = new Point3d(form.X, form.Y, form.Z);
				mSize = new Size((int)form.W, (int)form.H);//..hope it is in pixels
			}
			else
			{
				// Cancelling leaves mGrpViewport and mVpNode null and Created false, which is what
				// OnActivate and OnDeactivate test for.
				return;
			}

			ModelDocument vpDocument = this.Document as ModelDocument;
			if (vpDocument != null)
			{
				Scene scene = mParent.Scene;
				mGrpViewport = new Group(scene._StorageProvider);
				//setup the user data
				mGrpViewport.UserData = new ViewportsGroup();
				//build the view
				View vpView = new View(scene._StorageProvider);
				// The new view starts as a copy of the scene's current view; the 2D size and the
				// background below then override parts of it.
				vpView.CopyFrom(scene.View);
				//to ensure no LOD is computed (incase of 2d)
				if (mClipD == ClipDimension.TwoD)
				{
					vpView.Dimensions = mSize;
				}
				//set background
				Color colBackground = form.BackgroundColor;
				// An empty color means the form supplied none, so an image background is tried
				// next, then the default environment.
				if (colBackground != Color.Empty)
				{
					vpView.Background = form.UseGradient ? (IBackground)new GradientBackground(scene._StorageProvider, colBackground, Color.White) : new SolidBackground(scene._StorageProvider, colBackground);
				}
				else
				{
					Bitmap bitmap = form.ViewportBackgroundImage;
					if (bitmap != null)
					{
						vpView.Background = new ImageBackground(scene._StorageProvider, new Texture(scene._StorageProvider, bitmap));
					}
					else
					{
						//default
						Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.EnvironmentSettings.mActiveEnvironment = "TranquilityBlue";
						// The active environment name is set to TranquilityBlue on the line above,
						// and that environment's BackgroundImage is wrapped as a texture for an
						// EnvironmentBackground carrying the same name.
						Texture background = new Texture(scene._StorageProvider, (Environments.Instance.ActiveEnvironment.BackgroundImage as Bitmap));
						vpView.Background = new EnvironmentBackground(scene._StorageProvider, "TranquilityBlue", background);
					}
				}
				//build the lighting
				Lighting lighting = new Lighting(scene._StorageProvider);
				// The new Lighting is filled one by one with the LightInstance objects from the
				// scene's global and local lists, instead of reusing the scene's Lighting object.
				foreach (LightInstance li in scene.Lighting.GlobalLights)
				{
					lighting.GlobalLights.Add(li);
				}
				foreach (LightInstance li in scene.Lighting.LocalLights)
				{
					lighting.LocalLights.Add(li);
				}
				//build the clip geometry
				Geometry clipGeometry;
				Lines outlinesGeom;
				// Returns the fill geometry that clips the viewport and, through the out
				// parameter, a line strip tracing its border.
				clipGeometry = CreateClipShapGeoemtryAndOutlines(scene._StorageProvider, out outlinesGeom);
				//build the outlines geometry
				var outlinesInstance = new Instance(outlinesGeom);
				//add outlines to a group
				Group vpOutlinesGroup = new Group(scene._StorageProvider);
				// The outline lives in its own group, added beside the viewport node in
				// mGrpViewport rather than inside the viewport.
				vpOutlinesGroup.AddNode(outlinesInstance);
				//make the viewport node
				mVpNode = new SceneViewport(clipGeometry, vpView, lighting);
				ModelViewport vpDocObject = new ModelViewport(scene._StorageProvider);
				// Two-way link: the model object's GraphicsCache points at the scene viewport, and
				// the viewport's UserData points back at the model object. The same pairing is
				// made for the group further down.
				vpDocObject.GraphicsCache = mVpNode;
				mVpNode.UserData = vpDocObject;
				mVpNode.Attributes.Add(new LongevityAttribute(LongevityAttribute.Durations.StandardDraw));
				mVpNode.Attributes.Add(new DisabledAttribute(Autodesk.Catalyst.Components.Display.Attributes.Attribute.AttributeTypes.Render));
				//build the visbile node
				Node vpNodeToShow = scene.TopNode.FirstChild;
				//or show the first selected
				if (form.ShowSelectedModel)
				{
					// When showing the selection, the default first child is dropped. The loop
					// breaks after the first selection entry, and an empty selection leaves the
					// node null.
					vpNodeToShow = null;
					if (vpDocument != null)
					{
						foreach (Autodesk.Catalyst.Components.Core.Utility.PathedObject po in vpDocument.SelectionSet)
						{
							var pathFD = PathedObjectUtility.EnsurePathForScene(po);//shift the top down
							vpNodeToShow = pathFD.Object as Node;
							break;
						}
					}
				}
				mVpNode.AddNode(vpNodeToShow);
				//group up the viewport and model
				//offset the viewport from its parent
				var transformMatrix = Matrix3d.Identity;
				// Only translation is set, so the group's origin sits at the X, Y, Z entered in
				// the form.
				transformMatrix.setTranslation(mPosition);
				mGrpViewport.Attributes.Add(new TransformAttribute(transformMatrix));
				// 2D viewports also get a view placement attribute and a pixel scaling factor of
				// 1, alongside the pixel-sized Dimensions set on the view earlier.
				if (mClipD == ClipDimension.TwoD)
				{
					mGrpViewport.Attributes.Add(new ViewPlacementAttribute());
					mGrpViewport.Attributes.Add(new PixelScalingAttribute(1f));
				}

				mGrpViewport.AddNode(mVpNode);
				mGrpViewport.AddNode(vpOutlinesGroup);
				//make the document objec
				var vpGroupDocObject = new ViewportGroup(scene._StorageProvider);
				vpGroupDocObject.GraphicsCache = mGrpViewport;
				mGrpViewport.UserData = vpGroupDocObject;
				//add the viewport to the scene
				scene.TopNode.AddNode(mGrpViewport);
				//Add an associated view & camera to the model sheet
				vpDocument.ActiveModelSheet.ResetToDefaultCamera();
				// After the sheet is reset to its default camera, a new camera is added and takes
				// its settings from vpView. AssociatedView then ties the camera to that view.
				var cam = vpDocument.ActiveModelSheet.Cameras.Add();
				cam.FromView(vpView);
				//link the new cam with the new view
				cam.AssociatedView = vpView;
				// Created becomes true only here, once the group is in the scene and the camera
				// exists.
				mCreated = true;
				vpDocument.DrawLater();//scene synchronize model sheet
			}
		}

		public bool Created => mCreated;

		/// <summary>
		/// Four entries are appended after the base operations: remove, show first selection (the
		/// double-click pick test), activate and deactivate.
		/// </summary>
		public override void GetOperations(List<DiagnosticNodeOperation> operations)
		{
			base.GetOperations(operations);

			DiagnosticNodeOperation op = new DiagnosticNodeOperation();
			op.DisplayText = Properties.Resources.RemoveViewport;
			op.Callback = OnRemove;
			operations.Add(op);

			op.DisplayText = Properties.Resources.ShowFirstSelection;
			op.Callback = OnTestMapping;
			operations.Add(op);

			op.DisplayText = Properties.Resources.OperationViewportActivate;
			op.Callback = OnActivate;
			operations.Add(op);

			op.DisplayText = Properties.Resources.OperationViewportDeactivate;
			op.Callback = OnDeactivate;
			operations.Add(op);
		}

		private void OnRemove(object sender, EventArgs e)
		{
			// Removes the whole viewport group from the scene's top node, including the outlines
			// and any hit markers, then drops this node from the parent diagnostics node.
			this.mParent.Scene.TopNode.RemoveNode(mGrpViewport);
			this.mParent.Remove(this);

			var doc = this.Document as ModelDocument;
			if (doc != null)
			{
				doc.DrawLater();
			}
		}

		private void OnTestMapping(object sender, EventArgs e)
		{
			// Subscribes for a single double-click; the handler unsubscribes itself before doing
			// anything else.
			Application.EventManager.MouseEvents.OnMouseEventDoubleClick += MouseEvents_OnMouseEventDoubleClick;
		}

		private void OnActivate(object sender, EventArgs e)
		{
			// Guards against a cancelled or unfinished construction, where both fields remain
			// null.
			if (mVpNode == null || mGrpViewport == null)
				return;

			var sheet = ModelDocument.ActiveModelSheet;
			sheet.ActivateCameraForView(mVpNode.View);
		}

		private void OnDeactivate(object sender, EventArgs e)
		{
			if (mVpNode == null || mGrpViewport == null)
				return;

			var sheet = ModelDocument.ActiveModelSheet;
			// Deactivation only returns the sheet to its default camera.
			sheet.ResetToDefaultCamera();
		}

		private void MouseEvents_OnMouseEventDoubleClick(MouseEventContext context)
		{
			Application.EventManager.MouseEvents.OnMouseEventDoubleClick -= MouseEvents_OnMouseEventDoubleClick;

			var loc = context.MouseEventArgs.Location;
			// Picks at the clicked screen location; the first entry of the returned linked list is
			// treated as the hit.
			var list = mParent.Scene.Pick(loc.X, loc.Y, 0);
			//nothing
			if (list == null || list.Count == 0)
			{
				MessageBox.Show(Resources.MissedModel);
				return;
			}

			var hit = list.First.Value;
			//show
			//the hit point
			if (mHitSphere == null)
			{
				mHitSphere = Geometry.CreateSphere(mGrpViewport._StorageProvider, Point3d.kOrigin, 4.0, 5, 5);
			}
			var ins = new Instance(mHitSphere);
			// Yellow marker at the hit's PointWorld. Alpha 128 of 255 makes the material
			// semi-transparent.
			ins.Attributes.SetTransform(new Matrix3d(new Vector3d(Point3d.kOrigin, hit.PointWorld)));
			ins.Attributes.SetPixelScaling(1.0f);
			var matMap = new StdMaterial(mGrpViewport._StorageProvider, Color.FromArgb(128, Color.Yellow));
			ins.Attributes.SetAppearance(matMap);
			mGrpViewport.AddNode(ins);
			//move to the world
			var path = new PathedObject(hit.PathedObjectFull);
			// The scene's top node is stripped from the front of the hit path. TopNode,
			// mGrpViewport and mVpNode are then put back in front: because AddFirst pushes to the
			// front, calling it with mVpNode, then mGrpViewport, then TopNode yields TopNode,
			// mGrpViewport, mVpNode, remainder.
			path.RemoveBeginning(new Autodesk.Catalyst.Components.Core.Utility.PathedObject(mParent.Scene.TopNode));
			//add in the viewport and its topnode
			//to replace vs existing topnode
			path.AddFirst(mVpNode);
			path.AddFirst(mGrpViewport);
			path.AddFirst(mParent.Scene.TopNode);
			//now move it to world space
			var newPointW = Scene.TransformViewportPointToWorld(PathedObjectUtility.EnsurePathForScene(path).ToObjectArray(), hit.Point);
			//the remap point
			ins = new Instance(mHitSphere);
			// Red marker at the point remapped through the rebuilt path, drawn next to the yellow
			// one at PointWorld so the two positions can be compared.
			ins.Attributes.SetTransform(new Matrix3d(new Vector3d(Point3d.kOrigin, newPointW)));
			ins.Attributes.SetPixelScaling(1.0f);
			matMap = new StdMaterial(mGrpViewport._StorageProvider, Color.FromArgb(128, Color.Red));
			ins.Attributes.SetAppearance(matMap);
			mGrpViewport.AddNode(ins);
			//draw to get the pixel scaling right
			var doc = Document as ModelDocument;
			if (doc != null)
			{
				doc.DrawLater();
			}
		}

		/// <summary>
		/// Uses mClipShape, mClipD and mSize. A Rectangle becomes a plane; anything else becomes a
		/// triangulated circle from the shape service. In both cases the outline points become a
		/// line strip with one segment per consecutive pair.
		/// </summary>
		private Geometry CreateClipShapGeoemtryAndOutlines(IStorageProvider storageProvider, out Lines outlines)
		{
			Geometry clipShapeGeometry = null;
			//outline points
			List<Point3d> outlinePointList = new List<Point3d>();

			if (mClipShape == ClipShape.Rectangle)
			{
				//plane of size occupying +xy
				if (mClipD == ClipDimension.TwoD)
				{
					// The 2D plane lists its corners in the opposite order to the 3D plane, going
					// up the Y side first, which reverses the winding.
					clipShapeGeometry = Geometry.CreatePlane(storageProvider, new Point3d(0.0, 0.0, 0.0), new Point3d(0.0, (double)mSize.Height, 0), new Point3d((double)mSize.Width, (double)mSize.Height, 0), new Point3d((double)mSize.Width, 0.0, 0));
				}
				else
				{
					clipShapeGeometry = Geometry.CreatePlane(storageProvider, new Point3d(0.0, 0.0, 0.0), new Point3d((double)mSize.Width, 0.0, 0), new Point3d((double)mSize.Width, (double)mSize.Height, 0), new Point3d(0.0, (double)mSize.Height, 0));
				}
				//same as geometry
				outlinePointList.Add(new Point3d(0.0, 0.0, 0.0));
				outlinePointList.Add(new Point3d(mSize.Width, 0.0, 0.0));
				outlinePointList.Add(new Point3d(mSize.Width, mSize.Height, 0.0));
				outlinePointList.Add(new Point3d(0.0, mSize.Height, 0.0));
				// Repeating the origin closes the loop: a 200 by 100 size traces (0,0), (200,0),
				// (200,100), (0,100), (0,0), five points and four segments.
				outlinePointList.Add(new Point3d(0.0, 0.0, 0.0));
			}
			else
			{
				var sservice = Application.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;
				//the shape is a function of the width
				mSize.Height = mSize.Width;
				System.Drawing.Size newSize;
				// Requests a Circle shape sized by mSize, whose height was set equal to its width
				// just above; a 150 by 80 request becomes 150 by 150, and the field keeps that
				// change.
				var skeleton = sservice.CreateShape(mSize, out newSize, Circle.gUniqueIdentifier, false, storageProvider);
				List<Point2d> points;
				List<List<int>> contours;
				List<int> triangles;
				// Fills the 2D points and a flat triangle index list with three indices per
				// triangle, which feed the mesh below.
				skeleton.GetDiscretization(out points, out contours, out triangles, 0);
				//generate geometry from points and triangles
				float[] positions = new float[3 * points.Count];
				for (int i = 0; i < points.Count; ++i)
				{
					positions[3 * i] = (float)points[i].x;
					//..screen space has flipped x!
					if (mClipD == ClipDimension.TwoD)
					{
						positions[3 * i] *= -1.0f;
					}
					positions[3 * i + 1] = (float)points[i].y;
					positions[3 * i + 2] = 0.0f;
				}
				var clipTris = new Triangles(storageProvider, TriangleFormat.Format32BitIndices);
				clipTris.Positions = positions;
				//..flipping reverses the winding, which affects the backface culling
				clipTris.Indices = triangles.ToArray();
				// Each triangle uses three indices, so 24 indices give 8 primitives.
				clipTris.PrimitiveCount = triangles.Count / 3;
				clipTris.TwoSided = true;
				//final
				clipShapeGeometry = clipTris;
				foreach (var pt in points)
				{
					outlinePointList.Add(new Point3d(pt.x, pt.y, 0));
				}
			}
			//outlines
			float[] linePositions = new float[outlinePointList.Count * 3];
			int[] lineIndices = new int[outlinePointList.Count];
			for (int i = 0; i < outlinePointList.Count; ++i)
			{
				linePositions[i * 3] = (float)outlinePointList[i].x;
				linePositions[i * 3 + 1] = (float)outlinePointList[i].y;
				linePositions[i * 3 + 2] = (float)outlinePointList[i].z;
				lineIndices[i] = i;
			}
			outlines = new Lines(storageProvider, LineFormat.Strip);
			outlines.Positions = linePositions;
			outlines.Indices = lineIndices;
			// A strip of n points has n - 1 segments; for example, the five rectangle points give
			// 4.
			outlines.PrimitiveCount = outlinePointList.Count - 1;
			return clipShapeGeometry;
		}
	}
}
