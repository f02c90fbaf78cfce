/*
 * Groups ViewEntry objects into a block with a column index; both constructors start at column
 * zero with an empty list, and the params one copies the given entries in.
 */
using System.Collections.Generic;

namespace PELDEBEX.Client.Entity
{
    public class ViewBlock
    {
        public int ColumnIndex { get; set; }
        public List<ViewEntry> Entries { get; private set; }

        public ViewBlock()
        {
            ColumnIndex = 0;
            Entries = new List<ViewEntry>();
        }

        public ViewBlock(params ViewEntry[] entries)
        {
            ColumnIndex = 0;
            Entries = new List<ViewEntry>();
            Entries.AddRange(entries);
        }
    }
}
