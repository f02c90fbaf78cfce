/*
 * Holds a named view with an icon, a list of ViewBlock objects and a private list of ViewItem
 * records. Items go in through AddItem and come out through Items, newest Date first. Every
 * constructor creates both lists, so neither is null after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELDEBEX.Client.Entity
{
    public class ViewContent
    {
        public System.Drawing.Image Icon { get; set; }
        public String Name { get; set; }

        public List<ViewBlock> Blocks { get; private set; }

        /// <summary>
        /// Private so that reads go through Items; callers never see insertion order.
        /// </summary>
        List<ViewItem> m_items;

        public void AddItem(ViewItem item)
        {
            m_items.Add(item);
        }

        public IEnumerable<ViewItem> Items
        {
            get
            {
                // The query runs each time Items is enumerated, so later AddItem calls show up;
                // items with equal dates keep their insertion order because OrderByDescending is
                // stable.
                return m_items.OrderByDescending(t => t.Date);
            }
        }

        public ViewContent()
        {
            Blocks = new List<ViewBlock>();
            m_items = new List<ViewItem>();
        }

        public ViewContent(System.Drawing.Image icon, String name)
        {
            Blocks = new List<ViewBlock>();
            m_items = new List<ViewItem>();

            Icon = icon;
            Name = name;
        }

        public ViewContent(System.Drawing.Image icon, String name, params ViewBlock[] blocks)
        {
            Blocks = new List<ViewBlock>();
            m_items = new List<ViewItem>();

            Icon = icon;
            Name = name;

            Blocks.AddRange(blocks);
        }
    }
}
