/*
 * Serializes typed values into a byte sequence and reads typed values back out of one. On the
 * write side, each Add call appends one byte array to a list, and ToBytes joins those arrays in
 * call order. On the read side, a stream built over a buffer is consumed in sequence by the Get
 * overloads, and each one moves a shared cursor past the bytes it used. Integers are written and
 * read little-endian on any host, while floats go through BitConverter and so follow the host byte
 * order. The two sides share no state, so bytes added are never seen by Get.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ts3DeviceInterface
{
    public class Typestream
    {
        /// <summary>
        /// Source for the Get overloads. It is null after the parameterless constructor, so any Get
        /// on such a stream throws.
        /// </summary>
        byte[] readbuffer;
        /// <summary>
        /// Read cursor: the index of the next unread byte in readbuffer, advanced by every Get.
        /// </summary>
        int readindex;

        /// <summary>
        /// Pending output, one array per Add call, kept in call order until ToBytes concatenates
        /// them.
        /// </summary>
        List<byte[]> bytes;

        public Typestream()
        {
            bytes = new List<byte[]>();
            readbuffer = null;
            readindex = 0;
        }

        /// <summary>
        /// Read-mode constructor: Get calls consume the buffer from index 0, and the caller's array
        /// is used directly rather than copied.
        /// </summary>
        public Typestream(byte[] buffer)
        {
            bytes = new List<byte[]>();
            readbuffer = buffer;
            readindex = 0;
        }

        public void Add(byte value)
        {
            byte[] data = new byte[1];
            data[0] = (byte)((value >> 0) & 0xff);
            bytes.Add(data);
        }

        public void Add(UInt16 value)
        {
            byte[] data = new byte[2];
            // Low byte first: 0x1234 is stored as 0x34, 0x12.
            data[0] = (byte)((value >> 0) & 0xff);
            data[1] = (byte)((value >> 8) & 0xff);
            bytes.Add(data);
        }

        public void Add(UInt32 value)
        {
            // Low byte first: 0x11223344 is stored as 0x44, 0x33, 0x22, 0x11.
            byte[] data = new byte[4];
            data[0] = (byte)((value >> 0) & 0xff);
            data[1] = (byte)((value >> 8) & 0xff);
            data[2] = (byte)((value >> 16) & 0xff);
            data[3] = (byte)((value >> 24) & 0xff);
            bytes.Add(data);
        }

        public void Add(float value)
        {
            // BitConverter uses the host byte order, unlike the explicit little-endian integer
            // overloads. On a little-endian host, 1.0f gives 0x00, 0x00, 0x80, 0x3F.
            byte[] data = BitConverter.GetBytes(value);
            bytes.Add(data);
        }

        public void Add(sbyte value)
        {
            byte[] data = new byte[1];
            // The shift promotes to int with sign extension, and the mask keeps the
            // two's-complement low byte, so -1 is written as 0xFF.
            data[0] = (byte)((value >> 0) & 0xff);
            bytes.Add(data);
        }

        public void Add(Int16 value)
        {
            byte[] data = new byte[2];
            // Negative values keep their two's-complement bits: -2 (0xFFFE) is written as 0xFE,
            // 0xFF.
            data[0] = (byte)((value >> 0) & 0xff);
            data[1] = (byte)((value >> 8) & 0xff);
            bytes.Add(data);
        }

        public void Add(Int32 value)
        {
            byte[] data = new byte[4];
            data[0] = (byte)((value >> 0) & 0xff);
            data[1] = (byte)((value >> 8) & 0xff);
            data[2] = (byte)((value >> 16) & 0xff);
            data[3] = (byte)((value >> 24) & 0xff);
            bytes.Add(data);
        }

        public void Add(byte[] value)
        {
            // Stores the caller's array itself, so changes made to it before ToBytes appear in the
            // output.
            bytes.Add(value);
        }

        public void Add(byte[] value, UInt32 length)
        {
            // Fixed-width field: copies up to length bytes, zero-fills the rest and drops anything
            // beyond. For example, {1, 2} with length 4 yields 1, 2, 0, 0, and a five-byte array
            // with length 3 keeps only its first three bytes.
            byte[] data = new byte[length];
            for (UInt32 i = 0; i < length; i++)
            {
                if (i < value.Length)
                {
                    data[i] = value[i];
                }
                else
                {
                    data[i] = 0;
                }
            }

            bytes.Add(data);
        }

        public void Add(ushort[] value)
        {
            // Packs all elements into one segment, two bytes each, low byte first.
            byte[] data = new byte[value.Length * 2];
            for (int i = 0; i < value.Length; i++)
            {
                data[i * 2] = (byte)((value[i] >> 0) & 0xff);
                data[(i * 2) + 1] = (byte)((value[i] >> 8) & 0xff);
            }

            bytes.Add(data);
        }

        public void Add(uint[] value)
        {
            // Packs all elements into one segment, four bytes each, low byte first.
            byte[] data = new byte[value.Length * 4];
            for (int i = 0; i < value.Length; i++)
            {
                data[i * 4] = (byte)((value[i] >> 0) & 0xff);
                data[(i * 4) + 1] = (byte)((value[i] >> 8) & 0xff);
                data[(i * 4) + 2] = (byte)((value[i] >> 16) & 0xff);
                data[(i * 4) + 3] = (byte)((value[i] >> 24) & 0xff);
            }

            bytes.Add(data);
        }

        public void Add(float[] value)
        {
            // Each float becomes its own four-byte segment through the single-float overload.
            for (int i = 0; i < value.Length; i++)
            {
                Add(value[i]);
            }
        }

        public byte[] ToBytes()
        {
            // Works in two passes: it first totals the segment lengths so the result is allocated
            // once, then copies each segment at the running offset. An empty stream yields an
            // empty array. The list is not cleared, so a later call repeats these bytes plus any
            // added since.
            int length = 0;

            foreach (byte[] dataBytes in bytes)
            {
                length += dataBytes.Length;
            }

            byte[] data = new byte[length];

            int index = 0;
            foreach (byte[] dataBytes in bytes)
            {
                Array.Copy(dataBytes, 0, data, index, dataBytes.Length);
                index += dataBytes.Length;
            }

            return data;
        }

        public void Get(out byte value)
        {
            value = readbuffer[readindex++];
        }

        public void Get(out UInt16 value)
        {
            // Assembles two bytes low byte first, then advances the cursor by 2. Reading past the
            // end of readbuffer throws IndexOutOfRangeException.
            value = (UInt16)(readbuffer[readindex + 0] | (readbuffer[readindex + 1] << 8));
            readindex += 2;
        }

        public void Get(out UInt32 value)
        {
            // Each byte is widened to UInt32 before shifting, so the top byte lands in bits 24 to
            // 31.
            value = readbuffer[readindex + 0] |
                ((UInt32)readbuffer[readindex + 1] << 8) |
                ((UInt32)readbuffer[readindex + 2] << 16) |
                ((UInt32)readbuffer[readindex + 3] << 24);
            readindex += 4;
        }

        public void Get(out float value)
        {
            // Decodes with the host byte order, matching the float Add overload.
            value = BitConverter.ToSingle(readbuffer, readindex);
            readindex += 4;
        }

        public void Get(out sbyte value)
        {
            // The cast reinterprets the byte, so 0xFF reads as -1.
            value = (sbyte)readbuffer[readindex++];
        }

        public void Get(out Int16 value)
        {
            // The int result is truncated to 16 bits, so 0xFF, 0xFF reads as -1.
            value = (Int16)(readbuffer[readindex + 0] | (readbuffer[readindex + 1] << 8));
            readindex += 2;
        }

        public void Get(out Int32 value)
        {
            // Shifting the top byte into bit 31 sets the sign, so 0xFF, 0xFF, 0xFF, 0xFF reads as
            // -1.
            value =  readbuffer[readindex + 0] |
                    (readbuffer[readindex + 1] << 8) |
                    (readbuffer[readindex + 2] << 16) |
                    (readbuffer[readindex + 3] << 24);
            readindex += 4;
        }

        public void Get(out byte[] value, int count)
        {
            // The array readers call the scalar Get count times, so the cursor moves by count
            // times the element size. A count of 0 returns an empty array without reading.
            value = new byte[count];
            for (int i = 0; i < count; i++)
            {
                Get(out value[i]);
            }
        }

        public void Get(out UInt16[] value, int count)
        {
            value = new UInt16[count];
            for (int i = 0; i < count; i++)
            {
                Get(out value[i]);
            }
        }

        public void Get(out UInt32[] value, int count)
        {
            value = new UInt32[count];
            for (int i = 0; i < count; i++)
            {
                Get(out value[i]);
            }
        }

        public void Get(out float[] value, int count)
        {
            value = new float[count];
            for (int i = 0; i < count; i++)
            {
                Get(out value[i]);
            }
        }

        public void Get(out sbyte[] value, int count)
        {
            value = new sbyte[count];
            for (int i = 0; i < count; i++)
            {
                Get(out value[i]);
            }
        }

        public void Get(out Int16[] value, int count)
        {
            value = new Int16[count];
            for (int i = 0; i < count; i++)
            {
                Get(out value[i]);
            }
        }

        public void Get(out Int32[] value, int count)
        {
            value = new Int32[count];
            for (int i = 0; i < count; i++)
            {
                Get(out value[i]);
            }
        }
    }
}
