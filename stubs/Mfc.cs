// Stand-in for MFC and the window half of Win32 on Windows Forms: a table HWND -> control, message maps
// walked as MFC walks them, data exchange, dialogs, document template, frame, form view, status bar,
// timers and the accessibility calls. Objects stay raw arena memory; vtables are arrays of nint slots.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// Builds MFC-style objects in arena memory whose first field points to an eight-slot vtable, and
/// gives each Windows Forms control a handle equal to its index in a shared list, kept in the
/// control's Tag. SendMessageA handles a few messages itself and passes the rest to AfxWndProc,
/// which walks the object's message map and its base maps. Template buttons and menu items send
/// commands along a chain of targets. CWinApp_OnFileNew creates the document, frame and view and
/// links them to one another.
/// </summary>
public struct CObject { public int vtbl; }
public struct CRuntimeClass { public int m_lpszClassName, m_nObjectSize; public nint m_pfnCreateObject; public int m_pBaseClass; }
public struct AFX_MSGMAP { public int pBaseMap, lpEntries; }
public struct AFX_MSGMAP_ENTRY { public uint nMessage, nCode, nID, nLastID; public int nSig; public nint pfn; }
public struct CDataExchange { public int m_bSaveAndValidate, m_pDlgWnd; }
public struct CArchive { public int vtbl; }
public struct CDumpContext { public int vtbl; }
public struct CException { public int vtbl; }
public unsafe struct CWnd { public int vtbl; public fixed int _CCmdTarget[7]; public HWND__* m_hWnd; }
public unsafe struct CDialog { public int vtbl; public fixed int _CCmdTarget[7]; public HWND__* m_hWnd; public int m_nIDTemplate, m_pParentWnd, m_nModalResult; }
public struct CFrameWnd { public CWnd _Base; public int m_nIDHelp, m_pViewActive, m_pDocument; }
public unsafe struct CView { public int vtbl; public fixed int _CCmdTarget[7]; public HWND__* m_hWnd; public int m_pDocument; }
public struct CFormView { public CView _Base; public int m_nIDTemplate; }
public struct CStatusBar { public CWnd _Base; }
public unsafe struct CDocument { public int vtbl; public fixed int _Fields[17]; public int m_bModified, m_pView; public struct CDocumentAdapter { public int vtbl, _4, m_pData; } }
public struct CDocTemplate { public int vtbl, m_nIDResource, m_pDocClass, m_pFrameClass, m_pViewClass; }
public unsafe struct CWinApp { public int vtbl, m_pMainWnd, m_pDocTemplate; public fixed byte _Fields[160]; public int m_nFlags; public fixed byte _Rest[68]; }
public struct CSyncObject { public int vtbl, m_hObject; }
public struct CCriticalSection { public int vtbl, m_hObject; public _RTL_CRITICAL_SECTION m_sect; }
public struct BROWSEINFOA { public int hwndOwner, pidlRoot, pszDisplayName, lpszTitle; public uint ulFlags; public nint lpfn; public int lParam, iImage; }

internal unsafe partial class Module1
{
    // Vtable slots, in the one order every class uses.
    internal const int VT_GetMessageMap = 0, VT_DoDataExchange = 1, VT_OnInitDialog = 2, VT_OnOK = 3,
        VT_PreCreateWindow = 4, VT_OnNewDocument = 5, VT_OnCloseDocument = 6, VT_OnInitialUpdate = 7;
    // Message map signatures: v = void f(this), vu = void f(this, uint), vbu = void f(this, int, uint),
    // lwl = int f(this, uint, int), is = int f(this, void*).
    internal const int AfxSig_v = 0, AfxSig_vu = 1, AfxSig_vbu = 2, AfxSig_lwl = 3, AfxSig_is = 4;
    internal const uint WM_CREATE = 1, WM_CLOSE = 0x10, WM_SHOWWINDOW = 0x18, WM_SETICON = 0x80, WM_COMMAND = 0x111,
        WM_TIMER = 0x113, BM_GETCHECK = 0xF0, BM_SETCHECK = 0xF1, BFFM_SETSELECTIONA = 0x466, WM_APP = 0x8000;
    internal const uint ID_APP_ABOUT = 0xE140, ID_APP_EXIT = 0xE141;

    static readonly List<Control> s_wnd = new List<Control> { null };
    static readonly Dictionary<int, nint> s_wndObject = new Dictionary<int, nint>();
    static readonly List<Icon> s_icons = new List<Icon> { null };
    static int s_moduleState;

    internal static int AfxVtbl(nint msgMap = 0, nint doDataExchange = 0, nint onInitDialog = 0, nint onOK = 0,
        nint preCreateWindow = 0, nint onNewDocument = 0, nint onCloseDocument = 0, nint onInitialUpdate = 0)
    {
        nint* v = (nint*)@new(8 * 8);
        v[0] = msgMap; v[1] = doDataExchange; v[2] = onInitDialog; v[3] = onOK;
        v[4] = preCreateWindow; v[5] = onNewDocument; v[6] = onCloseDocument; v[7] = onInitialUpdate;
        return (int)v;
    }

    internal static nint AfxSlot(void* obj, int slot) => obj == null || *(int*)obj == 0 ? 0 : ((nint*)*(int*)obj)[slot];

    internal static CRuntimeClass* AfxRuntimeClass(ref int cache, string name, int size, nint create, CRuntimeClass* baseClass)
    {
        if (cache != 0)
            return (CRuntimeClass*)cache;
        var rc = (CRuntimeClass*)@new((uint)sizeof(CRuntimeClass));
        ATL.CStringT s = default;
        CStringT_operator_assign(&s, name);
        rc->m_lpszClassName = s.m_pszData;
        rc->m_nObjectSize = size;
        rc->m_pfnCreateObject = create;
        rc->m_pBaseClass = (int)baseClass;
        cache = (int)rc;
        return rc;
    }

    internal static CObject* CRuntimeClass_CreateObject(CRuntimeClass* rc) => ((delegate*<CObject*>)rc->m_pfnCreateObject)();

    internal static AFX_MSGMAP* AfxMessageMap(ref int cache, AFX_MSGMAP* baseMap, params (uint msg, uint code, uint id, int sig, nint pfn)[] entries)
    {
        if (cache != 0)
            return (AFX_MSGMAP*)cache;
        var map = (AFX_MSGMAP*)@new((uint)sizeof(AFX_MSGMAP));
        var e = (AFX_MSGMAP_ENTRY*)@new((uint)(sizeof(AFX_MSGMAP_ENTRY) * (entries.Length + 1)));
        for (int i = 0; i < entries.Length; i++)
        {
            e[i].nMessage = entries[i].msg; e[i].nCode = entries[i].code;
            e[i].nID = e[i].nLastID = entries[i].id; e[i].nSig = entries[i].sig; e[i].pfn = entries[i].pfn;
        }
        map->pBaseMap = (int)baseMap;
        map->lpEntries = (int)e;
        cache = (int)map;
        return map;
    }

    static int s_mapCmdTarget, s_mapWinApp, s_rtDialog, s_rtException;

    internal static AFX_MSGMAP* CCmdTarget_GetThisMessageMap() => AfxMessageMap(ref s_mapCmdTarget, null);

    internal static AFX_MSGMAP* CWinApp_GetThisMessageMap() => AfxMessageMap(ref s_mapWinApp, CCmdTarget_GetThisMessageMap(),
        (WM_COMMAND, 0, ID_APP_EXIT, AfxSig_v, (nint)(delegate*<CWinApp*, void>)&CWinApp_OnAppExit));

    internal static void CWinApp_OnAppExit(CWinApp* app) => PostMessageA(((CWnd*)app->m_pMainWnd)->m_hWnd, WM_CLOSE, 0, 0);

    internal static CRuntimeClass* CDialog_GetThisClass() => AfxRuntimeClass(ref s_rtDialog, "CDialog", sizeof(CDialog), 0, null);

    internal static CRuntimeClass* CException_GetThisClass() => AfxRuntimeClass(ref s_rtException, "CException", sizeof(CException), 0, null);

    /// <summary>
    /// Finds the handler of a message in obj's map and its base maps, as CCmdTarget::OnCmdMsg and
    /// CWnd::OnWndMsg do; returns false when none handles it.
    /// </summary>
    internal static bool AfxDispatch(void* obj, uint msg, uint code, uint id, uint wParam, int lParam, out int result)
    {
        result = 0;
        nint getMap = AfxSlot(obj, VT_GetMessageMap);
        var map = getMap == 0 ? null : ((delegate*<void*, AFX_MSGMAP*>)getMap)(obj);
        for (; map != null; map = (AFX_MSGMAP*)map->pBaseMap)
            for (var e = (AFX_MSGMAP_ENTRY*)map->lpEntries; e->pfn != 0; e++)
            {
                if (e->nMessage != msg || (msg == WM_COMMAND && (e->nCode != code || id < e->nID || id > e->nLastID)))
                    continue;
                switch (e->nSig)
                {
                    case AfxSig_v: ((delegate*<void*, void>)e->pfn)(obj); break;
                    case AfxSig_vu: ((delegate*<void*, uint, void>)e->pfn)(obj, wParam); break;
                    case AfxSig_vbu: ((delegate*<void*, int, uint, void>)e->pfn)(obj, (int)wParam, (uint)lParam); break;
                    case AfxSig_lwl: result = ((delegate*<void*, uint, int, int>)e->pfn)(obj, wParam, lParam); break;
                    case AfxSig_is: result = ((delegate*<void*, void*, int>)e->pfn)(obj, (void*)lParam); break;
                }
                return true;
            }
        return false;
    }

    /// <summary>
    /// A command goes to each target in turn until one handles it: view, frame, document, app for the
    /// frame's menu; view, document for the view's controls; the dialog for its controls.
    /// </summary>
    internal static bool AfxRouteCommand(uint id, uint code, params nint[] targets)
    {
        foreach (var t in targets)
            if (t != 0 && AfxDispatch((void*)t, WM_COMMAND, code, id, 0, 0, out _))
                return true;
        return false;
    }

    internal static int AfxWndProc(HWND__* h, uint msg, uint wParam, int lParam)
    {
        var w = AfxWndObject((int)h);
        if (w == null)
            return 0;
        if (msg == WM_COMMAND)
            return AfxRouteCommand(wParam & 0xFFFF, wParam >> 16, (nint)w) ? 1 : 0;
        // The form closes here before the message map is searched, whether or not an entry handles
        // WM_CLOSE, so a handler cannot stop the close as it can in Win32.
        if (msg == WM_CLOSE)
            AfxControl(h)?.FindForm()?.Close();
        // A message with no map entry returns 0 and gets no default window procedure processing.
        AfxDispatch(w, msg, 0, 0, wParam, lParam, out int result);
        return result;
    }

    // Window table

    internal static int AfxAttach(CWnd* w, Control c)
    {
        int h;
        lock (s_wnd)
        {
            s_wnd.Add(c);
            h = s_wnd.Count - 1;
            if (w != null)
                s_wndObject[h] = (nint)w;
        }
        c.Tag = h;
        if (w != null)
            w->m_hWnd = (HWND__*)h;
        return h;
    }

    internal static void AfxDetach(Control c)
    {
        foreach (Control child in c.Controls)
            AfxDetach(child);
        if (!(c.Tag is int h))
            return;
        lock (s_wnd)
        {
            if (s_wndObject.TryGetValue(h, out var w) && (int)((CWnd*)w)->m_hWnd == h)
                ((CWnd*)w)->m_hWnd = null;
            s_wndObject.Remove(h);
            s_wnd[h] = null;
        }
    }

    internal static Control AfxControl(HWND__* h)
    {
        lock (s_wnd)
            return (int)h > 0 && (int)h < s_wnd.Count ? s_wnd[(int)h] : null;
    }

    internal static CWnd* AfxWndObject(int h)
    {
        lock (s_wnd)
            return s_wndObject.TryGetValue(h, out var w) ? (CWnd*)w : null;
    }

    internal static Control AfxChild(HWND__* parent, int id)
    {
        var found = AfxControl(parent)?.Controls.Find(id.ToString(), true);
        return found != null && found.Length > 0 ? found[0] : null;
    }

    internal static void* AfxGetModuleState()
    {
        if (s_moduleState == 0)
            s_moduleState = (int)@new(16);
        return (void*)s_moduleState;
    }

    /// <summary>
    /// MFC throws CException-derived objects by pointer; these three throw .NET exceptions instead,
    /// so code that catches CException pointers does not see them.
    /// </summary>
    internal static void AfxThrowMemoryException() => throw new OutOfMemoryException();
    internal static void AfxThrowInvalidArgException() => throw new ArgumentException();
    internal static void AfxThrowOleException(int hr) => throw new COMException(null, hr);

    // Win32 window calls

    internal static int EnableWindow(int h, int enable)
    {
        var c = AfxControl((HWND__*)h);
        if (c == null)
            return 0;
        c.Enabled = enable != 0;
        // Win32 EnableWindow returns nonzero only if the window was disabled before the call; this
        // stub returns 1 for any window it finds.
        return 1;
    }

    internal static int CWnd_EnableWindow(CWnd* w, int enable) => EnableWindow((int)w->m_hWnd, enable);

    internal static int PostMessageA(HWND__* h, uint msg, uint wParam, int lParam)
    {
        var c = AfxControl(h);
        if (c == null || !c.IsHandleCreated)
            return 0;
        c.BeginInvoke((Action)(() => SendMessageA(h, msg, wParam, lParam)));
        return 1;
    }

    internal static int SendMessageA(HWND__* h, uint msg, uint wParam, int lParam)
    {
        var c = AfxControl(h);
        if (c != null && c.InvokeRequired)
            return (int)c.Invoke((Func<int>)(() => SendMessageA(h, msg, wParam, lParam)));
        switch (msg)
        {
            case WM_SETICON:
                if (c is Form f && lParam > 0 && lParam < s_icons.Count)
                    f.Icon = s_icons[lParam];
                // Win32 returns the handle of the previous icon for WM_SETICON; this stub always
                // returns 0.
                return 0;
            case BM_GETCHECK:
                return c is CheckBox cb && cb.Checked ? 1 : 0;
            case BM_SETCHECK:
                if (c is CheckBox box)
                    box.Checked = wParam != 0;
                return 0;
            case BFFM_SETSELECTIONA:
                if (c?.Tag is int && s_folderDialogs.TryGetValue((int)h, out var fd))
                    fd.SelectedPath = new string((sbyte*)lParam);
                return 0;
        }
        return AfxWndProc(h, msg, wParam, lParam);
    }

    internal static int SetTimer(HWND__* h, uint id, uint ms, void* timerProc)
    {
        // The timerProc argument is ignored, unlike Win32, which calls a non-null TimerProc
        // instead of sending WM_TIMER. Each call also starts a new timer, so calling again with
        // the same window and id adds a second timer, whereas Win32 replaces the existing one.
        var t = new Timer { Interval = (int)ms };
        t.Tick += (s, e) => AfxWndProc(h, WM_TIMER, id, 0);
        t.Start();
        return (int)id;
    }

    /// <summary>
    /// MFC's CWnd::Default passes the current message to the default window procedure; this stub
    /// does no processing and returns 0.
    /// </summary>
    internal static int CWnd_Default(CWnd* w) => 0;

    internal static CWnd* CWnd_GetDlgItem(HWND__* parent, int id, int bOnlyPerm)
    {
        var c = AfxChild(parent, id);
        if (c == null)
            return null;
        int h = (int)c.Tag;
        var w = AfxWndObject(h);
        if (w != null)
            return w;
        w = (CWnd*)@new((uint)sizeof(CWnd));
        lock (s_wnd)
            s_wndObject[h] = (nint)w;
        w->m_hWnd = (HWND__*)h;
        return w;
    }

    internal static void CWnd_SetWindowText(CWnd* w, string text)
    {
        var c = AfxControl(w->m_hWnd);
        if (c != null)
            c.Text = text;
    }

    internal static int CButton_GetCheck(CWnd* w) => SendMessageA(w->m_hWnd, BM_GETCHECK, 0, 0);
    internal static void CButton_SetCheck(CWnd* w, int check) => SendMessageA(w->m_hWnd, BM_SETCHECK, (uint)check, 0);

    internal static int AfxLoadIcon()
    {
        // No resource is loaded: every call adds another 16 by 16 copy of the standard application
        // icon.
        s_icons.Add(new Icon(SystemIcons.Application, 16, 16));
        return s_icons.Count - 1;
    }

    internal static int CWnd_UpdateData(CWnd* w, int bSaveAndValidate)
    {
        CDataExchange dx;
        dx.m_bSaveAndValidate = bSaveAndValidate;
        dx.m_pDlgWnd = (int)w;
        nint ddx = AfxSlot(w, VT_DoDataExchange);
        if (ddx != 0 && w->m_hWnd != null)
            ((delegate*<CWnd*, CDataExchange*, void>)ddx)(w, &dx);
        // MFC's UpdateData returns FALSE when validation fails; this stub returns 1 in every case.
        return 1;
    }

    static Control AfxDataControl(CDataExchange* pDX, int id) => AfxChild(((CWnd*)pDX->m_pDlgWnd)->m_hWnd, id);

    internal static void DDX_Control(CDataExchange* pDX, int id, CWnd* member)
    {
        var c = AfxDataControl(pDX, id);
        if (member->m_hWnd != null || c == null)
            return;
        lock (s_wnd)
            s_wndObject[(int)c.Tag] = (nint)member;
        member->m_hWnd = (HWND__*)(int)c.Tag;
    }

    internal static void DDX_Text(CDataExchange* pDX, int id, ATL.CString* value) => DDX_Text(pDX, id, (ATL.CStringT*)value);

    internal static void DDX_Text(CDataExchange* pDX, int id, ATL.CStringT* value)
    {
        var c = AfxDataControl(pDX, id);
        if (c == null)
            return;
        if (pDX->m_bSaveAndValidate != 0)
            CStringT_operator_assign(value, c.Text);
        else if (c.Text != new string(CSimpleStringT_GetString((ATL.CSimpleStringT*)value)))
            c.Text = new string(CSimpleStringT_GetString((ATL.CSimpleStringT*)value));
    }

    internal static void DDX_Check(CDataExchange* pDX, int id, int* value)
    {
        if (!(AfxDataControl(pDX, id) is CheckBox c))
            return;
        if (pDX->m_bSaveAndValidate != 0)
            *value = c.Checked ? 1 : 0;
        else
            c.Checked = *value != 0;
    }

    /// <summary>
    /// Templates: the program's table of control id, kind and caption, laid out in columns.
    /// </summary>
    internal static void AfxCreateTemplate(Control parent, int idTemplate, CWnd* owner, params nint[] commandTargets)
    {
        var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
        parent.Controls.Add(panel);
        foreach (var (id, kind, caption) in AfxLoadTemplate(idTemplate))
        {
            bool field = kind == 'E' || kind == 'F';
            if (field && caption != null)
                panel.Controls.Add(new Label { Text = caption, Width = parent is Form ? 480 : 300, Height = 16 });
            Control c = kind switch
            {
                'E' => new TextBox(),
                'C' => new CheckBox { Text = caption },
                'T' => new CheckBox { Text = caption, Appearance = Appearance.Button },
                'B' => new Button { Text = caption },
                _ => new Label { Text = field ? null : caption, Height = 20, BorderStyle = field ? BorderStyle.Fixed3D : BorderStyle.None },
            };
            c.Name = id.ToString();
            c.Width = parent is Form ? 480 : 300;
            c.Enabled = kind != 'I';
            panel.Controls.Add(c);
            AfxAttach(null, c);
            if (c is ButtonBase)
                c.Click += (s, e) =>
                {
                    if (AfxRouteCommand((uint)id, 0, commandTargets) || !(AfxControl(owner->m_hWnd) is Form))
                        return;
                    if (id == 1)
                        ((delegate*<CWnd*, void>)(AfxSlot(owner, VT_OnOK) != 0 ? AfxSlot(owner, VT_OnOK) : (nint)(delegate*<CDialog*, void>)&CDialog_OnOK))(owner);
                    else if (id == 2)
                        CDialog_EndDialog((CDialog*)owner, 2);
                };
        }
    }

    internal static Form AfxCreateDialog(CDialog* d, CWnd* parent)
    {
        var form = new Form { Text = AfxLoadString(d->m_nIDTemplate), Width = 540, Height = 420, StartPosition = FormStartPosition.CenterParent };
        AfxAttach((CWnd*)d, form);
        d->m_pParentWnd = (int)parent;
        AfxCreateTemplate(form, d->m_nIDTemplate, (CWnd*)d, (nint)d);
        form.Shown += (s, e) => AfxWndProc(d->m_hWnd, WM_SHOWWINDOW, 1, 0);
        form.FormClosed += (s, e) => AfxDetach(form);
        nint init = AfxSlot(d, VT_OnInitDialog);
        if (init != 0)
            ((delegate*<CDialog*, int>)init)(d);
        else
            CDialog_OnInitDialog(d);
        return form;
    }

    internal static int CDialog_DoModal(CDialog* d)
    {
        d->m_nModalResult = 2;
        var owner = AfxGetApp() == null ? null : AfxControl(((CWnd*)AfxGetApp()->m_pMainWnd)->m_hWnd);
        using (var form = AfxCreateDialog(d, null))
            form.ShowDialog(owner);
        return d->m_nModalResult;
    }

    /// <summary>
    /// CDialog::Create: the modeless form of the same dialog.
    /// </summary>
    internal static int CDialog_Create(CDialog* d, ushort idTemplate, CWnd* parent)
    {
        d->m_nIDTemplate = idTemplate;
        AfxCreateDialog(d, parent).Show();
        return 1;
    }

    internal static int CDialog_OnInitDialog(CDialog* d) => CWnd_UpdateData((CWnd*)d, 0);

    internal static void CDialog_OnOK(CDialog* d)
    {
        CWnd_UpdateData((CWnd*)d, 1);
        CDialog_EndDialog(d, 1);
    }

    internal static void CDialog_EndDialog(CDialog* d, int result)
    {
        d->m_nModalResult = result;
        AfxControl(d->m_hWnd)?.FindForm()?.Close();
    }

    internal static CDocument* CDocument_Construct(CDocument* doc)
    {
        *(int*)doc = s_vtblDocument != 0 ? s_vtblDocument : (s_vtblDocument = AfxVtbl((nint)(delegate*<void*, AFX_MSGMAP*>)&CCmdTarget_GetMessageMap));
        return doc;
    }

    static int s_vtblDocument;

    internal static AFX_MSGMAP* CCmdTarget_GetMessageMap(void* target) => CCmdTarget_GetThisMessageMap();

    /// <summary>
    /// CDocument::OnNewDocument
    /// </summary>
    internal static int CDocument_OnNewDocument(CDocument* doc)
    {
        // MFC's OnNewDocument also calls DeleteContents and clears the path name; this stub only
        // clears the modified flag.
        SetDocumentModified(doc, 0);
        return 1;
    }

    /// <summary>
    /// CDocument::OnCloseDocument: closes the frame that shows the document.
    /// </summary>
    internal static void CDocument_DoOnCloseDocument(CDocument* doc)
    {
        // Unlike MFC, which destroys the frames, calls DeleteContents and may delete the document,
        // this stub only asks the form to close later through BeginInvoke.
        var view = (CView*)doc->m_pView;
        var form = view == null ? null : AfxControl(view->m_hWnd)?.FindForm();
        if (form != null && form.Visible && !form.Disposing)
            form.BeginInvoke((Action)form.Close);
    }

    internal static int CFrameWnd_PreCreateWindow(CFrameWnd* frame, tagCREATESTRUCTA* cs) => 1;
    internal static int CView_PreCreateWindow(CView* view, tagCREATESTRUCTA* cs) => 1;

    internal static CDocTemplate* CSingleDocTemplate_Construct(CDocTemplate* t, uint idResource, CRuntimeClass* doc, CRuntimeClass* frame, CRuntimeClass* view)
    {
        t->m_nIDResource = (int)idResource;
        t->m_pDocClass = (int)doc;
        t->m_pFrameClass = (int)frame;
        t->m_pViewClass = (int)view;
        return t;
    }

    /// <summary>
    /// MFC adds each template to a list held by the document manager; this stub keeps only the
    /// template from the most recent call.
    /// </summary>
    internal static void CWinApp_AddDocTemplate(CWinApp* app, CDocTemplate* t) => app->m_pDocTemplate = (int)t;

    /// <summary>
    /// CWinApp::OnFileNew through CSingleDocTemplate::OpenDocumentFile(NULL): document, frame with its
    /// menu, the view in it, OnNewDocument, then OnInitialUpdate.
    /// </summary>
    internal static CDocument* CWinApp_OnFileNew(CWinApp* app)
    {
        var t = (CDocTemplate*)app->m_pDocTemplate;
        var doc = (CDocument*)CRuntimeClass_CreateObject((CRuntimeClass*)t->m_pDocClass);
        var frame = (CFrameWnd*)CRuntimeClass_CreateObject((CRuntimeClass*)t->m_pFrameClass);
        var view = (CFormView*)CRuntimeClass_CreateObject((CRuntimeClass*)t->m_pViewClass);
        // LoadFrame's WS_OVERLAPPEDWINDOW; the form follows what PreCreateWindow leaves in cs.
        tagCREATESTRUCTA cs = default;
        cs.style = 0xCF0000;
        nint pre = AfxSlot(frame, VT_PreCreateWindow);
        if (pre != 0 && ((delegate*<void*, tagCREATESTRUCTA*, int>)pre)(frame, &cs) == 0)
            return null;
        var form = new Form { Text = AfxLoadString(t->m_nIDResource), Width = cs.cx > 0 ? cs.cx : 1040, Height = cs.cy > 0 ? cs.cy : 760, MainMenuStrip = new MenuStrip(),
            MaximizeBox = (cs.style & 0x10000) != 0, MinimizeBox = (cs.style & 0x20000) != 0, ControlBox = (cs.style & 0x80000) != 0,
            FormBorderStyle = (cs.style & 0x40000) != 0 ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle };
        AfxAttach((CWnd*)frame, form);
        frame->m_pViewActive = (int)view;
        frame->m_pDocument = (int)doc;
        doc->m_pView = (int)view;
        view->_Base.m_pDocument = (int)doc;
        foreach (var (caption, items) in AfxLoadMenu(t->m_nIDResource))
        {
            var popup = new ToolStripMenuItem(caption);
            foreach (var (text, id) in items)
                popup.DropDownItems.Add(text, null, (s, e) => AfxRouteCommand(id, 0, (nint)view, (nint)frame, (nint)doc, (nint)app));
            form.MainMenuStrip.Items.Add(popup);
        }
        AfxDispatch(frame, WM_CREATE, 0, 0, 0, (int)&cs, out _);
        var panel = new AfxFormViewPanel((nint)view) { Dock = DockStyle.Fill };
        form.Controls.Add(panel);
        form.Controls.Add(form.MainMenuStrip);
        panel.BringToFront();
        pre = AfxSlot(view, VT_PreCreateWindow);
        if (pre != 0)
            ((delegate*<void*, tagCREATESTRUCTA*, int>)pre)(view, &cs);
        AfxAttach((CWnd*)view, panel);
        AfxCreateTemplate(panel, view->m_nIDTemplate, (CWnd*)view, (nint)view, (nint)doc);
        form.FormClosing += (s, e) =>
        {
            nint close = AfxSlot(doc, VT_OnCloseDocument);
            if (close != 0)
                ((delegate*<CDocument*, void>)close)(doc);
        };
        nint newDoc = AfxSlot(doc, VT_OnNewDocument);
        if ((newDoc != 0 ? ((delegate*<CDocument*, int>)newDoc)(doc) : CDocument_OnNewDocument(doc)) == 0)
            return null;
        nint update = AfxSlot(view, VT_OnInitialUpdate);
        if (update != 0)
            ((delegate*<CFormView*, void>)update)(view);
        else
            CFormView_OnInitialUpdate(view);
        app->m_pMainWnd = (int)frame;
        return doc;
    }

    internal static void CFormView_OnInitialUpdate(CFormView* view) => CWnd_UpdateData((CWnd*)view, 0);

    internal static int CWnd_ShowWindow(CWnd* w, int nCmdShow)
    {
        var c = AfxControl(w->m_hWnd);
        if (c != null)
            c.Visible = nCmdShow != 0;
        // Win32 ShowWindow returns whether the window was visible before the call; this stub
        // returns 1 every time. Any nonzero nCmdShow, including minimize, only makes the control
        // visible.
        return 1;
    }

    /// <summary>
    /// Status bar: one pane per indicator, the first one stretching.
    /// </summary>
    internal static int CStatusBar_Create(CStatusBar* bar, CWnd* parent)
    {
        var strip = new StatusStrip();
        AfxControl(parent->m_hWnd).Controls.Add(strip);
        AfxAttach((CWnd*)bar, strip);
        return 1;
    }

    internal static int CStatusBar_SetIndicators(CStatusBar* bar, uint* ids, int count)
    {
        var strip = (StatusStrip)AfxControl(((CWnd*)bar)->m_hWnd);
        for (int i = 0; i < count; i++)
            strip.Items.Add(new ToolStripStatusLabel(AfxLoadString((int)ids[i])) { Spring = i == 0, TextAlign = ContentAlignment.MiddleLeft });
        return 1;
    }

    internal static void CStatusBar_SetPaneText(CStatusBar* bar, int index, string text)
    {
        if (AfxControl(((CWnd*)bar)->m_hWnd) is StatusStrip strip && index < strip.Items.Count)
            strip.Items[index].Text = text;
    }

    // Shell folder browser: the callback is called with BFFM_INITIALIZED, as the shell does, so it can
    // preselect a folder; the result is the chosen path as an arena string, or null.
    static readonly Dictionary<int, FolderBrowserDialog> s_folderDialogs = new Dictionary<int, FolderBrowserDialog>();

    internal static sbyte* SHBrowseForFolderA(BROWSEINFOA* CSimpleStringT)
    {
        using (var fd = new FolderBrowserDialog())
        {
            var holder = new Control();
            int h = AfxAttach(null, holder);
            s_folderDialogs[h] = fd;
            if (CSimpleStringT->lpfn != 0)
                ((delegate*<HWND__*, uint, int, int, int>)CSimpleStringT->lpfn)((HWND__*)h, 1, 0, CSimpleStringT->lParam);
            var ok = fd.ShowDialog() == DialogResult.OK;
            s_folderDialogs.Remove(h);
            AfxDetach(holder);
            if (!ok)
                return null;
            ATL.CStringT path = default;
            CStringT_operator_assign(&path, fd.SelectedPath);
            return (sbyte*)path.m_pszData;
        }
    }

    /// <summary>
    /// Accessibility: the children of a window are its controls in creation order, child ids from 1.
    /// </summary>
    static List<Control> AfxAccChildren(CWnd* w)
    {
        var list = new List<Control>();
        void Walk(Control c)
        {
            foreach (Control child in c.Controls)
            {
                if (child.Tag is int)
                    list.Add(child);
                Walk(child);
            }
        }
        var self = AfxControl(w->m_hWnd);
        if (self != null)
            Walk(self);
        return list;
    }

    static Control AfxAccElement(CWnd* w, tagVARIANT v)
    {
        var children = AfxAccChildren(w);
        return v.lVal == 0 ? AfxControl(w->m_hWnd) : v.lVal <= children.Count ? children[v.lVal - 1] : null;
    }

    internal static int CWnd_get_accChildCount(CWnd* w) => AfxAccChildren(w).Count;

    /// <summary>
    /// Children are simple elements, not objects of their own: S_FALSE with no IDispatch.
    /// </summary>
    internal static int CWnd_get_accChild(CWnd* w, tagVARIANT varChild, IDispatch** ppdispChild)
    {
        *ppdispChild = null;
        return 1;
    }

    internal static int CWnd_get_accName(CWnd* w, tagVARIANT varChild, char** pszName)
    {
        var c = AfxAccElement(w, varChild);
        if (c == null)
            return -2147024809;
        *pszName = (char*)Marshal.StringToBSTR(c.Text);
        return 0;
    }

    internal static int CWnd_accLocation(CWnd* w, tagVARIANT varChild, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight)
    {
        var c = AfxAccElement(w, varChild);
        if (c == null)
            return -2147024809;
        var r = c.RectangleToScreen(c.ClientRectangle);
        *pxLeft = r.Left; *pyTop = r.Top; *pcxWidth = r.Width; *pcyHeight = r.Height;
        return 0;
    }

    /// <summary>
    /// accHitTest: the child under a screen point, the window itself, or VT_EMPTY outside it.
    /// </summary>
    internal static int CWnd_accNavigate(CWnd* w, int xLeft, int yTop, tagVARIANT* pvarChild)
    {
        var p = new Point(xLeft, yTop);
        var children = AfxAccChildren(w);
        for (int i = children.Count - 1; i >= 0; i--)
            if (children[i].RectangleToScreen(children[i].ClientRectangle).Contains(p))
            {
                pvarChild->vt = 3;
                pvarChild->lVal = i + 1;
                return 0;
            }
        var self = AfxControl(w->m_hWnd);
        bool inside = self != null && self.RectangleToScreen(self.ClientRectangle).Contains(p);
        pvarChild->vt = (ushort)(inside ? 3 : 0);
        pvarChild->lVal = 0;
        return inside ? 0 : 1;
    }
}

// The form view's window: an accessibility client reaches the view's own answers through it, as
// MFC's accessibility proxy hands its questions to the window object.
internal sealed class AfxFormViewPanel : Panel
{
    readonly nint m_view;
    internal AfxFormViewPanel(nint view) { m_view = view; }
    protected override AccessibleObject CreateAccessibilityInstance() => new AfxFormViewAccessible(m_view, 0);
}

// The view (child id 0) or one of its controls as a simple element (child id from 1), answered by
// the view's get_accChildCount, get_accChild, get_accName, accLocation and accNavigate (hit test).
internal sealed unsafe class AfxFormViewAccessible : AccessibleObject
{
    readonly nint m_view;
    readonly int m_child;
    internal AfxFormViewAccessible(nint view, int child) { m_view = view; m_child = child; }
    CFormView* View => (CFormView*)m_view;
    static tagVARIANT Id(int child) => new tagVARIANT { vt = 3, lVal = child };

    public override string Name
    {
        get
        {
            char* name;
            if (Module1.CFormView_get_accName(View, Id(m_child), &name) != 0)
                return null;
            string s = Marshal.PtrToStringBSTR((IntPtr)name);
            Marshal.FreeBSTR((IntPtr)name);
            return s;
        }
    }

    public override Rectangle Bounds
    {
        get
        {
            int x, y, cx, cy;
            return Module1.CFormView_accLocation(View, &x, &y, &cx, &cy, Id(m_child)) == 0 ? new Rectangle(x, y, cx, cy) : Rectangle.Empty;
        }
    }

    public override int GetChildCount()
    {
        int count = 0;
        if (m_child == 0)
            Module1.CFormView_get_accChildCount(View, &count);
        return count;
    }

    public override AccessibleObject GetChild(int index)
    {
        if (m_child != 0 || index < 0 || index >= GetChildCount())
            return null;
        IDispatch* child;
        // S_FALSE with no object: the child is a simple element of the view.
        Module1.CFormView_get_accChild(View, Id(index + 1), &child);
        return child == null ? new AfxFormViewAccessible(m_view, index + 1) : null;
    }

    public override AccessibleObject HitTest(int x, int y)
    {
        if (m_child != 0)
            return base.HitTest(x, y);
        tagVARIANT hit;
        Module1.CFormView_accNavigate(View, x, y, &hit);
        return hit.vt == 0 ? null : hit.lVal == 0 ? this : GetChild(hit.lVal - 1);
    }
}
