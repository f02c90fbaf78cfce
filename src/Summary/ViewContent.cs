/*
 * Describes a named section with an icon, made of ViewBlocks, plus a separate collection of
 * ViewItems. Blocks are exposed as the live list. Items can only be added through AddItem and are
 * read back through Items sorted newest first, leaving their stored order untouched. Every
 * constructor creates both lists, so neither is null after construction.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PELDEBEX.Client.Entity.Summary
{
    public class ViewContent
    {
        private         Image             _icon;
        private         string            _name;
        private readonly List<ViewBlock>  _blocks;
        private readonly List<ViewItem>   _items;

        public Image Icon {
            get { return _icon;  }
            set { this._icon = value;  }
        }

        public string Name {
            get { return _name; }
            set { this._name = value; }
        }

        public List<ViewBlock> Blocks {
            get { return _blocks; }
        }

        public IEnumerable<ViewItem> Items {
            get {
                // The sort runs each time the result is enumerated, so it reflects all items added
                // so far. Items with equal dates keep their insertion order.
                return this._items.OrderByDescending(t => t.Date);
            }
        }

        public void AddItem(ViewItem item) {
            this._items.Add(item);
        }

        public ViewContent()
        {
            _blocks = new List<ViewBlock>();
            _items = new List<ViewItem>();
        }

        public ViewContent(Image icon, string name)
        {
            _blocks = new List<ViewBlock>();
            _items = new List<ViewItem>();
            this.Icon = icon;
            this.Name = name;
        }

        public ViewContent(Image icon, string name, params ViewBlock[] blocks)
        {
            _blocks = new List<ViewBlock>();
            _items = new List<ViewItem>();
            this.Icon = icon;
            this.Name = name;
            this.Blocks.AddRange(blocks);
        }
    }
}
