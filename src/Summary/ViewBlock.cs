/*
 * Holds a list of ViewEntry objects tagged with a column index, which both constructors set to 0.
 * The list is created once and exposed for callers to fill, never replaced.
 */
using System.Collections.Generic;

namespace PELDEBEX.Client.Entity.Summary
{
    public class ViewBlock
    {
        private         int                 _columnIndex;
        private readonly List<ViewEntry>    _entries;

        public int ColumnIndex {
            get { return this._columnIndex; }
            set { this._columnIndex = value; }
        }

        public List<ViewEntry> Entries {
            get { return _entries; }
        }

        public ViewBlock()
        {
            ColumnIndex = 0;
            _entries = new List<ViewEntry>();
        }

        public ViewBlock(params ViewEntry[] entries)
        {
            ColumnIndex = 0;
            _entries = new List<ViewEntry>();
            this.Entries.AddRange(entries);
        }
    }
}
