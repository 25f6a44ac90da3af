using System.Runtime.InteropServices;

namespace TreeLibrary
{
    /// <summary>
    /// The native 200-byte node that NodeWrapper reads through raw offsets.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 200)]
    public unsafe struct Node
    {
        // Corner k of the wedge: x at 8 + 16k, y at 16 + 16k.
        [FieldOffset(8)] internal fixed double corners[8];
        [FieldOffset(72)] internal int nameHash;
        [FieldOffset(80)] internal double value;
        [FieldOffset(88)] internal double combinedValue;
        [FieldOffset(96)] internal int nodeId;
        [FieldOffset(112)] internal double startAngle;
        [FieldOffset(120)] internal double wedgeAngle;
        [FieldOffset(128)] internal Node* parent;
        [FieldOffset(136)] internal Node* firstChild;
        [FieldOffset(144)] internal Node* nextSibling;
        [FieldOffset(156)] internal int depthFromPrecious;
        // Levels below the node: 0 for a leaf.
        [FieldOffset(160)] internal int height;
        [FieldOffset(180)] internal int childCount;
    }
}
