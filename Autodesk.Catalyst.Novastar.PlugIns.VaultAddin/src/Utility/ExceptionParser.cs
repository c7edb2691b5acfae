using System;
using System.Collections.Generic;
using System.Net;
using System.Web.Services.Protocols;
using System.Xml;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Utility
{
    /// <summary>
    /// The status of a local file against the vault.
    /// </summary>
    public enum FileStatusInVault
    {
        NotInVault,
        UpToDate,
        OutOfDate
    }

    /// <summary>
    /// Turns an exception of one kind into a message for the user.
    /// </summary>
    public interface IExceptionParser
    {
        string GetMessage(Exception exception);
    }

    /// <summary>
    /// The parsers of the add-in by exception type; an exception is read by the parser of its own
    /// type or of the nearest base type that has one.
    /// </summary>
    public class ExceptionParser
    {
        public static readonly ExceptionParser Instance = new ExceptionParser();

        private readonly Dictionary<Type, IExceptionParser> mParsers = new Dictionary<Type, IExceptionParser>();

        private ExceptionParser()
        {
        }

        public void AddParser(Type exceptionType, IExceptionParser parser)
        {
            mParsers[exceptionType] = parser;
        }

        /// <summary>
        /// The message of the exception, or an empty string when no parser reads it.
        /// </summary>
        public string GetMessage(Exception exception)
        {
            for (Type type = exception == null ? null : exception.GetType(); type != null; type = type.BaseType)
            {
                IExceptionParser parser;
                if (mParsers.TryGetValue(type, out parser))
                    return parser.GetMessage(exception) ?? string.Empty;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Reads the error code that the vault server puts in a SOAP fault's detail ("errorcode").
    /// </summary>
    public class SoapExceptionParser : IExceptionParser
    {
        public string GetErrorCode(Exception exception)
        {
            SoapException soapException = exception as SoapException;
            if (soapException == null || soapException.Detail == null)
                return string.Empty;
            XmlNode code = soapException.Detail["errorcode"];
            return code == null ? string.Empty : code.InnerText;
        }

        public string GetMessage(Exception exception)
        {
            string code = GetErrorCode(exception);
            return string.IsNullOrEmpty(code) ? exception.Message : string.Format("Vault server error {0}: {1}", code, exception.Message);
        }
    }

    /// <summary>
    /// The message of a failed connection to the vault server.
    /// </summary>
    public class WebExceptionParser : IExceptionParser
    {
        public string GetMessage(Exception exception)
        {
            return exception.Message;
        }
    }

    /// <summary>
    /// The error code of a vault server's SOAP fault, as text.
    /// </summary>
    public static class VaultExceptionHandler
    {
        public static string GetErrorCodeString(SoapException exception)
        {
            return new SoapExceptionParser().GetErrorCode(exception);
        }
    }

    /// <summary>
    /// The checksum that the vault keeps for a file's contents (their CRC-32), worked out for a
    /// local file.
    /// </summary>
    public static class VaultChecksum
    {
        public static int CalcCRC32(string fileName)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.IO.File.ReadAllBytes(fileName))
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            return unchecked((int)~crc);
        }
    }
}
