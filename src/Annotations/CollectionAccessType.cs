/*
 * Bit flags for collection access; UpdatedContent is 2 | 4, so its value is 6.
 */
using System;

namespace Manager.Annotations
{
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = ModifyExistingContent | 4
    }
}
