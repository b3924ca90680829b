/*
 * Sequential ANSI layout fixes a 256-byte record: four single-byte fields followed by a 252-byte
 * fixed character buffer.
 */
using System.Runtime.InteropServices;

namespace PelnoVo
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    unsafe struct overlayFragment_t
    {
        public byte lineRow;
        public byte lineColumn;
        public byte nChars;
        public byte lineColour;
        public fixed byte lineChr[252];

    };
}
