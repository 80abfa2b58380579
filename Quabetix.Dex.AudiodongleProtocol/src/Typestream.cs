/*
 * Typestream builds a little-endian byte payload by adding one byte-array chunk per Add call and
 * joining the chunks with ToBytes. It also reads values back from a buffer given to the
 * constructor, with each Get advancing a shared read index. Writing and reading keep separate
 * state: Add touches only the chunk list, and Get touches only readbuffer and readindex. To read
 * what was written, pass the result of ToBytes to a new instance. Gets must follow the writer's
 * order, types and counts, because the buffer holds no type or length markers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Quabetix.Dex.AudiodongleProtocol
{
	/// <summary>
	/// A class to help clients serialize and deserialize data
	/// sequences into/from Typestreams.
	/// 
	/// Each time data is serialized, a new chunk of type byte[] is
	/// created and added to the Typestream.
	/// 
	/// Client can stop serializing and use the Typestream as a
	/// generic container for a list of byte arrays.
	/// 
	/// Client can also deserialize a generic type array of byte[] into
	/// C# data sequences.
	/// </summary>
	public class Typestream
	{
		/// <summary>
		/// Null for instances built with the parameterless constructor, so any Get on them throws
		/// NullReferenceException.
		/// </summary>
		private byte[] readbuffer;
		/// <summary>
		/// Offset of the next unread byte. Each Get advances it by the size it read, and nothing
		/// checks it against the buffer length, so reading past the end throws.
		/// </summary>
		private int readindex;

		/// <summary>
		/// Holds one chunk per Add call, in call order, and ToBytes concatenates them.
		/// </summary>
		private List<byte[]> bytes;

		public Typestream()
		{
			bytes = new List<byte[]>();
			readbuffer = null;
			readindex = 0;
		}

		public Typestream(byte[] buffer)
		{
			bytes = new List<byte[]>();
			// Keeps the caller's array reference, so later changes the caller makes to it are seen
			// by later Gets.
			readbuffer = buffer;
			readindex = 0;
		}

		public void AddPadding(uint length)
		{
            // The chunk holds length zero bytes, so AddPadding(3) adds {0,0,0}.
            byte[] tempbytes = new byte[(int)length];
			
			bytes.Add(tempbytes);
		}

		public void Add(byte value)
		{
            byte[] tempbytes = new byte[1];

			tempbytes[0] = (byte)(value & 0xFF);

			bytes.Add(tempbytes);
		}

		public void Add(UInt16 value)
		{
            byte[] tempbytes = new byte[2];

			// Stores the low byte first, so 0x1234 becomes {0x34, 0x12}.
			tempbytes[0] = (byte)(value & 0xFF);
			tempbytes[1] = (byte)((value >> 8) & 0xFF);

			bytes.Add(tempbytes);
		}

		public void Add(UInt32 value)
		{
			byte[] tempbytes = new byte[4];

			tempbytes[0] = (byte)(value & 0xFF);
			tempbytes[1] = (byte)((value >> 8) & 0xFF);
			tempbytes[2] = (byte)((value >> 16) & 0xFF);
			tempbytes[3] = (byte)((value >> 24) & 0xFF);

			bytes.Add(tempbytes);
		}

		public void Add(SByte value)
		{
            byte[] tempbytes = new byte[1];

			// The value is promoted to int before masking, so -1 is stored as 0xFF.
			tempbytes[0] = (byte)(value & 0xFF);

			bytes.Add(tempbytes);
		}

		public void Add(Int16 value)
		{
            byte[] tempbytes = new byte[2];

			tempbytes[0] = (byte)(value & 0xFF);
			// For -2 (0xFFFE), the arithmetic shift gives -1 and the mask turns it into 0xFF, so
			// the chunk is {0xFE, 0xFF}.
			tempbytes[1] = (byte)((value >> 8) & 0xFF);

			bytes.Add(tempbytes);
		}

		public void Add(Int32 value)
		{
			byte[] tempbytes = new byte[4];

			tempbytes[0] = (byte)(value & 0xFF);
			tempbytes[1] = (byte)((value >> 8) & 0xFF);
			tempbytes[2] = (byte)((value >> 16) & 0xFF);
			tempbytes[3] = (byte)((value >> 24) & 0xFF);

			bytes.Add(tempbytes);
		}

		public void Add(float value)
		{
			byte[] tempbytes;

			// Unlike the integer overloads, byte order here follows BitConverter.IsLittleEndian.
			tempbytes = BitConverter.GetBytes(value);

			bytes.Add(tempbytes);
		}

		public void Add(byte[] value, uint length)
		{
			// The chunk is always length bytes long, so short input is zero-padded and long input
			// is cut. For example, {1,2,3} with length 5 gives {1,2,3,0,0}, and with length 2
			// gives {1,2}.
			int copylen = ((int)length < value.Length) ? (int)length : value.Length;
			byte[] tempbytes = new byte[length];

			for (uint n = 0; n < copylen; n++)
			{
				tempbytes[n] = value[n];
			}

			bytes.Add(tempbytes);
		}

		public void Add(UInt16[] value, uint length)
		{
			int copylen = ((int)length < value.Length) ? (int)length : value.Length;
            // Each element takes two bytes, low byte first, and elements past copylen stay zero.
            byte[] tempbytes = new byte[2 * length];

			for (int n = 0; n < copylen; n++)
			{
				tempbytes[n * 2 + 0] = (byte)(value[n] & 0xFF);
				tempbytes[n * 2 + 1] = (byte)((value[n] >> 8) & 0xFF);
			}

			bytes.Add(tempbytes);
		}

		public void Add(UInt32[] value, uint length)
		{
			int copylen = ((int)length < value.Length) ? (int)length : value.Length;
			byte[] tempbytes = new byte[4 * length];

			for (int n = 0; n < copylen; n++)
			{
				tempbytes[n * 4 + 0] = (byte)(value[n] & 0xFF);
				tempbytes[n * 4 + 1] = (byte)((value[n] >> 8) & 0xFF);
				tempbytes[n * 4 + 2] = (byte)((value[n] >> 16) & 0xFF);
				tempbytes[n * 4 + 3] = (byte)((value[n] >> 24) & 0xFF);
			}

			bytes.Add(tempbytes);
		}

		public void Add(SByte[] value, uint length)
		{
			int copylen = ((int)length < value.Length) ? (int)length : value.Length;
            byte[] tempbytes = new byte[length];

			for (uint n = 0; n < copylen; n++)
			{
				tempbytes[n] = (byte)value[n];
			}

			bytes.Add(tempbytes);
		}

		public void Add(Int16[] value, uint length)
		{
			int copylen = ((int)length < value.Length) ? (int)length : value.Length;
            byte[] tempbytes = new byte[2 * length];

			for (int n = 0; n < copylen; n++)
            {
                tempbytes[n * 2 + 0] = (byte)(value[n] & 0xFF);
                tempbytes[n * 2 + 1] = (byte)((value[n] >> 8) & 0xFF);
			}

			bytes.Add(tempbytes);
		}

		public void Add(Int32[] value, uint length)
		{
			int copylen = ((int)length < value.Length) ? (int)length : value.Length;
			byte[] tempbytes = new byte[4 * length];

			for (int n = 0; n < copylen; n++)
			{
				tempbytes[n * 4 + 0] = (byte)(value[n] & 0xFF);
				tempbytes[n * 4 + 1] = (byte)((value[n] >> 8) & 0xFF);
				tempbytes[n * 4 + 2] = (byte)((value[n] >> 16) & 0xFF);
				tempbytes[n * 4 + 3] = (byte)((value[n] >> 24) & 0xFF);
			}

			bytes.Add(tempbytes);
		}

		public void Add(float[] value, uint length)
		{
			// Adds one four-byte chunk per element instead of one array chunk, and fills missing
			// elements with 0.0f so that exactly length floats are written.
			for (int n = 0; n < length; n++)
			{
				if (n < value.Length)
				{
					this.Add(value[n]);
				}
				else
				{
					this.Add(0.0f);
				}
			}
		}

		public void Add(byte[] value)
		{
			// Uses the array's own length, so nothing is padded or cut.
			this.Add(value, (uint)value.Length);
		}

		public void Add(UInt16[] value)
		{
			this.Add(value, (uint)value.Length);
		}

		public void Add(UInt32[] value)
		{
			this.Add(value, (uint)value.Length);
		}

		public void Add(SByte[] value)
		{
			this.Add(value, (uint)value.Length);
		}

		public void Add(Int16[] value)
		{
			this.Add(value, (uint)value.Length);
		}

		public void Add(Int32[] value)
		{
			this.Add(value, (uint)value.Length);
		}

		public void Add(float[] value)
		{
			this.Add(value, (uint)value.Length);
		}

		public byte[] ToBytes()
		{
            // The first pass sizes the result exactly, and the second copies each chunk at a
            // running offset. An empty stream returns an empty array, and the chunks stay, so a
            // later call repeats them plus any new ones.
            int totallength = 0;
			foreach (byte[] bytearray in bytes)
			{
				totallength += bytearray.Length;
			}
			
			byte[] ret = new byte[totallength];
			
			int index = 0;
			foreach (byte[] bytearray in bytes)
			{
				Array.Copy(bytearray, 0, ret, index, bytearray.Length);
				index += bytearray.Length;
			}

			return ret;
		}


		public void GetPadding(int count)
		{
			// Skips count bytes without reading them, matching a writer's AddPadding.
			readindex += count;
		}

		public void Get(out byte value)
		{
			value = readbuffer[readindex++];
		}

		public void Get(out UInt16 value)
		{
			// Rebuilds the value low byte first, so {0x34, 0x12} gives 0x1234.
			value = (UInt16)(readbuffer[readindex + 0] |
							(readbuffer[readindex + 1] << 8)
						);
			readindex += 2;
		}
		public void Get(out UInt32 value)
		{
			// A high byte of 0x80 or more makes the int negative, and the unchecked cast keeps its
			// bits as the unsigned value.
			value = (UInt32)(readbuffer[readindex + 0] |
							(readbuffer[readindex + 1] << 8) |
							(readbuffer[readindex + 2] << 16) |
							(readbuffer[readindex + 3] << 24)
						);
			readindex += 4;
		}
		public void Get(out SByte value)
		{
			// In an unchecked context, byte 0xFF casts to -1.
			value = (SByte)readbuffer[readindex++];
		}
		public void Get(out Int16 value)
		{
			// The cast keeps the low 16 bits, so {0xFE, 0xFF} gives 0xFFFE, which is -2.
			value = (Int16)(readbuffer[readindex + 0] |
						(readbuffer[readindex + 1] << 8)
					);
			readindex += 2;
		}
		public void Get(out Int32 value)
		{
			// The shift by 24 sets the int sign bit directly, so {0xFE,0xFF,0xFF,0xFF} gives -2
			// without a cast.
			value = (readbuffer[readindex + 0] |
							(readbuffer[readindex + 1] << 8) |
							(readbuffer[readindex + 2] << 16) |
							(readbuffer[readindex + 3] << 24)
						);
			readindex += 4;
		}

		public void Get(out float value)
		{
			value = BitConverter.ToSingle(readbuffer, readindex);
			readindex += 4;
		}

		public void Get(out byte[] value, int count)
		{
			// Reads count elements through the scalar Get, so it uses count times the element size
			// in bytes. A count of 0 returns an empty array and leaves readindex unchanged.
			value = new byte[count];

			for (int n = 0; n < count; n++)
			{
				this.Get(out value[n]);
			}
		}

		public void Get(out UInt16[] value, int count)
		{
			value = new UInt16[count];

			for (int n = 0; n < count; n++)
			{
				this.Get(out value[n]);
			}
		}

		public void Get(out UInt32[] value, int count)
		{
			value = new UInt32[count];

			for (int n = 0; n < count; n++)
			{
				this.Get(out value[n]);
			}
		}

		public void Get(out SByte[] value, int count)
		{
			value = new SByte[count];

			for (int n = 0; n < count; n++)
			{
				this.Get(out value[n]);
			}
		}

		public void Get(out Int16[] value, int count)
		{
			value = new Int16[count];

			for (int n = 0; n < count; n++)
			{
				this.Get(out value[n]);
			}
		}

		public void Get(out Int32[] value, int count)
		{
			value = new Int32[count];

			for (int n = 0; n < count; n++)
			{
				this.Get(out value[n]);
			}
		}

		public void Get(out float[] value, int count)
		{
			value = new float[count];

			for (int n = 0; n < count; n++)
			{
				this.Get(out value[n]);
			}
		}
	}
}
