using System.Collections.Generic;
using StructLibrary;

namespace XUtility
{
    /// <summary>
    /// Byte helpers for the frames; bigEndian reverses each field, since BitConverter gives little-endian bytes.
    /// </summary>
    public static class CUtily
    {
        /// <summary>
        /// A copy of count bytes from index, taken off the list when remove is set.
        /// </summary>
        public static byte[] GetBytes(List<byte> buffer, int count, bool remove, bool bigEndian, int index = 0)
        {
            byte[] bytes = buffer.GetRange(index, count).ToArray();
            if (remove)
                buffer.RemoveRange(index, count);
            return bigEndian ? unitity.Reverse(bytes) : bytes;
        }

        public static void PutBytes(List<byte> list, byte[] bytes, bool bigEndian)
        {
            list.AddRange(bigEndian ? unitity.Reverse(bytes) : bytes);
        }

        public static void InsertBytes(List<byte> list, byte[] bytes, bool bigEndian)
        {
            list.InsertRange(0, bigEndian ? unitity.Reverse(bytes) : bytes);
        }

        public static string ToHexString(byte[] bytes)
        {
            return unitity.ToHexString(bytes);
        }
    }
}
