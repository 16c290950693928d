/*
 * Orders strings naturally by splitting each into alternating runs of digits and non-digits and
 * comparing the runs pairwise. Digit runs are compared by numeric value and other runs with
 * string.CompareTo, so "file2" sorts before "file10". Null sorts before any string.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

namespace UniversalLib
{
    public class AlphanumComparator : IComparer<string>
    {
        public int Compare(string s1, string s2)
        {
            if (s1 == null)
                return s2 == null ? 0 : -1;

            if (s2 == null)
                return 1;

            int len1 = s1.Length;
            int len2 = s2.Length;
            int marker1 = 0;
            int marker2 = 0;

            // Each pass takes the next run from both strings and compares just those two runs.
            while (marker1 < len1 && marker2 < len2)
            {
                char ch1 = s1[marker1];
                char ch2 = s2[marker2];
                char[] space1 = new char[len1];
                int loc1 = 0;
                char[] space2 = new char[len2];
                int loc2 = 0;

                do
                {
                    space1[loc1++] = ch1;
                    marker1++;

                    if (marker1 >= len1)
                        break;

                    ch1 = s1[marker1];
                }
                while (Char.IsDigit(ch1) == Char.IsDigit(space1[0]));

                do
                {
                    space2[loc2++] = ch2;
                    marker2++;

                    if (marker2 >= len2)
                        break;

                    ch2 = s2[marker2];
                }
                while (Char.IsDigit(ch2) == Char.IsDigit(space2[0]));

                var str1 = new string(space1);
                var str2 = new string(space2);

                int result;

                if (Char.IsDigit(space1[0]) && Char.IsDigit(space2[0]))
                {
                    // BigInteger lets runs longer than long's range compare without overflow;
                    // "007" and "7" are equal here, and the loop moves on to the next runs.
                    BigInteger thisNumericChunk = BigInteger.Parse(str1);
                    BigInteger thatNumericChunk = BigInteger.Parse(str2);

                    result = thisNumericChunk.CompareTo(thatNumericChunk);
                }
                else
                {
                    result = str1.CompareTo(str2);
                }
                if (result != 0)
                    return result;
            }

            // When every compared run is equal, length decides: "a1" against "a1b" gives 2 - 3 =
            // -1.
            return len1 - len2;
        }
    }
}
