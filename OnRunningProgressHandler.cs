/*
 * Defines a callback signature that takes two bytes by reference and two native pointers.
 */
using System;

namespace TestRvConverter
{
    /// <summary>
    /// Because both bytes are passed by ref, any value the handler assigns is seen by the caller.
    /// </summary>
    public delegate void OnRunningProgressHandler(ref byte mainPercent, ref byte childPercent, IntPtr mainTask, IntPtr childTask);
}
