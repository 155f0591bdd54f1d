/*
 * Cuts a string at its first null character; a string without one comes back unchanged.
 */
using System;

namespace uEye.Interface {
    static class Helper {
        public static string TrimNullTerminator(String s) {
            var indx = s.IndexOf('\0');
            if (indx >= 0) {
                s = s.Substring(0, indx);
            }
            return s;
        }
    }
}
