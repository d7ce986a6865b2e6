/*
 * Wraps a host IJvsCallback and forwards each interface call to WrappedCallback unchanged, except
 * Base64Decode, which it handles locally.
 */
using System;
using Solnolia.Common.DataTypes.JetViewSystem;
using System.Text;

namespace Solnolia.JVERCompilerDotNet
{
    public class JvsCallback : IJvsCallback
    {
        /// <summary>
        /// Must be set before any forwarding member is used, because each of them dereferences it.
        /// </summary>
        public IJvsCallback WrappedCallback { get; set; }

        public void SetPlatform(int platformId)
        {
            WrappedCallback.SetPlatform(platformId);
        }

        public string QueryInfo(string query)
        {
            return WrappedCallback.QueryInfo(query);
        }

        public void LogInfo(LogInfoType type, string text, int objectId)
        {
            WrappedCallback.LogInfo(type, text, objectId);
        }

        public string GetCommServiceInfo(CallBackInfo info, string data)
        {
            return WrappedCallback.GetCommServiceInfo(info, data);
        }

        public void SetErrorCount(int errorCount)
        {
            WrappedCallback.SetErrorCount(errorCount);
        }

        public int FindTransparentColor(string imageFilePath)
        {
            return WrappedCallback.FindTransparentColor(imageFilePath);
        }

        public string GetCompilerSettings()
        {
            return WrappedCallback.GetCompilerSettings();
        }

        public void WriteBuildInfo(string text)
        {
            WrappedCallback.WriteBuildInfo(text);
        }

        /// <summary>
        /// Decodes Base64 as UTF-16 little-endian text and trims trailing NULs, returning null for
        /// null or whitespace input. For example, "QQAAAA==" gives bytes 41 00 00 00, which is "A"
        /// plus a NUL, trimmed to "A".
        /// </summary>
        public string Base64Decode(string text)
        {
            var s = String.IsNullOrWhiteSpace(text) ? null : Encoding.Unicode.GetString(System.Convert.FromBase64String(text));
            if (s != null) s = s.TrimEnd('\0');
            return s;
        }

    }
}
