/*
 * Computes and caches the points where a curve meets a surface, running the intersection only when
 * a count or a point is first requested. Both query methods check the dirty flag, call
 * doIntersection if it is set, and then read cached results keyed by intersection index. Only a
 * linear curve against a planar surface produces a result. Any other pairing leaves the cache
 * empty, so the count is 0 and every point query throws. The dirty flag is only cleared after
 * construction, so the result is computed at most once per instance.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Core.Math
{
  /// <summary>
  /// Caches the intersection of one curve with one surface, computed lazily on the first count
  /// or point query.
  /// </summary>
  public class CurveSurfInt
  {

    private Curve3d m_curve;
    private Surface m_surf;
    /// <summary>
    /// Keyed by intersection index; a line-plane hit is stored under key 0 only.
    /// </summary>
    Dictionary<int, CurveSurfIntPointData> m_intData = new Dictionary<int, CurveSurfIntPointData>();
    private Tol m_tol;
    private bool m_dirty = true;

    public CurveSurfInt(Curve3d curve, Surface surf, Tol tol)
    {
      m_curve = curve;
      m_surf = surf;
      m_tol = tol;
      this.m_dirty = true;
    }

    public CurveSurfInt(Curve3d curve, Surface surf)
    {
      m_curve = curve;
      m_surf = surf;
      m_tol = Tol.defaultTol;
      this.m_dirty = true;
    }

    public int numIntPoints()
    {
      // Computation runs lazily on the first count or point query.
      if (m_dirty)
      {
        doIntersection();
      }
      return m_intData.Count;
    }
    public Point3d intPoint(int intNum)
    {
      if (m_dirty)
      {
        doIntersection();
      }
      // Indices are dictionary keys, so any index that is not a stored key, including a negative
      // one, throws here.
      if (!m_intData.ContainsKey(intNum))
        throw new IndexOutOfRangeException("Index must be greater than or equal to 0 and less than " + m_intData.Count.ToString() + " (the number of intersection points.)");
      Point3d pnt = m_intData[intNum].pnt;
      return pnt;
    }
    private void doIntersection()
    {
      m_intData.Clear();
      if (m_curve is LinearEnt3d && m_surf is PlanarEnt)
      {
        LinearEnt3d linear = (LinearEnt3d)m_curve;
        PlanarEnt plane = (PlanarEnt)m_surf;
        Point3d intPnt = new Point3d();
        if (linear.intersectWith(plane, ref intPnt, m_tol))
        {
          CurveSurfIntPointData intData = new CurveSurfIntPointData();
          intData.pnt = intPnt;
          intData.uv = plane.paramOf(intPnt, m_tol);
          intData.t = linear.paramOf(intPnt, m_tol);
          m_intData.Add(0, intData);
        }
        m_dirty = false;
        return;
      }
      m_dirty = false;
    }
  }

}
