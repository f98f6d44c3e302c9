/*
 * Provides the low-level helpers behind several red-black-tree maps and sets, a few head-based
 * containers, and a group of MFC dialogs and one HTML view. The code works on a 32-bit layout:
 * pointers are 4 bytes and fields sit at fixed byte offsets. Each tree map keeps a head node whose
 * left, right and parent links hold the leftmost node, the rightmost node and the root. Begin
 * helpers wrap the leftmost node, End helpers wrap the head, and tree Clear helpers free every
 * node, point all three links back at the head and zero the count. Iterators hold their node
 * pointer at offset 4. The Delete helpers release an object's contents and free its memory only
 * when bit 0 of the flags is set.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Ignores the header and always returns 268435455: the constant is positive, so the 0u &lt;
    /// maxCount branch is taken and the fallback value of 1 is never reached.
    /// </summary>
    internal static uint GetMaxSize(NativeStd.MapHeader* _This)
    {
        uint maxCount = 268435455u;
        uint size;
        if (0u < maxCount)
        {
            size = maxCount;
        }
        else
        {
            size = 1u;
        }
        return size;
    }

    /// <summary>
    /// Ignores the map object and forwards only the requested node count to AllocateNodes, passing
    /// 0 as the second argument.
    /// </summary>
    internal static NativeStd.MapTree._Node* AllocateNode(NativeStd.MapBase2* _This, uint _Count)
    {
        return AllocateNodes(_Count, 0);
    }

    /// <summary>
    /// Steps a tree iterator one node back in key order by rewriting the node pointer stored at
    /// offset 4 of the iterator. With a real left subtree, the predecessor is that subtree's
    /// largest node: from 10 with left child 5 whose right child is 7, FindLeftmost(5) follows
    /// right links to 7. An invalid iterator is reported through _invalid_parameter_noinfo first.
    /// </summary>
    internal static void MoveToPreviousNode(NativeStd.MapIterators.const_iterator* _This)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)_This))
        {
            _invalid_parameter_noinfo();
        }
        var current = (NativeStd.MapTree._Node**)((nint)_This + 4);
        // A nil node here means the iterator is at end; stepping back loads that node's right
        // link, and if the result is also a nil node there is no element before end and the step
        // is rejected.
        if (*GetTreeNodeNilFlag(*current) != 0)
        {
            *current = *GetTreeNodeRight(*current);
            if (*GetTreeNodeNilFlag(*current) != 0)
            {
                _invalid_parameter_noinfo();
            }
        }
        else if (*GetTreeNodeNilFlag(*GetTreeNodeLeft(*current)) == 0)
        {
            *current = FindLeftmost(*GetTreeNodeLeft(*current));
        }
        else
        {
            // With no left subtree, climb while the current node is its parent's left child; the
            // first ancestor reached from a right child is the predecessor.
            NativeStd.MapTree._Node* parent;
            while (true)
            {
                parent = *GetTreeNodeParent(*current);
                if (*GetTreeNodeNilFlag(parent) != 0 || *current != *GetTreeNodeLeft(parent))
                {
                    break;
                }
                *current = parent;
            }
            if (*GetTreeNodeNilFlag(*current) != 0)
            {
                _invalid_parameter_noinfo();
            }
            else
            {
                *current = parent;
            }
        }
    }

    /// <summary>
    /// Advances a tree iterator one node forward in key order. Unlike the backward step, starting
    /// from a nil node (end) is rejected outright. With a real right subtree, the successor is that
    /// subtree's smallest node, found by FindRightmost following left links.
    /// </summary>
    internal static void MoveToNextNode(NativeStd.MapIterators.const_iterator* _This)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)_This))
        {
            _invalid_parameter_noinfo();
        }
        var current = (NativeStd.MapTree._Node**)((nint)_This + 4);
        if (*GetTreeNodeNilFlag(*current) != 0)
        {
            _invalid_parameter_noinfo();
        }
        else if (*GetTreeNodeNilFlag(*GetTreeNodeRight(*current)) == 0)
        {
            *current = FindRightmost(*GetTreeNodeRight(*current));
        }
        else
        {
            // With no right subtree, climb while the current node is its parent's right child.
            // Tracing 5 -> 7 (right child) under root 10: from 7, the parent is 5 and 7 is its
            // right child, so move to 5; then the parent is 10 and 5 is its left child, so stop
            // and land on 10. Leaving the largest node ends on the nil head, which equals end.
            NativeStd.MapTree._Node* parent;
            while (true)
            {
                parent = *GetTreeNodeParent(*current);
                if (*GetTreeNodeNilFlag(parent) != 0 || *current != *GetTreeNodeRight(parent))
                {
                    break;
                }
                *current = parent;
            }
            *current = parent;
        }
    }

    /// <summary>
    /// Follows right links, not left ones, from _Pnode until the right child is a nil node, and
    /// returns the last real node. That is the largest key in the subtree, which MoveToPreviousNode
    /// needs. The starting node must itself be real, because its right link is read
    /// unconditionally.
    /// </summary>
    internal static NativeStd.MapTree._Node* FindLeftmost(NativeStd.MapTree._Node* _Pnode)
    {
        while (*GetTreeNodeNilFlag(*GetTreeNodeRight(_Pnode)) == 0)
        {
            _Pnode = *GetTreeNodeRight(_Pnode);
        }
        return _Pnode;
    }

    /// <summary>
    /// Follows left links until the left child is a nil node, returning the smallest key in the
    /// subtree. MoveToNextNode uses this to find the successor inside a right subtree.
    /// </summary>
    internal static NativeStd.MapTree._Node* FindRightmost(NativeStd.MapTree._Node* _Pnode)
    {
        while (*GetTreeNodeNilFlag(*GetTreeNodeLeft(_Pnode)) == 0)
        {
            _Pnode = *GetTreeNodeLeft(_Pnode);
        }
        return _Pnode;
    }

    /// <summary>
    /// Ignores the helper object and copies the node pointer held in _Val into the storage at _Ptr
    /// through ConstructNodePointer.
    /// </summary>
    internal static void InsertNode(NativeStd.MapInsertHelper* _This, NativeStd.MapTree._Node** _Ptr, NativeStd.MapTree._Node** _Val)
    {
        ConstructNodePointer(_Ptr, _Val);
    }

    internal static void DestroyNode3(NativeStd.MapTree._Node* _Ptr)
    {
    }

    internal static void DestroyNodePointer2(NativeStd.MapTree._Node** _Ptr)
    {
    }

    /// <summary>
    /// Returns _This unchanged and ignores the header argument, as the two similar helpers below
    /// do.
    /// </summary>
    internal static NativeStd.MapInsertHelper* ToBakDialogAllocatorRef(NativeStd.MapInsertHelper* _This, NativeStd.MapHeader* _Al)
    {
        return _This;
    }

    internal static NativeStd.MapBase2* ToBakAllocatorRef(NativeStd.MapBase2* _This, NativeStd.MapHeader* _Al)
    {
        return _This;
    }

    /// <summary>
    /// Treats _Ptr as 4 bytes of raw storage, one pointer on this layout, and obtains it through
    /// PlacementNew. The node pointer from _Val is written only when PlacementNew returns a
    /// non-null slot.
    /// </summary>
    internal static void ConstructNodePointer(NativeStd.MapTree._Node** _Ptr, NativeStd.MapTree._Node** _Val)
    {
        var slot = (NativeStd.MapTree._Node**)PlacementNew(4u, _Ptr);
        if (slot != null)
        {
            *slot = *_Val;
        }
    }

    internal static NativeStd.AllocatorAdapter* SetBaseRef(NativeStd.AllocatorAdapter* _This, NativeStd.MapHeader* _Al)
    {
        return _This;
    }

    /// <summary>
    /// Copies the pointer range from _First up to, but not including, _Last into _Dest. It uses
    /// memmove_s, so the source and destination may overlap, and returns the slot just past the
    /// last copied one. Each element is 4 bytes: with _First at 0x1000 and _Last at 0x100C, count
    /// is 12 &gt;&gt; 2 = 3, 12 bytes move, and the result is _Dest + 12.
    /// </summary>
    internal static _tagProductInfo** CopyProductInfos(_tagProductInfo** _First, _tagProductInfo** _Last, _tagProductInfo** _Dest, NativeStd.random_access_iterator_tag _Cat_x, NativeStd._Scalar_ptr_iterator_tag _Cat_y, NativeStd._Range_checked_iterator_tag _All_x)
    {
        int count = (int)(((nint)_Last - (nint)_First) >> 2);
        var end = (_tagProductInfo**)((nint)_Dest + count * 4);
        // An empty range skips memmove_s entirely, and the result is _Dest itself because count is
        // 0.
        if (count > 0)
        {
            memmove_s(_Dest, (uint)(count * 4), _First, (uint)(count * 4));
        }
        return end;
    }

    /// <summary>
    /// Math.Abs throws OverflowException for int.MinValue, since its positive value does not fit in
    /// an int.
    /// </summary>
    internal static int Absolute(int _X)
    {
        return Math.Abs(_X);
    }

    internal static CRuntimeClass* GetToBakDialogClass()
    {
        var result = GetDialogRuntimeClass();
        return result;
    }

    /// <summary>
    /// Runs the base exchange first, then binds control ID 1009 to the control object at byte
    /// offset 116 and control 1014 to the one at offset 724. It also exchanges the text of control
    /// 1010 with the field at offset 200. These offsets are positions inside the dialog object and
    /// must match its layout.
    /// </summary>
    internal static void DoToBakDataExchange(ToBakDialog* _This, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)_This, pDX);
        DDX_Control(pDX, 1009, (CWnd*)((nint)_This + 116));
        DDX_Text(pDX, 1010, (ATL.AtlCell*)((nint)_This + 200));
        DDX_Control(pDX, 1014, (CWnd*)((nint)_This + 724));
    }

    internal static AFX_MSGMAP* GetToBakMessageMap(ToBakDialog* _This)
    {
        return GetToBakThisMessageMap();
    }

    /// <summary>
    /// _time64 returns the current time as seconds since the epoch and also stores it through _Time
    /// when that pointer is non-null.
    /// </summary>
    internal static long GetCurrentTime642(long* _Time)
    {
        return _time64(_Time);
    }

    /// <summary>
    /// Negates IsEqual, so the validity checks made there run here as well.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNotEqual(NativeStd.StringSet.SetIterator* _This, NativeStd.StringSet.SetIterator* _Right)
    {
        return !IsEqual(_This, _Right);
    }

    /// <summary>
    /// Advances the iterator in place and returns the same object, so calls can be chained like a
    /// prefix increment.
    /// </summary>
    internal static NativeStd.StringSet.SetView* IncrementSetIterator(NativeStd.StringSet.SetView* _This)
    {
        AdvanceSetIterator((NativeStd.StringSet.SetIterator*)_This);
        return _This;
    }

    /// <summary>
    /// Both iterators must pass IsIteratorValid and SameIterator, or _invalid_parameter_noinfo is
    /// called. Equality then compares the 32-bit node pointers at offset 4, so two iterators match
    /// only when they rest on the same node.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsEqual(NativeStd.StringSet.SetIterator* _This, NativeStd.StringSet.SetIterator* _Right)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)_This) || !SameIterator((NativeStd._Iterator_base_aux*)_This, (NativeStd._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)_This + 4) == *(int*)((nint)_Right + 4);
    }

    internal static long GetCurrentTime64Alt(long* _Time)
    {
        return _time64(_Time);
    }

    internal static CRuntimeClass* GetTrySetPriceDialogClass()
    {
        var result = GetDialogRuntimeClass();
        return result;
    }

    /// <summary>
    /// Exchanges nothing beyond what the base DoDataExchange handles; this dialog binds no controls
    /// of its own.
    /// </summary>
    internal static void DoTrySetPriceDataExchange(CTrySetPriceDlg* _This, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)_This, pDX);
    }

    internal static AFX_MSGMAP* GetTrySetPriceMessageMap(CTrySetPriceDlg* _This)
    {
        return GetTrySetPriceThisMessageMap();
    }

    internal static void OnTrySetPriceInit(CTrySetPriceDlg* _This)
    {
        ResetDialogWindow((CWnd*)_This);
    }

    /// <summary>
    /// Returns 1 to mark the key as handled; every other message goes to DialogPreTranslateMessage.
    /// The fields are read at byte offsets 4 and 8 of the MSG structure, which on this
    /// 4-byte-pointer layout are message and wParam.
    /// </summary>
    internal static int PreTranslateEscape(CTrySetPriceDlg* _This, tagMSG* pMsg)
    {
        // Swallow the Escape key (WM_KEYDOWN with VK_ESCAPE) so the dialog stays open.
        if (*(int*)((nint)pMsg + 4) == 256 && *(int*)((nint)pMsg + 8) == 27)
        {
            return 1;
        }
        return DialogPreTranslateMessage((CDialog*)_This, pMsg);
    }

    internal static void ResetDialogWindow(CWnd* _This)
    {
        ResetWindowState(_This);
    }

    /// <summary>
    /// Ignores the application object. The resource ID is cut to 16 bits, as an integer resource
    /// name must be. AfxFindResourceHandle locates the module holding that ID under resource type
    /// 14 (RT_GROUP_ICON), and LoadIconA loads the icon from it.
    /// </summary>
    internal static HICON__* LoadAppIcon(CWinApp* _This, uint nIDResource)
    {
        return LoadIconA(AfxFindResourceHandle((ushort)nIDResource, 14), (ushort)nIDResource);
    }

    internal static CRuntimeClass* GetTrySetPriceViewClass()
    {
        var result = GetHtmlViewRuntimeClass();
        return result;
    }

    internal static void DoTrySetPriceViewDataExchange(CTrySetPriceView* _This, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)_This, pDX);
    }

    internal static AFX_MSGMAP* GetTrySetPriceViewMessageMap(CTrySetPriceView* _This)
    {
        return GetTrySetPriceViewThisMessageMap();
    }

    internal static void NavigateToUrl(CTrySetPriceView* _This, sbyte* strURL)
    {
        HtmlNavigate((CHtmlView*)_This, strURL);
    }

    internal static void OnTrySetPriceViewInit(CTrySetPriceView* _This)
    {
        WindowInitialUpdate((CWnd*)_This);
    }

    internal static int HandleMouseActivate(CTrySetPriceView* _This, CWnd* pDesktopWnd, uint nHitTest, uint message)
    {
        return BaseMouseActivate((CWnd*)_This, pDesktopWnd, nHitTest, message);
    }

    /// <summary>
    /// Returns the dialog runtime class, unlike GetTrySetPriceViewClass, which returns the HTML
    /// view class.
    /// </summary>
    internal static CRuntimeClass* GetTrySetPriceViewClassAlt()
    {
        var result = GetDialogRuntimeClass();
        return result;
    }

    /// <summary>
    /// After the base exchange, swaps the text of control 1020 with the field at byte offset 116 of
    /// the dialog.
    /// </summary>
    internal static void DoUnLockDataExchange(CUnLockDlg* _This, CDataExchange* pDX)
    {
        DoDataExchange((CWnd*)_This, pDX);
        DDX_Text(pDX, 1020, (ATL.AtlCell*)((nint)_This + 116));
    }

    internal static AFX_MSGMAP* GetUnLockMessageMap(CUnLockDlg* _This)
    {
        return GetUnLockThisMessageMap();
    }

    /// <summary>
    /// Zeroes the four consecutive 32-bit fields at offsets 0, 4, 8 and 12.
    /// </summary>
    internal static void ResetKeywordStatistics(StatisticsKeyword* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        *(int*)((nint)_This + 8) = 0;
        *(int*)((nint)_This + 12) = 0;
    }

    internal static void ReleaseUpdateData(CUpdateData* _This)
    {
    }

    /// <summary>
    /// Follows the deleting-destructor convention shared by each Delete helper here. The contents
    /// are released first, and the memory is freed only when bit 0 of _Flags is set, so flags 0
    /// destroys in place and flags 1 also frees. The original address is returned either way, so a
    /// caller that passed bit 0 must not use it again.
    /// </summary>
    internal static void* DeleteCampInfoToUpdate(CCampInfoToUpdate* _This, uint _Flags)
    {
        ReleaseCampInfoToUpdate(_This);
        if ((_Flags & 1u) != 0u)
        {
            delete(_This);
        }
        return _This;
    }

    /// <summary>
    /// Releases the IntMap that starts at the owner's address, then frees the owner only when bit 0
    /// of _Flags is set.
    /// </summary>
    internal static void* DeleteMapBase(NativeStd.IntMapOwner* _This, uint _Flags)
    {
        ReleaseMapBase(_This);
        if ((_Flags & 1u) != 0u)
        {
            delete(_This);
        }
        return _This;
    }

    internal static void* DeleteMapNode(NativeStd.StringMapOwner* _This, uint _Flags)
    {
        ReleaseMapNode(_This);
        if ((_Flags & 1u) != 0u)
        {
            delete(_This);
        }
        return _This;
    }

    internal static void* DeleteWideMap(NativeStd.LongMapOwner* _This, uint _Flags)
    {
        ReleaseWideMap(_This);
        if ((_Flags & 1u) != 0u)
        {
            delete(_This);
        }
        return _This;
    }

    internal static void* DeleteMonitorFolder(_tagMoniFolder* _This, uint _Flags)
    {
        ReleaseMonitorFolder(_This);
        if ((_Flags & 1u) != 0u)
        {
            delete(_This);
        }
        return _This;
    }

    /// <summary>
    /// Destroys the path map through DestroyPathMap rather than a separate Release helper, then
    /// applies the same bit-0 free rule.
    /// </summary>
    internal static void* DeletePathMap(NativeStd.PathMap* _This, uint _Flags)
    {
        DestroyPathMap(_This);
        if ((_Flags & 1u) != 0u)
        {
            delete(_This);
        }
        return _This;
    }

    /// <summary>
    /// Only the field at byte offset 20 needs releasing; no other field of this object is touched.
    /// </summary>
    internal static void ReleaseCampInfoToUpdate(CCampInfoToUpdate* _This)
    {
        ReleaseAtlCell((ATL.AtlCell*)((nint)_This + 20));
    }

    internal static void ReleaseMapBase(NativeStd.IntMapOwner* _This)
    {
        DestroyIntMap((NativeStd.IntMap*)_This);
    }

    internal static void ReleaseMapNode(NativeStd.StringMapOwner* _This)
    {
        DestroyStringMap((NativeStd.StringMap*)_This);
    }

    internal static void ReleaseWideMap(NativeStd.LongMapOwner* _This)
    {
        DestroyLongMap((NativeStd.LongMap*)_This);
    }

    internal static void ReleaseMonitorFolder(_tagMoniFolder* _This)
    {
        // The released field sits at offset 0, so the folder pointer itself is passed as that
        // field.
        ReleaseAtlCell((ATL.AtlCell*)_This);
    }

    internal static void* DeleteNodeStore(NativeStd.DoubleMapOwner* _This, uint _Flags)
    {
        ReleaseNodeStore(_This);
        if ((_Flags & 1u) != 0u)
        {
            delete(_This);
        }
        return _This;
    }

    internal static void ReleaseNodeStore(NativeStd.DoubleMapOwner* _This)
    {
        DestroyDoubleMap((NativeStd.DoubleMap*)_This);
    }

    /// <summary>
    /// Destroys the FloatMap that begins at the owner's address, even though the method name says
    /// DoubleMap.
    /// </summary>
    internal static void ReleaseDoubleMap(NativeStd.FloatMapOwner* _This)
    {
        DestroyFloatMap((NativeStd.FloatMap*)_This);
    }

    /// <summary>
    /// Sets the single byte at offset 28 to 1; no other field changes.
    /// </summary>
    internal static void MarkUpdateDataDirty(CUpdateData* _This)
    {
        *(sbyte*)((nint)_This + 28) = 1;
    }

    /// <summary>
    /// The head node pointer sits at offset 20, and its left link is the first element, which
    /// becomes the iterator's node.
    /// </summary>
    internal static NativeStd.TimeMap.TimeMapIterator* BeginTimeMap(NativeStd.TimeMap* _This, NativeStd.TimeMap.TimeMapIterator* _Result)
    {
        MakeTimeMapIterator(_Result, *GetTimeMapNodeLeft(*(NativeStd.TimeMap._Node**)((nint)_This + 20)), _This);
        return _Result;
    }

    /// <summary>
    /// Reads the 32-bit count at offset 24 and returns it as unsigned.
    /// </summary>
    internal static uint GetIntMapSize(NativeStd.CountedTree* _This)
    {
        return (uint)*(int*)((nint)_This + 24);
    }

    internal static uint GetWideMapSize(NativeStd.WideMap* _This)
    {
        return (uint)*(int*)((nint)_This + 24);
    }

    /// <summary>
    /// The head's left link holds the leftmost, smallest node, so the iterator starts there; an
    /// empty map's leftmost link points back at the head, making Begin equal End.
    /// </summary>
    internal static NativeStd.IntMap.iterator* BeginIntMap(NativeStd.IntMap* _This, NativeStd.IntMap.iterator* _Result)
    {
        MakeIntMapIterator(_Result, *GetIntMapLeftmostSlot(_This), _This);
        return _Result;
    }

    /// <summary>
    /// The head node stored at offset 24 marks end.
    /// </summary>
    internal static NativeStd.IntMap.iterator* EndIntMap(NativeStd.IntMap* _This, NativeStd.IntMap.iterator* _Result)
    {
        MakeIntMapIterator(_Result, *(NativeStd.NodeStoreA._Node**)((nint)_This + 24), _This);
        return _Result;
    }

    /// <summary>
    /// Frees every node from the root down, then restores the empty shape: root, leftmost and
    /// rightmost all point at the head, and the count at offset 28 becomes 0. The head is never
    /// freed, so the map stays usable. For an already empty map the root is the head, and
    /// DestroyIntMapSubtree stops at once.
    /// </summary>
    internal static void ClearIntMap(NativeStd.IntMap* _This)
    {
        var head = (NativeStd.NodeStoreA._Node**)((nint)_This + 24);
        DestroyIntMapSubtree(_This, *GetIntMapRootSlot(_This));
        *GetIntMapRootSlot(_This) = *head;
        *(int*)((nint)_This + 28) = 0;
        *GetIntMapLeftmostSlot(_This) = *head;
        *GetIntMapRightmostSlot(_This) = *head;
    }

    internal static NativeStd.IntMapPair* GetIntMapPairValue(NativeStd.IntMap.iterator* _This)
    {
        return GetIntMapIteratorValue(_This);
    }

    /// <summary>
    /// Advances through NormalizeIntMapConstIterator, which increments the const form in place.
    /// IncrementIntMapIteratorRef further down takes a different path, through
    /// AdvanceIntMapConstIterator.
    /// </summary>
    internal static NativeStd.IntMap.iterator* IncrementIntMapIterator(NativeStd.IntMap.iterator* _This)
    {
        NormalizeIntMapConstIterator((NativeStd.IntMap.const_iterator*)_This);
        return _This;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsIntMapIteratorEqual(NativeStd.IntMap.const_iterator* _This, NativeStd.IntMap.const_iterator* _Right)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)_This) || !SameIterator((NativeStd._Iterator_base_aux*)_This, (NativeStd._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)_This + 4) == *(int*)((nint)_Right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsIntMapIteratorNotEqual(NativeStd.IntMap.const_iterator* _This, NativeStd.IntMap.const_iterator* _Right)
    {
        return !IsIntMapIteratorEqual(_This, _Right);
    }

    /// <summary>
    /// Stores the 64-bit key at offset 0 and the info pointer at offset 8, straight after the
    /// 8-byte key, and returns _This for chaining.
    /// </summary>
    internal static NativeStd.IntMapPair* InitIntMapPair(NativeStd.IntMapPair* _This, long* _Val1, _tagUpdateGroupInfo** _Val2)
    {
        *(long*)_This = *_Val1;
        *(_tagUpdateGroupInfo**)((nint)_This + 8) = *_Val2;
        return _This;
    }

    internal static NativeStd.StringMap.iterator* BeginStringMap(NativeStd.StringMap* _This, NativeStd.StringMap.iterator* _Result)
    {
        MakeStringMapIterator(_Result, *GetStringMapLeftmostSlot(_This), _This);
        return _Result;
    }

    internal static NativeStd.StringMap.iterator* EndStringMap(NativeStd.StringMap* _This, NativeStd.StringMap.iterator* _Result)
    {
        MakeStringMapIterator(_Result, *(NativeStd.StringMap._Node**)((nint)_This + 24), _This);
        return _Result;
    }

    /// <summary>
    /// Same reset as ClearIntMap: destroy from the root, then point root, leftmost and rightmost
    /// back at the head at offset 24 and zero the count at offset 28.
    /// </summary>
    internal static void ClearStringMap(NativeStd.StringMap* _This)
    {
        var head = (NativeStd.StringMap._Node**)((nint)_This + 24);
        DestroyStringMapSubtree(_This, *GetStringMapRootSlot(_This));
        *GetStringMapRootSlot(_This) = *head;
        *(int*)((nint)_This + 28) = 0;
        *GetStringMapLeftmostSlot(_This) = *head;
        *GetStringMapRightmostSlot(_This) = *head;
    }

    internal static NativeStd.StringMapPair* GetStringMapPairValue(NativeStd.StringMap.iterator* _This)
    {
        return GetStringMapIteratorValue(_This);
    }

    internal static NativeStd.StringMap.iterator* IncrementStringMapIterator(NativeStd.StringMap.iterator* _This)
    {
        IncrementStringMapConstIterator((NativeStd.StringMap.const_iterator*)_This);
        return _This;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsStringMapIteratorEqual(NativeStd.StringMap.const_iterator* _This, NativeStd.StringMap.const_iterator* _Right)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)_This) || !SameIterator((NativeStd._Iterator_base_aux*)_This, (NativeStd._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)_This + 4) == *(int*)((nint)_Right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsStringMapIteratorNotEqual(NativeStd.StringMap.const_iterator* _This, NativeStd.StringMap.const_iterator* _Right)
    {
        return !IsStringMapIteratorEqual(_This, _Right);
    }

    /// <summary>
    /// Same layout as the other pairs: the 64-bit key at offset 0 and the pointer at offset 8.
    /// </summary>
    internal static NativeStd.StringMapPair* InitStringMapPair(NativeStd.StringMapPair* _This, long* _Val1, _tagUpdateKeywordInfo** _Val2)
    {
        *(long*)_This = *_Val1;
        *(_tagUpdateKeywordInfo**)((nint)_This + 8) = *_Val2;
        return _This;
    }

    internal static NativeStd.LongMap.iterator* BeginLongMap(NativeStd.LongMap* _This, NativeStd.LongMap.iterator* _Result)
    {
        MakeLongMapIterator(_Result, *GetLongMapLeftmostSlot(_This), _This);
        return _Result;
    }

    internal static NativeStd.LongMap.iterator* EndLongMap(NativeStd.LongMap* _This, NativeStd.LongMap.iterator* _Result)
    {
        MakeLongMapIterator(_Result, *(NativeStd.LongMap._Node**)((nint)_This + 24), _This);
        return _Result;
    }

    /// <summary>
    /// Frees all nodes and returns the tree to its empty shape, with every head link pointing at
    /// the head and the count at offset 28 set to 0.
    /// </summary>
    internal static void ClearLongMap(NativeStd.LongMap* _This)
    {
        var head = (NativeStd.LongMap._Node**)((nint)_This + 24);
        DestroyLongMapSubtree(_This, *GetLongMapRootSlot(_This));
        *GetLongMapRootSlot(_This) = *head;
        *(int*)((nint)_This + 28) = 0;
        *GetLongMapLeftmostSlot(_This) = *head;
        *GetLongMapRightmostSlot(_This) = *head;
    }

    /// <summary>
    /// The node at offset 20 supplies the first slot, whose node becomes the iterator's starting
    /// position.
    /// </summary>
    internal static NativeStd.PathMap.PathMapIterator* BeginPathMap(NativeStd.PathMap* _This, NativeStd.PathMap.PathMapIterator* _Result)
    {
        MakePathMapIterator(_Result, *GetPathMapFirstSlot(*(NativeStd.PathMap._Node**)((nint)_This + 20)), _This);
        return _Result;
    }

    internal static _tagMoniFolder** GetPathMapFolders(NativeStd.PathMap.PathMapIterator* _This)
    {
        return GetPathMapConstValue((NativeStd.PathMap.PathMapConstIterator*)_This);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsPathMapIteratorNotEqual(NativeStd.PathMap.PathMapConstIterator* _This, NativeStd.PathMap.PathMapConstIterator* _Right)
    {
        return !IsPathMapIteratorEqual(_This, _Right);
    }

    internal static NativeStd.DoubleMap.iterator* BeginDoubleMap(NativeStd.DoubleMap* _This, NativeStd.DoubleMap.iterator* _Result)
    {
        MakeDoubleMapIterator(_Result, *GetDoubleMapLeftmostSlot(_This), _This);
        return _Result;
    }

    internal static NativeStd.DoubleMap.iterator* EndDoubleMap(NativeStd.DoubleMap* _This, NativeStd.DoubleMap.iterator* _Result)
    {
        MakeDoubleMapIterator(_Result, *(NativeStd.DoubleMap._Node**)((nint)_This + 24), _This);
        return _Result;
    }

    /// <summary>
    /// Destroys every node from the root, then resets the root, leftmost and rightmost links to the
    /// head and the count at offset 28 to 0.
    /// </summary>
    internal static void ClearDoubleMap(NativeStd.DoubleMap* _This)
    {
        var head = (NativeStd.DoubleMap._Node**)((nint)_This + 24);
        DestroyDoubleMapSubtree(_This, *GetDoubleMapRootSlot(_This));
        *GetDoubleMapRootSlot(_This) = *head;
        *(int*)((nint)_This + 28) = 0;
        *GetDoubleMapLeftmostSlot(_This) = *head;
        *GetDoubleMapRightmostSlot(_This) = *head;
    }

    internal static NativeStd.DoubleMapPair* GetDoubleMapPairValue(NativeStd.DoubleMap.iterator* _This)
    {
        return GetDoubleMapIteratorValue(_This);
    }

    internal static NativeStd.DoubleMap.iterator* IncrementDoubleMapIterator(NativeStd.DoubleMap.iterator* _This)
    {
        IncrementDoubleMapConstIterator((NativeStd.DoubleMap.const_iterator*)_This);
        return _This;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDoubleMapIteratorEqual(NativeStd.DoubleMap.const_iterator* _This, NativeStd.DoubleMap.const_iterator* _Right)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)_This) || !SameIterator((NativeStd._Iterator_base_aux*)_This, (NativeStd._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)_This + 4) == *(int*)((nint)_Right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDoubleMapIteratorNotEqual(NativeStd.DoubleMap.const_iterator* _This, NativeStd.DoubleMap.const_iterator* _Right)
    {
        return !IsDoubleMapIteratorEqual(_This, _Right);
    }

    internal static NativeStd.DoubleMapPair* InitDoubleMapPair(NativeStd.DoubleMapPair* _This, long* _Val1, _tagUpdateCampInfo** _Val2)
    {
        *(long*)_This = *_Val1;
        *(_tagUpdateCampInfo**)((nint)_This + 8) = *_Val2;
        return _This;
    }

    internal static NativeStd.FloatMap.iterator* BeginFloatMap(NativeStd.FloatMap* _This, NativeStd.FloatMap.iterator* _Result)
    {
        MakeFloatMapIterator(_Result, *GetFloatMapLeftmostSlot(_This), _This);
        return _Result;
    }

    internal static NativeStd.FloatMap.iterator* EndFloatMap(NativeStd.FloatMap* _This, NativeStd.FloatMap.iterator* _Result)
    {
        MakeFloatMapIterator(_Result, *(NativeStd.FloatMap._Node**)((nint)_This + 24), _This);
        return _Result;
    }

    /// <summary>
    /// Empties the tree while keeping its head, with the same four resets as the other tree Clear
    /// helpers.
    /// </summary>
    internal static void ClearFloatMap(NativeStd.FloatMap* _This)
    {
        var head = (NativeStd.FloatMap._Node**)((nint)_This + 24);
        DestroyFloatMapSubtree(_This, *GetFloatMapRootSlot(_This));
        *GetFloatMapRootSlot(_This) = *head;
        *(int*)((nint)_This + 28) = 0;
        *GetFloatMapLeftmostSlot(_This) = *head;
        *GetFloatMapRightmostSlot(_This) = *head;
    }

    internal static NativeStd.FloatMapPair* InitFloatMapPair(NativeStd.FloatMapPair* _This, long* _Val1, _tagGroupInfo** _Val2)
    {
        *(long*)_This = *_Val1;
        *(_tagGroupInfo**)((nint)_This + 8) = *_Val2;
        return _This;
    }

    internal static NativeStd.FloatMapPair* GetFloatMapPairValue(NativeStd.FloatMap.iterator* _This)
    {
        return GetFloatMapIteratorValue(_This);
    }

    internal static NativeStd.FloatMap.iterator* IncrementFloatMapIterator(NativeStd.FloatMap.iterator* _This)
    {
        IncrementFloatMapConstIterator((NativeStd.FloatMap.const_iterator*)_This);
        return _This;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFloatMapIteratorEqual(NativeStd.FloatMap.const_iterator* _This, NativeStd.FloatMap.const_iterator* _Right)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)_This) || !SameIterator((NativeStd._Iterator_base_aux*)_This, (NativeStd._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)_This + 4) == *(int*)((nint)_Right + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFloatMapIteratorNotEqual(NativeStd.FloatMap.const_iterator* _This, NativeStd.FloatMap.const_iterator* _Right)
    {
        return !IsFloatMapIteratorEqual(_This, _Right);
    }

    internal static long* GetTimeMapValue(NativeStd.TimeMap.TimeMapIterator* _This)
    {
        return GetTimeMapConstValue((NativeStd.TimeMap.TimeMapConstIterator*)_This);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsTimeMapIteratorNotEqual(NativeStd.TimeMap.TimeMapConstIterator* _This, NativeStd.TimeMap.TimeMapConstIterator* _Right)
    {
        return !IsTimeMapIteratorEqual(_This, _Right);
    }

    /// <summary>
    /// This container keeps its begin node at offset 12 and its end node at offset 16. Both are
    /// wrapped with the container passed as _Container_base_aux.
    /// </summary>
    internal static NativeStd.MultiMapIterator* BeginMultiMap(NativeStd.MultiMap* _This, NativeStd.MultiMapIterator* _Result)
    {
        MakeMultiMapIterator(_Result, *(NativeStd.MultiMap._Node**)((nint)_This + 12), (NativeStd._Container_base_aux*)_This);
        return _Result;
    }

    internal static NativeStd.MultiMapIterator* EndMultiMap(NativeStd.MultiMap* _This, NativeStd.MultiMapIterator* _Result)
    {
        MakeMultiMapIterator(_Result, *(NativeStd.MultiMap._Node**)((nint)_This + 16), (NativeStd._Container_base_aux*)_This);
        return _Result;
    }

    internal static _tagPosInfo** GetMultiTreeInfo(NativeStd.MultiMapIterator* _This)
    {
        return GetMultiTreeValue((NativeStd.MultiTree*)_This);
    }

    internal static NativeStd.MultiMapIterator* IncrementMultiMapIterator(NativeStd.MultiMapIterator* _This)
    {
        IncrementMultiTree((NativeStd.MultiTree*)_This);
        return _This;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsMultiMapIteratorNotEqual(NativeStd.MultiTree* _This, NativeStd.MultiTree* _Right)
    {
        return !IsMultiTreeEqual(_This, _Right);
    }

    internal static NativeStd.LongMapPair* GetLongMapPairValue(NativeStd.LongMap.iterator* _This)
    {
        return GetLongMapIteratorValue(_This);
    }

    internal static NativeStd.LongMap.iterator* IncrementLongMapIterator(NativeStd.LongMap.iterator* _This)
    {
        IncrementLongMapConstIterator((NativeStd.LongMap.const_iterator*)_This);
        return _This;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLongMapIteratorNotEqual(NativeStd.LongMap.const_iterator* _This, NativeStd.LongMap.const_iterator* _Right)
    {
        return !IsLongMapIteratorEqual(_This, _Right);
    }

    /// <summary>
    /// Each link in this chain only reinterprets the same pointer as the next type. This one passes
    /// through ReleaseNodeStoreG and ReleaseNodeStoreM to ReleaseNodeStoreX.
    /// </summary>
    internal static void ReleaseMapNodeA(NativeStd.MapNodeA* _This)
    {
        ReleaseNodeStoreG((NativeStd.MapNodeH*)_This);
    }

    /// <summary>
    /// Passes through H, N and S down to ReleaseNodeAllocatorA. B, C, D and E follow the same
    /// four-step pattern to allocators B to E, while ReleaseNodeStoreF goes straight to
    /// ReleaseNodeAllocatorF.
    /// </summary>
    internal static void ReleaseNodeStoreA(NativeStd.MapNodeB* _This)
    {
        ReleaseNodeStoreH((NativeStd.MapNodeI*)_This);
    }

    internal static void ReleaseNodeStoreB(NativeStd.MapNodeC* _This)
    {
        ReleaseNodeStoreI((NativeStd.MapNodeJ*)_This);
    }

    internal static void ReleaseNodeStoreC(NativeStd.MapNodeD* _This)
    {
        ReleaseNodeStoreJ((NativeStd.MapNodeK*)_This);
    }

    internal static void ReleaseNodeStoreD(NativeStd.MapNodeE* _This)
    {
        ReleaseNodeStoreK((NativeStd.MapNodeL*)_This);
    }

    internal static void ReleaseNodeStoreE(NativeStd.MapNodeF* _This)
    {
        ReleaseNodeStoreL((NativeStd.MapNodeM*)_This);
    }

    internal static void ReleaseNodeStoreF(NativeStd.MapNodeG* _This)
    {
        ReleaseNodeAllocatorF((NativeStd.NodeAllocatorF*)_This);
    }

    internal static void ReleaseNodeStoreG(NativeStd.MapNodeH* _This)
    {
        ReleaseNodeStoreM((NativeStd.MapNodeN*)_This);
    }

    internal static void ReleaseNodeStoreH(NativeStd.MapNodeI* _This)
    {
        ReleaseNodeStoreN((NativeStd.NodeStoreA*)_This);
    }

    internal static void ReleaseNodeStoreI(NativeStd.MapNodeJ* _This)
    {
        ReleaseNodeStoreO((NativeStd.NodeStoreB*)_This);
    }

    internal static void ReleaseNodeStoreJ(NativeStd.MapNodeK* _This)
    {
        ReleaseNodeStoreP((NativeStd.NodeStoreC*)_This);
    }

    internal static void ReleaseNodeStoreK(NativeStd.MapNodeL* _This)
    {
        ReleaseNodeStoreQ((NativeStd.NodeStoreD*)_This);
    }

    internal static void ReleaseNodeStoreL(NativeStd.MapNodeM* _This)
    {
        ReleaseNodeStoreR((NativeStd.NodeStoreE*)_This);
    }

    internal static void ReleaseNodeStoreM(NativeStd.MapNodeN* _This)
    {
        ReleaseNodeStoreX((NativeStd.NodeStoreK*)_This);
    }

    internal static void ReleaseNodeStoreN(NativeStd.NodeStoreA* _This)
    {
        ReleaseNodeStoreS((NativeStd.NodeStoreF*)_This);
    }

    internal static void ReleaseNodeStoreO(NativeStd.NodeStoreB* _This)
    {
        ReleaseNodeStoreT((NativeStd.NodeStoreG*)_This);
    }

    internal static void ReleaseNodeStoreP(NativeStd.NodeStoreC* _This)
    {
        ReleaseNodeStoreU((NativeStd.NodeStoreH*)_This);
    }

    internal static void ReleaseNodeStoreQ(NativeStd.NodeStoreD* _This)
    {
        ReleaseNodeStoreV((NativeStd.NodeStoreI*)_This);
    }

    internal static void ReleaseNodeStoreR(NativeStd.NodeStoreE* _This)
    {
        ReleaseNodeStoreW((NativeStd.NodeStoreJ*)_This);
    }

    internal static void ReleaseNodeStoreS(NativeStd.NodeStoreF* _This)
    {
        ReleaseNodeAllocatorA((NativeStd.NodeAllocatorA*)_This);
    }

    internal static void ReleaseNodeStoreT(NativeStd.NodeStoreG* _This)
    {
        ReleaseNodeAllocatorB((NativeStd.NodeAllocatorB*)_This);
    }

    internal static void ReleaseNodeStoreU(NativeStd.NodeStoreH* _This)
    {
        ReleaseNodeAllocatorC((NativeStd.NodeAllocatorC*)_This);
    }

    internal static void ReleaseNodeStoreV(NativeStd.NodeStoreI* _This)
    {
        ReleaseNodeAllocatorD((NativeStd.NodeAllocatorD*)_This);
    }

    internal static void ReleaseNodeStoreW(NativeStd.NodeStoreJ* _This)
    {
        ReleaseNodeAllocatorE((NativeStd.NodeAllocatorE*)_This);
    }

    /// <summary>
    /// The head node pointer is at offset 20. Its next slot holds the first element, and EndWideMap
    /// uses the head itself as the end position.
    /// </summary>
    internal static NativeStd.WideMap.WideMapIterator* BeginWideMap(NativeStd.WideMap* _This, NativeStd.WideMap.WideMapIterator* _Result)
    {
        MakeWideMapIterator(_Result, *GetWideMapNextSlot(*(NativeStd.WideMap._Node**)((nint)_This + 20)), _This);
        return _Result;
    }

    internal static NativeStd.WideMap.WideMapIterator* EndWideMap(NativeStd.WideMap* _This, NativeStd.WideMap.WideMapIterator* _Result)
    {
        MakeWideMapIterator(_Result, *(NativeStd.WideMap._Node**)((nint)_This + 20), _This);
        return _Result;
    }

    /// <summary>
    /// Clears the nodes first, then destroys the head's next and previous slots with the pointer
    /// allocator at offset 12. It frees the head node with the node allocator at offset 8 and sets
    /// the head pointer to null. Unlike the tree Clear helpers, this one leaves no head behind.
    /// </summary>
    internal static void ClearWideMap(NativeStd.WideMap* _This)
    {
        var head = (NativeStd.WideMap._Node**)((nint)_This + 20);
        ClearWideMapNodes(_This);
        DestroyWideMapSlot((NativeStd.WideMapPointerAllocator*)((nint)_This + 12), GetWideMapNextSlot(*head));
        DestroyWideMapSlot((NativeStd.WideMapPointerAllocator*)((nint)_This + 12), GetWideMapPrevSlot(*head));
        DeallocateWideMapNode((NativeStd.WideMapNodeAllocator*)((nint)_This + 8), *head, 1u);
        *head = null;
    }

    internal static NativeStd.PairHolder* GetPairHolder(NativeStd.PairHolder* _This)
    {
        return _This;
    }

    internal static NativeStd.PairHolder* AssignPairHolder(NativeStd.PairHolder* _This, NativeStd.PairHolder* _Right)
    {
        return _This;
    }

    /// <summary>
    /// Returns the byte at offset 33 of the node. DestroyIntMapSubtree treats a nonzero value as
    /// the marker of a nil node and stops there.
    /// </summary>
    internal static sbyte* GetNodeColorFlag2(NativeStd.NodeStoreA._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 33);
    }

    /// <summary>
    /// The key is the first member of the stored pair, so the pair address doubles as a pointer to
    /// the 64-bit key.
    /// </summary>
    internal static long* GetNodeValuePointer(NativeStd.NodeStoreA._Node* _Pnode)
    {
        return GetIntMapPairPointer(GetIntMapNodeValue(_Pnode));
    }

    /// <summary>
    /// The left child link sits at offset 0 of the node and the right child link at offset 8.
    /// </summary>
    internal static NativeStd.NodeStoreA._Node** GetNodeLeftChild(NativeStd.NodeStoreA._Node* _Pnode)
    {
        return (NativeStd.NodeStoreA._Node**)_Pnode;
    }

    internal static NativeStd.NodeStoreA._Node** GetNodeRightChild(NativeStd.NodeStoreA._Node* _Pnode)
    {
        return (NativeStd.NodeStoreA._Node**)((nint)_Pnode + 8);
    }

    /// <summary>
    /// The iterator rests on whatever node LowerBoundIntMap returns; this method does not compare
    /// the key itself.
    /// </summary>
    internal static NativeStd.IntMap.iterator* FindIntMapNode(NativeStd.IntMap* _This, NativeStd.IntMap.iterator* _Result, long* _Keyval)
    {
        MakeIntMapIterator(_Result, LowerBoundIntMap(_This, _Keyval), _This);
        return _Result;
    }

    /// <summary>
    /// Frees a subtree by recursing on right children and looping on left children, which keeps
    /// recursion limited to right links. Each pass reads the left child into node before freeing
    /// the current node, whose address is still in _Rootnode. For root 10 with children 5 and 20,
    /// the right subtree 20 is freed first, then 10, then the loop moves to 5.
    /// </summary>
    internal static void DestroyIntMapSubtree(NativeStd.IntMap* _This, NativeStd.NodeStoreA._Node* _Rootnode)
    {
        for (NativeStd.NodeStoreA._Node* node = _Rootnode; *GetNodeColorFlag2(node) == 0; _Rootnode = node)
        {
            DestroyIntMapSubtree(_This, *GetNodeRightChild(node));
            node = *GetNodeLeftChild(node);
            DestroyIntMapNodeValue((NativeStd.IntMapNodeAllocator*)((nint)_This + 12), _Rootnode);
            DeallocateIntMapNode((NativeStd.IntMapNodeAllocator*)((nint)_This + 12), _Rootnode, 1u);
        }
    }

    /// <summary>
    /// The head pointer is at offset 24. Its left link holds the leftmost node, its right link the
    /// rightmost, and its parent link the root, as the next two helpers show.
    /// </summary>
    internal static NativeStd.NodeStoreA._Node** GetIntMapLeftmostSlot(NativeStd.IntMap* _This)
    {
        return GetNodeLeftChild(*(NativeStd.NodeStoreA._Node**)((nint)_This + 24));
    }

    internal static NativeStd.NodeStoreA._Node** GetIntMapRightmostSlot(NativeStd.IntMap* _This)
    {
        return GetNodeRightChild(*(NativeStd.NodeStoreA._Node**)((nint)_This + 24));
    }

    internal static NativeStd.NodeStoreA._Node** GetIntMapRootSlot(NativeStd.IntMap* _This)
    {
        return GetIntMapNodeParent(*(NativeStd.NodeStoreA._Node**)((nint)_This + 24));
    }

    /// <summary>
    /// The key is the pair's first field, so a plain cast gives a pointer to the key.
    /// </summary>
    internal static long* GetIntMapPairPointer(NativeStd.IntMapPair* _Val)
    {
        return (long*)_Val;
    }

    internal static NativeStd.StreamHeader* GetStreamHeader(NativeStd.StreamHeader* _This)
    {
        return _This;
    }

    /// <summary>
    /// Initializes through the const iterator form and returns _This, so it can be used directly as
    /// a result.
    /// </summary>
    internal static NativeStd.IntMap.iterator* MakeIntMapIterator(NativeStd.IntMap.iterator* _This, NativeStd.NodeStoreA._Node* _Pnode, NativeStd.IntMap* _Plist)
    {
        InitIntMapConstIterator((NativeStd.IntMap.const_iterator*)_This, _Pnode, _Plist);
        return _This;
    }

    internal static NativeStd.IntMapPair* GetIntMapIteratorValue(NativeStd.IntMap.iterator* _This)
    {
        return GetIntMapConstIteratorValue((NativeStd.IntMap.const_iterator*)_This);
    }

    internal static NativeStd.IntMap.iterator* IncrementIntMapIteratorRef(NativeStd.IntMap.iterator* _This)
    {
        AdvanceIntMapConstIterator((NativeStd.IntMap.const_iterator*)_This);
        return _This;
    }

    internal static NativeStd.IntMap.const_iterator* NormalizeIntMapConstIterator(NativeStd.IntMap.const_iterator* _This)
    {
        IncrementIntMapConstIterator(_This);
        return _This;
    }

    /// <summary>
    /// Reads the node pointer that every iterator here keeps at offset 4.
    /// </summary>
    internal static NativeStd.NodeStoreA._Node* GetIntMapConstIteratorNode(NativeStd.IntMap.const_iterator* _This)
    {
        return *(NativeStd.NodeStoreA._Node**)((nint)_This + 4);
    }

    /// <summary>
    /// Same offset-33 marker byte, read from a NodeStoreB node.
    /// </summary>
    internal static sbyte* GetNodeColorFlagAlt(NativeStd.NodeStoreB._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 33);
    }
}
