/*
 * Static byte-array helpers. One overload joins two arrays end to end, another copies out a slice,
 * and SplitSocketArry cuts an array in two at a byte count and replaces both caller references.
 */
using System;
using System.Net.Sockets;
using System.Linq;
using System.Collections.Concurrent;

namespace Common
{
    public class CommonTool
    {
        /// <summary>
        /// a = [1,2] and b = [3] give a new array [1,2,3]; neither input is changed.
        /// </summary>
        public static byte[] CombineByteArray(byte[] a, byte[] b)
        {
            byte[] c = new byte[a.Length + b.Length];
            Array.Copy(a, 0, c, 0, a.Length);
            Array.Copy(b, 0, c, a.Length, b.Length);
            return c;
        }

        /// <summary>
        /// Needs 0 &lt;= l &lt;= s.Length. For s of 5 bytes and l = 2, t gets the last 3 bytes and
        /// s is replaced by a new array of the first 2.
        /// </summary>
        public static void SplitSocketArry(ref byte[] s, int l, ref byte[] t)
        {                                                               //将前l字节之后的剩余部分赋值给新字节数组
            t = new byte[s.Length - l];
            Array.Copy(s, l, t, 0, t.Length);
            s = s.Take(l).ToArray();                                    //s包数据只取前l字节
        }

        public static byte[] CombineByteArray(byte[] a, int startIndex, int length)
        {
            byte[] c = new byte[length];
            Array.Copy(a, startIndex, c, 0, length);
            return c;
        }
    }
}
