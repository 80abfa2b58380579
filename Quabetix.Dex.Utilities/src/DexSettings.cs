/*
 * Loads integer-valued settings, grouped by target, from an XML file and writes them out as a
 * packed binary record stream. ReadSettingsFile parses each setting's text into a list of 64-bit
 * values as soon as it is read, so a bad value stops the whole load. WriteDexImageSettingsBinary
 * then walks targets and settings in document order. For each setting, ConvertToBinary picks the
 * narrowest integer type that holds every one of its values. The listed failures come back as
 * false or null instead of as exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Quabetix.Dex.Utilities {
    public class DexSettings {

        /// <summary>
        /// Targets in document order. The writer walks this list as it stands, so the order of
        /// records in the binary file follows the XML.
        /// </summary>
        private List<Target> targetList;
        /// <summary>
        /// Holds the product attribute of the last dexsettings element read. The binary writer
        /// never writes it.
        /// </summary>
        private string sProduct;

        public DexSettings() {
            sProduct = string.Empty;
            targetList = new List<Target>();
        }

        /// <summary>
        /// Output layout: a ushort count of all settings, then one record per setting made of a
        /// ushort total length, a ushort value count, a type byte, a zero ushort, the target name
        /// and a 0 byte, the setting name and a 0 byte, and the value bytes.
        /// </summary>
        public bool WriteDexImageSettingsBinary(string outfile) {
            Typestream binary = new Typestream();
            try {
                int noOfSettings = 0;
                foreach (Target t in targetList)
                {
                    noOfSettings += t.settingsList.Count;
                }

                // The count covers settings across every target. A target with no settings writes
                // no record at all.
                binary.Add((ushort)noOfSettings);

                foreach (Target t in targetList) {
                    // The target name is written again in each of its settings' records.
                    byte[] targetName = Encoding.UTF8.GetBytes(t.sName.ToLower());

                    foreach (Setting s in t.settingsList) {
                        byte[] settingName = Encoding.UTF8.GetBytes(s.sName.ToLower());
                        byte[] settingBytes;
                        Setting.EType eType;
                        s.ConvertToBinary(out settingBytes, out eType);
                        // Lengths are counted in bytes of the lowercased UTF-8 encoding that is
                        // written. The +1 is the zero terminator written after each name.
                        int iTargetNameLen = targetName.Length + 1;
                        int iSettingNameLen = settingName.Length + 1;
                        // Worked example: target "Board" (5 bytes) and setting "Mode" (4 bytes)
                        // with values 1 2 3 stored as UINT8 give 2+2+1+2+6+5+3 = 21. The length
                        // counts the 7-byte record header too.
                        int totalLength = 2 + 2 + 1 + 2 + iTargetNameLen + iSettingNameLen + settingBytes.Length;
                        
                        binary.Add((ushort)totalLength);
                        binary.Add((ushort)s.value.Count);
                        binary.Add((byte)eType);
                        binary.Add((ushort)0);
                        
                        binary.Add(targetName);
                        binary.Add((byte)0);
                        binary.Add(settingName);
                        binary.Add((byte)0);
                        binary.Add(settingBytes);
                    }
                }
                // Nothing reaches disk until every setting has converted, so a range error leaves
                // no partial file.
                File.WriteAllBytes(outfile, binary.ToBytes());
            }
            catch (DexUtilitiesException) {
                return false;
            }
            return true;
        }

        private class Setting {

            public List<Int64> value;
            public string sName;

            public Setting(string sName, string sValue) {
                this.sName = sName;
                value = null;
                ArgumentParser ap = new ArgumentParser();
                // The exception is caught in ReadSettingsFile, which turns it into a null result.
                if (!ap.TryParseArgument(sValue, out value)) {
                    throw new DexUtilitiesException("Failed to parse value" + sValue);
                }
            }

            /// <summary>
            /// The type is written as a byte from its declared position: UINT8 is 0 and STRING is
            /// 6. ConvertToBinary never chooses STRING.
            /// </summary>
            public enum EType { UINT8, UINT16, UINT32, INT8, INT16, INT32, STRING };

            public void ConvertToBinary(out byte[] settingsBytes, out EType eType) {
                settingsBytes = null;

                Typestream targetStream;
                // A single min/max pass decides one element type that is shared by all values of
                // the setting.
                Int64 min = value[0];
                Int64 max = value[0];

                foreach (Int64 val in value) {
                    if (val > max) {
                        max = val;
                    }
                    if (val < min) {
                        min = val;
                    }
                }

                targetStream = new Typestream();
                eType = EType.UINT8;

                // Worked example: {-5, 200} is negative, but 200 is above sbyte's 127, so it
                // becomes INT16. {0, 300} has no negatives, but 300 is above 255, so it becomes
                // UINT16.
                if (min < 0) {
                    if (min >= sbyte.MinValue && max <= sbyte.MaxValue) {
                        foreach (Int64 val in value) {
                            targetStream.Add(Convert.ToSByte(val));
                        }
                        eType = EType.INT8;
                    } else if (min >= short.MinValue && max <= short.MaxValue) {
                        foreach (Int64 val in value) {
                            targetStream.Add(Convert.ToInt16(val));
                        }
                        eType = EType.INT16;
                    } else if (min >= int.MinValue && max <= int.MaxValue) {
                        foreach (Int64 val in value) {
                            targetStream.Add(Convert.ToInt32(val));
                        }
                        eType = EType.INT32;
                    } else {
                        // Negative 64 bit numbers not supported
                        throw new DexUtilitiesException("Settings value value is outside allowed range");
                    }
                } else {
                    if (min >= 0 && max <= byte.MaxValue) {
                        foreach (Int64 val in value) {
                            targetStream.Add(Convert.ToByte(val));
                        }
                        eType = EType.UINT8;
                    } else if (min >= 0 && max <= ushort.MaxValue) {
                        foreach (Int64 val in value) {
                            targetStream.Add(Convert.ToUInt16(val));
                        }
                        eType = EType.UINT16;
                    } else if (min >= 0 && max <= uint.MaxValue) {
                        foreach (Int64 val in value) {
                            targetStream.Add(Convert.ToUInt32(val));
                        }
                        eType = EType.UINT32;
                    } else {
                        // UInt64 not supported
                        throw new DexUtilitiesException("Settings value value is larger than allowed range");
                    }
                }

                settingsBytes = targetStream.ToBytes();
            }
        }

        private class Target {

            public List<Setting> settingsList;
            public string sName;

            public Target(string sName) {
                this.sName = sName;
                settingsList = new List<Setting>();
            }
        }

        /// <summary>
        /// Returns null on a missing file or directory, malformed XML, or any setting value that
        /// fails to parse. In each case the settings read so far are discarded. Other exceptions,
        /// such as access errors, propagate.
        /// </summary>
        public static DexSettings ReadSettingsFile(string infile) {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            xmlDocument.XmlResolver = null;
            try {
                xmlDocument.Load(infile);
                DexSettings settings = new DexSettings();
                try {
                    // GetElementsByTagName matches descendants at any depth, not just direct
                    // children, and each match adds a new Target.
                    foreach (XmlElement settingsTag in xmlDocument.GetElementsByTagName("dexsettings")) {
                        string product = settingsTag.GetAttribute("product");
                        settings.sProduct = product;
                        foreach (XmlElement targetTag in settingsTag.GetElementsByTagName("target")) {
                            string targetName = targetTag.GetAttribute("name");
                            Target t = new Target(targetName);
                            settings.targetList.Add(t);
                            foreach (XmlElement settingTag in targetTag.GetElementsByTagName("setting")) {
                                string settingName = settingTag.GetAttribute("name");
                                // Only the platform's newline sequence is replaced, so a value
                                // spread over lines reaches the parser with spaces between its
                                // parts.
                                string settingValue = settingTag.InnerText.Replace(Environment.NewLine, " ");
                                Setting s = new Setting(settingName, settingValue);
                                t.settingsList.Add(s);
                            }
                        }
                    }
                    return settings;
                } catch (DexUtilitiesException) {
                    return null;
                }
            } catch (FileNotFoundException) {
                return null;
            } catch (XmlException) {
                return null;
            } catch (DirectoryNotFoundException) {
                return null;
            }
        }

    }
}
