using System;
using System.Text;

namespace Quabetix.Dex.Utilities
{
	/// <summary>
	/// Reads a firmware upgrade image. Numbers are little endian; "bN" is N bytes, NUL padded.
	///   magic      u16 0 (HeaderTypeMagic), u32 length of the whole image
	///   blocks     one after another, each u16 block id, u32 block size (these 6 bytes included),
	///              then its body; ids other than these three are skipped:
	///     board    id 8 (BOARD): the board name, NUL padded
	///     firmware id 9 (FIRMWARE): b32 target, b32 name, u32 flash address, u32 data length,
	///              u16 major, u16 minor, u16 build, then the data
	///     RSA-1024 id 6 (RSA1024): 128-byte RSA-PSS/SHA-256 signature of every byte before this
	///              block, so it comes last
	///   CRC        u32 Crc32.Compute (seed 0xFFFFFFFF) of every byte before it
	/// </summary>
	public class DexImage
	{
		public enum EBlockId : ushort
		{
			HeaderTypeMagic = 0,
			HeaderTypeRsa1024 = (ushort)EImageHeaderBlockId.RSA1024,
			HeaderTypeBoard = (ushort)EImageHeaderBlockId.BOARD,
			HeaderTypeFirmware = (ushort)EImageHeaderBlockId.FIRMWARE
		}

		public class ImageHeaderBase
		{
			public ushort blockId;
			public uint blockSize;
		}

		public class ImageHeaderFirmware
		{
			public byte[] target;
			public byte[] name;
			public uint address;
			public byte[] data;
		}

		public class ImageHeaderRsa1024
		{
			public byte[] signature;
		}

		private const int HEADER_SIZE = 6;
		private const int CRC_SIZE = 4;
		private const int NAME_SIZE = 32;
		private const int VERSION_SIZE = 6;
		private const int SIGNATURE_SIZE = 128;

		private byte[] m_image;

		public DexImage(byte[] image)
		{
			m_image = image;
		}

		/// <summary>
		/// Checks the magic block, the length it gives and the CRC at the end.
		/// </summary>
		public bool VerifyImage()
		{
			if (m_image.Length < HEADER_SIZE + CRC_SIZE)
			{
				return false;
			}
			ImageHeaderBase magic = ReadImageHeaderBase(m_image, 0);
			uint crc;
			new Typestream(m_image, m_image.Length - CRC_SIZE).Get(out crc);
			return magic.blockId == (ushort)EBlockId.HeaderTypeMagic &&
				magic.blockSize == m_image.Length &&
				crc == Crc32.Compute(m_image, 0, m_image.Length - CRC_SIZE, 0xFFFFFFFF);
		}

		/// <summary>
		/// True when the image is for the board of that name.
		/// </summary>
		public bool Verify(string board)
		{
			return ReadBoard() == board;
		}

		/// <summary>
		/// The board name without its NUL padding, or an empty string when there is no board block.
		/// </summary>
		public string ReadBoard()
		{
			uint offset;
			if (!ImageFind(m_image, 0, EBlockId.HeaderTypeBoard, out offset))
			{
				return string.Empty;
			}
			ImageHeaderBase header = ReadImageHeaderBase(m_image, offset);
			return Encoding.UTF8.GetString(m_image, (int)offset + HEADER_SIZE, (int)header.blockSize - HEADER_SIZE).Trim('\0');
		}

		/// <summary>
		/// Finds the first firmware block whose header starts at or after offset.
		/// </summary>
		public bool ImageFindFirmware(byte[] image, uint offset, out uint headerOffset)
		{
			return ImageFind(image, offset, EBlockId.HeaderTypeFirmware, out headerOffset);
		}

		public bool ImageFindRsa1024(byte[] image, uint offset, out uint headerOffset)
		{
			return ImageFind(image, offset, EBlockId.HeaderTypeRsa1024, out headerOffset);
		}

		public ImageHeaderBase ReadImageHeaderBase(byte[] image, uint offset)
		{
			ImageHeaderBase header = new ImageHeaderBase();
			Typestream stream = new Typestream(image, (int)offset);
			stream.Get(out header.blockId);
			stream.Get(out header.blockSize);
			return header;
		}

		public ImageHeaderFirmware ReadImageHeaderFirmware(byte[] image, uint offset)
		{
			ImageHeaderFirmware header = new ImageHeaderFirmware();
			Typestream stream = new Typestream(image, (int)offset + HEADER_SIZE);
			uint length;
			stream.Get(out header.target, NAME_SIZE);
			stream.Get(out header.name, NAME_SIZE);
			stream.Get(out header.address);
			stream.Get(out length);
			stream.GetPadding(VERSION_SIZE);
			stream.Get(out header.data, (int)length);
			return header;
		}

		public ImageHeaderRsa1024 ReadImageHeaderRsa1024(byte[] image, uint offset)
		{
			ImageHeaderRsa1024 header = new ImageHeaderRsa1024();
			new Typestream(image, (int)offset + HEADER_SIZE).Get(out header.signature, SIGNATURE_SIZE);
			return header;
		}

		/// <summary>
		/// Gives the bytes the RSA-1024 signature covers: all before its block.
		/// </summary>
		public bool GetImageToVerify(out byte[] imageToVerify)
		{
			uint offset;
			imageToVerify = null;
			if (!ImageFindRsa1024(m_image, 0, out offset))
			{
				return false;
			}
			imageToVerify = new byte[offset];
			Array.Copy(m_image, imageToVerify, offset);
			return true;
		}

		/// <summary>
		/// Walks the blocks between the magic block and the CRC, starting at offset (the first
		/// block when offset is within the magic block).
		/// </summary>
		private bool ImageFind(byte[] image, uint offset, EBlockId eBlockId, out uint headerOffset)
		{
			long position = Math.Max(offset, HEADER_SIZE);
			headerOffset = 0;
			while (position + HEADER_SIZE <= image.Length - CRC_SIZE)
			{
				ImageHeaderBase header = ReadImageHeaderBase(image, (uint)position);
				if (header.blockId == (ushort)eBlockId)
				{
					headerOffset = (uint)position;
					return true;
				}
				if (header.blockSize < HEADER_SIZE)
				{
					return false;
				}
				position += header.blockSize;
			}
			return false;
		}
	}
}
