/*
 * Keeps a fixed-capacity byte ring with three positions: Append adds at the write position, Take
 * copies bytes out from the pending position without freeing them, and Confirm frees bytes by
 * moving the read position forward, pulling the pending position along if it was passed. Rewind
 * sends pending back to read, so bytes that were taken but not confirmed can be taken again. Each
 * position is a buffer offset paired with a 16-bit counter that wraps, and sizes come from counter
 * differences cast to short.
 */
using System;

namespace Quabetix.Dex.Hudson
{
	internal class SlidingWindow
	{
		private byte[] m_buffer;
		private UInt32 m_capacity;
		private UInt16 m_iWriteCounter;
		private UInt16 m_iReadCounter;
		/// <summary>
		/// Counters count bytes modulo 65536, while the index fields hold the same positions as
		/// offsets into m_buffer.
		/// </summary>
		private UInt16 m_iPendingCounter;
		private UInt32 m_iWriteIndex;
		private UInt32 m_iReadIndex;
		private UInt32 m_iPendingIndex;

		public SlidingWindow(UInt32 capacity)
		{
			m_capacity = capacity;
			m_buffer = new byte[capacity];
		}

		public void Append(byte[] data, UInt32 dataLength)
		{
			UInt32 toWrite = dataLength;
			UInt32 src = 0;
			while (toWrite > 0)
			{
				UInt32 reserve = m_capacity - m_iWriteIndex;
				reserve = (toWrite < reserve) ? toWrite : reserve;
				Array.Copy(data, src, m_buffer, m_iWriteIndex, reserve);
				toWrite -= reserve;
				src += reserve;
				m_iWriteIndex += reserve;
				if (m_iWriteIndex >= m_capacity)
				{
					m_iWriteIndex = 0;
				}
			}
			m_iWriteCounter += (UInt16)dataLength;
		}

		public int Confirm(UInt16 index)
		{
			// The short cast keeps the difference right across wrap: a read counter of 65530 and
			// an index of 4 give 10 bytes to confirm, and an index at or behind the read counter
			// confirms nothing.
			short distance = (short)(index - m_iReadCounter);
			if (distance <= 0)
			{
				return 0;
			}

			UInt32 toRead = (UInt32)distance;
			while (toRead > 0)
			{
				UInt32 reserve = m_capacity - m_iReadIndex;
				reserve = (toRead < reserve) ? toRead : reserve;
				toRead -= reserve;
				index += (UInt16)reserve;
				m_iReadIndex += reserve;
				if (m_iReadIndex >= m_capacity)
				{
					m_iReadIndex = 0;
				}
			}
			m_iReadCounter += (UInt16)distance;

			// If confirming passed bytes that were not yet taken, pending restarts at the new read
			// position.
			if ((short)(m_iPendingCounter - m_iReadCounter) < 0)
			{
				m_iPendingCounter = m_iReadCounter;
				m_iPendingIndex = m_iReadIndex;
			}
			return distance;
		}

		public void Take(out byte[] data, UInt32 dataLength)
		{
			data = new byte[dataLength];
			UInt32 dst = 0;
			UInt32 toRead = dataLength;
			while (toRead > 0)
			{
				UInt32 reserve = m_capacity - m_iPendingIndex;
				reserve = (toRead < reserve) ? toRead : reserve;
				Array.Copy(m_buffer, m_iPendingIndex, data, dst, reserve);
				toRead -= reserve;
				dst += reserve;
				m_iPendingIndex += reserve;
				if (m_iPendingIndex >= m_capacity)
				{
					m_iPendingIndex = 0;
				}
			}
			m_iPendingCounter += (UInt16)dataLength;
		}

		public void Rewind()
		{
			m_iPendingIndex = m_iReadIndex;
			m_iPendingCounter = m_iReadCounter;
		}

		public void Reset()
		{
			m_iWriteCounter = 0;
			m_iReadCounter = 0;
			m_iPendingCounter = 0;
			m_iWriteIndex = 0;
			m_iReadIndex = 0;
			m_iPendingIndex = 0;

			for (int i = 0; i < m_buffer.Length; i++)
			{
				m_buffer[i] = 0xcc;
			}
		}

		public UInt16 GetPendingCounter()
		{
			return m_iPendingCounter;
		}

		public UInt32 GetPendingSize()
		{
			return (UInt32)(short)(m_iWriteCounter - m_iPendingCounter);
		}

		public UInt32 GetFreeSize()
		{
			// Free space is capacity minus the bytes not yet confirmed, so a capacity of 1024 with
			// write counter 300 and read counter 100 gives 824.
			return (UInt32)((short)m_capacity - (short)(m_iWriteCounter - m_iReadCounter));
		}

		public UInt32 GetTakenSize()
		{
			return (UInt32)(short)(m_iPendingCounter - m_iReadCounter);
		}

		public bool Empty()
		{
			return m_iWriteCounter == m_iReadCounter;
		}

		public bool Full()
		{
			return GetFreeSize() == 0;
		}
	}
}
