/*
 * Wraps a native conversion and rendering library through P/Invoke, one public static method per
 * exported function. Most wrappers copy their string arguments into unmanaged ANSI memory, call
 * the export, show a message box for non-success codes, free the memory and return true only for
 * rcSuccess. Query methods pass preallocated 2048-byte buffers, read the text back and split it on
 * commas into OdbStepLayers lists. Image methods pass raw pixel buffers as IntPtr together with
 * stride, width, height and bits per pixel, so the render, transform, save and paint calls can be
 * chained. A static constructor registers a progress callback before any other member runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TestRvConverter
{
    /// <summary>
    /// Only static members, so the class is never instantiated. State lives in the native library
    /// and in the one callback field below. OdbStepLayers is the only result type defined here; all
    /// other results come back through ref parameters or the bool return.
    /// </summary>
    public static class ClsRvConverter
    {
        /// <summary>
        /// Every DllImport in the class names this one file, so retargeting the native library
        /// means changing only this value. The file is first loaded when the static constructor
        /// registers the callback.
        /// </summary>
        private const string AssemblyName = "RvConverterDLL.dll";
        /// <summary>
        /// Must match how the exports were built. In a 32-bit process a mismatch unbalances the
        /// stack after each call; on 64-bit Windows there is a single calling convention and this
        /// value has no effect.
        /// </summary>
        private const CallingConvention TargetCallingConvention = CallingConvention.StdCall;
        /// <summary>
        /// Every string crosses the boundary as an IntPtr built by Marshal.StringToHGlobalAnsi, so
        /// the conversion to the system ANSI code page happens in the wrappers, not through this
        /// setting. Characters the current code page cannot represent are replaced during that
        /// conversion. Names such as the Chinese step names in the examples below therefore reach
        /// the DLL intact only when the system code page can encode them.
        /// </summary>
        private const CharSet TargetCharSet = CharSet.Ansi;

        #region Vector conversion and displaying 向量轉換與顯示

        //非同步 VectImportExport: 啟動[向量轉換視窗, VectorExportWindow...etc window]，使用者必須在該視窗中手動設定輸入檔案參數、匯出檔參數、及圖素參數然後回到輸出參數視窗匯出檔案 
        // 輸入：GERBER274; ODB++; IPC350; DPF, eDPF; PDF ... etc
        // 輸出：GERBER274; HPGL; ODB++; IPC350; EPS;  PDF ; RvImg BMP; RvImg TIF; RvImg PGM; RvImg DPX ... etc
        //輸入與輸出參數格式可參見 VectorExportWindow.dll 說明
        //pInputArgs/pOutArgs 的格式： "key1;key2;......"
        //showForm - 是否啟動轉檔視窗
        [DllImport(AssemblyName, EntryPoint = "DLL_VectImportExport", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_VectImportExport(IntPtr inputArgs, IntPtr outArgs, bool showForm);
        /// <summary>
        /// 啟動[向量轉換視窗, VectorExportWindow...etc window]，使用者必須在該視窗中手動設定輸入檔案參數、匯出檔參數、及圖素參數然後回到輸出參數視窗匯出檔案 
        ///     輸入：GERBER274; ODB++; IPC350; DPF, eDPF; PDF ... etc
        ///     輸出：GERBER274; HPGL; ODB++; IPC350; EPS;  PDF ; RvImg BMP; RvImg TIF; RvImg PGM; RvImg DPX ... etc
        /// 輸入與輸出參數格式可參見 VectorExportWindow.dll 說明
        /// </summary>
        /// <param name="inputArgs">輸入參數</param>
        /// <param name="outArgs">輸出參數</param>
        /// <param name="showForm">是否啟動轉檔視窗</param>
        /// <returns></returns>
        public static bool VectorImportExport(string inputArgs, string outArgs, bool showForm = true)
        {
            //inputArgs format: inputfile=<Path and FilleName>;type=ODB_File;units=mm;odbstep=adx;odblayer=measure G120;openmode=new;updatemode=full
            //outArgs format: filename=<Path and FilleName>;type=ODB_File;mode=new;versionform=0;checkoutline=1;goldfont=1

            IntPtr pInputArgs = Marshal.StringToHGlobalAnsi(inputArgs);
            // Both argument strings become separate null-terminated ANSI copies. They must stay
            // valid for the whole native call, which is why they are freed only after it returns.
            IntPtr pOutArgs = Marshal.StringToHGlobalAnsi(outArgs);
            // showForm is marshaled as a 4-byte Win32 BOOL, the P/Invoke default for bool, so the
            // native parameter must have that size. The same holds for every bool parameter in
            // this class.
            var returnCode = DLL_VectImportExport(pInputArgs, pOutArgs, showForm);
            // The result text is shown on every outcome, success included. The box is modal, so
            // the wrapper does not continue, and the unmanaged copies are not freed, until the
            // user closes it.
            MessageBox.Show(sReturnCode.Str(returnCode));
            // Each FreeHGlobal pairs with the allocation made inside StringToHGlobalAnsi. The
            // order of the two frees does not matter because the DLL has already returned.
            Marshal.FreeHGlobal(pInputArgs);
            Marshal.FreeHGlobal(pOutArgs);
            // Any code other than rcSuccess gives false. The exact code is visible only in the
            // message box, so callers that need it cannot get it from this wrapper.
            return returnCode == TReturnCode.rcSuccess;
        }

        #endregion Vector conversion and displaying 向量轉換與顯示

        #region ODB Information

        //: '功能: 取得特定分層列表所屬的Step與關聯鑽孔分層情形

        //--輸入參數--
        //pTGZFileDir:  ODB++ TGZ 檔案或口解壓縮資料夾
        //pAtLayer:    要分析的所有分層列表

        //--輸出參數--
        //pRelatedDrillLayers:  回傳所有指定分層與相關的鑽孔層
        //回傳值: TReturnCode rcFail = 0, rcSuccess = 1, rcNG = 2, rcOK = 3, rcNotFinished = 8, rcNoLicense = 9
        //        rcOut_File_Not_Found, rcIn_File_Not_Found, rcLicense_Activation_Error = 4089
        //        rcOdb_Root_Folder_Not_Found = 5001, rcOdb_Step_Doesnot_Exist ,rcPathNotExist, rcEmptyInputBuff, rcEmptyOutputBuff
        [DllImport(AssemblyName, EntryPoint = "DLL_GetOdb_RelatedDrillLayers", CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetOdb_RelatedDrillLayers(IntPtr sOdbDirOrTgzFileNam, IntPtr sAtLayer, IntPtr sRelatedDrillLayers);
        /// <summary>
        /// Asks the library which drill layers relate to the layers named in sAtLayer and wraps the
        /// comma-separated answer in OdbStepLayers. The step string is string.Empty, so Steps
        /// always holds exactly one empty entry and only Layers carries data. On any failure the
        /// output buffer is still read, so the caller receives a Layers list with one empty string
        /// rather than an exception. The message box is the only failure signal.
        /// </summary>
        public static OdbStepLayers GetOdb_RelatedDrillLayers(string sOdbDirOrTgzFileNam, string sAtLayer)
        {
            // The path may name either a TGZ file or an unpacked folder; both go to the DLL as the
            // same kind of ANSI pointer. The managed string is kept so the rcFail branch can test
            // it with File.Exists and Directory.Exists.
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileNam);

            IntPtr AtLayer = Marshal.StringToHGlobalAnsi(sAtLayer); //at outer
            // 2048 bytes for the DLL to write a null-terminated ANSI list of comma-separated names
            // into. The terminator counts against the 2048. It starts as an empty string, like every
            // output buffer here, so one that the DLL leaves unwritten on failure reads as empty.
            IntPtr RelatedDrillLayers = Marshal.AllocHGlobal(2048); //at outer
            Marshal.WriteByte(RelatedDrillLayers, 0);

            // Only RelatedDrillLayers is written by the DLL. The path and layer pointers are
            // inputs and are freed unchanged afterwards.
            TReturnCode r = DLL_GetOdb_RelatedDrillLayers(pOdbDirOrTgzFileName, AtLayer, RelatedDrillLayers);
            // The success branch is intentionally empty. Success and failure both fall through to
            // the same result construction and differ only in whether a message box appears.
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                // For rcFail the message depends on the path. If it names an existing file or an
                // existing directory, the text says the input may not be a TGZ file. If neither
                // exists, the library's text for rcFail from sReturnCode.Str is shown instead.
                // Example: an existing plain text file passed as the path gives "<path> may not be
                // a ODB TGZ File.".
                if (System.IO.File.Exists(sOdbDirOrTgzFileNam))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileNam))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                // Every code other than rcSuccess and rcFail is shown through sReturnCode.Str,
                // without the path check.
                MessageBox.Show(sReturnCode.Str(r));
            }

            // PtrToStringAnsi copies bytes up to the first zero into a managed string, so it must
            // run before the buffer is freed below. Example: if the DLL writes "drl,drl_bare",
            // Layers becomes ["drl", "drl_bare"]. "a,,b" gives three items, including an empty
            // middle one, because Split is called without RemoveEmptyEntries.
            OdbStepLayers layers = new OdbStepLayers(string.Empty, Marshal.PtrToStringAnsi(RelatedDrillLayers));

            // Freeing is done only now, after the result text has been copied into managed memory,
            // so the returned object no longer depends on any of the three blocks.
            Marshal.FreeHGlobal(RelatedDrillLayers);
            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(AtLayer);

            return layers;
        }

        //: '功能: 取得所有的Top Step與Inherited Child Step列表, 並依照所屬Top/Child Step分別獲得層列表.

        //--輸入參數--
        //pTGZFileDir:  ODB++ TGZ 檔案或口解壓縮資料夾

        //--輸出參數--
        //pSteps:      Step 數量
        //pLayers:     指向Layers 編號陣列
        //回傳值: TReturnCode rcFail = 0, rcSuccess = 1, rcNG = 2, rcOK = 3, rcNotFinished = 8, rcNoLicense = 9
        //        rcOut_File_Not_Found, rcIn_File_Not_Found, rcLicense_Activation_Error = 4089
        //        rcOdb_Root_Folder_Not_Found = 5001, rcOdb_Step_Doesnot_Exist ,rcPathNotExist, rcEmptyInputBuff, rcEmptyOutputBuff
        //'Documents: 回傳字串使用逗號做為分割,例如:
        //pSteps  为 char[2048] 数组定义字符搜；pLayers 为 ch[2048] 数组定义字符数组
        //pSteps[0] = 下游板,面板2,单元拼版教程,单元拼版,左右协助耦合,单元拼版教程_印锡,左右协助耦合_印锡topmask,单元拼版_印锡topmask,下游板top,下游板cret,下游板drl,下游板bot,孔图层
        //pLayers[0] = signal中间层000,n1,2H1B_2,gtp,gts,n1_2,gts_2,gtp_2,gtl,gts,drl_bare,gbl,DRL
        [DllImport(AssemblyName, EntryPoint = "DLL_GetOdbStepLayers", CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetOdbStepLayers(IntPtr sOdbDirOrTgzFileNam, IntPtr steps, IntPtr layers);
        /// <summary>
        /// Returns two comma-separated lists from one native call: step names from one 2048-byte
        /// buffer and layer names from another. Both buffers are prepared like the one in
        /// GetOdb_RelatedDrillLayers. Nothing here checks that the two lists have equal length or
        /// pairs their entries; their relation is whatever the native output defines.
        /// </summary>
        public static OdbStepLayers GetOdbStepLayers(string sOdbDirOrTgzFileNam)
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileNam);

            IntPtr pSteps = Marshal.AllocHGlobal(2048);
            IntPtr pLayers = Marshal.AllocHGlobal(2048); //at outer
            // Only the first byte of each buffer is cleared and the remaining 2047 bytes are left
            // as allocated. That does not matter for reading, because PtrToStringAnsi stops at the
            // first zero byte if the DLL writes nothing.
            Marshal.WriteByte(pSteps, 0);
            Marshal.WriteByte(pLayers, 0);

            // The step buffer and the layer buffer are both plain IntPtr, so the compiler cannot
            // catch a swap. Exchanging these two arguments would silently exchange Steps and
            // Layers in the result.
            TReturnCode r = DLL_GetOdbStepLayers(pOdbDirOrTgzFileName, pSteps, pLayers);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileNam))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileNam))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            // Steps comes from pSteps and Layers from pLayers. After a failure both buffers are
            // still empty strings, so each list holds one empty entry and a loop over either still
            // runs once.
            OdbStepLayers layers = new OdbStepLayers(Marshal.PtrToStringAnsi(pSteps), Marshal.PtrToStringAnsi(pLayers));

            Marshal.FreeHGlobal(pSteps);
            Marshal.FreeHGlobal(pLayers);
            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);

            return layers;
        }

        //: '功能: 取得特定Top Step 與Inherited Child Step 列表對應的Layer 名稱

        //--輸入參數--
        //pTGZFileDir:  ODB++ TGZ 檔案或口解壓縮資料夾
        //getTopStepAndInheritedChildStepsOnly:  是否只要取得頂層Step與繼承子階Step的分層資訊
        //atTopStepName:    特定頂層Step的名稱.   
        // 若blGetTopStepAndInheritedChildStepsOnly 為 true, 則 pAtTopStepName 不可為 NULL. 
        // 若 blGetTopStepAndInheritedChildStepsOnly 為 false, 則 pAtTopStepName 可為 NULL. 
        // 若 blGetTopStepAndInheritedChildStepsOnly 為 false, 但 pAtTopStepName 不為 NULL, 則只讀取pAtTopStepName 有關的子資料夾名稱.  

        //--輸出參數--
        //pSteps:      Step 數量
        //pLayers:     指向Layers 編號陣列
        //回傳值: TReturnCode rcFail = 0, rcSuccess = 1, rcNG = 2, rcOK = 3, rcNotFinished = 8, rcNoLicense = 9
        //        rcOut_File_Not_Found, rcIn_File_Not_Found, rcLicense_Activation_Error = 4089
        //        rcOdb_Root_Folder_Not_Found = 5001, rcOdb_Step_Doesnot_Exist ,rcPathNotExist, rcEmptyInputBuff, rcEmptyOutputBuff
        //'Documents: 回傳字串使用逗號做為分割,例如:
        //pSteps  为 char[2048] 数组定义字符搜；pLayers 为 ch[2048] 数组定义字符数组
        //pSteps[0] = 下游板,面板2,单元拼版教程,单元拼版,左右协助耦合,单元拼版教程_印锡,左右协助耦合_印锡topmask,单元拼版_印锡topmask,下游板top,下游板cret,下游板drl,下游板bot,孔图层
        //pLayers[0] = signal中间层000,n1,2H1B_2,gtp,gts,n1_2,gts_2,gtp_2,gtl,gts,drl_bare,gbl,DRL
        [DllImport(AssemblyName, EntryPoint = "DLL_GetOdbStepLayersA", CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetOdbStepLayersA(IntPtr sOdbDirOrTgzFileName, IntPtr steps, IntPtr layers, bool blGetTopStepAndInheritedChildStepsOnly, IntPtr atTopStepName);
        /// <summary>
        /// Same buffer and message handling as GetOdbStepLayers, with two extra inputs that narrow
        /// the query. atTopStepName defaults to the empty string, not null, so the DLL always
        /// receives a valid pointer to a single zero byte. Even a caller that sets the flag true
        /// and leaves the name empty sends a non-null pointer to an empty name.
        /// </summary>
        public static OdbStepLayers GetOdbStepLayersA(string sOdbDirOrTgzFileName, bool blGetTopStepAndInheritedChildStepsOnly = false, string atTopStepName = "")
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);

            IntPtr pSteps = Marshal.AllocHGlobal(2048);
            IntPtr pLayers = Marshal.AllocHGlobal(2048); //at outer
            Marshal.WriteByte(pSteps, 0);
            Marshal.WriteByte(pLayers, 0);
            IntPtr pAtTopStepName = Marshal.StringToHGlobalAnsi(atTopStepName); //at outer

            // The flag sits between the layers buffer and the step name pointer, matching the
            // order of the native signature, and is marshaled as a 4-byte BOOL.
            TReturnCode r = DLL_GetOdbStepLayersA(pOdbDirOrTgzFileName, pSteps, pLayers, blGetTopStepAndInheritedChildStepsOnly, pAtTopStepName);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            // The same read-then-free order as in GetOdbStepLayers: both strings are copied out
            // before any of the four blocks is released.
            OdbStepLayers layers = new OdbStepLayers(Marshal.PtrToStringAnsi(pSteps), Marshal.PtrToStringAnsi(pLayers));

            Marshal.FreeHGlobal(pSteps);
            Marshal.FreeHGlobal(pLayers);
            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pAtTopStepName);

            return layers;
        }

        //: '功能: 取得Top Step與Inherited Child Step列表 pSteps 不包含nkpnl, ckpnl_sep, npnl_   分層資料含有OrderEnum_一定要排除

        //--輸入參數--
        //pTGZFileDir:  ODB++ TGZ 檔案或口解壓縮資料夾

        //--輸出參數--
        //pSteps:      Step 數量
        //pLayers:     指向Layers 編號陣列
        //回傳值: TReturnCode rcFail = 0, rcSuccess = 1, rcNG = 2, rcOK = 3, rcNotFinished = 8, rcNoLicense = 9
        //        rcOut_File_Not_Found, rcIn_File_Not_Found, rcLicense_Activation_Error = 4089
        //        rcOdb_Root_Folder_Not_Found = 5001, rcOdb_Step_Doesnot_Exist ,rcPathNotExist, rcEmptyInputBuff, rcEmptyOutputBuff
        [DllImport(AssemblyName, EntryPoint = "DLL_GetOdbTopStepsLayers", CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetOdbTopStepsLayers(IntPtr sOdbDirOrTgzFileNam, IntPtr steps, IntPtr layers);
        /// <summary>
        /// Same flow as GetOdbStepLayers but calls the top-step export. Any exclusion of step or
        /// layer names happens entirely in the native function; the text that comes back is split
        /// on commas unchanged.
        /// </summary>
        public static OdbStepLayers GetOdbTopStepsLayers(string sOdbDirOrTgzFileNam)
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileNam);

            IntPtr pSteps = Marshal.AllocHGlobal(2048);
            IntPtr pLayers = Marshal.AllocHGlobal(2048); //at outer
            Marshal.WriteByte(pSteps, 0);
            Marshal.WriteByte(pLayers, 0);

            TReturnCode r = DLL_GetOdbTopStepsLayers(pOdbDirOrTgzFileName, pSteps, pLayers);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileNam))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileNam))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            OdbStepLayers layers = new OdbStepLayers(Marshal.PtrToStringAnsi(pSteps), Marshal.PtrToStringAnsi(pLayers));

            Marshal.FreeHGlobal(pSteps);
            Marshal.FreeHGlobal(pLayers);
            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);

            return layers;
        }

        //: '功能: 取得Bottom Child Step列表 pSteps, 搜尋與Top Step和Inherited Step不同的Bottom Child Step 分層資料含有OrderEnum_一定要排除

        //--輸入參數--
        //pTGZFileDir:  ODB++ TGZ 檔案或口解壓縮資料夾

        //--輸出參數--
        //pSteps:      Step 數量
        //pLayers:     指向Layers 編號陣列
        //回傳值: TReturnCode rcFail = 0, rcSuccess = 1, rcNG = 2, rcOK = 3, rcNotFinished = 8, rcNoLicense = 9
        //        rcOut_File_Not_Found, rcIn_File_Not_Found, rcLicense_Activation_Error = 4089
        //        rcOdb_Root_Folder_Not_Found = 5001, rcOdb_Step_Doesnot_Exist ,rcPathNotExist, rcEmptyInputBuff, rcEmptyOutputBuff
        [DllImport(AssemblyName, EntryPoint = "DLL_GetOdbBottomStepsLayers", CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetOdbBottomStepsLayers(IntPtr sOdbDirOrTgzFileName, IntPtr steps, IntPtr layers, IntPtr atTopStepName);
        /// <summary>
        /// Like GetOdbTopStepsLayers, but calls the bottom-step export and adds an optional top
        /// step name. The empty default reaches the DLL as an empty string, not as a null pointer.
        /// </summary>
        public static OdbStepLayers GetOdbBottomStepsLayers(string sOdbDirOrTgzFileName, string atTopStepName = "")
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);

            IntPtr pSteps = Marshal.AllocHGlobal(2048);
            IntPtr pLayers = Marshal.AllocHGlobal(2048); //at outer
            Marshal.WriteByte(pSteps, 0);
            Marshal.WriteByte(pLayers, 0);
            IntPtr pAtTopStepName = Marshal.StringToHGlobalAnsi(atTopStepName); //at outer

            // The top step name is the last argument, after the two output buffers, and is freed
            // together with them once both strings have been read.
            TReturnCode r = DLL_GetOdbBottomStepsLayers(pOdbDirOrTgzFileName, pSteps, pLayers, pAtTopStepName);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            OdbStepLayers layers = new OdbStepLayers(Marshal.PtrToStringAnsi(pSteps), Marshal.PtrToStringAnsi(pLayers));

            Marshal.FreeHGlobal(pSteps);
            Marshal.FreeHGlobal(pLayers);
            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pAtTopStepName);

            return layers;
        }

        //: '功能: 取得Independent Step列表 pSteps, 搜尋與Top Step和Inherited Step不同的Independent Step 分層資料含有OrderEnum_一定要排除

        //--輸入參數--
        //pTGZFileDir:  ODB++ TGZ 檔案或口解壓縮資料夾

        //--輸出參數--
        //pSteps:      Step 數量
        //pLayers:     指向Layers 編號陣列
        //回傳值: TReturnCode rcFail = 0, rcSuccess = 1, rcNG = 2, rcOK = 3, rcNotFinished = 8, rcNoLicense = 9
        //        rcOut_File_Not_Found, rcIn_File_Not_Found, rcLicense_Activation_Error = 4089
        //        rcOdb_Root_Folder_Not_Found = 5001, rcOdb_Step_Doesnot_Exist ,rcPathNotExist, rcEmptyInputBuff, rcEmptyOutputBuff
        [DllImport(AssemblyName, EntryPoint = "DLL_GetOdbIndependentStepsLayers", CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetOdbIndependentStepsLayers(IntPtr sOdbDirOrTgzFileNam, IntPtr steps, IntPtr layers);
        /// <summary>
        /// Same flow as GetOdbTopStepsLayers with the independent-step export. Unlike the
        /// bottom-step variant it takes no top step name, so the search cannot be narrowed from
        /// here.
        /// </summary>
        public static OdbStepLayers GetOdbIndependentStepsLayers(string sOdbDirOrTgzFileNam)
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileNam);

            IntPtr pSteps = Marshal.AllocHGlobal(2048);
            IntPtr pLayers = Marshal.AllocHGlobal(2048); //at outer
            Marshal.WriteByte(pSteps, 0);
            Marshal.WriteByte(pLayers, 0);

            TReturnCode r = DLL_GetOdbIndependentStepsLayers(pOdbDirOrTgzFileName, pSteps, pLayers);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileNam))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileNam))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileNam));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            OdbStepLayers layers = new OdbStepLayers(Marshal.PtrToStringAnsi(pSteps), Marshal.PtrToStringAnsi(pLayers));

            Marshal.FreeHGlobal(pSteps);
            Marshal.FreeHGlobal(pLayers);
            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);

            return layers;
        }

        /// <summary>
        /// Holds two comma-split lists. The fields are readonly, so the lists themselves cannot be
        /// replaced. However, Layers and Steps hand out the List objects directly, so any caller
        /// can add or remove entries, and every holder of the same instance sees the change.
        /// </summary>
        public class OdbStepLayers
        {
            private readonly List<string> m_layers;
            private readonly List<string> m_steps;

            /// <summary>
            /// Neither argument may be null, because Split on a null string throws
            /// NullReferenceException. The wrappers above always pass string.Empty or a string read
            /// from a non-zero buffer. Examples: ("", "") gives one empty entry in each list;
            /// ("s1,s2", "l1") gives Steps [s1, s2] and Layers [l1].
            /// </summary>
            public OdbStepLayers(string steps, string layers)
            {
                // Entries are not trimmed, so a space after a comma stays part of the next name:
                // "a, b" yields "a" and " b".
                m_steps = new List<string>(steps.Split(','));
                m_layers = new List<string>(layers.Split(','));
            }

            public List<string> Layers => m_layers;

            public List<string> Steps => m_steps;
        }

        //'清除解壓縮緩沖區功
        [DllImport(AssemblyName, EntryPoint = "DLL_CleanUnZipBuffer", CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_CleanUnZipBuffer(IntPtr pUnzipFolder);
        /// <summary>
        /// The ref string is only read. The folder path is copied out to ANSI, and the caller's
        /// variable keeps its value. The result text is shown on every outcome, success included.
        /// </summary>
        public static bool CleanUnZipBuffer(ref string sUnZipFolder)
        {
            IntPtr pUnZipFolder = Marshal.StringToHGlobalAnsi(sUnZipFolder);
            var returnCode = DLL_CleanUnZipBuffer(pUnZipFolder);
            MessageBox.Show(sReturnCode.Str(returnCode));
            Marshal.FreeHGlobal(pUnZipFolder);
            return returnCode == TReturnCode.rcSuccess;
        }

        //'解壓縮ODB TGZ檔案功
        [DllImport(AssemblyName, EntryPoint = "DLL_UnZipTgzFile", CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_UnZipTgzFile(IntPtr sTgzFileName, IntPtr pUnzipFolder, IntPtr pReturnOdbFolder);
        /// <summary>
        /// This overload of CleanUnZipBuffer calls the TGZ unpack export. It passes the TGZ file
        /// and the target folder as inputs, and a 2048-byte output buffer whose text is returned in
        /// sReturnOdbFolder. Only sReturnOdbFolder is reassigned. When the DLL writes nothing, it
        /// becomes the empty string, because the buffer's first byte is zeroed before the call.
        /// </summary>
        public static bool CleanUnZipBuffer(ref string sTgzFileName, ref string sUnZipFolder, ref string sReturnOdbFolder)
        {
            IntPtr pTgzFileName = Marshal.StringToHGlobalAnsi(sTgzFileName);
            IntPtr pUnZipFolder = Marshal.StringToHGlobalAnsi(sUnZipFolder);
            IntPtr pReturnOdbFolder = Marshal.AllocHGlobal(2048);
            Marshal.WriteByte(pReturnOdbFolder, 0);
            var returnCode = DLL_UnZipTgzFile(pTgzFileName, pUnZipFolder, pReturnOdbFolder);
            MessageBox.Show(sReturnCode.Str(returnCode));
            // The read happens before the frees below. The assignment to the ref parameter reaches
            // the caller even when returnCode is not rcSuccess.
            sReturnOdbFolder = Marshal.PtrToStringAnsi(pReturnOdbFolder);
            Marshal.FreeHGlobal(pTgzFileName);
            Marshal.FreeHGlobal(pUnZipFolder);
            Marshal.FreeHGlobal(pReturnOdbFolder);
            return returnCode == TReturnCode.rcSuccess;
        }

        //'取得ODB STEP最大最小座標，一般正負值都設定為-1
        [DllImport(AssemblyName, EntryPoint = "DLL_GetOdbStepMinMax", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetOdbStepMinMax(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName,
                                                  ref double stepMinX, ref double stepMinY,
                                                  ref double stepMaxX, ref double stepMaxY,
                                                  TValueUnit valueUnit = TValueUnit.uMM, bool inStepProfileMinMax = true);
        /// <summary>
        /// The four bounds travel by ref, so the DLL receives their addresses, can read the
        /// incoming values and writes its results into the caller's variables. The unit is fixed to
        /// uMM and the profile flag to true. After a failure the variables hold whatever the DLL
        /// left in them, so check the returned bool before using them.
        /// </summary>
        public static bool GetOdbStepMinMax(string sOdbDirOrTgzFileName, string sStepName,
            ref double stepMinX, ref double stepMinY,
            ref double stepMaxX, ref double stepMaxY)
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);
            IntPtr pStepName = Marshal.StringToHGlobalAnsi(sStepName);

            // Default values on an extern declaration are compile-time defaults for C# callers
            // only. The native function always receives all eight arguments, which are written out
            // explicitly here.
            TReturnCode r = DLL_GetOdbStepMinMax(pOdbDirOrTgzFileName, pStepName, ref stepMinX, ref stepMinY, ref stepMaxX, ref stepMaxY, TValueUnit.uMM, true);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pStepName);

            // Returns the rcSuccess test, unlike the list methods above, which return an object
            // even on failure.
            return r == TReturnCode.rcSuccess;
        }

        //'取得ODB Step和特定Layer的最大最小座標，一般正負值都設定為-1
        [DllImport(AssemblyName, EntryPoint = "DLL_GetOdbStepLayerMinMax", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetOdbStepLayerMinMax(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sLayerName,
                                                       ref double stepMinX, ref double stepMinY,
                                                       ref double stepMaxX, ref double stepMaxY,
                                                       TValueUnit valueUnit = TValueUnit.uMM);
        /// <summary>
        /// Same contract as GetOdbStepMinMax, with a layer name added between the step name and the
        /// bounds. The bounds are requested in uMM, and this export has no profile flag.
        /// </summary>
        public static bool GetOdbStepLayerMinMax(string sOdbDirOrTgzFileName, string sStepName, string sLayerName,
            ref double stepMinX, ref double stepMinY,
            ref double stepMaxX, ref double stepMaxY)
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);
            IntPtr pStepName = Marshal.StringToHGlobalAnsi(sStepName);
            IntPtr pLayerName = Marshal.StringToHGlobalAnsi(sLayerName);

            TReturnCode r = DLL_GetOdbStepLayerMinMax(pOdbDirOrTgzFileName, pStepName, pLayerName, ref stepMinX, ref stepMinY, ref stepMaxX, ref stepMaxY, TValueUnit.uMM);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pStepName);
            Marshal.FreeHGlobal(pLayerName);

            return r == TReturnCode.rcSuccess;
        }

        //'模仿EntityNotation，搜尋特點點座標於每一個step- repeat step中，是否有紀錄，以及將step-repeat的step記錄到指定的檔案中。
        [DllImport(AssemblyName, EntryPoint = "DLL_GetOdbStepRepeatInfo", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetOdbStepRepeatInfo(IntPtr sOdbDirOrTgzFileName, IntPtr sParentStepName, IntPtr sOutputStepRepeatInfoFileName,
                                                      ref double stepMinX, ref double stepMinY,
                                                      ref double stepMaxX, ref double stepMaxY,
                                                      TValueUnit valueUnit = TValueUnit.uMM, bool blExportAllStepRepeatedProfiles = false);
        /// <summary>
        /// Sends three strings: the data path, the parent step, and a file path that the DLL writes
        /// step-repeat records into. The bounds come back by ref.
        /// </summary>
        public static bool GetOdbStepRepeatInfo(string sOdbDirOrTgzFileName, string sParentStepName, string sOutputStepRepeatInfoFileName,
            ref double stepMinX, ref double stepMinY,
            ref double stepMaxX, ref double stepMaxY)
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);
            IntPtr pParentStepName = Marshal.StringToHGlobalAnsi(sParentStepName);
            IntPtr pOutputStepRepeatInfoFileName = Marshal.StringToHGlobalAnsi(sOutputStepRepeatInfoFileName);

            // TValueUnit.uMM and false are passed explicitly. Changing the import's declared
            // defaults would therefore not change what this wrapper sends, and
            // blExportAllStepRepeatedProfiles cannot be set through this method.
            TReturnCode r = DLL_GetOdbStepRepeatInfo(pOdbDirOrTgzFileName, pParentStepName, pOutputStepRepeatInfoFileName, ref stepMinX, ref stepMinY, ref stepMaxX, ref stepMaxY, TValueUnit.uMM, false);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pParentStepName);
            Marshal.FreeHGlobal(pOutputStepRepeatInfoFileName);

            return r == TReturnCode.rcSuccess;
        }

        //'輸出多分層影像，寫入檔案中
        [DllImport(AssemblyName, EntryPoint = "DLL_OutputImageFile", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_OutputImageFile(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sLyrName,
                                                 double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
                                                 double outputDPI, IntPtr sOutputFullFileName,
                                                 ref int imagePixelWidth, ref int imagePixelHeight,
                                                 byte outputBitPerPixel = 8, int threadCount = 1);
        /// <summary>
        /// Renders the step area between stepMinX/stepMinY and stepMaxX/stepMaxY for the named
        /// layers at outputDPI into sOutputFullFileName. The resulting pixel size comes back
        /// through the two ref ints. The bounds are by-value inputs here, so they can be taken from
        /// the ref outputs of GetOdbStepMinMax.
        /// </summary>
        public static bool OutputImageFile(string sOdbDirOrTgzFileName, string sStepName, string sLyrName,
            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
            double outputDPI, string sOutputFullFileName,
            ref int imagePixelWidth, ref int imagePixelHeight,
            byte outputBitPerPixel = 8, int threadCount = 1)
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);
            IntPtr pStepName = Marshal.StringToHGlobalAnsi(sStepName);
            IntPtr pLyrName = Marshal.StringToHGlobalAnsi(sLyrName);
            IntPtr pOutputFullFileName = Marshal.StringToHGlobalAnsi(sOutputFullFileName);

            // outputBitPerPixel and threadCount default to 8 and 1 and are forwarded unchanged; no
            // range check is made on either before the call.
            TReturnCode r = DLL_OutputImageFile(pOdbDirOrTgzFileName, pStepName, pLyrName, stepMinX, stepMinY, stepMaxX, stepMaxY,
                                                outputDPI, pOutputFullFileName, ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel, threadCount);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pStepName);
            Marshal.FreeHGlobal(pLyrName);
            Marshal.FreeHGlobal(pOutputFullFileName);

            return r == TReturnCode.rcSuccess;
        }

        //'輸出多分層影像，寫入檔案中, 以模擬真實方式表現
        [DllImport(AssemblyName, EntryPoint = "DLL_OutputImageFile_SimulateReality", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_OutputImageFile_SimulateReality(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sLyrName,
                                                                 double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
                                                                 double outputDPI, IntPtr sOutputFullFileName,
                                                                 ref int imagePixelWidth, ref int imagePixelHeight,
                                                                 byte outputBitPerPixel = 24);
        /// <summary>
        /// Same inputs and outputs as OutputImageFile, but through the simulate-reality export. The
        /// default is 24 bits per pixel and there is no thread count parameter.
        /// </summary>
        public static bool OutputImageFile_SimulateReality(string sOdbDirOrTgzFileName, string sStepName, string sLyrName,
            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
            double outputDPI, string sOutputFullFileName,
            ref int imagePixelWidth, ref int imagePixelHeight,
            byte outputBitPerPixel = 24)
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);
            IntPtr pStepName = Marshal.StringToHGlobalAnsi(sStepName);
            IntPtr pLyrName = Marshal.StringToHGlobalAnsi(sLyrName);
            IntPtr pOutputFullFileName = Marshal.StringToHGlobalAnsi(sOutputFullFileName);

            // The thread count is absent from this export, so outputBitPerPixel is the last value
            // sent.
            TReturnCode r = DLL_OutputImageFile_SimulateReality(pOdbDirOrTgzFileName, pStepName, pLyrName, stepMinX, stepMinY, stepMaxX, stepMaxY,
                                                                outputDPI, pOutputFullFileName, ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pStepName);
            Marshal.FreeHGlobal(pLyrName);
            Marshal.FreeHGlobal(pOutputFullFileName);

            return r == TReturnCode.rcSuccess;
        }

        //'輸出多分層影像，寫入檔案中, 以模擬真實方式表現
        [DllImport(AssemblyName, EntryPoint = "DLL_OutputImageFile_SimulateRealityA", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_OutputImageFile_SimulateRealityA(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, TVectSide atSide,
                                                                  double outputDPI, IntPtr sOutputFullFileName,
                                                                  ref int imagePixelWidth, ref int imagePixelHeight,
                                                                  byte outputBitPerPixel = 24);
        /// <summary>
        /// Takes a TVectSide instead of a layer name, and no bounds rectangle, so the area drawn is
        /// chosen by the native side. The enum crosses the boundary as its underlying integer
        /// value.
        /// </summary>
        public static bool OutputImageFile_SimulateRealityA(string sOdbDirOrTgzFileName, string sStepName, TVectSide atSide,
            double outputDPI, string sOutputFullFileName,
            ref int imagePixelWidth, ref int imagePixelHeight,
            byte outputBitPerPixel = 24)
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);
            IntPtr pStepName = Marshal.StringToHGlobalAnsi(sStepName);
            IntPtr pOutputFullFileName = Marshal.StringToHGlobalAnsi(sOutputFullFileName);

            TReturnCode r = DLL_OutputImageFile_SimulateRealityA(pOdbDirOrTgzFileName, pStepName, atSide, outputDPI, pOutputFullFileName,
                                                                 ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pStepName);
            Marshal.FreeHGlobal(pOutputFullFileName);

            return r == TReturnCode.rcSuccess;
        }

        //'transfer one layers of Step Image to the memory pointer for following process
        [DllImport(AssemblyName, EntryPoint = "DLL_RenderImageInMemory", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_RenderImageInMemory(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sOneLyrName,
                                                     double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
                                                     double outputDPI, ref IntPtr pImageStart0, ref int imageSizeTotalMB,
                                                     ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
                                                     byte outputBitPerPixel = 8, IntPtr sSaveToBmpFileName = default);
        /// <summary>
        /// Renders into memory instead of a file. pImageStart0 receives the buffer address,
        /// stride_BytesPerRow the byte distance between rows, and the total size, width and height
        /// come back through the other refs. This wrapper does not free the buffer. The pointer,
        /// stride, width, height and bit depth are the values that Image_FlipX, Image_Rotate,
        /// SaveImageFromMemory and the Paint methods take.
        /// </summary>
        public static bool RenderImageInMemory(string sOdbDirOrTgzFileName, string sStepName, string sOneLyrName,
            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
            double outputDPI, ref IntPtr pImageStart0, ref int imageSizeTotalMB,
            ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
            byte outputBitPerPixel = 8, string sSaveToBmpFileName = "")
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);
            IntPtr pStepName = Marshal.StringToHGlobalAnsi(sStepName);
            IntPtr pOneLyrName = Marshal.StringToHGlobalAnsi(sOneLyrName);
            // An empty sSaveToBmpFileName reaches the DLL as a pointer to an empty string, not the
            // null pointer the import's own default would give.
            IntPtr pSaveToBmpFileName = Marshal.StringToHGlobalAnsi(sSaveToBmpFileName);

            // pImageStart0 is passed by ref, so the DLL writes an address into the caller's IntPtr
            // variable. Whatever the variable held before is overwritten and is not released here.
            TReturnCode r = DLL_RenderImageInMemory(pOdbDirOrTgzFileName, pStepName, pOneLyrName, stepMinX, stepMinY, stepMaxX, stepMaxY,
                                                    outputDPI, ref pImageStart0, ref imageSizeTotalMB, ref stride_BytesPerRow,
                                                    ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel, pSaveToBmpFileName);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pStepName);
            Marshal.FreeHGlobal(pOneLyrName);
            Marshal.FreeHGlobal(pSaveToBmpFileName);

            return r == TReturnCode.rcSuccess;
        }

        //'transfer one layers of Step Image to the memory pointer for following process
        [DllImport(AssemblyName, EntryPoint = "DLL_RenderImageInMemory_SimulateRealityA", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_RenderImageInMemory_SimulateRealityA(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, TVectSide atSide,
                                                                      double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
                                                                      double outputDPI, ref IntPtr pImageStart0, ref int imageSizeTotalMB,
                                                                      ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
                                                                      byte outputBitPerPixel = 8, IntPtr sSaveToBmpFileName = default);
        /// <summary>
        /// Combines the side selection of OutputImageFile_SimulateRealityA with the in-memory
        /// outputs of RenderImageInMemory. The bounds rectangle is passed here as well, and the bit
        /// depth defaults to 8, not the 24 used by the file-writing simulate variants.
        /// </summary>
        public static bool RenderImageInMemory_SimulateRealityA(string sOdbDirOrTgzFileName, string sStepName, TVectSide atSide,
            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
            double outputDPI, ref IntPtr pImageStart0, ref int imageSizeTotalMB,
            ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
            byte outputBitPerPixel = 8, string sSaveToBmpFileName = "")
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);
            IntPtr pStepName = Marshal.StringToHGlobalAnsi(sStepName);
            IntPtr pSaveToBmpFileName = Marshal.StringToHGlobalAnsi(sSaveToBmpFileName);

            TReturnCode r = DLL_RenderImageInMemory_SimulateRealityA(pOdbDirOrTgzFileName, pStepName, atSide, stepMinX, stepMinY, stepMaxX, stepMaxY,
                                                                     outputDPI, ref pImageStart0, ref imageSizeTotalMB, ref stride_BytesPerRow,
                                                                     ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel, pSaveToBmpFileName);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pStepName);
            Marshal.FreeHGlobal(pSaveToBmpFileName);

            return r == TReturnCode.rcSuccess;
        }

        //'Flip pImageStart0 從圖素記憶體pImageStart0取得影像，將該影像X軸旋轉180度，若旋轉成功則輸入與輸出記憶體仍為pImageStart0
        [DllImport(AssemblyName, EntryPoint = "DLL_Image_FlipX", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_Image_FlipX(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, byte BitPerPixel);
        /// <summary>
        /// Works on the caller's buffer, so nothing is allocated or freed and no string is
        /// marshaled. rcFail returns false without a message box; only other non-success codes show
        /// one, unlike the rendering wrappers, which also report rcFail.
        /// </summary>
        public static bool Image_FlipX(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, byte BitPerPixel)
        {
            // Stride and width are separate values because rows can be padded. An 8-bit image 1001
            // pixels wide has 1001 bytes of pixels per row, but a 1004-byte stride when rows are
            // padded to a multiple of 4.
            var returnCode = DLL_Image_FlipX(pImageStart0, stride_BytesPerRow, imagePixelWidth, imagePixelHeight, BitPerPixel);
            if (returnCode != TReturnCode.rcSuccess && returnCode != TReturnCode.rcFail)
                MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'Flip pImageStart0 從圖素記憶體pImageStart0取得影像，將該影像Y軸旋轉180度，若旋轉成功則輸入與輸出記憶體仍為pImageStart0
        [DllImport(AssemblyName, EntryPoint = "DLL_Image_FlipY", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_Image_FlipY(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, byte BitPerPixel);
        /// <summary>
        /// Same arguments and message rules as Image_FlipX, through the Y-axis export.
        /// </summary>
        public static bool Image_FlipY(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight, byte BitPerPixel)
        {
            var returnCode = DLL_Image_FlipY(pImageStart0, stride_BytesPerRow, imagePixelWidth, imagePixelHeight, BitPerPixel);
            if (returnCode != TReturnCode.rcSuccess && returnCode != TReturnCode.rcFail)
                MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'Rotate pImageStart0 從圖素記憶體pImageStart0取得影像，將該影像順時鐘旋轉rotateDegree角度，若旋轉成功則輸入與輸出記憶體為不同記憶體pRotImageStart0，反之則回復原來狀態
        [DllImport(AssemblyName, EntryPoint = "DLL_Image_Rotate", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_Image_Rotate(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight,
                                              byte BitPerPixel, double rotateDegree, ref IntPtr pRotImageStart0,
                                              ref int rotStride_BytesPerRow, ref int rotImagePixelWidth, ref int rotImagePixelHeight);
        /// <summary>
        /// The rotated image comes back through pRotImageStart0 with its own stride, width and
        /// height, because rotation can change the dimensions. Example: a 100 x 40 image turned 90
        /// degrees needs 40 x 100 pixels. Later calls on the new buffer must therefore use the rot
        /// values, not the input ones.
        /// </summary>
        public static bool Image_Rotate(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight,
            byte BitPerPixel, double rotateDegree, ref IntPtr pRotImageStart0,
            ref int rotStride_BytesPerRow, ref int rotImagePixelWidth, ref int rotImagePixelHeight)
        {
            // pImageStart0 is passed by value, so the DLL cannot change which buffer the caller's
            // variable refers to; only pRotImageStart0 can receive a new address.
            var returnCode = DLL_Image_Rotate(pImageStart0, stride_BytesPerRow, imagePixelWidth, imagePixelHeight,
                                              BitPerPixel, rotateDegree, ref pRotImageStart0,
                                              ref rotStride_BytesPerRow, ref rotImagePixelWidth, ref rotImagePixelHeight);
            if (returnCode != TReturnCode.rcSuccess && returnCode != TReturnCode.rcFail)
                MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'Scale pImageStart0 縮放影像比例，若縮放成功則輸入與輸出記憶體為不同記憶體pScaleImageStart0，反之則回復原來狀態
        [DllImport(AssemblyName, EntryPoint = "DLL_Image_Scale", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_Image_Scale(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight,
                                             byte BitPerPixel, double scale, ref IntPtr pScaleImageStart0,
                                             ref int scaleStride_BytesPerRow, ref int scaleImagePixelWidth, ref int scaleImagePixelHeight);
        /// <summary>
        /// Example: at scale 0.5, a 1000 x 600 image would need 500 x 300 pixels. The actual size
        /// is whatever the DLL reports in scaleImagePixelWidth and scaleImagePixelHeight, and those
        /// values, with scaleStride_BytesPerRow, describe pScaleImageStart0 for later calls.
        /// </summary>
        public static bool Image_Scale(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight,
            byte BitPerPixel, double scale, ref IntPtr pScaleImageStart0,
            ref int scaleStride_BytesPerRow, ref int scaleImagePixelWidth, ref int scaleImagePixelHeight)
        {
            var returnCode = DLL_Image_Scale(pImageStart0, stride_BytesPerRow, imagePixelWidth, imagePixelHeight,
                                             BitPerPixel, scale, ref pScaleImageStart0,
                                             ref scaleStride_BytesPerRow, ref scaleImagePixelWidth, ref scaleImagePixelHeight);
            if (returnCode != TReturnCode.rcSuccess && returnCode != TReturnCode.rcFail)
                MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'Align Image Width 重新對齊影像寬度為4的倍數，若對齊成功則輸入與輸出記憶體為不同記憶體pAlignedImageStart0，反之則回復原來狀態
        [DllImport(AssemblyName, EntryPoint = "DLL_Image_Align4Bytes", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_Image_Align4Bytes(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight,
                                                   byte BitPerPixel, ref IntPtr pAlignedImageStart0,
                                                   ref int alignedImagePixelWidth, ref int alignedStride_BytesPerRow);
        /// <summary>
        /// Worked numbers: 24 bits per pixel at width 101 gives 303 bytes of pixel data per row,
        /// and the next multiple of 4 is 304. The reported width and stride go with the buffer in
        /// pAlignedImageStart0. Note that the outputs are width before stride here, the reverse of
        /// the rot and scale order.
        /// </summary>
        public static bool Image_Align4Bytes(IntPtr pImageStart0, int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight,
            byte BitPerPixel, ref IntPtr pAlignedImageStart0,
            ref int alignedImagePixelWidth, ref int alignedStride_BytesPerRow)
        {
            var returnCode = DLL_Image_Align4Bytes(pImageStart0, stride_BytesPerRow, imagePixelWidth, imagePixelHeight,
                                                   BitPerPixel, ref pAlignedImageStart0,
                                                   ref alignedImagePixelWidth, ref alignedStride_BytesPerRow);
            if (returnCode != TReturnCode.rcSuccess && returnCode != TReturnCode.rcFail)
                MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'load the image file to memory, so the image can be used for others without the external image disk file saving
        [DllImport(AssemblyName, EntryPoint = "DLL_LoadImageInMemory", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_LoadImageInMemory(IntPtr sImageFileName, ref IntPtr pImageStart0, ref int imageSizeTotalMB,
                                                   ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
                                                   ref byte aBitPerPixel);
        /// <summary>
        /// Reads an image file into memory and reports the buffer and its full description,
        /// including bits per pixel, through refs. Any code other than rcSuccess shows a box,
        /// rcFail included. The file name copy is freed after the message; the image buffer is not
        /// freed here.
        /// </summary>
        public static bool LoadImageInMemory(string sImageFileName, ref IntPtr pImageStart0, ref int imageSizeTotalMB,
            ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
            ref byte aBitPerPixel)
        {
            IntPtr pImageFileName = Marshal.StringToHGlobalAnsi(sImageFileName);
            var returnCode = DLL_LoadImageInMemory(pImageFileName, ref pImageStart0, ref imageSizeTotalMB,
                                                   ref stride_BytesPerRow, ref imagePixelWidth, ref imagePixelHeight,
                                                   ref aBitPerPixel);
            if (returnCode != TReturnCode.rcSuccess)
                MessageBox.Show(sReturnCode.Str(returnCode));
            Marshal.FreeHGlobal(pImageFileName);
            return returnCode == TReturnCode.rcSuccess;
        }

        //'save the image memory to image file for windows standard image file format, bmp, jpg,...etc
        [DllImport(AssemblyName, EntryPoint = "DLL_SaveImageFromMemory", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_SaveImageFromMemory(IntPtr sImageFileName, IntPtr pImageStart0, int imageSizeTotalMB,
                                                     int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight,
                                                     byte aBitPerPixel);
        /// <summary>
        /// The counterpart of LoadImageInMemory. The same description values go in by value, so a
        /// buffer from LoadImageInMemory or RenderImageInMemory can be written out with the values
        /// those calls returned.
        /// </summary>
        public static bool SaveImageFromMemory(string sImageFileName, IntPtr pImageStart0, int imageSizeTotalMB,
            int stride_BytesPerRow, int imagePixelWidth, int imagePixelHeight,
            byte aBitPerPixel)
        {
            IntPtr pImageFileName = Marshal.StringToHGlobalAnsi(sImageFileName);
            var returnCode = DLL_SaveImageFromMemory(pImageFileName, pImageStart0, imageSizeTotalMB,
                                                     stride_BytesPerRow, imagePixelWidth, imagePixelHeight,
                                                     aBitPerPixel);
            if (returnCode != TReturnCode.rcSuccess)
                MessageBox.Show(sReturnCode.Str(returnCode));
            Marshal.FreeHGlobal(pImageFileName);
            return returnCode == TReturnCode.rcSuccess;
        }

        #endregion ODB Information

        #region CAD To Raster Image

        #region File Output

        //'輸出CAD影像，寫入檔案中
        [DllImport(AssemblyName, EntryPoint = "DLL_OutputImageFile_CAD", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_OutputImageFile_CAD(IntPtr sCadFileName,
                                                     double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
                                                     double outputDPI, IntPtr sOutputFullFileName,
                                                     ref int imagePixelWidth, ref int imagePixelHeight,
                                                     byte outputBitPerPixel = 8, int threadCount = 1);
        /// <summary>
        /// Same as OutputImageFile, but for a single CAD file, so there is no step or layer name.
        /// The rcFail text says "CAD File" instead of "ODB TGZ File".
        /// </summary>
        public static bool OutputImageFile_CAD(string sCadFileName,
            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
            double outputDPI, string sOutputFullFileName,
            ref int imagePixelWidth, ref int imagePixelHeight,
            byte outputBitPerPixel = 8, int threadCount = 1)
        {
            IntPtr pCadFileName = Marshal.StringToHGlobalAnsi(sCadFileName);
            IntPtr pOutputFullFileName = Marshal.StringToHGlobalAnsi(sOutputFullFileName);

            TReturnCode r = DLL_OutputImageFile_CAD(pCadFileName, stepMinX, stepMinY, stepMaxX, stepMaxY, outputDPI, pOutputFullFileName,
                                                    ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel, threadCount);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sCadFileName))
                    MessageBox.Show(string.Format("{0} may not be a CAD File.", sCadFileName));
                else if (System.IO.Directory.Exists(sCadFileName))
                    MessageBox.Show(string.Format("{0} may not be a CAD File.", sCadFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pCadFileName);
            Marshal.FreeHGlobal(pOutputFullFileName);

            return r == TReturnCode.rcSuccess;
        }

        #endregion File Output

        //'transfer one layers of CAD Image to the memory pointer for following process
        [DllImport(AssemblyName, EntryPoint = "DLL_RenderImageInMemory_CAD", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_RenderImageInMemory_CAD(IntPtr sCadFileName,
                                                         double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
                                                         double outputDPI, ref IntPtr pImageStart0, ref int imageSizeTotalMB,
                                                         ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
                                                         byte outputBitPerPixel = 8, IntPtr sSaveToBmpFileName = default);
        /// <summary>
        /// In-memory counterpart of OutputImageFile_CAD. It has the same outputs as
        /// RenderImageInMemory and the same handling of an empty sSaveToBmpFileName.
        /// </summary>
        public static bool RenderImageInMemory_CAD(string sCadFileName,
            double stepMinX, double stepMinY, double stepMaxX, double stepMaxY,
            double outputDPI, ref IntPtr pImageStart0, ref int imageSizeTotalMB,
            ref int stride_BytesPerRow, ref int imagePixelWidth, ref int imagePixelHeight,
            byte outputBitPerPixel = 8, string sSaveToBmpFileName = "")
        {
            IntPtr pCadFileName = Marshal.StringToHGlobalAnsi(sCadFileName);
            IntPtr pSaveToBmpFileName = Marshal.StringToHGlobalAnsi(sSaveToBmpFileName);

            TReturnCode r = DLL_RenderImageInMemory_CAD(pCadFileName, stepMinX, stepMinY, stepMaxX, stepMaxY, outputDPI,
                                                        ref pImageStart0, ref imageSizeTotalMB, ref stride_BytesPerRow,
                                                        ref imagePixelWidth, ref imagePixelHeight, outputBitPerPixel, pSaveToBmpFileName);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sCadFileName))
                    MessageBox.Show(string.Format("{0} may not be a CAD File.", sCadFileName));
                else if (System.IO.Directory.Exists(sCadFileName))
                    MessageBox.Show(string.Format("{0} may not be a CAD File.", sCadFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pCadFileName);
            Marshal.FreeHGlobal(pSaveToBmpFileName);

            return r == TReturnCode.rcSuccess;
        }

        //'取得影像檔最大最小座標，一般正負值都設定為-1
        [DllImport(AssemblyName, EntryPoint = "DLL_GetCamFileMinMax", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetCamFileMinMax(IntPtr sCamFileName, ref double aMinX, ref double aMinY, ref double aMaxX, ref double aMaxY,
                                                  TValueUnit valueUnit = TValueUnit.uMM);
        /// <summary>
        /// This GetOdbStepMinMax overload is told apart from the ODB one by its parameter list: one
        /// path and four ref doubles, with no step name. It calls the CAM-file export with uMM and
        /// shows the result text on every outcome, success included.
        /// </summary>
        public static bool GetOdbStepMinMax(string sCamFileName, ref double aMinX, ref double aMinY, ref double aMaxX, ref double aMaxY)
        {
            IntPtr pCamFileName = Marshal.StringToHGlobalAnsi(sCamFileName);
            var returnCode = DLL_GetCamFileMinMax(pCamFileName, ref aMinX, ref aMinY, ref aMaxX, ref aMaxY, TValueUnit.uMM);
            MessageBox.Show(sReturnCode.Str(returnCode));
            Marshal.FreeHGlobal(pCamFileName);
            return returnCode == TReturnCode.rcSuccess;
        }

        #region CAD To CAD File Conversion

        //'轉換ODB++任意Step和Layer為CAD檔案
        [DllImport(AssemblyName, EntryPoint = "DLL_FileConvert_Odb2CAD", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_FileConvert_Odb2CAD(IntPtr sOdbDirOrTgzFileName, IntPtr sStepName, IntPtr sLayerNames, IntPtr sOutputCadFileName);
        /// <summary>
        /// sLayerNames is passed as one string, so several layers must already be joined in the
        /// form the DLL accepts. The output CAD path is an input as well; nothing is read back
        /// except the return code.
        /// </summary>
        public static bool FileConvert_Odb2CAD(string sOdbDirOrTgzFileName, string sStepName, string sLayerNames, string sOutputCadFileName)
        {
            IntPtr pOdbDirOrTgzFileName = Marshal.StringToHGlobalAnsi(sOdbDirOrTgzFileName);
            IntPtr pStepName = Marshal.StringToHGlobalAnsi(sStepName);
            IntPtr pLayerNames = Marshal.StringToHGlobalAnsi(sLayerNames);
            IntPtr pOutputCadFileName = Marshal.StringToHGlobalAnsi(sOutputCadFileName);

            TReturnCode r = DLL_FileConvert_Odb2CAD(pOdbDirOrTgzFileName, pStepName, pLayerNames, pOutputCadFileName);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else if (System.IO.Directory.Exists(sOdbDirOrTgzFileName))
                    MessageBox.Show(string.Format("{0} may not be a ODB TGZ File.", sOdbDirOrTgzFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pOdbDirOrTgzFileName);
            Marshal.FreeHGlobal(pStepName);
            Marshal.FreeHGlobal(pLayerNames);
            Marshal.FreeHGlobal(pOutputCadFileName);

            return r == TReturnCode.rcSuccess;
        }

        //'轉換任意CAD資料為Gerber274X檔案
        [DllImport(AssemblyName, EntryPoint = "DLL_FileConvert_CAD2CAD", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_FileConvert_CAD2CAD(IntPtr sInputCadFileName, IntPtr sOutputCadFileName);
        /// <summary>
        /// Only two string inputs. On rcFail the path check tests sInputCadFileName, in the same
        /// way the other wrappers test their data path.
        /// </summary>
        public static bool FileConvert_CAD2CAD(string sInputCadFileName, string sOutputCadFileName)
        {
            IntPtr pInputCadFileName = Marshal.StringToHGlobalAnsi(sInputCadFileName);
            IntPtr pOutputCadFileName = Marshal.StringToHGlobalAnsi(sOutputCadFileName);

            TReturnCode r = DLL_FileConvert_CAD2CAD(pInputCadFileName, pOutputCadFileName);
            if (r == TReturnCode.rcSuccess)
            {

            }
            else if (r == TReturnCode.rcFail)
            {
                if (System.IO.File.Exists(sInputCadFileName))
                    MessageBox.Show(string.Format("{0} may not be a CAD File.", sInputCadFileName));
                else if (System.IO.Directory.Exists(sInputCadFileName))
                    MessageBox.Show(string.Format("{0} may not be a CAD File.", sInputCadFileName));
                else
                    MessageBox.Show(sReturnCode.Str(r));
            }
            else
            {
                MessageBox.Show(sReturnCode.Str(r));
            }

            Marshal.FreeHGlobal(pInputCadFileName);
            Marshal.FreeHGlobal(pOutputCadFileName);

            return r == TReturnCode.rcSuccess;
        }

        #endregion CAD To CAD File Conversion

        //檢查是否有合法Licence
        [DllImport(AssemblyName, EntryPoint = "DLL_IsAuthoized", CharSet = TargetCharSet,
            CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_IsAuthorized();
        /// <summary>
        /// Shows no message, and every code other than rcSuccess becomes false. The export is
        /// looked up by the EntryPoint string on the import, not by this method's name, so that
        /// string must match the DLL's export exactly.
        /// </summary>
        public static bool IsAuthorized()
        {
            var returnCode = DLL_IsAuthorized();
            return returnCode == TReturnCode.rcSuccess;
        }

        //'清除解析影像DATA
        [DllImport(AssemblyName, EntryPoint = "DLL_ClearCamData", CharSet = TargetCharSet,
            CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_ClearCamData();
        /// <summary>
        /// Silent like IsAuthorized. It takes no arguments, so whatever it clears is state held
        /// inside the library between calls.
        /// </summary>
        public static bool ClearCamData()
        {
            var returnCode = DLL_ClearCamData();
            return returnCode == TReturnCode.rcSuccess;
        }

        #endregion CAD To Raster Image

        #region Render(regenerate) Raster Image

        /// <summary>
        /// Holds the delegate handed to the DLL. The marshaler builds a native function pointer for
        /// it, and that pointer stays valid only while the delegate is reachable from managed code.
        /// This static field keeps it alive for the lifetime of the AppDomain, so the garbage
        /// collector cannot reclaim it while the library may still call back.
        /// </summary>
        static readonly OnRunningProgressHandler m_callback;
        [DllImport(AssemblyName, EntryPoint = "DLL_AssignCallBackFunc", CharSet = TargetCharSet,
            CallingConvention = TargetCallingConvention)]
        static extern void DLL_AssignCallBackFunc(OnRunningProgressHandler callback);

        /// <summary>
        /// Runs once, before the first use of any member of the class, so the callback is
        /// registered before any other export is called. This is the first call into the DLL, so a
        /// missing or unloadable library fails here. The runtime wraps that error in a
        /// TypeInitializationException, and every later access to the class throws in the same way.
        /// </summary>
        static ClsRvConverter()
        {
            // Assigned before registration, so the field already roots the delegate when the DLL
            // receives its pointer.
            m_callback = new OnRunningProgressHandler(OnRunningProgress);
            DLL_AssignCallBackFunc(m_callback);
        }
        /// <summary>
        /// Receives the two percentages by ref and the task texts as ANSI string pointers. Only
        /// maintask is read and shown; both percentages and childtask are ignored. MessageBox.Show
        /// blocks until the user closes it, and the DLL's call into this method does not return
        /// until then, so each progress report pauses the native work.
        /// </summary>
        private static void OnRunningProgress(ref byte mainPercent, ref byte childPercent, IntPtr maintask, IntPtr childtask)
        {
            MessageBox.Show(Marshal.PtrToStringAnsi(maintask));
        }

        //'在不複判的情況下執行client-viewer的機制：
        //'View_Mm2PixelXY 將mm單位系統轉換到pixel影像中的座標位置，
        //'View_Pixel2MmXY 將pixel影像中的座標位置轉換到mm單位系統中

        //'使用這個函數來回圖素座標位與實際mm位置的換轉(Dll)，不需操作RastView_Ctrl或RastView_Struct
        [DllImport(AssemblyName, EntryPoint = "DLL_View_Mm2PixelXY", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_View_Mm2PixelXY(double viewMinX_mm, double viewMinY_mm,
                                                 double viewMaxX_mm, double viewMaxY_mm,
                                                 int viewMinX_pixel, int viewMinY_pixel,
                                                 int viewMaxX_pixel, int viewMaxY_pixel,
                                                 double inputMmX, double inputMmY,
                                                 ref int outputPixelX, ref int outputPixelY);
        /// <summary>
        /// All inputs arrive on every call: the mm rectangle, the pixel rectangle and the point.
        /// Both results come back by ref, and the result text is shown on every call, success
        /// included, so converting many points shows one box per point.
        /// </summary>
        public static bool View_Mm2PixelXY(double viewMinX_mm, double viewMinY_mm,
            double viewMaxX_mm, double viewMaxY_mm,
            int viewMinX_pixel, int viewMinY_pixel,
            int viewMaxX_pixel, int viewMaxY_pixel,
            double inputMmX, double inputMmY,
            ref int outputPixelX, ref int outputPixelY)
        {
            var returnCode = DLL_View_Mm2PixelXY(viewMinX_mm, viewMinY_mm,
                                                 viewMaxX_mm, viewMaxY_mm,
                                                 viewMinX_pixel, viewMinY_pixel,
                                                 viewMaxX_pixel, viewMaxY_pixel,
                                                 inputMmX, inputMmY,
                                                 ref outputPixelX, ref outputPixelY);
            // The ref outputs already hold the converted values when the box opens, because the
            // native call has returned by then.
            MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'使用這個函數來回圖素座標位與實際mm位置的換轉(Dll)，不需操作RastView_Ctrl或RastView_Struct
        [DllImport(AssemblyName, EntryPoint = "DLL_View_Pixel2MmXY", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_View_Pixel2MmXY(double viewMinX_mm, double viewMinY_mm,
                                                 double viewMaxX_mm, double viewMaxY_mm,
                                                 int viewMinX_pixel, int viewMinY_pixel,
                                                 int viewMaxX_pixel, int viewMaxY_pixel,
                                                 int inputPixelX, int inputPixelY,
                                                 ref double outputMmX, ref double outputMmY);
        /// <summary>
        /// The inverse of View_Mm2PixelXY, with the same eight rectangle arguments in the same
        /// order. The pixel input is an int and the mm output a double, so a round trip from mm to
        /// pixels and back cannot always return the starting mm value.
        /// </summary>
        public static bool View_Pixel2MmXY(double viewMinX_mm, double viewMinY_mm,
            double viewMaxX_mm, double viewMaxY_mm,
            int viewMinX_pixel, int viewMinY_pixel,
            int viewMaxX_pixel, int viewMaxY_pixel,
            int inputPixelX, int inputPixelY,
            ref double outputMmX, ref double outputMmY)
        {
            var returnCode = DLL_View_Pixel2MmXY(viewMinX_mm, viewMinY_mm,
                                                 viewMaxX_mm, viewMaxY_mm,
                                                 viewMinX_pixel, viewMinY_pixel,
                                                 viewMaxX_pixel, viewMaxY_pixel,
                                                 inputPixelX, inputPixelY,
                                                 ref outputMmX, ref outputMmY);
            MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }
        //'快速view-module運算，不使用RastView_Ctrl
        //'使用這個函數，來更新輸入輸出座標系統範圍，如果於此更新座標範圍則於此函數的回傳部分回傳View結構，若為nothing則回傳null
        [DllImport(AssemblyName, EntryPoint = "DLL_QuickView_UpdateView", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_QuickView_UpdateView(double viewMinX_mm, double viewMinY_mm,
                                                    double viewMaxX_mm, double viewMaxY_mm,
                                                    int viewMinX_pixel, int viewMinY_pixel,
                                                    int viewMaxX_pixel, int viewMaxY_pixel,
                                                    IntPtr pReturnView = default);
        /// <summary>
        /// Sends the view rectangles without a point. The two QuickView conversion methods below
        /// take no rectangles, so the mapping they use is held by the library, not by anything in
        /// this class. pReturnView defaults to a null pointer and is passed straight through.
        /// </summary>
        public static bool QuickView_UpdateView(double viewMinX_mm, double viewMinY_mm,
            double viewMaxX_mm, double viewMaxY_mm,
            int viewMinX_pixel, int viewMinY_pixel,
            int viewMaxX_pixel, int viewMaxY_pixel,
            IntPtr pReturnView = default)
        {
            var returnCode = DLL_QuickView_UpdateView(viewMinX_mm, viewMinY_mm,
                                                  viewMaxX_mm, viewMaxY_mm,
                                                  viewMinX_pixel, viewMinY_pixel,
                                                  viewMaxX_pixel, viewMaxY_pixel,
                                                  pReturnView);
            MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'使用這個函數，來更新輸入輸出座標系統範圍，如果於此更新座標範圍則於此函數的回傳部分回傳View結構，若為nothing則回傳null
        [DllImport(AssemblyName, EntryPoint = "DLL_QuickView_Mm2PixelXY", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_QuickView_Mm2PixelXY(double inputMmX, double inputMmY,
                                                    ref int outputPixelX, ref int outputPixelY,
                                                    IntPtr pReturnView = default);
        /// <summary>
        /// Always passes IntPtr.Zero as the view pointer, so callers of this wrapper cannot receive
        /// a view structure, whereas QuickView_Pixel2MmXY forwards its pReturnView.
        /// </summary>
        public static bool QuickView_Mm2PixelXY(double inputMmX, double inputMmY,
            ref int outputPixelX, ref int outputPixelY)
        {
            var returnCode = DLL_QuickView_Mm2PixelXY(inputMmX, inputMmY,
                                                  ref outputPixelX, ref outputPixelY, IntPtr.Zero);
            MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'使用這個函數，來更新輸入輸出座標系統範圍，如果於此更新座標範圍則於此函數的回傳部分回傳View結構，若為nothing則回傳null
        [DllImport(AssemblyName, EntryPoint = "DLL_QuickView_Pixel2MmXY", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_QuickView_Pixel2MmXY(int inputPixelX, int inputPixelY,
                                                    ref double outputMmX, ref double outputMmY,
                                                    IntPtr pReturnView = default);
        /// <summary>
        /// Takes integer pixel input and returns mm by ref. The result text is shown on every call,
        /// like the other view wrappers.
        /// </summary>
        public static bool QuickView_Pixel2MmXY(int inputPixelX, int inputPixelY,
            ref double outputMmX, ref double outputMmY,
            IntPtr pReturnView = default)
        {
            var returnCode = DLL_QuickView_Pixel2MmXY(inputPixelX, inputPixelY,
                                                  ref outputMmX, ref outputMmY, pReturnView);
            MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'取得原點經過鏡射與旋轉後，於step-repeat上step座標
        [DllImport(AssemblyName, EntryPoint = "DLL_GetStepRepeatXY0", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetStepRepeatXY0(double oX, double oY,
                                                 ref double aStpRptX, ref double aStpRptY,
                                                 double datumnX, double datumnY,
                                                 double ccwRotDeg, bool mirrorX,
                                                 double shiftX, double shiftY);
        /// <summary>
        /// Maps (oX, oY) into step-repeat coordinates using a datum, a counter-clockwise rotation
        /// in degrees, an X mirror flag and a shift, all computed natively; the result lands in
        /// aStpRptX and aStpRptY. GetReverseStepRepeatXY0 takes the same five transform arguments
        /// in the same order, with input and output swapped, so a round trip uses identical
        /// transform values in both calls.
        /// </summary>
        public static bool GetStepRepeatXY0(double oX, double oY,
            ref double aStpRptX, ref double aStpRptY,
            double datumnX, double datumnY,
            double ccwRotDeg, bool mirrorX,
            double shiftX, double shiftY)
        {
            var returnCode = DLL_GetStepRepeatXY0(oX, oY,
                                                  ref aStpRptX, ref aStpRptY,
                                                  datumnX, datumnY,
                                                  ccwRotDeg, mirrorX,
                                                  shiftX, shiftY);
            MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'取得Step Repeat的原始座標於鏡射與旋轉的進入step之前座標
        [DllImport(AssemblyName, EntryPoint = "DLL_GetReverseStepRepeatXY0", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_GetReverseStepRepeatXY0(double aStpRptX, double aStpRptY,
                                                         ref double oX, ref double oY,
                                                         double datumnX, double datumnY,
                                                         double ccwRotDeg, bool mirrorX,
                                                         double shiftX, double shiftY);
        /// <summary>
        /// mirrorX crosses as a 4-byte BOOL. The transform arguments must be the ones given to
        /// GetStepRepeatXY0 for the same step-repeat placement.
        /// </summary>
        public static bool GetReverseStepRepeatXY0(double aStpRptX, double aStpRptY,
            ref double oX, ref double oY,
            double datumnX, double datumnY,
            double ccwRotDeg, bool mirrorX,
            double shiftX, double shiftY)
        {
            var returnCode = DLL_GetReverseStepRepeatXY0(aStpRptX, aStpRptY,
                                                     ref oX, ref oY,
                                                     datumnX, datumnY,
                                                     ccwRotDeg, mirrorX,
                                                     shiftX, shiftY);
            MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }

        //'Canvas An old 32bit or 24bpp image buffer for fill into?
        //'Image A new full-color image buffer.

        //將顯示擷取到可顯示區域內(Canvas分割區)
        [DllImport(AssemblyName, EntryPoint = "DLL_Paint_Home", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_Paint_Home(IntPtr CnvScan0, int CnvRowBytes, int CnvWidth, int CnvHeight,
                                            int CnvBitsPerPixel, IntPtr ImgScan0, int ImgRowBytes,
                                            int ImgWidth, int ImgHeight, int ImgBitsPerPixel,
                                            bool cnvDIBUpWard = true, bool ImgDIBUpWard = true, IntPtr pReturnRastView = default);
        /// <summary>
        /// Describes two pixel buffers: the canvas to draw into and the image to draw from, each by
        /// start pointer, row bytes, width, height and bits per pixel. The two DIBUpWard flags
        /// default to true and give each buffer's DIB row direction. RenderImageInMemory's pointer,
        /// stride, width and height fit the Img slots, but bits per pixel is an int here, not the
        /// byte used elsewhere.
        /// </summary>
        public static bool Paint_Home(IntPtr CnvScan0, int CnvRowBytes, int CnvWidth, int CnvHeight,
            int CnvBitsPerPixel, IntPtr ImgScan0, int ImgRowBytes,
            int ImgWidth, int ImgHeight, int ImgBitsPerPixel,
            bool cnvDIBUpWard = true, bool ImgDIBUpWard = true, IntPtr pReturnRastView = default)
        {
            var returnCode = DLL_Paint_Home(CnvScan0, CnvRowBytes, CnvWidth, CnvHeight,
                                              CnvBitsPerPixel, ImgScan0, ImgRowBytes,
                                              ImgWidth, ImgHeight, ImgBitsPerPixel,
                                              cnvDIBUpWard, ImgDIBUpWard, pReturnRastView);
            MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }
        //將畫布(Canvas)與影像(Image) 依感興趣的縮放區域之後，擷取到可顯示區域內(Canvas分割區)
        [DllImport(AssemblyName, EntryPoint = "DLL_Paint_Zoom", CharSet = TargetCharSet, CallingConvention = TargetCallingConvention)]
        static extern TReturnCode DLL_Paint_Zoom(int ImgZoomMinX, int ImgZoomMinY, int ImgZoomMaxX, int ImgZoomMaxY,
                                                 IntPtr CnvScan0, int CnvRowBytes, int CnvWidth, int CnvHeight,
                                                 int CnvBitsPerPixel, IntPtr ImgScan0, int ImgRowBytes,
                                                 int ImgWidth, int ImgHeight, int ImgBitsPerPixel,
                                                 bool cnvDIBUpWard = true, bool ImgDIBUpWard = true,
                                                 IntPtr pReturnRastView = default);
        /// <summary>
        /// Same buffer arguments as Paint_Home, preceded by a zoom rectangle in integer image
        /// pixels, not mm. A window known in mm can be turned into these values with
        /// View_Mm2PixelXY or QuickView_Mm2PixelXY first.
        /// </summary>
        public static bool Paint_Zoom(int ImgZoomMinX, int ImgZoomMinY, int ImgZoomMaxX, int ImgZoomMaxY,
            IntPtr CnvScan0, int CnvRowBytes, int CnvWidth, int CnvHeight,
            int CnvBitsPerPixel, IntPtr ImgScan0, int ImgRowBytes,
            int ImgWidth, int ImgHeight, int ImgBitsPerPixel,
            bool cnvDIBUpWard = true, bool ImgDIBUpWard = true,
            IntPtr pReturnRastView = default)
        {
            var returnCode = DLL_Paint_Zoom(ImgZoomMinX, ImgZoomMinY, ImgZoomMaxX, ImgZoomMaxY,
                                                  CnvScan0, CnvRowBytes, CnvWidth, CnvHeight,
                                                  CnvBitsPerPixel, ImgScan0, ImgRowBytes,
                                                  ImgWidth, ImgHeight, ImgBitsPerPixel,
                                                  cnvDIBUpWard, ImgDIBUpWard,
                                                  pReturnRastView);
            // The result text is shown after every paint, success included, so a redraw loop stops
            // at a message box for each call.
            MessageBox.Show(sReturnCode.Str(returnCode));
            return returnCode == TReturnCode.rcSuccess;
        }
        #endregion Render(regenerate) Raster Image
    }
}
