/*
 * Provides low-level helpers over raw native memory: stepping and checking iterators for several
 * tree and list containers, copying and filling arrays of _tagPosInfo pointers, a polled wait on a
 * counter in CVCKeyCodeDll, sizing and teardown for W3Client HTTP work, and a few Json reader
 * helpers. Iterators keep their current node pointer at offset 4. The checked ones first confirm
 * they are attached to a container through IsIteratorValid. hnb returns the owning container, and
 * that container keeps its head node at offset 20 and a count at offset 24. Most state is read and
 * written through fixed byte offsets, so each offset here must match the native layout of the
 * structure it is cast from.
 */
using System;
using System.Runtime.InteropServices;

partial class Module1
{
    /// <summary>
    /// Returns the fixed limit 268435455. The guard against zero would substitute 1, but this
    /// constant is positive, so the first branch is always taken and the bgt argument never affects
    /// the result.
    /// </summary>
    internal static unsafe uint  GetMaxNodeCount(NativeStd.bgt *   b)
    {
        uint  c = 268435455;
        uint  h;
        if (0 < c)
        {
            h = c;
        }
        else
        {
            h = 1;
        }
        uint  e = h;
        return  e;
    }
    /// <summary>
    /// Takes storage for _Count nodes straight from sst, always passing 0 as its second argument,
    /// and returns sst's pointer unchanged.
    /// </summary>
    internal static unsafe NativeStd.bge._Node *   AllocateNodes(NativeStd.bhf *   b, uint _Count)
    {
        NativeStd.bge._Node *  c = sst(_Count, 0);
        return  c;
    }
    /// <summary>
    /// Moves the iterator one in-order step through a tree of bge nodes. shx yields a node's flag
    /// byte, and a nonzero flag marks the boundary node. sia is the link followed from the boundary
    /// and also the link FindTreeMinimumE descends along. shz is the child link tested first, and
    /// sms leads to the parent used when climbing.
    /// </summary>
    internal static unsafe void  AdvanceIterator2(NativeStd.FloatMap.const_iterator *    b)
    {
        // The iterator must be attached to a container before its node pointer at offset 4 is
        // trusted for any of the link walks below.
        if (!IsIteratorValid((NativeStd._Iterator_base_aux *)b))
        {
            _invalid_parameter_noinfo();
        }
        // Starting on the boundary node: follow its sia link once. If that lands on another
        // flagged node, the tree holds no elements, and this is reported through
        // _invalid_parameter_noinfo instead of moving.
        if (*shx(*(NativeStd.bge._Node **)((nint)b + 4)) != 0)
        {
            *(NativeStd.bge._Node **)((nint)b + 4) = *(NativeStd.bge._Node **)sia(*(NativeStd.bge._Node **)((nint)b + 4));
            if (*shx(*(NativeStd.bge._Node **)((nint)b + 4)) != 0)
            {
                _invalid_parameter_noinfo();
            }
        }
        else if (*shx(*(NativeStd.bge._Node **)shz(*(NativeStd.bge._Node **)((nint)b + 4))) == 0)
        {
            *(NativeStd.bge._Node **)((nint)b + 4) = FindTreeMinimumE(*(NativeStd.bge._Node **)shz(*(NativeStd.bge._Node **)((nint)b + 4)));
        }
        else
        {
            // No usable shz subtree: climb through sms parents for as long as the current node is
            // its parent's shz child. The first parent where this stops being true is the
            // destination.
            NativeStd.bge._Node *  c;
            while (true)
            {
                c = *(NativeStd.bge._Node **)sms(*(NativeStd.bge._Node **)((nint)b + 4));
                // The climb also stops at a flagged parent. That is how stepping past the final
                // element in this direction ends on the boundary node.
                if (*shx(c) != 0 || *(NativeStd.bge._Node **)((nint)b + 4) != *(NativeStd.bge._Node **)shz(c))
                {
                    break;
                }
                *(NativeStd.bge._Node **)((nint)b + 4) = c;
            }
            // c is the last parent read. It may be the boundary node itself, so stepping off the
            // last element yields the end position rather than an error.
            if (*shx(*(NativeStd.bge._Node **)((nint)b + 4)) != 0)
            {
                _invalid_parameter_noinfo();
            }
            else
            {
                *(NativeStd.bge._Node **)((nint)b + 4) = c;
            }
        }
    }
    /// <summary>
    /// Shifts the iterator by _Off elements in place through AdvancePointerByOffset, then returns
    /// the same pointer so calls can be chained.
    /// </summary>
    internal static unsafe NativeStd.MultiMapIterator *     OffsetIterator(NativeStd.MultiMapIterator *   b, int  _Off)
    {
        AdvancePointerByOffset((NativeStd.MultiTree *)b, _Off);
        NativeStd.MultiMapIterator *   c = b;
        return c;
    }
    /// <summary>
    /// Follows the same stepping rules as AdvanceIterator2, for bgc nodes. sgi gives the flag byte,
    /// sgl is the link taken from the boundary and descended by FindTreeMinimumC, sgk is the child
    /// link tested first, and slk leads to the parent during the climb.
    /// </summary>
    internal static unsafe void      AdvanceConstIterator2(NativeStd.LongMap.const_iterator     *b)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux *)b))
        {
            _invalid_parameter_noinfo();
        }
        if (*sgi(*(NativeStd.bgc._Node **)((nint)b + 4)) != 0)
        {
            *(NativeStd.bgc._Node **)((nint)b + 4) = *(NativeStd.bgc._Node **)sgl(*(NativeStd.bgc._Node **)((nint)b + 4));
            if (*sgi(*(NativeStd.bgc._Node **)((nint)b + 4)) != 0)
            {
                _invalid_parameter_noinfo();
            }
        }
        else if (*sgi(*(NativeStd.bgc._Node **)sgk(*(NativeStd.bgc._Node **)((nint)b + 4))) == 0)
        {
            *(NativeStd.bgc._Node **)((nint)b + 4) = FindTreeMinimumC(*(NativeStd.bgc._Node **)sgk(*(NativeStd.bgc._Node **)((nint)b + 4)));
        }
        else
        {
            NativeStd.bgc._Node *  c;
            while (true)
            {
                c = *(NativeStd.bgc._Node **)slk(*(NativeStd.bgc._Node **)((nint)b + 4));
                if (*sgi(c) != 0 || *(NativeStd.bgc._Node **)((nint)b + 4) != *(NativeStd.bgc._Node **)sgk(c))
                {
                    break;
                }
                *(NativeStd.bgc._Node **)((nint)b + 4) = c;
            }
            if (*sgi(*(NativeStd.bgc._Node **)((nint)b + 4)) != 0)
            {
                _invalid_parameter_noinfo();
            }
            else
            {
                *(NativeStd.bgc._Node **)((nint)b + 4) = c;
            }
        }
    }
    /// <summary>
    /// Clears the iterator base, stores _Pnode at offset 4, and then registers the iterator with
    /// _Plist. A null _Plist is reported through _invalid_parameter_noinfo before registration is
    /// attempted.
    /// </summary>
    internal static unsafe NativeStd.WideMap.bem *      InitializeListIterator(NativeStd.WideMap.bem *      b, NativeStd.bfz._Node * _Pnode, NativeStd.WideMap* _Plist)
    {
        ResetIterator((NativeStd.bht *)b);
        *(NativeStd.bfz._Node **)((nint)b + 4) = _Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        SetIteratorContainer((NativeStd._Iterator_base_aux *)b, (NativeStd._Container_base_aux *)_Plist);
        return  b;  // return this
    }
    /// <summary>
    /// Advances a list iterator along the sjo link. It refuses to move from the end position, which
    /// is detected when the current node equals the head node that the owning container holds at
    /// offset 20.
    /// </summary>
    internal static unsafe NativeStd.WideMap.bem *      IncrementListIterator(NativeStd.WideMap.bem *      b)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux *)b))
        {
            _invalid_parameter_noinfo();
        }
        // Compares the raw 32-bit node value with the container's head. An iterator already at end
        // would otherwise follow the head's link and wrap around to the first element.
        if (*(int *)((nint)b + 4) == *(int *)((nint)hnb((NativeStd._Iterator_base_aux *)b) + 20))
        {
            _invalid_parameter_noinfo();
        }
        *(NativeStd.bfz._Node **)((nint)b + 4) = *(NativeStd.bfz._Node **)sjo(*(NativeStd.bfz._Node **)((nint)b + 4));
        NativeStd.WideMap.bem *        c = b;
        return c;
    }
    /// <summary>
    /// Reduces to ClearIteratorBase on the same address through ResetIteratorBase, and returns the
    /// pointer for chaining.
    /// </summary>
    internal static unsafe NativeStd.bht *     ResetIterator(NativeStd.bht *   b)
    {
        ResetIteratorBase((NativeStd.bhu *)b);
        return  b;
    }
    internal static unsafe NativeStd.bhu *     ResetIteratorBase(NativeStd.bhu *   b)
    {
        ClearIteratorBase((NativeStd._Iterator_base_aux *)b);
        return  b;    // return this
    }
    /// <summary>
    /// Returns the fixed limit 1073741823. As in GetMaxNodeCount, the fallback to 1 cannot be
    /// reached with a positive constant.
    /// </summary>
    internal static unsafe uint  GetMaxListSize(NativeStd.bfl* b)
    {
        uint  c = 1073741823;
        uint  h;
        if (0 < c)
        {
            h = c;
        }
        else
        {
            h = 1;
        }
        uint  e = h;
        return  e;
    }
    /// <summary>
    /// Descends from _Pnode along the GetNodeRightChild link until the next node on that link has a
    /// nonzero GetNodeColorFlag2 byte, and returns the last node reached. For a chain A, B, then a
    /// flagged node, the result is B. _Pnode itself is never tested, so callers pass an unflagged
    /// node.
    /// </summary>
    internal static unsafe NativeStd.NodeStoreA._Node *      FindTreeMinimum(NativeStd.NodeStoreA._Node *    _Pnode)
    {
        while (*GetNodeColorFlag2(*(NativeStd.NodeStoreA._Node **)GetNodeRightChild(_Pnode)) == 0)
        {
            _Pnode = *(NativeStd.NodeStoreA._Node **)GetNodeRightChild(_Pnode);
        }
        NativeStd.NodeStoreA._Node *        b = _Pnode;
        return b; // return _Pnode
    }
    /// <summary>
    /// Builds a copy of the node pointer *_Val in the slot _Ptr through AllocateNodeAPointer. The
    /// bgy argument plays no part.
    /// </summary>
    internal static unsafe void      LinkNodePointers(NativeStd.bgy*    b, NativeStd.NodeStoreA._Node **  _Ptr, NativeStd.NodeStoreA._Node **   _Val)
    {
        AllocateNodeAPointer(_Ptr, _Val);
    }
    /// <summary>
    /// Uses the same descent as FindTreeMinimum for bgb nodes. It follows sfr links while the
    /// target's GetNodeColorFlagAlt byte is zero, and returns the last node with a zero flag.
    /// </summary>
    internal static unsafe NativeStd.bgb._Node *      FindTreeMinimumB(NativeStd.bgb._Node *    _Pnode)
    {
        while (*GetNodeColorFlagAlt(*(NativeStd.bgb._Node **)sfr(_Pnode)) == 0)
        {
            _Pnode = *(NativeStd.bgb._Node **)sfr(_Pnode);
        }
        NativeStd.bgb._Node *        b = _Pnode;
        return b; // return _Pnode
    }
    internal static unsafe void      LinkNodePointersB(NativeStd.bha*    b,  NativeStd.bgb._Node **    _Ptr, NativeStd.bgb._Node **   _Val)
    {
        AllocateNodeBPointer(_Ptr, _Val);
    }
    /// <summary>
    /// Performs the same descent for bgc nodes through sgl links, stopping before a node whose sgi
    /// byte is nonzero. AdvanceConstIterator2 relies on this to reach the extreme node of a
    /// subtree.
    /// </summary>
    internal static unsafe NativeStd.bgc._Node *      FindTreeMinimumC(NativeStd.bgc._Node *    _Pnode)
    {
        while (*sgi(*(NativeStd.bgc._Node **)sgl(_Pnode)) == 0)
        {
            _Pnode = *(NativeStd.bgc._Node **)sgl(_Pnode);
        }
        NativeStd.bgc._Node *        b = _Pnode;
        return b; // return _Pnode
    }
    internal static unsafe void      LinkNodePointersC(NativeStd.bhc*    b,  NativeStd.bgc._Node **    _Ptr, NativeStd.bgc._Node **   _Val)
    {
        AllocateNodeCPointer(_Ptr, _Val);
    }
    /// <summary>
    /// Performs the same descent for bgd nodes, following shd links and testing the sha byte of
    /// each target.
    /// </summary>
    internal static unsafe NativeStd.bgd._Node *      FindTreeMinimumD(NativeStd.bgd._Node *    _Pnode)
    {
        while (*sha(*(NativeStd.bgd._Node **)shd(_Pnode)) == 0)
        {
            _Pnode = *(NativeStd.bgd._Node **)shd(_Pnode);
        }
        NativeStd.bgd._Node *        b = _Pnode;
        return b; // return _Pnode
    }
    internal static unsafe void      LinkNodePointersD(NativeStd.bhe*    b,  NativeStd.bgd._Node **    _Ptr, NativeStd.bgd._Node **   _Val)
    {
        AllocateNodeDPointer(_Ptr, _Val);
    }
    /// <summary>
    /// Performs the same descent for bge nodes, following sia links and testing the shx byte.
    /// AdvanceIterator2 calls it with the node reached through shz.
    /// </summary>
    internal static unsafe NativeStd.bge._Node *      FindTreeMinimumE(NativeStd.bge._Node *    _Pnode)
    {
        while (*shx(*(NativeStd.bge._Node **)sia(_Pnode)) == 0)
        {
            _Pnode = *(NativeStd.bge._Node **)sia(_Pnode);
        }
        NativeStd.bge._Node *        b = _Pnode;
        return b; // return _Pnode
    }
    internal static unsafe void      LinkNodePointersE(NativeStd.bhg*    b,  NativeStd.bge._Node **    _Ptr, NativeStd.bge._Node **   _Val)
    {
        AllocateNodeEPointer(_Ptr, _Val);
    }
    /// <summary>
    /// Moves a checked element pointer by _Off slots of 4 bytes. The pointer lives as a 32-bit
    /// value at offset 4, and the new position must stay within the range held by the owning
    /// container at offsets 12 (first) and 16 (last).
    /// </summary>
    internal static unsafe NativeStd.MultiTree *     AdvancePointerByOffset(NativeStd.MultiTree *   b, int  _Off)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux *)b))
        {
            _invalid_parameter_noinfo();
        }
        // Both bounds are inclusive, so the position equal to the last bound is accepted. Example:
        // with first 0x1000, last 0x1010 and current 0x1008, an _Off of 2 gives 0x1010 and passes,
        // an _Off of 3 gives 0x1014 and is reported, and an _Off of -3 gives 0xFFC, which falls
        // below first and is also reported.
        if ((uint)(*(int *)((nint)b + 4) + _Off * 4) > (uint)(*(int *)((nint)hnb((NativeStd._Iterator_base_aux *)b) + 16)) || (uint)(*(int *)((nint)b + 4) + _Off * 4) < (uint)(*(int *)((nint)hnb((NativeStd._Iterator_base_aux *)b) + 12)))
        {
            _invalid_parameter_noinfo();
        }
        *(int *)((nint)b + 4) = *(int *)((nint)b + 4) + _Off * 4;
        NativeStd.MultiTree *              c = b;   // return this;
        return c;
    }
    /// <summary>
    /// Builds the pair in place. The 4-byte first field of _Right is sign-extended into the 8-byte
    /// slot at offset 0, and the 4-byte field at _Right+4 goes to offset 8. For example, a first
    /// value of -1 becomes an 8-byte -1.
    /// </summary>
    internal static unsafe NativeStd.LongMapPair *     CopyPairValue(NativeStd.LongMapPair *   b, NativeStd.bhv   *  _Right)
    {
        *(long*)b = *(int*)_Right;
        *(int *)((nint)b + 8) = *(int *)((nint)_Right + 4);
        return  b;    // return result;
    }
    /// <summary>
    /// Converting constructor shape shared by every ReturnSelf variant: the second argument is
    /// ignored and the target pointer is returned unchanged, so converting between these types
    /// carries no state.
    /// </summary>
    internal static unsafe NativeStd.bgw * ReturnSelf(NativeStd.bgw      *b, NativeStd.bfl   *c)
    {
        return b;
    }
    /// <summary>
    /// Has an empty body, so destroying this node type changes no memory. The other Destroy
    /// variants in this group follow the same rule.
    /// </summary>
    internal static unsafe void      DestroyNodeNoop(NativeStd.bfz._Node* _Ptr)
    {
    }
    /// <summary>
    /// Copies a 4-byte node pointer into the raw slot _Ptr. PlacementNew returns the address to
    /// construct at, and the write is skipped when it returns null. Only 4 bytes are copied, which
    /// matches the 32-bit pointer slots used throughout.
    /// </summary>
    internal static unsafe void      AllocateNodePointer(NativeStd.bfz._Node** _Ptr, NativeStd.bfz._Node** _Val)
    {
        NativeStd.bfz._Node** b;
        b = (NativeStd.bfz._Node** )PlacementNew(4u, _Ptr);
        if (b != null)
        {
            *(int*)b = *(int*)_Val;
        }
    }
    internal static unsafe void      DestroyNodePointerNoop(NativeStd.bfz._Node     **   _Ptr)
    {
    }
    internal static unsafe void      DestroyNodeA(NativeStd.NodeStoreA._Node       *_Ptr)
    {
    }
    internal static unsafe void      DestroyNodePointerA(NativeStd.NodeStoreA._Node       **_Ptr)
    {
    }
    internal static unsafe void       DestroyNodeB(NativeStd.bgb._Node       *_Ptr)
    {
    }
    internal static unsafe void       DestroyNodePointerB(NativeStd.bgb._Node       **_Ptr)
    {
    }
    internal static unsafe void       DestroyNodeC(NativeStd.bgc._Node       *_Ptr)
    {
    }
    internal static unsafe void       DestroyNodePointerC(NativeStd.bgc._Node       **_Ptr)
    {
    }
    internal static unsafe void       DestroyNodeD(NativeStd.bgd._Node       *_Ptr)
    {
    }
    internal static unsafe void       DestroyNodePointerD(NativeStd.bgd._Node       **_Ptr)
    {
    }
    internal static unsafe void       DestroyNodeE(NativeStd.bge._Node       *_Ptr)
    {
    }
    internal static unsafe void       DestroyNodePointerE(NativeStd.bge._Node       **_Ptr)
    {
    }
    /// <summary>
    /// Copies [_First, _Last) into uninitialised storage at _Ptr through sts, passing along the
    /// container's allocator subobject at offset 8. It returns sts's result.
    /// </summary>
    internal static unsafe _tagPosInfo     **CopyPosInfoRange(NativeStd.MultiMap *    b, _tagPosInfo  **_First,  _tagPosInfo    **_Last,  _tagPosInfo    **_Ptr)
    {
        _tagPosInfo ** c;
        NativeStd.sy* e = (NativeStd.sy*)((nint)b + 8);
        c = sts(_First, _Last, _Ptr, e);
        return c;
    }
    internal static unsafe NativeStd.bgv * ReturnSelfV(NativeStd.bgv       *b, NativeStd.bfl    *c)
    {
        return b;
    }
    /// <summary>
    /// Applies the same 4-byte placement copy as AllocateNodePointer, for slots holding
    /// CCampInfoToUpdate pointers.
    /// </summary>
    internal static unsafe void      AllocateCampInfoPointer(CCampInfoToUpdate **_Ptr, CCampInfoToUpdate **_Val)
    {
        CCampInfoToUpdate **b;
        b = (CCampInfoToUpdate** )PlacementNew(4u, _Ptr);
        if (b != null)
        {
            *(int*)b = *(int*)_Val;
        }
    }
    internal static unsafe NativeStd.bgy * ReturnSelfY(NativeStd.bgy       *b, NativeStd.bgl    *c)
    {
        return b;
    }
    internal static unsafe NativeStd.bha * ReturnSelfHa(NativeStd.bha       *b, NativeStd.bgn    *c)
    {
        return b;
    }
    internal static unsafe NativeStd.bhc * ReturnSelfHc(NativeStd.bhc       *b, NativeStd.bgp    *c)
    {
        return b;
    }
    internal static unsafe void      DestroyAqmNode(NativeStd.aqm._Node* _Ptr)
    {
    }
    internal static unsafe NativeStd.bhe * ReturnSelfHe(NativeStd.bhe       *b, NativeStd.bgr    *c)
    {
        return b;
    }
    internal static unsafe NativeStd.bhg * ReturnSelfHg(NativeStd.bhg       *b, NativeStd.bgt    *c)
    {
        return b;
    }
    internal static unsafe NativeStd.AllocatorAdapter * ReturnSelfCv(NativeStd.AllocatorAdapter       *b, NativeStd.bfl    *c)
    {
        return b;
    }
    internal static unsafe NativeStd.bgx * ReturnSelfBgx(NativeStd.bgx       *b, NativeStd.bgl    *c)
    {
        return b;
    }
    /// <summary>
    /// Builds the slot that LinkNodePointers targets. The copy is skipped when PlacementNew gives
    /// back null.
    /// </summary>
    internal static unsafe void      AllocateNodeAPointer(NativeStd.NodeStoreA._Node **_Ptr, NativeStd.NodeStoreA._Node **_Val)
    {
        NativeStd.NodeStoreA._Node** b;
        b = (NativeStd.NodeStoreA._Node** )PlacementNew(4u, _Ptr);
        if (b != null)
        {
            *(int*)b = *(int*)_Val;
        }
    }
    internal static unsafe NativeStd.bgz * ReturnSelfBgz(NativeStd.bgz       *b, NativeStd.bgn    *c)
    {
        return b;
    }
    internal static unsafe void      AllocateNodeBPointer(NativeStd.bgb._Node **_Ptr, NativeStd.bgb._Node **_Val)
    {
        NativeStd.bgb._Node** b;
        b = (NativeStd.bgb._Node **)PlacementNew(4u, _Ptr);
        if (b != null)
        {
            *(int*)b = *(int*)_Val;
        }
    }
    internal static unsafe NativeStd.bhb * ReturnSelfBhb(NativeStd.bhb       *b, NativeStd.bgp    *c)
    {
        return b;
    }
    internal static unsafe void      AllocateNodeCPointer(NativeStd.bgc._Node **_Ptr, NativeStd.bgc._Node **_Val)
    {
        NativeStd.bgc._Node** b;
        b = (NativeStd.bgc._Node** )PlacementNew(4u, _Ptr);
        if (b != null)
        {
            *(int*)b = *(int*)_Val;
        }
    }
    internal static unsafe NativeStd.bhd *  ReturnSelfBhd(NativeStd.bhd     *  b, NativeStd.bgr*    c)
    {
        return b;
    }
    internal static unsafe void       AllocateNodeDPointer(NativeStd.bgd._Node   **_Ptr, NativeStd.bgd._Node **_Val)
    {
        NativeStd.bgd._Node** b;
        b = (NativeStd.bgd._Node** )PlacementNew(4u, _Ptr);
        if (b != null)
        {
            *(int*)b = *(int*)_Val;
        }
    }
    internal static unsafe NativeStd.bhf * ReturnSelfBhf(NativeStd.bhf       *b, NativeStd.bgt    *c)
    {
        return b;
    }
    internal static unsafe void      AllocateNodeEPointer(NativeStd.bge._Node **_Ptr, NativeStd.bge._Node **_Val)
    {
        NativeStd.bge._Node** b;
        b = (NativeStd.bge._Node** )PlacementNew(4u, _Ptr);
        if (b != null)
        {
            *(int*)b = *(int*)_Val;
        }
    }
    internal static unsafe NativeStd.AllocatorAdapter * ReturnSelfCvG(NativeStd.AllocatorAdapter       *b, NativeStd.bgl*    c)
    {
        return b;
    }
    internal static unsafe NativeStd.AllocatorAdapter * ReturnSelfCvH(NativeStd.AllocatorAdapter       *b, NativeStd.bgn    *c)
    {
        return b;
    }
    internal static unsafe NativeStd.AllocatorAdapter * ReturnSelfCvI(NativeStd.AllocatorAdapter       *b, NativeStd.bgp    *c)
    {
        return b;
    }
    internal static unsafe NativeStd.AllocatorAdapter * ReturnSelfCvJ(NativeStd.AllocatorAdapter       *b, NativeStd.bgr    *c)
    {
        return b;
    }
    internal static unsafe NativeStd.AllocatorAdapter * ReturnSelfCvK(NativeStd.AllocatorAdapter       *b, NativeStd.bgt    *c)
    {
        return b;
    }
    /// <summary>
    /// Fills a two-field pair in place: *_Val1 goes to offset 0, and the 4-byte value of *_Val2
    /// goes to offset 4.
    /// </summary>
    internal static unsafe NativeStd.bhv *  InitializePair(NativeStd.bhv*     b, int   *_Val1, _tagUpdateIdeaInfo    **_Val2)
    {
        *(int*)b = *_Val1;
        *(int*)((nint)b + 4) = *(int*)_Val2;
        return  b;    // return result;
    }
    /// <summary>
    /// Unwraps a pointer-to-pointer iterator into its raw element pointer. Here that is just *_It,
    /// passed through the tagged overload.
    /// </summary>
    internal static unsafe _tagPosInfo **GetUncheckedBase(_tagPosInfo ***_It)
    {
        _tagPosInfo ** b;
        NativeStd._Unchanged_checked_iterator_base_type_tag c = default(NativeStd._Unchanged_checked_iterator_base_type_tag);
        b = GetUncheckedBaseTagged(_It, c);
        return b;
    }
    /// <summary>
    /// Tag selectors only pick overloads. They return the supplied tag or a default value and never
    /// read the iterator arguments.
    /// </summary>
    internal static unsafe NativeStd.random_access_iterator_tag *  SelectRandomAccessTag(NativeStd.random_access_iterator_tag *  b, _tagPosInfo *** c, _tagPosInfo ***e)
    {
        NativeStd.random_access_iterator_tag *  h = b;
        return h;
    }
    internal static unsafe NativeStd._Scalar_ptr_iterator_tag  SelectScalarPtrTag(_tagPosInfo
    ***b, _tagPosInfo ***c)
    {
        NativeStd._Scalar_ptr_iterator_tag e, h = default(NativeStd._Scalar_ptr_iterator_tag);
        e = h;
        return e;
    }
    /// <summary>
    /// Copies a run of pointer-sized elements forward and returns the end of the destination. The
    /// count comes from the byte distance shifted right by 2. Example: _First 0x100, _Last 0x110,
    /// _Dest 0x200 gives 4 elements, copies 16 bytes, and returns 0x210.
    /// </summary>
    internal static unsafe _tagPosInfo **MoveRangeForward(_tagPosInfo **_First, _tagPosInfo **_Last, _tagPosInfo **_Dest, NativeStd.random_access_iterator_tag __unnamed003, NativeStd._Scalar_ptr_iterator_tag __unnamed004, NativeStd._Range_checked_iterator_tag __unnamed005)
    {
        int b = (int)((nint)_Last - (nint)_First >> 2);
        _tagPosInfo ** c;
        _tagPosInfo ** e = (_tagPosInfo **)((nint)_Dest + b * 4);
        if (b > 0)
        {
            // memmove_s is used so that overlapping source and destination are copied correctly.
            // An empty range skips the call but still returns _Dest.
            memmove_s((void*)_Dest, (uint)(b * 4), (void*)_First, (uint)(b * 4));
        }
        c = e;
        return c; // return result
    }
    /// <summary>
    /// Writes _Count copies of *_Val starting at _First through stw. The allocator and tag
    /// arguments only select this overload.
    /// </summary>
    internal static unsafe void   FillPosInfoRange(_tagPosInfo     **_First,   uint  _Count, _tagPosInfo**     _Val, NativeStd.sy*    __unnamed003, NativeStd._Scalar_ptr_iterator_tag __unnamed004, NativeStd._Range_checked_iterator_tag __unnamed005)
    {
        stw(_First, _Count, _Val);
    }
    internal static unsafe void  DestroyPosInfoRange(_tagPosInfo** _First, _tagPosInfo** _Last, NativeStd.sy*   _Al, NativeStd._Scalar_ptr_iterator_tag __unnamed003)
    {
    }
    /// <summary>
    /// Assigns *_Val to every slot in [_First, _Last). An empty range writes nothing.
    /// </summary>
    internal static unsafe void  FillPosInfoWithValue(_tagPosInfo**  _First, _tagPosInfo**  _Last, _tagPosInfo**  _Val)
    {
        while (_First != _Last)
        {
            *_First = *_Val;
            ++_First;
        }
    }
    internal static unsafe NativeStd._Undefined_move_tag SelectUndefinedMoveTag(_tagPosInfo***b)
    {
        NativeStd._Undefined_move_tag c, e = default(NativeStd._Undefined_move_tag);
        c = e;
        return c;
    }
    /// <summary>
    /// The tag parameter exists only for overload selection. The result is the pointer stored in
    /// *_It.
    /// </summary>
    internal static unsafe _tagPosInfo **GetUncheckedBaseTagged(_tagPosInfo *** _It, NativeStd._Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        _tagPosInfo ** b = *_It;
        return b;
    }
    /// <summary>
    /// Uses the undefined-move-tag route: the copy into _Dest is delegated to sub with the
    /// allocator _Al, and sub's result is returned as given.
    /// </summary>
    internal static unsafe _tagPosInfo** CopyPosInfoRangeUndefined(_tagPosInfo** _First, _tagPosInfo** _Last, _tagPosInfo** _Dest, NativeStd.sy*  _Al,  NativeStd._Undefined_move_tag __unnamed004, NativeStd._Range_checked_iterator_tag __unnamed005)
    {
        _tagPosInfo** b = sub(_First, _Last, _Dest, _Al);
        return b;
    }
    /// <summary>
    /// Copies a range so that it ends at _Dest and returns the start of the copy. Example: _First
    /// 0x100, _Last 0x10C, _Dest 0x300 gives 3 elements, copies 12 bytes to 0x2F4, and returns
    /// 0x2F4.
    /// </summary>
    internal static unsafe _tagPosInfo**   MoveRangeBackward(_tagPosInfo**    _First, _tagPosInfo**    _Last, _tagPosInfo**    _Dest, NativeStd.random_access_iterator_tag __unnamed003, NativeStd._Scalar_ptr_iterator_tag __unnamed004, NativeStd._Range_checked_iterator_tag __unnamed005)
    {
        int b = (int)((nint)_Last - (nint)_First >> 2);
        _tagPosInfo** c = (_tagPosInfo**)((nint)_Dest - b * 4);
        if(b > 0)
        {
            memmove_s((void*)c, (uint)(b * 4), (void*)_First, (uint)(b * 4));
        }
        _tagPosInfo**e  = c;
        return e; // return result
    }
    internal static unsafe NativeStd.random_access_iterator_tag*  SelectRandomAccessTagSingle(NativeStd.random_access_iterator_tag* b, _tagPosInfo*** c)
    {
        NativeStd.random_access_iterator_tag*  e = b;
        return e; // return result
    }
    /// <summary>
    /// Writes *_Val into _Count consecutive slots from _First. A _Count of 0 writes nothing.
    /// Because _Count is unsigned, the loop ends exactly when it reaches 0.
    /// </summary>
    internal static unsafe void FillPosInfoCount(_tagPosInfo**   _First, uint  _Count, _tagPosInfo**   _Val, NativeStd._Range_checked_iterator_tag __unnamed003)
    {
        while (0u < _Count)
        {
            *_First = *_Val;
            --_Count;
            ++_First;
        }
    }
    /// <summary>
    /// Produces the same result as MoveRangeForward, except that the element count is held as
    /// unsigned. Example: 2 elements from _First 0x40 to _Last 0x48 are copied to _Dest, and the
    /// function returns _Dest + 8.
    /// </summary>
    internal static unsafe _tagPosInfo** CopyPosInfoUnsigned(_tagPosInfo** _First, _tagPosInfo** _Last, _tagPosInfo** _Dest, NativeStd.sy* __unnamed003, NativeStd._Scalar_ptr_iterator_tag __unnamed004, NativeStd._Range_checked_iterator_tag __unnamed005)
    {
        uint b = (uint)(int)((nint)_Last - (nint)_First >> 2);
        _tagPosInfo** c;
        _tagPosInfo** e = (_tagPosInfo**)((nint)_Dest + (int)(b * 4u));
        if (b > 0u)
        {
            memmove_s((void*)_Dest, b * 4u, (void*)_First, b * 4u);
        }
        c = e;
        return c; // return result
    }
    /// <summary>
    /// Waits for the counter at offset 68 to become zero and then increments it. A negative tmout
    /// waits with no limit; otherwise the wait gives up after tmout milliseconds measured with
    /// GetTickCount. The result is 0 on every path, including a timeout that never took the
    /// counter, so the return value does not tell the caller which case happened.
    /// </summary>
    internal static unsafe int   AcquireKeyLock(CVCKeyCodeDll* b, int   tmout)
    {
        int c;

        uint e = GetTickCount();
        // Fast path: the counter is free, so it is taken without reading the clock again or
        // sleeping.
        if (*(int*)((nint)b + 68) == 0)
        {
            *(int*)((nint)b + 68) = *(int*)((nint)b + 68) + 1;
            c = 0;
        }
        else
        {
            // Unsigned subtraction of tick counts keeps the elapsed time correct across a
            // GetTickCount wrap. Example: tmout 50 allows roughly five 10 ms sleeps before the
            // loop ends.
            while (tmout < 0 || GetTickCount() - e < (uint)(tmout))
            {
                if (*(int*)((nint)b + 68) != 0)
                {
                    Sleep(10u);
                }
                else
                {
                    *(int*)((nint)b + 68) = *(int*)((nint)b + 68) + 1;
                    break;
                }
            }
            c = 0;
        }
        return c; // return result
    }

    /// <summary>
    /// Undoes one AcquireKeyLock by decrementing the counter at offset 68. Each release must pair
    /// with an acquire that actually incremented it, or the counter goes below zero.
    /// </summary>
    internal static unsafe int   ReleaseKeyLock(CVCKeyCodeDll* b)
    {
        *(int*)((nint)b + 68) = *(int*)((nint)b + 68) - 1;
        int c = 0;
        return c; // return result
    }
    /// <summary>
    /// Adds the lengths returned by voj for the two strings in the argument, at offsets 0 and 28,
    /// and adds 1. Example: lengths 5 and 10 give 16.
    /// </summary>
    internal static unsafe uint   ComputeRequestSize(W3Client.__HTTP_ARG* b)
    {
        uint c = voj((NativeStd.ErrorMessage*)b) + voj((NativeStd.ErrorMessage*)((nint)b + 28)) + 1u;
        return c; // return result
    }
    /// <summary>
    /// Picks a buffer size for the request. When the byte at offset 56 is set, the size is the size
    /// of the file named by the string at offset 28, plus 6144. Otherwise the size is a flat 8192.
    /// </summary>
    internal static unsafe uint   GetRequestBufferSize(W3Client.__HTTP_ARG* b)
    {
        uint c = 0;
        void* h;
        if (*(byte*)((nint)b + 56) != 0)
        {
            // Opens the file for reading with read sharing, only if it already exists. A failed
            // open leaves the size at 0.
            h = CreateFileA(vnm((NativeStd.ErrorMessage*)((nint)b + 28)), 2147483648u, 1u, 0, 3u, 128u, 0);
            if (h != (void*)(-1))
            {
                uint s = GetFileSize(h, 0);
                if (s != 4294967295u)
                {
                    // Example: a 10000-byte file gives 16144. When GetFileSize returns 0xFFFFFFFF
                    // the size stays 0, and the handle is still closed.
                    c = s + 6144;
                }
                CloseHandle(h);
            }
        }
        else
        {
            c = 8192;
        }
        uint v = c;
        return v; // return result
    }
    /// <summary>
    /// Has an empty body, so reporting through either overload has no effect.
    /// </summary>
    internal static unsafe void   __w3cexcept(sbyte  *    szaddress,   int nport, W3Client.w3t t, sbyte*  szmsg)
    {
    }
    internal static unsafe void        __w3cexcept(sbyte  *szaddress, int  nport, W3Client.w3t  t, sbyte  *szuri, sbyte  *szmsg)
    {
    }
    /// <summary>
    /// Closes the internet handles held at offsets 12, 8 and 4, in that order. Zero fields are
    /// skipped, so a partly set-up client can be passed.
    /// </summary>
    internal static unsafe void   CloseInternetHandles(W3Client* b)
    {
        if (*(int*)((nint)b + 12) != 0)
        {
            InternetCloseHandle(*(int*)((nint)b + 12));
        }
        if (*(int*)((nint)b + 8) != 0)
        {
            InternetCloseHandle(*(int*)((nint)b + 8));
        }
        if (*(int*)((nint)b + 4) != 0)
        {
            InternetCloseHandle(*(int*)((nint)b + 4));
        }
    }
    /// <summary>
    /// Follows the deleting-destructor shape: suy runs first. Bit 0 of c decides whether the memory
    /// is also freed with delete. The pointer is returned either way, but it must not be used after
    /// the memory is freed.
    /// </summary>
    internal static unsafe void*      DisposeHttpArg(W3Client.__HTTP_ARG* b, uint c)
    {
        suy(b);
        if((c & 1u) != 0u)
        {
            delete((void*)b); }
        void* e = b;    // return this;
        return e; // return result
    }
    /// <summary>
    /// Applies the same destroy-then-optionally-delete rule to a cookie, with svb as the cleanup
    /// step.
    /// </summary>
    internal static unsafe void*    DisposeHttpCookie(__HTTP_COOKIE * b, uint  c)
    {
        svb(b);
        if((c & 1u) != 0u)
        {
            delete((void*)b); }
        void* e = b;    // return this;
        return e; // return result
    }
    /// <summary>
    /// Returns buf to the process heap with no flags. buf must have come from that heap. The client
    /// pointer is not read.
    /// </summary>
    internal static unsafe void      FreeHeapBuffer(W3Client*       b, byte* buf)
    {
        void* c = GetProcessHeap();
        HeapFree(c, 0u, (void*)buf);
    }

    /// <summary>
    /// Builds the begin iterator. The container's head node sits at offset 20, and the node reached
    /// from it through pdz is the first element. For an empty list, that link leads back to the
    /// head, so begin equals end.
    /// </summary>
    internal static unsafe NativeStd.fv.bhx*  GetFirstHttpArgNode(NativeStd.fv*     b,  NativeStd.fv.bhx *     c)
    {
        InitializeHttpArgIterator(c, *(NativeStd.gp._Node**)pdz(*(NativeStd.gp._Node**)((nint)b + 20)), b);
        NativeStd.fv.bhx* e =c;
        return e; // return result
    }
    /// <summary>
    /// Builds the end iterator, which points at the head node itself.
    /// </summary>
    internal static unsafe NativeStd.fv.bhx* GetEndHttpArgNode(NativeStd.fv* b, NativeStd.fv.bhx* c)
    {
        InitializeHttpArgIterator(c, *(NativeStd.gp._Node**)((nint)b + 20), b);
        NativeStd.fv.bhx* e = c;
        return e; // return result
    }
    /// <summary>
    /// Reads the element count stored at offset 24 of the list.
    /// </summary>
    internal static unsafe uint      GetHttpArgCount(NativeStd.fv* b)
    {
        uint e = (uint)(*(int*)((nint)b + 24));
        return e;
    }
    /// <summary>
    /// Builds the begin iterator for the cookie list, taking the node reached from the head at
    /// offset 20 through peh.
    /// </summary>
    internal static unsafe NativeStd.fw.bhz*   GetFirstCookieNode(NativeStd.fw*    b, NativeStd.fw.bhz*   c)
    {
        InitializeCookieIterator(c, *(NativeStd.gq._Node**)peh(*(NativeStd.gq._Node**)((nint)b + 20)), b);
        NativeStd.fw.bhz* e = c;
        return e; // return result
    }
    /// <summary>
    /// Builds the end iterator for the cookie list, which points at the head node.
    /// </summary>
    internal static unsafe NativeStd.fw.bhz* GetEndCookieNode(NativeStd.fw* b, NativeStd.fw.bhz* c)
    {
        InitializeCookieIterator(c, *(NativeStd.gq._Node**)((nint)b + 20), b);
        NativeStd.fw.bhz* e = c;
        return e; // return result
    }
    internal static unsafe uint      GetCookieCount(NativeStd.fw* b)
    {
        uint e = (uint)(*(int*)((nint)b + 24));
        return e;
    }
    /// <summary>
    /// Returns the address of the cookie pointer stored in the iterator's current node. This is
    /// checked: reading from the end position is reported.
    /// </summary>
    internal static unsafe __HTTP_COOKIE**       GetCookieValuePointer(NativeStd.fw.bhz*    b)
    {
        __HTTP_COOKIE ** c = GetCookieIteratorValue((NativeStd.fw.bhy*)b);
        return c; // return result
    }
    /// <summary>
    /// Returns true when the two iterators refer to different nodes, as the inverse of
    /// CheckCookieIteratorsEqual.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CookieIteratorEquals(NativeStd.fw.bhy* b, NativeStd.fw.bhy* _Right)
    {
        int e;
        if (!CheckCookieIteratorsEqual(b, _Right))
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

    internal static unsafe W3Client.__HTTP_ARG** GetHttpArgValuePointer(NativeStd.fv.bhx* b)
    {
        W3Client.__HTTP_ARG** c = GetHttpArgIteratorValue((NativeStd.fv.bhw*)b);
        return c;
    }
    /// <summary>
    /// Returns true when the two iterators refer to different nodes, as the inverse of
    /// CheckHttpArgIteratorsEqual.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HttpArgIteratorEquals(NativeStd.fv.bhw* b, NativeStd.fv.bhw* _Right)
    {
        int e;
        if (!CheckHttpArgIteratorsEqual(b, _Right))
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
    internal static unsafe NativeStd.fw.bhz*  InitializeCookieIterator(NativeStd.fw.bhz*   b, NativeStd.gq._Node* _Pnode,NativeStd.fw*  _Plist)
    {
        SetCookieIterator((NativeStd.fw.bhy*)b, _Pnode, _Plist);
        return b;    // return this;
    }
    internal static unsafe NativeStd.fw.bhz* AdvanceCookieIterator(NativeStd.fw.bhz* b)
    {
        AdvanceCookieIteratorInPlace((NativeStd.fw.bhy*)b);
        NativeStd.fw.bhz* c = b;    // return this
        return c; // return result
    }
    /// <summary>
    /// Confirms the iterator is attached, and rejects the end position by comparing the node with
    /// the container's head at offset 20. It then returns the address of the node's value slot.
    /// </summary>
    internal static unsafe __HTTP_COOKIE** GetCookieIteratorValue(NativeStd.fw.bhy* b)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }
        if (*(int*)((nint)b + 4) == *(int*)((nint)hnb((NativeStd._Iterator_base_aux*)b) + 20))
        {
            _invalid_parameter_noinfo();
        }
        __HTTP_COOKIE** c = GetCookieNodeValue(*(NativeStd.gq._Node**)((nint)b + 4));
        return c;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CheckCookieIteratorsEqual(NativeStd.fw.bhy* b, NativeStd.fw.bhy* _Right)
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

    /// <summary>
    /// Initialises the HTTP-argument iterator in place through SetHttpArgIterator and returns it
    /// for chaining.
    /// </summary>
    internal static unsafe NativeStd.fv.bhx*      InitializeHttpArgIterator(NativeStd.fv.bhx*     b, NativeStd.gp._Node*    _Pnode,NativeStd.fv*    _Plist)
    {
        SetHttpArgIterator((NativeStd.fv.bhw*)b, _Pnode, _Plist);
        return b;    // return this;
    }
    /// <summary>
    /// Advances in place with the end-position check done in AdvanceHttpArgIteratorInPlace, and
    /// returns the same iterator.
    /// </summary>
    internal static unsafe NativeStd.fv.bhx*  AdvanceHttpArgIterator(NativeStd.fv.bhx*  b)
    {
        AdvanceHttpArgIteratorInPlace((NativeStd.fv.bhw*)b);
        NativeStd.fv.bhx* c = b;    // return this
        return c; // return result
    }
    /// <summary>
    /// Follows the same checks as GetCookieIteratorValue, for the HTTP-argument list, and returns
    /// the address of the __HTTP_ARG pointer held by the current node.
    /// </summary>
    internal static unsafe W3Client.__HTTP_ARG **GetHttpArgIteratorValue(NativeStd.fv
    .bhw
    * b)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }
        if (*(int*)((nint)b + 4) == *(int*)((nint)hnb((NativeStd._Iterator_base_aux*)b) + 20))
        {
            _invalid_parameter_noinfo();
        }
        W3Client.__HTTP_ARG** c = GetHttpArgNodeValue(*(NativeStd.gp._Node**)((nint)b + 4));
        return c;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CheckHttpArgIteratorsEqual(NativeStd.fv.bhw* b, NativeStd.fv .bhw* _Right)
    {
        if(!IsIteratorValid((NativeStd._Iterator_base_aux*)b) || !SameIterator((NativeStd._Iterator_base_aux*)b, (NativeStd._Iterator_base_aux*)_Right))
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
    /// <summary>
    /// In these list nodes the stored value begins 8 bytes into the node. The first 8 bytes are the
    /// two link fields.
    /// </summary>
    internal static unsafe W3Client.__HTTP_ARG**       GetHttpArgNodeValue(NativeStd.gp._Node*   _Pnode)
    {
        W3Client.__HTTP_ARG** b = (W3Client.__HTTP_ARG**)((nint)_Pnode + 8);
        return b; // return result
    }
    internal static unsafe __HTTP_COOKIE**       GetCookieNodeValue(NativeStd.gq._Node* _Pnode)
    {
        __HTTP_COOKIE ** b = (__HTTP_COOKIE**)((nint)_Pnode + 8);
        return b; // return result
    }

    /// <summary>
    /// Resets the base, stores _Pnode at offset 4, and registers with _Plist. The node is written
    /// before the null check on _Plist, so a reported null list still leaves _Pnode in place.
    /// </summary>
    internal static unsafe NativeStd.fw.bhy*     SetCookieIterator(NativeStd.fw.bhy*     b, NativeStd.gq._Node* _Pnode, NativeStd.fw* _Plist)
    {

        ResetBiaIterator((NativeStd.bia*)b);
        *(NativeStd.gq._Node**)((nint)b + 4) = _Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        SetIteratorContainer((NativeStd._Iterator_base_aux*)b, (NativeStd._Container_base_aux*)_Plist);
        return b;    // return this;
    }
    /// <summary>
    /// Moves to the next cookie node through the peh link. Moving from the head node is reported
    /// first, because the head marks the end of the list.
    /// </summary>
    internal static unsafe NativeStd.fw.bhy*      AdvanceCookieIteratorInPlace(NativeStd.fw.bhy*    b)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }
        if (*(int*)((nint)b + 4) == *(int*)((nint)hnb((NativeStd._Iterator_base_aux*)b) + 20))
        {
            _invalid_parameter_noinfo();
        }
        *(NativeStd.gq._Node**)((nint)b + 4) = *(NativeStd.gq._Node**)peh(*(NativeStd.gq._Node**)((nint)b + 4));
        NativeStd.fw.bhy* c = b;   // return this;
        return c; // return result
    }
    /// <summary>
    /// Performs the HTTP-argument counterpart of SetCookieIterator, following the same order of
    /// reset, node store, null check and container registration.
    /// </summary>
    internal static unsafe NativeStd.fv.bhw*       SetHttpArgIterator(NativeStd.fv.bhw*       b, NativeStd.gp._Node*    _Pnode, NativeStd.fv*     _Plist)
    {
        ResetBibIterator((NativeStd.bib*)b);
        *(NativeStd.gp._Node**)((nint)b + 4) = _Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }
        SetIteratorContainer((NativeStd._Iterator_base_aux*)b, (NativeStd._Container_base_aux*)_Plist);
        return b;    // return this;
    }
    /// <summary>
    /// Moves to the next argument node through pdz. Moving from the end position is reported.
    /// </summary>
    internal static unsafe NativeStd.fv.bhw*       AdvanceHttpArgIteratorInPlace(NativeStd.fv.bhw*      b)
    {
        if (!IsIteratorValid((NativeStd._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }
        if (*(int*)((nint)b + 4) == *(int*)((nint)hnb((NativeStd._Iterator_base_aux*)b) + 20))
        {
            _invalid_parameter_noinfo();
        }
        *(NativeStd.gp._Node**)((nint)b + 4) = *(NativeStd.gp._Node**)pdz(*(NativeStd.gp._Node**)((nint)b + 4));
        NativeStd.fv.bhw* c = b;   // return this;
        return c; // return result
    }
    /// <summary>
    /// Both reset chains, bia to bic and bib to bid, end in ClearIteratorBase on the same address.
    /// </summary>
    internal static unsafe NativeStd.bia*       ResetBiaIterator(NativeStd.bia*    b)
    {
        ResetBicIterator((NativeStd.bic*)b);
        return b;    // return this;
    }
    internal static unsafe NativeStd.bib*     ResetBibIterator(NativeStd.bib*       b)
    {
        ResetBidIterator((NativeStd.bid*)b);
        return b;    // return this;
    }
    internal static unsafe NativeStd.bic*    ResetBicIterator(NativeStd.bic*      b)
    {
        ClearIteratorBase((NativeStd._Iterator_base_aux*)b);
        return b;    // return this;
    }
    internal static unsafe NativeStd.bid*     ResetBidIterator(NativeStd.bid* b)
    {
        ClearIteratorBase((NativeStd._Iterator_base_aux*)b);
        return b;    // return this;
    }
    /// <summary>
    /// Sets the first flag byte to 1 and the second to 0. These are the only two bytes written.
    /// </summary>
    internal static unsafe Json.Features*        SetDefaultFeatures(Json.Features*      b)
    {
        *(sbyte*)b = 1;
        *(sbyte*)((nint)b + 1) = 0;
        return b;    // return this;
    }
    /// <summary>
    /// Restores the same two defaults by re-running SetDefaultFeatures on the existing object.
    /// </summary>
    internal static unsafe Json.Features*        ResetFeatures(Json.Features*     b)
    {
        SetDefaultFeatures(b);
        Json.Features* c = b;
        return c; // return result
    }
    /// <summary>
    /// Returns true if c equals any of the four candidates. Duplicate candidates are harmless.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool MatchesAnyOfFour(sbyte c, sbyte c1, sbyte c2, sbyte c3, sbyte c4)
    {
       bool b;
        if (c == c1 || c == c2 || c == c3 || c == c4)
        {
            b = true;
        }
        else
        {
            b = false;
        }
        return b; // return result
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool MatchesAnyOfFive(sbyte     c, sbyte     c1, sbyte     c2, sbyte     c3, sbyte     c4, sbyte     c5)
    {
        bool b;
        if (c == c1 || c == c2 || c == c3 || c == c4 || c == c5)
        {
            b = true;
        }
        else
        {
            b = false;
        }
        return b; // return result
    }
    /// <summary>
    /// Scans [begin, end) for a line feed (10) or carriage return (13) and stops at the first one.
    /// An empty or reversed range returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainsLineBreak(sbyte* begin, sbyte*     end)
    {
        bool b = false;
        while (begin < end)
        {
            if (*begin == (sbyte)10 || *begin == (sbyte)13)
            {
                b = true;
                break;
            }
            ++begin;
        }
        return b; // return result
    }
    /// <summary>
    /// Stores document in the reader's string at offset 64, then parses the character range [start,
    /// start + length) of that stored string through swu. It returns swu's result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReadDocumentWithComments(Json.Reader* b, NativeStd.ErrorMessage* document, Json.Value* root, [MarshalAs(UnmanagedType.U1)] bool   collectComments)
    {
        bool e;
        vnp((NativeStd.ErrorMessage*)((nint)b + 64), document);
        sbyte* c = vnm((NativeStd.ErrorMessage*)((nint)b + 64));
        // voj gives the character count, so h is one past the last character. swu receives a
        // half-open range.
        sbyte* h = c + (int)(voj((NativeStd.ErrorMessage*)((nint)b + 64)));
        e = swu(b, c, h, root, collectComments);
        return e; // return result
    }
    /// <summary>
    /// Reads the next token through swx. When the reader's byte at offset 140 is set, it keeps
    /// reading while the token's type field is 12, so the caller receives the first token of any
    /// other type. When the byte is clear, exactly one token is read.
    /// </summary>
    internal static unsafe void ReadTokenSkippingComments(Json.Reader* b, Json.Reader.Token*        token)
    {
        if (*(byte*)((nint)b + 140) != 0)
        {
            do
            {
                swx(b, token);
            }
            while (*(int*)(token) == 12);
        }
        else
        {
            swx(b, token);
        }
    }

}
