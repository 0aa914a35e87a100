/*
 * Colour helpers turn fixed hex strings into Unity colours, one of them picked at random.
 * DotNetUtility gathers independent .NET helpers: a reflection pass that logs null fields marked
 * CheckNull, a DNS lookup returning the first IPv4 or IPv6 address, and a host and port splitter.
 * It also has enum, int and float parsers that return a caller-given default instead of throwing.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;

using Framework.Manager.Log;

namespace Framework.Core
{
    public class Utility
    {
        public static string[] PasteltoneHexColorPack = new string[] { "#ffe8ff", "#e8e8ff", "#cfffcf" };

        public static Color GetRandomColor()
        {
            // The int overload of Random.Range excludes its upper bound, so Length itself is never
            // picked.
            int index = UnityEngine.Random.Range(Common.Define.DefineLib.ZERO, PasteltoneHexColorPack.Length);
            return HexToColor(PasteltoneHexColorPack[index], 1f);
        }

        /// <summary>
        /// Takes six hex digits with an optional leading '#': #ffe8ff yields r 255/255 = 1, g
        /// 232/255 ≈ 0.91 and b 1. Anything after the sixth digit is ignored, while an empty
        /// string, fewer than six digits or non-hex characters throw.
        /// </summary>
        public static Color HexToColor(string hex, float alpha = 1f)
        {
            hex = hex.Trim();
            if (hex[0] == '#')
            {
                hex = hex.Substring(1);
            }

            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

            return new Color(r / 255f, g / 255f, b / 255f, alpha);
        }
    }

    /// <summary>
    /// Marker only; CheckNullAttribute looks for it on fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    class CheckNull : Attribute
    {
    }

    /// <summary>
    /// .Net 유틸리티 클래스
    /// </summary>
    public static class DotNetUtility
    {
        /// <summary>
        /// CheckNull Attribute 체크
        /// </summary>
        /// <param name="target"></param>
        public static void CheckNullAttribute(object target, string prefabName = "")
        {
            Type type = target.GetType();

            // GetFields() with no flags returns public fields only, so a marked private field is
            // never checked.
            FieldInfo[] finfo = type.GetFields();
            foreach (var item in finfo)
            {
                var attrs = Attribute.GetCustomAttributes(item);
                foreach (var attr in attrs)
                {
                    if (attr.GetType() == typeof(CheckNull))
                    {
                        object value = item.GetValue(target);
                        // The Equals(null) test also catches unassigned or destroyed Unity
                        // objects, which are not plain null references but report equality with
                        // null.
                        if (value == null || value.Equals(null))
                        {
                            // Problems are only logged, never thrown, and checking continues with
                            // the next field.
                            if (string.IsNullOrEmpty(prefabName))
                            {
                                LogManager.LogError("[CheckNull] {0} is null in type ({1})", item.Name, type.ToString());
                            }
                            else
                            {
                                LogManager.LogError("[CheckNull] {0} is null in prefab ({1})", item.Name, prefabName);
                            }
                        }
                    }
                }
            }
        }

        public static bool GetIpAddress(string hostName, out string ip)
        {
            IPHostEntry ipHostEntry;
            try
            {
                // Any resolver failure is logged and reported as false with an empty ip.
                ipHostEntry = Dns.GetHostEntry(hostName);
            }
            catch (Exception e)
            {
                ip = string.Empty;
                LogManager.LogException(e);
                return false;
            }
            foreach (var address in ipHostEntry.AddressList)
            {
                // Takes the first address of either family in resolver order, so an IPv6 address
                // is chosen when it is listed before any IPv4 one.
                if ((address.AddressFamily == AddressFamily.InterNetwork) || (address.AddressFamily == AddressFamily.InterNetworkV6))
                {
                    ip = address.ToString();
                    return true;
                }
            }

            LogManager.LogError("DotNetUtility.GetIpAddress() => not found valid ip.. {0}", hostName);

            ip = string.Empty;

            return false;
        }

        public static bool ParseServerUrl(string url, out string hostName, out ushort port)
        {
            hostName = string.Empty;
            port = 0;

            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            int index = url.LastIndexOf(':');
            if (index <= 0 || index >= url.Length)
            {
                return false;
            }

            string hostPart = url.Substring(0, index).Trim();
            if (string.IsNullOrEmpty(hostPart))
            {
                return false;
            }

            int parsedValue;
            string strPort = url.Substring(index + 1);
            int tempIndex = strPort.IndexOf('/');
            // Only text before the first '/' is kept as the port; a slash right after the colon is
            // left in place and parsing then fails.
            if (tempIndex > 0)
            {
                strPort = strPort.Substring(0, tempIndex);
            }
            if (false == Int32.TryParse(strPort, out parsedValue))
            {
                return false;
            }
            hostName = hostPart;
            // Out-of-range numbers wrap in the default unchecked cast, so 70000 becomes 4464 and
            // -1 becomes 65535.
            port = (ushort)parsedValue;

            return true;
        }

        /// <summary>
        /// Enum 타입을 값(string)으로 검색 할수 있는지 체크하는 함수
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="find_value"></param>
        /// <returns></returns>
        public static bool IsDefinedEnum<T> (string find_value) where T : IConvertible
        {
            bool result = false;
            try
            {
                // IsDefined throws for a null string or a T that is not an enum, and both cases
                // end up as false; it matches member names exactly, so text in another letter case
                // or a numeric string is not found.
                result = Enum.IsDefined(typeof(T), find_value);
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// 문자열 파싱 하여 Enum 형태로 반환
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parseString"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T ParseEnum<T>(string parseString, T defaultValue) where T : IConvertible
        {
            T result = defaultValue;
            // Only exact member names pass the check, so numeric or differently cased text returns
            // defaultValue.
            if (IsDefinedEnum<T>(parseString))
            {
                try
                {
                    result = (T)Enum.Parse(typeof(T), parseString);
                }
                catch
                {
                }
            }
            return result;
        }

        public static int ParseInt(string inputValue, int defaultValue)
        {
            int result = defaultValue;
            if (string.IsNullOrEmpty(inputValue) == false)
            {
                try
                {
                    // int.Parse follows the current culture; format errors and overflow both fall
                    // back to defaultValue.
                    result = int.Parse(inputValue);
                }
                catch (Exception)
                {
                }
            }
            return result;
        }

        public static float ParseFloat(string inputValue, float defaultValue)
        {
            float result = defaultValue;
            if (string.IsNullOrEmpty(inputValue) == false)
            {
                try
                {
                    // Read with the invariant culture, so '.' is the decimal point on every device.
                    result = float.Parse(inputValue, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }
            return result;
        }
    }
}
