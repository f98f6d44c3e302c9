internal partial class Module1
{
    /// <summary>
    /// Builds a failure HRESULT from a Win32 code. A value that is zero or negative when read as
    /// int passes through unchanged. Otherwise its low 16 bits are kept, facility 7 goes into bits
    /// 16–26 and the top bit is set. Example: x = 5 gives 0x80070005, x = 0 gives 0, and x =
    /// 0x80004005 is already negative as int, so it is returned as is.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x)
    {
        int HRESULT_FROM_WIN32 = default;
        HRESULT_FROM_WIN32 = (int)x <= 0 ? (int)x : (int)((x & 0xFFFF) | (7 << 16) | 0x80000000U);
        return HRESULT_FROM_WIN32;
    }

    /// <summary>
    /// Maps the generic-text copy to _mbsnbcpy, so _Count is a byte count and multibyte characters
    /// are handled by that CRT routine. The returned pointer is whatever _mbsnbcpy returns,
    /// reinterpreted as sbyte*.
    /// </summary>
    internal static unsafe sbyte* _tcsncpy(sbyte* _Dst, sbyte* _Source, uint _Count)
    {
        sbyte* result = default;
        result = (sbyte*)_mbsnbcpy((byte*)_Dst, (byte*)_Source, _Count);
        return result;
    }

    /// <summary>
    /// Initializes a shared string block. The narrow copy m_str starts null, the reference count
    /// starts at 1 for the caller that holds the block, and m_Data receives a fresh BSTR copy of s.
    /// </summary>
    internal static unsafe _bstr_t.Data_t* InitDataFromString(_bstr_t.Data_t* @this, char* s)
    {
        _bstr_t.Data_t* Data_t = default;
        (*@this).m_str = null;
        (*@this).m_RefCount = 1;
        (*@this).m_Data = (char*)SysAllocString(s);
        // A null m_Data is only an error when a source was given. A null s produces an empty block
        // with m_Data null. A null result for a non-null s means SysAllocString returned nothing,
        // and an error HRESULT is raised through _com_issue_error.
        if ((*@this).m_Data == null && s != null)
        {
            _com_issue_error(unchecked((int)0x8007000EL));
        }

        Data_t = @this;
        return Data_t;
    }

    internal static unsafe uint AddRefData(_bstr_t.Data_t* @this)
    {
        // The interlocked increment keeps the count correct when _bstr_t copies sharing this block
        // change it from different threads. The return value is a fresh read of the field, so
        // under concurrent changes it can differ from the value the increment produced.
        InterlockedIncrement((int*)&(*@this).m_RefCount);
        return (uint)(*@this).m_RefCount;
    }

    /// <summary>
    /// Shares the block in m_Data one more time. A _bstr_t with no block is left alone, so
    /// assigning from an empty string touches no counter.
    /// </summary>
    internal static unsafe void AddRefIfNotNull(_bstr_t* @this)
    {
        if ((*@this).m_Data != null)
        {
            AddRefData((*@this).m_Data);
        }
    }

    /// <summary>
    /// Assignment makes this share s's block: the old block loses one reference, the block pointer
    /// is copied, then its count is raised.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe _bstr_t* AssignBstr(_bstr_t* @this, _bstr_t* s)
    {
        _bstr_t* @operator = default;
        // The self-assignment test is needed because ReleaseBstr could drop the last reference and
        // free the block before its pointer is copied back, leaving this pointing at freed memory.
        if (@this != s)
        {
            ReleaseBstr(@this);
            (*@this).m_Data = (*s).m_Data;
            AddRefIfNotNull(@this);
        }
        @operator = @this;
        return @operator;
    }

    /// <summary>
    /// Returns the address of the m_Data field inside the block, so callers get the slot holding
    /// the BSTR pointer rather than a copy of it.
    /// </summary>
    internal static unsafe char** AsCharPtrPtr(_bstr_t.Data_t* @this)
    {
        char** result = default;
        result = &(*@this).m_Data;
        return result;
    }

    internal static unsafe char* GetCharPointer(_bstr_t* @this)
    {
        char* result = default;
        // There are two levels of m_Data: the _bstr_t's m_Data is the shared block, and the
        // block's m_Data is the wide character buffer. An empty _bstr_t yields null instead of
        // dereferencing a null block.
        result = ((*@this).m_Data != null) ? *AsCharPtrPtr((*@this).m_Data) : null;
        return result;
    }

    /// <summary>
    /// Frees both forms the block may hold: the BSTR through SysFreeString and m_str through vns.
    /// Either may be null and is then skipped.
    /// </summary>
    internal static unsafe void ReleaseDataMembers(_bstr_t.Data_t* @this)
    {
        if ((*@this).m_Data != null)
        {
            SysFreeString((*@this).m_Data);
        }
        if ((*@this).m_str != null)
        {
            vns((*@this).m_str);
        }
    }

    internal static unsafe void DestroyData(_bstr_t.Data_t* @this)
    {
        ReleaseDataMembers(@this);
    }

    /// <summary>
    /// Bit 0 of _BeginPtr decides whether the block's own memory is deleted after its members are
    /// released. With 0, only the members go and the storage stays with the caller. The original
    /// pointer is returned either way, so after a delete it must not be dereferenced.
    /// </summary>
    internal static unsafe void* DestroyDataAndFree(_bstr_t.Data_t* @this, uint _BeginPtr)
    {
        void* result = default;
        DestroyData(@this);
        if ((_BeginPtr & 1) is not 0)
        {
            delete((void*)@this);
        }
        result = (void*)@this;
        return result;
    }

    /// <summary>
    /// Drops one reference, and when the interlocked decrement reaches 0 the block is destroyed and
    /// deleted with flag 1. Example: a block shared by two _bstr_t objects goes 2 → 1 on the first
    /// release and 1 → 0 on the second, which frees it. The returned count comes from the decrement
    /// itself, not from the freed block.
    /// </summary>
    internal static unsafe uint ReleaseRefCount(_bstr_t.Data_t* @this)
    {
        _bstr_t.Data_t* DestructorFlag = default;
        uint RefCount = default;

        RefCount = (uint)InterlockedDecrement((int*)&(*@this).m_RefCount);
        if (RefCount == 0)
        {
            DestructorFlag = @this;
            if (DestructorFlag != null)
            {
                DestroyDataAndFree(DestructorFlag, 1);
            }
        }
        return RefCount;
    }

    /// <summary>
    /// Clearing m_Data after the release makes a second ReleaseBstr, or a later destructor, do
    /// nothing instead of releasing the block twice.
    /// </summary>
    internal static unsafe void ReleaseBstr(_bstr_t* @this)
    {
        if ((*@this).m_Data != null)
        {
            ReleaseRefCount((*@this).m_Data);
            (*@this).m_Data = null;
        }
    }

    /// <summary>
    /// Resetting is just a release: the block loses one reference and this _bstr_t becomes empty.
    /// </summary>
    internal static unsafe void ResetBstr(_bstr_t* @this)
    {
        ReleaseBstr(@this);
    }

    internal static unsafe void* AllocateRaw(uint sz)
    {
        void* result = default;
        result = @new(sz);
        return result;
    }

    /// <summary>
    /// Stores p without copying the characters, so the buffer has to stay alive while this wrapper
    /// uses it. Returns this so calls can be chained.
    /// </summary>
    internal static unsafe CMarkup.MCD_CSTR* SetStringPointer(CMarkup.MCD_CSTR* @this, sbyte* p)
    {
        CMarkup.MCD_CSTR* result = default;
        (*@this).m_p = p;
        result = @this;
        return result;
    }

    /// <summary>
    /// Keeps the current parent but moves the current and child positions to 0, which
    /// SetNodePositions turns into node type 0 rather than an element.
    /// </summary>
    internal static unsafe void ResetNodePosition(CMarkup* @this)
    {
        SetNodePositions(@this, (*@this).m_iPosParent, 0, 0);
    }

    internal static unsafe CMarkup.SavedPosMap* InitSavedPosMap(CMarkup.SavedPosMap* @this)
    {
        CMarkup.SavedPosMap* result = default;
        (*@this).m_pMap = null;
        result = @this;
        return result;
    }

    internal static unsafe void DestroySavedPosMap(CMarkup.SavedPosMap* @this)
    {
        ClearSavedPosMap(@this);
    }

    /// <summary>
    /// hji is only called while a map exists, and m_pMap is nulled afterwards. Repeated clears, and
    /// the later DestroySavedPosMap call, therefore skip hji.
    /// </summary>
    internal static unsafe void ClearSavedPosMap(CMarkup.SavedPosMap* @this)
    {
        if ((*@this).m_pMap != null)
        {
            hji(@this);
        }
        (*@this).m_pMap = null;
    }

    /// <summary>
    /// Only zeros the fields through ClearPosArray and allocates nothing, so m_pPositions stays
    /// null until something else sets it.
    /// </summary>
    internal static unsafe CMarkup.PosArray* InitPosArray(CMarkup.PosArray* @this)
    {
        CMarkup.PosArray* result = default;
        ClearPosArray(@this);
        result = @this;
        return result;
    }

    internal static unsafe void DestroyPosArray(CMarkup.PosArray* @this)
    {
        hjl(@this);
    }

    /// <summary>
    /// Nothing held by m_pPositions is released here. DestroyPosArray is the path that hands the
    /// array to hjl.
    /// </summary>
    internal static unsafe void ClearPosArray(CMarkup.PosArray* @this)
    {
        (*@this).m_cur = 0;
        (*@this).m_max = 0;
        (*@this).m_pPositions = null;
    }

    /// <summary>
    /// Rounds m_max up to whole blocks of 65536: (m_max − 1) &gt;&gt; 16 counts the full blocks
    /// before the last entry, and + 1 adds that last one. Examples: m_max 1 or 65536 gives 1, and
    /// 65537 gives 2. m_max 0 gives (−1 &gt;&gt; 16) + 1 = 0, because the arithmetic shift keeps
    /// −1.
    /// </summary>
    internal static unsafe int GetPosArrayCount(CMarkup.PosArray* @this)
    {
        int result = default;
        result = (((*@this).m_max - 1) >> 16) + 1;
        return result;
    }

    /// <summary>
    /// Sets the three navigation positions together and resets the free and deleted markers, so no
    /// stale marker survives a move. The node type follows iPos: a nonzero position means
    /// MNT_ELEMENT, and position 0 means no current node and type 0.
    /// </summary>
    internal static unsafe void SetNodePositions(CMarkup* @this, int iPosParent, int iPos, int iPosChild)
    {
        (*@this).m_iPosParent = iPosParent;
        (*@this).m_iPos = iPos;
        (*@this).m_iPosChild = iPosChild;
        (*@this).m_iPosFree = 0;
        (*@this).m_iPosDeleted = 0;
        (*@this).m_nNodeType = iPos != 0 ? (int)MarkupNodeType.MNT_ELEMENT : 0;
    }

    internal static unsafe void ResetMarkupState(CMarkup* @this)
    {
        (*@this).m_iElemCurrent = 0;
    }

    /// <summary>
    /// Only szTagName is handed to voe, at its field address. The other fields of the node are not
    /// touched here.
    /// </summary>
    internal static unsafe void DestroyNodePos(CMarkup.NodePos* @this)
    {
        voe((ATL.AtlCell*)&(*@this).szTagName);
    }

    /// <summary>
    /// The cast treats the start of SavedPos as an ATL.AtlCell and passes the whole record's
    /// address to voe.
    /// </summary>
    internal static unsafe void DestroySavedPos(CMarkup.SavedPos* @this)
    {
        voe((ATL.AtlCell*)@this);
    }

    internal static unsafe CAutoPPC* AsAutoPPC(CAutoPPC* @this)
    {
        CAutoPPC* result = default;
        result = @this;
        return result;
    }

    /// <summary>
    /// Adds one to the counter chosen by lMediaID, between muj and muk on m_csLock. IDs 132, 1901,
    /// 2012, 2013 and 2014 each have their own field, and 132 raises m_lHttp. Every other ID, for
    /// example 0 or 7, counts toward m_lOtherMedia, so an unlisted ID is never dropped.
    /// </summary>
    internal static unsafe void IncrementMediaCounter(CThreadCounter* @this, int lMediaID)
    {
        // Every case breaks to the single muk call below, so muj and muk run as a pair for any ID.
        muj((CMultipleLock*)&(*@this).m_csLock);
        switch (lMediaID)
        {
            case 132:
                InterlockedIncrement((int*)&(*@this).m_lHttp);
                break;

            case 1901:
                InterlockedIncrement((int*)&(*@this).m_lMail);
                break;

            case 2012:
                InterlockedIncrement((int*)&(*@this).m_lBaidu);
                break;

            case 2013:
                InterlockedIncrement((int*)&(*@this).m_lSogou);
                break;

            case 2014:
                InterlockedIncrement((int*)&(*@this).m_lSosou);
                break;

            default:
                InterlockedIncrement((int*)&(*@this).m_lOtherMedia);
                break;
        }

        muk((CMultipleLock*)&(*@this).m_csLock);
    }

    /// <summary>
    /// Mirror of IncrementMediaCounter with the same ID-to-field mapping, so a decrement lands on
    /// the field the matching increment raised. IDs outside the five cases go to m_lOtherMedia.
    /// </summary>
    internal static unsafe void DecrementMediaCounter(CThreadCounter* @this, int lMediaID)
    {
        muj((CMultipleLock*)&(*@this).m_csLock);
        switch (lMediaID)
        {
            case 132:
                InterlockedDecrement((int*)&(*@this).m_lHttp);
                break;

            case 1901:
                InterlockedDecrement((int*)&(*@this).m_lMail);
                break;

            case 2012:
                InterlockedDecrement((int*)&(*@this).m_lBaidu);
                break;

            case 2013:
                InterlockedDecrement((int*)&(*@this).m_lSogou);
                break;

            case 2014:
                InterlockedDecrement((int*)&(*@this).m_lSosou);
                break;

            default:
                InterlockedDecrement((int*)&(*@this).m_lOtherMedia);
                break;
        }
        muk((CMultipleLock*)&(*@this).m_csLock);
    }

    /// <summary>
    /// Same bit-0 convention as DestroyDataAndFree: hkj always runs on the config, and the memory
    /// itself is deleted only when _BeginPtr has bit 0 set. The pointer is returned unchanged.
    /// </summary>
    internal static unsafe void* DestroyKeywordCfgAndFree(_tagTJKeywordCfg* @this, uint _BeginPtr)
    {
        void* result = default;
        hkj(@this);
        if ((_BeginPtr & 1) is not 0)
        {
            delete((void*)@this);
        }
        result = (void*)@this;
        return result;
    }

    internal static unsafe bool StringEquals(ATL.AtlCell* str1, sbyte* psz2)
    {
        bool result = default;
        // The result is true exactly when vnz returns a nonzero value. What that value means is
        // decided by vnz, not here.
        result = (vnz(str1, psz2) != 0) ? true : false;
        return result;
    }

    /// <summary>
    /// The first element is the node reached from the head sentinel through the link at offset 0
    /// (GetPrevLink). In an empty list the head links to itself, so this begin iterator then equals
    /// the end iterator made from _Myhead.
    /// </summary>
    internal static unsafe NativeStd.NodeList.ListIterator* MakeBeginIterator(NativeStd.NodeList* @this, NativeStd.NodeList.ListIterator* iterator)
    {
        MakeIterator(iterator, *GetPrevLink((*@this)._Myhead), @this);
        return iterator;
    }

    internal static unsafe NativeStd.NodeList.ListIterator* MakeEndIterator(NativeStd.NodeList* @this, NativeStd.NodeList.ListIterator* iterator)
    {
        MakeIterator(iterator, (*@this)._Myhead, @this);
        return iterator;
    }

    /// <summary>
    /// Detaches all nodes before freeing them. The head's first node is saved, then both head links
    /// point back to the head and _Mysize becomes 0, so the list is already valid and empty while
    /// the old chain is walked.
    /// </summary>
    internal static unsafe void ClearNodes(NativeStd.NodeList* @this)
    {
        NativeStd.ListNodeBase._Node* _Pnode = default;
        NativeStd.ListNodeBase._Node* next = default;

        _Pnode = *GetPrevLink((*@this)._Myhead);
        *GetPrevLink((*@this)._Myhead) = (*@this)._Myhead;
        *GetNextLink((*@this)._Myhead) = (*@this)._Myhead;
        (*@this)._Mysize = 0;
        while (_Pnode != (*@this)._Myhead)
        {
            // The next pointer is read before the node is released and deleted, since the node's
            // memory cannot be read after DeallocateNode. The walk follows the offset-0 link and
            // stops when it comes back round to the head sentinel.
            next = *GetPrevLink(_Pnode);
            ReleaseNode((NativeStd.ListNodeAllocator*)&(*@this).baseof_allocator_, _Pnode);
            DeallocateNode((NativeStd.ListNodeAllocator*)&(*@this).baseof_allocator_, _Pnode, 1);
            _Pnode = next;
        }
    }

    /// <summary>
    /// Returns the address of the stored _tagTJKeywordCfg pointer, not the config itself, so
    /// writing through it replaces the element held in the list.
    /// </summary>
    internal static unsafe _tagTJKeywordCfg** GetIteratorValuePtr(NativeStd.NodeList.ListIterator* @this)
    {
        _tagTJKeywordCfg** result = default;
        result = GetConstIteratorValue((NativeStd.NodeList.ListConstIterator*)@this);
        return result;
    }

    internal static unsafe bool IteratorNotEquals(NativeStd.NodeList.ListConstIterator* @this, NativeStd.NodeList.ListConstIterator* _Right)
    {
        bool result = default;
        result = !AreEqualIterators(@this, _Right) ? true : false;
        return result;
    }

    internal static unsafe void DestroyListCore(NativeStd.ListCore* @this)
    {
        DestroyListCoreBase((NativeStd.ListCoreBase*)@this);
    }

    internal static unsafe void DestroyListCoreBase(NativeStd.ListCoreBase* @this)
    {
        DestroyListNodeBase((NativeStd.ListNodeBase*)@this);
    }

    internal static unsafe void DestroyListNodeBase(NativeStd.ListNodeBase* @this)
    {
        hlf((NativeStd.ListStorageBase*)@this);
    }

    /// <summary>
    /// A node's first field is read as a node pointer, so the node address itself is the address of
    /// the link at offset 0.
    /// </summary>
    internal static unsafe NativeStd.ListNodeBase._Node** GetPrevLink(NativeStd.ListNodeBase._Node* _Pnode)
    {
        NativeStd.ListNodeBase._Node** result = default;
        result = (NativeStd.ListNodeBase._Node**)_Pnode;
        return result;
    }

    internal static unsafe NativeStd.ListNodeBase._Node** GetNextLink(NativeStd.ListNodeBase._Node* _Pnode)
    {
        NativeStd.ListNodeBase._Node** result = default;
        // The second link sits 4 bytes in, which relies on 4-byte pointers. The element value
        // follows at offset 8 (GetNodeValuePtr), so these three offsets have to agree with the
        // node layout.
        result = (NativeStd.ListNodeBase._Node**)((nint)_Pnode + 4);
        return result;
    }

    /// <summary>
    /// Order matters. ClearNodes frees the element nodes first and still needs the head. Then the
    /// head's two link slots pass through DestroyNodePtr, the head sentinel is deleted, and _Myhead
    /// is nulled so a later use sees null rather than freed memory.
    /// </summary>
    internal static unsafe void DestroyList(NativeStd.NodeList* @this)
    {
        ClearNodes(@this);
        DestroyNodePtr((NativeStd.ListNodePtrAllocator*)&(*@this).pj, GetPrevLink((*@this)._Myhead));
        DestroyNodePtr((NativeStd.ListNodePtrAllocator*)&(*@this).pj, GetNextLink((*@this)._Myhead));
        DeallocateNode((NativeStd.ListNodeAllocator*)&(*@this).baseof_allocator_, (*@this)._Myhead, 1);
        (*@this)._Myhead = null;
    }

    internal static unsafe NativeStd.ListSizeHelper* GetSizeHelperRef(NativeStd.ListSizeHelper* @this)
    {
        return @this;
    }

    /// <summary>
    /// Assigning one size helper to another copies nothing and returns the target. ComputeMaxSize
    /// reads nothing from the helper anyway.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.ListSizeHelper* AssignSizeHelper(NativeStd.ListSizeHelper* @this, NativeStd.ListSizeHelper* _Right)
    {
        return @this;
    }

    /// <summary>
    /// count is ignored, and _Ptr is deleted as one block.
    /// </summary>
    internal static unsafe void DeallocateNode(NativeStd.ListNodeAllocator* @this, NativeStd.ListNodeBase._Node* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Nodes hold only a raw pointer, so releasing a node runs DestroyNodeNoOp and does nothing
    /// before DeallocateNode frees the memory.
    /// </summary>
    internal static unsafe void ReleaseNode(NativeStd.ListNodeAllocator* @this, NativeStd.ListNodeBase._Node* _Ptr)
    {
        DestroyNodeNoOp(_Ptr);
    }

    internal static unsafe NativeStd.NodeList.ListIterator* MakeIterator(NativeStd.NodeList.ListIterator* @this, NativeStd.ListNodeBase._Node* _Pnode, NativeStd.NodeList* _Plist)
    {
        InitConstIterator((NativeStd.NodeList.ListConstIterator*)@this, _Pnode, _Plist);
        return @this;
    }

    internal static unsafe NativeStd.NodeList.ListIterator* AdvanceIterator(NativeStd.NodeList.ListIterator* @this)
    {
        NativeStd.NodeList.ListIterator* result = default;
        AdvanceConstIterator((NativeStd.NodeList.ListConstIterator*)@this);
        result = @this;
        return result;
    }

    /// <summary>
    /// Dereferencing is checked first. An iterator with no container, or one sitting on the head
    /// sentinel (the end position), goes to _invalid_parameter_noinfo before the value slot at
    /// offset 8 is returned.
    /// </summary>
    internal static unsafe _tagTJKeywordCfg** GetConstIteratorValue(NativeStd.NodeList.ListConstIterator* @this)
    {
        _tagTJKeywordCfg** result = default;
        if (!IsIteratorValid(&(*@this).dd))
        {
            _invalid_parameter_noinfo();
        }
        if ((*@this)._Ptr == (*(NativeStd.NodeList*)hnb(&(*@this).dd))._Myhead)
        {
            _invalid_parameter_noinfo();
        }
        result = GetNodeValuePtr((*@this)._Ptr);
        return result;
    }

    /// <summary>
    /// A left iterator with no container is reported through _invalid_parameter_noinfo, and so is
    /// comparing iterators from different lists. Otherwise equality is plain node-pointer equality.
    /// </summary>
    internal static unsafe bool AreEqualIterators(NativeStd.NodeList.ListConstIterator* @this, NativeStd.NodeList.ListConstIterator* _Right)
    {
        bool result = default;
        if (!IsIteratorValid(&(*@this).dd) || !SameIterator(&(*@this).dd, &(*_Right).dd))
        {
            _invalid_parameter_noinfo();
        }
        result = ((*@this)._Ptr == (*_Right)._Ptr) ? true : false;
        return result;
    }

    /// <summary>
    /// The element slot is 8 bytes into the node, after the two 4-byte links read by GetPrevLink
    /// and GetNextLink.
    /// </summary>
    internal static unsafe _tagTJKeywordCfg** GetNodeValuePtr(NativeStd.ListNodeBase._Node* _Pnode)
    {
        _tagTJKeywordCfg** result = default;
        result = (_tagTJKeywordCfg**)((nint)_Pnode + 8);
        return result;
    }

    internal static unsafe NativeStd.ListNodeBase._Node* AllocateNodes(NativeStd.ListNodeAllocator* @this, uint _Count)
    {
        NativeStd.ListNodeBase._Node* result = default;
        result = (NativeStd.ListNodeBase._Node*)hmi(_Count, 0);
        return result;
    }

    internal static unsafe void ConstructNodePtr(NativeStd.ListNodePtrAllocator* @this, NativeStd.ListNodeBase._Node** _Ptr, NativeStd.ListNodeBase._Node** _Val)
    {
        CopyConstructNodePtr(_Ptr, _Val);
    }

    internal static unsafe void DestroyNodePtr(NativeStd.ListNodePtrAllocator* @this, NativeStd.ListNodeBase._Node** _Ptr)
    {
        DestroyNodePtrNoOp(_Ptr);
    }

    /// <summary>
    /// The iterator's container link is cleared first and then the node is stored. A null list is
    /// reported before its df field is dereferenced. SetIteratorContainer then records the list's
    /// proxy, which SameIterator later compares.
    /// </summary>
    internal static unsafe NativeStd.NodeList.ListConstIterator* InitConstIterator(NativeStd.NodeList.ListConstIterator* @this, NativeStd.ListNodeBase._Node* _Pnode, NativeStd.NodeList* _Plist)
    {
        NativeStd.NodeList.ListConstIterator* result = default;
        InitContainerIterator((NativeStd.ListContainerIterator*)@this);
        (*@this)._Ptr = _Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        SetIteratorContainer(&(*@this).dd, &(*_Plist).df);
        result = @this;
        return result;
    }

    /// <summary>
    /// Advancing from the end position is refused the same way as dereferencing it. Otherwise the
    /// iterator moves along the offset-0 link, the same link that MakeBeginIterator and ClearNodes
    /// follow.
    /// </summary>
    internal static unsafe NativeStd.NodeList.ListConstIterator* AdvanceConstIterator(NativeStd.NodeList.ListConstIterator* @this)
    {
        NativeStd.NodeList.ListConstIterator* result = default;
        if (!IsIteratorValid(&(*@this).dd))
        {
            _invalid_parameter_noinfo();
        }
        if ((*@this)._Ptr == (*(NativeStd.NodeList*)hnb(&(*@this).dd))._Myhead)
        {
            _invalid_parameter_noinfo();
        }
        (*@this)._Ptr = *GetPrevLink((*@this)._Ptr);
        result = @this;
        return result;
    }

    internal static unsafe NativeStd.ListNodeBase._Node* GetIteratorNode(NativeStd.NodeList.ListConstIterator* @this)
    {
        NativeStd.ListNodeBase._Node* result = default;
        result = (*@this)._Ptr;
        return result;
    }

    internal static unsafe NativeStd.ListContainerIterator* InitContainerIterator(NativeStd.ListContainerIterator* @this)
    {
        NativeStd.ListContainerIterator* result = default;
        InitIteratorCore(&(*@this).cs);
        result = @this;
        return result;
    }

    internal static unsafe NativeStd.ListIteratorCore* InitIteratorCore(NativeStd.ListIteratorCore* @this)
    {
        NativeStd.ListIteratorCore* result = default;
        ClearIteratorBase(&(*@this).dd);
        result = @this;
        return result;
    }

    internal static unsafe uint GetListMaxSize(NativeStd.NodeList* @this)
    {
        uint result = default;
        // The size helper is taken 16 bytes into the list object. ComputeMaxSize does not read it,
        // so the result does not depend on what lies at that offset.
        result = ComputeMaxSize((NativeStd.ListSizeHelper*)((nint)@this + 16));
        return result;
    }

    internal static unsafe void ConstructValue(NativeStd.ListSizeHelper* @this, _tagTJKeywordCfg** _Ptr, _tagTJKeywordCfg** _Val)
    {
        CopyConstructKeywordPtr(_Ptr, _Val);
    }

    /// <summary>
    /// Always returns 1073741823 (2^30 − 1). The guard against values below 1 never changes it.
    /// </summary>
    internal static unsafe uint ComputeMaxSize(NativeStd.ListSizeHelper* @this)
    {
        uint result = default;
        uint i = 1073741823;
        result = i > 1 ? i : 1;
        return result;
    }

    internal static unsafe NativeStd._Aux_cont* AllocateContainerAux(NativeStd.AllocatorAdapter* @this, uint _Count)
    {
        NativeStd._Aux_cont* result = default;
        result = (NativeStd._Aux_cont*)hmo(_Count, 0);
        return result;
    }

    internal static unsafe void DestroyNodeNoOp(NativeStd.ListNodeBase._Node* _Ptr)
    {
    }

    internal static unsafe NativeStd.ListNodePtrAllocator* AsNodePtrAllocator(NativeStd.ListNodePtrAllocator* @this, NativeStd.ListSizeHelper* other)
    {
        NativeStd.ListNodePtrAllocator* result = default;
        result = @this;
        return result;
    }

    /// <summary>
    /// PlacementNew returns _Where unchanged, so the null test only skips the write when _Ptr
    /// itself is null. Otherwise the node pointer in _Val is copied into the slot.
    /// </summary>
    internal static unsafe void CopyConstructNodePtr(NativeStd.ListNodeBase._Node** _Ptr, NativeStd.ListNodeBase._Node** _Val)
    {
        NativeStd.ListNodeBase._Node** retPtr;
        retPtr = (NativeStd.ListNodeBase._Node**)PlacementNew(4, (void*)_Ptr);
        if (retPtr != null)
        {
            *retPtr = *_Val;
        }
    }

    internal static unsafe void DestroyNodePtrNoOp(NativeStd.ListNodeBase._Node** _Ptr)
    {
    }

    internal static unsafe NativeStd.ListNodeAllocator* AsNodeAllocator(NativeStd.ListNodeAllocator* @this, NativeStd.ListSizeHelper* other)
    {
        NativeStd.ListNodeAllocator* result = default;
        result = @this;
        return result;
    }

    /// <summary>
    /// Same placement copy for an element slot: the config pointer *_Val is written to _Ptr, and a
    /// null _Ptr writes nothing. The config it points to is shared, not duplicated.
    /// </summary>
    internal static unsafe void CopyConstructKeywordPtr(_tagTJKeywordCfg** _Ptr, _tagTJKeywordCfg** _Val)
    {
        _tagTJKeywordCfg** retPtr;
        retPtr = (_tagTJKeywordCfg**)PlacementNew(4, (void*)_Ptr);
        if (retPtr != null)
        {
            *retPtr = *_Val;
        }
    }

    internal static unsafe NativeStd.AllocatorAdapter* AsContainerAux(NativeStd.AllocatorAdapter* @this, NativeStd.ListSizeHelper* other)
    {
        NativeStd.AllocatorAdapter* result = default;
        result = @this;
        return result;
    }

    internal static unsafe NativeStd._Aux_cont* SetContainerPointer(NativeStd._Aux_cont* @this, NativeStd._Container_base_aux* _Pcont)
    {
        NativeStd._Aux_cont* result = default;
        (*@this)._Mycont = _Pcont;
        result = @this;
        return result;
    }

    /// <summary>
    /// This placement delete pairs with PlacementNew and frees nothing, because the memory belongs
    /// to whoever supplied the address.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place)
    {
    }

    internal static unsafe void* PlacementNew(uint size, void* _Where)
    {
        return _Where;
    }

    internal static unsafe NativeStd._Container_base_aux* AsContainerBase(NativeStd._Container_base_aux* @this)
    {
        NativeStd._Container_base_aux* result = default;
        result = @this;
        return result;
    }

    internal static unsafe NativeStd._Iterator_base_aux* ClearIteratorBase(NativeStd._Iterator_base_aux* @this)
    {
        NativeStd._Iterator_base_aux* result = default;
        (*@this)._Mycont = null;
        result = @this;
        return result;
    }

    /// <summary>
    /// Stores the container's proxy, not the container itself, in _Mycont. Two iterators therefore
    /// match in SameIterator only when they were built from the same container's proxy.
    /// </summary>
    internal static unsafe void SetIteratorContainer(NativeStd._Iterator_base_aux* @this, NativeStd._Container_base_aux* _Pcont)
    {
        (*@this)._Mycont = (*_Pcont)._Myproxy;
    }

    internal static unsafe sbyte* GetErrorMessage(NativeStd.logic_error* @this)
    {
        sbyte* result = default;
        result = vnm(&(*@this)._Txt);
        return result;
    }

    internal static unsafe bool SameIterator(NativeStd._Iterator_base_aux* @this, NativeStd._Iterator_base_aux* _Other)
    {
        bool result = default;
        result = ((*@this)._Mycont == (*_Other)._Mycont) ? true : false;
        return result;
    }

    internal static unsafe NativeStd._Container_base_aux* GetContainerFromAux(NativeStd._Aux_cont* @this)
    {
        NativeStd._Container_base_aux* result = default;
        result = (*@this)._Mycont;
        return result;
    }

    /// <summary>
    /// An iterator counts as valid only while it is attached to a container. The null left by
    /// ClearIteratorBase makes every checked operation report an invalid parameter.
    /// </summary>
    internal static unsafe bool IsIteratorValid(NativeStd._Iterator_base_aux* @this)
    {
        bool result = default;
        result = (*@this)._Mycont != null ? true : false;
        return result;
    }

    internal static unsafe void DeallocateAuxCont(NativeStd.AllocatorAdapter* @this, NativeStd._Aux_cont* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void DestroyContainerBaseNoOp(NativeStd._Container_base_aux* @this)
    {
    }

    /// <summary>
    /// Forwards to the ANSI DeleteFileA, so lpFileName is a narrow string in the current code page.
    /// The Win32 result is returned unchanged: nonzero on success.
    /// </summary>
    internal static unsafe int DeleteFile(sbyte* lpFileName)
    {
        int DeleteFile = default;
        DeleteFile = DeleteFileA(lpFileName);
        return DeleteFile;
    }

    /// <summary>
    /// Returns whatever wer yields for the same two arguments.
    /// </summary>
    internal static unsafe sbyte* strrchr(sbyte* _Str, int _Ch)
    {
        sbyte* strrchr = default;
        strrchr = wer(_Str, _Ch);
        return strrchr;
    }

    /// <summary>
    /// Reads the application object pointer from the module state returned by AfxGetModuleState. It
    /// is not checked for null.
    /// </summary>
    internal static unsafe CWinApp* AfxGetApp()
    {
        CWinApp* AfxGetApp = default;
        AfxGetApp = (*AfxGetModuleState())._Myapp;
        return AfxGetApp;
    }

    internal static unsafe ATL.IAtlStringMgr* GetAtlStringManager()
    {
        ATL.IAtlStringMgr* result = default;
        result = AfxGetStringManager();
        return result;
    }

    /// <summary>
    /// Zeros four 32-bit fields at byte offsets 0, 4, 8 and 12, which is the first 16 bytes of the
    /// statistics block, and returns the block for chaining.
    /// </summary>
    internal static unsafe StatisticsKeyword* ResetStatistics(StatisticsKeyword* @this)
    {
        StatisticsKeyword* result = default;
        *(int*)@this = 0;
        *(int*)((nint)@this + 4) = 0;
        *(int*)((nint)@this + 8) = 0;
        *(int*)((nint)@this + 12) = 0;
        result = @this;
        return result;
    }

    /// <summary>
    /// The embedded stat block is cleared first through ResetStatistics. Then two ints at offsets 0
    /// and 4, and single bytes at offsets 8 and 28, are set to 0. Bytes between those offsets keep
    /// their previous values.
    /// </summary>
    internal static unsafe CUpdateData* ResetUpdateData(CUpdateData* @this)
    {
        CUpdateData* result = default;
        ResetStatistics(&(*@this).stat);
        *(int*)@this = 0;
        *(int*)((nint)@this + 4) = 0;
        *(sbyte*)((nint)@this + 8) = 0;
        *(sbyte*)((nint)@this + 28) = 0;
        result = @this;
        return result;
    }

    internal static unsafe CBackgroundUpdateData* AsBackgroundUpdateData(CBackgroundUpdateData* @this)
    {
        CBackgroundUpdateData* result = default;
        result = @this;
        return result;
    }

    /// <summary>
    /// Begin wraps _Myfirst and end wraps _Mylast, so iteration covers [_Myfirst, _Mylast). Both
    /// positions are checked against the vector in InitIntIteratorWithContainer.
    /// </summary>
    internal static unsafe NativeStd.IntIterator* MakeBeginIntIterator(NativeStd.IntVector* @this, NativeStd.IntIterator* par1)
    {
        NativeStd.IntIterator* result = default;
        InitIntIterator(par1, (*@this)._Myfirst, &(*@this).dd);
        result = par1;
        return result;
    }

    internal static unsafe NativeStd.IntIterator* MakeEndIntIterator(NativeStd.IntVector* @this, NativeStd.IntIterator* par1)
    {
        NativeStd.IntIterator* result = default;
        InitIntIterator(par1, (*@this)._Mylast, &(*@this).dd);
        result = par1;
        return result;
    }

    internal static unsafe int* GetIntIteratorValue(NativeStd.IntIterator* @this)
    {
        int* result = default;
        result = GetIntIteratorCurrent((NativeStd.IntVectorIterator*)@this);
        return result;
    }

    /// <summary>
    /// Moves one int forward through IncrementIntIteratorPtr, which refuses to step on from
    /// _Mylast.
    /// </summary>
    internal static unsafe NativeStd.IntIterator* AdvanceIntIterator(NativeStd.IntIterator* @this)
    {
        NativeStd.IntIterator* result = default;
        IncrementIntIteratorPtr((NativeStd.IntVectorIterator*)@this);
        result = @this;
        return result;
    }

    internal static unsafe bool IntIteratorNotEquals(NativeStd.IntVectorIterator* @this, NativeStd.IntVectorIterator* _Right)
    {
        bool result = default;
        result = (!IntBaseIteratorEquals(@this, _Right) ? true : false);
        return result;
    }

    /// <summary>
    /// Long counterpart of MakeBeginIntIterator: begin uses _Myfirst, end uses _Mylast, and both
    /// are bound to the vector's dd.
    /// </summary>
    internal static unsafe NativeStd.LongIterator* MakeBeginLongIterator(NativeStd.LongVector* @this, NativeStd.LongIterator* par1)
    {
        NativeStd.LongIterator* result = default;
        InitLongIterator(par1, (*@this)._Myfirst, &(*@this).dd);
        result = par1;
        return result;
    }

    internal static unsafe NativeStd.LongIterator* MakeEndLongIterator(NativeStd.LongVector* @this, NativeStd.LongIterator* par1)
    {
        NativeStd.LongIterator* result = default;
        InitLongIterator(par1, (*@this)._Mylast, &(*@this).dd);
        result = par1;
        return result;
    }

    internal static unsafe long* GetLongIteratorValue(NativeStd.LongIterator* @this)
    {
        long* result = default;
        result = GetLongIteratorCurrent((NativeStd.LongVectorIterator*)@this);
        return result;
    }

    internal static unsafe NativeStd.LongIterator* AdvanceLongIterator(NativeStd.LongIterator* @this)
    {
        NativeStd.LongIterator* result = default;
        IncrementLongIteratorPtr((NativeStd.LongVectorIterator*)@this);
        result = @this;
        return result;
    }

    internal static unsafe bool LongIteratorNotEquals(NativeStd.LongVectorIterator* @this, NativeStd.LongVectorIterator* _Right)
    {
        bool result = default;
        result = (!LongBaseIteratorEquals(@this, _Right) ? true : false);
        return result;
    }

    internal static unsafe void DestroyLongVectorBase(NativeStd.LongVectorBase* @this)
    {
        hos((NativeStd.LongVectorCore*)@this);
    }

    internal static unsafe void DestroyIntVectorBase(NativeStd.IntVectorBase* @this)
    {
        hok((NativeStd.IntVectorCore*)@this);
    }

    internal static unsafe NativeStd.IntAllocator* AsIntAllocator(NativeStd.IntAllocator* @this)
    {
        NativeStd.IntAllocator* result = default;
        result = @this;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.IntAllocator* AssignIntAllocator(NativeStd.IntAllocator* @this, NativeStd.IntAllocator* _Right)
    {
        NativeStd.IntAllocator* result = default;
        result = @this;
        return result;
    }

    internal static unsafe NativeStd.LongAllocator* AsLongAllocator(NativeStd.LongAllocator* @this)
    {
        NativeStd.LongAllocator* result = default;
        result = @this;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.LongAllocator* AssignLongAllocator(NativeStd.LongAllocator* @this, NativeStd.LongAllocator* _Right)
    {
        NativeStd.LongAllocator* result = default;
        result = @this;
        return result;
    }

    internal static unsafe uint GetIntVectorSize(NativeStd.IntVector* @this)
    {
        uint result = default;
        result = ((*@this)._Myfirst == null) ? 0 : (uint)((*@this)._Myend - (*@this)._Myfirst);
        return result;
    }

    internal static unsafe uint GetIntVectorCapacity(NativeStd.IntVector* @this)
    {
        uint result = default;
        result = (uint)((*@this)._Mylast - (*@this)._Myfirst);
        return result;
    }

    /// <summary>
    /// All three pointers are reset first, so a request for 0 leaves the vector empty with null
    /// pointers and returns false.
    /// </summary>
    internal static unsafe bool ReserveIntVector(NativeStd.IntVector* @this, uint _Capacity)
    {
        bool result = default;
        bool i;
        (*@this)._Myfirst = null;
        (*@this)._Mylast = null;
        (*@this)._Myend = null;
        if (_Capacity is 0)
        {
            i = false;
        } else
        {
            // A capacity above GetIntMaxSize goes to hpq instead of allocating. Otherwise room for
            // _Capacity ints is allocated with no elements yet. _Mylast starts at _Myfirst and
            // _Myend is _Myfirst + _Capacity, so _Capacity 3 with storage at p gives the used
            // range [p, p) and p + 3 as the end of storage.
            if (GetIntMaxSize(@this) < _Capacity)
            {
                hpq();
            } else
            {
                (*@this)._Myfirst = (int*)AllocateIntStorage(&(*@this).ec, _Capacity);
                (*@this)._Mylast = (*@this)._Myfirst;
                (*@this)._Myend = ((*@this)._Myfirst + (int)_Capacity);
            }
            i = true;
        }
        result = i;
        return result;
    }

    /// <summary>
    /// Elements in [_Myfirst, _Mylast) go to DestroyIntRange before the storage, counted as _Myend
    /// − _Myfirst ints, is released. The pointers are nulled afterwards, so a second call, or a
    /// vector never reserved, does nothing.
    /// </summary>
    internal static unsafe void FreeIntVector(NativeStd.IntVector* @this)
    {
        if ((*@this)._Myfirst != null)
        {
            DestroyIntRange(@this, (*@this)._Myfirst, (*@this)._Mylast);
            DeallocateIntStorage(&(*@this).ec,
                (*@this)._Myfirst,
                (uint)((*@this)._Myend - (*@this)._Myfirst));
        }
        (*@this)._Myfirst = null;
        (*@this)._Mylast = null;
        (*@this)._Myend = null;
    }

    /// <summary>
    /// hqn receives the start, the count, the value and the vector's allocator. The return is one
    /// past the last slot, counted in ints: _Ptr p with _Count 4 returns p + 4.
    /// </summary>
    internal static unsafe int* UninitFillIntRange(NativeStd.IntVector* vector, int* _Ptr, uint _Count, int* _Val)
    {
        int* result = default;
        hqn(_Ptr, _Count, _Val, &(*vector).ec);
        result = &_Ptr[_Count];
        return result;
    }

    internal static unsafe NativeStd.IntIterator* InitIntIterator(NativeStd.IntIterator* @this, int* _Ptr, NativeStd._Container_base_aux* _Pvector)
    {
        NativeStd.IntIterator* result = default;
        InitIntIteratorWithContainer((NativeStd.IntVectorIterator*)@this, _Ptr, _Pvector);
        result = @this;
        return result;
    }

    /// <summary>
    /// Dereferencing is allowed only for an attached iterator strictly before _Mylast of the vector
    /// read through hnb. The end position, or an unattached iterator, goes to
    /// _invalid_parameter_noinfo.
    /// </summary>
    internal static unsafe int* GetIntIteratorCurrent(NativeStd.IntVectorIterator* @this)
    {
        int* result = default;
        if (!IsIteratorValid(&(*@this).@is))
        {
            Module1._invalid_parameter_noinfo();
        }
        if ((*@this)._Ptr >= (*(NativeStd.IntVector*)hnb(&(*@this).@is))._Mylast)
        {
            Module1._invalid_parameter_noinfo();
        }
        result = (*@this)._Ptr;
        return result;
    }

    /// <summary>
    /// Same checks as GetIntIteratorCurrent, so an iterator can reach _Mylast but never step beyond
    /// it. Each step moves one int.
    /// </summary>
    internal static unsafe NativeStd.IntVectorIterator* IncrementIntIteratorPtr(NativeStd.IntVectorIterator* @this)
    {
        NativeStd.IntVectorIterator* result = default;
        if (!IsIteratorValid(&(*@this).@is))
        {
            Module1._invalid_parameter_noinfo();
        }
        if ((*@this)._Ptr >= (*(NativeStd.IntVector*)hnb(&(*@this).@is))._Mylast)
        {
            Module1._invalid_parameter_noinfo();
        }
        (*@this)._Ptr += 1;
        result = @this;
        return result;
    }

    /// <summary>
    /// Mixing iterators of two different vectors is reported before comparing. Equality is then
    /// pointer equality of _Ptr.
    /// </summary>
    internal static unsafe bool IntBaseIteratorEquals(NativeStd.IntVectorIterator* @this, NativeStd.IntVectorIterator* _Right)
    {
        bool result = default;
        int i;
        if (!IsIteratorValid(&(*@this).@is) || !SameIterator(&(*@this).@is, &(*_Right).@is))
        {
            Module1._invalid_parameter_noinfo();
        }
        i = ((*@this)._Ptr == (*_Right)._Ptr) ? 1 : 0;
        result = i is not 0;
        return result;
    }

    internal static unsafe uint GetLongVectorSize(NativeStd.LongVector* @this)
    {
        uint result = default;
        result = ((*@this)._Myfirst == null) ? 0 : (uint)((*@this)._Myend - (*@this)._Myfirst);
        return result;
    }

    internal static unsafe uint GetLongVectorCapacity(NativeStd.LongVector* @this)
    {
        uint result = default;
        result = (uint)((*@this)._Mylast - (*@this)._Myfirst);
        return result;
    }

    /// <summary>
    /// Same steps as ReserveIntVector for longs. The pointers are cleared, 0 returns false with an
    /// empty vector, and an oversized request goes to hpy. Otherwise storage for _Capacity longs is
    /// allocated with _Mylast equal to _Myfirst.
    /// </summary>
    internal static unsafe bool ReserveLongVector(NativeStd.LongVector* @this, uint _Capacity)
    {
        bool result = default;
        bool i;
        (*@this)._Myfirst = null;
        (*@this)._Mylast = null;
        (*@this)._Myend = null;
        if (_Capacity is 0)
        {
            i = false;
        } else
        {
            if (GetMaxLongCount(@this) < _Capacity)
            {
                hpy();
            } else
            {
                (*@this)._Myfirst = (long*)AllocateLongStorage(&(*@this).ec_, _Capacity);
                (*@this)._Mylast = (*@this)._Myfirst;
                (*@this)._Myend = ((*@this)._Myfirst + (int)_Capacity);
            }
            i = true;
        }
        result = i;
        return result;
    }

    internal static unsafe void FreeLongVector(NativeStd.LongVector* @this)
    {
        if ((*@this)._Myfirst != null)
        {
            GetLongRangeBounds(@this, (*@this)._Myfirst, (*@this)._Mylast);
            DeallocateLongStorage(&(*@this).ec_,
                (*@this)._Myfirst,
                (uint)((*@this)._Myend - (*@this)._Myfirst));
        }
        (*@this)._Myfirst = null;
        (*@this)._Mylast = null;
        (*@this)._Myend = null;
    }

    /// <summary>
    /// Long version of UninitFillIntRange: hqo fills the slots and the return is _Ptr + _Count
    /// counted in longs, so 4 slots move 32 bytes.
    /// </summary>
    internal static unsafe long* UninitFillLongRange(NativeStd.LongVector* vector, long* _Ptr, uint _Count, long* _Val)
    {
        long* result = default;
        hqo(_Ptr, _Count, _Val, &(*vector).ec_);
        result = &_Ptr[_Count];
        return result;
    }

    internal static unsafe NativeStd.LongIterator* InitLongIterator(NativeStd.LongIterator* @this, long* _Ptr, NativeStd._Container_base_aux* _Pvector)
    {
        NativeStd.LongIterator* result = default;
        SetLongIteratorPosition((NativeStd.LongVectorIterator*)@this, _Ptr, _Pvector);
        result = @this;
        return result;
    }

    /// <summary>
    /// Same guard as the int version: the current element must lie before _Mylast of the owning
    /// vector.
    /// </summary>
    internal static unsafe long* GetLongIteratorCurrent(NativeStd.LongVectorIterator* @this)
    {
        long* result = default;
        if (!IsIteratorValid(&(*@this).@is))
        {
            Module1._invalid_parameter_noinfo();
        }
        if ((*@this)._Ptr >= (*(NativeStd.LongVector*)hnb(&(*@this).@is))._Mylast)
        {
            Module1._invalid_parameter_noinfo();
        }
        result = (*@this)._Ptr;
        return result;
    }

    /// <summary>
    /// Checked one-element step. An iterator already at _Mylast is reported, not advanced.
    /// </summary>
    internal static unsafe NativeStd.LongVectorIterator* IncrementLongIteratorPtr(NativeStd.LongVectorIterator* @this)
    {
        NativeStd.LongVectorIterator* result = default;
        if (!IsIteratorValid(&(*@this).@is))
        {
            Module1._invalid_parameter_noinfo();
        }
        if ((*@this)._Ptr >= (*(NativeStd.LongVector*)hnb(&(*@this).@is))._Mylast)
        {
            Module1._invalid_parameter_noinfo();
        }
        (*@this)._Ptr += 1;
        result = @this;
        return result;
    }

    internal static unsafe bool LongBaseIteratorEquals(NativeStd.LongVectorIterator* @this, NativeStd.LongVectorIterator* _Right)
    {
        bool result = default;
        int i;
        if (!IsIteratorValid(&(*@this).@is) || !SameIterator(&(*@this).@is, &(*_Right).@is))
        {
            Module1._invalid_parameter_noinfo();
        }
        i = ((*@this)._Ptr == (*_Right)._Ptr) ? 1 : 0;
        result = i is not 0;
        return result;
    }

    /// <summary>
    /// count is not used, and the block starting at _Ptr is deleted as a whole, the same way
    /// DeallocateLongStorage and DeallocateNode release theirs.
    /// </summary>
    internal static unsafe void DeallocateIntStorage(NativeStd.IntAllocator* @this, int* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// hqp receives the element count and a 0 second argument, and its result is used as int
    /// storage.
    /// </summary>
    internal static unsafe int* AllocateIntStorage(NativeStd.IntAllocator* @this, uint _Count)
    {
        int* result = default;
        result = (int*)hqp(_Count, 0);
        return result;
    }

    internal static unsafe void DeallocateLongStorage(NativeStd.LongAllocator* @this, long* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe long* AllocateLongStorage(NativeStd.LongAllocator* @this, uint _Count)
    {
        long* result = default;
        result = (long*)hqq(_Count, 0);
        return result;
    }

    internal static unsafe uint GetIntMaxSize(NativeStd.IntVector* @this)
    {
        uint result = default;
        result = GetMaxIntCount(&(*@this).ec);
        return result;
    }

    internal static unsafe void DestroyIntRange(NativeStd.IntVector* @this, int* _First, int* _Last)
    {
        hqs(_First, _Last, &(*@this).ec);
    }

    /// <summary>
    /// The iterator is reset first, then the position is checked: a null vector or a _Ptr outside
    /// [_Myfirst, _Mylast] is reported. _Mylast itself is accepted, which lets MakeEndIntIterator
    /// build the end iterator. Only after the check are the owner and the position stored.
    /// </summary>
    internal static unsafe NativeStd.IntVectorIterator* InitIntIteratorWithContainer(NativeStd.IntVectorIterator* @this, int* _Ptr, NativeStd._Container_base_aux* _Pvector)
    {
        NativeStd.IntVectorIterator* result = default;
        ResetIntReverseIterator((NativeStd.IntReverseIterator*)@this);
        if (_Pvector == null || (*(NativeStd.IntVector*)_Pvector)._Myfirst > _Ptr || _Ptr > (*(NativeStd.IntVector*)_Pvector)._Mylast)
        {
            _invalid_parameter_noinfo();
        }
        SetIteratorContainer(&(*@this).@is, _Pvector);
        (*@this)._Ptr = _Ptr;
        result = @this;
        return result;
    }
}
