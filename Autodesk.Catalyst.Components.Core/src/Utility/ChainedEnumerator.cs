/*
 * Walks a list of non-generic enumerators one after another as a single sequence. The generic
 * Current casts each item to T with as, so items of another type come out as null. The object is
 * its own enumerator because GetEnumerator returns this, so it can be walked only once until
 * Reset, and nested iterations share one position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Catalyst.Components.Core.Utility
{
  /// <summary> Chains multiple container enumerators together to form a chained enumerator. </summary>
  public class ChainedEnumerator<T> : IEnumerator<T>, IEnumerable<T>
    where T : class
  {
    public ChainedEnumerator(List<IEnumerator> chain)
    {
      mEnumeratorChain = chain;
      // An empty chain leaves the active enumerator null, so MoveNext returns false at once and
      // Current throws NullReferenceException.
      if (this.mEnumeratorChain.Count > 0)
      {
        this.mEnumeratorActive = mEnumeratorChain[0];
        this.mEnumeratorActiveIndex = 0;
      }
    }

    T IEnumerator<T>.Current
    {
      get { return this.mEnumeratorActive.Current as T; }
    }

    void IDisposable.Dispose()
    {
    }

    object IEnumerator.Current
    {
      get { return this.mEnumeratorActive.Current; }
    }

    bool IEnumerator.MoveNext()
    {
      if (this.mEnumeratorActive == null)
        return false;

      for (int i = mEnumeratorActiveIndex; i < mEnumeratorChain.Count; ++i)
      {
        // When the active enumerator is exhausted, the next one is reset before use; the first
        // enumerator is reset only by Reset, not by the constructor.
        if (this.mEnumeratorActive.MoveNext())
          return true;

        ++this.mEnumeratorActiveIndex;
        if (this.mEnumeratorActiveIndex < this.mEnumeratorChain.Count)
        {
          this.mEnumeratorActive = this.mEnumeratorChain[mEnumeratorActiveIndex];
          this.mEnumeratorActive.Reset();
        }
        else
        {
          this.mEnumeratorActive = null;
          return false;
        }
      }

      return false;
    }

    void IEnumerator.Reset()
    {
      if (this.mEnumeratorChain.Count > 0)
      {
        this.mEnumeratorActive = mEnumeratorChain[0];
        this.mEnumeratorActive.Reset();
        this.mEnumeratorActiveIndex = 0;
      }
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
      return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this;
    }

    private List<IEnumerator>  mEnumeratorChain;
    private IEnumerator         mEnumeratorActive;
    private int               mEnumeratorActiveIndex;
  }
}
