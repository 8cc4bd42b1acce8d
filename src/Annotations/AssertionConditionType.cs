/*
 * Names four assertion conditions, numbered explicitly from zero to three.
 */
namespace Manager.Annotations 
{
    public enum AssertionConditionType
    {
        IS_TRUE = 0, 
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }
}
