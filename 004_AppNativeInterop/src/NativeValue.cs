/*
 * Defines a 4-byte native struct whose pointer-based copy and reset calls forward to Module1.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace App.NativeInterop
{
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct NativeValue
    {
        [SpecialName]
        public static unsafe void CopyFrom(NativeValue* c, NativeValue* h) { Module1.ug(c, h); }

        [SpecialName]
        public static unsafe void Reset(NativeValue* c) { Module1.um(c); }
    }
}
