/*
 * Turns byte buffers into text. Each buffer is read through Typestream as an array of one element
 * type, and every element is formatted and appended. Unsigned widths follow the style chosen at
 * construction, while signed and float values are always printed in decimal. Strings are decoded
 * from UTF-8.
 */
using System;
using System.Globalization;
using System.Text;

namespace Quabetix.Dex.Utilities {
    public class Typeprinter {

        private EFormatStyle m_eFormatStyle;
        private string m_FormatStringUInt8;
        private string m_FormatStringUInt16;
        private string m_FormatStringUInt32;

        /// <summary>
        /// Every style except COMPACTHEX puts a space after each value, so those outputs end with a
        /// trailing space.
        /// </summary>
        public enum EFormatStyle { DEFAULT, HEX, HEXNOPREFIX, COMPACTHEX };

        public Typeprinter(EFormatStyle eFormatStyle) {
            m_eFormatStyle = eFormatStyle;
            switch (eFormatStyle) {
                case EFormatStyle.DEFAULT: {
                    m_FormatStringUInt8 = "{0} ";
                    m_FormatStringUInt16 = "{0} ";
                    m_FormatStringUInt32 = "{0} ";
                    break;
                }
                case EFormatStyle.HEX: {
                    // X2, X4 and X8 pad with zeros to the type's width: a UInt16 of 31 prints as
                    // "0x001F ".
                    m_FormatStringUInt8 = "0x{0:X2} ";
                    m_FormatStringUInt16 = "0x{0:X4} ";
                    m_FormatStringUInt32 = "0x{0:X8} ";
                    break;
                }
                case EFormatStyle.HEXNOPREFIX: {
                    m_FormatStringUInt8 = "{0:X2} ";
                    m_FormatStringUInt16 = "{0:X4} ";
                    m_FormatStringUInt32 = "{0:X8} ";
                    break;
                }
                case EFormatStyle.COMPACTHEX: {
                    // With no separator, the values run together: bytes 1 and 171 give "01AB".
                    m_FormatStringUInt8 = "{0:X2}";
                    m_FormatStringUInt16 = "{0:X4}";
                    m_FormatStringUInt32 = "{0:X8}";
                    break;
                }
            }
        }

        /// <summary>
        /// Matching is exact and case sensitive. "decimal" and "default" both give DEFAULT. Any
        /// other text returns false and leaves eStyle as DEFAULT.
        /// </summary>
        public static bool TryParseFormatStyle(string sFormatStyle, out EFormatStyle eStyle) {
            eStyle = EFormatStyle.DEFAULT;
            if (sFormatStyle == "hex") {
                eStyle = EFormatStyle.HEX;
            } else if (sFormatStyle == "compacthex") {
                eStyle = EFormatStyle.COMPACTHEX;
            } else if (sFormatStyle == "hexnoprefix") {
                eStyle = EFormatStyle.HEXNOPREFIX;
            } else if (sFormatStyle == "decimal") {
                eStyle = EFormatStyle.DEFAULT;
            } else if (sFormatStyle == "default") {
                eStyle = EFormatStyle.DEFAULT;
            } else {
                return false;
            }
            return true;
        }

        public string FromBytesUInt8(byte[] value) {
            byte[] list = null;
            Typestream stream = new Typestream(value);
            stream.Get(out list, value.Length);
            StringBuilder builder = new StringBuilder();
            foreach (byte val in list) {
                builder.AppendFormat(m_FormatStringUInt8, val);
            }
            return builder.ToString();
        }

        public string FromBytesUInt16(byte[] value) {
            UInt16[] list = null;
            Typestream stream = new Typestream(value);
            // The element count is floored, so a 5-byte buffer asks for 2 values and the odd byte
            // is not requested.
            stream.Get(out list, value.Length / 2);
            StringBuilder builder = new StringBuilder();
            foreach (UInt16 val in list) {
                builder.AppendFormat(m_FormatStringUInt16, val);
            }
            return builder.ToString();
        }

        public string FromBytesUInt32(byte[] value) {
            UInt32[] list = null;
            Typestream stream = new Typestream(value);
            stream.Get(out list, value.Length / 4);
            StringBuilder builder = new StringBuilder();
            foreach (UInt32 val in list) {
                builder.AppendFormat(m_FormatStringUInt32, val);
            }
            return builder.ToString();
        }

        public string FromBytesInt8(byte[] value) {
            sbyte[] list = null;
            Typestream stream = new Typestream(value);
            stream.Get(out list, value.Length);
            StringBuilder builder = new StringBuilder();
            foreach (sbyte val in list) {
                // Signed types ignore the format style and always print in decimal.
                builder.AppendFormat("{0} ", val);
            }
            return builder.ToString();
        }

        public string FromBytesInt16(byte[] value) {
            Int16[] list = null;
            Typestream stream = new Typestream(value);
            stream.Get(out list, value.Length / 2);
            StringBuilder builder = new StringBuilder();
            foreach (Int16 val in list) {
                builder.AppendFormat("{0} ", val);
            }
            return builder.ToString();
        }

        public string FromBytesInt32(byte[] value) {
            Int32[] list = null;
            Typestream stream = new Typestream(value);
            stream.Get(out list, value.Length / 4);
            StringBuilder builder = new StringBuilder();
            foreach (Int32 val in list) {
                builder.AppendFormat("{0} ", val);
            }
            return builder.ToString();
        }

        public string FromBytesString(byte[] value) {
            // Only trailing NUL characters are removed, so "ab\0\0" becomes "ab" while a NUL
            // inside the text stays.
            return Encoding.UTF8.GetString(value).TrimEnd('\0');
        }

        public string FromBytesFloat(byte[] value) {
            float[] list = null;
            Typestream stream = new Typestream(value);
            stream.Get(out list, value.Length / 4);
            // A fixed culture makes the output the same whatever the machine's current culture is.
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            StringBuilder builder = new StringBuilder();
            foreach(float val in list) {
                builder.AppendFormat(ci, "{0} ", val); // Automatically uses period as decimal separator, Parsing will be correct even though Visual Studio warns that the pretty format is not the default "using (current)" format.
            }
            return builder.ToString();
        }
    }
}
