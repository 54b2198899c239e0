/*
 * Static, stateless byte helpers: BCD packing and unpacking, hex text conversion both ways, an XOR
 * checksum and a table-driven CRC-16 over byte sequences, and in-place reversal of a byte range.
 * Hex parsing throws on bad text, except in the Try variants.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DalveTra.MeteoStation.Common.Extensions
{
	public static class EByte
	{
		/// <summary>
		/// Reads the hex digits as decimal, so 0x25 gives 25. A nibble above 9 (0x2A gives "2a")
		/// makes byte.Parse throw FormatException.
		/// </summary>
		public static byte FromBCD(this byte value)
		{
			return byte.Parse(value.ToString("x"));
		}
		/// <summary>
		/// Reads the decimal digits as hex, so 25 gives 0x25. Inputs above 99 (100 gives 0x100)
		/// overflow, and Convert.ToByte throws.
		/// </summary>
		public static byte ToBCD(this byte value)
		{
			return Convert.ToByte(value.ToString(), 16);
		}

		// Hex
		public static string ToHex(this byte value, bool? usePrefix = false)
		{
			// Always two uppercase digits, so 10 gives "0A", or "0x0A" with the prefix. A null
			// usePrefix counts as false.
			var s = $"{value:x2}".ToUpper();
			if (usePrefix.GetValueOrDefault())
			{
				s = "0x" + s;
			}
			return s;
		}
		public static byte ParseHex(string value)
		{
			return byte.Parse(value, NumberStyles.HexNumber);
		}
		public static bool TryParseHex(string value, out byte result)
		{
			return byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result);
		}
		public static bool TryParseHexOrDec(string value, out byte result)
		{
			// Only a lowercase "0x" selects hex, so "0X1F" falls through to the decimal parse and
			// fails.
			if (value?.StartsWith("0x") == true)
			{
				return TryParseHex(value.Substring(2), out result);
			}
			return byte.TryParse(value, out result);
		}
		public static byte[] BinaryFromHexString(string hexDataText)
		{
			var hexDataBinary = new byte[(hexDataText.Length / 2) + hexDataText.Length % 2];
			for (var i = 0; i < hexDataText.Length; i += 2)
			{
				var index = i / 2;
				// An odd-length input leaves the last character as its own low-nibble byte, so
				// "ABC" gives { 0xAB, 0x0C }.
				var countOfCharachters = i + 1 == hexDataText.Length ? 1 : 2;
				hexDataBinary[index] = ParseHex(hexDataText.Substring(i, countOfCharachters));
			}
			return hexDataBinary;
		}
		public static string ToHexString(this byte[] bytes, bool compact = false, bool usePrefix = false)
		{
			// BitConverter yields "0A-1B", which becomes "0A1B" when compact and "0A 1B"
			// otherwise. The prefix is added once to the whole string.
			var hexString = BitConverter.ToString(bytes).Replace("-", compact ? string.Empty : " ");
			if (usePrefix)
			{
				hexString = "0x" + hexString;
			}
			return hexString;
		}

		// Checksum
		public static byte CRC(this IEnumerable<byte> data)
		{
			// XOR of every byte; an empty sequence gives 0, and { 0x01, 0x03 } gives 0x02.
			byte chk = 0x00;
			foreach (var b in data)
			{
				chk ^= b;
			}
			return chk;
		}
		public static byte CRC(string asciiText)
		{
			return CRC(Encoding.ASCII.GetBytes(asciiText));
		}
		public static ushort CRC16(this IEnumerable<byte> data)
		{
			// MSB-first CRC with polynomial 0x1021 and initial value 0xFFFF, with no final XOR; an
			// empty input returns 0xFFFF. The 256-entry table is rebuilt on every call.
			ushort polynomial = 0x1021;
			ushort crc = 0xFFFF;
			ushort[] table = new ushort[256];
			int i, j;
			ushort temp;
			for(i = 0; i < 256; i++)
			{
				temp = 0;

				ushort a = (ushort)(i << 8);
				for (j = 0; j < 8; j++)
				{
					if (((temp ^ a) & 0x8000) != 0)
					{
						temp = (ushort)((temp << 1) ^ polynomial);
					}
					else
					{
						temp <<= 1;
					}
					a <<= 1;
				}
				table[i] = temp;
			}
			temp = crc;
			foreach (var b in data)
			{
				ushort t1 = (ushort)(0xFF & b);
				ushort j1;
				j1 = (ushort)((temp >> 8) ^ t1);
				temp = (ushort)((temp << 8) ^ table[j1]);
			}
			return temp;
		}

		// Reverse
		// eg. for Word: bytes.Reverse([int offset], 2);
		public static void Reverse(this byte[] bytes, int offset, int size)
		{
			// Swaps size/2 pairs in place, and an odd middle byte stays put. Offset 0, size 4
			// turns { 1,2,3,4 } into { 4,3,2,1 }.
			for (var i = 0; i < size / 2; ++i)
			{
				var t = bytes[offset + i];
				bytes[offset + i] = bytes[offset + (size - i - 1)];
				bytes[offset + (size - i - 1)] = t;
			}
		}
	}
}
