using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Codecs;

namespace Autodesk.Catalyst.Components.IO
{
	/// <summary>
	/// Writer that can stack codec layers: while a codec is pushed, writes go into a memory buffer
	/// that is encoded into the parent's stream only when the codec is popped.
	/// </summary>
	public class BinaryWriter : System.IO.BinaryWriter
	{
		///////////////////////////////////////////////////
		//	Construction/Destruction
		///////////////////////////////////////////////////
		#region Construction


		public BinaryWriter(Stream input) : base(input)
		{}

		/// <summary>
		/// Writer on the given stream using the given text encoding, with no codec layer.
		/// </summary>
		public BinaryWriter(Stream input, Encoding encoding) : base(input, encoding)
		{
			mEncoding = encoding;
		}

		/// 
		/// Creates a binary writer which operates on a codec Encoding of another binary 
		/// writer's stream.  Overlaps three concepts, a BinaryWriter, a Stream encoding, and a Stream of
		/// decoded data.  The decoded Stream data is communicated via the underlying Stream base class.
		/// This function should not be used directly, should instead be used by the PushCodec() of
		/// the Writer which supplied the Results parameter.  The first parameter is the encoded results
		/// object.  It typically is the base class with respect to which the Data parameter was instantiated.
		/// The second parameter is an ICodec object path from which the Data parameter object will call to
		/// perform the Encoding.  The third parameter is a Stream object used to buffer the data to be encoded,
		/// and must also be indicated as the Stream data in the constructor call to Stream().
		///
		public BinaryWriter(BinaryWriter encodedResults, ICodec encodedCodec, Stream decodedSource) : base(decodedSource)
		{
			//	Store the encoding information.
			//
			mEncodingCodec = encodedCodec;
			// The target is the writer that receives the encoded bytes when this layer is popped.
			mEncodingTarget = encodedResults;
		}

		/// <summary>
		/// The encoded length argument is not stored; this form differs from the three-argument one
		/// only in the text encoding.
		/// </summary>
		public BinaryWriter(BinaryWriter encodedResults, int encodedLength, ICodec encodedCodec, Stream decodedSource, Encoding decodedEncoding) : base(decodedSource, decodedEncoding)
		{
			//	Store the encoding information.
			//
			mEncodingCodec = encodedCodec;
			// Same target link as the three-argument constructor.
			mEncodingTarget = encodedResults;
			mEncoding = decodedEncoding;
		}


		#endregion

		///////////////////////////////////////////////////
		//	Encoded (Adjusted) Stream
		///////////////////////////////////////////////////
		#region Encoded ( Adjusted ) Stream

		///////////////////////////////////////////////////
		//	Properties
		///////////////////////////////////////////////////
		#region Properties

		/// 
		/// Gets the encoded Results Stream accessor (used by encoding processes).
		///
		private BinaryWriter EncodingTarget 
		{ get { return mEncodingTarget; } }

		/// 
		/// Gets the Codec Used for encoding (used by encoding processes).
		///
		private ICodec       EncodingCodec	
		{ get { return mEncodingCodec; } }

		#endregion Properties

		///////////////////////////////////////////////////
		//	Methods
		///////////////////////////////////////////////////
		#region Methods

		private void EndCodec()
		{
		}

		/// 
		/// Gets or sets the context, which is an application-defined, opaque datum.  This datum
		/// is useful for writeing polymorphic data to the stream which requires information
		/// not otherwise available from the Stream.
		///
		public object Context
		{
			// Opaque value set by the caller and returned unchanged; the writer never reads it.
			get
			{
				return mContext;
			}

			// Assigning replaces the previous value.
			set
			{
				mContext = value;
			}
		}

		#endregion Methods

		///////////////////////////////////////////////////
		//	Overrides ( Write() methods )
		///////////////////////////////////////////////////
		#region Overrides ( Write() methods )

		/// 
		/// Override to reference Write()
		///
		#region Documentation
		/// 
		/// Writes a region of a byte array to the underlying stream.
		/// 
		/// <param name="buffer">A byte array containing the data to write.</param>
		/// <param name="index">The starting point in <paramref name="buffer"/> at which
		/// to begin reading.</param>
		/// <param name="count">The number of bytes to write.</param>
		#endregion Documentation 
		public override void Write(byte[] buffer, int index, int count)
		{
			//	Backward original code.
			//
			if (mActiveEncoder != null)
			{
				// While a codec is pushed, data goes to the innermost buffer and reaches this
				// writer's stream only after encoding.
				mActiveEncoder.Write(buffer, index, count);
				return;
			}

			//	Write to the base class write.
			//
			base.Write(buffer, index, count);
		}

		/// 
		/// Override to reference Write()
		/// Write (Char [], Int32, Int32) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a region of a character array to the underlying stream, where the bytes
		/// written is based on the <see cref="System.Text.Encoding"/>of the <see cref="System.IO.BinaryWriter"/><p><b>.NET Framework Security:</b></p><list
		/// type="bullet"><item><description>Inheritance hierarchy permission. Demand value:
		/// FullTrust; Permission state: None. </description></item></list>
		/// 
		/// <param name="buffer">A character array containing the data to write.</param>
		/// <param name="index">The starting point in <paramref name="buffer"/> at which
		/// to begin reading.</param>
		/// <param name="count">The number of characters to write.</param>
		#endregion Documentation 
		public override void Write(char[] buffer, int index, int count)
		{
			// Characters are forwarded unencoded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(buffer, index, count);
				return;
			}

			// No codec is pushed, so characters are written with this writer's text encoding.
			base.Write(buffer, index, count);
		}

		/// 
		/// Override to reference Write()
		/// Write (Boolean) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a Boolean value to the current stream, with 0 representing false and
		/// 1 representing true.
		/// 
		/// <param name="value">The Boolean value to write (0 or 1).</param>
		#endregion Documentation 
		public override void Write(bool value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Written directly as one byte.
			base.Write(value);
		}

		/// 
		/// Override to reference Write()
		/// Write (Byte[]) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a byte array to the underlying stream.
		/// 
		/// <param name="value">A byte array containing the data to write.</param>
		#endregion Documentation 
		public override void Write(byte[] value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// The whole array is written directly.
			base.Write(value);
		}

		/// 
		/// Override to reference Write()
		/// Write (Char) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a Unicode character to the current stream and advances the current position
		/// of the stream in accordance with the Encoding used and the specific character
		/// being written to the stream.
		/// 
		/// <param name="value">The non-surrogate character to write.</param>
		#endregion Documentation 
		public override void Write(char value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Written directly with this writer's encoding.
			base.Write(value);
		}


		/// 
		/// Override to reference Write()
		/// Write (Char[]) char[] - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a character array to the current stream and advances the current position
		/// of the stream in accordance with the Encoding used and the specific character
		/// being written to the stream.
		/// 
		/// <param name="value">A character array containing the data to write.</param>
		#endregion Documentation 
		public override void Write(char[] value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Written directly with this writer's encoding.
			base.Write(value);
		}

		/// 
		/// Override to reference Write()
		/// Write (Decimal) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a decimal value to the current stream and advances the current position
		/// of the stream by sixteen bytes.
		/// 
		/// <param name="value">The decimal value to write.</param>
		#endregion Documentation 
		public override void Write(decimal value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Sixteen bytes are written directly.
			base.Write(value);
		}

		/// 
		/// Override to reference Write()
		/// Write (Double) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes an eight-byte floating-point value to the current stream and advances
		/// the stream position by eight bytes.
		/// 
		/// <param name="value">A double precision floating point number.</param>
		#endregion Documentation 
		public override void Write(double value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Eight bytes are written directly.
			base.Write(value);
		}

		/// 
		/// Override to reference Write()
		/// Write (Int16) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a two-byte signed integer to the current stream and advances the stream
		/// position by two bytes.
		/// 
		/// <param name="value">The two-byte signed integer to write.</param>
		#endregion Documentation 
		public override void Write(Int16 value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Two bytes are written directly.
			base.Write(value);
		}

		/// 
		/// Override to reference Write()
		/// Write (Int32) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a four-byte signed integer to the current stream and advances the stream
		/// position by four bytes.
		/// 
		/// <param name="value">The four-byte signed integer to write.</param>
		#endregion Documentation 
		public override void Write(Int32 value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Four bytes are written directly.
			base.Write(value);
		}

		/// 
		/// Override to reference Write()
		/// Write (Int64) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes an eight-byte signed integer to the current stream and advances the
		/// stream position by eight bytes.
		/// 
		/// <param name="value">The eight-byte signed integer to write.</param>
		#endregion Documentation 
		public override void Write(Int64 value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Eight bytes are written directly.
			base.Write(value);
		}

		/// 
		/// Override to reference Write()
		/// Write (SByte) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a signed byte to the current stream and advances the stream position
		/// by one byte.
		/// 
		/// <param name="value">The signed byte to write.</param>
		#endregion Documentation 
		public override void Write(sbyte value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// One byte is written directly.
			base.Write(value);
		}

		/// 
		/// Override to reference Write()
		/// Write (Single) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a four-byte floating-point value to the current stream and advances
		/// the stream position by four bytes.
		/// 
		/// <param name="value">A four-byte floating-point value.</param>
		#endregion Documentation 
		public override void Write(float value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Four bytes are written directly.
			base.Write(value);
		}

		/// 
		/// Override to reference Write()
		/// Write (String) - alternative declaration
		///
		#region Documentation
		/// 
		/// Writes a length-prefixed string to this stream in the current encoding of the
		/// System.IO.BinaryWriter, and advances the current position of the stream in
		/// accordance with the encoding used and the specific characters being written
		/// to the stream
		/// 
		/// <param name="value">The value to write.</param>
		#endregion Documentation 
		public override void Write(String value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Written directly with a length prefix.
			base.Write(value);
		}

        /// <summary>
        /// Override to reference Write()
        /// Write (Uint16) - alternative declaration
        /// </summary>
		public override void Write(UInt16 value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Two bytes are written directly.
			base.Write(value);
		}

        /// <summary>
        /// Override to reference Write()
        /// Write (Uint32) - alternative declaration
        /// </summary>
		public override void Write(UInt32 value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Four bytes are written directly.
			base.Write(value);
		}

        /// <summary>
        /// Override to reference Write()
        /// Write (UInt64) - alternative declaration
        /// </summary>
		public override void Write(UInt64 value)
		{
			// Forwarded to the innermost layer.
			if (mActiveEncoder != null)
			{
				mActiveEncoder.Write(value);
				return;
			}

			// Eight bytes are written directly.
			base.Write(value);
		}

		#endregion Overrides ( Write() methods )

		#endregion Encoded ( Adjusted ) Stream

		#region Methods

		/// <summary>
		/// Gets or sets the position of the writer.
		/// </summary>
		public long Position
		{
			//	Get accessor returns the base stream position or the active encoder's position.
			//
			get
			{
				// With a codec pushed, the reported position is within the innermost unencoded
				// buffer.
				return (mActiveEncoder == null) ? base.BaseStream.Position : mActiveEncoder.Position;
			}

			//	Set accessor between two different issues.  The bit level structure (this base stream),
			//	or the encoding structure (the active encoding).
			//
			set
			{
				//	Are there any active encodings?
				//
				if (mActiveEncoder == null)
				{
					//	No encoding, so base class Stream processing.
					//
					if (mEncodingTarget == null)
					{
						// A top-level writer seeks its stream directly.
						base.BaseStream.Position = value;
						return;
					}

					//	If setting the position without extending the stream (encoding), just do it.
					//
					if (value <= base.BaseStream.Length)
					{
						// Within a layer buffer, positions up to its current length are applied
						// directly.
						base.BaseStream.Position = value;
						return;
					}

					// In a layer buffer, a position past the written length extends the buffer
					// first.
					base.BaseStream.SetLength(value);
					base.BaseStream.Position = value;
					return;
				}

				//	Relinquish accessor to the active encoder.
				//
				mActiveEncoder.Position = value;
			}
		}

		/// <summary>
		/// Forwards the cursor in the output data stream.
		/// </summary>
		public void Skip(int nBytes)
		{
			// Goes through the Position setter, so inside a layer buffer a skip past the end
			// extends the buffer.
			Position += nBytes;
		}

		// PushPosition/PopPosition are used for recursive traversals.
		// PushPosition stores the seek position, PopPosition returns to it.
		public void PushPosition()
		{
			// Every push must be matched by one pop; popping an empty stack throws.
			mPositionStack.Push(Position);
		}

		public void PopPosition()
		{
			// The default pop restores the saved position.
			PopPosition(true);
		}

		public void PopPosition(bool bRestore)
		{
			long foundPosition = mPositionStack.Pop();
			// Passing false discards the bookmark and keeps the current position.
			if(bRestore)
				Position = foundPosition;
		}

		#endregion Methods

		///////////////////////////////////////////////////
		//	Codec Methods
		///////////////////////////////////////////////////
		#region Codec Methods

		public void PushCodec(ICodec codec)
		{
			//	Create a Memory stream.
			//
			Stream sink = new MemoryStream();

			//	Create a child writer (reversed decoded source).
			//
			BinaryWriter decodedSource = mActiveEncoder != null ? mActiveEncoder : this;
			// Each layer wraps the current innermost writer, so PopCodec encodes layers innermost
			// first.
			mActiveEncoder = decodedSource.mEncoding != null
				? new BinaryWriter(decodedSource, 0, codec, sink, decodedSource.mEncoding)
				: new BinaryWriter(decodedSource, codec, sink);
		}

		public ICodec PopCodec()
		{
			//	Extract the Writer and Codec.
			//
			BinaryWriter writer = mActiveEncoder;
			// The codec is captured so it can be returned after the writer is disposed.
			ICodec       codec = writer.EncodingCodec;

			//	Rewind and encode the writer into the correct target.
			//
			writer.Position = 0;

			// The whole buffered layer is encoded in one pass, from its start to its full length,
			// into the parent's stream at the parent's current position.
			CodecContext encodingContext = codec.Encoder.EncoderBegin();
			encodingContext.Source = writer.BaseStream;
			// The buffer length is cast to int, so a layer larger than Int32.MaxValue bytes cannot
			// be described here.
			encodingContext.SourceBytes = (int) writer.BaseStream.Length;
			// Encoded output lands in the parent, which may itself be a layer buffer awaiting its
			// own encoding.
			encodingContext.Target = writer.EncodingTarget.BaseStream;

			codec.Encoder.Encode(encodingContext);
			// Finish follows the single encode call so the codec can flush any trailing output.
			codec.Encoder.EncoderFinish(encodingContext);

			//	Move up the Writer to the next Encoding target.  Set
			//	back to base if all encodings are complete.
			//
			mActiveEncoder = mActiveEncoder.EncodingTarget;
			// Popping the last layer sends writes back to this writer's own stream.
			if (this == mActiveEncoder)
				mActiveEncoder = null;

			//	Detach and Close the decoded stream, associate the detached
			//	stream with the writer.
			//
			IDisposable dsp = null;
			// The layer's memory stream and writer are released once their data has been encoded.
			writer.BaseStream.Close();
			writer.Close();
			// Dispose is called again through IDisposable after Close.
			dsp = writer.BaseStream;
			dsp.Dispose();
			dsp = writer;
			dsp.Dispose();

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
		/// Bookmarks for PushPosition and PopPosition, independent of codec layers.
		/// </summary>
		private Stack<long> mPositionStack = new Stack<long>();

		///////////////////////////////////////////////////
		//	Codec Members
		///////////////////////////////////////////////////
		#region Codec Members

		BinaryWriter mActiveEncoder = null;
		/// <summary>
		/// Set only on layer writers; null on the top-level writer.
		/// </summary>
		ICodec       mEncodingCodec = null;
		/// <summary>
		/// The writer that receives this layer's encoded output; null on the top-level writer.
		/// </summary>
		BinaryWriter mEncodingTarget = null;
		/// <summary>
		/// Text encoding given at construction; null when the default encoding is used.
		/// </summary>
		Encoding     mEncoding = null;

		#endregion Codec Members

		#endregion Members
    }

}
