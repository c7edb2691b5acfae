namespace Autodesk.Catalyst.Components.Core.BoundingGeometry
{
  /// <summary>
  /// This is used as a temporary variable to store stack elements which are cached when traversing the bounding tree.
  /// </summary>
  internal struct BGStackElement
  {
    BGRefToChild m_Ref;
    BGTransform m_Transform;

    /// <summary>
    /// Constructor for BGStackElement
    /// </summary>
    /// <param name="refToChild">BGRefToChild which will be stored directly into the BGStackElement</param>
    /// <param name="transform">The accumulated transform up to this point in the bounding tree</param>
    public BGStackElement(BGRefToChild refToChild, BGTransform transform)
    {
      m_Ref = refToChild;
      this.m_Transform = transform;
    }

    /// <summary>
    /// Gets and Sets Ref property
    /// </summary>
    public BGRefToChild Ref
    {
      get { return m_Ref; }
      set { m_Ref = value; }
    }

    /// <summary>
    /// Gets and sets Transform property.
    /// </summary>
    public BGTransform Transform
    {
      get { return m_Transform; }
      set { m_Transform = value; }
    }

    /// <summary>
    /// Combines all of the transforms together from the Ref, and BGStackElement instance. Both options can contain
    /// null transforms so each step has to check for that case.
    /// </summary>
    public IBGBoundSphere setCombinedTransformAndGetBGInterface()
    {
      // The ref's own transform, applied beneath any transform accumulated from ancestors.
      BGTransform refTransform = this.Ref.getTransform();

      // If we have a cached transform, then combine the Ref's transform with the current transform
      if (this.Transform != null)
      {
        // Identity or null ref transforms are skipped, so the accumulated transform stays
        // unchanged.
        if (refTransform != null && !refTransform.Matrix.isIdentity())
        {
          // Parent accumulation on the left, child on the right; swapping the operands changes the
          // result for non-commuting matrices.
          this.Transform = Transform.Matrix * refTransform.Matrix;
        }
      }
      // If we don't have a cached transform, use the Ref's transform, which can be null
      else
      {
        if (refTransform != null && !refTransform.Matrix.isIdentity())
        {
          // With nothing accumulated yet, the ref's transform becomes the accumulation; it stays
          // null if the ref has none.
          this.Transform = refTransform;
        }
      }

      // A null transform means no transform, so the untransformed bounding interface is returned.
      if (Transform != null)
        return BGUtility.transformBGInterface(this.Ref.getNode().getObject(), this.Transform);
      else
        return BGUtility.getBoundSphereInterface(this.Ref.getNode().getObject());
    }
  }
}
