/*
 * Abstract base requiring each subclass to return its name from Name().
 */
namespace Manager.Model.SqlTables
{
    public abstract class SqlTable
    {
        public abstract string Name();
    }
}
