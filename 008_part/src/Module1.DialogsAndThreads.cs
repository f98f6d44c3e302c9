internal partial class Module1
{
    internal static unsafe int StretchBltFromDc(CDC* b, int x, int y, int nWidth, int nHeight, CDC* pSrcDC, int xSrc, int ySrc, int nSrcWidth, int nSrcHeight, uint dwRop)
    {
        // The CDC's device-context handle is read as a 32-bit int at offset 4, so this layout
        // holds only for a 32-bit build.
        int c = StretchBlt(*(int*)((nint)b + 4), x, y, nWidth, nHeight, GetHdc(pSrcDC), xSrc, ySrc, nSrcWidth, nSrcHeight, dwRop);

        return c;
    }

    internal static unsafe CBitmap* SelectBitmap(CDC* b, CBitmap* pBitmap)
    {
        // Returns whatever object was selected before, cast to CBitmap*. The caller should select
        // it back before the DC is released.
        CBitmap* c = (CBitmap*)SelectGdiObject(*(int*)((nint)b + 4), GetGdiHandle((CGdiObject*)pBitmap));

        return c;
    }

    internal static unsafe int GetObject(void* h, int c, void* pv)
    {
        int b = GetObjectA(h, c, pv);

        return b;
    }

    internal static unsafe int ReadBitmapInfo(CBitmap* b, tagBITMAP* pBitMap)
    {
        // Reads 24 bytes into pBitMap, which is the size of the 32-bit BITMAP record. The buffer
        // must hold at least that much.
        int c = GetObject((void*)*(int*)((nint)b + 4), 24, (void*)pBitMap);

        return c;
    }

    internal static unsafe int CreateCompatibleDcFrom(CDC* b, CDC* pDC)
    {
        // The new memory DC is compatible with pDC and attached to b. The return value is the
        // attach result.
        int c = AttachDc(b, CreateCompatibleDC(GetHdc(pDC)));

        return c;
    }

    internal static unsafe int DrawIconAt(CDC* b, int x, int y, HICON__* hIcon)
    {
        int c = DrawIcon(*(int*)((nint)b + 4), x, y, hIcon);

        return c;
    }

    /// <summary>
    /// Subtracts the int at offset 4 from the int at offset 12. For example, the four ints {10, 20,
    /// 110, 70} give 50.
    /// </summary>
    internal static unsafe int RectWidth(CRect* b)
    {
        int c = *(int*)((nint)b + 12) - *(int*)((nint)b + 4);

        return c;
    }

    /// <summary>
    /// Subtracts the first int from the third. For example, {10, 20, 110, 70} gives 100.
    /// </summary>
    internal static unsafe int RectHeight(CRect* b)
    {
        int c = *(int*)((nint)b + 8) - *(int*)b;

        return c;
    }

    internal static unsafe int IsWindowIconic(CWnd* b)
    {
        // The window handle is read as a 32-bit int at offset 32 of the CWnd.
        int c = IsIconic(*(int*)((nint)b + 32));

        return c;
    }

    internal static unsafe void InvalidateWindow(CWnd* b, int bErase)
    {
        // Passing 0 as the rectangle invalidates the whole client area.
        InvalidateRect(*(int*)((nint)b + 32), 0, bErase);
    }

    internal static unsafe CRuntimeClass* GetSogouDlgRuntimeClass()
    {
        CRuntimeClass* b = GetDialogRuntimeClass();

        return b;
    }

    internal static unsafe void SogouDlgDoDataExchange(CLoginSogouDlg* b, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)b, pDX);
    }

    internal static unsafe AFX_MSGMAP* GetSogouDlgMessageMap(CLoginSogouDlg* b)
    {
        AFX_MSGMAP* c = GetSogouDlgMessageMapEntries();

        return c;
    }

    /// <summary>
    /// Runs the base dialog setup first, so the controls exist before the field at offset 484 is
    /// reset.
    /// </summary>
    internal static unsafe int SogouDlgOnInitDialog(CLoginSogouDlg* b)
    {
        DialogOnInitDialog((CDialog*)b);

        *(int*)((nint)b + 484) = 0;
        // Timer id 1 fires every 500 ms, and the dialog then hides itself. Any later display
        // depends on the timer handler.
        SetWindowTimer((CWnd*)b, 1u, 500u, 0);
        ShowWnd((CWnd*)b, 0);

        // Returning 1 lets the dialog manager pick the initial focus.
        int c = 1;
        return c;
    }

    internal static unsafe void SogouDlgCleanup(CLoginSogouDlg* b)
    {
        DestroyDialog((CDialog*)b);
    }

    internal static unsafe int SogouDlgPreTranslateMessage(CLoginSogouDlg* b, tagMSG* pMsg)
    {
        int c;
        // Message id 256 is WM_KEYDOWN and the key code is read from wParam. Enter (13) and Escape
        // (27) are swallowed by returning 1, so neither key reaches the dialog's default handling.
        if (*(int*)((nint)pMsg + 4) == 256)
        {
            uint e = (uint)(*(int*)((nint)pMsg + 8));
            if (e == 13u || e == 27u)
            {
                c = 1;
                return c;
            }
        }
        c = DialogPreTranslateMessage((CDialog*)b, pMsg);
        return c;
    }

    internal static unsafe CRuntimeClass* GetTaobaoDlgRuntimeClass()
    {
        CRuntimeClass* b = GetDialogRuntimeClass();

        return b;
    }

    internal static unsafe void TaobaoDlgDoDataExchange(CLoginTaobaoDlg* b, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)b, pDX);
    }

    internal static unsafe AFX_MSGMAP* GetTaobaoDlgMessageMap(CLoginTaobaoDlg* b)
    {
        AFX_MSGMAP* c = GetTaobaoDlgMessageMapEntries();

        return c;
    }

    internal static unsafe void TaobaoDlgCleanup(CLoginTaobaoDlg* b)
    {
        DestroyDialog((CDialog*)b);
    }

    internal static unsafe int TaobaoDlgPreTranslateMessage(CLoginTaobaoDlg* b, tagMSG* pMsg)
    {
        int c;
        // Same Enter and Escape filter as the other login dialogs. Any other key or message goes
        // to the base dialog.
        if (*(int*)((nint)pMsg + 4) == 256)
        {
            uint e = (uint)(*(int*)((nint)pMsg + 8));
            if (e == 13u || e == 27u)
            {
                c = 1;
                return c;
            }
        }
        c = DialogPreTranslateMessage((CDialog*)b, pMsg);
        return c;
    }

    internal static unsafe CRuntimeClass* GetWxbDlgRuntimeClass()
    {
        CRuntimeClass* b = GetDialogRuntimeClass();

        return b;
    }

    internal static unsafe void WxbDlgDoDataExchange(CLoginWXBDlg* b, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)b, pDX);
    }

    internal static unsafe AFX_MSGMAP* GetWxbDlgMessageMap(CLoginWXBDlg* b)
    {
        AFX_MSGMAP* c = GetWxbDlgMessageMapEntries();

        return c;
    }

    internal static unsafe void WxbDlgCleanup(CLoginWXBDlg* b)
    {
        DestroyDialog((CDialog*)b);
    }

    internal static unsafe int WxbDlgPreTranslateMessage(CLoginWXBDlg* b, tagMSG* pMsg)
    {
        int c;
        // Same Enter and Escape filter as the other login dialogs. Any other key or message goes
        // to the base dialog.
        if (*(int*)((nint)pMsg + 4) == 256)
        {
            uint e = (uint)(*(int*)((nint)pMsg + 8));
            if (e == 13u || e == 27u)
            {
                c = 1;
                return c;
            }
        }
        c = DialogPreTranslateMessage((CDialog*)b, pMsg);
        return c;
    }

    /// <summary>
    /// Always allows the action.
    /// </summary>
    internal static unsafe int OutlookBarAllowAction(COutlookBar* b)
    {
        int c = 1;

        return c;
    }

    /// <summary>
    /// Loads string resource 258 into strName; the success result is discarded.
    /// </summary>
    internal static unsafe void OutlookBarAddString(COutlookBar* b, ATL.AtlCell* strName)
    {
        int c = LoadStringId(strName, 258u);
    }

    /// <summary>
    /// The six counters at offsets 0 through 20 are summed under the lock at offset 28, and the
    /// total is cached at offset 24. For example, 1, 2, 0, 3, 0 and 4 give 10.
    /// </summary>
    internal static unsafe int ThreadCounterTotal(CThreadCounter* b)
    {
        LockMultiple((CMultipleLock*)((nint)b + 28));

        *(int*)((nint)b + 24) = *(int*)b + *(int*)((nint)b + 4) + *(int*)((nint)b + 8) + *(int*)((nint)b + 12) + *(int*)((nint)b + 16) + *(int*)((nint)b + 20);

        UnlockMultiple((CMultipleLock*)((nint)b + 28));

        // The returned total is read from the cached field after the lock has been released.
        int c = *(int*)((nint)b + 24);
        return c;
    }

    internal static unsafe void ClearTaskQueue(NativeStd.TaskQueue* b)
    {
        ClearTaskQueueBase((NativeStd.TaskQueueBase*)b);
    }

    internal static unsafe void ClearRuntimeQueue(NativeStd.RuntimeQueue* b)
    {
        ClearRuntimeQueueBase((NativeStd.RuntimeQueueBase*)b);
    }

    internal static unsafe CCPCProcess* CcpcProcessReset(CCPCProcess* b)
    {
        InitCpcProcessBase((NativeStd.CpcProcessBase*)b);

        return b;
    }

    internal static unsafe CSEReport* ReturnSeReport(CSEReport* b)
    {
        return b;
    }

    internal static unsafe CProcessTask* ReturnProcessTask(CProcessTask* b)
    {
        return b;
    }

    internal static unsafe void ThreadCounterRelease(CThreadCounter* b)
    {
        ReleaseMultipleLock((CMultipleLock*)((nint)b + 28));
    }

    internal static unsafe LogConfig* LogConfigReset(LogConfig* b)
    {
        InitErrorMessage((NativeStd.ErrorMessage*)b);

        return b;
    }

    internal static unsafe void LogConfigRelease(LogConfig* b)
    {
        ReleaseErrorMessage((NativeStd.ErrorMessage*)b);
    }

    internal static unsafe CRuntimeClass* GetMainFrameRuntimeClass()
    {
        CRuntimeClass* b = GetFrameWndExRuntimeClass();

        return b;
    }

    internal static unsafe AFX_MSGMAP* GetMainFrameMessageMap(CMainFrame* b)
    {
        AFX_MSGMAP* c = GetMainFrameMessageMapEntries();

        return c;
    }

    internal static unsafe void OutlookBarInit(COutlookBar* b)
    {
        InitMfcOutlookBar((CMFCOutlookBar*)b);
    }

    internal static unsafe int MainFrameOnCreate(CMainFrame* b, tagCREATESTRUCTA* cs)
    {
        int c;
        // The base creation result is mapped to 0 on failure and 1 on success.
        if (FrameWndExOnCreate((CFrameWndEx*)b, cs) == 0)
        {
            c = 0;
        }
        else
        {
            c = 1;
        }
        return c;
    }

    internal static unsafe void MainFrameNoOp(CMainFrame* b)
    {
    }

    internal static unsafe void MainFrameUpdateNoOp(CMainFrame* b, CCmdUI* pCmdUI)
    {
    }

    /// <summary>
    /// The command is sent synchronously, and only when the frame reports itself ready. Otherwise
    /// the request is dropped silently.
    /// </summary>
    internal static unsafe void MainFrameSendMaximizeCommand(CMainFrame* b)
    {
        if (IsFrameReady((CFrameWndEx*)b) != 0)
        {
            SendWindowMessage((CWnd*)b, 273u, 58116u, 0);
        }
    }

    internal static unsafe void MainFrameSendRestoreCommand(CMainFrame* b)
    {
        if (IsFrameReady((CFrameWndEx*)b) != 0)
        {
            SendWindowMessage((CWnd*)b, 273u, 58112u, 0);
        }
    }

    internal static unsafe void MainFrameStopThread(CMainFrame* b)
    {
        MainFrameJoinThread(b);
    }

    /// <summary>
    /// Stops the worker whose handle sits at offset 12172. It returns 1 both when a thread was
    /// joined and when there was none, so callers cannot tell the two apart.
    /// </summary>
    internal static unsafe int MainFrameJoinThread(CMainFrame* b)
    {
        int c;
        if (*(int*)((nint)b + 12172) != 0)
        {
            // The stop flag is raised before the wait. The worker can only end the wait by seeing
            // this flag and returning.
            g_DownThreadFlag = 1;

            // uint.MaxValue is the Win32 infinite timeout, so the calling thread blocks until the
            // worker exits. If this runs on the UI thread, the window stops responding for that
            // time.
            WaitForSingleObject(*(int*)((nint)b + 12172), uint.MaxValue);

            CloseHandle(*(int*)((nint)b + 12172));

            *(int*)((nint)b + 12172) = 0;
            *(int*)((nint)b + 12176) = 0;

            c = 1;
        }
        else
        {
            c = 1;
        }
        return c;
    }

    internal static unsafe _tagCaptionInfo* ReleaseCaptionInfo(_tagCaptionInfo* b)
    {
        ReleaseAtlCell((ATL.AtlCell*)b);

        return b;
    }

    /// <summary>
    /// lParam carries a heap block that this handler takes over and frees. The sender must allocate
    /// it with new and must not touch it after sending.
    /// </summary>
    internal static unsafe int MainFrameHandleLoginInfo(CMainFrame* b, uint wParam, int lParam)
    {
        _tagTaobaoDirectInfo* accountInfo = (_tagTaobaoDirectInfo*)lParam;

        int c;

        // The account number is parsed from the text at the start of the block. Text that is not
        // numeric parses as 0.
        int lAccount = atol((sbyte*)accountInfo);

        // The two strings at offsets 128 and 256 are passed on before the block is freed. They are
        // only valid for the duration of this call.
        MainFrameLoginAccount(b, lAccount, 0, 1, (sbyte*)((nint)accountInfo + 128), (sbyte*)((nint)accountInfo + 256), 0);

        if (accountInfo != null)
        {
            delete((void*)accountInfo);
        }

        c = 0;
        return c;
    }

    /// <summary>
    /// The thread argument is an integer carried in the pointer value, not an address. The thread
    /// always returns 1.
    /// </summary>
    internal static unsafe uint ThreadProcWorker(void* pvoid)
    {
        uint b;
        CSEInterface* cSEInterface;
        int a = (int)pvoid;
        cSEInterface = GetSeInterface();

        RunSeInterface(cSEInterface, a);

        b = 1u;

        return b;
    }

    internal static unsafe void ReleaseAfnList(NativeStd.IdMessageMap* b)
    {
        ReleaseIdMessageTree((NativeStd.IdMessageTree*)b);
    }

    internal static unsafe void ReleaseAfoBuffer(NativeStd.IdMessagePair* b)
    {
        // Only the message at offset 8 needs releasing; the 8-byte key in front of it holds no
        // resources.
        ReleaseErrorMessage((NativeStd.ErrorMessage*)((nint)b + 8));
    }

    /// <summary>
    /// Stores lParam as the current account in a global, not per window, and always returns 0.
    /// </summary>
    internal static unsafe int SetCurrentAccountId(CMainFrame* b, uint wParam, int lParam)
    {
        lCurAccountId = lParam;

        int c = 0;
        return c;
    }

    /// <summary>
    /// Deleting-destructor shape: the dialog is always torn down, but its memory is freed only when
    /// bit 0 of c is set. For example, c = 1 destroys and frees, while c = 0 only destroys. The
    /// pointer is returned either way.
    /// </summary>
    internal static unsafe void* DeleteRecoverPlanDlg(tRecoverPlanDlg* b, uint c)
    {
        DestroyRecoverPlanDlg(b);

        if ((c & 1u) != 0u)
        {
            delete((void*)b);
        }

        void* e = (void*)b;

        return e;
    }

    internal static unsafe void ReleaseAfpList(NativeStd.KeyedMap* b)
    {
        ReleaseKeyedTree((NativeStd.KeyedTree*)b);
    }

    /// <summary>
    /// Same rule as the recovery-plan dialog: teardown always happens, and the memory is freed only
    /// when bit 0 of c is set.
    /// </summary>
    internal static unsafe void* DeleteNetAnomalDlg(tNetAnomalDlg* b, uint c)
    {
        DestroyNetAnomalDlg(b);

        if ((c & 1u) != 0u)
        {
            delete((void*)b);
        }

        void* e = (void*)b;

        return e;
    }

    /// <summary>
    /// Frees the block passed in lParam. The handler owns it, so the sender must not use it
    /// afterwards, and it always returns 1.
    /// </summary>
    internal static unsafe int MainFrameDeleteWebInfo(CMainFrame* b, uint w, int l)
    {
        int c;
        _tagSetWebInfo* t = (_tagSetWebInfo*)l;
        delete((void*)t);
        c = 1;
        return c;
    }

    internal static unsafe void MainFrameOnActivate(CMainFrame* b, uint nState, CWnd* pWndOther, int bMinimized)
    {
        FrameWndExOnActivate((CFrameWndEx*)b, nState, pWndOther, bMinimized);
    }

    /// <summary>
    /// The caller's show state is overwritten with 0, so this frame is always activated with 0
    /// whatever was requested.
    /// </summary>
    internal static unsafe void MainFrameShowWindow(CMainFrame* b, int nCmdShow)
    {
        nCmdShow = 0;

        ActivateFrame((CFrameWnd*)b, nCmdShow);
    }

    internal static unsafe void MainFrameOnWindowPosChanged(CMainFrame* b, tagWINDOWPOS* lpwndpos)
    {
        WndOnWindowPosChanged((CWnd*)b, lpwndpos);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.KeyedMap* AssignAfpList(NativeStd.KeyedMap* b, NativeStd.KeyedMap* c)
    {
        AssignKeyedTree((NativeStd.KeyedTree*)b, (NativeStd.KeyedTree*)c);

        return b;
    }

    internal static unsafe NativeStd.NetAnomalyDlgIterator* GetAfrFirstIterator(NativeStd.NetAnomalyDlgVector* b, NativeStd.NetAnomalyDlgIterator* c)
    {
        InitAfsVector(c, (CNetAnomalyPromptDlg**)*(int*)((nint)b + 12), (NativeStd._Container_base_aux*)b);

        NativeStd.NetAnomalyDlgIterator* e = c;
        return e;
    }

    internal static unsafe NativeStd.NetAnomalyDlgIterator* GetAfrLastIterator(NativeStd.NetAnomalyDlgVector* b, NativeStd.NetAnomalyDlgIterator* c)
    {
        InitAfsVector(c, (CNetAnomalyPromptDlg**)*(int*)((nint)b + 16), (NativeStd._Container_base_aux*)b);

        NativeStd.NetAnomalyDlgIterator* e = c;
        return e;
    }

    internal static unsafe NativeStd.RecoverPlanDlgIterator* GetAftFirstIterator(NativeStd.RecoverPlanDlgVector* b, NativeStd.RecoverPlanDlgIterator* c)
    {
        InitAfuVector(c, (CRecoverPlanDlg**)*(int*)((nint)b + 12), (NativeStd._Container_base_aux*)b);

        NativeStd.RecoverPlanDlgIterator* e = c;
        return e;
    }

    internal static unsafe NativeStd.RecoverPlanDlgIterator* GetAftLastIterator(NativeStd.RecoverPlanDlgVector* b, NativeStd.RecoverPlanDlgIterator* c)
    {
        InitAfuVector(c, (CRecoverPlanDlg**)*(int*)((nint)b + 16), (NativeStd._Container_base_aux*)b);

        NativeStd.RecoverPlanDlgIterator* e = c;
        return e;
    }

    internal static unsafe NativeStd.IdMessageTree.iterator* GetAfmBeginIterator(NativeStd.IdMessageTree* b, NativeStd.IdMessageTree.iterator* c)
    {
        // Begin is the head's left link, which holds the smallest node, and end is the head node
        // itself.
        InitIteratorAtNode(c, (NativeStd.IdMessageTreeNodes._Node*)*(int*)GetAfmHeadLink(b), b);

        NativeStd.IdMessageTree.iterator* e = c;
        return e;
    }

    internal static unsafe NativeStd.IdMessageTree.iterator* GetAfmEndIterator(NativeStd.IdMessageTree* b, NativeStd.IdMessageTree.iterator* c)
    {
        InitIteratorAtNode(c, (NativeStd.IdMessageTreeNodes._Node*)*(int*)((nint)b + 24), b);

        NativeStd.IdMessageTree.iterator* e = c;
        return e;
    }

    /// <summary>
    /// The 8-byte key is stored at offset 0 and the message is built in place at offset 8.
    /// </summary>
    internal static unsafe NativeStd.IdMessagePair* InitAfoPair(NativeStd.IdMessagePair* b, long* _Val1, NativeStd.ErrorMessage* _Val2)
    {
        *(long*)b = *_Val1;

        InitErrorMessage((NativeStd.ErrorMessage*)((nint)b + 8), _Val2);

        return b;
    }

    internal static unsafe NativeStd.IdMessageTree.iterator* ResetIterator(NativeStd.IdMessageTree.iterator* b)
    {
        ResetConstIterator((NativeStd.IdMessageTree.const_iterator*)b);

        return b;
    }

    internal static unsafe NativeStd.IdMessagePair* DerefIterator(NativeStd.IdMessageTree.iterator* b)
    {
        NativeStd.IdMessagePair* c = DerefConstIterator((NativeStd.IdMessageTree.const_iterator*)b);

        return c;
    }

    /// <summary>
    /// True when the iterators point at different nodes, with the same validity checks as equality.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorNotEqual(NativeStd.IdMessageTree.const_iterator* b, NativeStd.IdMessageTree.const_iterator* _Right)
    {
        int e;
        if (!ConstIteratorEquals(b, _Right))
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;

        return c;
    }

    internal static unsafe NativeStd.NetAnomalyDlgIterator* ClearAfsVector(NativeStd.NetAnomalyDlgIterator* b)
    {
        ClearAfjVector((NativeStd.NetAnomalyDlgConstIterator*)b);

        return b;
    }

    internal static unsafe CNetAnomalyPromptDlg** DerefAfsIterator(NativeStd.NetAnomalyDlgIterator* b)
    {
        CNetAnomalyPromptDlg** c = DerefAfjIterator((NativeStd.NetAnomalyDlgConstIterator*)b);

        return c;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AfjIteratorNotEqual(NativeStd.NetAnomalyDlgConstIterator* b, NativeStd.NetAnomalyDlgConstIterator* _Right)
    {
        int e;
        if (!AfjIteratorEquals(b, _Right))
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;

        return c;
    }

    internal static unsafe NativeStd.RecoverPlanDlgIterator* ClearAfuVector(NativeStd.RecoverPlanDlgIterator* b)
    {
        ClearAfkVector((NativeStd.RecoverPlanDlgConstIterator*)b);

        return b;
    }

    internal static unsafe CRecoverPlanDlg** DerefAfuIterator(NativeStd.RecoverPlanDlgIterator* b)
    {
        CRecoverPlanDlg** c = DerefAfkIterator((NativeStd.RecoverPlanDlgConstIterator*)b);

        return c;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AfkIteratorNotEqual(NativeStd.RecoverPlanDlgConstIterator* b, NativeStd.RecoverPlanDlgConstIterator* _Right)
    {
        int e;
        if (!AfkIteratorEquals(b, _Right))
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;

        return c;
    }

    internal static unsafe void ReleaseAfxBuffer(NativeStd.ContainerA* b)
    {
        ReleaseAgeBuffer((NativeStd.ContainerABase*)b);
    }

    internal static unsafe void ReleaseAfyBuffer(NativeStd.ContainerB* b)
    {
        ReleaseContainerBBase((NativeStd.ContainerBBase*)b);
    }

    internal static unsafe void ReleaseAgaBuffer(NativeStd.ContainerC* b)
    {
        ReleaseContainerCBase((NativeStd.ContainerCBase*)b);
    }

    internal static unsafe void ReleaseAgcBuffer(NativeStd.ContainerD* b)
    {
        ReleaseContainerDBase((NativeStd.ContainerDBase*)b);
    }

    internal static unsafe void ReleaseTaBuffer(NativeStd.SequenceA* b)
    {
        ReleaseTtBuffer((NativeStd.SequenceABase*)b);
    }

    internal static unsafe void ReleaseTbBuffer(NativeStd.SequenceB* b)
    {
        ReleaseTuBuffer((NativeStd.SequenceBBase*)b);
    }

    internal static unsafe void ReleaseTcBuffer(NativeStd.SequenceC* b)
    {
        ReleaseTwBuffer((NativeStd.SequenceCBase*)b);
    }

    internal static unsafe void ReleaseAgdBuffer(NativeStd.IdMessageMapCore* b)
    {
        ReleaseAgfBuffer((NativeStd.IdMessageTreeCore*)b);
    }

    internal static unsafe void ReleaseAgeBuffer(NativeStd.ContainerABase* b)
    {
        ReleaseAggBuffer((NativeStd.ContainerANodes*)b);
    }

    internal static unsafe void ReleaseTtBuffer(NativeStd.SequenceABase* b)
    {
        ReleaseUiBuffer((NativeStd.SequenceAValues*)b);
    }

    internal static unsafe void ReleaseTuBuffer(NativeStd.SequenceBBase* b)
    {
        ReleaseUjBuffer((NativeStd.SequenceBValues*)b);
    }

    internal static unsafe void ReleaseTwBuffer(NativeStd.SequenceCBase* b)
    {
        ReleaseUkBuffer((NativeStd.SequenceCValues*)b);
    }

    internal static unsafe void ReleaseAgfBuffer(NativeStd.IdMessageTreeCore* b)
    {
        ReleaseAghBuffer((NativeStd.IdMessageTreeNodes*)b);
    }

    internal static unsafe void ReleaseAggBuffer(NativeStd.ContainerANodes* b)
    {
        ReleaseAgiBuffer((NativeStd.ContainerAPointers*)b);
    }

    internal static unsafe void ReleaseUiBuffer(NativeStd.SequenceAValues* b)
    {
        ReleaseSequenceAStorage((NativeStd.SequenceAStorage*)b);
    }

    internal static unsafe void ReleaseUjBuffer(NativeStd.SequenceBValues* b)
    {
        ReleaseUwBuffer((NativeStd.SequenceBNodes*)b);
    }

    internal static unsafe void ReleaseUkBuffer(NativeStd.SequenceCValues* b)
    {
        ReleaseUxBuffer((NativeStd.SequenceCNodes*)b);
    }

    internal static unsafe void ReleaseAghBuffer(NativeStd.IdMessageTreeNodes* b)
    {
        ReleaseAgjBuffer((NativeStd.IdMessageTreePointers*)b);
    }

    internal static unsafe void ReleaseAgiBuffer(NativeStd.ContainerAPointers* b)
    {
        ReleaseContainerAValues((NativeStd.ContainerAValues*)b);
    }

    internal static unsafe void ReleaseUwBuffer(NativeStd.SequenceBNodes* b)
    {
        ReleaseSequenceBStorage((NativeStd.SequenceBStorage*)b);
    }

    internal static unsafe void ReleaseUxBuffer(NativeStd.SequenceCNodes* b)
    {
        ReleaseSequenceCStorage((NativeStd.SequenceCStorage*)b);
    }

    internal static unsafe void ReleaseAgjBuffer(NativeStd.IdMessageTreePointers* b)
    {
        ReleaseIdMessageTreeValues((NativeStd.IdMessageTreeValues*)b);
    }

    internal static unsafe NativeStd.KeyedTreeCompare* GetAflFirstWord(NativeStd.KeyedTree* b, NativeStd.KeyedTreeCompare* c)
    {
        AssignAfwWord(c, (NativeStd.KeyedTreeCompare*)((nint)b + 20));

        NativeStd.KeyedTreeCompare* e = c;
        return e;
    }

    /// <summary>
    /// Returns c unchanged; the tree argument is not read.
    /// </summary>
    internal static unsafe NativeStd.KeyedTreeAllocator* GetAflFr(NativeStd.KeyedTree* b, NativeStd.KeyedTreeAllocator* c)
    {
        NativeStd.KeyedTreeAllocator* e = c;
        return e;
    }

    /// <summary>
    /// Deep-copies the other tree's nodes under this tree's head (offset 24) and copies its size
    /// (offset 28). The leftmost and rightmost links must then be recomputed from the new root.
    /// </summary>
    internal static unsafe void AssignAflList(NativeStd.KeyedTree* b, NativeStd.KeyedTree* _Right)
    {
        *(int*)GetKeyedTreeRoot(b) = CopyKeyedTreeNodes(b, *(int*)GetKeyedTreeRoot(_Right), *(int*)((nint)b + 24));
        *(int*)((nint)b + 28) = (int)GetKeyedTreeSize(_Right);

        // When the copied root is the nil head, the tree is empty, so the leftmost and rightmost
        // links point back to the head itself.
        if (*GetNodeIsNil(*(int*)GetKeyedTreeRoot(b)) == 0)
        {
            *(int*)GetKeyedTreeLeftmost(b) = GetTreeMinNode(*(int*)GetKeyedTreeRoot(b));
            *(int*)GetKeyedTreeRightmost(b) = GetTreeMaxNode(*(int*)GetKeyedTreeRoot(b));
        }
        else
        {
            *(int*)GetKeyedTreeLeftmost(b) = *(int*)((nint)b + 24);
            *(int*)GetKeyedTreeRightmost(b) = *(int*)((nint)b + 24);
        }
    }

    /// <summary>
    /// Empty-tree invariant: the head is marked nil, and root, leftmost and rightmost all point to
    /// the head with size 0. Every other tree routine relies on this state.
    /// </summary>
    internal static unsafe void InitAflList(NativeStd.KeyedTree* b)
    {
        *(int*)((nint)b + 24) = CreateKeyedTreeHead(b);

        *GetNodeIsNil(*(int*)((nint)b + 24)) = 1;

        *(int*)GetKeyedTreeRoot(b) = *(int*)((nint)b + 24);
        *(int*)GetKeyedTreeLeftmost(b) = *(int*)((nint)b + 24);
        *(int*)GetKeyedTreeRightmost(b) = *(int*)((nint)b + 24);
        *(int*)((nint)b + 28) = 0;
    }

    /// <summary>
    /// Assignment copies nothing and returns the left side unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.KeyedTreeCompare* AssignAfwWord(NativeStd.KeyedTreeCompare* b, NativeStd.KeyedTreeCompare* c)
    {
        return b;
    }

    /// <summary>
    /// Vector layout: first at 12, last at 16, end of storage at 20. Elements are 4 bytes, so
    /// capacity is (end - first) &gt;&gt; 2. For example, first 0x1000 and end 0x1010 give 4.
    /// </summary>
    internal static unsafe void ClearAfqVector(NativeStd.IntContainer* b)
    {
        if (*(int*)((nint)b + 12) != 0)
        {
            DestroyIntRange(b, *(int*)((nint)b + 12), *(int*)((nint)b + 16));

            DeallocateInts((NativeStd.IntAllocator2*)((nint)b + 8), *(int*)((nint)b + 12), (uint)(*(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 2));
        }

        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;
    }

    /// <summary>
    /// A null first pointer means no storage, so capacity is reported as 0 without doing the
    /// subtraction.
    /// </summary>
    internal static unsafe uint GetAfrCapacity(NativeStd.NetAnomalyDlgVector* b)
    {
        int e;
        if (*(int*)((nint)b + 12) == 0)
        {
            e = 0;
        }
        else
        {
            e = *(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 2;
        }
        uint c = (uint)e;

        return c;
    }

    internal static unsafe uint GetAfrSize(NativeStd.NetAnomalyDlgVector* b)
    {
        // Size counts 4-byte slots between first and last. For example, a gap of 12 bytes gives 3.
        uint c = (uint)(*(int*)((nint)b + 16) - *(int*)((nint)b + 12) >> 2);

        return c;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReserveAfrCapacity(NativeStd.NetAnomalyDlgVector* b, uint _Capacity)
    {
        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;

        bool c;
        // A zero request allocates nothing and returns false. Any nonzero request returns true, or
        // throws when it exceeds the maximum size.
        if (_Capacity == 0u)
        {
            c = false;
        }
        else
        {
            if (GetNetAnomalyDlgVectorMaxSize(b) < _Capacity)
            {
                ThrowNetAnomalyDlgVectorLength();
            }
            else
            {
                *(int*)((nint)b + 12) = AllocateNetAnomalyDlgs((NativeStd.NetAnomalyDlgAllocator*)((nint)b + 8), _Capacity);
                *(int*)((nint)b + 16) = *(int*)((nint)b + 12);
                *(int*)((nint)b + 20) = *(int*)((nint)b + 12) + (int)_Capacity * 4;
            }
            c = true;
        }

        return c;
    }

    internal static unsafe void DestroyAfrRange(NativeStd.NetAnomalyDlgVector* b, CNetAnomalyPromptDlg** _First, CNetAnomalyPromptDlg** _Last)
    {
        DestroyNetAnomalyDlgPointers(_First, _Last, (NativeStd.NetAnomalyDlgAllocator*)((nint)b + 8));
    }

    internal static unsafe void ReleaseAfrVector(NativeStd.NetAnomalyDlgVector* b)
    {
        // Elements are destroyed before the storage is returned. The count handed to the
        // deallocator is the full capacity, not the size.
        if (*(int*)((nint)b + 12) != 0)
        {
            DestroyAfrRange(b, (CNetAnomalyPromptDlg**)*(int*)((nint)b + 12), (CNetAnomalyPromptDlg**)*(int*)((nint)b + 16));

            DeallocateNetAnomalyDlgs((NativeStd.NetAnomalyDlgAllocator*)((nint)b + 8), *(int*)((nint)b + 12), (uint)(*(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 2));
        }

        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;
    }

    internal static unsafe CNetAnomalyPromptDlg** UninitAfrRange(NativeStd.NetAnomalyDlgVector* b, CNetAnomalyPromptDlg** _Ptr, uint _Count, CNetAnomalyPromptDlg** _Val)
    {
        FillNetAnomalyDlgs(_Ptr, _Count, _Val, (NativeStd.NetAnomalyDlgAllocator*)((nint)b + 8));

        // Returns the slot just past the filled run. For example, 3 slots from 0x3000 return
        // 0x300C.
        CNetAnomalyPromptDlg** c = (CNetAnomalyPromptDlg**)((nint)_Ptr + (int)((uint)_Count * 4u));
        return c;
    }

    internal static unsafe NativeStd.NetAnomalyDlgAllocator* GetAfzSelf(NativeStd.NetAnomalyDlgAllocator* b)
    {
        return b;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.NetAnomalyDlgAllocator* AssignAfzValue(NativeStd.NetAnomalyDlgAllocator* b, NativeStd.NetAnomalyDlgAllocator* c)
    {
        return b;
    }

    internal static unsafe uint GetAftCapacity(NativeStd.RecoverPlanDlgVector* b)
    {
        int e;
        if (*(int*)((nint)b + 12) == 0)
        {
            e = 0;
        }
        else
        {
            e = *(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 2;
        }
        uint c = (uint)e;

        return c;
    }

    internal static unsafe uint GetAftSize(NativeStd.RecoverPlanDlgVector* b)
    {
        uint c = (uint)(*(int*)((nint)b + 16) - *(int*)((nint)b + 12) >> 2);

        return c;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ReserveAftCapacity(NativeStd.RecoverPlanDlgVector* b, uint _Capacity)
    {
        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;

        bool c;
        // A zero request allocates nothing and returns false. Any nonzero request returns true, or
        // throws when it exceeds the maximum size.
        if (_Capacity == 0u)
        {
            c = false;
        }
        else
        {
            if (GetRecoverPlanDlgVectorMaxSize(b) < _Capacity)
            {
                ThrowRecoverPlanDlgVectorLength();
            }
            else
            {
                *(int*)((nint)b + 12) = AllocateRecoverPlanDlgs((NativeStd.RecoverPlanDlgAllocator*)((nint)b + 8), _Capacity);
                *(int*)((nint)b + 16) = *(int*)((nint)b + 12);
                *(int*)((nint)b + 20) = *(int*)((nint)b + 12) + (int)_Capacity * 4;
            }
            c = true;
        }

        return c;
    }

    internal static unsafe void DestroyAftRange(NativeStd.RecoverPlanDlgVector* b, CRecoverPlanDlg** _First, CRecoverPlanDlg** _Last)
    {
        DestroyRecoverPlanDlgPointers(_First, _Last, (NativeStd.RecoverPlanDlgAllocator*)((nint)b + 8));
    }

    internal static unsafe void ReleaseAftVector(NativeStd.RecoverPlanDlgVector* b)
    {
        // Elements are destroyed before the storage is returned. The count handed to the
        // deallocator is the full capacity, not the size.
        if (*(int*)((nint)b + 12) != 0)
        {
            DestroyAftRange(b, (CRecoverPlanDlg**)*(int*)((nint)b + 12), (CRecoverPlanDlg**)*(int*)((nint)b + 16));

            DeallocateRecoverPlanDlgs((NativeStd.RecoverPlanDlgAllocator*)((nint)b + 8), *(int*)((nint)b + 12), (uint)(*(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 2));
        }

        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;
    }

    internal static unsafe CRecoverPlanDlg** UninitAftRange(NativeStd.RecoverPlanDlgVector* b, CRecoverPlanDlg** _Ptr, uint _Count, CRecoverPlanDlg** _Val)
    {
        FillRecoverPlanDlgs(_Ptr, _Count, _Val, (NativeStd.RecoverPlanDlgAllocator*)((nint)b + 8));

        // Returns the slot just past the filled run. For example, 3 slots from 0x3000 return
        // 0x300C.
        CRecoverPlanDlg** c = (CRecoverPlanDlg**)((nint)_Ptr + (int)((uint)_Count * 4u));
        return c;
    }

    internal static unsafe NativeStd.RecoverPlanDlgAllocator* GetAgbSelf(NativeStd.RecoverPlanDlgAllocator* b)
    {
        return b;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.RecoverPlanDlgAllocator* AssignAgbValue(NativeStd.RecoverPlanDlgAllocator* b, NativeStd.RecoverPlanDlgAllocator* c)
    {
        return b;
    }

    /// <summary>
    /// Order matters: the nodes are erased, then the head's two links are destroyed, and only then
    /// is the head deallocated. The head pointer is cleared last so it cannot be reused.
    /// </summary>
    internal static unsafe void ReleaseSvContainer(NativeStd.NodeContainer* b)
    {
        EraseAllNodes(b);

        DestroyNodeLink((NativeStd.NodeLinkAllocator*)((nint)b + 12), GetNodeNextLink(*(int*)((nint)b + 20)));
        DestroyNodeLink((NativeStd.NodeLinkAllocator*)((nint)b + 12), GetNodePrevLink(*(int*)((nint)b + 20)));

        DeallocateNode((NativeStd.NodeAllocator*)((nint)b + 8), *(int*)((nint)b + 20), 1u);

        *(int*)((nint)b + 20) = 0;
    }

    internal static unsafe NativeStd.ItemAllocator* GetSySelf(NativeStd.ItemAllocator* b)
    {
        return b;
    }

    internal static unsafe NativeStd.IntMapAllocatorBase* GetVkSelf(NativeStd.IntMapAllocatorBase* b)
    {
        return b;
    }

    internal static unsafe NativeStd.IntMapIteratorAllocator* GetVmSelf(NativeStd.IntMapIteratorAllocator* b)
    {
        return b;
    }

    internal static unsafe NativeStd.ListAllocator* GetKlSelf(NativeStd.ListAllocator* b)
    {
        return b;
    }

    internal static unsafe sbyte* GetNodeValueChars(NativeStd.IdMessageTreeNodes._Node* _Pnode)
    {
        // The character data starts 57 bytes into the node.
        sbyte* b = (sbyte*)((nint)_Pnode + 57);
        return b;
    }

    internal static unsafe long* GetNodeValue2(NativeStd.IdMessageTreeNodes._Node* _Pnode)
    {
        long* b = GetAfoLongPtr(GetNodeValue(_Pnode));

        return b;
    }

    internal static unsafe NativeStd.IdMessageTreeNodes._Node** GetNodeLeftLink2(NativeStd.IdMessageTreeNodes._Node* _Pnode)
    {
        NativeStd.IdMessageTreeNodes._Node** b = (NativeStd.IdMessageTreeNodes._Node**)_Pnode;
        return b;
    }

    internal static unsafe NativeStd.IdMessageTreeNodes._Node** GetNodeRightLink2(NativeStd.IdMessageTreeNodes._Node* _Pnode)
    {
        // The right link is 8 bytes into the node, and the left link sits at its start.
        NativeStd.IdMessageTreeNodes._Node** b = (NativeStd.IdMessageTreeNodes._Node**)((nint)_Pnode + 8);
        return b;
    }

    internal static unsafe NativeStd.IdMessageTreeNodes._Node** GetAfmHeadLink(NativeStd.IdMessageTree* b)
    {
        NativeStd.IdMessageTreeNodes._Node** c = GetNodeLeftLink2((NativeStd.IdMessageTreeNodes._Node*)*(int*)((nint)b + 24));

        return c;
    }

    internal static unsafe NativeStd.IdMessageTreeNodes._Node** GetAfmEndLink(NativeStd.IdMessageTree* b)
    {
        NativeStd.IdMessageTreeNodes._Node** c = GetNodeRightLink((NativeStd.IdMessageTreeNodes._Node*)*(int*)((nint)b + 24));

        return c;
    }

    internal static unsafe long* GetAfoLongPtr(NativeStd.IdMessagePair* _Val)
    {
        long* b = (long*)_Val;

        return b;
    }

    internal static unsafe NativeStd.TreeAllocator* GetAgnSelf(NativeStd.TreeAllocator* b)
    {
        return b;
    }

    internal static unsafe NativeStd.IdMessageTree.iterator* InitIteratorAtNode(NativeStd.IdMessageTree.iterator* b, NativeStd.IdMessageTreeNodes._Node* _Pnode, NativeStd.IdMessageTree* _Plist)
    {
        InitConstIteratorAtNode((NativeStd.IdMessageTree.const_iterator*)b, _Pnode, _Plist);

        return b;
    }

    internal static unsafe NativeStd.IdMessageTree.iterator* ReleaseIterator(NativeStd.IdMessageTree.iterator* b)
    {
        ReleaseConstIterator((NativeStd.IdMessageTree.const_iterator*)b);

        NativeStd.IdMessageTree.iterator* c = b;
        return c;
    }

    internal static unsafe NativeStd.IdMessageTree.const_iterator* ResetConstIterator(NativeStd.IdMessageTree.const_iterator* b)
    {
        // Detaches the iterator from its container, then clears its node pointer so it compares as
        // unset.
        ResetAgpIterator((NativeStd.TreeIteratorBase*)b);

        *(int*)((nint)b + 4) = 0;
        return b;
    }

    internal static unsafe NativeStd.IdMessagePair* DerefConstIterator(NativeStd.IdMessageTree.const_iterator* b)
    {
        // Dereferencing needs an iterator that belongs to a container and does not sit on the head
        // node, which is the end position. Otherwise the invalid-parameter handler runs.
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }

        if (*(int*)((nint)b + 4) == *(int*)((nint)GetIteratorContainer((NativeStd._Iterator_base_aux*)b) + 24))
        {
            _invalid_parameter_noinfo();
        }

        NativeStd.IdMessagePair* c = GetNodeValue((NativeStd.IdMessageTreeNodes._Node*)*(int*)((nint)b + 4));

        return c;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorEquals(NativeStd.IdMessageTree.const_iterator* b, NativeStd.IdMessageTree.const_iterator* _Right)
    {
        // Comparison is only defined for valid iterators of the same container. Mixing containers
        // reaches the invalid-parameter handler.
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)b) || !SameIterator((NativeStd._Iterator_base_aux*)b, (NativeStd._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }

        int e;
        if (*(int*)((nint)b + 4) == *(int*)((nint)_Right + 4))
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;

        return c;
    }

    internal static unsafe NativeStd.IdMessageTreeNodes._Node* GetConstIteratorNode2(NativeStd.IdMessageTree.const_iterator* b)
    {
        NativeStd.IdMessageTreeNodes._Node* c = (NativeStd.IdMessageTreeNodes._Node*)*(int*)((nint)b + 4);

        return c;
    }

    internal static unsafe NativeStd.ObjectList.ObjectListIterator* GetRpFirstIterator(NativeStd.ObjectList* b, NativeStd.ObjectList.ObjectListIterator* c)
    {
        // The first element is the node after the head, and the head itself serves as the end
        // position.
        ObjectListIteratorInit(c, *(int*)GetObjectListNodeNext(*(int*)((nint)b + 20)), b);

        NativeStd.ObjectList.ObjectListIterator* e = c;
        return e;
    }

    internal static unsafe NativeStd.ObjectList.ObjectListIterator* GetRpLastIterator(NativeStd.ObjectList* b, NativeStd.ObjectList.ObjectListIterator* c)
    {
        ObjectListIteratorInit(c, *(int*)((nint)b + 20), b);

        NativeStd.ObjectList.ObjectListIterator* e = c;
        return e;
    }

    internal static unsafe NativeStd.NetAnomalyDlgIterator* InitAfsVector(NativeStd.NetAnomalyDlgIterator* b, CNetAnomalyPromptDlg** _Ptr, NativeStd._Container_base_aux* _Pvector)
    {
        InitNetAnomalyDlgConstIterator((NativeStd.NetAnomalyDlgConstIterator*)b, _Ptr, _Pvector);

        return b;
    }

    internal static unsafe NativeStd.NetAnomalyDlgIterator* ReleaseAfsInstance(NativeStd.NetAnomalyDlgIterator* b)
    {
        ReleaseNetAnomalyDlgConstIterator((NativeStd.NetAnomalyDlgConstIterator*)b);

        NativeStd.NetAnomalyDlgIterator* c = b;
        return c;
    }

    internal static unsafe NativeStd.NetAnomalyDlgConstIterator* ClearAfjVector(NativeStd.NetAnomalyDlgConstIterator* b)
    {
        ResetAgqIterator((NativeStd.NetAnomalyIteratorBase*)b);

        *(int*)((nint)b + 4) = 0;
        return b;
    }

    internal static unsafe CNetAnomalyPromptDlg** DerefAfjIterator(NativeStd.NetAnomalyDlgConstIterator* b)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }

        // The element pointer must lie below the container's last pointer at offset 16. The end
        // position or beyond triggers the invalid-parameter handler.
        if ((uint)(*(int*)((nint)b + 4)) >= (uint)(*(int*)((nint)GetIteratorContainer((NativeStd._Iterator_base_aux*)b) + 16)))
        {
            _invalid_parameter_noinfo();
        }

        CNetAnomalyPromptDlg** c = (CNetAnomalyPromptDlg**)*(int*)((nint)b + 4);

        return c;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AfjIteratorEquals(NativeStd.NetAnomalyDlgConstIterator* b, NativeStd.NetAnomalyDlgConstIterator* _Right)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)b) || !SameIterator((NativeStd._Iterator_base_aux*)b, (NativeStd._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }

        int e;
        if (*(int*)((nint)b + 4) == *(int*)((nint)_Right + 4))
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;

        return c;
    }

    internal static unsafe NativeStd.RecoverPlanDlgIterator* InitAfuVector(NativeStd.RecoverPlanDlgIterator* b, CRecoverPlanDlg** _Ptr, NativeStd._Container_base_aux* _Pvector)
    {
        InitRecoverPlanDlgConstIterator((NativeStd.RecoverPlanDlgConstIterator*)b, _Ptr, _Pvector);

        return b;
    }

    internal static unsafe NativeStd.RecoverPlanDlgIterator* ReleaseAfuInstance(NativeStd.RecoverPlanDlgIterator* b)
    {
        ReleaseRecoverPlanDlgConstIterator((NativeStd.RecoverPlanDlgConstIterator*)b);

        NativeStd.RecoverPlanDlgIterator* c = b;
        return c;
    }

    internal static unsafe NativeStd.RecoverPlanDlgConstIterator* ClearAfkVector(NativeStd.RecoverPlanDlgConstIterator* b)
    {
        ResetAgrIterator((NativeStd.RecoverPlanIteratorBase*)b);

        *(int*)((nint)b + 4) = 0;
        return b;
    }

    internal static unsafe CRecoverPlanDlg** DerefAfkIterator(NativeStd.RecoverPlanDlgConstIterator* b)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }

        // The element pointer must lie below the container's last pointer at offset 16. The end
        // position or beyond triggers the invalid-parameter handler.
        if ((uint)(*(int*)((nint)b + 4)) >= (uint)(*(int*)((nint)GetIteratorContainer((NativeStd._Iterator_base_aux*)b) + 16)))
        {
            _invalid_parameter_noinfo();
        }

        CRecoverPlanDlg** c = (CRecoverPlanDlg**)*(int*)((nint)b + 4);

        return c;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AfkIteratorEquals(NativeStd.RecoverPlanDlgConstIterator* b, NativeStd.RecoverPlanDlgConstIterator* _Right)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)b) || !SameIterator((NativeStd._Iterator_base_aux*)b, (NativeStd._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }

        int e;
        if (*(int*)((nint)b + 4) == *(int*)((nint)_Right + 4))
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;

        return c;
    }

    internal static unsafe NativeStd.TreeIteratorBase* ResetAgpIterator(NativeStd.TreeIteratorBase* b)
    {
        ResetAgsIterator((NativeStd.TreeIteratorCore*)b);

        return b;
    }

    internal static unsafe NativeStd.NetAnomalyIteratorBase* ResetAgqIterator(NativeStd.NetAnomalyIteratorBase* b)
    {
        ResetAgtIterator((NativeStd.NetAnomalyIteratorCore*)b);

        return b;
    }

    internal static unsafe NativeStd.RecoverPlanIteratorBase* ResetAgrIterator(NativeStd.RecoverPlanIteratorBase* b)
    {
        ResetAguIterator((NativeStd.RecoverPlanIteratorCore*)b);

        return b;
    }

    internal static unsafe NativeStd.TreeIteratorCore* ResetAgsIterator(NativeStd.TreeIteratorCore* b)
    {
        ClearIteratorBase((NativeStd._Iterator_base_aux*)b);

        return b;
    }

    internal static unsafe NativeStd.NetAnomalyIteratorCore* ResetAgtIterator(NativeStd.NetAnomalyIteratorCore* b)
    {
        ClearIteratorBase((NativeStd._Iterator_base_aux*)b);

        return b;
    }

    internal static unsafe NativeStd.RecoverPlanIteratorCore* ResetAguIterator(NativeStd.RecoverPlanIteratorCore* b)
    {
        ClearIteratorBase((NativeStd._Iterator_base_aux*)b);

        return b;
    }
}
