/*
 * Compares byte arrays by content, so dictionary and hash-set keys match arrays holding the same
 * bytes even when they are different instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quabetix.Dex.BleDriver
{
    public class ByteArrayComparer : IEqualityComparer<byte[]>
    {
        public bool Equals(byte[] left, byte[] right)
        {
            if (left == null || right == null)
            {
                return left == right;
            }
            return left.SequenceEqual(right);
        }
        public int GetHashCode(byte[] key)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            // Byte order is ignored: {1,2} and {2,1} both hash to 3, and Equals then tells them
            // apart.
            return key.Sum(b => b);
        }
    }
}
