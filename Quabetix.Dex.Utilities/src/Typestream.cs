/*
 * Encodes values into little-endian bytes and decodes them back from a caller-supplied buffer.
 * Writing and reading use separate state: each Add appends its own byte chunk to a list, and
 * ToBytes joins the chunks, while each Get reads at a cursor in the read buffer and moves it
 * forward. Integers are split with shifts, so their byte order does not depend on the host. Floats
 * go through BitConverter, which uses the host's byte order.
 */
using System;
using System.Collections.Generic;

namespace Quabetix.Dex.Utilities
{
	/// <summary>
	/// Implements conversion from the native endian types to a little endian byte
	/// representation. A local list of byte chunks is used that grows as neccessary.
	///
	/// Parsing implements the inverse for all types using a external buffer.
	/// </summary>
	public class Typestream
	{
		// support getters

		private byte[] readbuffer;
		/// <summary>
		/// Position of the next byte Get reads; only Get and GetPadding move it.
		/// </summary>
		private int readindex;

		/// <summary>
		/// Chunks in the order they were added; ToBytes concatenates them but never clears the
		/// list.
		/// </summary>
		private List<byte[]> bytes;

		// reading

		public Typestream ()
		{
			bytes = new List<byte[]> ();

			// With no read buffer, only the writing methods can be used; any Get needs a buffer
			// from one of the other constructors.
			readbuffer = null;
			readindex = 0;
		}

		public Typestream (byte[] buffer)
		{
			bytes = new List<byte[]> ();

			readbuffer = buffer;
			readindex = 0;
		}

		public Typestream (byte[] buffer, int offset)
		{
			bytes = new List<byte[]> ();

			readbuffer = buffer;
			// The offset is not checked here; each Get checks its own bounds before reading.
			readindex = offset;
		}

		// writing

		public void AddPadding (uint length)
		{
			// A new array is already all zeros, so the padding needs no fill.
			byte[] b = new byte[length];
			bytes.Add (b);
		}

		// add simple

		public void Add (byte value)
		{
			byte[] b = new byte[1];
			b[0] = (byte)(value & 0xff);
			bytes.Add (b);
		}

		public void Add (UInt16 value)
		{
			byte[] b = new byte[2];
			b[0] = (byte)(value & 0xff);
			// Low byte first, so 0x1234 is written as 34 12.
			b[1] = (byte)(value >> 8 & 0xff);
			bytes.Add (b);
		}

		public void Add (UInt32 value)
		{
			byte[] b = new byte[4];
			b[0] = (byte)(value & 0xff);
			b[1] = (byte)(value >> 8 & 0xff);
			b[2] = (byte)(value >> 16 & 0xff);
			b[3] = (byte)(value >> 24 & 0xff);
			bytes.Add (b);
		}

		public void Add (SByte value)
		{
			byte[] b = new byte[1];
			b[0] = (byte)(value & 0xff);
			bytes.Add (b);
		}

		public void Add (Int16 value)
		{
			byte[] b = new byte[2];
			b[0] = (byte)(value & 0xff);
			b[1] = (byte)(value >> 8 & 0xff);
			bytes.Add (b);
		}

		public void Add (Int32 value)
		{
			byte[] b = new byte[4];
			b[0] = (byte)(value & 0xff);
			b[1] = (byte)(value >> 8 & 0xff);
			b[2] = (byte)(value >> 16 & 0xff);
			b[3] = (byte)(value >> 24 & 0xff);
			bytes.Add (b);
		}

		public void Add (float value)
		{
			// BitConverter follows the host's byte order, so this is little-endian only on
			// little-endian hosts.
			byte[] b = BitConverter.GetBytes (value);
			bytes.Add (b);
		}

		// add array fixed

		public void Add (byte[] value, uint length)
		{
			byte[] b = new byte[length];
			// Truncates or zero-pads the array to exactly length elements; for example, {0x1234}
			// with length 2 in the UInt16 overload gives 34 12 00 00.
			for (uint i = 0; i < length; i++) {
				if (i < value.Length) {
					b[i] = value[i];
				} else {
					b[i] = 0x00;
				}
			}
			bytes.Add (b);
		}

		public void Add (UInt16[] value, uint length)
		{
			byte[] b = new byte[length * sizeof(UInt16)];
			for (int i = 0; i < length; i++) {
				if (i < value.Length) {
					b[i*2+0] = (byte)(value[i] & 0xff);
					b[i*2+1] = (byte)(value[i] >> 8 & 0xff);
				} else {
					b[i*2+0] = 0x00;
					b[i*2+1] = 0x00;
				}
			}
			bytes.Add (b);
		}

		public void Add (UInt32[] value, uint length)
		{
			byte[] b = new byte[length * sizeof(UInt32)];
			for (int i = 0; i < length; i++) {
				if (i < value.Length) {
					b[i*4+0] = (byte)(value[i] & 0xff);
					b[i*4+1] = (byte)(value[i] >> 8 & 0xff);
					b[i*4+2] = (byte)(value[i] >> 16 & 0xff);
					b[i*4+3] = (byte)(value[i] >> 24 & 0xff);
				} else {
					b[i*4+0] = 0x00;
					b[i*4+1] = 0x00;
					b[i*4+2] = 0x00;
					b[i*4+3] = 0x00;
				}
			}
			bytes.Add (b);
		}

		public void Add (SByte[] value, uint length)
		{
			byte[] b = new byte[length];
			for (uint i = 0; i < length; i++) {
				if (i < value.Length) {
					b[i] = (byte)value[i];
				} else {
					b[i] = 0x00;
				}
			}
			bytes.Add (b);
		}

		public void Add (Int16[] value, uint length)
		{
			byte[] b = new byte[length * sizeof(Int16)];
			for (int i = 0; i < length; i++) {
				if (i < value.Length) {
					b[i*2+0] = (byte)(value[i] & 0xff);
					b[i*2+1] = (byte)(value[i] >> 8 & 0xff);
				} else {
					b[i*2+0] = 0x00;
					b[i*2+1] = 0x00;
				}
			}
			bytes.Add (b);
		}

		public void Add (Int32[] value, uint length)
		{
			byte[] b = new byte[length * sizeof(Int32)];
			for (int i = 0; i < length; i++) {
				if (i < value.Length) {
					b[i*4+0] = (byte)(value[i] & 0xff);
					b[i*4+1] = (byte)(value[i] >> 8 & 0xff);
					b[i*4+2] = (byte)(value[i] >> 16 & 0xff);
					b[i*4+3] = (byte)(value[i] >> 24 & 0xff);
				} else {
					b[i*4+0] = 0x00;
					b[i*4+1] = 0x00;
					b[i*4+2] = 0x00;
					b[i*4+3] = 0x00;
				}
			}
			bytes.Add (b);
		}

		public void Add (float[] value, uint length)
		{
			// Each float goes through the single-value Add, so this adds one chunk per element
			// rather than one for the whole array.
			for (int i = 0; i < length; i++) {
				if (i < value.Length) {
					Add (value[i]);
				} else {
					Add (0f);
				}
			}
		}

		// add array

		public void Add (byte[] value)
		{
			// The input length becomes the fixed length, so the array is copied with no padding or
			// truncation.
			Add (value, (uint)value.Length);
		}

		public void Add (UInt16[] value)
		{
			Add (value, (uint)value.Length);
		}

		public void Add (UInt32[] value)
		{
			Add (value, (uint)value.Length);
		}

		public void Add (SByte[] value)
		{
			Add (value, (uint)value.Length);
		}

		public void Add (Int16[] value)
		{
			Add (value, (uint)value.Length);
		}

		public void Add (Int32[] value)
		{
			Add (value, (uint)value.Length);
		}

		public void Add (float[] value)
		{
			Add (value, (uint)value.Length);
		}

		// to bytes

		public byte[] ToBytes ()
		{
			int length = 0;
			// The first pass sizes the result so that the second pass can copy every chunk into
			// place.
			foreach (byte[] b in bytes) {
				length += b.Length;
			}
			byte[] result = new byte[length];
			int index = 0;
			foreach (byte[] b in bytes) {
				Array.Copy (b, 0, result, index, b.Length);
				index += b.Length;
			}
			return result;
		}

		// reading

		public void GetPadding (Int32 count)
		{
			// Not bounds-checked: skipping past the end only fails at the next Get, and a negative
			// count moves the cursor back.
			readindex += count;
		}

		// get simple

		public void Get (out byte value)
		{
			// The check runs before reading, so on failure the cursor stays where it was.
			if (readindex + 1 > readbuffer.Length) {
				throw new TypestreamException ();
			}
			value = readbuffer[readindex++];
		}

		public void Get (out UInt16 value)
		{
			if (readindex + 2 > readbuffer.Length) {
				throw new TypestreamException ();
			}
			// Bytes 34 12 give 0x1234.
			value = (UInt16)(readbuffer[readindex+0] | readbuffer[readindex+1] << 8);
			readindex += 2;
		}

		public void Get (out UInt32 value)
		{
			if (readindex + 4 > readbuffer.Length) {
				throw new TypestreamException ();
			}
			// Each byte is cast to UInt32 before shifting, so the top byte does not land in the
			// signed int sign bit.
			value = readbuffer[readindex+0] | (UInt32)readbuffer[readindex+1] << 8 | (UInt32)readbuffer[readindex+2] << 16 | (UInt32)readbuffer[readindex+3] << 24;
			readindex += 4;
		}

		public void Get (out float value)
		{
			if (readindex + 4 > readbuffer.Length) {
				throw new TypestreamException ();
			}
			// Reads in host byte order, to match the float Add.
			value = BitConverter.ToSingle (readbuffer, readindex);
			readindex += 4;
		}

		public void Get (out SByte value)
		{
			if (readindex + 1 > readbuffer.Length) {
				throw new TypestreamException ();
			}
			value = (SByte)readbuffer[readindex++];
		}

		public void Get (out Int16 value)
		{
			if (readindex + 2 > readbuffer.Length) {
				throw new TypestreamException ();
			}
			// In the default unchecked context the cast wraps, so FF FF gives -1.
			value = (Int16)(readbuffer[readindex+0] | readbuffer[readindex+1] << 8);
			readindex += 2;
		}

		public void Get (out Int32 value)
		{
			if (readindex + 4 > readbuffer.Length) {
				throw new TypestreamException ();
			}
			// The shifts are done in int, so a high byte of 0x80 or more sets the sign bit; FF FF
			// FF FF gives -1.
			value = readbuffer[readindex+0] | readbuffer[readindex+1] << 8 | readbuffer[readindex+2] << 16 | readbuffer[readindex+3] << 24;
			readindex += 4;
		}

		// get arrays

		public void Get (out byte[] value, int count)
		{
			value = new byte[count];
			// If the buffer runs out partway, the exception leaves the cursor after the elements
			// already read.
			for (int i = 0; i < count; i++) {
				Get (out value[i]);
			}
		}

		public void Get (out UInt16[] value, int count)
		{
			value = new UInt16[count];
			for (int i = 0; i < count; i++) {
				Get (out value[i]);
			}
		}

		public void Get (out UInt32[] value, int count)
		{
			value = new UInt32[count];
			for (int i = 0; i < count; i++) {
				Get (out value[i]);
			}
		}

		public void Get (out SByte[] value, int count)
		{
			value = new SByte[count];
			for (int i = 0; i < count; i++) {
				Get (out value[i]);
			}
		}

		public void Get (out Int16[] value, int count)
		{
			value = new Int16[count];
			for (int i = 0; i < count; i++) {
				Get (out value[i]);
			}
		}

		public void Get (out Int32[] value, int count)
		{
			value = new Int32[count];
			for (int i = 0; i < count; i++) {
				Get (out value[i]);
			}
		}

		public void Get (out float[] value, int count)
		{
			value = new float[count];
			for (int i = 0; i < count; i++) {
				Get (out value[i]);
			}
		}
	}
}
