/*
 * Builds the tree nodes of a diagnostics view, with a base node class and several subclasses for
 * scene nodes, performance categories, camera orbit runs, object ids and attribute groups. A
 * right-click on a node calls ShowMenu, which collects menu entries from the virtual GetOperations
 * and shows them as a context menu whose items call back into the node. Subclasses fill their
 * children in LoadChildren, usually clearing Nodes first so that reloading does not duplicate
 * entries. The nodes share no state with each other except the application's active document,
 * which they reach through the Application, Document and ModelDocument properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
	public class DiagnosticsNode : TreeNode
	{
		public DiagnosticsNode(string text)
		{
			ImageIndex = 0;
			Text = text;
		}

		public Components.Framework.Objects.Application Application
		{
			get
			{
				return Components.Framework.Objects.Application.ApplicationInstance;
			}
		}

		public Components.Framework.Objects.Document Document
		{
			get
			{
				// Read on every access, so the result follows whichever document is active when
				// the property is used.
				return Application.ActiveDocument;
			}
		}

		public Components.Model.Objects.ModelDocument ModelDocument
		{
			get
			{
				// Returns null when the active document is not a ModelDocument.
				return Document as Components.Model.Objects.ModelDocument;
			}
		}

		public void ShowMenu(MouseEventArgs e)
		{
			// Only the right mouse button opens a menu; other buttons return without doing
			// anything.
			if (e.Button != MouseButtons.Right) return;

			var operations = new List<DiagnosticNodeOperation>();
			// Overrides decide the entries. Overrides that do not call base leave out the default
			// Update entry.
			GetOperations(operations);
			// When no operations are collected, no menu is shown at all.
			if (operations.Count > 0)
			{
				var contextMenu = new ContextMenu();
				foreach (var operation in operations)
				{
					var menuItem = new MenuItem(operation.DisplayText, operation.Callback);
					contextMenu.MenuItems.Add(menuItem);
				}
				// The menu is placed at the mouse location relative to the owning TreeView.
				contextMenu.Show(TreeView, e.Location);
			}
		}

		/// <summary>
		/// Menu callback for the default Update entry; it forwards to the virtual Update, which is
		/// empty here.
		/// </summary>
		public void OnOperationUpdate(object sender, EventArgs e)
		{
			Update();
		}

		public DiagnosticsNode AddNode(string text)
		{
			var node = new DiagnosticsNode(text);
			Nodes.Add(node);
			return node;
		}

		public DiagnosticsNode AddNode(string label, string value)
		{
			// Builds the "label: value" text, for example AddNode("Glossiness", "0.5") gives a
			// child reading "Glossiness: 0.5".
			return AddNode(label + ": " + value);
		}

		public DiagnosticsNode AddNode(string label, object value)
		{
			// A null value is shown as "<null>" instead of calling ToString on it.
			return AddNode(label, value == null ? "<null>" : value.ToString());
		}

		protected void WriteDiagnosticLine(string s)
		{
			PlugIn.PlugIn.Instance.WriteLine(s);
		}

		public virtual void Update()
		{
		}

		public virtual void LoadChildren()
		{
		}

		public virtual void GetOperations(List<DiagnosticNodeOperation> operations)
		{
            // The base node offers a single Update entry, which calls OnOperationUpdate.
            var operation = new DiagnosticNodeOperation
            {
                DisplayText = Properties.Resources.OperationUpdate,
                Callback = OnOperationUpdate
            };
            operations.Add(operation);
		}
	}

    public class SceneNodesDiagnosticsNode : DiagnosticsNode
    {
        private IEnumerable<Components.Display.Scene.Node> mNodes;

        public SceneNodesDiagnosticsNode(IEnumerable<Components.Display.Scene.Node> nodes) : base("Nodes")
        {
            mNodes = nodes;
        }

        /// <summary>
        /// Clearing first means a reload replaces the children rather than appending a second set.
        /// Each scene node gets one child node, in enumeration order.
        /// </summary>
        public override void LoadChildren()
        {
            Nodes.Clear();

            foreach (var node in mNodes)
            {
                var n_diagnosticsNode = new SceneNodeDiagnosticsNode(node);
                Nodes.Add(n_diagnosticsNode);
            }
        }

		public override void GetOperations(List<DiagnosticNodeOperation> operations)
		{
 			// The base entry is added first, so Update appears above the two create entries.
 			base.GetOperations(operations);

			var createCircleOperation = new DiagnosticNodeOperation
			{
				DisplayText = Properties.Resources.OperationCreateCircle,
				Callback = OnCreateCircle
			};
			operations.Add(createCircleOperation);

			var triangleGeometryOperation = new DiagnosticNodeOperation
			{
				DisplayText = Properties.Resources.OperationCreateTriangle,
				Callback = OnCreateTriangle
			};
			operations.Add(triangleGeometryOperation);
		}

        void OnCreateTriangle(object sender, EventArgs args)
        {
            var x = 10.0;
            var radius = 20.0;
            var center = new Components.Core.Math.Point3d(x, x, x);
            // The shape is centred at (10, 10, 10) with radius 20 around the Z axis, and 4 is
            // passed as the last argument. Throws if the active document is not a ModelDocument,
            // because ModelDocument is then null.
            var geometry = Components.Display.Geometry.Geometry.CreateCircle(ModelDocument._StorageProvider, center, Components.Core.Math.Vector3d.kAxisZ, radius, 4);
 
			// Only the first Group found in mNodes receives the new instance; the break stops the
			// search. If no node is a Group, the geometry is created but never added to the scene.
			foreach (var node in mNodes)
			{
				var group = node as Components.Display.Scene.Group;
				if (group != null)
				{
					group.AddNode(new Components.Display.Scene.Instance(geometry));
					break;
				}
			}
        }

        void OnCreateCircle(object sender, EventArgs args)
        {
            var center = new Components.Core.Math.Point3d(2.0, 2.0, 2.0);
            var radius = 10.0;
            var number = 18;
            // Centred at (2, 2, 2) with radius 10 and 18 as the last argument. The result is cast
            // with as, so it is null if CreateCircle returns something other than Lines.
            var geometry = Components.Display.Geometry.Geometry.CreateCircle(ModelDocument._StorageProvider, center, Components.Core.Math.Vector3d.kAxisZ, radius, number) as Components.Display.Geometry.Lines;
 
			foreach (var node in mNodes)
			{
				var group = node as Components.Display.Scene.Group;
				if (group != null)
				{
					group.AddNode(new Components.Display.Scene.Instance(geometry));
					break;
				}
			}
       }

        public Components.Interfaces.Display.LineFormat Strip { get; set; }
    }

    public class PerformanceCategoryDiagnosticsNode : DiagnosticsNode
    {
        private Components.Core.Metrics.PerformanceCategory mCategory;

        /// <summary>
        /// The node's label is the category name, so category must not be null.
        /// </summary>
        public PerformanceCategoryDiagnosticsNode(Components.Core.Metrics.PerformanceCategory category) : base(category.Name)
        {
            mCategory = category;
        }

        public void OnOperationEnableCategory(object sender, EventArgs e)
        {
            mCategory.Enable();
        }

        public void OnOperationDisableCategory(object sender, EventArgs e)
        {
            mCategory.Disable();
        }

        public override void LoadChildren()
        {
        }

        /// <summary>
        /// Only the operation that changes the current state is offered: Disable when enabled,
        /// Enable otherwise. Base is not called, so there is no Update entry.
        /// </summary>
        public override void GetOperations(List<DiagnosticNodeOperation> operations)
        {
            if (mCategory.Enabled)
            {
                var disableCategoryOperation = new DiagnosticNodeOperation
                {
                    DisplayText = Properties.Resources.OperationDisableCategory,
                    Callback = OnOperationDisableCategory
                };
                operations.Add(disableCategoryOperation);
            }
            else
            {
                var enableCategoryOperation = new DiagnosticNodeOperation
                {
                    DisplayText = Properties.Resources.OperationEnableCategory,
                    Callback = OnOperationEnableCategory
                };
                operations.Add(enableCategoryOperation);
            }
        }
    }

	public class OrbitStatisticsDiagnosticsNode : DiagnosticsNode
	{
		/// <summary>
		/// Checked in each loop condition of the orbit run; clearing it from the Stop menu entry
		/// ends the run at the next step.
		/// </summary>
		private bool mContinueCalculating = false;
		private bool mbDegradeForSpeed = false;
		
		/// <summary>
		/// When bDegradeForSpeed is true, the camera is put into its operation/change mode for the
		/// whole run.
		/// </summary>
		public OrbitStatisticsDiagnosticsNode(string text, bool bDegradeForSpeed) : base(text)
		{
			mbDegradeForSpeed = bDegradeForSpeed;
		}

		// operations
		public void OnOperationCalculateThread()
		{
			// A single "calculating" child is shown and expanded while the run is in progress; it
			// is removed at the end.
			Nodes.Clear();
			var calcNode = new DiagnosticsNode(Properties.Resources.MessageCalculating);
			Nodes.Add(calcNode);
			Expand();
			var doc = ModelDocument;
			var cam = doc.ActiveModelSheet.ActiveCamera;

			// start speed degradation mode
			if (mbDegradeForSpeed)
			{
				// The calls are paired with EndChange and EndOperation below, in reverse order.
				cam.BeginOperation();
				cam.BeginChange(true);
			}

			var steps = (uint)360;
			// 360 steps of 2π/360 radians, about 0.01745 each, make one full turn per loop.
			var dStep = 2.0 * System.Math.PI / steps;

			for(var i = 0; i < steps && mContinueCalculating; i++)
			{
				// yaw
				cam.Yaw(dStep);
				doc.Draw();
				// Pumps the message queue between frames, which redraws the view and lets the Stop
				// menu entry be handled while this method runs on the calling thread.
				System.Windows.Forms.Application.DoEvents();
			}

			// This loop and the spin loop below start only while the flag is still set. After a
			// stop, their conditions fail at once.
			for(var i = 0; i < steps && mContinueCalculating; i++)
			{
				// tilt
				cam.Tilt(dStep);
				doc.Draw();
				System.Windows.Forms.Application.DoEvents();
			}

			for(var i = 0; i < steps && mContinueCalculating; i++)
			{
				// spin
				cam.Spin(dStep);
				doc.Draw();
				System.Windows.Forms.Application.DoEvents();
			}

			// end speed degradation mode
			if (mbDegradeForSpeed)
			{
				cam.EndChange();
				cam.EndOperation();
			}

			Nodes.Clear();
			// Resets the flag so that the next menu offers Start again.
			mContinueCalculating = false;
		}

		public void OnOperationCalculationStop(object sender, EventArgs e)
		{
			mContinueCalculating = false;
		}

		public void OnOperationCalculationStart(object sender, EventArgs e)
		{
			// The flag must be set before the run, because every loop condition requires it.
			mContinueCalculating = true;
			OnOperationCalculateThread();
		}

		public override void GetOperations(List<DiagnosticNodeOperation> operations)
		{
			// While a run is in progress, the menu offers only Stop; otherwise it offers only
			// Start.
			if (mContinueCalculating)
			{
				var stopCalculationOperation = new DiagnosticNodeOperation
				{
					DisplayText = Properties.Resources.OperationStopCalculation,
					Callback = OnOperationCalculationStop
				};
				operations.Add(stopCalculationOperation);
			}
			else
			{
				var startCalculationOperation = new DiagnosticNodeOperation
				{
					DisplayText = Properties.Resources.OperationStartCalculation,
					Callback = OnOperationCalculationStart
				};
				operations.Add(startCalculationOperation);
			}
		}

		public override void LoadChildren()
		{
			Nodes.Clear();
		}
	}

	internal class ObjectIdDiagnosticsNode : DiagnosticsNode
	{
		private Components.Display.Common.ObjectId mObjectId;

		public ObjectIdDiagnosticsNode(Components.Display.Common.ObjectId id) : base("ObjectId")
		{
			mObjectId = id;
		}


		public override void LoadChildren()
		{
			Nodes.Clear();
			// A null id leaves the node with no children.
			if (mObjectId != null)
			{
				var idNode = new DiagnosticsNode("Id: " + mObjectId.Id);
				Nodes.Add(idNode);

				var uidNode = new DiagnosticsNode("UniqueIdentifier: " + mObjectId.UniqueIdentifier);
				Nodes.Add(uidNode);
			}
		}
	}

    internal class AttributeGroupDiagnosticNode : DiagnosticsNode
    {
        private Autodesk.Catalyst.Components.Display.Scene.Scene _scene = null;
        private Autodesk.Catalyst.Components.Display.Scene.AttributeGroup _group = null;

        public AttributeGroupDiagnosticNode(Autodesk.Catalyst.Components.Display.Scene.Scene s, string name, Guid g) : base(name)
        {
            _scene = s;
            // The group is looked up once, at construction, by its Guid; later changes in the
            // scene are not looked up again.
            _group = _scene.GetAttributeGroup(g);
        }

        public override void LoadChildren()
        {
            Nodes.Clear();
            // Two children are added: the group's attributes and its node paths.
            var n_attrs = new SceneNodeAttributesDiagnosticsNode(_group.Attributes);
            Nodes.Add(n_attrs);

            // Group node paths
            var n_paths = new AGNodePathsDiagnosticsNode(_group);
            Nodes.Add(n_paths);
        }
    }

}
