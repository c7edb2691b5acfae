/*
 * Records one arrow's original transform, which snapshot number each of its models belongs to, and
 * transform overrides keyed by snapshot data pointer.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

class ArrowEntry 
{
    Dictionary<String, String> mArrowModels;
    Dictionary<IntPtr, Matrix3d> mTransformOverrides;
    Matrix3d mOriginalTransform;

	/// <summary>
	/// The boxed argument must hold a Matrix3d, otherwise the unbox cast throws.
	/// </summary>
	public ArrowEntry( ValueType orignalTransform )
    {
        mOriginalTransform = (Matrix3d) orignalTransform;
        mArrowModels = new Dictionary<String, String>();
        mTransformOverrides = new Dictionary<IntPtr, Matrix3d>();
    }

	public void AddModel( String arrowModelName, String snapshotNumber ) 
    {
        // Adding a model name a second time throws, since Dictionary.Add rejects duplicate keys.
        mArrowModels.Add(arrowModelName, snapshotNumber);
    }
	
    public void AddTransform( IntPtr pSnapshotData, ValueType transform )
    {
        mTransformOverrides.Add(pSnapshotData, (Matrix3d) transform);
    }
}
