/*
 * Provides the low-level pieces behind several native-style containers laid out in raw memory:
 * red-black style tree maps and sets, a vector of 16-byte AreaCost records, and JSON value
 * iterators. Tree code reads nodes at fixed byte offsets, with links at 0, 4 and 8 and a flag byte
 * that marks the head sentinel. The map and set keep their head node pointer at offset 24.
 * Iterators hold their node pointer at offset 4 and are checked with IsIteratorValid and
 * SameIterator, with misuse reported through _invalid_parameter_noinfo. Many allocator and traits
 * hooks just return their argument or have empty bodies, while the pointer-assign helpers place a
 * 4-byte pointer value into a slot. Destruction runs in two steps: the value is destroyed first,
 * and the storage is freed only when bit 0 of the flag argument is set.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Returns the fixed limit 134217727. The 0 &lt; num test is always true for this constant, so
    /// the fallback of 1 is never taken, and b is not read.
    /// </summary>
    internal static unsafe uint GetMaxSmallCount(NativeStd.RootBase* b)
    {
        uint num = 134217727u;
        uint result;
        if (0u < num)
        {
            result = num;
        }
        else
        {
            result = 1u;
        }
        uint num2 = result;
        return num2;
    }

    /// <summary>
    /// Allocates _Count result-tree nodes through AllocateResultNodes with a null hint. b is not
    /// used, so any allocator instance gives the same result.
    /// </summary>
    internal static unsafe NativeStd.ResultTreeNodeBase._Node* AllocateNodes(NativeStd.NodeAllocatorBase* b, uint _Count)
    {
        NativeStd.ResultTreeNodeBase._Node* result = Module1.AllocateResultNodes(_Count, null);
        return result;
    }

    /// <summary>
    /// Writes the node pointer held in *_Val into the slot _Ptr by way of WriteNodePointer. b is
    /// ignored.
    /// </summary>
    internal static unsafe void ConstructNodePointer(NativeStd.NodeBufferOwner* b, NativeStd.ResultTreeNodeBase._Node** _Ptr, NativeStd.ResultTreeNodeBase._Node** _Val)
    {
        Module1.WriteNodePointer(_Ptr, _Val);
    }

    /// <summary>
    /// Frees a whole subtree. Each pass recurses into the right child, then moves to the left child
    /// and frees the node it just left, so the left spine is handled by the loop and recursion
    /// depth grows only along right links. The loop stops at the first node whose flag byte is
    /// nonzero, which is how the head sentinel is recognised, so the sentinel itself is never
    /// freed.
    /// </summary>
    internal static unsafe void DestroyTree(NativeStd.NodeMap* b, NativeStd.StateMapNodeBase._Node* _Rootnode)
    {
        NativeStd.StateMapNodeBase._Node* pnode = _Rootnode;
        while (*Module1.GetEntryColorFlagAddress(pnode) == 0)
        {
            Module1.DestroyTree(b, *Module1.GetEntryRightLinkAddress(pnode));
            // The left link must be read before the node is released on the next lines, because
            // the node's memory must not be touched after that.
            pnode = *Module1.GetEntryLeftLinkAddress(pnode);
            // Both calls use the allocator embedded 12 bytes into b. ReleaseNodeHead runs first,
            // then DeallocateStateNode releases the storage of exactly one node.
            Module1.ReleaseNodeHead((NativeStd.TreeHeadAllocator*)((byte*)b + 12), _Rootnode);
            Module1.DeallocateStateNode((NativeStd.TreeHeadAllocator*)((byte*)b + 12), _Rootnode, 1u);
            _Rootnode = pnode;
        }
    }

    /// <summary>
    /// Follows right links from _Pnode while the next right link leads to a node with a zero flag
    /// byte, and returns the last node reached. _Pnode itself must be a real node. Example: the
    /// right-link chain A → B → sentinel returns B.
    /// </summary>
    internal static unsafe NativeStd.StateMapNodeBase._Node* FindMinNode(NativeStd.StateMapNodeBase._Node* _Pnode)
    {
        while (*Module1.GetEntryColorFlagAddress(*Module1.GetEntryRightLinkAddress(_Pnode)) == 0)
        {
            _Pnode = *Module1.GetEntryRightLinkAddress(_Pnode);
        }
        NativeStd.StateMapNodeBase._Node* result = _Pnode;
        return result;
    }

    /// <summary>
    /// Mirror of FindMinNode along left links: returns the deepest node reachable through left
    /// links before the sentinel. NormalizeIterator calls it on a right child, so the result is the
    /// first node of that subtree in key order.
    /// </summary>
    internal static unsafe NativeStd.StateMapNodeBase._Node* FindMaxNode(NativeStd.StateMapNodeBase._Node* _Pnode)
    {
        while (*Module1.GetEntryColorFlagAddress(*Module1.GetEntryLeftLinkAddress(_Pnode)) == 0)
        {
            _Pnode = *Module1.GetEntryLeftLinkAddress(_Pnode);
        }
        NativeStd.StateMapNodeBase._Node* result = _Pnode;
        return result;
    }

    /// <summary>
    /// Forwards the node to FreeTreeNode. b is not read.
    /// </summary>
    internal static unsafe void ReleaseNodeHead(NativeStd.TreeHeadAllocator* b, NativeStd.StateMapNodeBase._Node* _Ptr)
    {
        Module1.FreeTreeNode(_Ptr);
    }

    /// <summary>
    /// Writes *_Val into the slot _Ptr through WriteTreeNodePointer. b is not read.
    /// </summary>
    internal static unsafe void AssignNodePointer(NativeStd.TreeNodeAllocator* b, NativeStd.StateMapNodeBase._Node** _Ptr, NativeStd.StateMapNodeBase._Node** _Val)
    {
        Module1.WriteTreeNodePointer(_Ptr, _Val);
    }

    /// <summary>
    /// Returns 1073741823; as in GetMaxSmallCount, the 0 &lt; num branch always wins for this
    /// constant. GetMaxCountMedium, GetMaxCountLarge, GetMaxCountHuge and GetMaxCountMaximum below
    /// return the same value for their own container types, and none of them reads b.
    /// </summary>
    internal static unsafe uint GetMaxCountSmall(NativeStd.ListBase* b)
    {
        uint num = 1073741823u;
        uint result;
        if (0u < num)
        {
            result = num;
        }
        else
        {
            result = 1u;
        }
        uint num2 = result;
        return num2;
    }

    internal static unsafe uint GetMaxCountMedium(NativeStd.MapBase* b)
    {
        uint num = 1073741823u;
        uint result;
        if (0u < num)
        {
            result = num;
        }
        else
        {
            result = 1u;
        }
        uint num2 = result;
        return num2;
    }

    internal static unsafe uint GetMaxCountLarge(NativeStd.SetBase* b)
    {
        uint num = 1073741823u;
        uint result;
        if (0u < num)
        {
            result = num;
        }
        else
        {
            result = 1u;
        }
        uint num2 = result;
        return num2;
    }

    internal static unsafe uint GetMaxCountHuge(NativeStd.KeywordMapBase* b)
    {
        uint num = 1073741823u;
        uint result;
        if (0u < num)
        {
            result = num;
        }
        else
        {
            result = 1u;
        }
        uint num2 = result;
        return num2;
    }

    internal static unsafe uint GetMaxCountMaximum(NativeStd.StateMapBase* b)
    {
        uint num = 1073741823u;
        uint result;
        if (0u < num)
        {
            result = num;
        }
        else
        {
            result = 1u;
        }
        uint num2 = result;
        return num2;
    }

    /// <summary>
    /// Prefix-style increment: moves the iterator in place through NormalizeIterator, then returns
    /// the same iterator so calls can be chained.
    /// </summary>
    internal static unsafe NativeStd.NodeMap.const_iterator* AdvanceIterator(NativeStd.NodeMap.const_iterator* b)
    {
        Module1.NormalizeIterator(b);
        NativeStd.NodeMap.const_iterator* result = b;
        return result;
    }

    /// <summary>
    /// Copies a ResultPair field by field. The first 8 bytes are copied as one 64-bit value, and
    /// the part at offset 8 goes through AssignLotResultKeyPrice so that its own assignment logic
    /// runs. Returns b so assignments can be chained.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.ResultPair* op_Assign(NativeStd.ResultPair* b, NativeStd.ResultPair* c)
    {
        *(long*)b = *(long*)c;
        Module1.AssignLotResultKeyPrice((_LotResultKeyPrice*)((byte*)b + 8), (_LotResultKeyPrice*)((byte*)c + 8));
        return b;
    }

    /// <summary>
    /// Moves the iterator's node pointer, stored at offset 4, to the next node in key order. If the
    /// node has a real right child, the result is the node FindMaxNode reaches from that child.
    /// Otherwise the code climbs upward while the current node is the right child of the node above
    /// it, and stops at the first node reached from a left child or at a node whose flag is set.
    /// </summary>
    internal static unsafe void NormalizeIterator(NativeStd.NodeMap.const_iterator* b)
    {
        NativeStd.StateMapNodeBase._Node** current = (NativeStd.StateMapNodeBase._Node**)((byte*)b + 4);
        if (!Module1.IsIteratorValid((NativeStd._Iterator_base_aux*)b))
        {
            // An iterator that fails IsIteratorValid is reported through
            // _invalid_parameter_noinfo.
            Module1._invalid_parameter_noinfo();
        }
        // A nonzero flag means the iterator already sits on the sentinel, which cannot be
        // advanced. In that case the node pointer is left unchanged.
        if (*Module1.GetEntryColorFlagAddress(*current) != 0)
        {
            Module1._invalid_parameter_noinfo();
        }
        else if (*Module1.GetEntryColorFlagAddress(*Module1.GetEntryRightLinkAddress(*current)) == 0)
        {
            *current = Module1.FindMaxNode(*Module1.GetEntryRightLinkAddress(*current));
        }
        else
        {
            NativeStd.StateMapNodeBase._Node* pnode;
            for (;;)
            {
                // Reads the link this walk uses to climb one level up from the current node.
                pnode = *Module1.GetPairLeftLinkAddress(*current);
                // Climbing stops when pnode is flagged or when the node we came from is not
                // pnode's right child; either way pnode becomes the new position. Example:
                // stepping past the largest key keeps climbing right-child links until a flagged
                // node is reached, and the iterator lands there.
                if (*Module1.GetEntryColorFlagAddress(pnode) != 0 || *current != *Module1.GetEntryRightLinkAddress(pnode))
                {
                    break;
                }
                *current = pnode;
            }
            *current = pnode;
        }
    }

    /// <summary>
    /// Destroys the node's value but keeps its storage: passing 0 leaves bit 0 clear in
    /// DestroyAndFreeNode.
    /// </summary>
    internal static unsafe void DestroyNode2(NativeStd.ResultTreeNodeBase._Node* _Ptr)
    {
        Module1.DestroyAndFreeNode(_Ptr, 0u);
    }

    /// <summary>
    /// Empty body, so the pointed-to memory is left as it is. The other Release...Refs methods,
    /// ReleaseNodeA, B, C, E and F, ReleaseValuePtrs, ReleaseValueNode and FreeTreeNode below are
    /// empty in the same way.
    /// </summary>
    internal static unsafe void ReleaseValueRefs(Json.Value*** _Ptr)
    {
    }

    internal static unsafe void ReleaseErrorInfoRefs(Json.Reader.ErrorInfo** _Ptr)
    {
    }

    internal static unsafe void ReleaseNodeRefs(NativeStd.ResultTreeNodeBase._Node** _Ptr)
    {
    }

    internal static unsafe void ReleaseTreeNodeRefs(NativeStd.StateMapNodeBase._Node** _Ptr)
    {
    }

    internal static unsafe void ReleaseValueNodeRefs(NativeStd.ValueNodeBase._Node** _Ptr)
    {
    }

    /// <summary>
    /// Returns b unchanged and never reads c. Every Init...Allocator, Init...Traits and InitCv...
    /// method below follows the same pattern.
    /// </summary>
    internal static unsafe NativeStd.CampaignInfoListHead* InitSmallAllocator(NativeStd.CampaignInfoListHead* b, NativeStd.ListBase* c)
    {
        return b;
    }

    internal static unsafe void ReleaseNodeA(NativeStd.ResultMapNodeBase._Node* _Ptr)
    {
    }

    /// <summary>
    /// Constructs a copy of the pointer *_Val in the storage at _Ptr. PlacementNew is asked for 4
    /// bytes at _Ptr, and when it returns non-null, the pointer's 32-bit value is stored there.
    /// This matches the 4-byte links used throughout this layout.
    /// </summary>
    internal static unsafe void AssignNodeA(NativeStd.ResultMapNodeBase._Node** _Ptr, NativeStd.ResultMapNodeBase._Node** _Val)
    {
        NativeStd.ResultMapNodeBase._Node** ptr = (NativeStd.ResultMapNodeBase._Node**)((void*)_Ptr);
        NativeStd.ResultMapNodeBase._Node** ptr2 = (NativeStd.ResultMapNodeBase._Node**)Module1.PlacementNew(4u, ptr);
        // A null result from PlacementNew skips the write and leaves the slot untouched.
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe void ReleaseNodeARefs(NativeStd.ResultMapNodeBase._Node** _Ptr)
    {
    }

    internal static unsafe NativeStd.GroupInfoListHead* InitMediumAllocator(NativeStd.GroupInfoListHead* b, NativeStd.MapBase* c)
    {
        return b;
    }

    internal static unsafe void ReleaseNodeB(NativeStd.GroupNodeBase._Node* _Ptr)
    {
    }

    /// <summary>
    /// Same 4-byte placement write as AssignNodeA, here for group node pointers.
    /// </summary>
    internal static unsafe void AssignNodeB(NativeStd.GroupNodeBase._Node** _Ptr, NativeStd.GroupNodeBase._Node** _Val)
    {
        NativeStd.GroupNodeBase._Node** ptr = (NativeStd.GroupNodeBase._Node**)((void*)_Ptr);
        NativeStd.GroupNodeBase._Node** ptr2 = (NativeStd.GroupNodeBase._Node**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe void ReleaseNodeBRefs(NativeStd.GroupNodeBase._Node** _Ptr)
    {
    }

    internal static unsafe NativeStd.IdeaInfoListHead* InitLargeAllocator(NativeStd.IdeaInfoListHead* b, NativeStd.SetBase* c)
    {
        return b;
    }

    internal static unsafe void ReleaseNodeC(NativeStd.IdeaNodeBase._Node* _Ptr)
    {
    }

    /// <summary>
    /// Same placement write as AssignNodeA, for idea node pointers.
    /// </summary>
    internal static unsafe void AssignNodeC(NativeStd.IdeaNodeBase._Node** _Ptr, NativeStd.IdeaNodeBase._Node** _Val)
    {
        NativeStd.IdeaNodeBase._Node** ptr = (NativeStd.IdeaNodeBase._Node**)((void*)_Ptr);
        NativeStd.IdeaNodeBase._Node** ptr2 = (NativeStd.IdeaNodeBase._Node**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe void ReleaseNodeCRefs(NativeStd.IdeaNodeBase._Node** _Ptr)
    {
    }

    internal static unsafe NativeStd.KeywordMapHead* InitHugeAllocator(NativeStd.KeywordMapHead* b, NativeStd.KeywordMapBase* c)
    {
        return b;
    }

    internal static unsafe void ReleaseNodeE(NativeStd.KeywordMapNodeBase._Node* _Ptr)
    {
    }

    /// <summary>
    /// Same placement write as AssignNodeA, for keyword map node pointers.
    /// </summary>
    internal static unsafe void AssignNodeE(NativeStd.KeywordMapNodeBase._Node** _Ptr, NativeStd.KeywordMapNodeBase._Node** _Val)
    {
        NativeStd.KeywordMapNodeBase._Node** ptr = (NativeStd.KeywordMapNodeBase._Node**)((void*)_Ptr);
        NativeStd.KeywordMapNodeBase._Node** ptr2 = (NativeStd.KeywordMapNodeBase._Node**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe void ReleaseNodeERefs(NativeStd.KeywordMapNodeBase._Node** _Ptr)
    {
    }

    internal static unsafe NativeStd.ReportInfoMapHead* InitMaximumAllocator(NativeStd.ReportInfoMapHead* b, NativeStd.StateMapBase* c)
    {
        return b;
    }

    internal static unsafe void ReleaseNodeF(NativeStd.AccountNodeRef._Node* _Ptr)
    {
    }

    /// <summary>
    /// Same placement write as AssignNodeA, for account node pointers.
    /// </summary>
    internal static unsafe void AssignNodeF(NativeStd.AccountNodeRef._Node** _Ptr, NativeStd.AccountNodeRef._Node** _Val)
    {
        NativeStd.AccountNodeRef._Node** ptr = (NativeStd.AccountNodeRef._Node**)((void*)_Ptr);
        NativeStd.AccountNodeRef._Node** ptr2 = (NativeStd.AccountNodeRef._Node**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe void ReleaseNodeFRefs(NativeStd.AccountNodeRef._Node** _Ptr)
    {
    }

    internal static unsafe void ReleaseValuePtrs(Json.Value** _Ptr)
    {
    }

    /// <summary>
    /// Destroys the ErrorInfo's contents but keeps its storage, because a flag of 0 leaves bit 0
    /// clear.
    /// </summary>
    internal static unsafe void ReleaseErrorInfo(Json.Reader.ErrorInfo* _Ptr)
    {
        Module1.DestroyAndFreeErrorInfo(_Ptr, 0u);
    }

    internal static unsafe NativeStd.NodeBufferOwner* InitNodeAllocator(NativeStd.NodeBufferOwner* b, NativeStd.RootBase* c)
    {
        return b;
    }

    internal static unsafe NativeStd.TreeNodeAllocator* InitTreeNodeAllocator(NativeStd.TreeNodeAllocator* b, NativeStd.ValueBase* c)
    {
        return b;
    }

    internal static unsafe void ReleaseValueNode(NativeStd.ValueNodeBase._Node* _Ptr)
    {
    }

    internal static unsafe NativeStd.CampaignInfoListBase* InitSmallTraits(NativeStd.CampaignInfoListBase* b, NativeStd.ListBase* c)
    {
        return b;
    }

    /// <summary>
    /// Places the 4-byte value of *_Val into the slot at _Ptr, skipping the write if PlacementNew
    /// yields null. AssignGroupInfo, AssignIdeaInfo, AssignKeywordInfo and AssignReportInfo below
    /// do the same for their record pointers.
    /// </summary>
    internal static unsafe void AssignCampInfo(_tagCampInfo** _Ptr, _tagCampInfo** _Val)
    {
        _tagCampInfo** ptr = (_tagCampInfo**)((void*)_Ptr);
        _tagCampInfo** ptr2 = (_tagCampInfo**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe NativeStd.GroupInfoListTreeBase* InitMediumTraits(NativeStd.GroupInfoListTreeBase* b, NativeStd.MapBase* c)
    {
        return b;
    }

    internal static unsafe void AssignGroupInfo(_tagGroupInfo** _Ptr, _tagGroupInfo** _Val)
    {
        _tagGroupInfo** ptr = (_tagGroupInfo**)((void*)_Ptr);
        _tagGroupInfo** ptr2 = (_tagGroupInfo**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe NativeStd.IdeaInfoListTreeBase* InitLargeTraits(NativeStd.IdeaInfoListTreeBase* b, NativeStd.SetBase* c)
    {
        return b;
    }

    internal static unsafe void AssignIdeaInfo(_tagIdeaInfo** _Ptr, _tagIdeaInfo** _Val)
    {
        _tagIdeaInfo** ptr = (_tagIdeaInfo**)((void*)_Ptr);
        _tagIdeaInfo** ptr2 = (_tagIdeaInfo**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe NativeStd.KeywordMapTreeBase* InitHugeTraits(NativeStd.KeywordMapTreeBase* b, NativeStd.KeywordMapBase* c)
    {
        return b;
    }

    internal static unsafe void AssignKeywordInfo(_tagKeywordInfo** _Ptr, _tagKeywordInfo** _Val)
    {
        _tagKeywordInfo** ptr = (_tagKeywordInfo**)((void*)_Ptr);
        _tagKeywordInfo** ptr2 = (_tagKeywordInfo**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe NativeStd.ReportInfoMapTreeBase* InitMaximumTraits(NativeStd.ReportInfoMapTreeBase* b, NativeStd.StateMapBase* c)
    {
        return b;
    }

    internal static unsafe void AssignReportInfo(_tagReprotInfo** _Ptr, _tagReprotInfo** _Val)
    {
        _tagReprotInfo** ptr = (_tagReprotInfo**)((void*)_Ptr);
        _tagReprotInfo** ptr2 = (_tagReprotInfo**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe NativeStd.NodeAllocatorBase* InitNodeBlockAllocator(NativeStd.NodeAllocatorBase* b, NativeStd.RootBase* c)
    {
        return b;
    }

    /// <summary>
    /// Placement write of a result-tree node pointer, used by ConstructNodePointer.
    /// </summary>
    internal static unsafe void WriteNodePointer(NativeStd.ResultTreeNodeBase._Node** _Ptr, NativeStd.ResultTreeNodeBase._Node** _Val)
    {
        NativeStd.ResultTreeNodeBase._Node** ptr = (NativeStd.ResultTreeNodeBase._Node**)((void*)_Ptr);
        NativeStd.ResultTreeNodeBase._Node** ptr2 = (NativeStd.ResultTreeNodeBase._Node**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe NativeStd.TreeHeadAllocator* InitTreeHeadAllocator(NativeStd.TreeHeadAllocator* b, NativeStd.ValueBase* c)
    {
        return b;
    }

    internal static unsafe void FreeTreeNode(NativeStd.StateMapNodeBase._Node* _Ptr)
    {
    }

    /// <summary>
    /// Placement write of a state-map node pointer, used by AssignNodePointer.
    /// </summary>
    internal static unsafe void WriteTreeNodePointer(NativeStd.StateMapNodeBase._Node** _Ptr, NativeStd.StateMapNodeBase._Node** _Val)
    {
        NativeStd.StateMapNodeBase._Node** ptr = (NativeStd.StateMapNodeBase._Node**)((void*)_Ptr);
        NativeStd.StateMapNodeBase._Node** ptr2 = (NativeStd.StateMapNodeBase._Node**)Module1.PlacementNew(4u, ptr);
        if (ptr2 != null)
        {
            *(int*)ptr2 = (int)(*(uint*)_Val);
        }
    }

    internal static unsafe NativeStd.AllocatorAdapter* InitCvSmall(NativeStd.AllocatorAdapter* b, NativeStd.ListBase* c)
    {
        return b;
    }

    internal static unsafe NativeStd.AllocatorAdapter* InitCvMedium(NativeStd.AllocatorAdapter* b, NativeStd.MapBase* c)
    {
        return b;
    }

    internal static unsafe NativeStd.AllocatorAdapter* InitCvLarge(NativeStd.AllocatorAdapter* b, NativeStd.SetBase* c)
    {
        return b;
    }

    internal static unsafe NativeStd.AllocatorAdapter* InitCvHuge(NativeStd.AllocatorAdapter* b, NativeStd.KeywordMapBase* c)
    {
        return b;
    }

    internal static unsafe NativeStd.AllocatorAdapter* InitCvMaximum(NativeStd.AllocatorAdapter* b, NativeStd.StateMapBase* c)
    {
        return b;
    }

    internal static unsafe NativeStd.AllocatorAdapter* InitCvAllocator(NativeStd.AllocatorAdapter* b, NativeStd.RootBase* c)
    {
        return b;
    }

    internal static unsafe NativeStd.AllocatorAdapter* InitCvTreeAllocator(NativeStd.AllocatorAdapter* b, NativeStd.ValueBase* c)
    {
        return b;
    }

    /// <summary>
    /// Runs the node value's destructor, then deletes the node's memory only when bit 0 of c is
    /// set. The same pointer is returned in either case, so after a call with bit 0 set it must not
    /// be dereferenced. Example: c = 1 frees the node, while c = 0 or c = 2 only destroys its
    /// value.
    /// </summary>
    internal static unsafe void* DestroyAndFreeNode(NativeStd.ResultTreeNodeBase._Node* b, uint c)
    {
        Module1.DestroyNodeValue(b);
        if ((c & 1u) != 0u)
        {
            delete(b);
        }
        void* result = (void*)b;
        return result;
    }

    /// <summary>
    /// Same two-step scheme for ErrorInfo: the message is destroyed first, then bit 0 of c decides
    /// whether the block is deleted.
    /// </summary>
    internal static unsafe void* DestroyAndFreeErrorInfo(Json.Reader.ErrorInfo* b, uint c)
    {
        Module1.DestroyErrorInfoValue(b);
        if ((c & 1u) != 0u)
        {
            delete(b);
        }
        void* result = (void*)b;
        return result;
    }

    internal static unsafe void DestroyNodeValue(NativeStd.ResultTreeNodeBase._Node* b)
    {
        // The value pair starts 16 bytes into the node, after the link fields.
        Module1.DestroyResultValue((NativeStd.ResultPair*)((byte*)b + 16));
    }

    internal static unsafe void DestroyErrorInfoValue(Json.Reader.ErrorInfo* b)
    {
        // The message part starts 12 bytes into the ErrorInfo.
        Module1.DestroyErrorMessage((NativeStd.ErrorMessage*)((byte*)b + 12));
    }

    /// <summary>
    /// Wraps the CRT function _time64. It returns the current time as seconds since the Unix epoch
    /// and also stores that value through _Time when _Time is not null.
    /// </summary>
    internal static unsafe long GetCurrentTime(long* _Time)
    {
        long result = _time64(_Time);
        return result;
    }

    /// <summary>
    /// Returns the value the iterator currently refers to, read through the base iterator; the
    /// iterator is not moved.
    /// </summary>
    internal static unsafe Json.Value* GetNextValue(Json.ValueIterator* b)
    {
        Json.Value* result = Module1.GetCurrentValue((Json.ValueIteratorBase*)b);
        return result;
    }

    /// <summary>
    /// True when IsValueIteratorEqual reports that the two JSON iterators differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIteratorNotEqual(Json.ValueIteratorBase* b, Json.ValueIteratorBase* other)
    {
        bool result = !Module1.IsValueIteratorEqual(b, other);
        return result;
    }

    /// <summary>
    /// Prefix increment. The cast selects the base-iterator overload of AdvanceValueIterator, so
    /// this is not a recursive call. Returns the same iterator.
    /// </summary>
    internal static unsafe Json.ValueIterator* AdvanceValueIterator(Json.ValueIterator* b)
    {
        Module1.AdvanceValueIterator((Json.ValueIteratorBase*)b);
        Json.ValueIterator* result = b;
        return result;
    }

    internal static unsafe void ClearPairVector(NativeStd.PairVector* b)
    {
        // The vector pointer is reinterpreted as a GroupStateMap and cleared through
        // ClearGroupStateMap, so this relies on that cast lining up with the vector's layout.
        Module1.ClearGroupStateMap((NativeStd.GroupStateMap*)b);
    }

    /// <summary>
    /// Forwards all arguments to ParseContentItems and returns its result unchanged.
    /// </summary>
    internal static unsafe int ParseContentList(sbyte* pContenet, sbyte* pPara, CStringArray* strNameArray, NativeStd.ContentList** pList)
    {
        int result = Module1.ParseContentItems(pContenet, pPara, strNameArray, pList);
        return result;
    }

    /// <summary>
    /// Converts one hexadecimal digit to its value: '0' to '9' give 0 to 9, and 'a' to 'f' or 'A'
    /// to 'F' give 10 to 15. Example: 'c' (99) gives 99 - 97 + 10 = 12. b is not read.
    /// </summary>
    internal static unsafe ushort HexCharToValue(CNewBaidu* b, sbyte ch)
    {
        uint num = 0u;
        if (ch >= 48 && ch <= 57)
        {
            num = (uint)(ch - 48);
        }
        else if (ch >= 97 && ch <= 102)
        {
            int num2 = (int)(ch - 97) + 10;
            num = (uint)num2;
        }
        else if (ch >= 65 && ch <= 70)
        {
            int num3 = (int)(ch - 65) + 10;
            num = (uint)num3;
        }
        // Any other character, such as 'g' or a space, leaves num at 0, the same result as '0', so
        // callers cannot tell invalid input from a zero digit.
        ushort result = (ushort)num;
        return result;
    }

    /// <summary>
    /// Turns the bool from CheckDeviceCauseText into 1 or 0 for callers that expect an int.
    /// </summary>
    internal static unsafe int CheckDeviceCause(CNewBaidu* b, sbyte* pDate, ATL.AtlCell* strCause, int nDeviceType)
    {
        int result = Module1.CheckDeviceCauseText(b, pDate, strCause, nDeviceType) ? 1 : 0;
        return result;
    }

    /// <summary>
    /// Destroys the AtlCell at the start of the folder record and returns the same pointer.
    /// </summary>
    internal static unsafe _tagMoniFolder* ClearMonikerFolder(_tagMoniFolder* b)
    {
        Module1.DestroyAtlCell((ATL.AtlCell*)b);
        return b;
    }

    /// <summary>
    /// Clears the owner's message set by reinterpreting the owner as the set and calling
    /// ClearMessageSet.
    /// </summary>
    internal static unsafe void ClearMapNodes(NativeStd.MessageSetOwner* b)
    {
        Module1.ClearMessageSet((NativeStd.MessageSet*)b);
    }

    /// <summary>
    /// Builds the iterator in c on the node stored at offset 24 of the map, which is the head node
    /// InitMapHeader creates, and returns c. BeginMapIterator starts from the head's left link
    /// instead.
    /// </summary>
    internal static unsafe NativeStd.GroupStateMap.iterator* BeginIterator(NativeStd.GroupStateMap* b, NativeStd.GroupStateMap.iterator* c)
    {
        Module1.InitMapIterator(c, *(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 24), b);
        NativeStd.GroupStateMap.iterator* result = c;
        return result;
    }

    /// <summary>
    /// Reads the 32-bit count stored at offset 24 of the container.
    /// </summary>
    internal static unsafe uint GetSizeOfContainer(NativeStd.CountedContainer* b)
    {
        uint result = (uint)(*(int*)((byte*)b + 24));
        return result;
    }

    /// <summary>
    /// Forwards to GetMapIteratorValue2, which reads the value through the const iterator.
    /// </summary>
    internal static unsafe NativeStd.GroupStatePair* GetIteratorValue(NativeStd.GroupStateMap.iterator* b)
    {
        NativeStd.GroupStatePair* result = Module1.GetMapIteratorValue2(b);
        return result;
    }

    /// <summary>
    /// Checks that b is valid and belongs to the same container as _Right, then compares the node
    /// pointers stored at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsConstIteratorEqual2(NativeStd.GroupStateMap.const_iterator* b, NativeStd.GroupStateMap.const_iterator* _Right)
    {
        if (!Module1.IsIteratorValid((NativeStd._Iterator_base_aux*)b) || !Module1.SameIterator((NativeStd._Iterator_base_aux*)b, (NativeStd._Iterator_base_aux*)_Right))
        {
            Module1._invalid_parameter_noinfo();
        }
        bool result = *(int*)((byte*)b + 4) == *(int*)((byte*)_Right + 4);
        return result;
    }

    /// <summary>
    /// Fills the pair: the 8-byte key goes at offset 0 and the 4-byte pointer value at offset 8.
    /// Returns b.
    /// </summary>
    internal static unsafe NativeStd.GroupStatePair* InitKeyValuePair(NativeStd.GroupStatePair* b, long* _Val1, _tagCamGroupStateNew** _Val2)
    {
        *(long*)b = *_Val1;
        *(int*)((byte*)b + 8) = (int)(*(uint*)_Val2);
        return b;
    }

    /// <summary>
    /// Builds c on the node held in the head's offset-0 link, which is where iteration over the set
    /// starts.
    /// </summary>
    internal static unsafe NativeStd.MessageSet.iterator* BeginSetIterator(NativeStd.MessageSet* b, NativeStd.MessageSet.iterator* c)
    {
        Module1.InitSetIterator(c, *Module1.GetSetRootLink(b), b);
        NativeStd.MessageSet.iterator* result = c;
        return result;
    }

    /// <summary>
    /// Builds c on the head node itself, read from offset 24; the head serves as the end position.
    /// </summary>
    internal static unsafe NativeStd.MessageSet.iterator* EndSetIterator(NativeStd.MessageSet* b, NativeStd.MessageSet.iterator* c)
    {
        Module1.InitSetIterator(c, *(NativeStd.MessageTreeBase._Node**)((byte*)b + 24), b);
        NativeStd.MessageSet.iterator* result = c;
        return result;
    }

    /// <summary>
    /// Resets the iterator through its const form, which detaches it and clears its node pointer.
    /// </summary>
    internal static unsafe NativeStd.MessageSet.iterator* ResetSetIterator(NativeStd.MessageSet.iterator* b)
    {
        Module1.ResetSetConstIterator((NativeStd.MessageSet.const_iterator*)b);
        return b;
    }

    /// <summary>
    /// Returns the value at the iterator's node after the checks done in GetSetConstIteratorValue.
    /// </summary>
    internal static unsafe NativeStd.MessageSetValue* GetSetIteratorValue(NativeStd.MessageSet.iterator* b)
    {
        NativeStd.MessageSetValue* result = Module1.GetSetConstIteratorValue((NativeStd.MessageSet.const_iterator*)b);
        return result;
    }

    /// <summary>
    /// Negates IsSetConstIteratorNotEqual. Since that method returns true when both iterators hold
    /// the same node, this one returns true when they differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSetIteratorNotEqual(NativeStd.MessageSet.const_iterator* b, NativeStd.MessageSet.const_iterator* _Right)
    {
        bool result = !Module1.IsSetConstIteratorNotEqual(b, _Right);
        return result;
    }

    /// <summary>
    /// ClearNodeC, ClearNodeE and ClearNodeG only reinterpret the pointer and pass it down a chain:
    /// C→H→K→N→Q, E→I→L→O→T and G→J→M→U. The clearing itself happens at the end of each chain.
    /// </summary>
    internal static unsafe void ClearNodeC(NativeStd.NodeContainerC* b)
    {
        Module1.ClearNodeH((NativeStd.NodeContainerH*)b);
    }

    internal static unsafe void ClearNodeE(NativeStd.NodeContainerE* b)
    {
        Module1.ClearNodeI((NativeStd.NodeContainerI*)b);
    }

    internal static unsafe void ClearNodeG(NativeStd.NodeContainerG* b)
    {
        Module1.ClearNodeJ((NativeStd.NodeContainerJ*)b);
    }

    internal static unsafe void ClearNodeH(NativeStd.NodeContainerH* b)
    {
        Module1.ClearNodeK((NativeStd.GroupStateTreeBase*)b);
    }

    internal static unsafe void ClearNodeI(NativeStd.NodeContainerI* b)
    {
        Module1.ClearNodeL((NativeStd.MessageTreeBase*)b);
    }

    internal static unsafe void ClearNodeJ(NativeStd.NodeContainerJ* b)
    {
        Module1.ClearNodeM((NativeStd.NodeContainerM*)b);
    }

    internal static unsafe void ClearNodeK(NativeStd.GroupStateTreeBase* b)
    {
        Module1.ClearNodeN((NativeStd.NodeContainerN*)b);
    }

    internal static unsafe void ClearNodeL(NativeStd.MessageTreeBase* b)
    {
        Module1.ClearNodeO((NativeStd.NodeContainerO*)b);
    }

    internal static unsafe void ClearNodeM(NativeStd.NodeContainerM* b)
    {
        Module1.ClearNodeU((NativeStd.NodeContainerU*)b);
    }

    internal static unsafe void ClearNodeN(NativeStd.NodeContainerN* b)
    {
        Module1.ClearNodeQ((NativeStd.NodeContainerQ*)b);
    }

    internal static unsafe void ClearNodeO(NativeStd.NodeContainerO* b)
    {
        Module1.ClearNodeT((NativeStd.NodeContainerT*)b);
    }

    /// <summary>
    /// The byte at offset 33 is the flag that marks the sentinel: it is zero for a real node, and
    /// InitMapHeader sets it to 1 on the head.
    /// </summary>
    internal static unsafe sbyte* GetNodeColorFlag(NativeStd.GroupStateTreeBase._Node* _Pnode)
    {
        sbyte* result = (sbyte*)((byte*)_Pnode + 33);
        return result;
    }

    /// <summary>
    /// The key is the first 8 bytes of the pair that starts at offset 16 of the node.
    /// </summary>
    internal static unsafe long* GetNodeKeyValue(NativeStd.GroupStateTreeBase._Node* _Pnode)
    {
        long* result = Module1.GetKeyValuePointer(Module1.GetNodeKeyPointer(_Pnode));
        return result;
    }

    /// <summary>
    /// Link at offset 0. On the head node this link holds the leftmost node.
    /// </summary>
    internal static unsafe NativeStd.GroupStateTreeBase._Node** GetNodeLeftLink3(NativeStd.GroupStateTreeBase._Node* _Pnode)
    {
        NativeStd.GroupStateTreeBase._Node** result = (NativeStd.GroupStateTreeBase._Node**)((void*)_Pnode);
        return result;
    }

    /// <summary>
    /// Link at offset 8. On the head node it holds the rightmost node.
    /// </summary>
    internal static unsafe NativeStd.GroupStateTreeBase._Node** GetNodeRightLink3(NativeStd.GroupStateTreeBase._Node* _Pnode)
    {
        NativeStd.GroupStateTreeBase._Node** result = (NativeStd.GroupStateTreeBase._Node**)((byte*)_Pnode + 8);
        return result;
    }

    /// <summary>
    /// Starts at the head's offset-0 link. For an empty map, InitMapHeader points that link at the
    /// head itself, so begin then equals the head.
    /// </summary>
    internal static unsafe NativeStd.GroupStateMap.iterator* BeginMapIterator(NativeStd.GroupStateMap* b, NativeStd.GroupStateMap.iterator* c)
    {
        Module1.InitMapIterator(c, *Module1.GetMapLeftmostLink(b), b);
        NativeStd.GroupStateMap.iterator* result = c;
        return result;
    }

    /// <summary>
    /// Positions c at LowerBoundMapNode's result: the first node whose key is not less than
    /// *_Keyval, or the head when there is none. This is not an exact-match search, so callers must
    /// compare the key themselves.
    /// </summary>
    internal static unsafe NativeStd.GroupStateMap.iterator* FindMapIterator(NativeStd.GroupStateMap* b, NativeStd.GroupStateMap.iterator* c, long* _Keyval)
    {
        Module1.InitMapIterator(c, Module1.LowerBoundMapNode(b, _Keyval), b);
        NativeStd.GroupStateMap.iterator* result = c;
        return result;
    }

    /// <summary>
    /// The head's offset-4 link holds the tree root; in an empty map it points back at the head.
    /// </summary>
    internal static unsafe NativeStd.GroupStateTreeBase._Node** GetMapRootLink(NativeStd.GroupStateMap* b)
    {
        NativeStd.GroupStateTreeBase._Node** result = Module1.GetNodeLeftPointer(*(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 24));
        return result;
    }

    /// <summary>
    /// The key is the first field of the pair, so the pair pointer is reused directly as a pointer
    /// to the 8-byte key.
    /// </summary>
    internal static unsafe long* GetKeyValuePointer(NativeStd.GroupStatePair* _Val)
    {
        long* result = (long*)_Val;
        return result;
    }

    internal static unsafe NativeStd.GroupStateAllocator* ReturnSelfAllocator(NativeStd.GroupStateAllocator* b)
    {
        return b;
    }

    /// <summary>
    /// Capacity in 16-byte AreaCost elements: the end of storage at offset 20 minus the first
    /// element at offset 12, shifted right by 4. A null first pointer means no storage and gives 0.
    /// Example: addresses 0x1000 and 0x1040 give 0x40 &gt;&gt; 4 = 4.
    /// </summary>
    internal static unsafe uint GetVectorCapacity(NativeStd.AreaCostVector* b)
    {
        int result;
        if (*(uint*)((byte*)b + 12) == 0u)
        {
            result = 0;
        }
        else
        {
            // Shifting right by 4 divides the byte distance by the 16-byte element size.
            long value = *(int*)((byte*)b + 20) - *(int*)((byte*)b + 12) >> 4;
            result = (int)value;
        }
        uint result2 = (uint)result;
        return result2;
    }

    /// <summary>
    /// Iterator on the first element, read from offset 12, and registered with this vector.
    /// </summary>
    internal static unsafe NativeStd.AreaCostIterator* BeginVectorIterator(NativeStd.AreaCostVector* b, NativeStd.AreaCostIterator* c)
    {
        Module1.InitAreaCostIterator(c, *(AreaCost**)((byte*)b + 12), (NativeStd._Container_base_aux*)b);
        NativeStd.AreaCostIterator* result = c;
        return result;
    }

    /// <summary>
    /// Iterator on the end of the used range, read from offset 16.
    /// </summary>
    internal static unsafe NativeStd.AreaCostIterator* EndVectorIterator(NativeStd.AreaCostVector* b, NativeStd.AreaCostIterator* c)
    {
        Module1.InitAreaCostIterator(c, *(AreaCost**)((byte*)b + 16), (NativeStd._Container_base_aux*)b);
        NativeStd.AreaCostIterator* result = c;
        return result;
    }

    /// <summary>
    /// Element count is (offset 16 minus offset 12) &gt;&gt; 4. There is no null test here, but an
    /// empty vector with both pointers null still gives 0.
    /// </summary>
    internal static unsafe uint GetVectorSize(NativeStd.AreaCostVector* b)
    {
        uint result = (uint)(*(int*)((byte*)b + 16) - *(int*)((byte*)b + 12) >> 4);
        return result;
    }

    /// <summary>
    /// Copies *_Val into _Count slots of raw storage starting at _Ptr, using the allocator at
    /// offset 8, and returns the address just past the last copy. Example: _Count = 3 returns _Ptr
    /// plus 48 bytes.
    /// </summary>
    internal static unsafe AreaCost* UninitializedFillAreaCost(NativeStd.AreaCostVector* b, AreaCost* _Ptr, uint _Count, AreaCost* _Val)
    {
        Module1.FillAreaCosts(_Ptr, _Count, _Val, (NativeStd.AreaCostAllocator*)((byte*)b + 8));
        AreaCost* result = (AreaCost*)((byte*)_Ptr + (int)(_Count * 16u));
        return result;
    }

    /// <summary>
    /// Builds c on the node pointer stored at offset 20 of the list.
    /// </summary>
    internal static unsafe NativeStd.ContentList.ContentIterator* BeginListIterator(NativeStd.ContentList* b, NativeStd.ContentList.ContentIterator* c)
    {
        Module1.InitContentIterator(c, *(NativeStd.ContentList._Node**)((byte*)b + 20), b);
        NativeStd.ContentList.ContentIterator* result = c;
        return result;
    }

    internal static unsafe NativeStd.DataAllocator* ReturnSelfAllocatorD(NativeStd.DataAllocator* b)
    {
        return b;
    }

    /// <summary>
    /// Assignment between these allocators copies nothing and returns b; the ListAllocator,
    /// FieldAllocator and GroupStateAllocator overloads below do the same.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.DataAllocator* op_Assign(NativeStd.DataAllocator* b, NativeStd.DataAllocator* c)
    {
        return b;
    }

    internal static unsafe NativeStd.ListAllocator* ReturnSelfQs(NativeStd.ListAllocator* b)
    {
        return b;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.ListAllocator* op_Assign(NativeStd.ListAllocator* b, NativeStd.ListAllocator* c)
    {
        return b;
    }

    /// <summary>
    /// Delegates to the const-iterator initialiser and returns b as the non-const iterator.
    /// </summary>
    internal static unsafe NativeStd.GroupStateMap.iterator* InitMapIterator(NativeStd.GroupStateMap.iterator* b, NativeStd.GroupStateTreeBase._Node* _Pnode, NativeStd.GroupStateMap* _Plist)
    {
        Module1.InitMapConstIterator((NativeStd.GroupStateMap.const_iterator*)b, _Pnode, _Plist);
        return b;
    }

    internal static unsafe NativeStd.GroupStatePair* GetMapIteratorValue2(NativeStd.GroupStateMap.iterator* b)
    {
        NativeStd.GroupStatePair* result = Module1.GetMapConstIteratorValue((NativeStd.GroupStateMap.const_iterator*)b);
        return result;
    }

    /// <summary>
    /// Advances through the const iterator and returns b for chaining.
    /// </summary>
    internal static unsafe NativeStd.GroupStateMap.iterator* IncrementMapIterator2(NativeStd.GroupStateMap.iterator* b)
    {
        Module1.IncrementMapConstIterator((NativeStd.GroupStateMap.const_iterator*)b);
        NativeStd.GroupStateMap.iterator* result = b;
        return result;
    }

    /// <summary>
    /// Returns the node pointer stored at offset 4 of the iterator.
    /// </summary>
    internal static unsafe NativeStd.GroupStateTreeBase._Node* GetConstIteratorNode3(NativeStd.GroupStateMap.const_iterator* b)
    {
        NativeStd.GroupStateTreeBase._Node* result = *(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 4);
        return result;
    }

    /// <summary>
    /// Set nodes keep their flag byte at offset 69.
    /// </summary>
    internal static unsafe sbyte* GetSetNodeColorFlag(NativeStd.MessageTreeBase._Node* _Pnode)
    {
        sbyte* result = (sbyte*)((byte*)_Pnode + 69);
        return result;
    }

    /// <summary>
    /// Returns the node's value address, reinterpreted as an ErrorMessage pointer.
    /// </summary>
    internal static unsafe NativeStd.ErrorMessage* GetSetNodeValue(NativeStd.MessageTreeBase._Node* _Pnode)
    {
        NativeStd.ErrorMessage* result = Module1.GetSetValuePointer(Module1.GetSetNodeValueAddress(_Pnode));
        return result;
    }

    internal static unsafe NativeStd.MessageTreeBase._Node** GetSetNodeLeftLink2(NativeStd.MessageTreeBase._Node* _Pnode)
    {
        NativeStd.MessageTreeBase._Node** result = (NativeStd.MessageTreeBase._Node**)((void*)_Pnode);
        return result;
    }

    internal static unsafe NativeStd.MessageTreeBase._Node** GetSetNodeRightLink2(NativeStd.MessageTreeBase._Node* _Pnode)
    {
        NativeStd.MessageTreeBase._Node** result = (NativeStd.MessageTreeBase._Node**)((byte*)_Pnode + 8);
        return result;
    }

    /// <summary>
    /// Returns the head's offset-0 link; BeginSetIterator starts from the node it holds.
    /// </summary>
    internal static unsafe NativeStd.MessageTreeBase._Node** GetSetRootLink(NativeStd.MessageSet* b)
    {
        NativeStd.MessageTreeBase._Node** result = Module1.GetSetNodeLeftLink2(*(NativeStd.MessageTreeBase._Node**)((byte*)b + 24));
        return result;
    }

    /// <summary>
    /// Returns the head node's parent link, obtained through GetSetNodeParentLink.
    /// </summary>
    internal static unsafe NativeStd.MessageTreeBase._Node** GetSetHeadLink(NativeStd.MessageSet* b)
    {
        NativeStd.MessageTreeBase._Node** result = Module1.GetSetNodeParentLink(*(NativeStd.MessageTreeBase._Node**)((byte*)b + 24));
        return result;
    }

    internal static unsafe NativeStd.ErrorMessage* GetSetValuePointer(NativeStd.MessageSetValue* _Val)
    {
        NativeStd.ErrorMessage* result = (NativeStd.ErrorMessage*)((void*)_Val);
        return result;
    }

    internal static unsafe NativeStd.StateAllocator* ReturnSelfStateAllocator(NativeStd.StateAllocator* b)
    {
        return b;
    }

    internal static unsafe NativeStd.MessageSet.iterator* InitSetIterator(NativeStd.MessageSet.iterator* b, NativeStd.MessageTreeBase._Node* _Pnode, NativeStd.MessageSet* _Plist)
    {
        Module1.InitSetConstIterator((NativeStd.MessageSet.const_iterator*)b, _Pnode, _Plist);
        return b;
    }

    internal static unsafe NativeStd.MessageSet.iterator* DecrementSetIterator(NativeStd.MessageSet.iterator* b)
    {
        Module1.DecrementSetConstIterator((NativeStd.MessageSet.const_iterator*)b);
        NativeStd.MessageSet.iterator* result = b;
        return result;
    }

    internal static unsafe NativeStd.MessageSet.iterator* IncrementSetIterator(NativeStd.MessageSet.iterator* b)
    {
        Module1.IncrementSetConstIterator((NativeStd.MessageSet.const_iterator*)b);
        NativeStd.MessageSet.iterator* result = b;
        return result;
    }

    /// <summary>
    /// Detaches the iterator from its container via ResetIteratorBase, then zeroes its node pointer
    /// so it refers to no node.
    /// </summary>
    internal static unsafe NativeStd.MessageSet.const_iterator* ResetSetConstIterator(NativeStd.MessageSet.const_iterator* b)
    {
        Module1.ResetIteratorBase((NativeStd.IteratorBase*)b);
        *(int*)((byte*)b + 4) = 0;
        return b;
    }

    /// <summary>
    /// Returns the current node's value address after two checks: the iterator must be valid, and
    /// its node must not be the container's head at offset 24, which stands for the end and holds
    /// no value.
    /// </summary>
    internal static unsafe NativeStd.MessageSetValue* GetSetConstIteratorValue(NativeStd.MessageSet.const_iterator* b)
    {
        if (!Module1.IsIteratorValid((NativeStd._Iterator_base_aux*)b))
        {
            Module1._invalid_parameter_noinfo();
        }
        if (*(uint*)((byte*)b + 4) == (uint)(*(int*)((byte*)Module1.GetIteratorContainer((NativeStd._Iterator_base_aux*)b) + 24)))
        {
            Module1._invalid_parameter_noinfo();
        }
        NativeStd.MessageSetValue* result = Module1.GetSetNodeValueAddress(*(NativeStd.MessageTreeBase._Node**)((byte*)b + 4));
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSetConstIteratorNotEqual(NativeStd.MessageSet.const_iterator* b, NativeStd.MessageSet.const_iterator* _Right)
    {
        if (!Module1.IsIteratorValid((NativeStd._Iterator_base_aux*)b) || !Module1.SameIterator((NativeStd._Iterator_base_aux*)b, (NativeStd._Iterator_base_aux*)_Right))
        {
            Module1._invalid_parameter_noinfo();
        }
        // Equality is decided only by the node pointer at offset 4; the container check above
        // covers the rest.
        bool result = *(int*)((byte*)b + 4) == *(int*)((byte*)_Right + 4);
        return result;
    }

    internal static unsafe NativeStd.MessageTreeBase._Node* GetSetConstIteratorNode(NativeStd.MessageSet.const_iterator* b)
    {
        NativeStd.MessageTreeBase._Node* result = *(NativeStd.MessageTreeBase._Node**)((byte*)b + 4);
        return result;
    }

    /// <summary>
    /// Builds c on the node pointer stored at offset 20 of the path map.
    /// </summary>
    internal static unsafe NativeStd.PathMap.PathMapIterator* BeginIjIterator(NativeStd.PathMap* b, NativeStd.PathMap.PathMapIterator* c)
    {
        Module1.InitPathMapIterator(c, *(NativeStd.PathMap._Node**)((byte*)b + 20), b);
        NativeStd.PathMap.PathMapIterator* result = c;
        return result;
    }

    internal static unsafe NativeStd.FieldAllocator* ReturnSelfAllocatorF(NativeStd.FieldAllocator* b)
    {
        return b;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.FieldAllocator* op_Assign(NativeStd.FieldAllocator* b, NativeStd.FieldAllocator* c)
    {
        return b;
    }

    /// <summary>
    /// Clears the iterator base through ResetIteratorBaseAux and ClearIteratorBase, returning b at
    /// each level for chaining.
    /// </summary>
    internal static unsafe NativeStd.IteratorBase* ResetIteratorBase(NativeStd.IteratorBase* b)
    {
        Module1.ResetIteratorBaseAux((NativeStd.IteratorBaseAux*)b);
        return b;
    }

    internal static unsafe NativeStd.IteratorBaseAux* ResetIteratorBaseAux(NativeStd.IteratorBaseAux* b)
    {
        Module1.ClearIteratorBase((NativeStd._Iterator_base_aux*)b);
        return b;
    }

    /// <summary>
    /// Returns the byte at offset 32, just before the flag byte at offset 33.
    /// </summary>
    internal static unsafe sbyte* GetNodeValueBytes(NativeStd.GroupStateTreeBase._Node* _Pnode)
    {
        sbyte* result = (sbyte*)((byte*)_Pnode + 32);
        return result;
    }

    /// <summary>
    /// Link at offset 4. The rotations below use it as the parent link, and on the head it holds
    /// the root.
    /// </summary>
    internal static unsafe NativeStd.GroupStateTreeBase._Node** GetNodeLeftPointer(NativeStd.GroupStateTreeBase._Node* _Pnode)
    {
        NativeStd.GroupStateTreeBase._Node** result = (NativeStd.GroupStateTreeBase._Node**)((byte*)_Pnode + 4);
        return result;
    }

    /// <summary>
    /// The key/value pair starts 16 bytes into the node.
    /// </summary>
    internal static unsafe NativeStd.GroupStatePair* GetNodeKeyPointer(NativeStd.GroupStateTreeBase._Node* _Pnode)
    {
        NativeStd.GroupStatePair* result = (NativeStd.GroupStatePair*)((byte*)_Pnode + 16);
        return result;
    }

    internal static unsafe uint GetMapSize(NativeStd.GroupStateMap* b)
    {
        // The element count is kept in the allocator part at offset 20 and read by GetStoredCount.
        uint result = Module1.GetStoredCount((NativeStd.GroupStateAllocator*)((byte*)b + 20));
        return result;
    }

    /// <summary>
    /// Sets up an empty map. It allocates the head node, marks it with flag 1, points the head's
    /// root, leftmost and rightmost links back at the head itself, and zeroes the count at offset
    /// 28. The head pointer must be stored at offset 24 first, because every link getter used
    /// afterwards reads it from there.
    /// </summary>
    internal static unsafe void InitMapHeader(NativeStd.GroupStateMap* b)
    {
        *(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 24) = Module1.AllocateMapHead(b);
        *Module1.GetNodeColorFlag(*(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 24)) = 1;
        *Module1.GetMapRootLink(b) = *(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 24);
        *Module1.GetMapLeftmostLink(b) = *(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 24);
        *Module1.GetMapRightmostLink(b) = *(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 24);
        *(int*)((byte*)b + 28) = 0;
    }

    /// <summary>
    /// Lower-bound descent from the root. The candidate starts as the head; whenever a node's key
    /// is not less than the search key, that node becomes the candidate and the walk goes left,
    /// otherwise it goes right. The walk ends on reaching a flagged node. Example with keys 10, 20
    /// and 30: searching for 15 or 20 returns the node for 20, and searching for 35 returns the
    /// head.
    /// </summary>
    internal static unsafe NativeStd.GroupStateTreeBase._Node* LowerBoundMapNode(NativeStd.GroupStateMap* b, long* _Keyval)
    {
        NativeStd.GroupStateTreeBase._Node* ptr = *Module1.GetMapRootLink(b);
        NativeStd.GroupStateTreeBase._Node* ptr2 = *(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 24);
        while (*Module1.GetNodeColorFlag(ptr) == 0)
        {
            // IsLessLong uses the comparer stored at offset 8 of the map.
            if (Module1.IsLessLong((NativeStd.KeyComparer*)((byte*)b + 8), Module1.GetNodeKeyValue(ptr), _Keyval))
            {
                ptr = *Module1.GetNodeRightLink3(ptr);
            }
            else
            {
                // This node is the best candidate so far; smaller qualifying keys can only lie in
                // its left subtree.
                ptr2 = ptr;
                ptr = *Module1.GetNodeLeftLink3(ptr);
            }
        }
        NativeStd.GroupStateTreeBase._Node* result = ptr2;
        return result;
    }

    internal static unsafe NativeStd.GroupStateTreeBase._Node** GetMapLeftmostLink(NativeStd.GroupStateMap* b)
    {
        NativeStd.GroupStateTreeBase._Node** result = Module1.GetNodeLeftLink3(*(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 24));
        return result;
    }

    /// <summary>
    /// Left rotation around _Wherenode: its right child ptr moves up into its place, and _Wherenode
    /// becomes ptr's left child. ptr's old left subtree is reattached as _Wherenode's right
    /// subtree. Key order is kept; only the links change.
    /// </summary>
    internal static unsafe void RotateMapLeft(NativeStd.GroupStateMap* b, NativeStd.GroupStateTreeBase._Node* _Wherenode)
    {
        NativeStd.GroupStateTreeBase._Node* ptr = *Module1.GetNodeRightLink3(_Wherenode);
        *Module1.GetNodeRightLink3(_Wherenode) = *Module1.GetNodeLeftLink3(ptr);
        // The moved subtree's parent link is updated only when it is a real node, so the shared
        // sentinel's links are not overwritten.
        if (*Module1.GetNodeColorFlag(*Module1.GetNodeLeftLink3(ptr)) == 0)
        {
            *Module1.GetNodeLeftPointer(*Module1.GetNodeLeftLink3(ptr)) = _Wherenode;
        }
        *Module1.GetNodeLeftPointer(ptr) = *Module1.GetNodeLeftPointer(_Wherenode);
        // Hooks ptr into the slot _Wherenode held, which is either the root link or the parent's
        // left or right link.
        if (_Wherenode == *Module1.GetMapRootLink(b))
        {
            *Module1.GetMapRootLink(b) = ptr;
        }
        else if (_Wherenode == *Module1.GetNodeLeftLink3(*Module1.GetNodeLeftPointer(_Wherenode)))
        {
            *Module1.GetNodeLeftLink3(*Module1.GetNodeLeftPointer(_Wherenode)) = ptr;
        }
        else
        {
            *Module1.GetNodeRightLink3(*Module1.GetNodeLeftPointer(_Wherenode)) = ptr;
        }
        *Module1.GetNodeLeftLink3(ptr) = _Wherenode;
        *Module1.GetNodeLeftPointer(_Wherenode) = ptr;
    }

    internal static unsafe NativeStd.GroupStateTreeBase._Node** GetMapRightmostLink(NativeStd.GroupStateMap* b)
    {
        NativeStd.GroupStateTreeBase._Node** result = Module1.GetNodeRightLink3(*(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 24));
        return result;
    }

    /// <summary>
    /// Mirror of RotateMapLeft: the left child moves up, _Wherenode becomes its right child, and
    /// the child's old right subtree becomes _Wherenode's left subtree.
    /// </summary>
    internal static unsafe void RotateMapRight(NativeStd.GroupStateMap* b, NativeStd.GroupStateTreeBase._Node* _Wherenode)
    {
        NativeStd.GroupStateTreeBase._Node* ptr = *Module1.GetNodeLeftLink3(_Wherenode);
        *Module1.GetNodeLeftLink3(_Wherenode) = *Module1.GetNodeRightLink3(ptr);
        // Same sentinel guard as in RotateMapLeft.
        if (*Module1.GetNodeColorFlag(*Module1.GetNodeRightLink3(ptr)) == 0)
        {
            *Module1.GetNodeLeftPointer(*Module1.GetNodeRightLink3(ptr)) = _Wherenode;
        }
        *Module1.GetNodeLeftPointer(ptr) = *Module1.GetNodeLeftPointer(_Wherenode);
        if (_Wherenode == *Module1.GetMapRootLink(b))
        {
            *Module1.GetMapRootLink(b) = ptr;
        }
        else if (_Wherenode == *Module1.GetNodeRightLink3(*Module1.GetNodeLeftPointer(_Wherenode)))
        {
            *Module1.GetNodeRightLink3(*Module1.GetNodeLeftPointer(_Wherenode)) = ptr;
        }
        else
        {
            *Module1.GetNodeLeftLink3(*Module1.GetNodeLeftPointer(_Wherenode)) = ptr;
        }
        *Module1.GetNodeRightLink3(ptr) = _Wherenode;
        *Module1.GetNodeLeftPointer(_Wherenode) = ptr;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeStd.GroupStateAllocator* op_Assign(NativeStd.GroupStateAllocator* b, NativeStd.GroupStateAllocator* c)
    {
        return b;
    }

    /// <summary>
    /// Deletes the single node. The count argument is not used, and b is not read.
    /// </summary>
    internal static unsafe void DeallocateMapNode(NativeStd.MapNodeAllocator* b, NativeStd.GroupStateTreeBase._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static unsafe void ReleaseMapNodeRefs(NativeStd.MapNodeRefAllocator* b, NativeStd.GroupStateTreeBase._Node** _Ptr)
    {
        Module1.ReleaseMapNodePointer(_Ptr);
    }

    /// <summary>
    /// Destroys the AreaCost elements from _First up to _Last using the allocator at offset 8.
    /// </summary>
    internal static unsafe void DestroyAreaCostRange(NativeStd.AreaCostVector* b, AreaCost* _First, AreaCost* _Last)
    {
        Module1.DestroyAreaCosts(_First, _Last, (NativeStd.AreaCostAllocator*)((byte*)b + 8));
    }

    /// <summary>
    /// Allocates _Count path nodes with a null hint; b is not read.
    /// </summary>
    internal static unsafe NativeStd.PathNodeBase._Node* AllocatePjNodes(NativeStd.PathNodeAllocator* b, uint _Count)
    {
        NativeStd.PathNodeBase._Node* result = Module1.AllocatePathNodes(_Count, null);
        return result;
    }

    internal static unsafe void AssignPjNodePointer(NativeStd.PathNodePointerAllocator* b, NativeStd.PathNodeBase._Node** _Ptr, NativeStd.PathNodeBase._Node** _Val)
    {
        Module1.WritePathNodePointer(_Ptr, _Val);
    }

    /// <summary>
    /// Resets the base, stores the node pointer at offset 4, then attaches the iterator to _Plist.
    /// A null _Plist is reported through _invalid_parameter_noinfo, and the node pointer has
    /// already been written by that point.
    /// </summary>
    internal static unsafe NativeStd.GroupStateMap.const_iterator* InitMapConstIterator(NativeStd.GroupStateMap.const_iterator* b, NativeStd.GroupStateTreeBase._Node* _Pnode, NativeStd.GroupStateMap* _Plist)
    {
        Module1.ResetMapIteratorBase((NativeStd.MapIteratorBase*)b);
        *(NativeStd.GroupStateTreeBase._Node**)((byte*)b + 4) = _Pnode;
        if (_Plist == null)
        {
            Module1._invalid_parameter_noinfo();
        }
        Module1.SetIteratorContainer((NativeStd._Iterator_base_aux*)b, (NativeStd._Container_base_aux*)_Plist);
        return b;
    }
}
