/*
 * Passes an ANSI copy of a file name and two 2048-byte unmanaged buffers to the native DLL_Test0
 * export. It frees all three in a finally block, shows a Success or ERROR message box, and returns
 * the native code.
 */
using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace TestRvConverter;

// ReSharper disable once IdentifierTypo
public static class TestSC
{
    private const string AssemblyName = "RvConverterDLL.dll";
    private const CallingConvention TargetCallingConvention = CallingConvention.StdCall;
    private const CharSet TargetCharSet = CharSet.Ansi;

    [DllImport(AssemblyName,
        EntryPoint = "DLL_Test0",
        CallingConvention = TargetCallingConvention,
        CharSet = TargetCharSet,
        ExactSpelling = false)]
    private static extern int DLL_Test0(IntPtr fileName, IntPtr steps, IntPtr layers);

    public static int Test1(string fileName)
    {
        var pFileName = Marshal.StringToHGlobalAnsi(fileName);
        // Both buffers are uninitialized and are freed before anything reads them, so any data the
        // native call writes there is discarded.
        var steps = Marshal.AllocHGlobal(2048);
        var layers = Marshal.AllocHGlobal(2048);

        var rtn = 0;
        try
        {
            rtn = DLL_Test0(pFileName, steps, layers);
        }
        finally
        {
            // These frees also run when the native call throws; the exception then propagates and
            // no message box is shown.
            Marshal.FreeHGlobal(pFileName);
            Marshal.FreeHGlobal(steps);
            Marshal.FreeHGlobal(layers);
        }

        // Only rcSuccess counts as success; any other code shows ERROR but is still returned.
        if (rtn == (int)TReturnCode.rcSuccess)
            System.Windows.Forms.MessageBox.Show("Success");
        else
            System.Windows.Forms.MessageBox.Show("ERROR");

        return rtn;
    }
}
