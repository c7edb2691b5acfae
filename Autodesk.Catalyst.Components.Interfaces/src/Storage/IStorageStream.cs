using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage.TableFramework;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// A named stream of a storage provider that objects write their data into in Save and read
	/// back in Load. Every value is stored under a name, and Load must read the names in the order
	/// Save wrote them. PushBase opens the section of a base class's data, PopBase closes it.
	/// </summary>
	public interface IStorageStream
	{
		/// <summary>
		/// Opens a sub-stream of this stream under the identifier.
		/// </summary>
		IStorageStream PushStream(string identifier);

		/// <summary>
		/// Ends the use of a stream opened with PushStream.
		/// </summary>
		void Close();

		void PushBase(string baseName);

		void PopBase();

		void SaveBoolean(string name, bool value);
		void LoadBoolean(string name, out bool value);

		void SaveByte(string name, byte value);
		void LoadByte(string name, out byte value);

		void SaveInt16(string name, short value);
		void LoadInt16(string name, ref short value);

		void SaveUInt16(string name, ushort value);
		void LoadUInt16(string name, out ushort value);

		void SaveInt32(string name, int value);
		void LoadInt32(string name, out int value);

		void SaveUInt32(string name, uint value);
		void LoadUInt32(string name, out uint value);

		void SaveInt64(string name, long value);
		void LoadInt64(string name, out long value);

		void SaveFloat(string name, float value);
		void LoadFloat(string name, out float value);

		void SaveDouble(string name, double value);
		void LoadDouble(string name, out double value);

		void SaveString(string name, string value);
		void LoadString(string name, out string value);

		void SaveGuid(string name, Guid value);
		void LoadGuid(string name, out Guid value);

		void SaveDateTime(string name, DateTime value);
		void LoadDateTime(string name, out DateTime value);

		void SaveByteArray(string name, byte[] value);
		void LoadByteArray(string name, out byte[] value);

		void SaveSize(string name, Size value);
		void LoadSize(string name, out Size value);

		void SaveColor(string name, Color value);
		void LoadColor(string name, out Color value);

		void SaveBitmap(string name, Bitmap value);
		void LoadBitmap(string name, out Bitmap value);

		void SavePoint2d(string name, Point2d value);
		void LoadPoint2d(string name, out Point2d value);

		void SavePoint3d(string name, Point3d value);
		void LoadPoint3d(string name, out Point3d value);

		void SaveVector3d(string name, Vector3d value);
		void LoadVector3d(string name, out Vector3d value);

		void SaveMatrix3d(string name, Matrix3d value);
		void LoadMatrix3d(string name, out Matrix3d value);

		void SaveEntity3d(string name, Entity3d value);
		void LoadEntity3d(string name, out Entity3d value);

		void SaveBoundBlock3d(string name, BoundBlock3d value);
		void LoadBoundBlock3d(string name, out BoundBlock3d value);

		void SaveAttributeSets(string name, AttributeSets value);
		void LoadAttributeSets(string name, out AttributeSets value);

		/// <summary>
		/// Stores any value together with its type, so that Load can rebuild it without knowing it.
		/// </summary>
		void SaveUnknownObject(string name, object value);
		void LoadUnknownObject(string name, out object value);

		/// <summary>
		/// Stores a reference to an object, that Load binds to the object (possibly later).
		/// </summary>
		void SaveHandle<T>(string name, StorageObjectHandle<T> handle) where T : class, IStorageObject;
		void LoadHandle<T>(string name, out StorageObjectHandle<T> handle) where T : class, IStorageObject;

		/// <summary>
		/// Stores an object's data in place.
		/// </summary>
		void SaveStorageObject<T>(string name, T storageObject) where T : class, IStorageObject;
		void LoadStorageObject<T>(string name, out T storageObject) where T : class, IStorageObject;

		void SaveTrait<T>(string name, T trait) where T : class, ITrait;
		void LoadTrait<T>(string name, out T trait) where T : class, ITrait;

		void SavePathedObject<T>(string name, TypedPathedStorageObject<T> pathedObject) where T : class, IStorageObjectIdentified;
		void LoadPathedObject<T>(string name, out TypedPathedStorageObject<T> pathedObject) where T : class, IStorageObjectIdentified;

		void SaveList<T>(string name, List<T> list);
		void LoadList<T>(string name, out List<T> list);

		/// <summary>
		/// A list of values stored as their base type.
		/// </summary>
		void SaveListBase<T>(string name, List<T> list);
		void LoadListBase<T>(string name, out List<T> list);

		void SaveLinkedListBase<T>(string name, LinkedList<T> list);
		void LoadLinkedListBase<T>(string name, ref LinkedList<T> list);

		void SaveListHandles<T>(string name, List<StorageObjectHandle<T>> list) where T : class, IStorageObject;
		void LoadListHandles<T>(string name, out List<StorageObjectHandle<T>> list) where T : class, IStorageObject;

		void SaveLinkedListHandles<T>(string name, LinkedList<StorageObjectHandle<T>> list) where T : class, IStorageObject;
		void LoadLinkedListHandles<T>(string name, out LinkedList<StorageObjectHandle<T>> list) where T : class, IStorageObject;

		void SaveDictionary<TKey, TValue>(string name, Dictionary<TKey, TValue> dictionary);
		void LoadDictionary<TKey, TValue>(string name, out Dictionary<TKey, TValue> dictionary);

		/// <summary>
		/// A dictionary whose values are stored as their base type.
		/// </summary>
		void SaveDictionaryBaseValue<TKey, TValue>(string name, Dictionary<TKey, TValue> dictionary);
		void LoadDictionaryBaseValue<TKey, TValue>(string name, out Dictionary<TKey, TValue> dictionary);

		void SaveDictionaryHandles<TKey, TValue>(string name, Dictionary<StorageObjectHandle<TKey>, StorageObjectHandle<TValue>> dictionary)
			where TKey : class, IStorageObject
			where TValue : class, IStorageObject;
		void LoadDictionaryHandles<TKey, TValue>(string name, out Dictionary<StorageObjectHandle<TKey>, StorageObjectHandle<TValue>> dictionary)
			where TKey : class, IStorageObject
			where TValue : class, IStorageObject;
	}
}
