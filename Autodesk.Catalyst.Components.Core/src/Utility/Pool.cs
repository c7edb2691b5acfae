using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Core.Utility
{
  /// <summary>
  /// Pool of reusable objects tracked in a free set and an in-use set.
  /// </summary>
  public class Pool<T> where T : class, new()
  {
    public delegate T PoolResourceAllocator();
    public delegate void PoolResourceHandler(T poolEntry);

    #region Public Types and API

    public Pool()
    {
      mFreeList = new Set<T>();
      mUsedList = new Set<T>();
    }

    public Pool(PoolResourceAllocator allocator)
      : this()
    {
      mAllocator = allocator;
    }

    public Pool(PoolResourceAllocator allocator, PoolResourceHandler initializer)
      : this(allocator)
    {
      mInitializer = initializer;
    }

    public Pool(PoolResourceAllocator allocator, PoolResourceHandler initializer, PoolResourceHandler terminator)
      : this(allocator, initializer)
    {
      mTerminator = terminator;
    }


    /// <summary>
    /// Gets or sets the initializer for the pool.  This is used when the resource is acquired from the pool.
    /// </summary>
    public PoolResourceHandler Initializer
    {
      get { return mInitializer; }
      set { mInitializer = value; }
    }


    /// <summary>
    /// Gets or sets the terminator for the pool.   This is used when the resource is released by the pool.
    /// </summary>
    public PoolResourceHandler Terminator
    {
      get { return mTerminator; }
      set { mTerminator = value; }
    }


    /// <summary>
    /// Acquire a resource from the pool.  
    /// </summary>
    public T Acquire()
    {
      int i;
      // make sure the pool is full, fill it up if not.
      if (mFreeList.Count == 0)
      {
        // Refills in batches of five, using the allocator when given and otherwise the
        // parameterless constructor.
        for (i = 0; i < 5; ++i)
        {
          T resource = default(T);
          if (mAllocator == null)
          {
            resource = new T();
          }
          else
          {
            resource = mAllocator();
          }
          mFreeList.Add(resource);
        }
      }

      // get our resource
      T acquired = mFreeList.GetAt(0);
      mFreeList.Remove(acquired);

      mUsedList.Add(acquired);
      // The initializer runs on every acquire, so reused objects are reset before handing out.
      if (mInitializer != null)
      {
        // reset or reinitialize the resource
        mInitializer(acquired);
      }

      return acquired;
    }

    /// <summary>
    /// Release a resource back into the pool.  
    /// </summary>
    public void Release(T resource)
    {
      // Release does not check membership, so releasing an object twice or one never acquired
      // still adds it to the free set.
      mUsedList.Remove(resource);

      mFreeList.Add(resource);

      // The terminator runs after the object is already back in the free set.
      if (mTerminator != null)
      {
        mTerminator(resource);
      }
    }
    #endregion Public Types And API

    #region Private Properties

    Set<T> mFreeList;
    Set<T> mUsedList;
    PoolResourceAllocator mAllocator;
    PoolResourceHandler mInitializer;
    PoolResourceHandler mTerminator;

    #endregion Private Properties
  }
}
