/*
 * Four photo kinds whose members take the default values 0 through 3 in declaration order.
 */
namespace Manager.Model
{
    public enum PhotoType
    {
        Face,
        Licence,
        StsFace,
        StsBack
    }
}
