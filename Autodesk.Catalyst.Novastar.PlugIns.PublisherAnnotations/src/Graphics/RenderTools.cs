/*
 * Sorts 2D view entities into scene groups under the view's layer node, keyed by layer style name.
 * StartRender empties the three group dictionaries and clears the node references, so it must run
 * before a new render. The layer node must be set again before GetGroup creates a group, because
 * it supplies the storage provider and parent. Text entities, custom-styled entities and plain
 * entities each have their own dictionary. AddToGroup finds or creates the group and adds the node
 * to it.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Graphics
{
    public class RenderTools
    {
        /// <summary>
        /// Maximum child count for a cached group: with 500, entities 1 to 500 share a group, and
        /// the 501st lookup starts a new group for the same style.
        /// </summary>
        public static readonly int NewGroupTrigger = 500;

        public void StartRender( TwoDViewInstance instance )
        {
            instance.CustomGroups.Clear( );
            instance.Groups.Clear( );
            instance.TextGroups.Clear( );

            instance.TopNode = null;
            instance.BackgroundNode = null;
            instance.GeometgryNode = null;
            instance.LayerNode = null;
        }
        public Group GetGroup( TwoDViewInstance viewInstance, TwoDStyleInstance layerStyle, ViewEntityData entity, bool replaceWhite )
        {
            // Two entities with the same style name share a group only if both are text, both
            // custom-styled or both plain.
            Dictionary<string, Group> groups = null;
            bool hasCustomStyle = entity.HasCustomStyles;
            bool isText = entity is ViewTextData;
            string key = layerStyle.Name;

            if ( isText )
                groups = viewInstance.TextGroups;
            else
                groups = hasCustomStyle ? viewInstance.CustomGroups : viewInstance.Groups;

            Group newGroup = null;

            if ( groups.ContainsKey( key ) )
                newGroup = groups[ key ];

            if ( newGroup != null && newGroup.Count >= NewGroupTrigger )
            {
                // Only the dictionary entry is dropped, so the full group stays attached to
                // LayerNode.
                groups.Remove( key );
                newGroup = null;
            }

            if ( newGroup == null )
            {
                if ( isText )
                {
                    newGroup = new TextGroup( viewInstance.LayerNode._StorageProvider )
                    {
                        UserData = layerStyle
                    };
                }
                else
                {
                    newGroup = !hasCustomStyle ? new Group( viewInstance.LayerNode._StorageProvider ) { UserData = layerStyle } :
                        ( Group )new CustomGroup( viewInstance.LayerNode._StorageProvider ) { UserData = layerStyle };
                }

                viewInstance.LayerNode.AddNode( newGroup );
                groups.Add( key, newGroup );

                // Only plain groups get line appearance and opacity here, set once when the group
                // is created.
                if ( !hasCustomStyle && !isText )
                {
                    // Colors are compared by ARGB value, so named and literal white both turn
                    // black when replaceWhite is set.
                    LineAppearance lineAppearance = new LineAppearance( newGroup._StorageProvider )
                    {
                        Color = replaceWhite && layerStyle.LineColor.ToArgb( ) == Color.White.ToArgb( ) ? Color.Black : layerStyle.LineColor,
                        Weight = (float) layerStyle.LineWeight,
                        DashStyle = TwoDViewGraphicsFactory.GetLineStyle( null, layerStyle.LineType )
                    };

                    newGroup.Attributes.SetLineAppearance( lineAppearance, OverrideScopes.Geometry | OverrideScopes.Shading | OverrideScopes.RenderState );
                    newGroup.Attributes.SetOpacity( layerStyle.Opacity, OverrideScopes.Geometry | OverrideScopes.Shading | OverrideScopes.RenderState );
                }
            }

            return newGroup;
        }

        public void AddToGroup( TwoDViewInstance viewInstance, TwoDStyleInstance layerStyle, ViewEntityData entity, Node instance, bool replaceWhite )
        {
            Group group = GetGroup( viewInstance, layerStyle, entity, replaceWhite );
            group.AddNode(instance);
        }
    }
}
