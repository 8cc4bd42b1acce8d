/*
 * Holds filter values for a search: tab, text, state, date, executor, priority and a deleted flag,
 * which are passed to AccSearch.
 */
using System;

namespace Manager.Model
{
    public class SearchConditions
    {
        public int Tab { get; set; }
        public string Text { get; set; }
        public int State { get; set; }
        public DateTime Date { get; set; }
        public int Executor { get; set; }
        public int Prioritet { get; set; }
        public bool IsDeleted { get; set; }
    }
}
