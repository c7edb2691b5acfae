using System;
using System.IO;

namespace Autodesk.Catalyst.Components.IO
{
	/// <summary>
	/// Default is an alias of LittleEndian, so comparisons against LittleEndian also match Default.
	/// </summary>
	public enum ByteOrder { LittleEndian = 1, BigEndian = 2, Default = LittleEndian}
	/// <summary>
	/// Forward scans toward the end of the stream, Backward toward its start.
	/// </summary>
	public enum Direction { Forward = 1, Backward = 2}

	/// <summary>
	/// File stream which caches reads and writes in memory.
	/// </summary>
	public class MemoryFileStream : FileStream
	{
		/// <summary>
		/// The logical position is kept here apart from the file's own position, which is moved
		/// only when the disk is accessed.
		/// </summary>
		private long mPosition;
		/// <summary>
		/// The length is set at construction and grows with every write that passes it.
		/// </summary>
		private long mLength;
		private bool mForceSuppress;

		/// <summary>
		/// Two read chunks alternate, so jumping back and forth between two regions can reuse the
		/// earlier chunk without reading again.
		/// </summary>
		private Chunk mReadCache = new Chunk();
		private Chunk mBackupReadCache = new Chunk();
		private Chunk mWriteCache = new Chunk();
		/// <summary>
		/// IsPe32 always returns true, so suppressed cache mode is the initial state.
		/// </summary>
		private bool mSuppressCacheMode = IsPe32();

		public MemoryFileStream(string path, FileMode mode, FileAccess access, FileShare share)
			:	base(path, mode, access, share)
		{
			mPosition = 0;
			// With Create the file starts empty, so the length is left at zero.
			if(mode != FileMode.Create)
			{
				mLength = base.Length;
			}
		}

		public MemoryFileStream(string filename, FileMode  fileMode,  FileAccess  fileAccess)
			:	base (filename, fileMode, fileAccess)
		{
			mPosition = 0;
			if(fileMode != FileMode.Create)
			{
				// Any mode other than Create takes the existing file length.
				mLength = base.Length;
			}
		}


		static private bool IsPe32()
		{
			// Always true, so every instance starts in suppressed cache mode.
			return true;
		}

		public override long Position
		{
			get
			{
				// Reflects the cached logical position, not the disk position.
				return mPosition;
			}
			set
			{
				// Only the logical position changes; the disk is repositioned at the next uncached
				// access.
				mPosition = value;
			}
		}

		public override long Length
		{
			get
			{
				return mLength;
			}
		}


		public override int Read( byte[] array, int offset, int count )
		{
			// Pending writes reach the disk first, so the read sees them.
			SaveCacheToDisk();
			// Only reads smaller than the chunk size use the cache (a chunk not yet allocated
			// counts at the base size); larger ones go straight to disk.
			if(count < (mReadCache.Size == 0 ? Chunk.SIZE : mReadCache.Size) && !mForceSuppress)
			{
				UpdateReadCache(0, count);
				long index = mPosition;
				// Near the end of the file only the bytes left in it are read, as from the disk.
				count = (int)Math.Max(0, Math.Min(count, mLength - mPosition));
				// The copied bytes land in the destination at the given offset.
				Copy(mReadCache.byteArray, (int)(index - mReadCache.StartPosition), array, offset, count);
				mPosition += count;
				return count;
			}
			else
			{	
				// The disk is repositioned to the logical position before an uncached read.
				base.Position = mPosition;
				int nSize = base.Read(array, offset, count);
				// Advances by the count actually read, which can be less than requested at end of
				// file.
				mPosition += nSize;
				return nSize;
			}
		}

		public override int ReadByte()
		{
			SaveCacheToDisk();
			if(mForceSuppress)
			{
				base.Position = mPosition;
				int nResult = base.ReadByte();
				mPosition += 1;
				return nResult;
			}

			// At the end of the file there is no byte to read.
			if(mPosition >= mLength)
				return -1;

			// A single byte is looked up in the cache chunk after making sure it covers the
			// position.
			UpdateReadCache(0, 1);
			long index = mPosition;
			byte nValue = mReadCache.byteArray[index - mReadCache.StartPosition];
			mPosition += 1;
			return nValue;
		}

		public bool SuppressMode
		{
			get
			{
				return mSuppressCacheMode;
			}
			set
			{
				// Changing mode drops both read chunks back to the base chunk size, so the next
				// read refills them.
				mSuppressCacheMode = value;
				ClearCache(mReadCache);
				ClearCache(mBackupReadCache);
			}
		}
		///////////////////////////////////

		public override void Write( byte[] array, int offset, int count )
		{
			// Writes smaller than the write chunk size are buffered (a chunk not yet allocated
			// counts at the base size); larger ones go straight to disk.
			if(count < (mWriteCache.Size == 0 ? Chunk.SIZE : mWriteCache.Size))
			{
				UpdateWriteCache(0, count);
				Copy(array, offset, mWriteCache.byteArray, (int)(mPosition - mWriteCache.StartPosition), count);
				mPosition += count;
				if(mPosition > mLength)
					mLength = mPosition;
				// The chunk's high-water mark only grows, and marks how many bytes SaveCacheToDisk
				// writes out.
				if((mPosition - mWriteCache.StartPosition) > mWriteCache.CurrentPostion)
					mWriteCache.CurrentPostion = (int)(mPosition - mWriteCache.StartPosition);
			}
			else
			{	
				// Large writes bypass the buffer and go to disk at the logical position. Pending
				// buffered bytes are written first, so their flush cannot overwrite this write later,
				// and the read chunks' cached bytes become stale.
				SaveCacheToDisk();
				mReadCache.Length = 0;
				mBackupReadCache.Length = 0;
				base.Position = mPosition;
				mPosition += count;
				base.Write(array, offset, count);
				if(mPosition > mLength)
					mLength = mPosition;
			}
		}

		public override void WriteByte(byte value)
		{
			// The write chunk is made to cover the position before the byte is stored.
			UpdateWriteCache(0, 1);
			mWriteCache.byteArray[mPosition - mWriteCache.StartPosition] = value;
			mPosition += 1;
			if(mPosition > mLength)
				mLength = mPosition;
			if((mPosition - mWriteCache.StartPosition) > mWriteCache.CurrentPostion)
				mWriteCache.CurrentPostion = (int)(mPosition - mWriteCache.StartPosition);
		}


		public void SaveCacheToDisk()
		{
			// An empty chunk has nothing to write, but still restarts at the current logical
			// position.
			if(mWriteCache.CurrentPostion > 0)
			{
				base.Position = mWriteCache.StartPosition;
				base.Write(mWriteCache.byteArray, 0, mWriteCache.CurrentPostion);
				// The written bytes leave the read chunks' cached bytes stale, so they are refilled.
				mReadCache.Length = 0;
				mBackupReadCache.Length = 0;
			}
			// After flushing, the chunk restarts at the current logical position.
			mWriteCache.StartPosition = mPosition;
			mWriteCache.CurrentPostion = 0;
		}

		private void UpdateReadCache(int offset, int count)
		{
			// At or past end of file there is nothing to cache.
			if(mPosition >= mLength)
				return;

			if( mReadCache.Length == 0 ||
				(mPosition + offset < mReadCache.StartPosition) ||
				(mPosition + offset + count > mReadCache.StartPosition + mReadCache.Length))
			{
				// If the backup chunk already covers the request, the two chunks are swapped and
				// no disk read is needed.
				bool testFlag = (mBackupReadCache.Length > 0 ) &&
								(mPosition + offset >= mBackupReadCache.StartPosition ) &&
								(mPosition + offset + count <= mBackupReadCache.StartPosition + mBackupReadCache.Length);
				if(testFlag)
				{
					ExchangeReadCache();
					return;
				}

				// Swapping first keeps the current chunk as the backup before the other chunk is
				// refilled.
				ExchangeReadCache();
				InitReadCache();
				long startPosition = mPosition;
				long nSize = mReadCache.Size;
				// Near end of file, suppressed mode reads only the remaining bytes, while
				// unsuppressed mode shifts the window back so a full chunk ending at the file end
				// is read, starting no earlier than the file start.
				if((mLength - startPosition) < nSize)
				{
					if(mSuppressCacheMode)
					{
						nSize = mLength - startPosition;
					}
					else
					{
						startPosition = Math.Max(0, mLength - nSize);
					}
				}

				// The chunk records the file position its first byte stands for.
				mReadCache.StartPosition = startPosition;
				base.Position = startPosition;
				mReadCache.Length = base.Read(mReadCache.byteArray, 0, (int)nSize);
			}
		}

		private void InitReadCache()
		{
			if(mReadCache.Size > 0)
				return;
			// Outside suppressed mode the chunk is half the file length plus 4096; for example a
			// 10000-byte file gives 5000 plus 4096, that is 9096.
			long limitedSize = mSuppressCacheMode ? Chunk.SIZE : mLength / 2 + Chunk.SIZE;
			// Sizes over the maximum fall back to the base chunk size and turn suppressed mode on.
			if(limitedSize > Chunk.MAX_SIZE)
			{
				limitedSize = Chunk.SIZE;
				mSuppressCacheMode = true;
			}
			// Files under the maximum are cached whole when not suppressed.
			if(!mSuppressCacheMode && (mLength < Chunk.MAX_SIZE))
				limitedSize = mLength;
			while(mReadCache.Size == 0)
			{
				try
				{
					// If the allocation fails, it is retried at the base size; failing at the base
					// size rethrows.
					mReadCache.byteArray = new byte[limitedSize];
					mReadCache.Size = limitedSize;
				}
				catch(Exception e)
				{
					if(limitedSize == Chunk.SIZE)
						throw e;
					limitedSize = Chunk.SIZE;
					mSuppressCacheMode = true;
					continue;
				}

				break;
			}
		}


		private class Chunk
		{
			public Chunk()	{}
			/// <summary>
			/// Base chunk size of 4096 bytes, also the fallback after a failed allocation.
			/// </summary>
			public  static long SIZE = 4096;
			/// <summary>
			/// Upper bound of 83886080 bytes, that is 80 times 1048576.
			/// </summary>
			public  static long MAX_SIZE = 83886080;

			/// <summary>
			/// Size is the allocated capacity, Length the valid bytes, and CurrentPostion the write
			/// high-water mark.
			/// </summary>
			public long Size;
			public byte[] byteArray;
			public long StartPosition;
			public long Length;
			public int CurrentPostion;
		}

		private void ClearCache(Chunk cache)
		{
			// Clearing leaves an empty chunk of base size, which forces a refill on the next read.
			cache.Length = 0;
			cache.StartPosition = 0;
			cache.Size = Chunk.SIZE;
			cache.byteArray = new byte[Chunk.SIZE];
		}

		private void ExchangeReadCache()
		{
			// Swaps the roles of the active and backup read chunks.
			Chunk tmp = mReadCache;
			mReadCache = mBackupReadCache;
			mBackupReadCache = tmp;
		}

		private void UpdateWriteCache(int offset, int count)
		{
			if(mWriteCache.Length == 0)
			{
				// The write chunk is 4 MiB (4096 times 1024) unless suppressed, and falls back to
				// 4096 bytes if allocation fails.
				long limitedSize = mSuppressCacheMode ? Chunk.SIZE : Chunk.SIZE * 1024;
				while(mWriteCache.Size == 0)
				{
					try
					{
						mWriteCache.byteArray = new byte[limitedSize];
						mWriteCache.Size = limitedSize;
					}
					catch(Exception e)
					{
						if(limitedSize == Chunk.SIZE)
							throw e;
						limitedSize = Chunk.SIZE;
						continue;
					}

					break;
				}
				// A write chunk's valid range is its whole capacity from the start position.
				mWriteCache.Length = mWriteCache.Size;
				mWriteCache.StartPosition = mPosition;
				mWriteCache.CurrentPostion = 0;
			}

			// The buffer is flushed when the position lies before it, when the write would pass
			// its end, or when it would leave a gap after the high-water mark.
			if( mPosition < mWriteCache.StartPosition ||
				mPosition + offset + count > (mWriteCache.StartPosition + mWriteCache.Length) ||
				mPosition > (mWriteCache.CurrentPostion + mWriteCache.StartPosition) )
				SaveCacheToDisk();
		}

		/// <summary>
		/// Copies four bytes at a time through int pointers, then the remainder one by one; for
		/// example 11 bytes copy as two words and three single bytes.
		/// </summary>
		private unsafe void Copy(byte[] src, int srcIndex, byte[] dst, int dstIndex, int count)
		{
			fixed (byte* pSrc = src, pDst = dst)
			{
				byte *pS = pSrc + srcIndex;
				byte *pD = pDst + dstIndex;

				for (int i = 0; i < count/4; ++i) 
				{
					*((int*)pD) = *((int*)pS);
					pD += 4;
					pS += 4;
				}

				for (int i = 0; i < count%4; ++i) 
				{
					*pD = *pS;
					pD += 1;
					pS += 1;
				}
			}
		}

	}
}
