/*
 * Reads Windows registry values and subkey names through direct Advapi32 calls, trying both the
 * 32-bit and 64-bit registry views. GetValue and GetSubKeys open a key with GetKeyHandle, use it
 * and close it, and turn any exception into null or an empty array. RegQueryValue converts raw
 * value bytes into .NET objects according to the registry type. GetSbdPath builds on both: it
 * looks up a named value under a key and, failing that, under its numeric or
 * SketchBookDesigner-prefixed subkeys, highest number first, down to a given depth.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Tools
{
    public static class SbRegistry
    {
        /// <summary>
        /// Predefined hive handles passed to RegOpenKeyEx as parents; they are never closed with
        /// RegCloseKey.
        /// </summary>
        private static readonly IntPtr HKEY_CLASSES_ROOT   = new IntPtr(-2147483648);  // 0x80000000
        private static readonly IntPtr HKEY_CURRENT_USER   = new IntPtr(-2147483647);  // 0x80000001
        private static readonly IntPtr HKEY_LOCAL_MACHINE  = new IntPtr(-2147483646);  // 0x80000002
        private static readonly IntPtr HKEY_USERS          = new IntPtr(-2147483645);  // 0x80000003
        private static readonly IntPtr HKEY_PERFORMANCE_DATA = new IntPtr(-2147483644);  // 0x80000004
        private static readonly IntPtr HKEY_CURRENT_CONFIG = new IntPtr(-2147483643);  // 0x80000005
        private static readonly IntPtr HKEY_DYN_DATA       = new IntPtr(-2147483642);  // 0x80000006

        /// <summary>
        /// GetKeyHandle combines KEY_READ with one of the WOW64 flags to choose the 32-bit or
        /// 64-bit registry view.
        /// </summary>
        private const int KEY_READ = 0x20019;
        private const int KEY_WRITE = 0x20006;
        private const int KEY_QUERY_VALUE = 0x1;
        private const int KEY_SET_VALUE = 0x2;
        private const int KEY_WOW64_64KEY = 0x0100;
        private const int KEY_WOW64_32KEY = 0x0200;

        private const int REG_NONE         = 0;  // No value type
        private const int REG_SZ           = 1;  // Unicode nul terminated string
        private const int REG_EXPAND_SZ    = 2;  // Unicode nul terminated string // (with environment variable references)
        private const int REG_BINARY       = 3;  // Free form binary
        private const int REG_DWORD        = 4;  // 32-bit number
        private const int REG_DWORD_BIG_ENDIAN = 5;  // 32-bit number
        private const int REG_LINK         = 6;  // Symbolic Link (unicode)
        private const int REG_MULTI_SZ     = 7;  // Multiple Unicode strings
        private const int REG_RESOURCE_LIST = 8;  // Resource list in the resource map
        private const int REG_FULL_RESOURCE_DESCRIPTOR = 9;  // Resource list in the hardware description
        private const int REG_RESOURCE_REQUIREMENTS_LIST = 10;
        private const int REG_QWORD        = 11; // 64-bit number

        /// <summary>
        /// Capacity in characters of the subkey name buffer passed to RegEnumKeyW.
        /// </summary>
        private const int BUFFER_MAX = 2048;

        private const int SUCCESS = 0;
        private const int NO_MORE_ENTRIES = 259;

        [DllImport("Advapi32.dll", EntryPoint = "RegOpenKeyExW",
            CharSet = CharSet.Unicode, SetLastError = false)]
        private static extern Int32 RegOpenKeyEx(IntPtr hKey,
              [In] String lpSubKey, Int32 ulOptions, Int32 samDesired,
              out IntPtr phkResult);

        [DllImport("Advapi32.dll", EntryPoint = "RegQueryValueExW",
            CharSet = CharSet.Unicode, SetLastError = false)]
        private static extern Int32 RegQueryValueEx(IntPtr hKey,
              [In] String lpValueName, IntPtr lpReserved, out Int32 lpType,
              [Out] Byte[] lpData, ref Int32 lpcbData);

        [DllImport("advapi32.dll", SetLastError = false,
           CharSet=CharSet.Unicode, EntryPoint = "RegEnumKeyW")]
        static extern int RegEnumKeyW( IntPtr hKey, int index, StringBuilder nameBuffer, int bufferLength );

        [DllImport("advapi32.dll")]
        private static extern int RegCloseKey(IntPtr hKey);

        /// <summary>
        /// A HiveType value outside the switch, such as a cast integer, falls back to
        /// HKEY_LOCAL_MACHINE.
        /// </summary>
        private static IntPtr GetHiveRef( HiveType hive )
        {
            switch(hive)
            {
                case HiveType.Classes:
                    return HKEY_CLASSES_ROOT;
                case HiveType.CurrentConfig:
                    return HKEY_CURRENT_CONFIG;
                case HiveType.CurrentUser:
                    return HKEY_CURRENT_USER;
                case HiveType.DynamicData:
                    return HKEY_DYN_DATA;
                case HiveType.LocalMachine:
                    return HKEY_LOCAL_MACHINE;
                case HiveType.PerfData:
                    return HKEY_PERFORMANCE_DATA;
                case HiveType.Users:
                    return HKEY_USERS;
            }

            return HKEY_LOCAL_MACHINE;
        }

        /// <summary>
        /// Pairs a version number with a name; ToString shows only the version with three decimals,
        /// e.g. 7.5 gives "7.500", with the decimal mark of the current culture.
        /// </summary>
        public class SbpNameContainer
        {
            public double Version { get; set; }
            public string Name { get; set; }

            public override string ToString()
            {
                return Version.ToString("0.000");
            }
        }

        /// <summary>
        /// Returns the string value target at path if it is non-empty; otherwise, while levels is
        /// above 1, searches subkeys recursively. Example with levels 2 and subkeys 7.0, 8.0 and
        /// Other: path is checked, then path\8.0, then path\7.0, each only for its own value; Other
        /// is skipped because it is neither numeric nor SketchBookDesigner-prefixed. Returns null
        /// or empty when nothing is found.
        /// </summary>
        public static string GetSbdPath(
            string path, string target, int levels)
        {
            var result = GetValue(HiveType.LocalMachine, path, target) as string;
            if ( !string.IsNullOrEmpty(result) )
                return result;

            var list = new Dictionary<double, string>();
            var subKeys = GetSubKeys(HiveType.LocalMachine, path);
            foreach (var subKey in subKeys)
            {
                double dVal;
                // A subkey that fails to parse keeps dVal at 0, so a SketchBookDesigner-prefixed
                // name sorts as version 0.
                var parsed = double.TryParse(subKey, out dVal);
                if (parsed || subKey.StartsWith("SketchBookDesigner"))
                {
                    list.Add(dVal, subKey);
                }
            }

            // With levels 1 the search stops at this key; levels of 0 or less are decremented past
            // 1, so the search descends until no matching subkeys remain.
            if (levels == 1)
                return result;

            --levels;
            var orderedSubKeys =
            list.OrderByDescending(
                pair => pair.Key
                    ).Select(
                        pair => pair.Value
                    );

            foreach (var subKey in orderedSubKeys)
            {
                var subPath = path + @"\" + subKey;
                result = GetSbdPath(subPath, target, levels);
                if (!string.IsNullOrEmpty(result))
                    return result;
            }

            return result;
        }

        /// <summary>
        /// Opens, reads and closes the key; a missing key, a missing value or any exception, such
        /// as one for an unsupported value type, yields null.
        /// </summary>
        public static object GetValue(HiveType hive, string keyPath, string value)
        {
            try
            {
                IntPtr hkLocalMachine = GetKeyHandle(hive, keyPath);
                if (hkLocalMachine == IntPtr.Zero)
                    return null;

                object result = RegQueryValue(hkLocalMachine, value);
                RegCloseKey(hkLocalMachine);
                return result;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Enumerates subkey names by increasing index until RegEnumKeyW reports NO_MORE_ENTRIES;
        /// any other failure code skips that index and moves on. Returns an empty array if the key
        /// cannot be opened or an exception occurs.
        /// </summary>
        public static string[] GetSubKeys(HiveType hive, string keyPath)
        {
            try
            {
                List<string> subKeys = new List<string>();
                IntPtr hkLocalMachine = GetKeyHandle(hive, keyPath);
                if (hkLocalMachine == IntPtr.Zero)
                    return new string[0];

                var nameBuffer = new StringBuilder(BUFFER_MAX);
                var result = 0;
                var index = 0;
                do
                {
                    result = RegEnumKeyW(hkLocalMachine, index, nameBuffer, nameBuffer.Capacity);
                    switch(result)
                    {
                        case SUCCESS:
                            subKeys.Add(nameBuffer.ToString());
                            // Resets the length so the shared buffer can be filled again for the
                            // next index.
                            nameBuffer.Length = 0;
                            break;
                        case NO_MORE_ENTRIES:
                            break;
                    }
                    ++index;

                } while (result != NO_MORE_ENTRIES);
                RegCloseKey(hkLocalMachine);

                return subKeys.ToArray();
            }
            catch (Exception)
            {
            }
            return new string[0];
        }

        /// <summary>
        /// Tries the registry view that matches the process first: a 32-bit process (IntPtr.Size 4)
        /// opens the 32-bit view and falls back to the 64-bit view, and a 64-bit process does the
        /// reverse. Returns IntPtr.Zero if both fail; otherwise the caller owns the handle and
        /// closes it with RegCloseKey.
        /// </summary>
        private static IntPtr GetKeyHandle(HiveType hive, string keyPath)
        {
            IntPtr hkey = GetHiveRef(hive);
            IntPtr handle;
            if (IntPtr.Size == 4)
            {
                // Needed to look in Wow6432Node on 64-bit
                if (RegOpenKeyEx(
                    hkey, keyPath,
                    0, KEY_READ | KEY_WOW64_32KEY,
                    out handle) != SUCCESS)
                {
                    if (RegOpenKeyEx(
                        hkey, keyPath,
                        0, KEY_READ | KEY_WOW64_64KEY,
                        out handle) != SUCCESS)
                    {
                        return IntPtr.Zero;
                    }
                }
            }
            else if (RegOpenKeyEx(hkey, keyPath, 0,
                KEY_READ | KEY_WOW64_64KEY, out handle) != SUCCESS)
            {
                if (RegOpenKeyEx(hkey, keyPath,
                    0, KEY_READ | KEY_WOW64_32KEY, out handle) != SUCCESS)
                {
                    return IntPtr.Zero;
                }
            }
            return handle;
        }

        private static Object RegQueryValue(IntPtr key,
            string value)
        {
            return RegQueryValue(key, value, null);
        }

        /// <summary>
        /// Starts with a 65,000-byte buffer and, while the call returns 234, doubles it (65,000,
        /// then 130,000, then 260,000) and retries; the size reported back by the call is replaced
        /// each time by the doubled size.
        /// </summary>
        private static Object RegQueryValue(IntPtr key, String value, Object defaultValue)
        {
            int hresult;
            Int32 type = 0;
            int size = 65 * 1000;
            Int32 size2 = size;
            Byte[] buffer = new Byte[size];
            while ((hresult = RegQueryValueEx(key, value,
                IntPtr.Zero, out type, buffer,
                ref size2)) == 234) // Need more data
            {
                size *= 2;
                size2 = size;
                buffer = new Byte[size];
            }
            // Result 2 returns defaultValue, which is null through the two-argument overload;
            // every other failure throws Win32Exception.
            if (hresult == 0x2)
            {
                return defaultValue;
            }
            if (hresult != SUCCESS)
            {
                throw new Win32Exception(hresult);
            }

            switch (type)
            {
                case REG_NONE:
                case REG_BINARY:
                    return buffer;
                case REG_DWORD:
                    // Little-endian: bytes 01 02 00 00 give 513. The result is a signed int, so
                    // bytes FF FF FF FF give -1.
                    return buffer[0]
                        | ((buffer[1] << 8))
                        | ((buffer[2] << 0x10))
                        | ((buffer[3] << 0x18));
                case REG_DWORD_BIG_ENDIAN:
                    // Same bytes read in reverse order, so 00 00 02 01 give 513.
                    return buffer[3]
                        | ((buffer[2] << 8))
                        | ((buffer[1] << 0x10))
                        | ((buffer[0] << 0x18));
                case REG_QWORD:
                    {
                        // Both halves are built as uint, so the low half is not sign-extended when
                        // combined; a high half of 0x1 and a low half of 0xFFFFFFFF give
                        // 0x1FFFFFFFF.
                        uint ulo = (uint)(buffer[0]
                                | ((buffer[1] << 8))
                                | ((buffer[2] << 0x10))
                                | ((buffer[3] << 0x18)));
                        uint uhi = (uint)(buffer[4]
                                | ((buffer[5] << 8))
                                | ((buffer[6] << 0x10))
                                | ((buffer[7] << 0x18)));
                        return (((long)uhi) << 32) | ulo;
                    }
                case REG_SZ:
                    // size2 bytes include the trailing null, which is trimmed from the string.
                    return Encoding.Unicode.GetString(buffer, 0, size2).TrimEnd('\0');
                case REG_EXPAND_SZ:
                    // References such as %TEMP% are expanded from the current process environment.
                    return Environment.ExpandEnvironmentVariables(
                        Encoding.Unicode.GetString(buffer, 0, size2).TrimEnd('\0'));
                case REG_MULTI_SZ:
                    var arraylist = new System.Collections.Generic.List<string>();
                    string strex = Encoding.Unicode.GetString(buffer, 0, size2);
                    int i = 0;
                    int index;
                    // Collects the strings between nulls and stops at the first empty one, which
                    // marks the end: "a\0b\0\0" gives ["a", "b"].
                    while ((index = strex.IndexOf('\0', i)) > i)
                    {
                        arraylist.Add(strex.Substring(i, index - i));
                        i = index + 1;
                    }
                    return arraylist.ToArray();
                default:
                    // GetValue catches this, so unsupported types such as REG_LINK come back as
                    // null.
                    throw new NotSupportedException();
            }
        }


        /// <summary>
        /// GetHiveRef maps each value n to the handle 0x80000000 + n through a switch, so the
        /// numbers themselves are never used in arithmetic.
        /// </summary>
        public enum HiveType
        {
            Classes = 0,
            CurrentUser = 1,
            LocalMachine = 2,
            Users = 3,
            PerfData = 4,
            CurrentConfig = 5,
            DynamicData = 6,
        }
    }
}
