  /*
   * Highlights the face and edge topology of bodies found under an adorned scene node while the
   * adorner is active. OnBegin builds one shared set of display attributes, each tagged with the
   * ModelDocument client id. It then walks the node tree with AdornBody, which attaches those
   * attributes to body groups and to their face, edge, mesh and line graphics, recording every
   * node it touches. OnEnd strips the attributes with that client id from each recorded node and
   * clears the tracking state, so it only undoes what an earlier OnBegin recorded.
   */
  using System.Collections.Generic; using Autodesk.Catalyst.Components.Adorners.Adorners; using Autodesk.Catalyst.Components.Body.Objects; using Autodesk.Catalyst.Components.Core.Utility; using Autodesk.Catalyst.Components.Display.Attributes; using Autodesk.Catalyst.Components.Display.Common; using Autodesk.Catalyst.Components.Display.Scene; using Autodesk.Catalyst.Components.Display.Style; using Autodesk.Catalyst.Components.Framework.Objects; using Autodesk.Catalyst.Components.Interfaces.Display; using Autodesk.Catalyst.Components.Interfaces.Framework; using Autodesk.Catalyst.Components.Interfaces.Storage; using Autodesk.Catalyst.Components.Interfaces.Types; using Autodesk.Catalyst.Components.Interfaces.Names; using Autodesk.Catalyst.Components.Core.Math; 
namespace Autodesk.Catalyst.Components.Model.Adorners {
public class FaceEdgeTopologyAdorner : GraphicalAdorner {	private DisabledAttribute mDisabledAttribute;
    private VisibilityAttribute mVisibilityAttributeShowUncoalesced;
    private VisibilityAttribute mVisibilityAttributeHideCoalesced;
    private VisibilityAttribute mVisibilityAttributeShowEdges;
    private AppearanceAttribute mAppearanceAttribute;
    /// <summary>
    /// Every node that received an attribute, so OnEnd can remove them; AddAttributeForNode and the
    /// child-hiding loop check it before adding.
    /// </summary>
    private List<Node> mAdornedNodes = new List<Node>();
    /// <summary>
    /// Nodes AdornBody has already handled, so a node reached twice is processed once; cleared in
    /// OnEnd so a later OnBegin walks the tree again.
    /// </summary>
    private Set<Node> mVisitedNodes = new Set<Node>();
	
	public FaceEdgeTopologyAdorner(PathedObject adornedObject) : base(adornedObject) {
	}
	
	protected override void OnBegin(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners) {
		// The first element of the adorned path is the root of the walk; it must be a Node,
		// because the material below reads its storage provider.
		Node node = AdornedObject.First as Node;
		
		// These instances are shared, with the same object added to many nodes, and the client id
		// set on each is what OnEnd removes by.
		mDisabledAttribute = new DisabledAttribute(DisplayRenderPath.Realtime);
        mDisabledAttribute.ClientId = ClientId.ModelDocument;
        mVisibilityAttributeShowUncoalesced = new VisibilityAttribute(true);
        mVisibilityAttributeShowUncoalesced.ClientId = ClientId.ModelDocument;
        mVisibilityAttributeShowUncoalesced.Priority = PriorityId.AdornerHover;
        mVisibilityAttributeHideCoalesced = new VisibilityAttribute(false);
        mVisibilityAttributeHideCoalesced.ClientId = ClientId.ModelDocument;
        mVisibilityAttributeHideCoalesced.Priority = PriorityId.AdornerHover;
        mVisibilityAttributeShowEdges = new VisibilityAttribute(true);
        mVisibilityAttributeShowEdges.ClientId = ClientId.ModelDocument;
        mVisibilityAttributeShowEdges.Priority = PriorityId.LinesConstruction;
        // Limits this visibility to point and line nodes, so a body without face-edge association
        // shows its edges.
        mVisibilityAttributeShowEdges.QualifiedNodes = (ushort)VisibilityQualifier.PointsLines;
        mAppearanceAttribute = new AppearanceAttribute(new StdMaterial(node._StorageProvider));
        mAppearanceAttribute.ClientId = ClientId.ModelDocument;
        mAppearanceAttribute.Priority = PriorityId.HighestPriority;
		AdornBody(node);
	}

	
	protected override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners) {
		if( mAdornedNodes != null )
        {
            foreach (var displayNode in mAdornedNodes)
            {
                // Removal is by client id, so a node listed more than once is harmless here.
                displayNode.Attributes.RemoveByClientId(ClientId.ModelDocument);
            }
        }
        
        mAdornedNodes.Clear();
        mVisitedNodes.Clear();
	}
	
	
	
	private void AdornBody(Node node)
    {
       if (mVisitedNodes.Contains(node))
			{
				return;
			}
			
        // Only groups are examined and non-group nodes are just marked visited. A group holding a
        // Body is adorned without recursing further, while a group without one is recursed into.
        if (node is Group)
        {
            Body.Objects.Body body = ((Group)node).UserData as Body.Objects.Body;
            if (body != null)
            {
                // Disables the realtime render path on the body's group node.
                node.Attributes.Add(mDisabledAttribute);
                mAdornedNodes.Add(node);

                // If the body has face-edge associative relationships, show the uncoalesced nodes and hide the coalesced ones.
                if (body.HasFaceEdgeAssociation)
                {
                    AddAttributeForNode(body.Faces, mVisibilityAttributeShowUncoalesced);
                    AddAttributeForNode(body.Faces, mAppearanceAttribute);
                    AddAttributeForNode(body.Edges, mVisibilityAttributeShowUncoalesced);
                    AddAttributeForNode(body.Edges, mAppearanceAttribute);
                    AddAttributeForNode(body.Meshes, mVisibilityAttributeShowUncoalesced);
                    AddAttributeForNode(body.Meshes, mAppearanceAttribute);
                    AddAttributeForNode(body.Lines, mVisibilityAttributeShowUncoalesced);
                    AddAttributeForNode(body.Lines, mAppearanceAttribute);

                    // Runs after the face, edge, mesh and line graphics are recorded. A direct
                    // child that is one of those nodes is skipped by the Contains check and keeps
                    // its show attribute, while every other child gets the hide attribute.
                    LinkedList<Node> childrenForNode = ((Group)node).GetChildrenList();
                    if (childrenForNode != null)
                    {
                        foreach (Node childNode in childrenForNode)
                        {
                            if (!mAdornedNodes.Contains(childNode))
                            {
                                childNode.Attributes.Add(mVisibilityAttributeHideCoalesced);
                                mAdornedNodes.Add(childNode);
                            }
                        }
                    }

                    foreach (Face face in body.Faces)
                    {
                        // One id attribute per face, built from the face id, is added to the face
                        // and to each of its edges, and CanCoexist is set on it.
                        var objectIdAttribute = new ObjectIdAttribute(face.FaceId, ObjectIdClass.Face, ObjectIdClass.Bodies);
                        objectIdAttribute.ClientId = ClientId.ModelDocument;
                        objectIdAttribute.CanCoexist = true;

                        this.AddAttributeForNode(face, objectIdAttribute);

                        foreach (Edge edge in face.EdgeEnumerator)
                        {
                            this.AddAttributeForNode(edge, objectIdAttribute);
                        }
                    }
                }
                else
                {
                    node.Attributes.Add(mVisibilityAttributeShowEdges);
                    mAdornedNodes.Add(node);
                }
            }
            else
            {
                LinkedList<Node> childrenForNode = ((Group)node).GetChildrenList();
                if (childrenForNode != null)
                {
                    foreach (Node childNode in childrenForNode)
                    {
                        AdornBody(childNode);
                    }
                }
            }
        }
        // Marked after processing, so groups and non-groups alike are recorded, including bodies
        // whose branch added nothing.
        mVisitedNodes.Add(node);
    }


	
	
	
	private void AddAttributeForNode(IDisplayNode displayNode, Attribute attribute)
    {
        // Display objects are adorned through their GraphicsCache; if that is not a Node, the call
        // does nothing and records nothing.
        Node node = displayNode.GraphicsCache as Node;
        if (node != null)
        {
            node.Attributes.Add(attribute);
            if (!mAdornedNodes.Contains(node))
            {
                mAdornedNodes.Add(node);
            }
        }
    }
}
}
