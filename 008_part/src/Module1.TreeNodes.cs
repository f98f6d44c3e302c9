/*
 * Static helpers that work on native containers and window objects through raw pointers at fixed
 * byte offsets. There are three container kinds: a binary tree whose nodes are told apart by a
 * marker or nil byte, a task list, and a cookie list with a head node. Iterators keep their
 * position at byte 4 and are bound to a container through SetIteratorContainer. Each step,
 * dereference or comparison first calls IsIteratorValid and sends misuse to
 * _invalid_parameter_noinfo. The rest are thin wrappers over window, drawing, module-loading and
 * JSON-number calls, and the JSON readers share one return convention.
 */
using System;
using System.Runtime.InteropServices;

unsafe internal partial class Module1
{
    /// <summary>
    /// The set container holds its head node pointer at byte 24. The head is read again on every
    /// call, so the slot returned always belongs to whichever head is stored at that moment.
    /// </summary>
    internal static global::NativeStd.SetNodeBase._Node** GetRootLeftLink(global::NativeStd.SetContainer* self)
    {
        var result = GetSetNodeLeftLink((*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 24)));
        return result;
    }

    /// <summary>
    /// Reaches the head's slot through GetSetNodeParentLink. RotateLeft and EraseSubtree use that
    /// accessor as a node's second child link.
    /// </summary>
    internal static global::NativeStd.SetNodeBase._Node** GetRootRightLink(global::NativeStd.SetContainer* self)
    {
        var result = GetSetNodeParentLink((*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 24)));
        return result;
    }

    /// <summary>
    /// Reaches the head's slot through GetSetNodeRightLink, which the rotations use as each node's
    /// parent link. RotateLeft and RotateRight compare a node with the pointer in this slot to
    /// detect the root, and they store the pivot here when the root changes.
    /// </summary>
    internal static global::NativeStd.SetNodeBase._Node** GetRootParentLink(global::NativeStd.SetContainer* self)
    {
        var result = GetSetNodeRightLink((*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 24)));
        return result;
    }

    /// <summary>
    /// The task pointer is kept at byte 8 of the list node. The returned address points into the
    /// node itself and is only usable while that node exists.
    /// </summary>
    internal static global::_tagBatchProcessTask** GetValuePointer(global::NativeStd.ListNodeBase2._Node* _Pnode)
    {
        var value = (global::_tagBatchProcessTask**)((byte*)_Pnode + 8);
        return value;
    }

    /// <summary>
    /// Passes the part at byte 16 of the list container. GetMaxAllocationCount never reads it and
    /// returns a constant.
    /// </summary>
    internal static global::System.UInt32 GetMaxSize(global::NativeStd.ListContainer* self)
    {
        var result = GetMaxAllocationCount((global::NativeStd.HeaderA*)((byte*)self + 16));
        return result;
    }

    /// <summary>
    /// self is never read. The work is placing the value behind _Val into the slot _Ptr through
    /// AllocateTaskSlot.
    /// </summary>
    internal static void AssignTask(global::NativeStd.HeaderA* self, global::_tagBatchProcessTask** _Ptr, global::_tagBatchProcessTask** _Val)
    {
        AllocateTaskSlot(_Ptr, _Val);
    }

    /// <summary>
    /// Moves a tree iterator by one node. A nonzero byte from GetNodeColor marks a marker node and
    /// zero marks a real node. From a marker it moves through the right link. Otherwise it descends
    /// into the unmarked left subtree and then along right links via FindSuccessorLeft, or climbs
    /// while it is its parent's left child.
    /// </summary>
    internal static void IncrementIterator(global::NativeStd.FlagMap.const_iterator* self)
    {
        // Validity comes first because every later branch dereferences the node stored at byte 4.
        if (!IsIteratorValid((global::NativeStd._Iterator_base_aux*)self))
            _invalid_parameter_noinfo();
        // Case one: the iterator sits on a marker node. It moves through that node's right link,
        // and the step is rejected if it lands on another marker.
        if (*GetNodeColor((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4))) != 0)
        {
            (*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)) = (*(global::NativeStd.TreeNodeBase._Node**)GetNodeRightLink((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4))));
            // A marker reached straight after following a marker's right link gives no position to
            // land on.
            if (*GetNodeColor((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4))) != 0)
                _invalid_parameter_noinfo();
        }
        else if (*GetNodeColor((*(global::NativeStd.TreeNodeBase._Node**)GetNodeLeftLink((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4))))) == 0)
        {
            (*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)) = FindSuccessorLeft((*(global::NativeStd.TreeNodeBase._Node**)GetNodeLeftLink((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)))));
        }
        else
        {
            // Case three: the left link leads to a marker. Example: X is the left child of P, and
            // P is the right child of G. The loop moves to P, then stops because P is not G's left
            // child, and the iterator lands on G.
            global::NativeStd.TreeNodeBase._Node* parent;
            while (true)
            {
                parent = (*(global::NativeStd.TreeNodeBase._Node**)GetNodeParentLink((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4))));
                // The loop ends at the first ancestor reached from its right side, or at a marked
                // parent.
                if (*GetNodeColor(parent) != 0 || (*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)) != (*(global::NativeStd.TreeNodeBase._Node**)GetNodeLeftLink(parent)))
                {
                    break;
                }

                (*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)) = parent;
            }

            // The loop only ever assigns unmarked parents, so the iterator normally moves to the
            // parent found by the climb. That parent is a marker when the climb runs out of
            // unmarked ancestors.
            if (*GetNodeColor((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4))) != 0)
                _invalid_parameter_noinfo();
            else
                (*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)) = parent;
        }
    }

    /// <summary>
    /// Mirror of IncrementIterator. Starting on a marker is rejected outright. If the right link
    /// leads to an unmarked node, it goes there and then follows left links via
    /// FindPredecessorRight. Otherwise it climbs while the current node is its parent's right
    /// child. No check follows the climb, so the iterator can end on a marker.
    /// </summary>
    internal static void DecrementIterator(global::NativeStd.FlagMap.const_iterator* self)
    {
        if (!IsIteratorValid((global::NativeStd._Iterator_base_aux*)self))
            _invalid_parameter_noinfo();
        if (*GetNodeColor((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4))) != 0)
            _invalid_parameter_noinfo();
        else if (*GetNodeColor((*(global::NativeStd.TreeNodeBase._Node**)GetNodeRightLink((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4))))) == 0)
        {
            (*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)) = FindPredecessorRight((*(global::NativeStd.TreeNodeBase._Node**)GetNodeRightLink((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)))));
        }
        else
        {
            // Example: X is the right child of P, and P is the left child of G. The loop moves to
            // P, then stops because P is not G's right child, and the iterator lands on G.
            global::NativeStd.TreeNodeBase._Node* parent;
            while (true)
            {
                parent = (*(global::NativeStd.TreeNodeBase._Node**)GetNodeParentLink((*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4))));
                if (*GetNodeColor(parent) != 0 || (*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)) != (*(global::NativeStd.TreeNodeBase._Node**)GetNodeRightLink(parent)))
                {
                    break;
                }

                (*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)) = parent;
            }

            (*(global::NativeStd.TreeNodeBase._Node**)((byte*)self + 4)) = parent;
        }
    }

    /// <summary>
    /// Builds a task-list iterator. The base part is cleared through ResetBase, the node goes to
    /// byte 4 and the container is attached. A null container is reported only after the node
    /// pointer has already been stored.
    /// </summary>
    internal static global::NativeStd.ListContainer.ListConstIterator* ConstructIteratorAt(global::NativeStd.ListContainer.ListConstIterator* self, global::NativeStd.ListNodeBase2._Node* _Pnode, global::NativeStd.ListContainer* _Plist)
    {
        ResetBase((global::NativeStd.ListIteratorBase*)self);
        (*(global::NativeStd.ListNodeBase2._Node**)((byte*)self + 4)) = _Pnode;
        if (_Plist == default)
            _invalid_parameter_noinfo();
        SetIteratorContainer((global::NativeStd._Iterator_base_aux*)self, (global::NativeStd._Container_base_aux*)_Plist);

        return self;
    }

    /// <summary>
    /// Moves forward by following the node's GetListLeftLink slot. The node at byte 20 of the
    /// iterator's container is the end position, and stepping from there is rejected.
    /// </summary>
    internal static global::NativeStd.ListContainer.ListConstIterator* MoveNextIterator(global::NativeStd.ListContainer.ListConstIterator* self)
    {
        if (!IsIteratorValid((global::NativeStd._Iterator_base_aux*)self))
            _invalid_parameter_noinfo();
        if ((*(global::NativeStd.ListNodeBase2._Node**)((byte*)self + 4)) == (*(global::NativeStd.ListNodeBase2._Node**)((byte*)GetIteratorContainer((global::NativeStd._Iterator_base_aux*)self) + 20)))
            _invalid_parameter_noinfo();
        (*(global::NativeStd.ListNodeBase2._Node**)((byte*)self + 4)) = (*(global::NativeStd.ListNodeBase2._Node**)GetListLeftLink((*(global::NativeStd.ListNodeBase2._Node**)((byte*)self + 4))));
        return self;
    }

    /// <summary>
    /// The mutable and const set iterators are built the same way, so construction is handed to
    /// ConstructConstIterator through a pointer cast.
    /// </summary>
    internal static global::NativeStd.SetContainer.iterator* ConstructIteratorFromNode(global::NativeStd.SetContainer.iterator* self, global::NativeStd.SetNodeBase._Node* _Pnode, global::NativeStd.SetContainer* _Plist)
    {
        ConstructConstIterator((global::NativeStd.SetContainer.const_iterator*)self, _Pnode, _Plist);
        return self;
    }

    /// <summary>
    /// Comparing is allowed only when self passes IsIteratorValid and SameIterator accepts the
    /// pair. Equality then depends only on the node pointers at byte 4.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static global::System.Boolean IteratorEquals(global::NativeStd.SetContainer.const_iterator* self, global::NativeStd.SetContainer.const_iterator* _Right)
    {
        if (!IsIteratorValid((global::NativeStd._Iterator_base_aux*)self) || !SameIterator((global::NativeStd._Iterator_base_aux*)self, (global::NativeStd._Iterator_base_aux*)_Right))
            _invalid_parameter_noinfo();
        return (*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4)) == (*(global::NativeStd.SetNodeBase._Node**)((byte*)_Right + 4));
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static global::System.Boolean IteratorNotEquals(global::NativeStd.SetContainer.const_iterator* self, global::NativeStd.SetContainer.const_iterator* _Right) => !IteratorEquals(self, _Right);

    /// <summary>
    /// ResetBase, ResetAuxBase and ClearIteratorBase form a chain. Each layer returns its own self
    /// so constructors can keep using it, and only ClearIteratorBase changes state.
    /// </summary>
    internal static global::NativeStd.ListIteratorBase* ResetBase(global::NativeStd.ListIteratorBase* self)
    {
        ResetAuxBase((global::NativeStd.ListIteratorAuxBase*)self);
        return self;
    }

    internal static global::NativeStd.ListIteratorAuxBase* ResetAuxBase(global::NativeStd.ListIteratorAuxBase* self)
    {
        ClearIteratorBase((global::NativeStd._Iterator_base_aux*)self);
        return self;
    }

    /// <summary>
    /// Follows right links while the node they lead to is unmarked and returns the last unmarked
    /// node. _Pnode itself is not checked, and IncrementIterator calls this only after testing it.
    /// Example: right links run A→B→C and C's right link leads to a marker, so the result is C.
    /// </summary>
    internal static global::NativeStd.TreeNodeBase._Node* FindSuccessorLeft(global::NativeStd.TreeNodeBase._Node* _Pnode)
    {
        while (*GetNodeColor((*(global::NativeStd.TreeNodeBase._Node**)GetNodeRightLink(_Pnode))) == 0)
            _Pnode = (*(global::NativeStd.TreeNodeBase._Node**)GetNodeRightLink(_Pnode));

        global::NativeStd.TreeNodeBase._Node* node = _Pnode;
        return node;
    }

    /// <summary>
    /// Mirror of FindSuccessorLeft along left links. DecrementIterator tests the start node before
    /// calling it.
    /// </summary>
    internal static global::NativeStd.TreeNodeBase._Node* FindPredecessorRight(global::NativeStd.TreeNodeBase._Node* _Pnode)
    {
        while (*GetNodeColor((*(global::NativeStd.TreeNodeBase._Node**)GetNodeLeftLink(_Pnode))) == 0)
            _Pnode = (*(global::NativeStd.TreeNodeBase._Node**)GetNodeLeftLink(_Pnode));

        global::NativeStd.TreeNodeBase._Node* node = _Pnode;
        return node;
    }

    /// <summary>
    /// The deallocator in self is never read. The link value is placed through AllocateNodeSlot.
    /// </summary>
    internal static void AssignNodeLink(global::NativeStd.TreeDeallocator* self, global::NativeStd.TreeNodeBase._Node** _Ptr, global::NativeStd.TreeNodeBase._Node** _Val)
    {
        AllocateNodeSlot(_Ptr, _Val);
    }

    /// <summary>
    /// Returns the byte at offset 20 of a set node as a pointer, so callers can read or rewrite it
    /// in place.
    /// </summary>
    internal static global::System.SByte* GetColorPointer(global::NativeStd.SetNodeBase._Node* _Pnode)
    {
        var color = (global::System.SByte*)((byte*)_Pnode + 20);
        return color;
    }

    /// <summary>
    /// Frees a whole subtree. It recurses into the second child (GetSetNodeParentLink) and loops
    /// down the first child (GetSetNodeLeftLink), so recursion depth grows only with chains of
    /// second-child links. Nodes flagged by GetSetNodeIsNil stop the walk and are never freed.
    /// </summary>
    internal static void EraseSubtree(global::NativeStd.SetContainer* self, global::NativeStd.SetNodeBase._Node* _Rootnode)
    {
        global::NativeStd.SetNodeBase._Node* node = _Rootnode;
        while (*GetSetNodeIsNil(node) == 0)
        {
            // The second-child subtree is freed before this node, while the node's links can still
            // be read.
            EraseSubtree(self, (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(node)));
            // The next node is saved before the release below, because the current node's memory
            // is handed back two lines later.
            node = (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(node));
            // DeallocateNode ends in DeallocateGsNode, which has an empty body. The memory goes
            // back through DeleteSetNode, using the allocator at byte 12 and a count of 1.
            DeallocateNode((global::NativeStd.SetAllocator*)((byte*)self + 12), _Rootnode);
            DeleteSetNode((global::NativeStd.SetAllocator*)((byte*)self + 12), _Rootnode, 1u);
            _Rootnode = node;
        }
    }

    /// <summary>
    /// Rotation in which the second child becomes the parent. By use, GetSetNodeLeftLink is the
    /// first child, GetSetNodeParentLink the second child and GetSetNodeRightLink the parent.
    /// Example: W's second child is P, and P's first child is B. Afterwards P.first is W, W.second
    /// is B, B.parent is W, W.parent is P, and P takes W's old parent. The pivot must be a real
    /// node because its links are written unconditionally.
    /// </summary>
    internal static void RotateLeft(global::NativeStd.SetContainer* self, global::NativeStd.SetNodeBase._Node* _Wherenode)
    {
        global::NativeStd.SetNodeBase._Node* pivot = *(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(_Wherenode);
        (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(_Wherenode)) = *(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(pivot);
        // Nil nodes are shared markers, so the parent slot is updated only when a real subtree
        // moves across.
        if (*GetSetNodeIsNil(*(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(pivot)) == 0)
        {
            (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(*(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(pivot))) = _Wherenode;
        }

        (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(pivot)) = *(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(_Wherenode);
        // Decides how to reattach before W's parent link is overwritten at the end. If W is the
        // root held in the head's parent slot, the pivot becomes the root. Otherwise the pivot
        // replaces W in whichever child slot of W's parent held W.
        if (_Wherenode == (*(global::NativeStd.SetNodeBase._Node**)GetRootParentLink(self)))
        {
            (*(global::NativeStd.SetNodeBase._Node**)GetRootParentLink(self)) = pivot;
        }
        else if (_Wherenode == (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(_Wherenode))))
        {
            (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(_Wherenode))) = pivot;
        }
        else
        {
            (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(_Wherenode))) = pivot;
        }

        (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(pivot)) = _Wherenode;
        (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(_Wherenode)) = pivot;
    }

    internal static global::NativeStd.SetNodeBase._Node* FindLeftmostNode(global::NativeStd.SetNodeBase._Node* _Pnode)
    {
        while (*GetSetNodeIsNil((*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(_Pnode))) == 0)
            _Pnode = (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(_Pnode));

        global::NativeStd.SetNodeBase._Node* node = _Pnode;
        return node;
    }

    internal static global::NativeStd.SetNodeBase._Node* FindRightmostNode(global::NativeStd.SetNodeBase._Node* _Pnode)
    {
        while (*GetSetNodeIsNil((*(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(_Pnode))) == 0)
            _Pnode = (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(_Pnode));

        global::NativeStd.SetNodeBase._Node* node = _Pnode;
        return node;
    }

    /// <summary>
    /// Mirror of RotateLeft: the first child P becomes the parent. P's second child moves to become
    /// W's first child, W becomes P's second child, and P takes W's old parent. P must be a real
    /// node.
    /// </summary>
    internal static void RotateRight(global::NativeStd.SetContainer* self, global::NativeStd.SetNodeBase._Node* _Wherenode)
    {
        global::NativeStd.SetNodeBase._Node* pivot = *(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(_Wherenode);
        (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(_Wherenode)) = *(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(pivot);
        // Same reason as in RotateLeft: a nil marker's parent slot is not rewritten.
        if (*GetSetNodeIsNil(*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(pivot)) == 0)
        {
            (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(pivot))) = _Wherenode;
        }

        (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(pivot)) = *(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(_Wherenode);
        // Reattachment is decided before W's parent slot changes. The root is replaced in the
        // head's parent slot, and otherwise the pivot goes into the matching child slot of W's old
        // parent.
        if (_Wherenode == (*(global::NativeStd.SetNodeBase._Node**)GetRootParentLink(self)))
        {
            (*(global::NativeStd.SetNodeBase._Node**)GetRootParentLink(self)) = pivot;
        }
        else if (_Wherenode == (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(_Wherenode))))
        {
            (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(_Wherenode))) = pivot;
        }
        else
        {
            (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeLeftLink(*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(_Wherenode))) = pivot;
        }

        (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(pivot)) = _Wherenode;
        (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink(_Wherenode)) = pivot;
    }

    /// <summary>
    /// The allocator in self is never read. The node count is passed straight to
    /// AllocateSetNodeArray with a null hint.
    /// </summary>
    internal static global::NativeStd.SetNodeBase._Node* AllocateNodes(global::NativeStd.SetAllocator* self, global::System.UInt32 _Count)
    {
        var result = AllocateSetNodeArray(_Count, null);
        return result;
    }

    /// <summary>
    /// Forwards to DeallocateGsNode, whose body is empty, so nothing is released here.
    /// </summary>
    internal static void DeallocateNode(global::NativeStd.SetAllocator* self, global::NativeStd.SetNodeBase._Node* _Ptr)
    {
        DeallocateGsNode(_Ptr);
    }

    /// <summary>
    /// self is never read. The link is placed through AllocateGsNodeLink.
    /// </summary>
    internal static void AssignNodePointer(global::NativeStd.SetDeallocator* self, global::NativeStd.SetNodeBase._Node** _Ptr, global::NativeStd.SetNodeBase._Node** _Val)
    {
        AllocateGsNodeLink(_Ptr, _Val);
    }

    /// <summary>
    /// The constant is nonzero, so the comparison always returns 1073741823 and the fallback of 1
    /// is never reached.
    /// </summary>
    internal static global::System.UInt32 GetMaxAllocationCount(global::NativeStd.HeaderA* self)
    {
        var count = 1073741823u;
        return 0u < count ? count : 1u;
    }

    /// <summary>
    /// Builds a set iterator: the base is cleared, the node is stored at byte 4 and the container
    /// is attached. A null container is reported only after the node has been stored.
    /// </summary>
    internal static global::NativeStd.SetContainer.const_iterator* ConstructConstIterator(global::NativeStd.SetContainer.const_iterator* self, global::NativeStd.SetNodeBase._Node* _Pnode, global::NativeStd.SetContainer* _Plist)
    {
        ResetConstIteratorBase((global::NativeStd.SetIteratorBase*)self);
        (*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4)) = _Pnode;
        if (_Plist == default)
            _invalid_parameter_noinfo();
        SetIteratorContainer((global::NativeStd._Iterator_base_aux*)self, (global::NativeStd._Container_base_aux*)_Plist);

        return self;
    }

    /// <summary>
    /// Returns self so the advanced iterator can be used in the same expression.
    /// </summary>
    internal static global::NativeStd.SetContainer.const_iterator* IncrementConstIterator2(global::NativeStd.SetContainer.const_iterator* self)
    {
        AdvanceConstIterator(self);
        return self;
    }

    internal static global::NativeStd.SetNodeBase._Node* GetIteratorNode(global::NativeStd.SetContainer.const_iterator* self)
    {
        var node = (*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4));
        return node;
    }

    /// <summary>
    /// Layered reset. Only ClearIteratorBase at the end of the chain changes state.
    /// </summary>
    internal static global::NativeStd.SetIteratorBase* ResetConstIteratorBase(global::NativeStd.SetIteratorBase* self)
    {
        ResetIteratorAuxBase((global::NativeStd.SetIteratorAuxBase*)self);
        return self;
    }

    internal static global::NativeStd.SetIteratorAuxBase* ResetIteratorAuxBase(global::NativeStd.SetIteratorAuxBase* self)
    {
        ClearIteratorBase((global::NativeStd._Iterator_base_aux*)self);
        return self;
    }

    /// <summary>
    /// Steps to the next node in order. A nil start (for example the head) is rejected. If the
    /// second child is real, it goes there and then follows first-child links via
    /// FindRightmostNode. Otherwise it climbs through parent slots while the current node is its
    /// parent's second child. Example: a node with no second child that is its parent's first child
    /// moves to that parent in one step.
    /// </summary>
    internal static void AdvanceConstIterator(global::NativeStd.SetContainer.const_iterator* self)
    {
        if (!IsIteratorValid((global::NativeStd._Iterator_base_aux*)self))
            _invalid_parameter_noinfo();
        if (*GetSetNodeIsNil((*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4))) != 0)
            _invalid_parameter_noinfo();
        else if (*GetSetNodeIsNil((*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink((*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4))))) == 0)
        {
            (*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4)) = FindRightmostNode((*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink((*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4)))));
        }
        else
        {
            global::NativeStd.SetNodeBase._Node* parent;
            while (true)
            {
                // The climb stops either at a nil-flagged parent or at the first parent reached
                // from its first-child side, and the iterator lands on that parent.
                parent = (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeRightLink((*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4))));
                if (*GetSetNodeIsNil(parent) != 0 || (*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4)) != (*(global::NativeStd.SetNodeBase._Node**)GetSetNodeParentLink(parent)))
                {
                    break;
                }

                (*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4)) = parent;
            }

            (*(global::NativeStd.SetNodeBase._Node**)((byte*)self + 4)) = parent;
        }
    }

    /// <summary>
    /// Has no body, so calling it changes nothing.
    /// </summary>
    internal static void DestroyNode(global::NativeStd.TreeNodeBase._Node* _Ptr)
    {
    }

    internal static void DestroyNodePointer(global::NativeStd.TreeNodeBase._Node** _Ptr)
    {
    }

    internal static void DestroyNodeLink(global::NativeStd.SetNodeBase._Node** _Ptr)
    {
    }

    /// <summary>
    /// Returns self unchanged and never reads other.
    /// </summary>
    internal static global::NativeStd.ListHeadLinks* IdentityAllocator(global::NativeStd.ListHeadLinks* self, global::NativeStd.HeaderA* other)
    {
        return self;
    }

    internal static void DestroyTaskNode(global::NativeStd.ListNodeBase2._Node* _Ptr)
    {
    }

    /// <summary>
    /// Asks PlacementNew for 4 bytes at _Ptr and stores the node pointer from _Val there. If
    /// PlacementNew returns null, nothing is written. AllocateTaskSlot, AllocateNodeSlot and
    /// AllocateGsNodeLink have the same shape for their own pointer types.
    /// </summary>
    internal static void AllocateTaskNodeLink(global::NativeStd.ListNodeBase2._Node** _Ptr, global::NativeStd.ListNodeBase2._Node** _Val)
    {
        void* v = _Ptr;
        var ptr = (global::NativeStd.ListNodeBase2._Node**)PlacementNew(4u, v);
        if (ptr != default) {
            *ptr = *_Val;
        }
    }

    internal static void DestroyTaskNodePointer(global::NativeStd.ListNodeBase2._Node** _Ptr)
    {
    }

    /// <summary>
    /// When both pointers refer to the same byte, the swap is skipped and the byte stays as it was.
    /// </summary>
    internal static void SwapBytes(global::System.SByte* _Left, global::System.SByte* _Right)
    {
        if (_Left != _Right)
        {
            var _Tmp = *_Left;
            *_Left = *_Right;
            *_Right = _Tmp;
        }
    }

    /// <summary>
    /// Returns self and ignores other.
    /// </summary>
    internal static global::NativeStd.TreeDeallocator* ReturnHmSelf(global::NativeStd.TreeDeallocator* self, global::NativeStd.CapacityA* other)
    {
        return self;
    }

    internal static global::NativeStd.SetDeallocator* ReturnHoSelf(global::NativeStd.SetDeallocator* self, global::NativeStd.AllocatorHc* other)
    {
        return self;
    }

    internal static global::NativeStd.ListAllocator* ReturnHsSelf(global::NativeStd.ListAllocator* self, global::NativeStd.HeaderA* other)
    {
        return self;
    }

    /// <summary>
    /// Places one task pointer at _Ptr when PlacementNew hands back a non-null address.
    /// </summary>
    internal static void AllocateTaskSlot(global::_tagBatchProcessTask** _Ptr, global::_tagBatchProcessTask** _Val)
    {
        void* v = _Ptr;
        var ptr = (global::_tagBatchProcessTask**)PlacementNew(4u, v);
        if (ptr != default) {
            *ptr = *_Val;
        }
    }

    internal static global::NativeStd.TreeAllocator* ReturnHlSelf(global::NativeStd.TreeAllocator* self, global::NativeStd.CapacityA* other)
    {
        return self;
    }

    /// <summary>
    /// Same placement step as AllocateTaskSlot, here for tree node links.
    /// </summary>
    internal static void AllocateNodeSlot(global::NativeStd.TreeNodeBase._Node** _Ptr, global::NativeStd.TreeNodeBase._Node** _Val)
    {
        void* v = _Ptr;
        var ptr = (global::NativeStd.TreeNodeBase._Node**)PlacementNew(4u, v);
        if (ptr != default) {
            *ptr = *_Val;
        }
    }

    internal static global::NativeStd.SetAllocator* ReturnHnSelf(global::NativeStd.SetAllocator* self, global::NativeStd.AllocatorHc* other)
    {
        return self;
    }

    /// <summary>
    /// Empty body. DeallocateNode depends on it doing nothing, and memory is released through
    /// DeleteSetNode.
    /// </summary>
    internal static void DeallocateGsNode(global::NativeStd.SetNodeBase._Node* _Ptr)
    {
    }

    /// <summary>
    /// Same placement step, here for set node links.
    /// </summary>
    internal static void AllocateGsNodeLink(global::NativeStd.SetNodeBase._Node** _Ptr, global::NativeStd.SetNodeBase._Node** _Val)
    {
        void* v = _Ptr;
        var ptr = (global::NativeStd.SetNodeBase._Node**)PlacementNew(4u, v);
        if (ptr != default) {
            *ptr = *_Val;
        }
    }

    internal static global::NativeStd.AllocatorAdapter* ReturnCvSelf(global::NativeStd.AllocatorAdapter* self, global::NativeStd.HeaderA* other)
    {
        return self;
    }

    internal static global::NativeStd.AllocatorAdapter* ReturnCvSelfWithHa(global::NativeStd.AllocatorAdapter* self, global::NativeStd.CapacityA* other)
    {
        return self;
    }

    internal static global::NativeStd.AllocatorAdapter* ReturnCvSelfWithHc(global::NativeStd.AllocatorAdapter* self, global::NativeStd.AllocatorHc* other)
    {
        return self;
    }

    /// <summary>
    /// Forwards both strings unchanged to FindSubstring.
    /// </summary>
    internal static global::System.SByte* strstr(global::System.SByte* _Str, global::System.SByte* _SubStr)
    {
        var result = FindSubstring(_Str, _SubStr);
        return result;
    }

    /// <summary>
    /// self is not read. The message map comes from GetBaseMessageMap.
    /// </summary>
    internal static global::AFX_MSGMAP* GetMessageMap(global::CCalendarBar* self)
    {
        return GetBaseMessageMap();
    }

    /// <summary>
    /// A nonzero reply to a Win32 background-erase message reports the background as handled, so no
    /// default erase happens.
    /// </summary>
    internal static global::System.Int32 OnEraseBackground(global::CCalendarBar* self, global::CDC* pDC)
    {
        return 1;
    }

    /// <summary>
    /// Lays out the child window at byte 84 with 10-pixel margins and keeps 70 pixels below it.
    /// Example: cx 300 and cy 400 give width 280 and height 400-20-70-10 = 300. The value stored at
    /// byte 168 is then 330. For very small cy the height passed on becomes negative; cy 80 gives
    /// -20.
    /// </summary>
    internal static void OnSize(global::CCalendarBar* self, global::System.UInt32 nType, global::System.Int32 cx, global::System.Int32 cy)
    {
        OnSizeBase((global::CWnd*)self, nType, cx, cy);
        var nEditBottom = 70;
        // The child may not have a window yet during early size messages, so positioning waits for
        // a handle.
        if (GetWindowHandle((global::CWnd*)((byte*)self + 84)) != default) {
            SetWindowPosition((global::CWnd*)((byte*)self + 84), null, 10, 10, cx - 20, (cy - 20) - nEditBottom - 10, 20u);
        }

        (*(global::System.Int32*)((byte*)self + 168)) = cy - nEditBottom;
    }

    /// <summary>
    /// SetRectBounds shows left at byte 0 and top at byte 4, so the point reads x as left and y as
    /// top.
    /// </summary>
    internal static global::CPoint* AsTopLeftPoint(global::CRect* self)
    {
        var point = (global::CPoint*)self;
        return point;
    }

    /// <summary>
    /// True when the first 32-bit value of the function slot is zero.
    /// </summary>
    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static global::System.Boolean IsNullImageListDraw(global::CComCtlWrapper.ImageList_Draw_Type* self) => (*(global::System.UInt32*)self) == 0u;

    /// <summary>
    /// A null CDC gives a null handle. Otherwise the device context handle is read from byte 4.
    /// </summary>
    internal static global::HDC__* GetHdc(global::CDC* self)
    {
        var handle = self == default ? default : (*(global::HDC__**)((byte*)self + 4));
        return handle;
    }

    internal static global::System.Int32 DrawTextString(global::CDC* self, global::ATL.AtlCell* str, global::tagRECT* lpRect, global::System.UInt32 nFormat)
    {
        var result = DrawTextCore(self, str, lpRect, nFormat);
        return result;
    }

    /// <summary>
    /// Negates both amounts and calls InflateRect. Example: (0,0,100,50) with x 5 and y 3 becomes
    /// (5,3,95,47).
    /// </summary>
    internal static void DeflateRectBy(global::CRect* self, global::System.Int32 x, global::System.Int32 y)
    {
        InflateRect((global::tagRECT*)self, 0 - x, 0 - y);
    }

    internal static void* AllocateMemory(global::System.UInt32 nSize)
    {
        var memory = @new(nSize);
        return memory;
    }

    /// <summary>
    /// A nonzero bHorz selects the value at byte 440, and zero selects the one at byte 444.
    /// </summary>
    internal static global::System.Int32 GetBorderMetric(global::AFX_GLOBAL_DATA* self, global::System.Int32 bHorz)
    {
        var metric = bHorz != default ? (*(global::System.Int32*)((byte*)self + 440)) : (*(global::System.Int32*)((byte*)self + 444));
        return metric;
    }

    /// <summary>
    /// Reads the device context at byte 4 with no null check, unlike GetHdc. The brush handle comes
    /// from GetGdiHandle.
    /// </summary>
    internal static void FillRectWithBrush(global::CDC* self, global::tagRECT* lpRect, global::CBrush* pBrush)
    {
        FillRect((*(global::HDC__**)((byte*)self + 4)), lpRect, (global::HBRUSH__*)GetGdiHandle((global::CGdiObject*)pBrush));
    }

    internal static global::tagRECT* AsRectPointer(global::CRect* self)
    {
        var rect = (global::tagRECT*)self;
        return rect;
    }

    /// <summary>
    /// Reads the window handle at byte 32 directly. GetWindowHandle reads the same field but guards
    /// against a null self.
    /// </summary>
    internal static void GetClientRectOf(global::CWnd* self, global::tagRECT* lpRect)
    {
        GetClientRect((*(global::HWND__**)((byte*)self + 32)), lpRect);
    }

    internal static global::CRect* IdentityRect(global::CRect* self)
    {
        return self;
    }

    internal static global::HWND__* GetWindowHandle(global::CWnd* self)
    {
        var handle = self == default ? default : (*(global::HWND__**)((byte*)self + 32));
        return handle;
    }

    /// <summary>
    /// The size arguments are not used. Handling goes to DefaultHandler.
    /// </summary>
    internal static void OnSizeBase(global::CWnd* self, global::System.UInt32 nType, global::System.Int32 cx, global::System.Int32 cy)
    {
        DefaultHandler(self);
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static global::System.Boolean IsNullAddMaskedType(global::CComCtlWrapper.ImageList_AddMasked_Type* self) => (*(global::System.UInt32*)self) == 0u;

    /// <summary>
    /// Resolves the module handle on first use and caches it at byte 4, using the name string at
    /// byte 12. An already loaded module is taken from GetModuleHandleA. Only when that fails does
    /// LoadLibraryA run, and the byte at 8 records whether it succeeded. If both calls fail, the
    /// handle stays null and the next call tries again.
    /// </summary>
    internal static global::HINSTANCE__* GetModuleHandleOrLoad(global::CDllIsolationWrapperBase* self)
    {
        if ((*(global::HINSTANCE__**)((byte*)self + 4)) == default)
        {
            (*(global::HINSTANCE__**)((byte*)self + 4)) = GetModuleHandleA(GetStringPointer((global::ATL.AnsiString*)((byte*)self + 12)));
            if ((*(global::HINSTANCE__**)((byte*)self + 4)) == default)
            {
                (*(global::HINSTANCE__**)((byte*)self + 4)) = LoadLibraryA(GetStringPointer((global::ATL.AnsiString*)((byte*)self + 12)));
                (*(global::System.SByte*)((byte*)self + 8)) = (sbyte)((*(global::HINSTANCE__**)((byte*)self + 4)) != default ? 1 : 0);
            }
        }

        return (*(global::HINSTANCE__**)((byte*)self + 4));
    }

    /// <summary>
    /// A null object gives a null handle. Otherwise the handle is read from byte 4.
    /// </summary>
    internal static void* GetGdiHandle(global::CGdiObject* self)
    {
        var handle = self == default ? default : (*(void**)((byte*)self + 4));
        return handle;
    }

    /// <summary>
    /// The image list handle at byte 4 and the bitmap's GDI handle are passed on together with the
    /// mask colour.
    /// </summary>
    internal static global::System.Int32 AddMaskedImage(global::CImageList* self, global::CBitmap* pbmImage, global::System.UInt32 crMask)
    {
        var result = AfxImageList_AddMasked((*(global::_IMAGELIST**)((byte*)self + 4)), (global::HBITMAP__*)GetGdiHandle((global::CGdiObject*)pbmImage), crMask);
        return result;
    }

    /// <summary>
    /// The resource ID is cast to 16 bits for both calls. Example: 0x10001 becomes 1.
    /// </summary>
    internal static global::System.Int32 LoadBitmapResource(global::CBitmap* self, global::System.UInt32 nIDResource)
    {
        var result = AttachHandle((global::CGdiObject*)self, (void*)LoadBitmapA(AfxFindResourceHandle((ushort)(nIDResource), 2), (ushort)(nIDResource)));
        return result;
    }

    internal static global::CObject* ReturnObject(global::CObject* self) => self;

    internal static void FinalizeObject(global::CObject* self)
    {
    }

    /// <summary>
    /// Stores left, top, right and bottom as four consecutive 32-bit ints and returns self for
    /// chaining.
    /// </summary>
    internal static global::CRect* SetRectBounds(global::CRect* self, global::System.Int32 l, global::System.Int32 t, global::System.Int32 r, global::System.Int32 b)
    {
        (*(global::System.Int32*)self) = l;
        (*(global::System.Int32*)((byte*)self + 4)) = t;
        (*(global::System.Int32*)((byte*)self + 8)) = r;
        (*(global::System.Int32*)((byte*)self + 12)) = b;
        return self;
    }

    /// <summary>
    /// Returns whatever DefaultHandler produces, with lpCreateStruct unused.
    /// </summary>
    internal static global::System.Int32 OnCreate(global::CWnd* self, global::tagCREATESTRUCTA* lpCreateStruct)
    {
        var result = DefaultHandler(self);
        return result;
    }

    internal static void FreeMemory(void* p)
    {
        delete(p);
    }

    internal static void SerializeObject(global::CObject* self, global::CArchive* ar)
    {
    }

    internal static void ValidateObject(global::CObject* self)
    {
    }

    internal static void DumpObject(global::CObject* self, global::CDumpContext* dc)
    {
    }

    internal static void DoDataExchange(global::CWnd* self, global::CDataExchange* pDX)
    {
    }

    /// <summary>
    /// Sends 0 to EnableWindow for the handle at byte 32. EnableControl sends 1.
    /// </summary>
    internal static void DisableControl(global::CWnd* self)
    {
        EnableWindow((*(global::HWND__**)((byte*)self + 32)), 0);
    }

    internal static void EnableControl(global::CWnd* self)
    {
        EnableWindow((*(global::HWND__**)((byte*)self + 32)), 1);
    }

    internal static global::CConvertJsonValue* GetJsonConverterSelf(global::CConvertJsonValue* self)
    {
        return self;
    }

    internal static void ReleaseJsonConverter(global::CConvertJsonValue* self)
    {
    }

    /// <summary>
    /// Converts a JSON value to a double. Null returns -1 and leaves *jValue untouched. Real and
    /// int values are stored and return 0. Strings are parsed with atof, so "12.5kg" gives 12.5 and
    /// "abc" gives 0.0. An empty string and any other type return 0 without writing.
    /// </summary>
    internal static global::System.Int32 TryGetDouble(global::Json.Value* jTmp, global::System.Double* jValue)
    {
        if (IsNull(jTmp))
        {
            return -1;
        }
        else if (IsReal(jTmp))
        {
            *jValue = AsDouble(jTmp);
            return 0;
        }
        else if (IsInt(jTmp))
        {
            *jValue = AsInt(jTmp);
            return 0;
        }
        else if (IsString(jTmp))
        {
            var tmp = GetStringValue(jTmp);
            if (tmp != default)
            {
                var sz = tmp;
                // Finds the terminating zero so the length can be taken as the byte distance
                // between the two pointers.
                while ((*(global::System.SByte*)sz) != 0)
                {
                    sz = (global::System.SByte*)((byte*)sz + 1);
                }

                var len = (int)((uint)sz - (uint)(tmp));
                // Only non-empty text is parsed, so "" leaves the caller's previous value in
                // place.
                if (len > 0)
                {
                    *jValue = atof(tmp);
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Integer version of TryGetDouble. A real value is truncated toward zero by the cast, so 3.9
    /// becomes 3 and -3.9 becomes -3. Strings use atoi, so "42abc" gives 42.
    /// </summary>
    internal static global::System.Int32 TryGetInt(global::Json.Value* jTmp, global::System.Int32* jValue)
    {
        if (IsNull(jTmp))
        {
            return -1;
        }
        else if (IsReal(jTmp))
        {
            *jValue = (int)AsDouble(jTmp);
            return 0;
        }
        else if (IsInt(jTmp))
        {
            *jValue = AsInt(jTmp);
            return 0;
        }
        else if (IsString(jTmp))
        {
            var tmp = GetStringValue(jTmp);
            if (tmp != default)
            {
                var sz = tmp;
                while ((*(global::System.SByte*)sz) != 0)
                {
                    sz = (global::System.SByte*)((byte*)sz + 1);
                }

                var len = (int)((uint)sz - (uint)(tmp));
                if (len > 0)
                {
                    *jValue = atoi(tmp);
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Follows the same steps as TryGetInt, branch for branch, with the same -1 and 0 results.
    /// </summary>
    internal static global::System.Int32 ParseIntValue(global::Json.Value* jTmp, global::System.Int32* jValue)
    {
        if (IsNull(jTmp))
        {
            return -1;
        }
        else if (IsReal(jTmp))
        {
            *jValue = (int)AsDouble(jTmp);
            return 0;
        }
        else if (IsInt(jTmp))
        {
            *jValue = AsInt(jTmp);
            return 0;
        }
        else if (IsString(jTmp))
        {
            var tmp = GetStringValue(jTmp);
            if (tmp != default)
            {
                var sz = tmp;
                while ((*(global::System.SByte*)sz) != 0)
                {
                    sz = (global::System.SByte*)((byte*)sz + 1);
                }

                var len = (int)((uint)sz - (uint)(tmp));
                if (len > 0)
                {
                    *jValue = atoi(tmp);
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// 64-bit version of TryGetInt. The int test comes before the unsigned test, so only values
    /// that fail IsInt take the unsigned branch. That branch writes the UInt64 bits into the long,
    /// so 18446744073709551615 reads back as -1. Strings are parsed with _atoi64.
    /// </summary>
    internal static global::System.Int32 TryGetLong(global::Json.Value* jTmp, global::System.Int64* jValue)
    {
        if (IsNull(jTmp))
        {
            return -1;
        }
        else if (IsReal(jTmp))
        {
            *jValue = (long)AsDouble(jTmp);
            return 0;
        }
        else if (IsInt(jTmp))
        {
            *jValue = AsInt(jTmp);
            return 0;
        }
        else if (IsUInt(jTmp))
        {
            *(global::System.UInt64*)jValue = AsUInt64(jTmp);
            return 0;
        }
        else if (IsString(jTmp))
        {
            var tmp = GetStringValue(jTmp);
            if (tmp != default)
            {
                var sz = tmp;
                while ((*(global::System.SByte*)sz) != 0)
                {
                    sz = (global::System.SByte*)((byte*)sz + 1);
                }

                var len = (int)((uint)sz - (uint)(tmp));
                if (len > 0)
                {
                    *jValue = _atoi64(tmp);
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// DestructCookie always runs. The cookie memory is also freed only when bit 1 of flags is set,
    /// so flags 0 runs the cleanup alone. self is returned in both cases.
    /// </summary>
    internal static void* DeleteCookie(global::__MY_HTTP_COOKIE* self, global::System.UInt32 flags)
    {
        DestructCookie(self);
        if ((flags & 1u) != default)
            delete(self);
        return self;
    }

    /// <summary>
    /// The head node pointer sits at byte 20, and the first real node is behind the head's offset-0
    /// link.
    /// </summary>
    internal static global::NativeStd.CookieList.Iterator* CreateBeginIterator(global::NativeStd.CookieList* self, global::NativeStd.CookieList.Iterator* result)
    {
        ConstructCookieIterator(result, *GetLeftLinkOfCookieNode(*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20)), self);
        return result;
    }

    /// <summary>
    /// The head node itself is the end position, which AdvanceCookieIterator and
    /// GetCookieFromIterator refuse to step from or read.
    /// </summary>
    internal static global::NativeStd.CookieList.Iterator* CreateEndIterator(global::NativeStd.CookieList* self, global::NativeStd.CookieList.Iterator* result)
    {
        ConstructCookieIterator(result, *(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20), self);
        return result;
    }

    /// <summary>
    /// Empties the cookie list. The chain start is saved, the head is made to link to itself on
    /// both sides, and the count at byte 24 becomes zero. Only then are the saved nodes freed one
    /// by one.
    /// </summary>
    internal static void ClearCookieTree(global::NativeStd.CookieList* self)
    {
        // Taken before the head is reset, because afterwards the head no longer leads to the old
        // nodes.
        var _Pnode = *GetLeftLinkOfCookieNode(*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20));
        (*GetLeftLinkOfCookieNode(*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20))) = *(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20);
        (*GetRightLinkOfCookieNode(*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20))) = *(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20);
        (*(global::System.Int32*)((byte*)self + 24)) = default;
        // The walk ends on reaching the head, because the last node's offset-0 link points back to
        // it.
        while (_Pnode != (*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20)))
        {
            // The next link is read before the node is deleted below.
            var _Saved = *GetLeftLinkOfCookieNode(_Pnode);
            FreeCookieNode((global::NativeStd.CookieNodeAllocator*)((byte*)self + 8), _Pnode);
            DeallocateCookieNode((global::NativeStd.CookieNodeAllocator*)((byte*)self + 8), _Pnode, 1u);
            _Pnode = _Saved;
        }
    }

    /// <summary>
    /// The mutable iterator shares layout with the const one, so reading goes through
    /// GetCookieFromIterator and its checks.
    /// </summary>
    internal static global::__MY_HTTP_COOKIE** GetCookieValuePointer(global::NativeStd.CookieList.Iterator* self)
    {
        return GetCookieFromIterator((global::NativeStd.CookieList.ConstIterator*)self);
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static global::System.Boolean CookieIteratorNotEquals(global::NativeStd.CookieList.ConstIterator* self, global::NativeStd.CookieList.ConstIterator* _Right) => !CookieIteratorEquals(self, _Right);

    /// <summary>
    /// Each layer casts self down one level. ReleaseCookieListBase does the work.
    /// </summary>
    internal static void ClearCookieMap(global::NativeStd.CookieListStorage* self)
    {
        ClearCookieMapBase((global::NativeStd.CookieListValue*)self);
    }

    internal static void ClearCookieMapBase(global::NativeStd.CookieListValue* self)
    {
        ClearCookieNodeBase((global::NativeStd.CookieListNodes*)self);
    }

    internal static void ClearCookieNodeBase(global::NativeStd.CookieListNodes* self)
    {
        ReleaseCookieListBase((global::NativeStd.CookieListBase*)self);
    }

    /// <summary>
    /// Cookie nodes keep this link at offset 0. The iterators follow it forward.
    /// </summary>
    internal static global::NativeStd.CookieListNodes._Node** GetLeftLinkOfCookieNode(global::NativeStd.CookieListNodes._Node* _Pnode)
    {
        var link = (global::NativeStd.CookieListNodes._Node**)_Pnode;
        return link;
    }

    /// <summary>
    /// The second link of a cookie node sits at offset 4, and the cookie pointer follows at offset
    /// 8.
    /// </summary>
    internal static global::NativeStd.CookieListNodes._Node** GetRightLinkOfCookieNode(global::NativeStd.CookieListNodes._Node* _Pnode)
    {
        var link = (global::NativeStd.CookieListNodes._Node**)((byte*)_Pnode + 4);
        return link;
    }

    /// <summary>
    /// Clears all nodes, releases the head's two link slots, deletes the head and nulls the pointer
    /// at byte 20. The list must be cleared before the head is freed, because ClearCookieTree walks
    /// until it meets the head. Calling this again afterwards would read through the now null head.
    /// </summary>
    internal static void ReleaseCookieTree(global::NativeStd.CookieList* self)
    {
        ClearCookieTree(self);
        DeallocateCookieLink((global::NativeStd.CookieLinkAllocator*)((byte*)self + 12), GetLeftLinkOfCookieNode(*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20)));
        DeallocateCookieLink((global::NativeStd.CookieLinkAllocator*)((byte*)self + 12), GetRightLinkOfCookieNode(*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20)));
        DeallocateCookieNode((global::NativeStd.CookieNodeAllocator*)((byte*)self + 8), *(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20), 1u);
        (*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 20)) = default;
    }

    internal static global::NativeStd.CookieAllocator* ReturnJaSelf(global::NativeStd.CookieAllocator* self)
    {
        return self;
    }

    /// <summary>
    /// Assignment leaves self unchanged and returns it. Nothing is read from other.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static global::NativeStd.CookieAllocator* AssignJa(global::NativeStd.CookieAllocator* self, global::NativeStd.CookieAllocator* other)
    {
        return self;
    }

    /// <summary>
    /// count is ignored. Exactly one node is passed to delete.
    /// </summary>
    internal static void DeallocateCookieNode(global::NativeStd.CookieNodeAllocator* self, global::NativeStd.CookieListNodes._Node* _Ptr, global::System.UInt32 count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Forwards to DestroyCookieNode, whose body is empty.
    /// </summary>
    internal static void FreeCookieNode(global::NativeStd.CookieNodeAllocator* self, global::NativeStd.CookieListNodes._Node* _Ptr)
    {
        DestroyCookieNode(_Ptr);
    }

    internal static global::NativeStd.CookieList.Iterator* ConstructCookieIterator(global::NativeStd.CookieList.Iterator* self, global::NativeStd.CookieListNodes._Node* _Pnode, global::NativeStd.CookieList* _Plist)
    {
        InitCookieIterator((global::NativeStd.CookieList.ConstIterator*)self, _Pnode, _Plist);
        return self;
    }

    internal static global::NativeStd.CookieList.Iterator* IncrementCookieIterator(global::NativeStd.CookieList.Iterator* self)
    {
        AdvanceCookieIterator((global::NativeStd.CookieList.ConstIterator*)self);
        return self;
    }

    /// <summary>
    /// Rejects an invalid iterator and the end position, then returns the address of the cookie
    /// pointer at byte 8 of the node.
    /// </summary>
    internal static global::__MY_HTTP_COOKIE** GetCookieFromIterator(global::NativeStd.CookieList.ConstIterator* self)
    {
        if (!IsIteratorValid((global::NativeStd._Iterator_base_aux*)self))
            _invalid_parameter_noinfo();
        if ((*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 4)) == (*(global::NativeStd.CookieListNodes._Node**)((byte*)GetIteratorContainer((global::NativeStd._Iterator_base_aux*)self) + 20)))
            _invalid_parameter_noinfo();
        return GetCookieValueSlot((*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 4)));
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static global::System.Boolean CookieIteratorEquals(global::NativeStd.CookieList.ConstIterator* self, global::NativeStd.CookieList.ConstIterator* _Right)
    {
        // Only iterators that pass IsIteratorValid and SameIterator may be compared, and equality
        // depends only on the node pointers.
        if (!IsIteratorValid((global::NativeStd._Iterator_base_aux*)self) || !SameIterator((global::NativeStd._Iterator_base_aux*)self, (global::NativeStd._Iterator_base_aux*)_Right))
            _invalid_parameter_noinfo();
        return (*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 4)) == (*(global::NativeStd.CookieListNodes._Node**)((byte*)_Right + 4));
    }

    internal static global::__MY_HTTP_COOKIE** GetCookieValueSlot(global::NativeStd.CookieListNodes._Node* _Pnode)
    {
        var slot = (global::__MY_HTTP_COOKIE**)((byte*)_Pnode + 8);
        return slot;
    }

    /// <summary>
    /// The allocator is never read. The count is passed on with a null hint.
    /// </summary>
    internal static global::NativeStd.CookieListNodes._Node* AllocateCookieNodes(global::NativeStd.CookieNodeAllocator* self, global::System.UInt32 _Count)
    {
        var result = AllocateCookieNodeArray(_Count, null);
        return result;
    }

    internal static void AssignCookieLink(global::NativeStd.CookieLinkAllocator* self, global::NativeStd.CookieListNodes._Node** _Ptr, global::NativeStd.CookieListNodes._Node** _Val)
    {
        ConstructCookieLink(_Ptr, _Val);
    }

    internal static void DeallocateCookieLink(global::NativeStd.CookieLinkAllocator* self, global::NativeStd.CookieListNodes._Node** _Ptr)
    {
        DestroyCookieLinkSlot(_Ptr);
    }

    /// <summary>
    /// The base is cleared, the node is stored at byte 4 and the container is attached. A null
    /// container is reported after the node has been stored.
    /// </summary>
    internal static global::NativeStd.CookieList.ConstIterator* InitCookieIterator(global::NativeStd.CookieList.ConstIterator* self, global::NativeStd.CookieListNodes._Node* _Pnode, global::NativeStd.CookieList* _Plist)
    {
        ResetCookieIteratorBase((global::NativeStd.CookieIteratorBase*)self);
        (*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 4)) = _Pnode;

        if (_Plist == default)
            _invalid_parameter_noinfo();
        SetIteratorContainer((global::NativeStd._Iterator_base_aux*)self, (global::NativeStd._Container_base_aux*)_Plist);

        return self;
    }

    /// <summary>
    /// Moves forward along the offset-0 link. Stepping from the head, the end position, is
    /// rejected.
    /// </summary>
    internal static global::NativeStd.CookieList.ConstIterator* AdvanceCookieIterator(global::NativeStd.CookieList.ConstIterator* self)
    {
        if (!IsIteratorValid((global::NativeStd._Iterator_base_aux*)self))
            _invalid_parameter_noinfo();
        if ((*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 4)) == (*(global::NativeStd.CookieListNodes._Node**)((byte*)GetIteratorContainer((global::NativeStd._Iterator_base_aux*)self) + 20)))
            _invalid_parameter_noinfo();
        (*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 4)) = *GetLeftLinkOfCookieNode((*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 4)));
        return self;
    }

    internal static global::NativeStd.CookieListNodes._Node* GetCookieNode(global::NativeStd.CookieList.ConstIterator* self)
    {
        var node = (*(global::NativeStd.CookieListNodes._Node**)((byte*)self + 4));
        return node;
    }

    internal static global::NativeStd.CookieIteratorBase* ResetCookieIteratorBase(global::NativeStd.CookieIteratorBase* self)
    {
        ResetCookieIteratorAux((global::NativeStd.CookieIteratorAuxBase*)self);
        return self;
    }

    internal static global::NativeStd.CookieIteratorAuxBase* ResetCookieIteratorAux(global::NativeStd.CookieIteratorAuxBase* self)
    {
        ClearIteratorBase((global::NativeStd._Iterator_base_aux*)self);
        return self;
    }

    /// <summary>
    /// The allocator part at byte 16 is passed on, and GetCookieMaxCount returns a constant without
    /// reading it.
    /// </summary>
    internal static global::System.UInt32 GetCookieMaxSize(global::NativeStd.CookieList* self)
    {
        var result = GetCookieMaxCount((global::NativeStd.CookieAllocator*)((byte*)self + 16));
        return result;
    }

    internal static void AssignCookieSlot(global::NativeStd.CookieAllocator* self, global::__MY_HTTP_COOKIE** _Ptr, global::__MY_HTTP_COOKIE** _Val)
    {
        ConstructCookieSlot(_Ptr, _Val);
    }

    /// <summary>
    /// The constant is nonzero, so 1073741823 is always returned and the value 1 is unreachable.
    /// </summary>
    internal static global::System.UInt32 GetCookieMaxCount(global::NativeStd.CookieAllocator* self)
    {
        var count = 1073741823u;
        return 0u < count ? count : 1u;
    }

    internal static void DestroyCookieNode(global::NativeStd.CookieListNodes._Node* _Ptr)
    {
    }

    /// <summary>
    /// Returns self and ignores other.
    /// </summary>
    internal static global::NativeStd.CookieLinkAllocator* ReturnJgSelf(global::NativeStd.CookieLinkAllocator* self, global::NativeStd.CookieAllocator* other)
    {
        return self;
    }
}
