/*
 * Generic display row with four text columns, its list position in Index and an IsWait flag.
 */
namespace Manager.Model
{
    public class TableModel
    {
        public string Column1 { get; set; }
        public string Column2 { get; set; }
        public string Column3 { get; set; }
        public string Column4 { get; set; }
        public int Index { get; set; }
        public bool IsWait { get; set; }
    }
}
