/*
 * Groups the face data objects of one model, kept in insertion order in an untyped list, together
 * with the component instance they came from.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Model.Objects;

class CModelDatas : IDisposable 
{
	ArrayList m_facedatas;

	String m_pNodeName;

	ComponentInstance m_pComponentInstance;

	public CModelDatas()
	{
        m_facedatas = new ArrayList();
    }

	private void ReleaseResources()
    {
    }

	public void AddFaceData(CFaceData facedata)
    {
        m_facedatas.Add(facedata);
    }

	public int GetFaceDataCount()
    {
        return m_facedatas.Count;
    }

	/* returns a pointer if the index is valid otherwise null is returned */
	public CFaceData GetItemByIndex( int index )
    {
        if (index < 0 || index >= m_facedatas.Count)
            return null;
        // The as-cast also yields null for an entry that is not a CFaceData, such as a null passed
        // to AddFaceData.
        return m_facedatas[index] as CFaceData;
    }

	public void SetComponentInstance(ComponentInstance componentInstance)
    {
        m_pComponentInstance = componentInstance;
    }

	public ComponentInstance GetComponentInstance()
    {
        return m_pComponentInstance;
    }

	/// <summary>
	/// ReleaseResources is empty, and the stored CFaceData objects are not disposed here.
	/// </summary>
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseResources();
        }
    }

	public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
