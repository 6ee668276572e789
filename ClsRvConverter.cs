/*
 * Wraps a native library behind static methods that take and return managed values. Each wrapper
 * copies its string arguments into unmanaged UTF-16 buffers and calls the matching import. It then
 * reports the return code through a message box and frees the buffers it allocated. Some wrappers
 * show the box only on failure, some on every call and a few never. Most return true only for
 * rcSuccess, while the two resolution converters hand back the raw code. List results come back
 * through fixed-size buffers that are read as ANSI text and split on commas into an OdbStepLayers,
 * while image, view and coordinate routines write their results straight into the caller's ref
 * variables.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;

namespace TestRvConverter
{
	/// <summary>
	/// All members are static and the class keeps no managed state between calls. Every public
	/// static method makes one synchronous call into the native library, so anything remembered
	/// between calls is kept on the native side.
	/// </summary>
	public static class ClsRvConverter
	{
        /// <summary>
        /// This is the size in bytes of every output string buffer the library fills: 8 * 1024 =
        /// 8192 bytes, which holds at most 8191 ANSI characters plus the terminating zero. The
        /// length is never passed to the library, so any list it writes back has to fit in that
        /// space. Each buffer starts as an empty string, so one that the library leaves unwritten,
        /// as on a failed call, reads as empty.
        /// </summary>
        private const int cMaxAllocateStringSize = 8 * 1024;
        /// <summary>
        /// Zero pointer handed to Marshal.PtrToStringAnsi in GetOdb_RelatedDrillLayers. That call
        /// returns null for IntPtr.Zero, which OdbStepLayers turns into an empty step list.
        /// </summary>
        static readonly IntPtr nil  = IntPtr.Zero;
        /// <summary>
        /// Marker put before every outgoing string. A path such as C:\jobs\a.tgz reaches the
        /// library as ~C:\jobs\a.tgz, and an empty argument arrives as the single character ~
        /// followed by the terminator.
        /// </summary>
        private const char cWideChar = '~';
        /// <summary>
        /// The runtime resolves this name through the normal DLL search the first time any import
        /// below is called. If the library is not found, that first call throws
        /// DllNotFoundException instead of returning a code.
        /// </summary>
        private const string AssemblyName = "RvConverterDLL.dll";
        /// <summary>
        /// Must match how the native exports were built. In a 32-bit process a mismatch leaves the
        /// stack unbalanced after each call; a 64-bit process has one convention and ignores this
        /// value.
        /// </summary>
        private const CallingConvention TargetCallingConvention = CallingConvention.StdCall;
        /// <summary>
        /// Imports that leave CharSet out get Ansi anyway, as it is the C# default, so adding or
        /// removing it on an import changes nothing while its parameters stay IntPtr.
        /// </summary>
        private const CharSet           TargetCharSet           = CharSet.Ansi;

		/// <summary>
		/// Bool parameters in these imports are marshalled by default as 4-byte Win32 BOOL values,
		/// so the native side has to declare showForm and the other flags below that way.
		/// </summary>
		[DllImport(AssemblyName, CharSet= TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_VectImportExport(IntPtr inputArgs, IntPtr outArgs, bool showForm);
        /// <summary>
        /// Sends both argument strings and showForm, then shows the text for the return code
        /// whatever the outcome. It frees the two buffers and reports true only for rcSuccess.
        /// MessageBox.Show blocks until the box is closed, so this method does not return until the
        /// user answers it.
        /// </summary>
        public static bool VectorImportExport(string inputArgs, string outArgs, bool showForm = true)
        {
            // Every string handed to the library goes over as a UTF-16 buffer whose first
            // character is cWideChar. This holds even where an import sets TargetCharSet (Ansi), because
            // the parameters are IntPtr and that setting does not apply to them. Dropping the
            // prefix, or switching to StringToHGlobalAnsi, changes what the native side receives.
            IntPtr aInputArgs = Marshal.StringToHGlobalUni(cWideChar + inputArgs);
            IntPtr aOutArgs   = Marshal.StringToHGlobalUni(cWideChar + outArgs);
            
			TReturnCode rc = DLL_VectImportExport(aInputArgs, aOutArgs, showForm);
            MessageBox.Show(sReturnCode.Str(rc));

            // Freed only after the call has returned and the message has been shown, because the
            // library reads these buffers during the call. Each StringToHGlobalUni allocation
            // needs exactly one FreeHGlobal.
            Marshal.FreeHGlobal(aInputArgs);
            Marshal.FreeHGlobal(aOutArgs);
            return (rc == TReturnCode.rcSuccess);
        }
        /// <summary>
        /// Holds the two comma-separated lists that the layer queries return, split into separate
        /// entries. Both lists are built once in the constructor and never replaced.
        /// </summary>
        public class OdbStepLayers
        {
            private readonly List<string> m_layers;
            private readonly List<string> m_steps;

            public OdbStepLayers(string steps, string layers)
            {
                // A null steps string gives an empty list. Otherwise the text is split on commas
                // with nothing trimmed or dropped: "pcb,panel" gives two entries, "" gives one
                // empty entry, and "top, bot" keeps the leading space in " bot".
                m_steps = steps == null ? new List<string>() : new List<string>(steps.Split(new []{','}));
                // Layers has no null check. Every caller in this class passes text read from an
                // allocated buffer, which is never null, so an unwritten buffer gives a list
                // holding one empty string rather than an empty list.
                m_layers = new List<string>(layers.Split(new[] {','}));
            }

            /// <summary>
            /// Returns the live list, not a copy. A caller that adds or removes entries changes
            /// this object for everyone who holds it.
            /// </summary>
            public List<string> Layers
            {
                get { return m_layers; }
            }

            public List<string> Steps
            {
                get { return m_steps; }
            }
        }

        /// <summary>
        /// The third pointer is an output buffer that the library writes a layer list into; the
        /// first two are inputs it only reads.
        /// </summary>
        [DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetOdb_RelatedDrillLayers(IntPtr sOdbDirOrTgzFileNam, IntPtr sAtLayer, IntPtr sRelatedDrillLayers);

		
		/// <summary>
		/// Asks DLL_GetOdb_RelatedDrillLayers for the layers related to sAtLayer in the given job
		/// and reads the answer from a fixed buffer after the call. No step buffer is passed, so
		/// Steps on the result is always empty. A result is returned whatever the code; its Layers
		/// holds whatever the buffer contains, which is one empty entry if the library left the
		/// buffer untouched.
		/// </summary>
		public static OdbStepLayers GetOdb_RelatedDrillLayers(string sOdbDirOrTgzFileNam, string sAtLayer)
		{
			IntPtr aOdbDirOrTgzFileNam = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileNam);
			IntPtr aAtLayer = Marshal.StringToHGlobalUni(cWideChar + sAtLayer);
			IntPtr aRelatedDrillLayers = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			// AllocHGlobal leaves memory uninitialised, so the first byte is set to zero. Without
			// it, a buffer the library never writes would be read as garbage up to the next stray
			// zero byte.
			Marshal.WriteByte(aRelatedDrillLayers, 0);
			TReturnCode rc;

			rc = DLL_GetOdb_RelatedDrillLayers(aOdbDirOrTgzFileNam, aAtLayer, aRelatedDrillLayers);
			
			// Success raises no message; only the failure branches below talk to the user.
			if (rc == TReturnCode.rcSuccess)
			{
               
			}
			else if (rc == TReturnCode.rcFail)
			{
				// On rcFail the input path is checked on the managed side. If a file or a folder
				// exists there, the message names the path as a possible non-ODB input; only a
				// path that does not exist gets the generic text for the code.
				if (File.Exists(sOdbDirOrTgzFileNam))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
				else if (Directory.Exists(sOdbDirOrTgzFileNam))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			// Read before the buffers are freed below. PtrToStringAnsi copies the bytes up to the
			// first zero into a new managed string, so the result stays usable after FreeHGlobal.
			var retval = new OdbStepLayers(Marshal.PtrToStringAnsi(nil) , Marshal.PtrToStringAnsi(aRelatedDrillLayers));

			// The three allocations can be freed in any order, because none is needed once the
			// strings have been copied out.
			Marshal.FreeHGlobal(aRelatedDrillLayers);
			Marshal.FreeHGlobal(aAtLayer);
			Marshal.FreeHGlobal(aOdbDirOrTgzFileNam);
			
			return retval;
		}

        [DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetOdbStepLayers(IntPtr sOdbDirOrTgzFileNam, IntPtr steps, IntPtr layers);

		
		/// <summary>
		/// Returns both the step list and the layer list of a job, each read from its own 8192-byte
		/// buffer. Message and cleanup rules match GetOdb_RelatedDrillLayers, and a result is
		/// returned whatever the code.
		/// </summary>
		public static OdbStepLayers GetOdbStepLayers(string sOdbDirOrTgzFileNam)
		{
			IntPtr aOdbDirOrTgzFileNam = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileNam);
			IntPtr steps = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			IntPtr layers = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			// Both buffers are zeroed, so either list the library leaves unwritten comes back as a
			// single empty entry.
			Marshal.WriteByte(steps, 0);
			Marshal.WriteByte(layers, 0);
			TReturnCode rc;

			rc = DLL_GetOdbStepLayers(aOdbDirOrTgzFileNam, steps, layers);
			
			if (rc == TReturnCode.rcSuccess)
			{
               
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileNam))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
				else if (Directory.Exists(sOdbDirOrTgzFileNam))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
            // Each side is split on its own, so if the library fills only the layer buffer, Steps
            // holds one empty entry.
            var retval = new OdbStepLayers(Marshal.PtrToStringAnsi(steps), Marshal.PtrToStringAnsi(layers));

			Marshal.FreeHGlobal(steps);
			Marshal.FreeHGlobal(layers);
			Marshal.FreeHGlobal(aOdbDirOrTgzFileNam);

            return retval;
		}

        [DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetOdbStepLayersA(IntPtr sOdbDirOrTgzFileName, IntPtr steps, IntPtr layers, bool blGetTopStepAndInheritedChildStepsOnly, IntPtr atTopStepName);

		
		/// <summary>
		/// Works like GetOdbStepLayers with two extra inputs passed through unchanged: the bool
		/// goes over as a 4-byte BOOL and atTopStepName as a prefixed UTF-16 buffer. With the
		/// defaults, the library receives false and a buffer holding only the marker.
		/// </summary>
		public static OdbStepLayers GetOdbStepLayersA(string sOdbDirOrTgzFileName, bool blGetTopStepAndInheritedChildStepsOnly = false, string atTopStepName = "")
		{
			IntPtr aOdbDirOrTgzFileName = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			// Allocated even for the default empty name, so the library always gets a non-zero
			// pointer here.
			IntPtr atTopStepNameBuf     = Marshal.StringToHGlobalUni(cWideChar + atTopStepName);
			IntPtr steps  = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			IntPtr layers = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			Marshal.WriteByte(steps, 0);
			Marshal.WriteByte(layers, 0);
			TReturnCode rc;

			rc = DLL_GetOdbStepLayersA(aOdbDirOrTgzFileName, steps, layers, blGetTopStepAndInheritedChildStepsOnly, atTopStepNameBuf);
			
			if (rc == TReturnCode.rcSuccess)
			{
               
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
            var retval = new OdbStepLayers(Marshal.PtrToStringAnsi(steps) , Marshal.PtrToStringAnsi(layers));

			Marshal.FreeHGlobal(steps);
			Marshal.FreeHGlobal(layers);
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			// The extra name buffer needs its own free: this method allocates four blocks and
			// releases each one once.
			Marshal.FreeHGlobal(atTopStepNameBuf);

            return retval;
		}

        [DllImport(AssemblyName, CallingConvention= TargetCallingConvention)]
		static extern TReturnCode DLL_GetOdbTopStepsLayers(IntPtr sOdbDirOrTgzFileNam, IntPtr steps, IntPtr layers);

		
		/// <summary>
		/// Uses the same buffer handling as GetOdbStepLayers but calls DLL_GetOdbTopStepsLayers,
		/// and takes no step name.
		/// </summary>
		public static OdbStepLayers GetOdbTopStepsLayers(string sOdbDirOrTgzFileNam)
		{
			IntPtr aOdbDirOrTgzFileNam = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileNam);
			IntPtr steps = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			IntPtr layers = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			Marshal.WriteByte(steps, 0);
			Marshal.WriteByte(layers, 0);
			TReturnCode rc;

			rc = DLL_GetOdbTopStepsLayers(aOdbDirOrTgzFileNam, steps, layers);
			
			if (rc == TReturnCode.rcSuccess)
			{
               
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileNam))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
				else if (Directory.Exists(sOdbDirOrTgzFileNam))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
            var retval = new OdbStepLayers(Marshal.PtrToStringAnsi(steps), Marshal.PtrToStringAnsi(layers));

			Marshal.FreeHGlobal(steps);
			Marshal.FreeHGlobal(layers);
			Marshal.FreeHGlobal(aOdbDirOrTgzFileNam);

            return retval;
		}

        [DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetOdbBottomStepsLayers(IntPtr sOdbDirOrTgzFileName, IntPtr steps, IntPtr layers, IntPtr atTopStepName);

		
		/// <summary>
		/// Takes an optional atTopStepName, which is sent as a prefixed buffer even when empty.
		/// Steps and layers come back from DLL_GetOdbBottomStepsLayers under the same message and
		/// cleanup rules.
		/// </summary>
		public static OdbStepLayers GetOdbBottomStepsLayers(string sOdbDirOrTgzFileName, string atTopStepName = "")
		{
			IntPtr aOdbDirOrTgzFileName = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr atTopStepNameBuf     = Marshal.StringToHGlobalUni(cWideChar + atTopStepName);
			IntPtr steps  = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			IntPtr layers = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			Marshal.WriteByte(steps, 0);
			Marshal.WriteByte(layers, 0);
			TReturnCode rc;

			rc = DLL_GetOdbBottomStepsLayers(aOdbDirOrTgzFileName, steps, layers, atTopStepNameBuf);
			
			if (rc == TReturnCode.rcSuccess)
			{
               
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
            var retval = new OdbStepLayers(Marshal.PtrToStringAnsi(steps) , Marshal.PtrToStringAnsi(layers));

			Marshal.FreeHGlobal(steps);
			Marshal.FreeHGlobal(layers);
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(atTopStepNameBuf);

            return retval;
		}

        [DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetOdbIndependentStepsLayers(IntPtr sOdbDirOrTgzFileNam, IntPtr steps, IntPtr layers);

		
		/// <summary>
		/// Follows the same pattern with DLL_GetOdbIndependentStepsLayers: one input path, two
		/// zeroed 8192-byte output buffers, and a result returned whatever the code.
		/// </summary>
		public static OdbStepLayers GetOdbIndependentStepsLayers(string sOdbDirOrTgzFileNam)
		{
			IntPtr aOdbDirOrTgzFileNam = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileNam);
			IntPtr steps = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			IntPtr layers = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			Marshal.WriteByte(steps, 0);
			Marshal.WriteByte(layers, 0);
			TReturnCode rc;

			rc = DLL_GetOdbIndependentStepsLayers(aOdbDirOrTgzFileNam, steps, layers);
			
			if (rc == TReturnCode.rcSuccess)
			{
               
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileNam))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
				else if (Directory.Exists(sOdbDirOrTgzFileNam))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
            var retval = new OdbStepLayers(Marshal.PtrToStringAnsi(steps) , Marshal.PtrToStringAnsi(layers));

			Marshal.FreeHGlobal(steps);
			Marshal.FreeHGlobal(layers);
			Marshal.FreeHGlobal(aOdbDirOrTgzFileNam);

            return retval;
		}

        [DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_CleanUnZipBuffer(IntPtr pUnzipFolder);

		
		/// <summary>
		/// Passes the folder to the library and shows the text for the return code on every call,
		/// success included. The ref parameter is never assigned, so the caller's string is
		/// unchanged afterwards.
		/// </summary>
		public static bool CleanUnZipBuffer(ref string sUnZipFolder)
		{
			IntPtr aUnzipFolder = Marshal.StringToHGlobalUni(cWideChar + sUnZipFolder);
			TReturnCode rc;

			rc = DLL_CleanUnZipBuffer(aUnzipFolder);
			MessageBox.Show(sReturnCode.Str(rc));
			Marshal.FreeHGlobal(aUnzipFolder);
			return (rc == TReturnCode.rcSuccess);

		}

        [DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_UnZipTgzFile(IntPtr sTgzFileName, IntPtr pUnzipFolder, IntPtr pReturnOdbFolder);

		
		
		/// <summary>
		/// This overload of CleanUnZipBuffer calls DLL_UnZipTgzFile. Only sReturnOdbFolder is
		/// assigned: it receives the text the library wrote into a zeroed 8192-byte buffer, or an
		/// empty string if nothing was written. The other two ref strings are only read, and the
		/// result text is shown on every call.
		/// </summary>
		public static bool CleanUnZipBuffer(ref string sTgzFileName, ref string sUnZipFolder, ref string sReturnOdbFolder)
		{
			IntPtr aTgzFileName     = Marshal.StringToHGlobalUni(cWideChar + sTgzFileName);
			IntPtr aUnzipFolder     = Marshal.StringToHGlobalUni(cWideChar + sUnZipFolder);
			IntPtr aReturnOdbFolder = Marshal.AllocHGlobal(cMaxAllocateStringSize);
			Marshal.WriteByte(aReturnOdbFolder, 0);

			TReturnCode rc;

			rc = DLL_UnZipTgzFile(aTgzFileName, aUnzipFolder, aReturnOdbFolder);
			MessageBox.Show(sReturnCode.Str(rc));
			// Copied out before the buffer is freed below; reading it after FreeHGlobal would
			// touch released memory.
			sReturnOdbFolder = Marshal.PtrToStringAnsi(aReturnOdbFolder);
			Marshal.FreeHGlobal(aTgzFileName);
			Marshal.FreeHGlobal(aUnzipFolder);
			Marshal.FreeHGlobal(aReturnOdbFolder);
			return (rc == TReturnCode.rcSuccess);
		}

		/// <summary>
		/// The defaults on this import, uMM and true, apply only when a call leaves them out; the
		/// wrapper below always passes both explicitly.
		/// </summary>
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetOdbStepMinMax(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, 
		                                               ref double stepMinX, ref double stepMinY, ref double stepMaxX, ref double stepMaxY, 
		                                               TValueUnit valueUnit = TValueUnit.uMM, bool inStepProfileMinMax = true);
		
		/// <summary>
		/// Fills the four ref doubles with the bounds the library returns for the step, and returns
		/// true only for rcSuccess. The doubles are not reset before the call, so on failure they
		/// hold whatever they contained after it.
		/// </summary>
		public static bool GetOdbStepMinMax(string sOdbDirOrTgzFileName, string sStepName,
		                                    ref double stepMinX, ref double stepMinY, ref double stepMaxX, ref double stepMaxY)
		{
			IntPtr aOdbDirOrTgzFileName = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr aStepName            = Marshal.StringToHGlobalUni(cWideChar + sStepName);
			
			TReturnCode rc;

			// The unit and the trailing flag are fixed to uMM and true; this wrapper gives callers
			// no way to change them.
			rc = DLL_GetOdbStepMinMax(aOdbDirOrTgzFileName, aStepName, ref stepMinX, ref stepMinY, ref stepMaxX, ref stepMaxY, TValueUnit.uMM, true);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				// Uses the same three-way choice as the layer queries: an existing file or folder
				// gets the ODB wording, and a missing path gets the generic text.
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			// Only the two name buffers need freeing; the runtime marshals the ref doubles itself
			// and they need no cleanup.
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(aStepName);
			
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetOdbStepLayerMinMax(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sLayerName, 
		                                               ref double stepMinX, ref double stepMinY, ref double stepMaxX, ref double stepMaxY,
		                                               TValueUnit valueUnit = TValueUnit.uMM);
		
		/// <summary>
		/// Adds a layer name to the step bounds query. The bounds come back in the same four ref
		/// doubles, with uMM fixed as the unit.
		/// </summary>
		public static bool GetOdbStepLayerMinMax(string sOdbDirOrTgzFileName, string sStepName, string sLayerName,
		                                    ref double stepMinX, ref double stepMinY, ref double stepMaxX, ref double stepMaxY)
		{
			IntPtr aOdbDirOrTgzFileName = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr aStepName            = Marshal.StringToHGlobalUni(cWideChar + sStepName);
			IntPtr aLayerName           = Marshal.StringToHGlobalUni(cWideChar + sLayerName);
			
			TReturnCode rc;

			rc = DLL_GetOdbStepLayerMinMax(aOdbDirOrTgzFileName, aStepName, aLayerName, ref stepMinX, ref stepMinY, ref stepMaxX, ref stepMaxY, TValueUnit.uMM);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(aStepName);
			Marshal.FreeHGlobal(aLayerName);
			
			return (rc == TReturnCode.rcSuccess);
		}

        [DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetOdbStepRepeatInfo(IntPtr sOdbDirOrTgzFileName, IntPtr sParentStepName, IntPtr sOutputStepRepeatInfoFileName, 
		                                          ref double stepMinX, ref double stepMinY, ref double stepMaxX, ref double stepMaxY, 
		                                          TValueUnit valueUnit = TValueUnit.uMM, bool blExportAllStepRepeatedProfiles = false);
		
		/// <summary>
		/// Sends a parent step name and an output file name, and gets bounds back through the four
		/// ref doubles. The import's last two arguments are fixed to uMM and false.
		/// </summary>
		public static bool GetOdbStepRepeatInfo(string sOdbDirOrTgzFileName, string sParentStepName, string sOutputStepRepeatInfoFileName,
		                                    ref double stepMinX, ref double stepMinY, ref double stepMaxX, ref double stepMaxY)
		{
			IntPtr aOdbDirOrTgzFileName = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr aStepName            = Marshal.StringToHGlobalUni(cWideChar + sParentStepName);
			IntPtr aSpepRptInfoFileName = Marshal.StringToHGlobalUni(cWideChar + sOutputStepRepeatInfoFileName);
			
			TReturnCode rc;

			rc = DLL_GetOdbStepRepeatInfo(aOdbDirOrTgzFileName, aStepName, aSpepRptInfoFileName, ref stepMinX, ref stepMinY, ref stepMaxX, ref stepMaxY, TValueUnit.uMM, false);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(aStepName);
			Marshal.FreeHGlobal(aSpepRptInfoFileName);
			
			return (rc == TReturnCode.rcSuccess);
		}

        [DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_OutputImageFile(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sLyrName, 
		                                            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY, double outputDPI, 
		                                            IntPtr sOutputFullFileName, ref int imagePixelWidth, ref int imagePixelHeight, byte outputBitPerPixel = 8, int threadCount = 1);
		
		/// <summary>
		/// Passes a step, a layer, a min/max box, outputDPI and an output path to
		/// DLL_OutputImageFile. The library reports width and height in pixels through the two ref
		/// ints, and outputBitPerPixel and threadCount are passed through unchanged.
		/// </summary>
		public static bool OutputImageFile(string sOdbDirOrTgzFileName, string sStepName, string sLyrName,
		                                    double stepMinX, double stepMinY, double stepMaxX, double stepMaxY, double outputDPI, string sOutputFullFileName, 
		                                    ref int imagePixelWidth, ref int imagePixelHeight,
		                                    byte outputBitPerPixel = 8, int threadCount = 1)
		{
			IntPtr aOdbDirOrTgzFileName  = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr aStepName             = Marshal.StringToHGlobalUni(cWideChar + sStepName);
			IntPtr aLayerName            = Marshal.StringToHGlobalUni(cWideChar + sLyrName);
			IntPtr aOutputFullFileName   = Marshal.StringToHGlobalUni(cWideChar + sOutputFullFileName);
			
			TReturnCode rc;

			rc = DLL_OutputImageFile(aOdbDirOrTgzFileName, aStepName, aLayerName, stepMinX, stepMinY, stepMaxX, stepMaxY, outputDPI, aOutputFullFileName, ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel, threadCount);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				// Here, and in OutputImageFileA, the file case also names the output folder: for
				// C:\out\a.bmp the message shows C:\out. The folder case keeps the short ODB
				// wording.
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File. Or Output Path({1}) not allowed! ", sOdbDirOrTgzFileName, System.IO.Path.GetDirectoryName(sOutputFullFileName)));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(aStepName);
			Marshal.FreeHGlobal(aLayerName);
			Marshal.FreeHGlobal(aOutputFullFileName);
			return (rc == TReturnCode.rcSuccess);
		}

        [DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_OutputImageFileA(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sLyrName,
                                                            double outputCX_Mm, double outputCY_Mm, double outputWidth_Mm, double outputHeight_Mm, double outputResolution_MmPerPxl,
                                                            IntPtr sOutputFullFileName, ref int imagePixelWidth, ref int imagePixelHeight, byte outputBitPerPixel = 8, int threadCount = 1);
		
        /// <summary>
        /// Works like OutputImageFile, but the area and the resolution are given in millimetres:
        /// four _Mm values and a millimetres-per-pixel step instead of a min/max box and DPI. An
        /// inch is 25.4 mm, so a step of 0.0254 mm per pixel matches 1000 DPI.
        /// </summary>
        public static bool OutputImageFileA(string sOdbDirOrTgzFileName, string sStepName, string sLyrName,
                                            double outputCX_Mm, double outputCY_Mm, double outputWidth_Mm, double outputHeight_Mm, double outputResolution_MmPerPxl,
                                            string sOutputFullFileName,
                                            ref int imagePixelWidth, ref int imagePixelHeight,
                                            byte outputBitPerPixel = 8, int threadCount = 1)
		{
			IntPtr aOdbDirOrTgzFileName  = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr aStepName             = Marshal.StringToHGlobalUni(cWideChar + sStepName);
			IntPtr aLayerName            = Marshal.StringToHGlobalUni(cWideChar + sLyrName);
			IntPtr aOutputFullFileName   = Marshal.StringToHGlobalUni(cWideChar + sOutputFullFileName);
			
			TReturnCode rc;

            rc = DLL_OutputImageFileA(aOdbDirOrTgzFileName, aStepName, aLayerName, 
                                    outputCX_Mm, outputCY_Mm, outputWidth_Mm, outputHeight_Mm, outputResolution_MmPerPxl, 
                                    aOutputFullFileName, ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel, threadCount);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File. Or Output Path({1}) not allowed! ", sOdbDirOrTgzFileName, System.IO.Path.GetDirectoryName(sOutputFullFileName)));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(aStepName);
			Marshal.FreeHGlobal(aLayerName);
			Marshal.FreeHGlobal(aOutputFullFileName);
			return (rc == TReturnCode.rcSuccess);
		}

        [DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_OutputImageFile_SimulateReality(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sLyrName, 
		                                            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY, double outputDPI, 
		                                            IntPtr sOutputFullFileName, ref int imagePixelWidth, ref int imagePixelHeight, byte outputBitPerPixel = 24);
		
		/// <summary>
		/// Calls DLL_OutputImageFile_SimulateReality with the same box, DPI and output path as
		/// OutputImageFile. It defaults to 24 bits per pixel and has no thread count, and on rcFail
		/// its message never mentions the output folder.
		/// </summary>
		public static bool OutputImageFile_SimulateReality(string sOdbDirOrTgzFileName, string sStepName, string sLyrName,
		                                            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY, double outputDPI, string sOutputFullFileName, 
		                                            ref int imagePixelWidth, ref int imagePixelHeight,
		                                            byte outputBitPerPixel = 24)
		{
			IntPtr aOdbDirOrTgzFileName  = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr aStepName             = Marshal.StringToHGlobalUni(cWideChar + sStepName);
			IntPtr aLayerName            = Marshal.StringToHGlobalUni(cWideChar + sLyrName);
			IntPtr aOutputFullFileName   = Marshal.StringToHGlobalUni(cWideChar + sOutputFullFileName);
			
			TReturnCode rc;

			rc = DLL_OutputImageFile_SimulateReality(aOdbDirOrTgzFileName, aStepName, aLayerName, stepMinX, stepMinY, stepMaxX, stepMaxY, outputDPI, aOutputFullFileName, ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(aStepName);
			Marshal.FreeHGlobal(aLayerName);
			Marshal.FreeHGlobal(aOutputFullFileName);
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_OutputImageFile_SimulateRealityA(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, TVectSide atSide,
		                                                               double outputDPI, 
		                                                               IntPtr sOutputFullFileName, ref int imagePixelWidth, ref int imagePixelHeight, byte outputBitPerPixel);
		
		/// <summary>
		/// Takes a TVectSide instead of a layer name and passes no bounding box. outputBitPerPixel
		/// has no default here, so every caller must supply it.
		/// </summary>
		public static bool OutputImageFile_SimulateRealityA(string sOdbDirOrTgzFileName, string sStepName, TVectSide atSide,
		                                                    double outputDPI, string sOutputFullFileName, 
		                                                    ref int imagePixelWidth, ref int imagePixelHeight,
		                                                    byte outputBitPerPixel)
		{
			IntPtr aOdbDirOrTgzFileName  = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr aStepName             = Marshal.StringToHGlobalUni(cWideChar + sStepName);
			IntPtr aOutputFullFileName   = Marshal.StringToHGlobalUni(cWideChar + sOutputFullFileName);
			
			TReturnCode rc;

			rc = DLL_OutputImageFile_SimulateRealityA(aOdbDirOrTgzFileName, aStepName, atSide, outputDPI, aOutputFullFileName, ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(aStepName);
			Marshal.FreeHGlobal(aOutputFullFileName);
			
			return (rc == TReturnCode.rcSuccess);
		}

        [DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_RenderImageInMemory(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sOneLyrName,
		                                            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY, double outputDPI, 
		                                            ref IntPtr pImageStart0, ref int  imageSizeTotalMB, ref int stride_BytesPerRow,
		                                            ref int imagePixelWidth, ref int imagePixelHeight,
		                                            byte outputBitPerPixel = 8, IntPtr sSaveToBmpFileName = default(IntPtr));
		
		
        /// <summary>
        /// Asks the library for an image in memory rather than a file. The pointer to the first
        /// byte, the total size, the row stride and the pixel size all come back through the ref
        /// parameters. This method frees only its own string buffers and leaves the returned image
        /// memory alone. An empty sSaveToBmpFileName still goes over as a one-character buffer, not
        /// as IntPtr.Zero.
        /// </summary>
        public static bool RenderImageInMemory(string sOdbDirOrTgzFileName, string sStepName, string sOneLyrName,
		                                            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY, double outputDPI, 
		                                            ref IntPtr pImageStart0, ref int imageSizeTotalMB, ref int stride_BytesPerRow, 
		                                            ref int imagePixelWidth, ref int imagePixelHeight,
		                                            byte outputBitPerPixel = 8, string sSaveToBmpFileName = "")
		{
			IntPtr aOdbDirOrTgzFileName  = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr aStepName             = Marshal.StringToHGlobalUni(cWideChar + sStepName);
			IntPtr aLayerName            = Marshal.StringToHGlobalUni(cWideChar + sOneLyrName);
			IntPtr aSaveToBmpFileName    = Marshal.StringToHGlobalUni(cWideChar + sSaveToBmpFileName);

			TReturnCode rc;

			rc = DLL_RenderImageInMemory(aOdbDirOrTgzFileName, aStepName, aLayerName, stepMinX, stepMinY, stepMaxX, stepMaxY, outputDPI, ref pImageStart0, ref imageSizeTotalMB, ref stride_BytesPerRow, ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel, aSaveToBmpFileName);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(aStepName);
			Marshal.FreeHGlobal(aLayerName);
			Marshal.FreeHGlobal(aSaveToBmpFileName);
			return (rc == TReturnCode.rcSuccess);
		}

        [DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_RenderImageInMemory_SimulateRealityA(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, TVectSide atSide,
		                                            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY, double outputDPI, 
		                                            ref IntPtr pImageStart0, ref int  imageSizeTotalMB, 
		                                            ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
		                                            byte outputBitPerPixel = 8, IntPtr sSaveToBmpFileName = default(IntPtr));
		
		/// <summary>
		/// Produces the same in-memory output as RenderImageInMemory but selects a TVectSide
		/// instead of one layer name. The returned pointer and sizes arrive through the ref
		/// parameters.
		/// </summary>
		public static bool RenderImageInMemory_SimulateRealityA(string sOdbDirOrTgzFileName, string sStepName, TVectSide atSide,
		                                            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY, double outputDPI, 
		                                            ref IntPtr pImageStart0, ref int  imageSizeTotalMB, 
		                                            ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
		                                            byte outputBitPerPixel = 8, string sSaveToBmpFileName = "")
		{
			IntPtr aOdbDirOrTgzFileName  = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr aStepName             = Marshal.StringToHGlobalUni(cWideChar + sStepName);
			IntPtr aSaveToBmpFileName    = Marshal.StringToHGlobalUni(cWideChar + sSaveToBmpFileName);

			TReturnCode rc;

			rc = DLL_RenderImageInMemory_SimulateRealityA(aOdbDirOrTgzFileName, aStepName, atSide, stepMinX, stepMinY, stepMaxX, stepMaxY, outputDPI, 
			                                              ref pImageStart0, ref imageSizeTotalMB, ref stride_BytesPerRow, ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel, aSaveToBmpFileName);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(aStepName);
			Marshal.FreeHGlobal(aSaveToBmpFileName);
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_Image_Reverse(bool reverseRener);
		
		/// <summary>
		/// Passes one flag to the library. Unlike the path-based wrappers, rcFail is silent and
		/// only other non-success codes show a message, so the false result is the only sign of
		/// rcFail.
		/// </summary>
		public static bool Image_Reverse(bool reverseRener)
		{
			TReturnCode rc;
			
			rc = DLL_Image_Reverse(reverseRener);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_Image_FlipX(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, 
		                                       byte BitPerPixel);
		
		/// <summary>
		/// Works on an existing image given by pointer, stride, width, height and bits per pixel.
		/// stride_BytesPerRow is the byte distance between row starts and can exceed width times
		/// bytes per pixel when rows are padded. There is no output pointer, so the caller keeps
		/// using pImageStart0 afterwards, and as in Image_Reverse, rcFail shows nothing.
		/// </summary>
		public static bool Image_FlipX(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, 
		                              byte BitPerPixel)
		{
			TReturnCode rc;

			rc = DLL_Image_FlipX(pImageStart0, stride_BytesPerRow, imagePixelWidth, imagePixelHeight, BitPerPixel);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_Image_FlipY(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, 
		                                       byte BitPerPixel);
		
		/// <summary>
		/// Has the same contract as Image_FlipX; the two differ only in the import they call.
		/// </summary>
		public static bool Image_FlipY(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, 
		                              byte BitPerPixel)
		{
			TReturnCode rc;
			
			rc = DLL_Image_FlipY(pImageStart0, stride_BytesPerRow, imagePixelWidth, imagePixelHeight, BitPerPixel);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_Image_Rotate(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, 
		                                       byte BitPerPixel, double rotateDegree, 
		                                       ref IntPtr pRotImageStart0, ref int rotStride_BytesPerRow, ref int rotImagePixelWidth, ref int rotImagePixelHeight);
		
		/// <summary>
		/// Returns a second image through the ref parameters: a new pointer plus its stride, width
		/// and height, which may differ from the input's. The input pointer is passed by value and
		/// is not changed by this wrapper.
		/// </summary>
		public static bool Image_Rotate(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, 
		                              byte BitPerPixel, double rotateDegree, 
		                              ref IntPtr pRotImageStart0, ref int rotStride_BytesPerRow, ref int rotImagePixelWidth, ref int rotImagePixelHeight)
		{
			TReturnCode rc;
			
			rc = DLL_Image_Rotate(pImageStart0, stride_BytesPerRow, imagePixelWidth, imagePixelHeight, BitPerPixel, rotateDegree, 
			                      ref pRotImageStart0, ref rotStride_BytesPerRow, ref rotImagePixelWidth, ref rotImagePixelHeight);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_Image_Scale(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, 
		                                       byte BitPerPixel, double scale, 
		                                       ref IntPtr pScaleImageStart0, ref int scaleStride_BytesPerRow, ref int scaleImagePixelWidth, ref int scaleImagePixelHeight);
		
		/// <summary>
		/// Has the same shape as Image_Rotate, with a scale factor instead of an angle. The
		/// pointer, stride, width and height of the scaled image come back through the ref
		/// parameters.
		/// </summary>
		public static bool Image_Scale(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, 
		                              byte BitPerPixel, double scale, 
		                              ref IntPtr pScaleImageStart0, ref int scaleStride_BytesPerRow, ref int scaleImagePixelWidth, ref int scaleImagePixelHeight)
		{
			TReturnCode rc;
			
			rc = DLL_Image_Scale(pImageStart0, stride_BytesPerRow, imagePixelWidth, imagePixelHeight, BitPerPixel, scale, 
			                      ref pScaleImageStart0, ref scaleStride_BytesPerRow, ref scaleImagePixelWidth, ref scaleImagePixelHeight);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_Image_Align4Bytes(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, 
		                                       byte BitPerPixel,  
		                                       ref IntPtr pAlignedImageStart0, ref int alignedImagePixelWidth, ref int alignedStride_BytesPerRow);
		
		/// <summary>
		/// Returns the aligned image's pointer, width and stride through the refs. Here the aligned
		/// width comes before the aligned stride, the reverse of Image_Rotate and Image_Scale, and
		/// no height is returned. With 4-byte rows, 101 pixels at 8 bits per pixel need 101 bytes,
		/// which round up to a 104-byte row.
		/// </summary>
		public static bool Image_Align4Bytes(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, 
		                              byte BitPerPixel,  
		                              ref IntPtr pAlignedImageStart0, ref int alignedImagePixelWidth, ref int alignedStride_BytesPerRow)
		{
			TReturnCode rc;
			
			rc = DLL_Image_Align4Bytes(pImageStart0, stride_BytesPerRow, imagePixelWidth, imagePixelHeight, BitPerPixel, 
			                      ref pAlignedImageStart0, ref alignedImagePixelWidth, ref alignedStride_BytesPerRow);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_LoadImageInMemory(IntPtr sImageFileName, 
                                                        ref IntPtr pImageStart0, ref int  imageSizeTotalMB, 
                                                        ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
                                                        ref byte aBitPerPixel);
		
		/// <summary>
		/// Loads the image named by the path and returns its pointer, total size, stride, width,
		/// height and bits per pixel through the refs. Every non-success code, rcFail included,
		/// shows the generic text for the code.
		/// </summary>
		public static bool LoadImageInMemory(string sImageFileName, 
                                            ref IntPtr pImageStart0, ref int  imageSizeTotalMB, 
                                            ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
                                            ref byte aBitPerPixel)
		{
			IntPtr aImageFileName = Marshal.StringToHGlobalUni(cWideChar + sImageFileName);
			TReturnCode rc;

			rc = DLL_LoadImageInMemory(aImageFileName, ref pImageStart0, ref imageSizeTotalMB, ref stride_BytesPerRow, ref imagePixelWidth, ref imagePixelHeight, ref aBitPerPixel);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aImageFileName);
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_SaveImageFromMemory(IntPtr sImageFileName, 
                                                          IntPtr pImageStart0, int   imageSizeTotalMB, 
                                                          int   stride_BytesPerRow, int   imagePixelWidth, int imagePixelHeight,
                                                          byte  aBitPerPixel);
		
		/// <summary>
		/// Mirrors LoadImageInMemory: the pointer and all sizes go in by value, and only the file
		/// name is converted to a buffer. Any failure shows the generic text.
		/// </summary>
		public static bool SaveImageFromMemory(string sImageFileName, 
                                                IntPtr pImageStart0, int   imageSizeTotalMB, 
                                                int   stride_BytesPerRow, int   imagePixelWidth, int imagePixelHeight,
                                                byte aBitPerPixel)
		{
			IntPtr aImageFileName = Marshal.StringToHGlobalUni(cWideChar + sImageFileName);
			TReturnCode rc;

			rc = DLL_SaveImageFromMemory(aImageFileName, pImageStart0, imageSizeTotalMB, stride_BytesPerRow, imagePixelWidth, imagePixelHeight, aBitPerPixel);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aImageFileName);
			return (rc == TReturnCode.rcSuccess);
		}

        [DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_OutputImageFile_CAD(IntPtr sCadFileName,
                                                            double stepMinX_Mm, double stepMinY_Mm, double stepMaxX_Mm, double stepMaxY_Mm, double outputDPI, 
                                                            IntPtr sOutputFullFileName, ref int imagePixelWidth, ref int imagePixelHeight, 
                                                            byte outputBitPerPixel = 8, int threadCount = 1);
		
		/// <summary>
		/// Takes a CAD input instead of an ODB job, plus a box in millimetres. On rcFail an
		/// existing file or folder is reported as possibly not a CAD file, and the output folder is
		/// not mentioned.
		/// </summary>
		public static bool OutputImageFile_CAD(string sCadFileName,
		                                   double stepMinX_Mm, double stepMinY_Mm, double stepMaxX_Mm, double stepMaxY_Mm, 
                                           double outputDPI, string sOutputFullFileName, 
		                                    ref int imagePixelWidth, ref int imagePixelHeight,
		                                    byte outputBitPerPixel = 8, int threadCount = 1)
		{
			IntPtr aCadFileName          = Marshal.StringToHGlobalUni(cWideChar + sCadFileName);
			IntPtr aOutputFullFileName   = Marshal.StringToHGlobalUni(cWideChar + sOutputFullFileName);
			
			TReturnCode rc;

            rc = DLL_OutputImageFile_CAD(aCadFileName, stepMinX_Mm, stepMinY_Mm, stepMaxX_Mm, stepMaxY_Mm, outputDPI, 
                                                        aOutputFullFileName, ref imagePixelWidth, ref imagePixelHeight, 
			                                            outputBitPerPixel, threadCount);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sCadFileName))
					MessageBox.Show(string.Format("{0} may not be a CAD File.", sCadFileName));
				else if (Directory.Exists(sCadFileName))
					MessageBox.Show(string.Format("{0} may not be a CAD File.", sCadFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aCadFileName);
			Marshal.FreeHGlobal(aOutputFullFileName);
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_RenderImageInMemory_CAD(IntPtr sCadFileName,
                                                            double stepMinX_Mm, double stepMinY_Mm, double stepMaxX_Mm, double stepMaxY_Mm, double outputDPI, 
                                                            ref IntPtr pImageStart0, ref int  imageSizeTotalMB, ref int stride_BytesPerRow, 
                                                            ref int imagePixelWidth, ref int imagePixelHeight,
                                                            byte outputBitPerPixel = 8, IntPtr sSaveToBmpFileName = default(IntPtr));
		
		/// <summary>
		/// In-memory counterpart of OutputImageFile_CAD. The image pointer and sizes come back
		/// through the refs as in RenderImageInMemory, and the empty default save name is still
		/// sent as a real buffer.
		/// </summary>
		public static bool RenderImageInMemory_CAD(string sCadFileName,
                                                            double stepMinX_Mm, double stepMinY_Mm, double stepMaxX_Mm, double stepMaxY_Mm, double outputDPI, 
                                                            ref IntPtr pImageStart0, ref int  imageSizeTotalMB, ref int stride_BytesPerRow, 
                                                            ref int imagePixelWidth, ref int imagePixelHeight,
                                                            byte outputBitPerPixel = 8, string sSaveToBmpFileName = "")
		{
			IntPtr aCadFileName     = Marshal.StringToHGlobalUni(cWideChar + sCadFileName);
			IntPtr aSaveToBmpFileName   = Marshal.StringToHGlobalUni(cWideChar + sSaveToBmpFileName);
			
			TReturnCode rc;

            rc = DLL_RenderImageInMemory_CAD(aCadFileName, 
                                            stepMinX_Mm, stepMinY_Mm, stepMaxX_Mm, stepMaxY_Mm, outputDPI,
                                            ref pImageStart0, ref imageSizeTotalMB, ref stride_BytesPerRow,
                                            ref imagePixelWidth, ref imagePixelHeight,
                                            outputBitPerPixel, aSaveToBmpFileName);
			if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sCadFileName))
					MessageBox.Show(string.Format("{0} may not be a CAD File.", sCadFileName));
				else if (Directory.Exists(sCadFileName))
					MessageBox.Show(string.Format("{0} may not be a CAD File.", sCadFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aCadFileName);
			Marshal.FreeHGlobal(aSaveToBmpFileName);
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetCamFileMinMax(IntPtr sCamFileName, ref double aMinX_Mm, ref double aMinY_Mm, ref double aMaxX_Mm, ref double aMaxY_Mm, TValueUnit valueUnit = TValueUnit.uMM);
		
		/// <summary>
		/// This second GetOdbStepMinMax calls DLL_GetCamFileMinMax on a single path, with uMM
		/// fixed. The compiler tells the overloads apart by their parameters: this one takes one
		/// string and four refs, the other two strings and four refs. The result text is shown on
		/// every call, and the path is never checked on failure.
		/// </summary>
		public static bool GetOdbStepMinMax(string sCamFileName, ref double aMinX_Mm, ref double aMinY_Mm, ref double aMaxX_Mm, ref double aMaxY_Mm)
		{
			IntPtr aCamFileName = Marshal.StringToHGlobalUni(cWideChar + sCamFileName);
			TReturnCode rc;
			rc = DLL_GetCamFileMinMax(aCamFileName, ref aMinX_Mm, ref aMinY_Mm, ref aMaxX_Mm, ref aMaxY_Mm, TValueUnit.uMM);
			MessageBox.Show(sReturnCode.Str(rc));

			Marshal.FreeHGlobal(aCamFileName);
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_Convert_Resolution_MmPerPixel_To_DPI(double mmPerPxl, ref double DPI);
		
		/// <summary>
		/// Returns the import's code unchanged, with no message box, no conversion to bool and no
		/// unmanaged buffers. The two units are linked by the 25.4 mm inch, so 0.1 mm per pixel
		/// corresponds to 254 DPI.
		/// </summary>
		public static TReturnCode CS_Convert_Resolution_MmPerPixel_To_DPI(double mmPerPxl, ref double DPI)
		{

			TReturnCode rc;

			rc = DLL_Convert_Resolution_MmPerPixel_To_DPI(mmPerPxl, ref DPI);
			
			return rc;

		}
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_Convert_Resolution_DPI_To_MmPerPixel(double DPI, ref double mmPerPxl);
		
		/// <summary>
		/// Inverse of the method above, with the same raw-code contract: 254 DPI corresponds to 0.1
		/// mm per pixel, and 1000 DPI to 0.0254 mm per pixel.
		/// </summary>
		public static TReturnCode CS_Convert_Resolution_DPI_To_MmPerPixel(double DPI, ref double mmPerPxl)
		{

			TReturnCode rc;

			rc = DLL_Convert_Resolution_DPI_To_MmPerPixel(DPI, ref mmPerPxl);
			
			return rc;
		}

        [DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_FileConvert_Odb2CAD(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sLayerNames,
		                                                                IntPtr sOutputCadFileName);
		
		/// <summary>
		/// Sends the job path, the step name, one string for sLayerNames and the output CAD path,
		/// all as prefixed buffers. Messages follow the ODB rules used by the layer queries.
		/// </summary>
		public static bool FileConvert_Odb2CAD(string sOdbDirOrTgzFileName, string sStepName, string sLayerNames,
                                            string sOutputCadFileName)
		{
			IntPtr aOdbDirOrTgzFileName = Marshal.StringToHGlobalUni(cWideChar + sOdbDirOrTgzFileName);
			IntPtr aStepName            = Marshal.StringToHGlobalUni(cWideChar + sStepName);
            IntPtr aLayerNames          = Marshal.StringToHGlobalUni(cWideChar + sLayerNames);
            IntPtr aOutputCadFileName   = Marshal.StringToHGlobalUni(cWideChar + sOutputCadFileName);

            TReturnCode rc;

            rc = DLL_FileConvert_Odb2CAD(aOdbDirOrTgzFileName, aStepName, aLayerNames, aOutputCadFileName);
            if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else if (Directory.Exists(sOdbDirOrTgzFileName))
					MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aOdbDirOrTgzFileName);
			Marshal.FreeHGlobal(aStepName);
			Marshal.FreeHGlobal(aLayerNames);
            Marshal.FreeHGlobal(aOutputCadFileName);
            return (rc == TReturnCode.rcSuccess);
		}

        [DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_FileConvert_CAD2CAD(IntPtr sInputCadFileName, IntPtr sOutputCadFileName);

        /// <summary>
        /// Calls DLL_FileConvert_CAD2CAD with the two paths. On rcFail only the input path is
        /// checked, so any failure with an existing input shows the CAD wording, whatever the
        /// output path is.
        /// </summary>
        public static bool FileConvert_CAD2CAD(string sInputCadFileName, string sOutputCadFileName)
		{
			IntPtr aInputCadFileName  = Marshal.StringToHGlobalUni(cWideChar + sInputCadFileName);
		    IntPtr aOutputCadFileName = Marshal.StringToHGlobalUni(cWideChar + sOutputCadFileName);

		    TReturnCode rc;

            rc = DLL_FileConvert_CAD2CAD(aInputCadFileName, aOutputCadFileName);
            if (rc == TReturnCode.rcSuccess)
			{
			   
			}
			else if (rc == TReturnCode.rcFail)
			{
				if (File.Exists(sInputCadFileName))
					MessageBox.Show(string.Format("{0} may not be a CAD File.", sInputCadFileName));
				else if (Directory.Exists(sInputCadFileName))
					MessageBox.Show(string.Format("{0} may not be a CAD File.", sInputCadFileName));
				else 
					MessageBox.Show(sReturnCode.Str(rc));
			}
			else
			{
				MessageBox.Show(sReturnCode.Str(rc));
			}
			Marshal.FreeHGlobal(aInputCadFileName);
			Marshal.FreeHGlobal(aOutputCadFileName);
			return (rc == TReturnCode.rcSuccess);
		}

		
		/// <summary>
		/// The export is looked up by this exact spelling. Renaming the method without adding an
		/// EntryPoint would change which export is searched for, and the first call would then
		/// throw.
		/// </summary>
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_IsAuthoized();
		
		/// <summary>
		/// Silent: it shows no message for any code, and any result other than rcSuccess, rcFail
		/// included, gives false.
		/// </summary>
		public static bool IsAuthorized()
		{
			TReturnCode rc;

			rc = DLL_IsAuthoized();
			return (rc == TReturnCode.rcSuccess);
		}
		
		/// <summary>
		/// EntryPoint repeats the method name, so the method can be renamed without changing which
		/// export is bound.
		/// </summary>
		[DllImport(AssemblyName, EntryPoint = "DLL_ClearCamData", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_ClearCamData();
		
		/// <summary>
		/// Silent like IsAuthorized; only rcSuccess gives true.
		/// </summary>
		public static bool ClearCamData()
		{
			TReturnCode rc;

			rc = DLL_ClearCamData();
			return (rc == TReturnCode.rcSuccess);
		}

		
		/// <summary>
		/// The delegate is marshalled as a native function pointer, and the marshaller keeps it
		/// alive only for the duration of this call. If the library stores the pointer for later
		/// calls, the caller has to hold a reference to the delegate for as long as those calls can
		/// happen.
		/// </summary>
		[DllImport(AssemblyName, CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
		static extern void DLL_AssignCallBackFunc([MarshalAs(UnmanagedType.FunctionPtr)] OnRunningProgressHandler pCallBackFunc);
		
		/// <summary>
		/// Forwards the delegate unchanged and returns nothing, because this import has no return
		/// code to check.
		/// </summary>
		public static void CS_DLL_AssignCallBackFunc([MarshalAs(UnmanagedType.FunctionPtr)] OnRunningProgressHandler pCallBackFunc)
		{
			DLL_AssignCallBackFunc(pCallBackFunc);
		}
		[DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_View_Mm2PixelXY(double viewMinX_mm, double viewMinY_mm, double viewMaxX_mm, double viewMaxY_mm,
		                                              int viewMinX_pixel, int viewMinY_pixel, int viewMaxX_pixel, int viewMaxY_pixel, 
		                                              double inputMmX, double inputMmY, 
		                                              ref int outputPixelX, ref int outputPixelY);
		
		/// <summary>
		/// Passes a millimetre rectangle, a pixel rectangle and one millimetre point, and gets the
		/// pixel point back through the two ref ints. The result text is shown on every call, so
		/// converting many points raises one modal box per point.
		/// </summary>
		public static bool View_Mm2PixelXY(double viewMinX_mm, double viewMinY_mm, double viewMaxX_mm, double viewMaxY_mm,
		                                              int viewMinX_pixel, int viewMinY_pixel, int viewMaxX_pixel, int viewMaxY_pixel, 
		                                              double inputMmX, double inputMmY, 
		                                              ref int outputPixelX, ref int outputPixelY)
		{
			TReturnCode rc;
			
			rc = DLL_View_Mm2PixelXY(viewMinX_mm, viewMinY_mm, viewMaxX_mm, viewMaxY_mm, viewMinX_pixel, viewMinY_pixel, viewMaxX_pixel, viewMaxY_pixel, inputMmX, inputMmY, ref outputPixelX, ref outputPixelY);
			MessageBox.Show(sReturnCode.Str(rc));
			
			return (rc == TReturnCode.rcSuccess);
		}


		[DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_View_Pixel2MmXY(double viewMinX_mm, double viewMinY_mm, double viewMaxX_mm, double viewMaxY_mm,
		                                              int viewMinX_pixel, int viewMinY_pixel, int viewMaxX_pixel, int viewMaxY_pixel, 
		                                              int inputPixelX, int inputPixelY, 
		                                              ref double outputMmX, ref double outputMmY);
		
		/// <summary>
		/// Converts in the opposite direction to View_Mm2PixelXY: a pixel point goes in and a
		/// millimetre point comes out through the ref doubles. The same box appears on every call.
		/// </summary>
		public static bool View_Pixel2MmXY(double viewMinX_mm, double viewMinY_mm, double viewMaxX_mm, double viewMaxY_mm,
		                                              int viewMinX_pixel, int viewMinY_pixel, int viewMaxX_pixel, int viewMaxY_pixel, 
		                                              int inputPixelX, int inputPixelY, 
		                                              ref double outputMmX, ref double outputMmY)
		{
			TReturnCode rc;
			
			rc = DLL_View_Pixel2MmXY(viewMinX_mm, viewMinY_mm, viewMaxX_mm, viewMaxY_mm, viewMinX_pixel, viewMinY_pixel, viewMaxX_pixel, viewMaxY_pixel, inputPixelX, inputPixelY, ref outputMmX, ref outputMmY);
			MessageBox.Show(sReturnCode.Str(rc));
			
			return (rc == TReturnCode.rcSuccess);
		}

		[DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_QuickView_UpdateView(double viewMinX_mm, double viewMinY_mm, double viewMaxX_mm, double viewMaxY_mm,
		                                              int viewMinX_pixel, int viewMinY_pixel, int viewMaxX_pixel, int viewMaxY_pixel, 
		                                                   IntPtr pReturnView = default(IntPtr));
		
		/// <summary>
		/// Sends a millimetre view and a pixel view to the library and passes pReturnView through
		/// as given, IntPtr.Zero by default. The result is shown on every call.
		/// </summary>
		public static bool QuickView_UpdateView(double viewMinX_mm, double viewMinY_mm, double viewMaxX_mm, double viewMaxY_mm,
		                                              int viewMinX_pixel, int viewMinY_pixel, int viewMaxX_pixel, int viewMaxY_pixel,
		                                                   IntPtr pReturnView = default(IntPtr))
		{
			TReturnCode rc;
			
			rc = DLL_QuickView_UpdateView(viewMinX_mm, viewMinY_mm, viewMaxX_mm, viewMaxY_mm, viewMinX_pixel, viewMinY_pixel, viewMaxX_pixel, viewMaxY_pixel, pReturnView);
			MessageBox.Show(sReturnCode.Str(rc));
			
			return (rc == TReturnCode.rcSuccess);
		}

		[DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_QuickView_Mm2PixelXY(double inputMmX, double inputMmY, 
		                                                   ref int outputPixelX, ref int outputPixelY, IntPtr pReturnView = default(IntPtr));
		
		/// <summary>
		/// Always passes IntPtr.Zero as the view pointer, so unlike QuickView_Pixel2MmXY a caller
		/// cannot choose one here. The pixel point comes back through the ref ints.
		/// </summary>
		public static bool QuickView_Mm2PixelXY(double inputMmX, double inputMmY, 
                                                   ref int outputPixelX, ref int outputPixelY)
		{
			TReturnCode rc;
			
			rc = DLL_QuickView_Mm2PixelXY(inputMmX, inputMmY, ref outputPixelX, ref outputPixelY, IntPtr.Zero);
			MessageBox.Show(sReturnCode.Str(rc));
			
			return (rc == TReturnCode.rcSuccess);
		}


		[DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_QuickView_Pixel2MmXY(int inputPixelX, int inputPixelY, 
		                                                   ref double outputMmX, ref double outputMmY, IntPtr pReturnView = default(IntPtr));
		
		/// <summary>
		/// Passes the caller's pReturnView through, IntPtr.Zero by default, and returns the
		/// millimetre point through the ref doubles.
		/// </summary>
		public static bool QuickView_Pixel2MmXY(int inputPixelX, int inputPixelY, 
                                                   ref double outputMmX, ref double outputMmY, IntPtr pReturnView = default(IntPtr))
		{
			TReturnCode rc;
			
			rc = DLL_QuickView_Pixel2MmXY(inputPixelX, inputPixelY, ref outputMmX, ref outputMmY, pReturnView);
			MessageBox.Show(sReturnCode.Str(rc));
			
			return (rc == TReturnCode.rcSuccess);
		}
		[DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetStepRepeatXY0(double oX, double oY, 
		                                               ref double aStpRptX, ref double aStpRptY, 
		                                               double datumnX, double datumnY, double ccwRotDeg, bool mirrorX, 
		                                               double shiftX, double shiftY);
		
		/// <summary>
		/// Forwards oX and oY with the datum, ccwRotDeg, the mirror flag and the shift, and gets a
		/// point back through aStpRptX and aStpRptY. mirrorX goes over as a 4-byte BOOL, and the
		/// result text is shown on every call.
		/// </summary>
		public static bool GetStepRepeatXY0(double oX, double oY, 
                                               ref double aStpRptX, ref double aStpRptY, 
                                               double datumnX, double datumnY, double ccwRotDeg, bool mirrorX, 
                                               double shiftX, double shiftY)
		{
			TReturnCode rc;
			
			rc = DLL_GetStepRepeatXY0(oX, oY, ref aStpRptX, ref aStpRptY, datumnX, datumnY, ccwRotDeg, mirrorX, shiftX, shiftY);
			MessageBox.Show(sReturnCode.Str(rc));
			
			return (rc == TReturnCode.rcSuccess);
		}

		[DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_GetReverseStepRepeatXY0(double aStpRptX, double aStpRptY,
		                                               ref double oX, ref double oY, 
		                                               double datumnX, double datumnY, double ccwRotDeg, bool mirrorX, 
		                                               double shiftX, double shiftY);
		
		/// <summary>
		/// Takes the same arguments as GetStepRepeatXY0 with the two points swapped: aStpRptX and
		/// aStpRptY go in by value, and oX and oY are written back.
		/// </summary>
		public static bool GetReverseStepRepeatXY0(double aStpRptX, double aStpRptY,
                                               ref double oX, ref double oY, 
                                               double datumnX, double datumnY, double ccwRotDeg, bool mirrorX, 
                                               double shiftX, double shiftY)
		{
			TReturnCode rc;
			
			rc = DLL_GetReverseStepRepeatXY0(aStpRptX, aStpRptY, ref oX, ref oY, datumnX, datumnY, ccwRotDeg, mirrorX, shiftX, shiftY);
			MessageBox.Show(sReturnCode.Str(rc));
			
			return (rc == TReturnCode.rcSuccess);
		}

		[DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_Paint_Home(IntPtr CnvScan0, int CnvRowBytes, int CnvWidth, int CnvHeight, int CnvBitsPerPixel,
		                                         IntPtr ImgScan0, int ImgRowBytes, int ImgWidth, int ImgHeight, int ImgBitsPerPixel,
		                                         bool cnvDIBUpWard = true, bool ImgDIBUpWard = true, IntPtr pReturnRastView = default(IntPtr));
		
		/// <summary>
		/// Passes two pixel areas, each given by its Scan0 pointer, bytes per row, width, height
		/// and bits per pixel, plus two flags that default to true and a view pointer. Bits per
		/// pixel are int here rather than the byte used by the image routines above, and the result
		/// is shown on every call.
		/// </summary>
		public static bool Paint_Home(IntPtr CnvScan0, int CnvRowBytes, int CnvWidth, int CnvHeight, int CnvBitsPerPixel,
		                              IntPtr ImgScan0, int ImgRowBytes, int ImgWidth, int ImgHeight, int ImgBitsPerPixel,
		                                         bool cnvDIBUpWard = true, bool ImgDIBUpWard = true, IntPtr pReturnRastView = default(IntPtr))
		{
			TReturnCode rc;
			
			rc = DLL_Paint_Home(CnvScan0, CnvRowBytes, CnvWidth, CnvHeight, CnvBitsPerPixel, ImgScan0, ImgRowBytes, ImgWidth, ImgHeight, ImgBitsPerPixel, cnvDIBUpWard, ImgDIBUpWard, pReturnRastView);
			MessageBox.Show(sReturnCode.Str(rc));
			
			return (rc == TReturnCode.rcSuccess);
		}

		[DllImport(AssemblyName, CallingConvention = TargetCallingConvention)]
		static extern TReturnCode DLL_Paint_Zoom(int ImgZoomMinX, int ImgZoomMinY, int ImgZoomMaxX, int ImgZoomMaxY, 
		                                            IntPtr CnvScan0, int CnvRowBytes, int CnvWidth, int CnvHeight, int CnvBitsPerPixel,
		                                            IntPtr ImgScan0, int ImgRowBytes, int ImgWidth, int ImgHeight, int ImgBitsPerPixel,
		                                            bool cnvDIBUpWard = true, bool ImgDIBUpWard = true, IntPtr pReturnRastView = default(IntPtr));
		
		/// <summary>
		/// Works like Paint_Home, plus four ints, ImgZoomMinX to ImgZoomMaxY, sent first. Every
		/// argument is forwarded in the order given.
		/// </summary>
		public static bool Paint_Zoom(int ImgZoomMinX, int ImgZoomMinY, int ImgZoomMaxX, int ImgZoomMaxY, 
                                    IntPtr CnvScan0, int CnvRowBytes, int CnvWidth, int CnvHeight, int CnvBitsPerPixel,
                                    IntPtr ImgScan0, int ImgRowBytes, int ImgWidth, int ImgHeight, int ImgBitsPerPixel,
                                    bool cnvDIBUpWard = true, bool ImgDIBUpWard = true, IntPtr pReturnRastView = default(IntPtr))
		{
			TReturnCode rc;
			
			rc = DLL_Paint_Zoom(ImgZoomMinX, ImgZoomMinY, ImgZoomMaxX, ImgZoomMaxY, CnvScan0, CnvRowBytes, CnvWidth, CnvHeight, CnvBitsPerPixel, ImgScan0, ImgRowBytes, ImgWidth, ImgHeight, ImgBitsPerPixel, cnvDIBUpWard, ImgDIBUpWard, pReturnRastView);
			MessageBox.Show(sReturnCode.Str(rc));
			
			return (rc == TReturnCode.rcSuccess);
		}

   }
}
