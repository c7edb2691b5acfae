/*
 * Holds one parent-to-child link in a bounding tree: the child node, an optional transform for it
 * and an arbitrary identifier. Every constructor and set overload assigns the fields directly, so
 * a copy shares the same node, transform and ID objects with its source instead of cloning them.
 */
namespace Autodesk.Catalyst.Components.Core.BoundingGeometry
{

  public class BGRefToChild
  {
    //
    // Attributes
    //
    private BGTreeNode m_node;
    private BGTransform m_transform;
    private object m_id;

    public BGTreeNode Node
    {
      get { return m_node; }
      set { m_node = value; }
    }
    public BGTransform Transform
    {
      get { return m_transform; }
      set { m_transform = value; }
    }
    public object ID
    {
      get { return m_id; }
      set { m_id = value; }
    }

    public BGRefToChild()
    {
      this.m_node = null;
      this.m_transform = null;
      this.m_id = null;
    }
    /// <summary>
    /// A null transform means no transform here; BGStackElement treats a null or identity transform
    /// as nothing to combine.
    /// </summary>
    public BGRefToChild(BGTreeNode node)
    {
      this.m_node = node;
      this.m_transform = null;
      this.m_id = null;
    }
    public BGRefToChild(BGTreeNode node, BGTransform tr, object id)
    {
      this.m_node = node;
      this.m_transform = tr;
      this.m_id = id;
    }
    public BGRefToChild(BGRefToChild inRef)
    {
      this.m_node = inRef.m_node;
      this.m_transform = inRef.m_transform;
      this.m_id = inRef.m_id;
    }
    public void set(BGTreeNode node)
    {
      this.m_node = node;
    }
    /// <summary>
    /// Reads the source through its getters, so a null refToChild throws NullReferenceException.
    /// </summary>
    public void set(BGRefToChild refToChild)
    {
      this.m_node = refToChild.getNode();
      this.m_transform = refToChild.getTransform();
      this.m_id = refToChild.getID();
    }
    public void set(BGTreeNode node, BGTransform tr, object id)
    {
      this.m_node = node;
      this.m_transform = tr;
      this.m_id = id;
    }
    public void setID(object id)
    {
      this.m_id = id;
    }
    public BGTreeNode getNode()
    {
      return m_node;
    }
    public BGTransform getTransform()
    {
      return m_transform;
    }
    /// <summary>
    /// Internal, unlike the public Transform setter, which writes the same field.
    /// </summary>
    internal void setTransform(BGTransform tr)
    {
      this.m_transform = tr;
    }
    public object getID()
    {
      return m_id;
    }
  }

}
