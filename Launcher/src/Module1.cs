/*
 * Connects a mixed native and managed Windows launcher to MFC, Win32, COM and the C runtime. It
 * declares native entry points, then supplies small overrides for the application, document, view,
 * frames and hosting window, each reaching object fields through fixed byte offsets in a 32-bit
 * layout. It also holds container and BSTR helpers, and the module's start and stop machinery: a
 * reference-counted lock, encoded exit-callback lists and app-domain load and unload handlers. At
 * run time, application init sets the working directory and records the foreground window. The
 * view then creates a CMainWindow, sizes it on each resize, starts it on the first nonzero size
 * and gives it a host window on first activation. Shutdown runs the registered exit callbacks
 * under the guard flags and counters below.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics;

partial class Module1
{
    /// <summary>
    /// DomainUnload sets this to 1 through Interlocked.Exchange, so only the first caller that sees
    /// 0 runs the unload body; ResetDefaultDomainUninitialized puts it back to 0.
    /// </summary>
    [FixedAddressValueTypeAttribute()]
    internal static int defaultDomainUninitialized;

    /// <summary>
    /// Each of the four b.Progress.State fields has a matching Reset method below that stores 0
    /// into it.
    /// </summary>
    [FixedAddressValueTypeAttribute()]
    internal static b.Progress.State vtablesState;

    /// <summary>
    /// Cleared to false by ResetIsDllMain.
    /// </summary>
    [FixedAddressValueTypeAttribute()]
    internal static bool isDllMain;

    [FixedAddressValueTypeAttribute()]
    internal static b.Progress.State nativeState;

    /// <summary>
    /// While this is 0, DomainUnload does nothing at all, including not touching
    /// defaultDomainUninitialized.
    /// </summary>
    [FixedAddressValueTypeAttribute()]
    internal static int defaultDomainInitialized;

    [FixedAddressValueTypeAttribute()]
    internal static b.Progress.State perProcessState;

    [FixedAddressValueTypeAttribute()]
    internal static b.Progress.State perAppDomainState;

    /// <summary>
    /// Measured in entries, not bytes; each entry is a 4-byte function pointer, so the initial 32
    /// entries match the 128-byte block that _initatexit_app_domain allocates.
    /// </summary>
    [FixedAddressValueTypeAttribute()]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Holds the list start only in EncodePointer form; it must go through DecodePointer before
    /// being dereferenced and be encoded again after any reallocation.
    /// </summary>
    [FixedAddressValueTypeAttribute()]
    internal unsafe static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Encoded pointer one past the last registered entry; it equals the begin value while the list
    /// is empty.
    /// </summary>
    [FixedAddressValueTypeAttribute()]
    internal unsafe static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw value of a GCHandle, or zero when none is stored; GetLockHandle turns a nonzero value
    /// back into a boxed GCHandle.
    /// </summary>
    [FixedAddressValueTypeAttribute()]
    internal unsafe static void* lockHandle;

    /// <summary>
    /// Counts InitializeLock calls that ReleaseLock has not yet matched; InitializeLock resets it
    /// to 0 only when it first creates the lock object.
    /// </summary>
    [FixedAddressValueTypeAttribute()]
    internal static int lockReferenceCount;

    /// <summary>
    /// The atexit helpers keep their list pointers in encoded form, so each use decodes with this
    /// and stores back through EncodePointer.
    /// </summary>
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurityAttribute()]
    [ReliabilityContractAttribute(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCriticalAttribute()]
    public unsafe static extern void* DecodePointer(void* Ptr);

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurityAttribute()]
    [SecurityCriticalAttribute()]
    [ReliabilityContractAttribute(Consistency.WillNotCorruptState, Cer.Success)]
    public unsafe static extern void* EncodePointer(void* Ptr);

    /// <summary>
    /// No DllImport here; the Unmanaged implementation flag means the body is native code in the
    /// same module.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [STAThreadAttribute()]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint _wWinMainCRTStartup();

    /// <summary>
    /// For the ThisCall declarations the first pointer parameter is the object the member runs on.
    /// The Create-style ones are handed raw storage as p0 and their result is used as the
    /// constructed object, as in LauncherDocGetDocObjectServer.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void FrameImplSetupToolbarMenu(CFrameImpl* p0, CMFCPopupMenu* p1, uint p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int OleDocIPFrameWndExPreCreateWindow(COleDocIPFrameWndEx* p0, tagCREATESTRUCTW* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int OleDropTargetRegister(COleDropTarget* p0, CWnd* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int OleIPFrameWndOnCreate(COleIPFrameWnd* p0, tagCREATESTRUCTW* p1);

    /// <summary>
    /// BstrDataFree uses this array-form release for the narrow string stored at offset 4 of the
    /// BSTR data block.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void DeleteArray(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void OleResizeBarDestroy(COleResizeBar* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern COleResizeBar* OleResizeBarCreate(COleResizeBar* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void OleDropTargetDestroy(COleDropTarget* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern COleDropTarget* OleDropTargetCreate(COleDropTarget* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void OleDocIPFrameWndExDestroy(COleDocIPFrameWndEx* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern COleDocIPFrameWndEx* OleDocIPFrameWndExCreate(COleDocIPFrameWndEx* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CRuntimeClass* OleDocIPFrameWndExGetThisClass();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void delete(void* p0);

    /// <summary>
    /// Takes a byte count; callers here test the result for null before constructing into it.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* @new(uint p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern char* _wcsdup(char* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint GetModuleFileNameW(HINSTANCE__* p0, char* p1, uint p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int WinAppInitApplication(CWinApp* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int WinAppExitInstance(CWinApp* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void free(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void DragAcceptFiles(HWND__* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int UpdateWindow(HWND__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int WndShowWindow(CWnd* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int WinAppProcessShellCommand(CWinApp* p0, CCommandLineInfo* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern int AfxSetOption(int p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void OleTemplateServerUpdateRegistry(COleTemplateServer* p0, OLE_APPTYPE p1, char** p2, char** p3, int p4);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void WinAppEnableShellOpen(CWinApp* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern int OleTemplateServerRegisterAll();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void WinAppLoadStdProfileSettings(CWinApp* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void WinAppOnFileNew(CWinApp* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void OleTemplateServerConnectTemplate(COleTemplateServer* p0, _GUID* p1, CDocTemplate* p2, int p3, int p4);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void WinAppAddDocTemplate(CWinApp* p0, CDocTemplate* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void DocTemplateSetServerInfo(CDocTemplate* p0, uint p1, uint p2, CRuntimeClass* p3, CRuntimeClass* p4);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CSingleDocTemplate* SingleDocTemplateCreate(CSingleDocTemplate* p0, uint p1, CRuntimeClass* p2, CRuntimeClass* p3, CRuntimeClass* p4);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void AfxEnableControlContainer(COccManager* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void WinAppParseCommandLine(CWinApp* p0, CCommandLineInfo* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void CommandLineInfoDestroy(CCommandLineInfo* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CCommandLineInfo* CommandLineInfoCreate(CCommandLineInfo* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CWinThread* AfxGetThread();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern int AfxMessageBox(uint p0, uint p1, uint p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern int AfxOleInit();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int WinAppRun(CWinApp* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int WinAppInitInstance(CWinApp* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HWND__* GetForegroundWindow();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int SetCurrentDirectoryW(char* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void OleObjectFactoryDestroy(COleObjectFactory* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint GetTickCount();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern COleTemplateServer* OleTemplateServerCreate(COleTemplateServer* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void WinAppDestroy(CWinApp* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CWinApp* WinAppCreate(CWinApp* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern ATL.an* StringCreate(ATL.an* p0, ATL.IAtlStringMgr* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern ATL.IAtlStringMgr* StringGetManager(ATL.an* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void SimpleStringConcatenate(ATL.ax* p0, char* p1, int p2, char* p3, int p4);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern char* SimpleStringGetBuffer(ATL.ax* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void StringDestroy(ATL.an* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern ATL.an* StringAssign(ATL.an* p0, ATL.ax* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern char* SysAllocStringByteLen(sbyte* p0, uint p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint SysStringByteLen(char* p0);

    /// <summary>
    /// BstrDataCreate calls this with an HRESULT when copying a BSTR fails.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void _com_issue_error(int p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void SysFreeString(char* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern ATL.ax* SimpleStringCreate(ATL.ax* p0, ATL.IAtlStringMgr* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern ATL.IAtlStringMgr* AfxGetStringManager();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void SimpleStringDestroy(ATL.ax* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int SimpleStringGetLength(ATL.ax* p0);

    /// <summary>
    /// Interlocked increment and decrement return the new value, which the BSTR and document
    /// reference counts use directly.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int InterlockedDecrement(int* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int StringLength(char* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern ATL.an* StringAppend(ATL.an* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern ATL.an* StringCreate(ATL.an* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern char* GetCommandLineW();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int __CxxQueryExceptionSize();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int __CxxDetectRethrow(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ExceptionDelete(CException* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int DispatchMessageW(tagMSG* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int TranslateMessage(tagMSG* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int PeekMessageW(tagMSG* p0, HWND__* p1, uint p2, uint p3, uint p4);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CDocObjectServer* DocObjectServerCreate(CDocObjectServer* p0, COleServerDoc* p1, IOleDocumentSite* p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void OleServerDocDestroy(COleServerDoc* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int OleServerDocExOnNewDocument(COleServerDocEx* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void AfxOleUnlockApp();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void AfxOleLockApp();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void CmdTargetEnableAutomation(CCmdTarget* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void OleServerDocExDestroy(COleServerDocEx* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern COleServerDocEx* OleServerDocExCreate(COleServerDocEx* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CRuntimeClass* OleServerDocExGetThisClass();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int InterlockedIncrement(int* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int EnableWindow(HWND__* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern char* wcsstr(char* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int _wcsicmp(char* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetClassNameW(HWND__* p0, char* p1, int p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HWND__* GetParent(HWND__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ViewOnActivateView(CView* p0, int p1, CView* p2, CView* p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int WndWindowProc(CWnd* p0, uint p1, uint p2, int p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int WndDefault(CWnd* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ViewOnDestroy(CView* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int ViewOnCreate(CView* p0, tagCREATESTRUCTW* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int ViewPreCreateWindow(CView* p0, tagCREATESTRUCTW* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ViewDestroy(CView* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CView* ViewCreate(CView* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CRuntimeClass* ViewGetThisClass();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int FrameWndOnCreate(CFrameWnd* p0, tagCREATESTRUCTW* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int DestroyMenu(HMENU__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int FrameWndPreCreateWindow(CFrameWnd* p0, tagCREATESTRUCTW* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void FrameWndDestroy(CFrameWnd* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CFrameWnd* FrameWndCreate(CFrameWnd* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CRuntimeClass* FrameWndGetThisClass();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* memmove(void* p0, void* p1, uint p2);

    /// <summary>
    /// TreeAllocate calls this on an oversized request or a null allocation and still returns null
    /// afterwards.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void ThrowBadAlloc();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern ATL.an* StringCreate(ATL.an* p0, ATL.an* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ThrowLengthError(sbyte* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int StringCompare(ATL.an* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ContainerOrphanAll(std._Container_base0* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ThrowOutOfRange(sbyte* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int LoadStringW(HINSTANCE__* p0, uint p1, char* p2, int p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern char* wcschr(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* NewArray(uint p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int DefWindowProcW(HWND__* p0, uint p1, uint p2, int p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int EndPaint(HWND__* p0, tagPAINTSTRUCT* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HDC__* BeginPaint(HWND__* p0, tagPAINTSTRUCT* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int TranslateAcceleratorW(HWND__* p0, HACCEL__* p1, tagMSG* p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetMessageW(tagMSG* p0, HWND__* p1, uint p2, uint p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HACCEL__* LoadAcceleratorsW(HINSTANCE__* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int SetEvent(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int UnregisterClassW(char* p0, HINSTANCE__* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int SystemParametersInfoW(uint p0, uint p1, void* p2, uint p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int ShowWindow(HWND__* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int PostMessageW(HWND__* p0, uint p1, uint p2, int p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int SetWindowLongW(HWND__* p0, int p1, int p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HWND__* CreateWindowExW(uint p0, char* p1, char* p2, uint p3, int p4, int p5, int p6, int p7, HWND__* p8, HMENU__* p9, HINSTANCE__* p10, void* p11);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern ushort RegisterClassExW(tagWNDCLASSEXW* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HICON__* LoadCursorW(HINSTANCE__* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HICON__* LoadIconW(HINSTANCE__* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern AFX_MODULE_STATE* AfxGetModuleState();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetClassInfoExW(HINSTANCE__* p0, char* p1, tagWNDCLASSEXW* p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int SetWindowPos(HWND__* p0, HWND__* p1, int p2, int p3, int p4, int p5, uint p6);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int IsWindow(HWND__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int SendMessageW(HWND__* p0, uint p1, uint p2, int p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint WaitForSingleObject(void* p0, uint p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int ResetEvent(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CloseHandle(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* CreateEventW(_SECURITY_ATTRIBUTES* p0, int p1, int p2, char* p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetWindowTextLengthW(HWND__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetTimeFormatW(uint p0, uint p1, _SYSTEMTIME* p2, char* p3, char* p4, int p5);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetDateFormatW(uint p0, uint p1, _SYSTEMTIME* p2, char* p3, char* p4, int p5);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void GetLocalTime(_SYSTEMTIME* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern int CloseClipboard();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* GlobalFree(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* SetClipboardData(uint p0, void* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GlobalUnlock(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* GlobalLock(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* GlobalAlloc(uint p0, uint p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern int EmptyClipboard();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int OpenClipboard(HWND__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int WriteFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* CreateFileW(char* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetSaveFileNameW(tagOFNW* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetWindowTextW(HWND__* p0, char* p1, int p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int MapWindowPoints(HWND__* p0, HWND__* p1, tagPOINT* p2, uint p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int SetWindowTextW(HWND__* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HWND__* GetDlgItem(HWND__* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint IsDlgButtonChecked(HWND__* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int EndDialog(HWND__* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int SetForegroundWindow(HWND__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetWindowRect(HWND__* p0, tagRECT* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HWND__* GetDesktopWindow();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* LocalFree(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint FormatMessageW(uint p0, void* p1, uint p2, uint p3, char* p4, uint p5, sbyte** p6);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int IsWindowVisible(HWND__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int IsWindowEnabled(HWND__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int RedrawWindow(HWND__* p0, tagRECT* p1, HRGN__* p2, uint p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetClientRect(HWND__* p0, tagRECT* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HWND__* SetParent(HWND__* p0, HWND__* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetWindowLongW(HWND__* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int MoveWindow(HWND__* p0, int p1, int p2, int p3, int p4, int p5);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int SetThreadPriority(void* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetThreadPriority(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* GetCurrentThread();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HWND__* SetFocus(HWND__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int _wtoi(char* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void PostQuitMessage(int p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint GetWindowThreadProcessId(HWND__* p0, uint* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int FreeLibrary(HINSTANCE__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HINSTANCE__* LoadLibraryW(char* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern ATL.an* StringAssign(ATL.an* p0, char* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern HICON__* SetCursor(HICON__* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CPoint* DCSetWindowOrg(CDC* p0, CPoint* p1, int p2, int p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int OleServerItemOnGetExtent(COleServerItem* p0, tagDVASPECT p1, CSize* p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void DocObjectServerItemDestroy(CDocObjectServerItem* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CDocObjectServerItem* DocObjectServerItemCreate(CDocObjectServerItem* p0, COleServerDoc* p1, int p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern CRuntimeClass* DocObjectServerItemGetThisClass();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* ConvertPointer(void* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern uint GetLastError();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* _getFiberPtrId();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void __security_init_cookie();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void Sleep(uint p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void _cexit();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true, ExactSpelling = false)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity()]
    internal static extern void terminate();

    /// <summary>
    /// Supplies the runtime class of COleDocIPFrameWndEx, so the in-place frame's class chain
    /// continues into it.
    /// </summary>
    internal unsafe static CRuntimeClass* InPlaceFrameGetBaseClass()
    {
        return OleDocIPFrameWndExGetThisClass();
    }

    internal unsafe static AFX_MSGMAP* InPlaceFrameGetMessageMap(CInPlaceFrame* p)
    {
        return rr();
    }

    internal unsafe static int InPlaceFramePreCreateWindow(CInPlaceFrame* p, tagCREATESTRUCTW* cs)
    {
        // Forwards unchanged to the base PreCreateWindow by reinterpreting the frame pointer as
        // its base type.
        return OleDocIPFrameWndExPreCreateWindow((COleDocIPFrameWndEx*)p, cs);
    }

    /// <summary>
    /// This docking and menu hook and the ones that follow return fixed values: 1 for closing panes
    /// and mini frames, tear-off menus and popup menus, and 0 for tooltip text, hit testing and
    /// menu images. OnDrawMenuLogo draws nothing.
    /// </summary>
    internal unsafe static int OnCloseDockingPane(COleDocIPFrameWndEx* p, CDockablePane* A_0)
    {
        return 1;
    }

    internal unsafe static int OnCloseMiniFrame(COleDocIPFrameWndEx* p, CPaneFrameWnd* A_0)
    {
        return 1;
    }

    internal unsafe static int OnTearOffMenu(COleDocIPFrameWndEx* p, CMFCPopupMenu* A_0, CPane* A_1)
    {
        return 1;
    }

    internal unsafe static void OnDrawMenuLogo(COleDocIPFrameWndEx* p, CDC* A_0, CMFCPopupMenu* A_1, CRect* A_2)
    {
    }

    internal unsafe static int GetToolbarButtonToolTipText(COleDocIPFrameWndEx* p, CMFCToolBarButton* A_0, ATL.an* A_1)
    {
        return 0;
    }

    internal unsafe static int OnMenuButtonToolHitTest(COleDocIPFrameWndEx* p, CMFCToolBarButton* A_0, tagTOOLINFOW* A_1)
    {
        return 0;
    }

    internal unsafe static int OnDrawMenuImage(COleDocIPFrameWndEx* p, CDC* A_0, CMFCToolBarMenuButton* A_1, CRect* A_2)
    {
        return 0;
    }

    internal unsafe static int OnShowCustomizePane(COleDocIPFrameWndEx* p, CMFCPopupMenu* pMenuPane, uint uiToolbarID)
    {
        // The frame implementation object is embedded at byte offset 404 of the frame, so that
        // address is passed as its pointer; the offset must match the frame's layout.
        FrameImplSetupToolbarMenu((CFrameImpl*)((IntPtr)p + 404), pMenuPane, uiToolbarID);
        return 1;
    }

    internal unsafe static int OnShowPopupMenu(COleDocIPFrameWndEx* p, CMFCPopupMenu* A_0)
    {
        return 1;
    }

    internal unsafe static uint FrameWndGetMenuBarState(CFrameWnd* p)
    {
        // Reads the signed int at offset 200 and reinterprets it as unsigned, so a stored -1 comes
        // back as 4294967295.
        return ((uint)(*(int*)((IntPtr)p + 200)));
    }

    /// <summary>
    /// This override and the three object overrides after it are empty, so no data exchange, dump,
    /// validity check or serialization happens through them.
    /// </summary>
    internal unsafe static void WndDoDataExchange(CWnd* p, CDataExchange* pDX)
    {
    }

    internal unsafe static void ObjectDump(CObject* p, CDumpContext* dc)
    {
    }

    internal unsafe static void ObjectAssertValid(CObject* p)
    {
    }

    internal unsafe static void ObjectSerialize(CObject* p, CArchive* ar)
    {
    }

    internal unsafe static void DeleteBlock(void* p)
    {
        // One-argument wrapper around delete that can be passed as a function pointer when a
        // constructor fails after @new.
        delete(p);
    }

    internal unsafe static AFX_MSGMAP* LauncherAppGetMessageMap(CLauncherApp* p)
    {
        return sm();
    }

    internal unsafe static void OleTemplateServerDestroy(COleTemplateServer* p)
    {
        // The template server is torn down through the object factory routine by reinterpreting
        // the pointer.
        OleObjectFactoryDestroy((COleObjectFactory*)p);
    }

    internal unsafe static int LauncherAppInitInstance(CLauncherApp* p)
    {
        // Offset 288 of the application object holds a pointer to a wide string, stored as a
        // 32-bit int.
        byte* pathField = unchecked((byte*)((IntPtr)p + (288)));
        // sw receives the address of that field. The next line reads the field afterwards, so the
        // directory used is whatever pointer the field holds once sw returns.
        sw(p, (char**)pathField, 0, 0);
        // Changing the working directory before WinAppInitInstance means that any relative path
        // opened during base initialization resolves against it.
        SetCurrentDirectoryW((char*)(*(int*)pathField));
        *(int*)((IntPtr)p + 300) = ((int)GetForegroundWindow());
        // The window handle stored at offset 300 is captured just before this call, so it is the
        // window that was in front before base initialization created any window of its own.
        return WinAppInitInstance((CWinApp*)p);
    }

    internal unsafe static int LauncherAppExitInstance(CLauncherApp* p)
    {
        *(int*)((IntPtr)p + 300) = 0;
        // ExitInstance clears the saved window at offset 300 first. The zero test and the zeroing
        // after free make a second ExitInstance skip the free.
        uint path = ((uint)(*(int*)((IntPtr)p + 288)));
        if (!(path == 0u))
        {
            // Released with the C runtime free, so whatever is stored at offset 288 has to come
            // from a malloc-family allocation such as _wcsdup.
            free((void*)path);
            *(int*)((IntPtr)p + 288) = 0;
        }
        // Base cleanup runs last and its exit code is returned unchanged.
        return WinAppExitInstance((CWinApp*)p);
    }

    internal unsafe static uint WinAppGetApplicationRecoveryPingInterval(CWinApp* p)
    {
        // Fixed recovery ping interval of 5000 milliseconds.
        return 5000u;
    }

    internal unsafe static void* WinAppGetApplicationRecoveryParameter(CWinApp* p)
    {
        return ((void*)0);
    }

    internal unsafe static uint WinAppGetApplicationRestartFlags(CWinApp* p)
    {
        return 0u;
    }

    internal unsafe static int WinAppRestoreAutosavedFilesAtRestart(CWinApp* p)
    {
        // Restart and recovery options share the int at offset 172: 1 restart manager, 2 recovery,
        // 4 autosave at restart, 8 autosave at interval, 16 reopen files, 32 restore autosaved
        // files. Each method returns the masked bit itself, not 1; with flags 0x21 this one
        // returns 32, SupportsRestartManager returns 1 and the rest return 0, so callers must test
        // for nonzero.
        return ((int)((*(int*)((IntPtr)p + 172)) & 32));
    }

    internal unsafe static int WinAppReopenPreviousFilesAtRestart(CWinApp* p)
    {
        return ((int)((*(int*)((IntPtr)p + 172)) & 16));
    }

    internal unsafe static int WinAppSupportsAutosaveAtInterval(CWinApp* p)
    {
        return ((int)((*(int*)((IntPtr)p + 172)) & 8));
    }

    internal unsafe static int WinAppSupportsAutosaveAtRestart(CWinApp* p)
    {
        return ((int)((*(int*)((IntPtr)p + 172)) & 4));
    }

    internal unsafe static int WinAppSupportsApplicationRecovery(CWinApp* p)
    {
        return ((int)((*(int*)((IntPtr)p + 172)) & 2));
    }

    internal unsafe static int WinAppSupportsRestartManager(CWinApp* p)
    {
        return ((int)((*(int*)((IntPtr)p + 172)) & 1));
    }

    /// <summary>
    /// The data block keeps the wide BSTR at offset 0, a narrow copy at 4 and a reference count at
    /// 8. It starts with no narrow copy and a count of 1, owned by the caller.
    /// </summary>
    internal unsafe static _bstr_t.Data_t* BstrDataCreate(_bstr_t.Data_t* p, char* bstr, [MarshalAs(UnmanagedType.U1)] bool fCopy)
    {
        *(int*)((IntPtr)p + 4) = 0;
        *(int*)((IntPtr)p + 8) = 1;
        // A copy is made only when one is asked for and the source is non-null. Otherwise the
        // caller's pointer, even null, is stored as is and the block takes ownership of it.
        if (fCopy && !(bstr == null))
        {
            // Copying by byte length keeps embedded nulls and odd byte counts that a
            // character-based copy would lose.
            char* copy = SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
            *(int*)p = ((int)copy);
            if (copy == null)
            {
                // A failed allocation has already stored null at offset 0, so the block is left
                // consistent before the out-of-memory HRESULT 0x8007000E is raised.
                _com_issue_error(((int)(-2147024882)));
            }
        }
        else
        {
            *(int*)p = ((int)bstr);
        }
        return p;
    }

    /// <summary>
    /// Each pointer is released with the routine that matches how it was made and then zeroed, so a
    /// second call finds both zero and does nothing.
    /// </summary>
    internal unsafe static void BstrDataFree(_bstr_t.Data_t* p)
    {
        uint wideString = ((uint)(*(int*)p));
        if (!(wideString == 0u))
        {
            SysFreeString((char*)wideString);
            *(int*)p = 0;
        }
        uint narrowString = ((uint)(*(int*)((IntPtr)p + 4)));
        if (!(narrowString == 0u))
        {
            DeleteArray((void*)narrowString);
            *(int*)((IntPtr)p + 4) = 0;
        }
    }

    internal unsafe static uint BstrDataRelease(_bstr_t.Data_t* p)
    {
        // The decrement is atomic and yields the new count, so two threads releasing at once
        // cannot both see the same value.
        uint count = ((uint)InterlockedDecrement((int*)((IntPtr)p + 8)));
        // Frees and deletes the block only when the count drops to exactly zero; the new count is
        // returned either way.
        if (!((count != 0u) || (p == null)))
        {
            BstrDataFree(p);
            delete((void*)p);
        }
        return count;
    }

    internal unsafe static void BstrFree(_bstr_t* p)
    {
        // The slot is cleared after the release even when other references keep the data alive, so
        // this wrapper stops referring to shared data.
        uint data = ((uint)(*(int*)p));
        if (!(data == 0u))
        {
            BstrDataRelease((_bstr_t.Data_t*)data);
            *(int*)p = 0;
        }
    }

    internal unsafe static CRuntimeClass* LauncherDocGetBaseClass()
    {
        // Links the launcher document's class chain to COleServerDocEx.
        return OleServerDocExGetThisClass();
    }

    internal unsafe static int LauncherDocOnNewDocument(CLauncherDoc* p)
    {
        int result;
        // Any nonzero base result is turned into exactly 1.
        if (!(OleServerDocExOnNewDocument((COleServerDocEx*)p) == 0))
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal unsafe static COleServerItem* LauncherDocOnGetEmbeddedItem(CLauncherDoc* p)
    {
        // 124 bytes is requested for the server item; this size has to cover the item's layout
        // because aaa constructs into this block.
        CLauncherSrvrItem* memory = ((CLauncherSrvrItem*)@new(124u));
        bool constructed = false;
        CLauncherSrvrItem* item;
        try
        {
            // If @new returned null, nothing is constructed and null is returned.
            if (memory != null)
            {
                item = aaa(memory, p);
            }
            else
            {
                item = null;
            }
            // Set only after aaa returns, so an exception from aaa leaves it false and the finally
            // block frees the raw memory.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // Frees the unconstructed block through DeleteBlock during unwinding; on success
                // the block belongs to the returned item.
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&DeleteBlock, (void*)memory);
            }
        }
        return ((COleServerItem*)item);
    }

    internal unsafe static CDocObjectServer* LauncherDocGetDocObjectServer(CLauncherDoc* p, IOleDocumentSite* pDocSite)
    {
        // Same allocate-then-construct pattern with a 72-byte block, constructed by
        // DocObjectServerCreate with the document and the site.
        CDocObjectServer* memory = ((CDocObjectServer*)@new(72u));
        bool constructed = false;
        CDocObjectServer* server;
        try
        {
            if (memory != null)
            {
                server = DocObjectServerCreate(memory, (COleServerDoc*)p, pDocSite);
            }
            else
            {
                server = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&DeleteBlock, (void*)memory);
            }
        }
        return server;
    }

    /// <summary>
    /// Nothing is written to or read from the archive.
    /// </summary>
    internal unsafe static void LauncherDocSerialize(CLauncherDoc* p, CArchive* ar)
    {
    }

    /// <summary>
    /// This document hook and the following ones do nothing.
    /// </summary>
    internal unsafe static void DocumentInitializeSearchContent(CDocument* p)
    {
    }

    internal unsafe static void DocumentClearChunkList(CDocument* p)
    {
    }

    internal unsafe static void DocumentOnIdle(CDocument* p)
    {
    }

    internal unsafe static void DocumentOnUnloadHandler(CDocument* p)
    {
    }

    internal unsafe static void DocumentOnPreviewHandlerQueryFocus(CDocument* p)
    {
    }

    /// <summary>
    /// SetModifiedFlag and IsModified share the int at offset 72 and store the value unchanged:
    /// setting 5 makes IsModified return 5, not 1.
    /// </summary>
    internal unsafe static void DocumentSetModifiedFlag(CDocument* p, int bModified)
    {
        *(int*)((IntPtr)p + 72) = bModified;
    }

    internal unsafe static int DocumentIsModified(CDocument* p)
    {
        return (*(int*)((IntPtr)p + 72));
    }

    internal unsafe static void DocumentOnLoadDocumentFromStream(CDocument* p)
    {
    }

    internal unsafe static void* DocumentAdapterGetHandle(CDocument.CDocumentAdapter* p)
    {
        // The adapter's handle is the pointer-sized value at offset 8.
        return (void*)(*(int*)((IntPtr)p + 8));
    }

    internal unsafe static int DocumentAddRef(ATL.IDocument* p)
    {
        // Atomic increment of the count at offset 4, returning the new count, so a count of 1
        // becomes 2.
        return InterlockedIncrement((int*)((IntPtr)p + 4));
    }

    internal unsafe static CRuntimeClass* LauncherViewGetBaseClass()
    {
        // Links the launcher view's class chain to CView.
        return ViewGetThisClass();
    }

    internal unsafe static AFX_MSGMAP* LauncherViewGetMessageMap(CLauncherView* p)
    {
        return vh();
    }

    /// <summary>
    /// The style at offset 32 of the create structure is replaced outright, not combined, with
    /// 0x52000000 (WS_CHILD, WS_VISIBLE, WS_CLIPCHILDREN). ViewPreCreateWindow then sees and may
    /// adjust this value.
    /// </summary>
    internal unsafe static int LauncherViewPreCreateWindow(CLauncherView* p, tagCREATESTRUCTW* cs)
    {
        *(int*)((IntPtr)cs + 32) = 1375731712;
        return ViewPreCreateWindow((CView*)p, cs);
    }

    internal unsafe static void LauncherViewOnDraw(CLauncherView* p, CDC* pDC)
    {
    }

    internal unsafe static int LauncherViewOnCreate(CLauncherView* p, tagCREATESTRUCTW* lpCreateStruct)
    {
        // If the base view creation fails, -1 is passed on before anything is allocated.
        if (ViewOnCreate((CView*)p, lpCreateStruct) == -1)
        {
            return -1;
        }
        // 160 bytes is requested for the CMainWindow that zk constructs into.
        CMainWindow* memory = ((CMainWindow*)@new(160u));
        bool constructed = false;
        CMainWindow* window;
        try
        {
            if (memory != null)
            {
                // The final argument is the view's own window handle at offset 32, the same field
                // WndEnableWindow reads as an HWND.
                window = zk(memory, 1, 0, 128, 128, 0, 0, 0, 0, 1107296256u, 0u, (*(int*)((IntPtr)p + 32)));
            }
            else
            {
                window = null;
            }
            // Set only after zk returns, so a throwing constructor leaves it false.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // Unlike the document helpers, this path frees the raw block with delete directly
                // instead of going through ___CxxCallUnwindDelDtor.
                delete((void*)memory);
            }
        }
        *(int*)((IntPtr)p + 124) = ((int)window);
        // The window pointer is stored at offset 124 and 0 is returned even when it is null; the
        // size and activation handlers check that field for zero before using it.
        return 0;
    }

    internal unsafe static void LauncherViewOnDestroy(CLauncherView* p)
    {
        // The base OnDestroy runs before vs is called.
        ViewOnDestroy((CView*)p);
        vs(p);
    }

    internal unsafe static void LauncherViewOnSize(CLauncherView* p, uint nType, int cx, int cy)
    {
        // Default processing of the size message happens before the child is resized.
        WndDefault((CWnd*)p);
        uint window = ((uint)(*(int*)((IntPtr)p + 124)));
        if (!(window == 0u))
        {
            // The child is placed at the origin with the view's new width and height, so it fills
            // the view.
            BaseWindowSetPosition((CBaseWindow*)window, 0, 0, cx, cy);
            // The first resize with both sides nonzero sets the flag at offset 128 and then calls
            // uc(1) and ws once. A 0x0 size does not count. Because the flag is set first, another
            // resize arriving during those calls does not repeat them.
            if ((*(int*)((IntPtr)p + 128)) == 0 && cx != 0 && cy != 0)
            {
                *(int*)((IntPtr)p + 128) = 1;
                uc(1);
                // The window pointer is read again from offset 124 rather than reusing the local.
                ws((CMainWindow*)(*(int*)((IntPtr)p + 124)));
            }
        }
    }

    internal unsafe static int LauncherViewWindowProc(CLauncherView* p, uint message, uint wParam, int lParam)
    {
        // Message 20 is WM_ERASEBKGND. Once the flag at offset 128 is set, returning 1 reports the
        // background as erased without drawing it. Before that, the message goes to the normal
        // window procedure.
        if (message == 20u && (*(int*)((IntPtr)p + 128)) != 0)
        {
            return 1;
        }
        return WndWindowProc((CWnd*)p, message, wParam, lParam);
    }

    internal unsafe static void LauncherViewOnActivateView(CLauncherView* p, int bActivate, CView* pActivateView, CView* pDeactiveView)
    {
        // Runs only on activation and only while no host handle is stored at offset 132. If both
        // sources below give null, the field stays 0 and the lookup is tried again on the next
        // activation.
        if (bActivate != 0 && (*(int*)((IntPtr)p + 132)) == 0)
        {
            HWND__* hostWindow = vt(p);
            *(int*)((IntPtr)p + 132) = ((int)hostWindow);
            // When vt gives null, the handle at offset 32 of the object returned by AfxGetMainWnd
            // is used instead.
            if (hostWindow == null)
            {
                *(int*)((IntPtr)p + 132) = (*(int*)((IntPtr)AfxGetMainWnd() + 32));
            }
            uint window = ((uint)(*(int*)((IntPtr)p + 124)));
            if (!(window == 0u))
            {
                // zt gets the handle read back from offset 132, so it sees the fallback value when
                // that was used.
                zt((CMainWindow*)window, (HWND__*)(*(int*)((IntPtr)p + 132)));
            }
        }
        // The base activation handler runs on every call, whether or not the host setup above ran.
        ViewOnActivateView((CView*)p, bActivate, pActivateView, pDeactiveView);
    }

    internal unsafe static void WndEnableWindow(CWnd* p)
    {
        // Offset 32 holds the window handle; 1 enables input to the window and 0, in
        // WndDisableWindow, disables it.
        EnableWindow(((HWND__*)(*(int*)((IntPtr)p + 32))), 1);
    }

    internal unsafe static void WndDisableWindow(CWnd* p)
    {
        EnableWindow(((HWND__*)(*(int*)((IntPtr)p + 32))), 0);
    }

    internal unsafe static CRuntimeClass* MainFrameGetBaseClass()
    {
        // Links the main frame's class chain to CFrameWnd.
        return FrameWndGetThisClass();
    }

    internal unsafe static AFX_MSGMAP* MainFrameGetMessageMap(CMainFrame* p)
    {
        return wb();
    }

    internal unsafe static int MainFramePreCreateWindow(CMainFrame* p, tagCREATESTRUCTW* cs)
    {
        // Base processing runs first; when it fails, 0 is returned with cs untouched. Otherwise
        // the style at offset 32 is masked with -49153, which is ~0xC000, clearing only bits
        // 0x4000 and 0x8000.
        if (FrameWndPreCreateWindow((CFrameWnd*)p, cs) == 0)
        {
            return 0;
        }
        *(int*)((IntPtr)cs + 32) = (*(int*)((IntPtr)cs + 32)) & (-49153);
        // If a menu handle is present at offset 8, the menu is destroyed and the field zeroed, so
        // the frame is created without a menu.
        uint menu = ((uint)(*(int*)((IntPtr)cs + 8)));
        if (!(menu == 0u))
        {
            DestroyMenu((HMENU__*)menu);
            *(int*)((IntPtr)cs + 8) = 0;
        }
        return 1;
    }

    internal unsafe static int MainFrameOnCreate(CMainFrame* p, tagCREATESTRUCTW* lpCreateStruct)
    {
        // Starts at -1; on base success ~(-1) gives 0, so the method returns 0 on success and -1
        // on failure.
        int result = -1;
        if (!(FrameWndOnCreate((CFrameWnd*)p, lpCreateStruct) == -1))
        {
            result = ~result;
        }
        return result;
    }

    internal unsafe static int BaseWindowOnInit(CBaseWindow* p)
    {
        // Default hooks for base windows: init reports success, the close, destroy and paint hooks
        // do nothing, and OnMessage returns 0 without writing through A_4.
        return 1;
    }

    internal unsafe static void BaseWindowOnClose(CBaseWindow* p)
    {
    }

    internal unsafe static void BaseWindowOnDestroy(CBaseWindow* p)
    {
    }

    internal unsafe static void BaseWindowOnPaint(CBaseWindow* p, tagPAINTSTRUCT* A_0)
    {
    }

    internal unsafe static int BaseWindowOnMessage(CBaseWindow* p, HWND__* A_0, uint A_1, uint A_2, int A_3, int* A_4)
    {
        return 0;
    }

    internal unsafe static void RegisterWindowCleanup()
    {
        // Registers wm with _atexit_m.
        _atexit_m((delegate*<void>)&wm);
    }

    /// <summary>
    /// x, y, cx and cy are stored at offsets 20, 24, 28 and 32 before anything else happens.
    /// </summary>
    internal unsafe static void BaseWindowSetPosition(CBaseWindow* p, int x, int y, int cx, int cy)
    {
        *(int*)((IntPtr)p + 20) = x;
        *(int*)((IntPtr)p + 24) = y;
        *(int*)((IntPtr)p + 28) = cx;
        *(int*)((IntPtr)p + 32) = cy;
        // wx runs after the new values are stored and before they are read back for SetWindowPos,
        // so any change it makes to those fields is what gets applied.
        wx((CBaseWindow*)p);
        uint window = ((uint)(*(int*)((IntPtr)p + 4)));
        // The handle at offset 4 is used only if it is nonzero and IsWindow still accepts it, so a
        // destroyed window is not moved.
        if ((!(window == 0u)) && (!(IsWindow((HWND__*)window) == 0)))
        {
            HWND__* insertAfter = ((HWND__*)(*(int*)((IntPtr)p + 12)));
            // The window at offset 12 is passed as the z-order insert-after window, and flag 64 is
            // SWP_SHOWWINDOW, which also shows the window.
            SetWindowPos(((HWND__*)(*(int*)((IntPtr)p + 4))), insertAfter, (*(int*)((IntPtr)p + 20)), (*(int*)((IntPtr)p + 24)), (*(int*)((IntPtr)p + 28)), (*(int*)((IntPtr)p + 32)), 64u);
        }
    }

    internal unsafe static std.bt* TreeGetHead(std.bs* p, std.bt* r)
    {
        *(int*)r = (*(int*)p);
        return r;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IteratorEquals(std.bn* p, std.bn* _Right)
    {
        // Two iterators are equal exactly when they point at the same node.
        return ((*(int*)p) == (*(int*)_Right));
    }

    internal unsafe static void VectorPushBack(std.br* p, char** _Val)
    {
        // The vector keeps its first element at offset 0, one past its last element at 4 and the
        // end of its storage at 8, with 4-byte elements.
        uint last = ((uint)(*(int*)((IntPtr)p + 4)));
        int inside;
        // The value counts as inside when first <= _Val < last, meaning it refers to one of the
        // vector's own elements.
        if (!((uint)_Val >= last) && !((uint)(*(int*)p) > (uint)_Val))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        if (!(((sbyte)((byte)inside)) == 0))
        {
            // The position is kept as an element index, not a pointer. For example, first 0x1000
            // and _Val 0x1008 give (8) >> 2 = 2.
            int index = ((int)_Val - (*(int*)p)) >> 2;
            // When the last pointer has reached the storage end at offset 8, xu(p, 1) is called
            // before storing.
            if ((int)last == (*(int*)((IntPtr)p + 8)))
            {
                xu((std.br*)p, 1u);
            }
            // The source is rebuilt from the index and the current first pointer after the xu
            // call, so it reads from wherever offset 0 points at that time.
            char** source = ((char**)((index * 4) + (*(int*)p)));
            char** target = ((char**)(*(int*)((IntPtr)p + 4)));
            char** slot = target;
            bool stored = false;
            try
            {
                // A null target slot skips the copy but still advances the end pointer below.
                if (!(target == null))
                {
                    *(int*)target = (*(int*)source);
                }
                stored = true;
            }
            finally
            {
                if (!stored)
                {
                    // The two-argument delete does nothing, so this unwind step releases no
                    // memory.
                    delete((void*)slot, (void*)target);
                }
            }
            *(int*)((IntPtr)p + 4) = (*(int*)((IntPtr)p + 4)) + 4;
        }
        else
        {
            // For a value outside the vector, the same full-storage check runs and the value is
            // read straight through _Val.
            if ((int)last == (*(int*)((IntPtr)p + 8)))
            {
                xu((std.br*)p, 1u);
            }
            byte* target = unchecked((byte*)(*(int*)((IntPtr)p + 4)));
            if (!(target == null))
            {
                byte* source = unchecked((byte*)_Val);
                *(int*)target = (*(int*)source);
            }
            *(int*)((IntPtr)p + 4) = (*(int*)((IntPtr)p + 4)) + 4;
        }
    }

    internal unsafe static void KeyDestroy(std.bv* p)
    {
        // The key is a string object at the start of the node value, destroyed in place.
        StringDestroy((ATL.an*)p);
    }

    internal unsafe static void BufferDelete(std.bw* p)
    {
        // Deletes the buffer whose pointer is stored at offset 0.
        delete(((void*)(*(int*)p)));
    }

    internal unsafe static void VectorTidy(std.br* p)
    {
        // Does nothing when no buffer exists. Otherwise it orphans iterators, deletes the buffer
        // and zeroes all three pointers, so a second call finds 0 and returns.
        if (!((*(int*)p) == 0))
        {
            ContainerOrphanAll((std._Container_base0*)p);
            delete((void*)(*(int*)p));
            *(int*)p = 0;
            *(int*)((IntPtr)p + 4) = 0;
            *(int*)((IntPtr)p + 8) = 0;
        }
    }

    internal unsafe static std.ce* ListIteratorCreate(std.ce* p, std.bz* _Pnode, std.cc* _Plist)
    {
        *(int*)p = ((int)_Pnode);
        return p;
    }

    internal unsafe static void TreeErase(std.bs* p, std.bz* _Rootnode)
    {
        // Nodes keep the left child at offset 0, the right child at 8, a nil-marker byte at 13 and
        // the value at 16. Each pass erases the right subtree by recursion and then moves down the
        // left child, so recursion depth follows right links only. For a root with one left child,
        // the root's right side is erased, then the root, then the child, and the loop stops at
        // the nil node.
        std.bz* node = _Rootnode;
        if (!((*(sbyte*)((IntPtr)_Rootnode + 13)) != 0))
        {
            do
            {
                TreeErase((std.bs*)p, (std.bz*)(*(int*)((IntPtr)node + 8)));
                node = ((std.bz*)(*(int*)node));
                std.bz* value = ((std.bz*)((IntPtr)_Rootnode + 16));
                // The value's string is destroyed before its node memory is released.
                StringDestroy((ATL.an*)value);
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (!((*(sbyte*)((IntPtr)node + 13)) != 0));
        }
    }

    internal unsafe static void AllocatorDestroy(std.cb* p, std.bz** _Ptr)
    {
    }

    /// <summary>
    /// Nodes are 24 bytes each. A count of 0 returns null without allocating. 178956970 is the
    /// largest count whose product with 24 fits in 32 bits (4294967295 / 24 = 178956970.6), so
    /// larger counts are refused.
    /// </summary>
    internal unsafe static std.bz* TreeAllocate(uint _Count, std.bz* __unnamed001)
    {
        void* memory = ((void*)0);
        if (!(_Count == 0u))
        {
            if (178956970u < _Count)
            {
                // After ThrowBadAlloc the method still returns null, so a caller that continues
                // gets null.
                ThrowBadAlloc();
                return ((std.bz*)((void*)0));
            }
            memory = @new((_Count * 24u));
            if (memory == null)
            {
                ThrowBadAlloc();
                return ((std.bz*)((void*)0));
            }
        }
        return (std.bz*)memory;
    }

    internal unsafe static void TreeFreeNode(std.bs* p, std.bz* _Newnode)
    {
        // Destroys the string at offset 16 and deletes the node; it does not unlink the node from
        // any tree.
        std.bz* value = ((std.bz*)((IntPtr)_Newnode + 16));
        StringDestroy((ATL.an*)value);
        delete((void*)_Newnode);
    }

    /// <summary>
    /// The two-argument delete does nothing with either pointer.
    /// </summary>
    internal unsafe static void delete(void* A_0, void* A_1)
    {
    }

    internal unsafe static void GuiHostingOnMove(CGuiHosting* p, int nX, int nY)
    {
        // Every move reports state 1 to yu, whatever the new coordinates.
        yu((CGuiHosting*)p, 1);
    }

    internal unsafe static void GuiHostingOnActivate(CGuiHosting* p, int bActivate, int isMdi)
    {
        int baseState;
        // Deactivation maps to 3 and activation to 2, and MDI adds 2, giving four codes: 2 active,
        // 3 inactive, 4 MDI active, 5 MDI inactive.
        if (bActivate == 0)
        {
            baseState = 3;
        }
        else
        {
            baseState = 2;
        }
        int state = baseState;
        int result = state;
        if (!(isMdi == 0))
        {
            result = (state + 2);
        }
        yu((CGuiHosting*)p, result);
    }

    internal unsafe static void GuiHostingOnResize(CGuiHosting* p, int nWidth, int nHeight)
    {
        // Resizing happens only while the int at offset 16 equals exactly 1.
        if (!((*(int*)((IntPtr)p + 16)) != 1))
        {
            uint window = ((uint)(*(int*)((IntPtr)p + 8)));
            if (!(window == 0u))
            {
                // The hosted window at offset 8 is sized to the full width and height at the
                // origin, with repaint requested.
                MoveWindow((HWND__*)window, 0, 0, nWidth, nHeight, 1);
            }
        }
    }

    [SpecialName]
    internal unsafe static cl* GcRootCopy(cl* p, cl* r)
    {
        // The source root's handle value is turned back into its GCHandle.
        System.IntPtr source = new System.IntPtr(*(int*)r);
        GCHandle sourceHandle = (GCHandle)source;
        // A new handle to the same target is allocated, so each root owns its own handle and
        // freeing one leaves the other valid.
        System.IntPtr copy = (System.IntPtr)GCHandle.Alloc(sourceHandle.Target);
        *(int*)p = ((int)copy.ToPointer());
        return p;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static void GcRootFree(cl* p)
    {
        // Frees the handle and zeroes the stored value so the root no longer refers to a freed
        // handle.
        GCHandle handle = (GCHandle)new System.IntPtr(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static cl* GcRootAssign(cl* p, CPlatformConnector t)
    {
        GCHandle handle = (GCHandle)new System.IntPtr(*(int*)p);
        // Only the target changes; the handle value stored in the root stays the same.
        handle.Target = ((object)t);
        return p;
    }

    [System.Security.SecuritySafeCriticalAttribute]
    internal unsafe static CPlatformConnector GcRootGet(cl* p)
    {
        GCHandle handle = (GCHandle)new System.IntPtr(*(int*)p);
        // A target that is not a CPlatformConnector fails the cast with InvalidCastException; a
        // null target returns null.
        return ((CPlatformConnector)handle.Target);
    }

    internal unsafe static int MainWindowStart(CMainWindow* p)
    {
        // Offset 4 of the module state holds the current application object, and its field at
        // offset 292 is passed to yr together with the hosting part at offset 116, the value at
        // 144 and the window handle at 4.
        CWinApp* app = (CWinApp*)(*(int*)((IntPtr)AfxGetModuleState() + 4));
        yr((CGuiHosting*)((IntPtr)p + 116), (*(int*)((IntPtr)p + 144)), ((*(int*)((IntPtr)p + 4))), (*(int*)((IntPtr)app + 292)));
        // The int at offset 132 is read after yr returns. A value of 0 closes the window. Only
        // exactly 1 gives a result of 1, so any other nonzero value returns 0 without closing.
        if ((*(int*)((IntPtr)p + 132)) == 0)
        {
            MainWindowClose((CMainWindow*)p);
        }
        int result;
        if ((*(int*)((IntPtr)p + 132)) == 1)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal unsafe static void MainWindowBringToFront(CMainWindow* p)
    {
        // Brings the window whose handle is at offset 4 to the front.
        SetForegroundWindow(((HWND__*)(*(int*)((IntPtr)p + 4))));
    }

    internal unsafe static void MainWindowOnActivate(CMainWindow* p, int bActivate, uint dwOtherThreadId, int bIsMdi, uint message, uint wParam, int lParam, int* plResult)
    {
        int* activeState;
        // The two branches differ in how they notify the child window at offset 124 and in which
        // field keeps the last activation state.
        if (bIsMdi == 0)
        {
            HWND__* child = ((HWND__*)(*(int*)((IntPtr)p + 124)));
            if (!(child == null))
            {
                // Outside MDI, the original message is forwarded unchanged and the child's result
                // goes to plResult when a pointer is given.
                int result = SendMessageW(child, message, wParam, lParam);
                if (!(plResult == null))
                {
                    *(int*)plResult = result;
                }
                if (!(bActivate == 0))
                {
                    SetFocus(child);
                }
            }
            // Non-MDI activation state is kept at offset 152, separate from the MDI state at 156,
            // so switching modes does not mix the two.
            activeState = ((int*)((IntPtr)p + 152));
        }
        else
        {
            int activeFlag;
            if (bActivate == 0)
            {
                activeFlag = 0;
            }
            else
            {
                activeFlag = 1;
            }
            // In MDI the activation value is turned into 0 or 1 before sending.
            int activation = activeFlag;
            HWND__* child = ((HWND__*)(*(int*)((IntPtr)p + 124)));
            if (!(child == null))
            {
                // Message 6 is WM_ACTIVATE, sent with the 0-or-1 value and an lParam of 0 rather
                // than the caller's parameters.
                SendMessageW(child, 6u, ((uint)activation), 0);
                if (!(bActivate == 0))
                {
                    SetFocus(child);
                }
            }
            activeState = ((int*)((IntPtr)p + 156));
        }
        // The comparison uses the raw bActivate, so 2 after a stored 1 counts as a change.
        // Updating also needs a window handle at offset 4 and a thread for that window that
        // differs from dwOtherThreadId; otherwise the stored state stays as it was.
        if (!((*(int*)activeState) == bActivate))
        {
            uint window = ((uint)(*(int*)((IntPtr)p + 4)));
            if (!(window == 0u))
            {
                if (!(GetWindowThreadProcessId((HWND__*)window, (uint*)0) == dwOtherThreadId))
                {
                    *(int*)activeState = bActivate;
                    // Hosting is told about the change only after the stored state has been
                    // updated.
                    GuiHostingOnActivate((CGuiHosting*)((IntPtr)p + 116), bActivate, bIsMdi);
                }
            }
        }
    }

    internal unsafe static void MainWindowClose(CMainWindow* p)
    {
        // yq runs before either close path.
        yq((CGuiHosting*)((IntPtr)p + 116));
        uint owner = ((uint)(*(int*)((IntPtr)p + 148)));
        if (!(owner == 0u))
        {
            // With an owner handle at offset 148, message 16 (WM_CLOSE) is posted to the owner, so
            // the close happens later from its queue; without one, wt is called on this window
            // straight away.
            PostMessageW((HWND__*)owner, 16u, 0u, 0);
        }
        else
        {
            wt((CBaseWindow*)p);
        }
    }

    /// <summary>
    /// Shows the standard wait cursor (resource id 32514, IDC_WAIT, loaded with a null instance)
    /// and keeps the cursor it replaced at offset 0.
    /// </summary>
    internal unsafe static CWaitCur* WaitCursorCreate(CWaitCur* p)
    {
        *(int*)p = ((int)SetCursor(LoadCursorW(((HINSTANCE__*)0), ((char*)32514))));
        return p;
    }

    internal unsafe static void WaitCursorDestroy(CWaitCur* p)
    {
        // Puts back the cursor saved when the object was created.
        SetCursor(((HICON__*)(*(int*)p)));
    }

    internal unsafe static void WaitCursorRestore(CWaitCur* p)
    {
        // Shows the wait cursor again without changing the saved cursor.
        SetCursor(LoadCursorW(((HINSTANCE__*)0), ((char*)32514)));
    }

    internal unsafe static CRuntimeClass* ServerItemGetBaseClass()
    {
        // Links the server item's class chain to CDocObjectServerItem.
        return DocObjectServerItemGetThisClass();
    }

    internal unsafe static void RegisterStaticCleanup()
    {
        // Registers abo with _atexit_m.
        _atexit_m((delegate*<void>)&abo);
    }

    internal unsafe static void SignalEvent(char* ptEventName)
    {
        // Opens or creates a named auto-reset event that starts unsignaled.
        void* eventHandle = CreateEventW(null, 0, 0, ptEventName);
        if (!(eventHandle == (void*)0))
        {
            // Error 183 is ERROR_ALREADY_EXISTS. The event is signaled only when it already
            // existed, so a waiter holding that name is woken; an event created here is just
            // closed.
            if ((GetLastError() == 183u))
            {
                SetEvent(eventHandle);
            }
            // The local handle is closed in both cases, so this process keeps no reference to the
            // event.
            CloseHandle(eventHandle);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DllMainReasonAllowsInitialization()
    {
        int hasReason;
        // uint.MaxValue means no reason has been recorded, and initialization is then allowed.
        if (__native_dllmain_reason == uint.MaxValue)
        {
            hasReason = 0;
        }
        else
        {
            hasReason = 1;
        }
        if (((sbyte)((byte)hasReason)) == 0)
        {
            return true;
        }
        int allowed;
        // Reasons 0 and 1 block initialization and any other recorded value allows it; for
        // example, 2 returns true and 1 returns false.
        if (((sbyte)((byte)((__native_dllmain_reason == 1u) ? 1 : 0))) == 0 && ((sbyte)((byte)((__native_dllmain_reason == 0u) ? 1 : 0))) == 0)
        {
            allowed = 1;
        }
        else
        {
            allowed = 0;
        }
        return ((sbyte)((byte)allowed)) != 0;
    }

    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        // Carries both the original load failure and the later one raised while cleaning up.
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        // Overload for load failures that have no inner exception.
        throw new b.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterModuleUninitializer(System.EventHandler handler)
    {
        // The handler is added to the list of the b.ModuleUninitializer type.
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [System.Security.SecuritySafeCriticalAttribute]
    internal unsafe static System.Guid FromGUID(_GUID* guid)
    {
        // A native GUID is read field by field: a 32-bit value at 0, two 16-bit values at 4 and 6,
        // and eight bytes from 8 to 15, matching the System.Guid constructor order.
        System.Guid result = new System.Guid(((uint)(*(int*)guid)), (*(ushort*)((IntPtr)guid + 4)), (*(ushort*)((IntPtr)guid + 6)), (*(byte*)((IntPtr)guid + 8)), (*(byte*)((IntPtr)guid + 9)), (*(byte*)((IntPtr)guid + 10)), (*(byte*)((IntPtr)guid + 11)), (*(byte*)((IntPtr)guid + 12)), (*(byte*)((IntPtr)guid + 13)), (*(byte*)((IntPtr)guid + 14)), (*(byte*)((IntPtr)guid + 15)));
        return result;
    }

    [System.Security.SecuritySafeCriticalAttribute]
    internal unsafe static int DefaultDomainCallback(void* cookie)
    {
        // Boxes a constant only to pass it to GC.KeepAlive, then returns 0.
        System.GC.KeepAlive(((object)2147483647));
        return 0;
    }

    [System.Security.SecuritySafeCriticalAttribute]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        int needed;
        // && binds tighter than ||, so this is (abz() and not qv) or (aca() and not qx and native
        // startup state 0).
        if (abz() && !qv || aca() && !qx && (int)__native_startup_state == 0)
        {
            needed = 1;
        }
        else
        {
            needed = 0;
        }
        return ((sbyte)((byte)needed)) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization()
    {
        // Returns qw unchanged.
        return qw;
    }

    internal static void ResetDefaultDomainInitialized()
    {
        // This Reset method and the ones after it each store 0 or false into one fixed-address
        // field.
        defaultDomainInitialized = 0;
    }

    internal static void ResetDefaultDomainUninitialized()
    {
        defaultDomainUninitialized = 0;
    }

    internal static void ResetIsDllMain()
    {
        isDllMain = false;
    }

    internal static void ResetPerProcessState()
    {
        perProcessState = 0;
    }

    internal static void ResetNativeState()
    {
        nativeState = 0;
    }

    internal static void ResetPerAppDomainState()
    {
        perAppDomainState = 0;
    }

    internal static void ResetVtablesState()
    {
        vtablesState = 0;
    }

    [System.Security.SecurityCriticalAttribute]
    internal unsafe static void InitializeDefaultAppDomain(b.LanguageSupport* p)
    {
        // The failure message is set before acd runs, so an exception raised in acd is reported
        // with this text.
        GcRootStringAssign(((ec*)p), "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        acd();
    }

    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal unsafe static void InitializeUninitializer(b.LanguageSupport* p)
    {
        GcRootStringAssign(((ec*)p), "The C++ module failed to load during registration for the unload events.\n");
        // Sets the failure message for this stage, then registers DomainUnload as a module
        // uninitializer.
        RegisterModuleUninitializer((System.EventHandler)DomainUnload);
    }

    [System.Security.SecurityCriticalAttribute]
    internal static void RunAppDomainExitCallbacks()
    {
        // Runs the exit callbacks registered for the current app domain.
        _app_exit_callback();
    }

    [System.Security.SecurityCriticalAttribute]
    internal unsafe static int DefaultDomainUninitialize(void* cookie)
    {
        // Process exit callbacks run first, then qv is cleared.
        _exit_callback();
        qv = false;
        if (rb)
        {
            // _cexit runs only when rb is set. The native startup state is reset and rb cleared,
            // so a second call skips _cexit.
            _cexit();
            __native_startup_state = 0;
            rb = false;
        }
        // qx is cleared last and 0 is always returned.
        qx = false;
        return 0;
    }

    [System.Runtime.ConstrainedExecution.PrePrepareMethodAttribute]
    [System.Security.SecurityCriticalAttribute]
    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static void DomainUnload(object source, System.EventArgs arguments)
    {
        // Runs only after default-domain initialization, and the exchange lets exactly one caller
        // past this point.
        if (defaultDomainInitialized != 0 && System.Threading.Interlocked.Exchange(ref defaultDomainUninitialized, 1) == 0)
        {
            bool lastDomain;
            // lastDomain is true only for the caller whose decrement brings qy to zero.
            if (System.Threading.Interlocked.Decrement(ref qy) == 0)
            {
                lastDomain = true;
            }
            else
            {
                lastDomain = false;
            }
            bool isLast = lastDomain;
            // App-domain exit callbacks run for every unload that passes the guard; acu runs only
            // for the last one.
            RunAppDomainExitCallbacks();
            if (((sbyte)((byte)((isLast) ? 1 : 0))) != 0)
            {
                acu();
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static void Cleanup(b.LanguageSupport* p, System.Exception innerException)
    {
        // Same counting and callbacks as DomainUnload, without the once-only guard; used after a
        // failed load.
        try
        {
            bool lastDomain;
            if (System.Threading.Interlocked.Decrement(ref qy) == 0)
            {
                lastDomain = true;
            }
            else
            {
                lastDomain = false;
            }
            bool isLast = lastDomain;
            RunAppDomainExitCallbacks();
            if (((sbyte)((byte)((isLast) ? 1 : 0))) != 0)
            {
                acu();
            }
        }
        catch (System.Exception ex)
        {
            // Any failure during cleanup is rethrown together with the original exception, so
            // neither is lost.
            ThrowNestedModuleLoadException(innerException, ex);
        }
    }

    [System.Security.SecurityCriticalAttribute]
    internal unsafe static b.LanguageSupport* LanguageSupportCreate(b.LanguageSupport* p)
    {
        // Gives the new object a GCHandle for its failure message.
        GcRootStringCreate(((ec*)p));
        return p;
    }

    [System.Security.SecurityCriticalAttribute]
    internal unsafe static void LanguageSupportDestroy(b.LanguageSupport* p)
    {
        // Frees the message handle and zeroes it.
        GcRootStringFree(((ec*)p));
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static void LanguageSupportInitialize(b.LanguageSupport* p)
    {
        // Records whether qy has been incremented, so cleanup undoes only a count that was
        // actually added.
        bool domainCounted = false;
        // Prepares the constrained region so the handlers here can run under low-resource
        // conditions.
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            GcRootStringAssign(((ec*)p), "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // The increment and the flag sit in the finally block of a constrained region, so
                // an asynchronous abort cannot separate them.
                System.Threading.Interlocked.Increment(ref qy);
                domainCounted = true;
            }
            // acr runs with the general failure message already set.
            acr(p);
        }
        catch (System.Exception ex)
        {
            // If the count was raised, Cleanup lowers it and runs exit callbacks before the load
            // failure is reported.
            if (((sbyte)((byte)((domainCounted) ? 1 : 0))) != 0)
            {
                Cleanup(p, ex);
            }
            // The exception carries whatever message the handle held when the failure happened, so
            // a stage that assigned its own text before failing is reported with that text.
            ThrowModuleLoadException(GcRootStringGet(((ec*)p)), ex);
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecuritySafeCriticalAttribute]
    internal unsafe static ec* GcRootStringCreate(ec* p)
    {
        // Allocates a handle with a null target and stores its value in the first 4 bytes of p.
        System.IntPtr handle = (System.IntPtr)GCHandle.Alloc(null);
        *(int*)p = ((int)handle.ToPointer());
        return p;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static void GcRootStringFree(ec* p)
    {
        // Frees the handle and zeroes the stored value.
        GCHandle handle = (GCHandle)new System.IntPtr(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static ec* GcRootStringAssign(ec* p, string t)
    {
        GCHandle handle = (GCHandle)new System.IntPtr(*(int*)p);
        // Replaces the target string and keeps the same handle.
        handle.Target = ((object)t);
        return p;
    }

    [System.Security.SecuritySafeCriticalAttribute]
    internal unsafe static string GcRootStringGet(ec* p)
    {
        GCHandle handle = (GCHandle)new System.IntPtr(*(int*)p);
        // Returns the current target as a string, or null if none was assigned.
        return ((string)handle.Target);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static System.ValueType GetLockHandle()
    {
        // A zero lockHandle returns null; otherwise the stored value is turned back into a boxed
        // GCHandle.
        if (!(lockHandle == (void*)0))
        {
            System.IntPtr pointer = new System.IntPtr(lockHandle);
            return ((System.ValueType)GCHandle.FromIntPtr(pointer));
        }
        return ((System.ValueType)null);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static void SetLockObject(object value)
    {
        // lockHandle is cleared before adi receives the new object.
        lockHandle = ((void*)0);
        adi(value);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecuritySafeCriticalAttribute]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        int initialized;
        // The lock counts as initialized exactly when adj() returns non-null.
        if (adj() == null)
        {
            initialized = 0;
        }
        else
        {
            initialized = 1;
        }
        return ((sbyte)((byte)initialized)) != 0;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal static void InitializeLock()
    {
        // Only the first initialization creates a lock object and resets the count, so later calls
        // just add one.
        if (!(IsLockInitialized()))
        {
            SetLockObject(((object)new System.Object()));
            lockReferenceCount = 0;
        }
        // The first call leaves the count at 1 and a second at 2; each needs a matching
        // ReleaseLock.
        lockReferenceCount = (lockReferenceCount + 1);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal static void ReleaseLock()
    {
        // adk is called when the count returns to zero.
        lockReferenceCount = (lockReferenceCount - 1);
        if (lockReferenceCount == 0)
        {
            adk();
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal static void EnterLock()
    {
        // EnterLock and ExitLock both pass the object from adj() to Monitor, so they must be
        // balanced on the same thread.
        System.Threading.Monitor.Enter(adj());
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal static void ExitLock()
    {
        System.Threading.Monitor.Exit(adj());
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        // Returns false without entering when the lock is not initialized; callers must not exit
        // in that case.
        bool entered = false;
        if (IsLockInitialized())
        {
            EnterLock();
            entered = true;
        }
        return entered;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        // Exits only if the lock is still initialized and reports whether it did.
        bool exited = false;
        if (IsLockInitialized())
        {
            ExitLock();
            exited = true;
        }
        return exited;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeAndCheckLock()
    {
        // Adds one reference and then reports whether a lock object exists.
        InitializeLock();
        return IsLockInitialized();
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal static void TerminateLock()
    {
        // Drops the reference added by InitializeLock or InitializeAndCheckLock.
        ReleaseLock();
    }

    [System.Security.SecurityCriticalAttribute]
    internal unsafe static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
    {
        // Appends func to an encoded exit list whose size is kept in entries, growing the block
        // when it is full. Returns 0 on success and -1 for a null func, an unavailable lock or an
        // allocation failure.
        bool lockEntered = true;
        delegate*<void> registered = null;
        // A null function is refused before the lock is touched.
        if (func == null)
        {
            return -1;
        }
        // When the lock cannot be entered, nothing is registered and -1 is returned.
        if (TryEnterLock() == lockEntered)
        {
            try
            {
                try
                {
                    // Both ends are decoded before any arithmetic; the stored values are encoded.
                    delegate*<void>* begin = (delegate*<void>*)DecodePointer((void*)(*(int*)__ponexitbegin_e));
                    delegate*<void>* end = (delegate*<void>*)DecodePointer((void*)(*(int*)__ponexitend_e));
                    // Used bytes; shifted right by 2 this is the number of registered entries.
                    int usedBytes = ((int)(((byte*)end) - ((byte*)begin)));
                    // Grows when entries used > size - 1, meaning the list is full. With size 32,
                    // 32 used entries give 31 < 32 and the list grows, while 31 used give 31 < 31,
                    // false.
                    if (((uint)((*(int*)__pexit_list_size) - 1)) < ((uint)usedBytes >> 2))
                    {
                        try
                        {
                            // Grows by the current byte size, capped at 2048 bytes: 32 entries
                            // (128 bytes) become 256 bytes, and 1024 entries (4096 bytes) become
                            // 6144.
                            uint currentBytes = ((uint)((*(int*)__pexit_list_size) * 4));
                            uint extraBytes;
                            if (currentBytes < 2048u)
                            {
                                extraBytes = currentBytes;
                            }
                            else
                            {
                                extraBytes = 2048u;
                            }
                            System.IntPtr newSize = new System.IntPtr((int)(currentBytes + extraBytes));
                            System.IntPtr oldBlock = new System.IntPtr((void*)begin);
                            System.IntPtr newBlock = Marshal.ReAllocHGlobal(oldBlock, newSize);
                            // end keeps the same byte offset from the start of the new block.
                            end = (delegate*<void>*)(((byte*)newBlock.ToPointer()) + usedBytes);
                            begin = (delegate*<void>*)newBlock.ToPointer();
                            uint listSize = ((uint)(*(int*)__pexit_list_size));
                            uint growth;
                            // The entry count grows by min(size, 512), matching the byte growth of
                            // min(bytes, 2048) divided by 4.
                            if (512u < listSize)
                            {
                                growth = 512u;
                            }
                            else
                            {
                                growth = listSize;
                            }
                            *(int*)__pexit_list_size = ((int)(listSize + growth));
                        }
                        catch (System.OutOfMemoryException)
                        {
                            // If the larger reallocation runs out of memory, the fallback grows by
                            // just 16 bytes, four entries.
                            System.IntPtr newSize = new System.IntPtr((*(int*)__pexit_list_size) * 4 + 16);
                            System.IntPtr oldBlock = new System.IntPtr((void*)begin);
                            System.IntPtr newBlock = Marshal.ReAllocHGlobal(oldBlock, newSize);
                            // end is moved by the distance the block moved, keeping its offset
                            // from begin.
                            end = (delegate*<void>*)(((byte*)end) + (((byte*)newBlock.ToPointer()) - ((byte*)begin)));
                            begin = (delegate*<void>*)newBlock.ToPointer();
                            *(int*)__pexit_list_size = ((int)((*(int*)__pexit_list_size) + 4));
                        }
                    }
                    *end = func;
                    // end moves forward one 4-byte slot past the new entry.
                    end = ((delegate*<void>*)(((byte*)end) + 4));
                    // Marks success; both ends are then stored back in encoded form. An
                    // OutOfMemoryException in the fallback skips this, so the result stays -1.
                    registered = func;
                    *(int*)__ponexitbegin_e = ((int)EncodePointer((void*)begin));
                    *(int*)__ponexitend_e = ((int)EncodePointer((void*)end));
                }
                catch (System.OutOfMemoryException)
                {
                }
            }
            finally
            {
                // The lock is released whether or not registration succeeded.
                TryExitLock();
            }
            // Success depends only on whether an entry was stored.
            if (!(registered == null))
            {
                return 0;
            }
        }
        return -1;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static int _initatexit_m()
    {
        // Sets up the process exit list the same way _initatexit_app_domain sets up the domain
        // list, but stores into rg, rh and rf.
        bool lockReady = true;
        int result = 0;
        if (InitializeAndCheckLock() == lockReady)
        {
            // 128 bytes holds 32 four-byte entries, matching the size of 32 stored below.
            System.IntPtr memory = Marshal.AllocHGlobal(128);
            delegate*<void>* list = ((delegate*<void>*)memory.ToPointer());
            // rg and rh get the same encoded pointer, so the list starts empty.
            rg = ((delegate*<void>*)EncodePointer((void*)list));
            rh = rg;
            rf = 32u;
            result = 1;
        }
        // Returns 0 when no lock object is available and nothing is allocated.
        return result;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static int _initatexit_app_domain()
    {
        bool lockReady = true;
        // The domain list is set up only when a lock exists, but 1 is returned either way.
        if (InitializeAndCheckLock() == lockReady)
        {
            System.IntPtr memory = Marshal.AllocHGlobal(128);
            delegate*<void>* list = ((delegate*<void>*)memory.ToPointer());
            __onexitbegin_app_domain = ((delegate*<void>*)EncodePointer((void*)list));
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        // Module handle of the module that holds b.ThisModule.
        return (typeof(b.ThisModule).Module.ModuleHandle);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        // The pointer's numeric value is read as a metadata token and resolved to a method in this
        // module.
        System.RuntimeMethodHandle method = GetThisModuleHandle().ResolveMethodHandle((int)(void*)methodToken);
        System.IntPtr functionPointer = method.GetFunctionPointer();
        // The method's native entry address is returned as a function pointer.
        return ((delegate*<void*>)functionPointer.ToPointer());
    }
}
