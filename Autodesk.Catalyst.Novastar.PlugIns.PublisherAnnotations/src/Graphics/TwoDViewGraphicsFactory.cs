/*
 * Builds and refreshes the scene graphics for a 2D view annotation. The top group holds a geometry
 * group, with a nested layer group for entity instances, and a background group that draws the
 * view's outline shape, fill and optional halo. OnCreate and full rebuilds in OnUpdate both go
 * through BuildMainNodes, which stores the new groups on the view instance so later partial
 * updates can find them. Partial updates, chosen by the request's UpdateFlags, recompute the fit
 * scale and the white-to-black swap flag, then rewrite transforms, appearances, visibility or
 * depth layers on those stored nodes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;
using BaseShapes = Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Graphics
{
	public class TwoDViewGraphicsFactory : BaseGraphicsFactory
	{
		/// <summary>
		/// Bundles an entity's scene instance with the layer style and layer group it belongs to;
		/// all three fields are fixed by the constructor.
		/// </summary>
		public class EntityData
		{
			public readonly Instance EntityInstance;
			public readonly Group LayerGroup;
			public readonly TwoDStyleInstance LayerStyle;
			public EntityData(Instance instance, TwoDStyleInstance layerStyle, Group group)
			{
				LayerStyle = layerStyle;
				EntityInstance = instance;
				LayerGroup = group;
			}
		}

		#region Instance

		/// <summary>
		/// Backing field for Instance, created on first access and shared afterwards.
		/// </summary>
		private static TwoDViewGraphicsFactory mInstance;

		public static TwoDViewGraphicsFactory Instance
		{
			get { return mInstance ?? (mInstance = new TwoDViewGraphicsFactory()); }
		}

		#endregion

		protected override void OnAttach( DisplayNodeGraphicsFactoryAttachRequest request )
		{
			base.ProcessAttach( request );
		}

		/// <summary>
		/// Weighted luma on 0–255 channels; the weights sum to 1, so white gives 255 and pure red
		/// gives 76.5.
		/// </summary>
		private float Brightness( Color color )
		{
			return color.R * 0.3f + 0.59f * color.G + 0.11f * color.B;
		}

		/// <summary>
		/// Decides whether pure white strokes and text should be drawn black because the backdrop
		/// is light. A view with a shape is judged by its own fill; a view without one is judged by
		/// the active sheet background (solid threshold 170, gradient threshold 180), and anything
		/// else gives false.
		/// </summary>
		private bool ReplaceWhiteWithBlack( TwoDViewInstance viewInstance )
		{
			Color backgroundColor = viewInstance.FillColor;

			if ( viewInstance.ShapeGuid != BaseShapes.NoneShape.gUniqueIdentifier )
			{
				// An empty fill returns false without consulting the sheet; a fill of
				// (200,200,200) has brightness 200 and returns true.
				if ( backgroundColor != Color.Empty && Brightness( backgroundColor ) > 170 )
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			var sheetIllustrator = viewInstance.Document.ActiveSheet as IllustrationSheet;

			if ( sheetIllustrator == null )
			{
				return false;
			}

			var backgroundColorSolid = sheetIllustrator.Background.ActiveValue as ISolidBackground;

			if ( backgroundColorSolid != null )
			{
				if ( Brightness( backgroundColorSolid.Color ) > 170 )
				{
					return true;
				}
				return false;
			}

			var gradientBackground = sheetIllustrator.Background.ActiveValue as IGradientBackground;

			if ( gradientBackground != null )
			{
				// Channel-wise average of the two gradient ends with integer division: white over
				// black gives (127,127,127), brightness 127, so no swap.
				backgroundColor = Color.FromArgb( ( gradientBackground.ColorBottom.R + gradientBackground.ColorTop.R ) / 2, ( gradientBackground.ColorBottom.G + gradientBackground.ColorTop.G ) / 2, ( gradientBackground.ColorBottom.B + gradientBackground.ColorTop.B ) / 2 );
				if ( Brightness( backgroundColor ) > 180 )
				{
					return true;
				}
				return false;
			}

			return false;
		}

		/// <summary>
		/// Builds the whole node tree for a new view; StartRender runs first, and the top node is
		/// stored as viewInstance.TopNode so OnUpdate can tell whether the node it receives is the
		/// current one.
		/// </summary>
		protected override void OnCreate( DisplayNodeGraphicsFactoryCreateRequest request )
		{
			var viewInstance = request.DisplayNode.Object as TwoDViewInstance;

			if ( viewInstance == null ) return;
			viewInstance.Tools.StartRender( viewInstance );
			// Swap flag and scale are computed once here and passed down, so every entity in this
			// build uses the same values.
			var replaceWhite = ReplaceWhiteWithBlack( viewInstance );
			var geometryBase = GetBillboardGeometryScale( viewInstance );
			var topNode = new Group( viewInstance._StorageProvider ) { UserData = viewInstance };
			topNode.Attributes.SetVisibility( viewInstance.Visibility );
			topNode.Attributes.Add( new DisabledAttribute() );
			topNode.Attributes.SetTransform( Matrix3d.Identity );
			topNode.Attributes.SetViewPlacement();
			viewInstance.TopNode = topNode;
			BuildMainNodes( viewInstance, topNode, geometryBase, replaceWhite );
			request.Result = topNode;
		}

		/// <summary>
		/// Takes one of two paths: a full rebuild when the request's node is not the stored TopNode
		/// or the flag is IsSwap, or a targeted change by flag. Targeted branches dereference
		/// BackgroundNode, GeometgryNode and LayerNode, so BuildMainNodes must already have run for
		/// this view.
		/// </summary>
		protected override void OnUpdate( DisplayNodeGraphicsFactoryUpdateRequest request )
		{
			NodePath path;
			var topNode = GetNodeAndPathFromRequest( request, out path ) as Group;

			if ( topNode == null ) return;

			var viewInstance = request.DisplayNode.Object as TwoDViewInstance;

			if ( viewInstance == null ) return;

			// The rebuild reuses the node from the request: it clears its children, reapplies the
			// same top attributes as OnCreate and records it as TopNode.
			if ( viewInstance.TopNode != topNode || request.Flags == UpdateFlags.IsSwap )
			{
				viewInstance.Tools.StartRender( viewInstance );
				topNode.ClearNodes();
				topNode.Attributes.SetVisibility( viewInstance.Visibility );
				topNode.Attributes.Add( new DisabledAttribute() );
				topNode.Attributes.SetTransform( Matrix3d.Identity );
				topNode.Attributes.SetViewPlacement();
				viewInstance.TopNode = topNode;
				var geometryBase = GetBillboardGeometryScale( viewInstance );
				var replaceWhite = ReplaceWhiteWithBlack( viewInstance );
				BuildMainNodes( viewInstance, topNode, geometryBase, replaceWhite );
			}
			else
			{
				// Scale and swap flag are recomputed on every targeted update rather than cached
				// from the build.
				var scale = GetBillboardGeometryScale( viewInstance );
				var replaceWhite = ReplaceWhiteWithBlack( viewInstance );

				switch ( request.Flags )
				{
				// Repositions and refits the groups and redraws the shape background, then resets
				// only the pline-width entities, whose weight is scale times width.
				case UpdateFlags.Transform:
					ApplyTransforms( scale, viewInstance, viewInstance.BackgroundNode, viewInstance.GeometgryNode, viewInstance.LayerNode );
					ApplyBackgroundAppearance( viewInstance, viewInstance.BackgroundNode );
					CreateShapeBackground( viewInstance, viewInstance.BackgroundNode );
					UpdatePLineScale( viewInstance, replaceWhite, scale );
					break;
				case UpdateFlags.Geometry:
					//this will be when the entity changes, for now we need to update the line weight since its scale dependant
					if ( viewInstance.FullGeometryUpdate )
					{
						// A full geometry update discards and rebuilds the geometry, layer and
						// background groups; the flag is then cleared so the next Geometry update
						// takes the lighter path.
						ClearMainNodes( viewInstance, topNode );
						this.BuildMainNodes( viewInstance, topNode, scale, replaceWhite );
						viewInstance.FullGeometryUpdate = false;
					}
					else
					{
						// Same steps as Transform, except that every layer's appearance is
						// refreshed instead of only pline widths.
						ApplyTransforms( scale, viewInstance, viewInstance.BackgroundNode, viewInstance.GeometgryNode, viewInstance.LayerNode );
						ApplyBackgroundAppearance( viewInstance, viewInstance.BackgroundNode );
						CreateShapeBackground( viewInstance, viewInstance.BackgroundNode );
						UpdateAppearance( viewInstance, replaceWhite, scale );
					}
					break;
				case UpdateFlags.DepthLayer:
					// Puts both the geometry and background groups on the same fixed depth layer
					// that the Order case uses for always-on-top views.
					viewInstance.GeometgryNode.Attributes.SetDepthLayer( 0x82 );
					viewInstance.BackgroundNode.Attributes.SetDepthLayer( 0x82 );
					break;
				case UpdateFlags.Visibility:
					UpdateVisiblity( viewInstance );
					break;
				case UpdateFlags.Appearance:
					ApplyBackgroundAppearance( viewInstance, viewInstance.BackgroundNode );
					CreateShapeBackground( viewInstance, viewInstance.BackgroundNode );
					UpdateAppearance( viewInstance, replaceWhite, scale );
					break;
				// Removes the depth layer only for views that are not always-on-top; presence is
				// checked on the geometry group alone, and the background group is cleared
				// alongside it.
				case UpdateFlags.EnableOrder:
					if ( viewInstance.AlwaysOnTop == false && viewInstance.GeometgryNode.Attributes.DepthLayerAttribute != null )
					{
						viewInstance.GeometgryNode.Attributes.Remove( Attribute.AttributeTypes.DepthLayer );
						viewInstance.BackgroundNode.Attributes.Remove( Attribute.AttributeTypes.DepthLayer );
					}
					break;
				case UpdateFlags.Order:
					// Applies or removes the depth layer according to AlwaysOnTop, keeping the
					// geometry and background groups in step.
					if ( viewInstance.AlwaysOnTop == true )
					{
						viewInstance.GeometgryNode.Attributes.SetDepthLayer( 0x82 );
						viewInstance.BackgroundNode.Attributes.SetDepthLayer( 0x82 );
					}
					else
					{
						if ( viewInstance.GeometgryNode.Attributes.DepthLayerAttribute != null )
						{
							viewInstance.GeometgryNode.Attributes.Remove( Attribute.AttributeTypes.DepthLayer );
							viewInstance.BackgroundNode.Attributes.Remove( Attribute.AttributeTypes.DepthLayer );
						}
					}
					break;
				}

			}
		}

		protected override void OnDelete( DisplayNodeGraphicsFactoryDeleteRequest request )
		{

		}

		protected override void OnDetach( DisplayNodeGraphicsFactoryDetachRequest request )
		{
			base.ProcessDetach( request );
		}

		protected override void OnDirty( DisplayNodeGraphicsFactoryDirtyRequest request )
		{
			base.ProcessDirty( request );
		}

		/// <summary>
		/// Creates the geometry group, whose UserData is the RootBlock, with the layer group nested
		/// inside it, then the background group as a second child of topNode, and records all three
		/// on viewInstance. CreateEntities runs last, once these are stored, because it receives no
		/// node and hands each instance to Tools.AddToGroup with only the view instance.
		/// </summary>
		private void BuildMainNodes( TwoDViewInstance viewInstance, Group topNode, float scale, bool replaceWhite )
		{
			var geometryNode = new Group( viewInstance._StorageProvider ) { UserData = viewInstance.RootBlock };
			topNode.AddNode( geometryNode );
			viewInstance.GeometgryNode = geometryNode;

			var layerNode = new Group( viewInstance._StorageProvider ) { UserData = viewInstance };
			geometryNode.AddNode( layerNode );
			viewInstance.LayerNode = layerNode;

			var backgroundNode = new Group( viewInstance._StorageProvider ) { UserData = viewInstance };
			topNode.AddNode( backgroundNode );

			ApplyBackgroundAppearance( viewInstance, backgroundNode );
			viewInstance.BackgroundNode = backgroundNode;

			//set the transform and add the backgrounds
			ApplyTransforms( scale, viewInstance, backgroundNode, geometryNode, layerNode );
			CreateShapeBackground( viewInstance, backgroundNode );

			//create all the entities
			CreateEntities( scale, viewInstance, replaceWhite );
		}

		/// <summary>
		/// Empties topNode and drops the stored node references and group collections, so
		/// BuildMainNodes starts from nothing; attributes on topNode itself stay.
		/// </summary>
		private static void ClearMainNodes( TwoDViewInstance viewInstance, Group topNode )
		{
			topNode.ClearNodes();
			viewInstance.BackgroundNode = null;
			viewInstance.LayerNode = null;
			viewInstance.GeometgryNode = null;
			viewInstance.Groups.Clear();
			viewInstance.CustomGroups.Clear();
			viewInstance.TextGroups.Clear();
		}

		/// <summary>
		/// Text colour is the entity's colour when the layer keeps it, otherwise the layer line
		/// colour, and pure white becomes black when replaceWhite is set. ToArgb is compared
		/// because Color equality also compares names, so a named White and an ARGB white would
		/// otherwise differ.
		/// </summary>
		protected void CreateTextEntity( double scale, ViewTextData textData, TwoDViewInstance viewInstance, bool replaceWhite )
		{
			var layer = viewInstance.LayerStyles[textData.Layer.Name];
			textData.Position = new Point3d( textData.Position.x, textData.Position.y, textData.Position.z );
			var instance = new Instance( textData.NodeText ) { UserData = textData };
			if ( layer.KeepEntityColor( textData ) )
				textData.NodeText.Color = replaceWhite && textData.Color.ToArgb() == Color.White.ToArgb() ? Color.Black : textData.Color;
			else
				textData.NodeText.Color = replaceWhite && layer.LineColor.ToArgb() == Color.White.ToArgb() ? Color.Black : layer.LineColor;

			var xAxis = Vector3d.kAxisX;
			// Text not along the X axis gets a rotation about Z through its position by the
			// negated direction angle; direction (0,1) gives atan2 = π/2, so the rotation is −π/2.
			if ( !xAxis.isEqualTo( textData.Direction, Tol.defaultTol ) && xAxis.length() > 0 )
			{
				var degree = Math.Atan2( textData.Direction.y, textData.Direction.x );
				var origin = new Point3d( textData.Position.x, textData.Position.y, 0 );
				var matrix = new Matrix3d( origin );
				matrix.setAxis( 0, Vector3d.kAxisZ );
				matrix.setAxis( 1, Vector3d.kAxisY );
				matrix.setAxis( 2, Vector3d.kAxisX );
				matrix.setRotation( origin, Vector3d.kAxisZ, -1 * degree );
				instance.Attributes.SetTransform( matrix );
			}

			viewInstance.Tools.AddToGroup( viewInstance, layer, textData, instance, replaceWhite );
		}

		/// <summary>
		/// Same geometry as CreateEntity, but the entity has custom styles, so it also gets its own
		/// LineAppearance for colour, weight and dash style instead of relying on its layer group.
		/// </summary>
		protected void CreateCustomEntity( ViewEntityData entityData, TwoDViewInstance viewInstance, bool replaceWhite, float scale )
		{
			var polyLineList = entityData.LineList;
			Geometry geometry;
			if ( polyLineList != null )
			{
				var lines = new Lines( entityData._StorageProvider, LineFormat.Segments );
				// Six floats per segment, start xyz then end xyz; two segments give 12 floats.
				var positions = new float[polyLineList.Count * 2 * 3];
				var i = 0;
				lines.PrimitiveCount = polyLineList.Count;
				foreach ( var lineSeg in polyLineList )
				{
					int j;
					j = i++ * 6;
					positions[j++] = ( float )lineSeg.start.x;
					positions[j++] = ( float )lineSeg.start.y;
					positions[j++] = ( float )lineSeg.start.z;
					positions[j++] = ( float )lineSeg.end.x;
					positions[j++] = ( float )lineSeg.end.y;
					positions[j] = ( float )lineSeg.end.z;
				}
				lines.Positions = positions;

				// Each segment owns its two vertices, so indices run 0,1,2,… with no sharing; two
				// segments give indices 0 to 3.
				var indecies = new int[lines.PrimitiveCount * 2];
				for ( var j = 0; j < indecies.Length; j++ )
				{
					indecies[j] = j;
				}
				lines.Indices = indecies;
				geometry = lines;
			}
			else
			{
				// Without a line list, the entity itself is wrapped as a Curve.
				geometry = new Curve( entityData._StorageProvider, entityData.Entity );
			}

			var viewLayerName = entityData.Layer.Name;
			var instance = new Instance( geometry ) { UserData = entityData };
			var layerStyle = viewInstance.LayerStyles[viewLayerName];
			viewInstance.Tools.AddToGroup( viewInstance, layerStyle, entityData, instance, replaceWhite );
			// Pline entities get the width scaled by the fit scale, for example scale 0.5 and
			// LineWeight 4 give 2; others take the entity or layer weight unscaled.
			var plineScale = layerStyle.UsePLineWidth( entityData ) ? CalculatePlineWidth( scale, ( float )entityData.LineWeight ) : ( float )( layerStyle.KeepEntityWeight( entityData ) ? entityData.LineWeight : layerStyle.LineWeight );
			// This colour is run through the white-to-black swap, as in UpdateAppearance and
			// UpdatePLineScale.
			var entityColor = layerStyle.KeepEntityColor( entityData ) ? entityData.Color : layerStyle.LineColor;
			var lineAppearance = new LineAppearance( entityData._StorageProvider ) { Color = replaceWhite && entityColor.ToArgb() == Color.White.ToArgb() ? Color.Black : entityColor, Weight = plineScale, DashStyle = GetLineStyle( layerStyle, layerStyle.KeepEntityLineType( entityData ) ? entityData.LineType : layerStyle.LineType ) };
			instance.Attributes.SetLineAppearance( lineAppearance );
		}

		/// <summary>
		/// Scales a pline width by the view's fit scale, so it grows and shrinks with the drawn
		/// geometry.
		/// </summary>
		protected float CalculatePlineWidth( float scale, float width )
		{
			return scale * width;
		}

		/// <summary>
		/// Plain entity: the geometry is built as in CreateCustomEntity, but no per-instance
		/// appearance is set, so its look comes from the layer group, which UpdateAppearance styles
		/// from the layer alone.
		/// </summary>
		protected void CreateEntity( ViewEntityData entityData, TwoDViewInstance viewInstance, bool replaceWhite )
		{
			var polyLineList = entityData.LineList;
			Geometry geometry;
			if ( polyLineList != null )
			{
				var lines = new Lines( entityData._StorageProvider, LineFormat.Segments );
				var positions = new float[polyLineList.Count * 2 * 3];
				var i = 0;
				lines.PrimitiveCount = polyLineList.Count;
				foreach ( var lineSeg in polyLineList )
				{
					int j;
					j = i++ * 6;
					positions[j++] = ( float )lineSeg.start.x;
					positions[j++] = ( float )lineSeg.start.y;
					positions[j++] = ( float )lineSeg.start.z;
					positions[j++] = ( float )lineSeg.end.x;
					positions[j++] = ( float )lineSeg.end.y;
					positions[j] = ( float )lineSeg.end.z;
				}
				lines.Positions = positions;

				var indecies = new int[lines.PrimitiveCount * 2];
				for ( var j = 0; j < indecies.Length; j++ )
				{
					indecies[j] = j;
				}
				lines.Indices = indecies;
				geometry = lines;
			}
			else
			{
				geometry = new Curve( entityData._StorageProvider, entityData.Entity );
			}

			var instance = new Instance( geometry ) { UserData = entityData };
			var layerStyle = viewInstance.LayerStyles[entityData.Layer.Name];
			viewInstance.Tools.AddToGroup( viewInstance, layerStyle, entityData, instance, replaceWhite );
		}

		/// <summary>
		/// Dispatches each entity of the root block. ViewTextData is tested first, so text never
		/// takes the custom-style path.
		/// </summary>
		protected void CreateEntities( float scale, TwoDViewInstance viewInstance, bool replaceWhite )
		{
			foreach ( var entityData in viewInstance.RootBlock.GetEntityEnumerator() )
			{
				if ( entityData is ViewTextData )
				{
					this.CreateTextEntity( scale, entityData as ViewTextData, viewInstance, replaceWhite );
				}
				else if ( entityData.HasCustomStyles )
				{
					this.CreateCustomEntity( entityData, viewInstance, replaceWhite, scale );
				}
				else
				{
					this.CreateEntity( entityData, viewInstance, replaceWhite );
				}
			}
		}

		/// <summary>
		/// Touches only CustomGroup layers and only non-text entities that use pline width, since
		/// theirs is the only weight that depends on scale. The old LineAppearance is removed
		/// before the new one is set.
		/// </summary>
		private void UpdatePLineScale( TwoDViewInstance viewInstance, bool replaceWhite, float scale )
		{
			foreach ( var node in viewInstance.LayerNode.GetChildrenList() )
			{
				var layerGroup = node as Group;
				if ( layerGroup == null )
					continue;

				if ( node is CustomGroup )
				{
					var layerStyle = layerGroup.UserData as TwoDStyleInstance;
					if ( layerStyle == null )
						continue;

					foreach ( var instanceNode in layerGroup.GetChildrenList() )
					{
						var entityData = instanceNode.UserData as ViewEntityData;

						if ( entityData != null && entityData is ViewTextData == false && layerStyle.UsePLineWidth( entityData ) )
						{
							var entityColor = layerStyle.KeepEntityColor( entityData ) ? entityData.Color : layerStyle.LineColor;
							var plineScale = layerStyle.UsePLineWidth( entityData ) ? CalculatePlineWidth( scale, ( float )entityData.LineWeight ) : ( float )( layerStyle.KeepEntityWeight( entityData ) ? layerStyle.LineWeight : entityData.LineWeight );
							var dashLineStyle = GetLineStyle( layerStyle, layerStyle.KeepEntityLineType( entityData ) ? entityData.LineType : layerStyle.LineType );
							var lineAppearance = new LineAppearance( instanceNode._StorageProvider ) { Color = replaceWhite && entityColor.ToArgb() == Color.White.ToArgb() ? Color.Black : entityColor, Weight = plineScale, DashStyle = dashLineStyle };
							instanceNode.Attributes.Remove( Attribute.AttributeTypes.LineAppearance );
							instanceNode.Attributes.SetLineAppearance( lineAppearance );
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles three kinds of layer groups under LayerNode. Text groups get recoloured text;
		/// custom groups get a rebuilt per-instance LineAppearance, as in CreateCustomEntity; other
		/// groups get one LineAppearance built from the layer style. In each case the Appearance
		/// attribute is removed before the layer opacity is set.
		/// </summary>
		private void UpdateAppearance( TwoDViewInstance viewInstance, bool replaceWhite, float scale )
		{
			foreach ( var node in viewInstance.LayerNode.GetChildrenList() )
			{
				var layerGroup = node as Group;
				if ( layerGroup == null ) continue;

				var layerStyle = layerGroup.UserData as TwoDStyleInstance;
				if ( layerStyle == null ) continue;

				if ( node is TextGroup )
				{
					foreach ( var instanceNode in layerGroup.GetChildrenList() )
					{
						var entityData = instanceNode.UserData as ViewTextData;

						if ( entityData != null )
						{
							// Same colour rule as CreateTextEntity: the kept entity colour or the
							// layer colour, with pure white swapped to black when replaceWhite is
							// set.
							entityData.NodeText.Color = replaceWhite && ( layerStyle.KeepEntityColor( entityData ) ? entityData.Color : layerStyle.LineColor ).ToArgb() == Color.White.ToArgb() ? Color.Black : layerStyle.KeepEntityColor( entityData ) ? entityData.Color : layerStyle.LineColor;
						}
					}
					layerGroup.Attributes.Remove( Attribute.AttributeTypes.Appearance );
					layerGroup.Attributes.SetOpacity( layerStyle.Opacity );
				}
				else if ( node is CustomGroup )
				{
					foreach ( var instanceNode in layerGroup.GetChildrenList() )
					{
						var entityData = instanceNode.UserData as ViewEntityData;

						if ( entityData != null && entityData is ViewTextData == false )
						{
							var entityColor = layerStyle.KeepEntityColor( entityData ) ? entityData.Color : layerStyle.LineColor;
							var plineScale = layerStyle.UsePLineWidth( entityData ) ? CalculatePlineWidth( scale, ( float )entityData.LineWeight ) : ( float )( layerStyle.KeepEntityWeight( entityData ) ? entityData.LineWeight : layerStyle.LineWeight );
							var dashLineStyle = GetLineStyle( layerStyle, layerStyle.KeepEntityLineType( entityData ) ? entityData.LineType : layerStyle.LineType );
							var lineAppearance = new LineAppearance( instanceNode._StorageProvider ) { Color = replaceWhite && entityColor.ToArgb() == Color.White.ToArgb() ? Color.Black : entityColor, Weight = plineScale, DashStyle = dashLineStyle };
							instanceNode.Attributes.Remove( Attribute.AttributeTypes.LineAppearance );
							instanceNode.Attributes.SetLineAppearance( lineAppearance );
							// Opacity is set inside the loop, so a custom group with no matching
							// non-text instance keeps its previous opacity.
							layerGroup.Attributes.Remove( Attribute.AttributeTypes.Appearance );
							layerGroup.Attributes.SetOpacity( layerStyle.Opacity );
						}
					}
				}
				else
				{
					// Plain layers use only the layer's colour, weight and line type; entity-level
					// values are not consulted.
					var lineAppearance = new LineAppearance( layerGroup._StorageProvider ) { Color = replaceWhite && layerStyle.LineColor.ToArgb() == Color.White.ToArgb() ? Color.Black : layerStyle.LineColor, Weight = ( float )layerStyle.LineWeight, DashStyle = GetLineStyle( layerStyle, layerStyle.LineType ) };
					layerGroup.Attributes.Remove( Attribute.AttributeTypes.LineAppearance );
					layerGroup.Attributes.Remove( Attribute.AttributeTypes.Appearance );
					layerGroup.Attributes.SetLineAppearance( lineAppearance );
					layerGroup.Attributes.SetOpacity( layerStyle.Opacity );
				}
			}
		}

		/// <summary>
		/// Applies the view's visibility to the geometry and background groups, then each layer
		/// child whose UserData is a TwoDStyleInstance gets that layer's Visible flag; the top node
		/// is left as it is.
		/// </summary>
		private void UpdateVisiblity( TwoDViewInstance viewInstance )
		{
			viewInstance.GeometgryNode.Attributes.SetVisibility( viewInstance.Visibility );
			viewInstance.BackgroundNode.Attributes.SetVisibility( viewInstance.Visibility );

			foreach ( var node in viewInstance.LayerNode.GetChildrenList() )
			{
				var layerStyle = node.UserData as TwoDStyleInstance;

				if ( layerStyle != null )
				{
					node.Attributes.SetVisibility( layerStyle.Visible );
				}
			}
		}

		/// <summary>
		/// Maps a line type name to a dash style. Null or empty, "CONTINUOUS" and "Continuous" give
		/// Solid; BYLAYER, in any case, resolves through the layer's own line type; any other name
		/// is upper-cased and parsed as an enum member name, and a failed parse ends in the catch,
		/// which returns Solid.
		/// </summary>
		public static LineAppearance.DashLineStyle GetLineStyle( TwoDStyleInstance layerStyle, string lineTypeName )
		{
			try
			{
				if ( string.IsNullOrEmpty( lineTypeName ) )
				{
					return LineAppearance.DashLineStyle.Solid;
				}

				if ( lineTypeName.Equals( "CONTINUOUS" ) )
				{
					return LineAppearance.DashLineStyle.Solid;
				}

				if ( lineTypeName.Equals( "Continuous" ) )
				{
					return LineAppearance.DashLineStyle.Solid;
				}

				if ( lineTypeName.ToUpper().Equals( "BYLAYER" ) && layerStyle != null )
				{
					// The recursion passes a null layer, so a layer whose own type is BYLAYER
					// cannot recurse again; that name then goes to Enum.Parse.
					return GetLineStyle( null, layerStyle.LineType );
				}

				var lineStyle = Enum.Parse( typeof( LineAppearance.DashLineStyle ), lineTypeName.ToUpper() );
				if ( lineStyle == null || ( lineStyle is LineAppearance.DashLineStyle ) == false )
				{
					return LineAppearance.DashLineStyle.Solid;
				}
				return ( LineAppearance.DashLineStyle )lineStyle;
			}
			catch
			{
				return LineAppearance.DashLineStyle.Solid;
			}
		}

		/// <summary>
		/// Sets the fill material and the border line appearance on the background group; the shape
		/// instances built by CreateShapeBackground carry no appearance of their own, so these
		/// values drive their border and fill. Line weight is in document space and drawn with the
		/// XOR two-pass style.
		/// </summary>
		private static void ApplyBackgroundAppearance( TwoDViewInstance viewInstance, Group containingNode )
		{
			var material = new StdMaterial( containingNode._StorageProvider ) { DiffuseColor = viewInstance.FillColor };
			var lineAppearance = new LineAppearance( containingNode._StorageProvider );

			lineAppearance.Weight = viewInstance.LineWeight;
			lineAppearance.Color = viewInstance.LineColor;
			lineAppearance.Style = LineAppearance.LineStyle.LinesXOR2Pass;
			lineAppearance.Space = LineAppearance.WeightSpace.DocumentSpace;
			containingNode.Attributes.SetLineAppearance( lineAppearance );
			containingNode.Attributes.SetAppearance( material );
		}

		/// <summary>
		/// Fits the root block's bounding box into the inscribed box shrunk to Padding percent,
		/// keeping the aspect ratio by taking the smaller ratio. Example: content 200×100,
		/// inscribed 100×100, padding 90 gives limits 90×90, ratios 0.45 and 0.9, scale 0.45. A
		/// zero-width box gives an infinite width ratio, so the height ratio decides.
		/// </summary>
		private static float GetBillboardGeometryScale( TwoDViewInstance instance )
		{
			Point3d bottomLeft = Point3d.kOrigin;
			Point3d topRight = Point3d.kOrigin;
			instance.RootBlock.BoundingBox.getMinMaxPoints( ref bottomLeft, ref topRight );
			double width = Math.Abs( topRight.x - bottomLeft.x );
			double height = Math.Abs( topRight.y - bottomLeft.y );
			double maxWidth = ( ( ( double )instance.InscribedBoundingBox.Width ) * instance.Padding ) / 100;
			double maxHeight = ( ( ( double )instance.InscribedBoundingBox.Height ) * instance.Padding ) / 100;
			// Limits are raised to MINSIZE, so a tiny or zero inscribed box still yields a
			// positive target.
			if ( maxWidth <= TwoDViewInstance.MINSIZE.Width ) maxWidth = TwoDViewInstance.MINSIZE.Width;
			if ( maxHeight <= TwoDViewInstance.MINSIZE.Height ) maxHeight = TwoDViewInstance.MINSIZE.Height;
			double widthRatio = maxWidth / width;
			double heightRatio = maxHeight / height;

			return ( float )( ( heightRatio < widthRatio ) ? heightRatio : widthRatio );
		}

		/// <summary>
		/// Acts only for constant-size views; otherwise the existing transforms stay. The geometry
		/// group is scaled by (s, −s, 1), flipping Y, then translated so the bounding box centre
		/// lands on Position2d. Example: centre (10,20) with s = 2 scales to (20,−40), and the
		/// offset (−20,40) moves it back onto Position2d.
		/// </summary>
		private static void ApplyTransforms( float scale, TwoDViewInstance instance, Group backgroundNode, Group geometryNode, Group layerOwnerNode )
		{
			if ( instance.ConstantSize )
			{
				if ( instance.Profile == null ) instance.SetProfile( true );
				Point3d bottomLeft = Point3d.kOrigin;
				Point3d topRight = Point3d.kOrigin;
				instance.RootBlock.BoundingBox.getMinMaxPoints( ref bottomLeft, ref topRight );
				var pointZ = bottomLeft + 0.5 * new Vector3d( bottomLeft, topRight );

				var geometryMatrix = new Matrix3d( true );
				geometryMatrix.setTranslation( new Point3d( instance.Position2d ) + new Vector3d( -scale * pointZ.x, scale * pointZ.y, 0 ) );
				var scaleMatrix = new Matrix3d( true );
				scaleMatrix.scale( scale, -scale, 1 );

				geometryNode.Attributes.SetTransform( geometryMatrix * scaleMatrix );
				geometryMatrix = new Matrix3d( true );
				geometryMatrix.setTranslation( new Point3d( instance.Position2d ) );
				// The background group is only translated to Position2d, with no scale or flip.
				backgroundNode.Attributes.SetTransform( geometryMatrix );
			}
		}
		private static bool breakout = false;

		/// <summary>
		/// Draws the view's shape from its profile: one line strip per discretized face for the
		/// border, optional halo copies, and a triangle set for the fill. It returns early for the
		/// None shape or an empty Guid. addedLines counts the expected children, one for the border
		/// when shown plus the face count when filled, and children beyond that count are removed
		/// from the end.
		/// </summary>
		private static void CreateShapeBackground( TwoDViewInstance viewInstance, Group group )
		{
			group.ClearNodes();

			if ( ( viewInstance.ShapeGuid == BaseShapes.NoneShape.gUniqueIdentifier ) || ( viewInstance.ShapeGuid == Guid.Empty ) )
				return;

			if ( breakout )
				return;

			group.Attributes.SetDepthPriority( 14 );

			var childCount = group.GetChildrenList().Count;
			var instances = new Instance[childCount];
			group.GetChildrenList().CopyTo( instances, 0 );

			// The profile is created on demand, since the discretization below needs it.
			if ( viewInstance.Profile == null ) viewInstance.SetProfile( true );
			List<Point2d> discritizationVertices;
			List<List<int>> discritizationFaces;
			List<int> triangles;
			// Gives a shared vertex list, one index list per face for the outline strips, and
			// triangle indices for the fill.
			viewInstance.Profile.GetDiscretization( out discritizationVertices, out discritizationFaces, out triangles , 0);

			var addedLines = viewInstance.NoBorder ? 0 : 1;

			// Example: border shown, fill set and two faces give 1 + 2 = 3 expected children.
			addedLines = viewInstance.FillColor != Color.Empty ? addedLines + discritizationFaces.Count : addedLines;

			for ( ; childCount > addedLines; childCount-- )
			{
				var instance = instances[childCount - 1];
				group.RemoveNode( instance );
			}

			// Neither a border nor a fill leaves nothing to draw.
			if ( addedLines == 0 ) return;

			// Vertices are flattened to xyz with z set to 0; the same array feeds every strip and
			// the fill triangles.
			var points = new float[3 * discritizationVertices.Count];
			for ( var pointToAdd = 0; pointToAdd < discritizationVertices.Count; pointToAdd++ )
			{
				points[3 * pointToAdd] = ( float )discritizationVertices[pointToAdd].x;
				points[3 * pointToAdd + 1] = ( float )discritizationVertices[pointToAdd].y;
				points[3 * pointToAdd + 2] = ( float )0;
			}

			LineAppearanceAttribute haloAttribute = null;
			SolidBackground haloColor = null;

			if ( viewInstance.Halo == true )
			{
				ModelSheet3D modelSheet = viewInstance.Document.ActiveModelSheet as ModelSheet3D;
				// This cast can yield null when the active model sheet is not a ModelSheet3D, and
				// then no halo is drawn. The halo is drawn only when the model
				// sheet background is a SolidBackground.
				haloColor = modelSheet != null ? modelSheet.Background.ActiveValue as SolidBackground : null;
				if ( haloColor != null )
				{
					// The halo widens the stroke by twice HaloGap: LineWeight 2 and HaloGap 3 give
					// 8, or 6 with no border; round joins keep corners filled.
					haloAttribute = new LineAppearanceAttribute( new LineAppearance( viewInstance._StorageProvider ) { Color = haloColor.Color, Weight = viewInstance.NoBorder ? viewInstance.HaloGap * 2 : viewInstance.LineWeight + viewInstance.HaloGap * 2, Space = LineAppearance.WeightSpace.DocumentSpace, JoinStyle = LineAppearance.WeightedLineJoinStyle.RoundJoin } );
				}
			}

			if ( discritizationFaces.Count > 0 )
			{
				var pos = 0;
				if ( !viewInstance.NoBorder )
				{
					foreach ( var child in discritizationFaces )
					{
						var instance = childCount > pos ? instances[pos] : null;

						var lines = new Lines( group._StorageProvider, LineFormat.Strip );
						var indices = child.ToArray();

						lines.Positions = points;
						lines.Indices = indices;
						// A strip of n indices draws n − 1 segments, so a face of 5 indices gives
						// 4 segments.
						lines.PrimitiveCount = indices.Length - 1;

						if ( instance != null )
						{
							instance.Geometry = lines;
						}
						else
						{
							instance = new Instance( lines );
							group.AddNode( instance );
						}

						if ( viewInstance.Halo && haloColor != null )
						{
							// Each face gets two more instances: a plain copy, and a halo copy in
							// occlusion group 4 whose inherited line appearance is disabled in
							// favour of the halo attribute.
							var haloInstance = new Instance( lines ) { UserData = viewInstance };
							group.AddNode( haloInstance );

							haloInstance = new Instance( lines ) { UserData = viewInstance };
							var depAttr = new OcclusionGroupAttribute( 4, viewInstance.HaloOcclusionGroupID );
							haloInstance.Attributes.Add( depAttr );
							haloInstance.Attributes.Add( new DisabledAttribute( Attribute.AttributeTypes.LineAppearance ) );
							haloInstance.Attributes.Add( haloAttribute );
							group.AddNode( haloInstance );
						}
					}
				}
				else if ( viewInstance.Halo && haloColor != null )
				{
					foreach ( var child in discritizationFaces )
					{
						var lines = new Lines( group._StorageProvider, LineFormat.Strip );
						var indices = child.ToArray();

						lines.Positions = points;
						lines.Indices = indices;
						lines.PrimitiveCount = indices.Length - 1;

						var haloInstance = new Instance( lines ) { UserData = viewInstance };
						var depAttr = new OcclusionGroupAttribute( 4, viewInstance.HaloOcclusionGroupID );
						haloInstance.Attributes.Add( depAttr );
						haloInstance.Attributes.Add( new DisabledAttribute( Attribute.AttributeTypes.LineAppearance ) );
						haloInstance.Attributes.Add( haloAttribute );
						group.AddNode( haloInstance );
					}
				}
				pos++;
			}

			// Try as solid background
			Color backgroundColor = viewInstance.FillColor;
			// ToArgb of Color.Empty is 0, so a fully transparent black fill also counts as no
			// fill.
			if ( backgroundColor.ToArgb() != Color.Empty.ToArgb() )
			{
				Instance instance = null;
				// Picks an existing child to receive the fill geometry when the child count
				// matches the no-border or border layout; otherwise a new instance is added.
				if ( addedLines == 1 && childCount == 1 ) //noBorder
				{
					instance = instances[0];
				}
				else if ( addedLines > 1 && childCount == addedLines ) //border
				{
					instance = instances[addedLines - 1];
				}

				var triangleSet = new Triangles( group._StorageProvider, TriangleFormat.Standard );

				triangleSet.Positions = points;
				triangleSet.Indices = triangles.ToArray();
				// Three indices per triangle; two-sided so the fill shows whatever the winding.
				triangleSet.PrimitiveCount = triangles.Count / 3;
				triangleSet.TwoSided = true;

				if ( instance != null )
				{
					instance.Geometry = triangleSet;
				}
				else
				{
					instance = new Instance( triangleSet ) { UserData = viewInstance };
					group.AddNode( instance );
				}

				if ( viewInstance.Halo && haloColor != null )
				{
					// The fill's halo copy joins the same occlusion group ID as the outline halos,
					// with 2 as the first argument instead of 4.
					var haloInstance = new Instance( triangleSet ) { UserData = viewInstance };
					var depAttr = new OcclusionGroupAttribute( 2, viewInstance.HaloOcclusionGroupID );
					haloInstance.Attributes.Add( depAttr );
					group.AddNode( haloInstance );
				}
			}
		}
	}
}
