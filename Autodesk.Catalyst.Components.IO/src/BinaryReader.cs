using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Codecs;

namespace Autodesk.Catalyst.Components.IO
{
	/// <summary>
	/// Reader that can stack codec layers: while a codec is pushed, every read is forwarded to the
	/// innermost decoding child, which decodes source bytes on demand into its own memory stream.
	/// </summary>
	public class BinaryReader : System.IO.BinaryReader
	{
		///////////////////////////////////////////////////
		//	Construction
		///////////////////////////////////////////////////
		#region Construction

		public BinaryReader(Stream input) : base(input)
		{}

		public BinaryReader(Stream input, Encoding encoding) : base(input, encoding)
		{
			mEncoding = encoding;
		}

		/// 
		/// Creates a binary reader which operates on a codec decoding of another binary 
		/// reader's data.  Overlaps three concepts, a BinaryReader, a Stream encoding, and a Stream of decoded
		/// data.  The resulting Stream data is communicated via the underlying Stream base class.  This function
		/// should not be used directly, should instead be used by the PushCodec() of the Reader came from.
		/// The first parameter is the encoded result object.  It typically is the base class with respect
		/// to which the result object was instantiated.  The second parameter is an ICodec object path 
		/// from which the result object will call on the codec to perform a decoding.  The third parameter
		/// is a Stream object which will be used to buffer decoded data.  It must also be indicated as the
		/// Stream data in the constructor call to Stream().
		///
		public BinaryReader(BinaryReader encodedSource, int encodedLength, ICodec encodedCodec, Stream decodedResults) : base(decodedResults)
		{
			//	Set up the stream mode.
			//
			mBaseRead = false;

			//	Store the encoding information.
			//
			mDecodingCodec = encodedCodec;
			// The child keeps a reference to the reader it decodes from, so PopCodec can walk back
			// up the chain one layer at a time.
			mDecodingSource = encodedSource;
			mDecodingBytesTotal = encodedLength;
			// Remaining starts equal to total and only shrinks as source bytes are consumed; zero
			// means decoding is finished and no more will be pulled.
			mDecodingBytesRemaining = encodedLength;
		}

		/// <summary>
		/// Same as the four-argument form, but the decoded stream is read with the given text
		/// encoding.
		/// </summary>
		public BinaryReader(BinaryReader encodedSource, int encodedLength, ICodec encodedCodec, Stream decodedResults, Encoding decodedEncoding) : base(decodedResults, decodedEncoding)
		{
			//	Set up the stream mode.
			//
			mBaseRead = false;

			//	Store the encoding information.
			//
			mDecodingCodec = encodedCodec;
			mDecodingSource = encodedSource;
			mDecodingBytesTotal = encodedLength;
			mDecodingBytesRemaining = encodedLength;
			mEncoding = decodedEncoding;
		}

		/// 
		/// Decodes the data from the encoded source and places the decoded results into the base
		/// class base Stream.  The Stream may already hold some decoded data, but may not hold the
		/// entire collection of data which was previously decoded.  A decoding is done into a fixed
		/// buffer.  If decoded, the encoded source is not pre or post incremented, it is done to its
		/// absolute buffer position.  If not encoded source and decoded target are purely transient
		/// infinite Streams, using an absolute positioning could become problematic if the source
		/// encoded stream position is skipped around multiple times (since encoding isn't instantaneous).
		///
		private void SecureDecodedStream(int nBytes)
		{

			//	Check if there is no decoding
			//
			if (mDecodingBytesRemaining == 0)
				return;

			//	Satisfy the minimum request by:
			//		- Seeking to the end of the decoded stream.
			//		- Decode into the stream
			//		- Restore the decoded stream
			//
            while ((BaseStream.Position + nBytes > BaseStream.Length) && mDecodingBytesRemaining > 0)
			{
				// The caller's read position is saved because decoding appends at the end of the
				// decoded stream and must not move the reader.
				PushPosition();
				Position = BaseStream.Length;

				// Source bytes are fed to the codec in slices of at most 8192; for example a
				// 20000-byte source is decoded in three passes of 8192, 8192 and 3616.
				int nDecode = Math.Min(8192, mDecodingBytesRemaining);
				// A source that is itself a codec layer decodes these source bytes first.
				mDecodingSource.SecureDecodedStream(nDecode);
				// The codec is told how many source bytes to take; it writes back how many it
				// actually consumed.
				mDecodingContext.SourceBytes = nDecode;

				DecodingCodec.Decoder.Decode(mDecodingContext);

				// Subtracting the consumed count rather than the requested one keeps the remaining
				// total correct if the codec takes fewer bytes.
				mDecodingBytesRemaining -= mDecodingContext.SourceBytes;

				// The finish call is made exactly once, on the pass that consumes the last source
				// byte, so any trailing output is flushed into the decoded stream.
				if(mDecodingBytesRemaining == 0)
					DecodingCodec.Decoder.DecoderFinish(mDecodingContext);

				// Restores the read position saved before decoding, leaving newly decoded bytes
				// ahead of the reader.
				PopPosition();

				// The loop stops either once enough decoded bytes lie ahead of the position or
				// once the source is exhausted; in the latter case the base read may still hit end
				// of stream.
				nDecodingCounter++;
			}
		}

		/// 
		/// This function indicates that there is no remaining data to be read from the Stream (when Position == Length).
		/// Due to the encoding, some operations may not be complete.  When this Stream is the decoded target, but
		/// the encoded source has valid data to be decoded, this function will indicate that the end
		/// of the Stream has not been encountered unless it is the decoding of the encoded source which
		/// has been terminated.
		///
		public bool EndOfStream
		{
			// Order matters: a plain reader asks its own stream, a reader with a pushed codec
			// defers to the innermost child, and a child with undecoded source bytes is never at
			// end.
			get
			{
				//	Check for no decoding.
				//
				if (mBaseRead) 
					return BaseStream.Position >= BaseStream.Length;

				//	If decoding, check that as well.
				//
				if (mActiveDecoder != null)
					return mActiveDecoder.EndOfStream;

				//	Check for data remaining to be decoded.
				//
				if (mDecodingBytesRemaining > 0)
					return false;

				//	All else fails, no decoding, or active encoding, no
				//	remaining encoded bytes, the answer is based solely
				//	on the Stream itself.
				//
				return BaseStream.Position >= BaseStream.Length;
			}
		}

		/// 
		/// Gets or sets the context, which is an application-defined, opaque datum.  This datum
		/// is useful for reading polymorphic data from the stream which requires information
		/// not otherwise available from the Stream.
		///
		public object Context
		{
			get
			{
				return mContext;
			}

			set
			{
				mContext = value;
			}
		}

		#endregion


		///////////////////////////////////////////////////
		//	Encoded (Adjusted) Stream
		///////////////////////////////////////////////////
		#region Encoded ( Adjusted ) Stream

		#region Internal - Streaming

		/// 
		/// Override to reference FillBuffer()
		///
		#region Documentation
		/// 
		/// Fills the internal buffer with the specified number of bytes read from the stream.
		/// 
		/// <param name="numBytes">The number of bytes to read into the buffer.</param>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached before <paramref name="numBytes "/>of bytes are read.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		protected override void FillBuffer(int numBytes)
		{
			//	Backward original code.
			//
			if(mBaseRead)
			{
				// With no codec involvement the standard behaviour is kept unchanged.
				base.FillBuffer(numBytes);
				return;
			}

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
			{
				// Forwarded so the buffer is filled from the innermost decoded stream, not this
				// reader's own stream.
				mActiveDecoder.FillBuffer(numBytes);
				return;
			}

			//	Decode (if needed), and then read out of the
			//	base class reader.
			//
			SecureDecodedStream(numBytes);
			// Decoding first guarantees the requested byte count is present in the decoded stream
			// before the base class reads it.
			base.FillBuffer(numBytes);
		}

		#endregion

		#region Public - Streaming

		/// 
		/// Override to reference PeekChar()
		///
		#region Documentation
		/// 
		/// Returns the next available character and does not advance the byte or character position.
		/// 
		/// <returns>
		/// The next available character, or -1 if no more characters are available or if the stream does not support seeking.
		/// </returns>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override int PeekChar()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.PeekChar();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.PeekChar();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(4);
			// Four bytes are secured, enough to cover one character in any encoding the base class
			// may use.
			return base.PeekChar();

		}

		/// 
		/// Override to reference Read()
		///
		#region Documentation
		/// 
		/// Reads the next character from the underlying stream and advances the current
		/// position of the stream in accordance with the Encoding used and the specific
		/// character being read from the stream.
		/// 
		/// <returns>
		/// The next character from the input stream, or -1 if no characters are currently available.
		/// </returns>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">The stream is closed.</exception>
		#endregion Documentation 
		public override int Read()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.Read();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.Read();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(4);
			// Four bytes are secured so a single multi-byte character can be decoded in full.
			return base.Read();
		}

		/// 
		/// Override to reference Read()
		///
		#region Documentation
		/// 
		/// Reads a given number of bytes from the current stream and writes the data to a
		/// buffer, beginning at a specified point.
		/// 
		/// <returns>
		/// The number of bytes read into the buffer. This might be less than the number
		/// of bytes requested if that number of bytes are not available, or it might be
		/// zero if the end of the stream is reached.
		/// </returns>
		/// <param name="buffer">When this method returns, the specified byte array with
		/// the values between <paramref name="index"/> and (<paramref name="index"/>
		/// + <paramref name="count"/> - 1) replaced by the bytes read from the current 
		/// source.</param>
		/// <param name="index">The starting point in <paramref name="buffer"/> at which
		/// to begin reading into the byte array.</param>
		/// <param name="count">The number of bytes to read.</param>
		/// 
		/// <exception cref="T:System.ArgumentNullException"><paramref name="buffer"/> is
		/// null.</exception>
		/// 
		/// <exception cref="T:System.ArgumentException">The buffer length minus <paramref
		/// name="index"/> is less than <paramref name="count"/>.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">The stream is closed.</exception>
		#endregion Documentation 
		public override int Read(byte[] buffer, int index, int count)
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.Read(buffer, index, count);

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.Read(buffer, index, count);

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(count);
			// Decoding is extended by exactly the requested byte count before the base read.
			return base.Read(buffer, index, count);
		}

		/// 
		/// Override to reference Read()
		///
		#region Documentation
		/// 
		/// Reads a given number of characters from the current stream and writes the data to a
		/// buffer, beginning at a specified point.
		/// 
		/// <returns>
		/// The number of characters read into the buffer. This might be less than the number
		/// of characters requested if that number of characters are not available, or it might be
		/// zero if the end of the stream is reached.
		/// </returns>
		/// <param name="buffer">When this method returns, the specified character array with
		/// the values between <paramref name="index"/> and (<paramref name="index"/>
		/// + <paramref name="count"/> - 1) replaced by the characters read from the current 
		/// source.</param>
		/// <param name="index">The starting point in <paramref name="buffer"/> at which
		/// to begin reading into the character array.</param>
		/// <param name="count">The number of characters to read.</param>
		/// 
		/// <exception cref="T:System.ArgumentNullException"><paramref name="buffer"/> is
		/// null.</exception>
		/// 
		/// <exception cref="T:System.ArgumentException">The buffer length minus <paramref
		/// name="index"/> is less than <paramref name="count"/>.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">The stream is closed.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		#endregion Documentation 
		public override int Read(char[] buffer, int index, int count)
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.Read(buffer, index, count);

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.Read(buffer, index, count);

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(4 * count);
			// Four bytes per character are secured, the most any encoding takes for one character,
			// so a character is not cut at the end of the decoded stream.
			return base.Read(buffer, index, count);
		}

		/// 
		/// Override to reference ReadBoolean()
		///
		#region Documentation
		/// 
		/// Reads a Boolean value from the current stream and advances the current position
		/// of the stream by one byte.
		/// 
		/// <returns>true if the byte is nonzero; otherwise, false.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">The stream is closed.</exception>
		#endregion Documentation 
		public override bool ReadBoolean()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadBoolean();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadBoolean();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(1);
			// A Boolean takes one byte.
			return base.ReadBoolean();
		}

		/// 
		/// Override to reference ReadByte()
		///
		#region Documentation
		/// 
		/// Reads the next byte from the current stream and advances the current position
		/// of the stream by one byte.
		/// 
		/// <returns>The next byte read from the current stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override byte ReadByte()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadByte();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadByte();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(1);
			// One byte is secured before reading it.
			return base.ReadByte();
		}

		/// 
		/// Override to reference ReadBytes()
		///
		#region Documentation
		/// 
		/// Reads the specified number of bytes from the current stream into a byte array
		/// and advances the current position by that number of bytes.
		/// 
		/// <returns>
		/// A byte array containing data read from the underlying stream. This might be
		/// less than the number of bytes requested if the end of the stream is reached.
		/// </returns>
		/// <param name="count">The number of bytes to read.</param>
		/// 
		/// <exception cref="T:System.ArgumentException"><paramref name="count"/> is negative.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">The stream is closed.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurred.</exception>
		#endregion Documentation 
		public override byte[] ReadBytes(int count)
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadBytes(count);

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadBytes(count);

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(count);
			// The requested count is secured; if the source runs out first, the base class returns
			// a shorter array.
			return base.ReadBytes(count);
		}

		/// <summary>
		/// Big-endian reads fill the array from its last slot backwards, so bytes arrive reversed
		/// into little-endian layout; for example stream bytes 01 02 yield the array 02 01.
		/// </summary>
		public byte[] ReadBytes(int count, ByteOrder byteOrder)
		{
			//	If reading order of bytes is the same as in the stream, invoke the default implementation.
			//
			if(byteOrder == ByteOrder.LittleEndian)
				return ReadBytes(count);

			//	Allocate an array of requested size.
			//
			byte[] values = new byte[count];

			//	Reads requested number of bytes, adjusting destination position.
			//
			for(int index = count - 1; index > -1; index--)
				values[index] = ReadByte();

			//	Return byte array read.
			//
			return values;
		}

		/// 
		/// Override to reference ReadChar()
		///
		#region Documentation
		/// 
		/// Reads the next character from the current stream and advances the current position
		/// of the stream by the number of bytes read.
		/// 
		/// <returns>The next character from the input stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override char ReadChar()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadChar();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadChar();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(2);
			// Two bytes are secured for one character.
			return base.ReadChar();
		}


		/// 
		/// Override to reference ReadChars()
		///
		#region Documentation
		/// 
		/// Reads the specified number of characters from the current stream, returns the
		/// data in a character array, and advances the current position in accordance
		/// with the Encoding used and the specific character being read from the stream.
		/// 
		/// <returns>
		/// A character array containing data read from the underlying stream. This might
		/// be less than the number of characters requested if the end of the stream is
		/// reached.
		/// </returns>
		/// <param name="count">The number of characters to read.</param>
		/// 
		/// <exception cref="T:System.ArgumentOutOfRangeException">The count is negative.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		#endregion Documentation 
		public override char[] ReadChars(int count)
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadChars(count);

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadChars(count);

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(4 * count);
			// Four bytes per character are secured, the most any encoding takes for one character;
			// for example 10 characters secure 40 decoded bytes.
			return base.ReadChars(count);
		}

		/// 
		/// Override to reference ReadDecimal()
		///
		#region Documentation
		/// 
		/// Reads a decimal value from the current stream and advances the current position
		/// of the stream by sixteen bytes.
		/// 
		/// <returns>A decimal value read from the current stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override decimal ReadDecimal()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadDecimal();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadDecimal();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(16);
			// A decimal is sixteen bytes.
			return base.ReadDecimal();
		}

		/// 
		/// Override to reference ReadDouble()
		///
		#region Documentation
		/// 
		/// Reads an eight-byte floating point value from the current stream and advances
		/// the current position of the stream by eight bytes.
		/// 
		/// <returns>A double precision floating point value read from the current stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override double ReadDouble()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadDouble();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadDouble();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(8);
			// A double is eight bytes.
			return base.ReadDouble();
		}

		/// 
		/// Override to reference ReadInt16()
		///
		#region Documentation
		/// 
		/// Reads a two-byte signed integer from the current stream and advances the current
		/// position of the stream by two bytes.
		/// 
		/// <returns>A two-byte signed integer read from the current stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override short ReadInt16()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadInt16();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadInt16();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(2);
			// An Int16 is two bytes.
			return base.ReadInt16();
		}

		/// 
		/// Override to reference ReadInt32()
		///
		#region Documentation
		/// 
		/// Reads a four-byte signed integer from the current stream and advances the current
		/// position of the stream by four bytes.
		/// 
		/// <returns>A four-byte signed integer read from the current stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override Int32 ReadInt32()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadInt32();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadInt32();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(4);
			// An Int32 is four bytes.
			return base.ReadInt32();
		}

		/// <summary>
		/// The value is assembled with BitConverter on the byte-reversed array, which yields the
		/// big-endian value on a little-endian machine; for example stream bytes 00 00 01 00 give
		/// 256.
		/// </summary>
		public Int32 ReadInt32(ByteOrder byteOrder)
		{
			//	Little endian is the order of the default implementation.
			//
			if(byteOrder == ByteOrder.LittleEndian)
				return ReadInt32();

			//	Read the 4 bytes in reversed order.
			//
			byte[] values = ReadBytes(4, ByteOrder.BigEndian);

			//	Calculate and return specified value.
			//
			return BitConverter.ToInt32(values, 0);
		}

		/// 
		/// Override to reference ReadInt64()
		///
		#region Documentation
		/// 
		/// Reads an eight-byte signed integer from the current stream and advances the
		/// current position of the stream by eight bytes.
		/// 
		/// <returns>An eight-byte signed integer read from the current stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override long ReadInt64()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadInt64();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadInt64();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(8);
			// An Int64 is eight bytes.
			return base.ReadInt64();
		}

		/// 
		/// Override to reference ReadSByte()
		///
		#region Documentation
		/// 
		/// Reads a signed byte from this stream and advances the current position of the
		/// stream by one byte.
		/// 
		/// <returns>A signed byte read from the current stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override sbyte ReadSByte()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadSByte();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadSByte();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(1);
			// An SByte is one byte.
			return base.ReadSByte();
		}

		/// 
		/// Override to reference ReadSingle()
		///
		#region Documentation
		/// 
		/// Reads a 4 byte floating point value from the current stream and advances the
		/// current position of the stream by four bytes.
		/// 
		/// <returns>A 4 byte floating point value read from the current stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override float ReadSingle()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadSingle();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadSingle();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(4);
			// A Single is four bytes.
			return base.ReadSingle();
		}

		/// 
		/// Override to reference ReadString()
		///
		#region Documentation
		/// 
		/// Reads a string from the current stream. The string is prefixed with the length,
		/// encoded as an integer seven bits at a time.
		/// 
		/// <returns>The next string read from the underlying stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">The underlying stream has
		/// been closed.</exception>
		#endregion Documentation 
		public override string ReadString()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadString();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadString();

			//	While decoding, the length prefix is read ahead, so the whole string is decoded before
			//	the base read.
			//
			if(mDecodingBytesRemaining != 0)
			{
				PushPosition();
				SecureDecodedStream(Read7BitEncodedInt());
				PopPosition();
			}

			//	Then invoke the default implementation.
			//
			return base.ReadString();
		}

		/// 
		/// Override to reference ReadUInt16()
		///
		#region Documentation
		/// 
		/// Reads a 2-byte unsigned integer from the current stream using little-endian
		/// encoding and advances the position of the stream by two bytes.
		/// 
		/// <returns>A 2-byte unsigned integer read from this stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override UInt16 ReadUInt16()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadUInt16();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadUInt16();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(2);
			// A UInt16 is two bytes.
			return base.ReadUInt16();
		}

		/// <summary>
		/// Big-endian reading reverses the two bytes; for example stream bytes 01 02 give 0x0102,
		/// which is 258.
		/// </summary>
		public UInt16 ReadUInt16(ByteOrder byteOrder)
		{
			//	Little endian is the order of the default implementation.
			//
			if(byteOrder == ByteOrder.LittleEndian)
				return ReadUInt16();

			//	Read the 2 bytes in reversed order.
			//
			byte[] values = ReadBytes(2, ByteOrder.BigEndian);

			//	Calculate and return specified value.
			//
			return BitConverter.ToUInt16(values, 0);
		}

		/// 
		/// Override to reference ReadUInt32()
		///
		#region Documentation
		/// 
		/// Reads a 4-byte unsigned integer from the current stream and advances the position
		/// of the stream by four bytes.
		/// 
		/// <returns>A 4-byte unsigned integer read from this stream.</returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override UInt32 ReadUInt32()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadUInt32();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadUInt32();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(4);
			// A UInt32 is four bytes.
			return base.ReadUInt32();
		}

		/// <summary>
		/// Big-endian reading reverses the four bytes before conversion; for example stream bytes
		/// 00 00 00 FF give 255.
		/// </summary>
		public UInt32 ReadUInt32(ByteOrder byteOrder)
		{
			//	Little endian is the order of the default implementation.
			//
			if(byteOrder == ByteOrder.LittleEndian)
				return ReadUInt32();

			//	Read the 4 bytes in reversed order.
			//
			byte[] values = ReadBytes(4, ByteOrder.BigEndian);

			//	Calculate and return specified value.
			//
			return BitConverter.ToUInt32(values, 0);
		}

		/// 
		/// Override to reference ReadUInt64()
		///
		#region Documentation
		/// 
		/// Reads an 8-byte unsigned integer from the current stream and advances the position
		/// of the stream by eight bytes.
		/// 
		/// <returns>
		/// An 8-byte unsigned integer read from this stream.
		/// </returns>
		/// 
		/// <exception cref="T:System.IO.EndOfStreamException">The end of the stream is
		/// reached.</exception>
		/// 
		/// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
		/// 
		/// <exception cref="T:System.ObjectDisposedException">A closed stream.</exception>
		#endregion Documentation 
		public override UInt64 ReadUInt64()
		{
			//	Backward original code.
			//
			if(mBaseRead)
				return base.ReadUInt64();

			//	Possibly recurse to decode.
			//
			if(mActiveDecoder != null)
				return mActiveDecoder.ReadUInt64();

			//	Decode (if needed) and base class read.
			//
			SecureDecodedStream(8);
			// A UInt64 is eight bytes.
			return base.ReadUInt64();
		}

		#endregion Public - Streaming

		#endregion Encoded ( Adjusted ) Stream

		///////////////////////////////////////////////////
		//	Methods
		//
		#region Methods

		/// <summary>
		/// Gets or sets the position of the reader.
		/// </summary>
		public long Position
		{
			//	Get accessor returns the base stream position or the active encoder's position.
			//
			get
			{
				// With a codec pushed, the reported position is inside the innermost decoded data,
				// not the physical stream.
				return (mActiveDecoder == null) ? base.BaseStream.Position : mActiveDecoder.Position;
			}

			//	Set accessor between two different issues.  The bit level structure (this base stream),
			//	or the encoding structure (the active decoding).
			//
			set
			{
				//	Are there any active decodings?
				//
				if (mActiveDecoder == null)
				{
					//	No encoding, so base class Stream processing.
					//
					if (mDecodingSource == null)
					{
						// A reader that is not a decoding child addresses its stream directly.
						base.BaseStream.Position = value;
						return;
					}

					//	If setting the position without extending the stream (encoding), just do it.
					//
					if (value <= base.BaseStream.Length)
					{
						// Positions within already decoded data need no further decoding.
						base.BaseStream.Position = value;
						return;
					}

					//	Calculate the difference between the current position and the current target,
					//	to determine how much to extend the stream with encoded data.
					//
					int nBytes = (int) (value - Position);

					//	Extend the attached base stream and (any inner) encoded streams.
					//
					SecureDecodedStream(nBytes);

					//	Check if attempting to extend beyond that which can be decoded.
					//
					if (value > base.BaseStream.Length)
						throw new IndexOutOfRangeException();

					// The position is set only after the decoded stream has grown enough to
					// contain it, otherwise an IndexOutOfRangeException is thrown first.
					base.BaseStream.Position = value;
					return;
				}

				//	Relinquish accessor to decoding source.
				//
				mActiveDecoder.Position = value;
			}
		}

		/// <summary>
		/// Forwards the cursor in the input data stream.
		/// </summary>
		public void Skip(int nBytes)
		{
			// Skipping past decoded data goes through the Position setter, which may trigger more
			// decoding.
			Position += nBytes;
		}

		// Find returns the position of the first (or last) byte in the stream that matches the pattern.
		// If the pattern doesn't exist in the stream, it returns -1;
		public long Find(byte[] pattern, Direction direction)
		{
			// Stays -1 unless a full match is found; the original position is always restored
			// before returning.
			long foundPosition = -1;
			// The search moves the read position freely, so it is bookmarked here and restored at
			// the end.
			PushPosition();
			switch(direction)
			{
				// Bytes are compared from the current position onward; on a mismatch the search
				// resumes after the mismatching byte, not one past the match start, so overlapping
				// candidates can be skipped.
				case Direction.Forward:
					while(!EndOfStream)
					{
						int i = 0;
						for(; (i < pattern.Length) && (!EndOfStream); ++i)
						{
							// The candidate start is recorded before its first byte is consumed.
							if(i == 0)
								foundPosition = Position;
							if(pattern[i] != ReadByte())
							{
								foundPosition = -1;
								break;
							}
						}
						// A candidate cut short by the end of the stream is no match.
						if(i < pattern.Length)
							foundPosition = -1;
						// A complete match leaves foundPosition set and ends the scan.
						if(-1 != foundPosition)
							break;
					}
					break;
				// Walks backward from the current position, comparing the pattern from its last
				// byte; foundPosition is the position where the whole pattern would start.
				case Direction.Backward:
					while(0 != Position)
					{
						int i = 0;
						for(; (i < pattern.Length) && (0 != Position); ++i)
						{
							if(i == 0)
								foundPosition = Position - pattern.Length;
							// Steps back, reads the byte, then steps back again, so each iteration
							// moves one byte toward the start of the stream.
							--Position;
							byte currentByte = ReadByte();
							--Position;
							if(pattern[pattern.Length - 1 - i] != currentByte)
							{
								foundPosition = -1;
								break;
							}
						}
						// A candidate cut short by the start of the stream is no match.
						if(i < pattern.Length)
							foundPosition = -1;
						// The scan stops on a match or when it reaches the start of the stream.
						if((-1 != foundPosition) || (0 == Position))
							break;
					}
					break;
			}

			// The bookmark pushed at the start is popped here, so Find leaves the read position
			// where it was.
			PopPosition();
			return foundPosition;
		}

		// PushPosition/PopPosition are used for recursive traversals.
		// PushPosition stores the seek position, PopPosition returns to it.
		public void PushPosition()
		{
			// Positions are nested: every push must be matched by exactly one pop, otherwise
			// Stack.Pop throws on an empty stack.
			mPositionStack.Push(Position);
		}

		public void PopPosition()
		{
			// The default pop restores the saved position.
			PopPosition(true);
		}

		public void PopPosition(bool bRestore)
		{
			// Passing false discards the bookmark without moving, which keeps the position reached
			// since the push.
			long foundPosition = mPositionStack.Pop();
			if(bRestore)
				Position = foundPosition;
		}

		/// 
		/// The supplied ICodec parameter is used to decode the next (length) physical bytes from the
		/// underlying Stream and return the decoded data as a transient child of this reader.
		/// 
		#endregion Methods


		///////////////////////////////////////////////////
		//	Codec Methods
		///////////////////////////////////////////////////
		#region Codec Methods

		public void PushCodec(ICodec codec, int length)
		{
			//	Create a Memory stream.
			//
			Stream sink = new MemoryStream();

			//	Create a child reader (reversed decoded source).
			//
			BinaryReader encodedSource = mActiveDecoder != null ? mActiveDecoder : this;
			// A new layer always wraps the current innermost reader, so codecs nest and PopCodec
			// unwinds them in reverse order.
			mActiveDecoder = encodedSource.mEncoding != null
				? new BinaryReader(encodedSource, length, codec, sink, encodedSource.mEncoding)
				: new BinaryReader(encodedSource, length, codec, sink);

			//	Cause a Begin() for the Codec.
			//
			mActiveDecoder.BeginCodec();

			// From here on every read on this reader goes through the decoding chain instead of
			// the base stream.
			mBaseRead = false;
		}

		public ICodec PopCodec()
		{
			//	Extract the Reader and Codec, skip to the source for next PushCodec()
			//
			BinaryReader reader  = mActiveDecoder;
			// The codec is returned to the caller, so it is captured before the child reader is
			// closed.
			ICodec       codec   = reader.DecodingCodec;
			// The new innermost layer becomes whatever this child was decoding from.
			mActiveDecoder       = mActiveDecoder.DecodingSource;

			if(this == mActiveDecoder)
			{
				// Popping the last layer returns this reader to plain base reads.
				mActiveDecoder = null;
				mBaseRead = true;
			}

			//	Cause a End() for the Codec.
			//
			reader.EndCodec();

			//	Detach and Close the decoded stream, associate the detached
			//	stream with the reader.
			//
			reader.BaseStream.Close();
			// Closing the child releases its memory stream; the codec layer's decoded data is
			// discarded.
			reader.Close();

			//	Return the popped Codec.
			//
			return codec;
		}

		#endregion Codec Methods

		///////////////////////////////////////////////////
		//	Members
		///////////////////////////////////////////////////
		#region Members

		object mContext = null;

		/// <summary>
		/// Holds bookmarks for PushPosition and PopPosition; its depth is unrelated to codec
		/// nesting.
		/// </summary>
		private Stack<long> mPositionStack = new Stack<long>();

		///////////////////////////////////////////////////
		//	Codec Members
		///////////////////////////////////////////////////
		#region Codec Members

		BinaryReader mActiveDecoder = null;
		/// <summary>
		/// Set only on decoding children; null on the top-level reader.
		/// </summary>
		ICodec       mDecodingCodec = null;
		int          mDecodingBytesTotal = 0;
		int			 mDecodingBytesRemaining = 0;
		BinaryReader mDecodingSource = null;
		/// <summary>
		/// Created by BeginCodec; the decode loop depends on it being set before the first read.
		/// </summary>
		CodecContext mDecodingContext = null;
		/// <summary>
		/// Counts the decode passes made by this child.
		/// </summary>
		UInt32		 nDecodingCounter = 0;
		/// <summary>
		/// Text encoding given at construction; null when the default encoding is used.
		/// </summary>
		Encoding     mEncoding = null;

		#endregion Codec Members

		///////////////////////////////////////////////////
		//	Codec Properties
		///////////////////////////////////////////////////
		#region Codec Properties

		private BinaryReader	   DecodingSource	{ get { return mDecodingSource; } }
		/// <summary>
		/// The codec this child reads from; PopCodec returns it to the caller.
		/// </summary>
		private ICodec             DecodingCodec	{ get { return mDecodingCodec; } }

		#endregion Codec Properties

		///////////////////////////////////////////////////
		//	Codec Methods
		///////////////////////////////////////////////////
		#region Codec Methods

		private void BeginCodec()
		{
			// The codec creates the context; source is the parent reader's stream and target is
			// this child's memory stream, so decoding reads physical bytes at the parent's current
			// stream position.
			mDecodingContext = DecodingCodec.Decoder.DecoderBegin();
			mDecodingContext.Source = mDecodingSource.BaseStream;
			mDecodingContext.Target = BaseStream;
		}

		private void EndCodec()
		{
			// The rest of the layer is decoded, so its source stands after the layer's encoded
			// bytes and the decoder is finished even after a partial read.
			SecureDecodedStream(Int32.MaxValue);
		}

		#endregion Codec Methods


		///////////////////////////////////////////////////
		//	Buffer Members
		///////////////////////////////////////////////////
		#region Buffer Members

		bool mBaseRead = true;

		#endregion Buffer Members

		#endregion Members

    }

}
