/*
 * Bit flags for implicit use kinds; Default ORs Access, Assign and fixed-signature instantiation,
 * giving 1 | 2 | 4 = 7.
 */
using System;

namespace Manager.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }
}
