/*
 * Keeps the module registry and delivers actions and events to modules. ModuleInfoCollection is
 * one shared map from a name to a ModuleEntry, which lists the modules registered under that name.
 * Actions.PerformAction looks up an entry by scope and calls each module that supports the key.
 * DefaultModule is a separate broadcast list of key and handler pairs, and RaiseEvent calls every
 * handler for a key. Both paths use Post to run handlers on the UI thread. Locks guard each list,
 * and a copy is taken under the lock before any handler is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.Action;
using PELDEBEX.Client.Framework.Generic;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// The key is passed in so one handler can serve several keys; the returned EventArgs is the
    /// action's result.
    /// </summary>
    public delegate EventArgs ActionHandler(string key, object sender, EventArgs e);

    public interface IModule
    {
        bool SupportsAction(string key);

        EventArgs PerformAction(string key, object sender, EventArgs e);
    }

    // The key -> handler table of one module; BaseUserControl, forms and plain classes keep one.
    public class SupportedActions
    {
        private readonly Dictionary<string, ActionHandler> m_handlers = new Dictionary<string, ActionHandler>();

        public void Add(string key, ActionHandler handler)
        {
            // Indexer assignment replaces an existing handler for the key instead of throwing.
            m_handlers[key] = handler;
        }

        public bool Supports(string key)
        {
            return m_handlers.ContainsKey(key);
        }

        public EventArgs Perform(string key, object sender, EventArgs e)
        {
            return m_handlers.TryGetValue(key, out var handler) ? handler(key, sender, e) : null;
        }
    }

    public static class ModuleExtensions
    {
        public static EventArgs PerformAction(this IModule module, AppActionType action, object sender, EventArgs e)
        {
            // Select is the only application action; it is the select-items key.
            return module.PerformAction(Actions.Common_ActivateItems, sender, e);
        }

        public static EventArgs PerformAction<T, TKey>(this IModule module, TKey key, IModule sender, NewEventArgs<T> e)
        {
            // The key goes through ToString, so StandardKeys.Open is sent as "Open".
            return module.PerformAction(key.ToString(), sender, e);
        }

        // Runs the call on the UI thread of the control (or of the main window) when called from
        // another thread; queued calls keep their order.
        internal static void Post(Control control, MethodInvoker call)
        {
            // With no control, the main window is used. If that is also null, or no marshalling is
            // needed, the call runs at once on the caller's thread.
            control = control ?? Global.Global.FrmMain;
            if (control != null && control.InvokeRequired)
            {
                control.BeginInvoke(call);
            }
            else
            {
                call();
            }
        }
    }

    public static class ModuleInfo
    {
        /// <summary>
        /// Both names hold the same string, so contact and company modules are found under one
        /// scope.
        /// </summary>
        public const string Contact = Actions.Commmon_ActivateItems_Funtion;
        public const string Company = Actions.Commmon_ActivateItems_Funtion;
    }

    public class ModuleEntry
    {
        private readonly List<IModule> m_modules = new List<IModule>();
        /// <summary>
        /// The type of the first module added; CreateModule makes new instances of it.
        /// </summary>
        private Type m_moduleType;

        public IModule PrimaryModule
        {
            // Skips disposed controls; modules that are not controls always qualify. Returns null
            // when no module is left.
            get { return Modules.FirstOrDefault(m => !(m is Control c && c.IsDisposed)); }
        }

        public IList<IModule> Modules
        {
            get
            {
                lock (m_modules)
                {
                    // A copy made under the lock, so callers can iterate while modules register or
                    // leave.
                    return m_modules.ToList();
                }
            }
        }

        public IModule CreateModule(bool register)
        {
            // Until a module has been added there is no type to create, so the result is null.
            if (m_moduleType == null)
            {
                return null;
            }
            // Activator needs a public parameterless constructor. A BaseUserControl with [Module]
            // registers itself in that constructor, and the Contains check below keeps it from
            // being added twice when it lands in this same entry.
            var module = (IModule)Activator.CreateInstance(m_moduleType);
            if (register && !Modules.Contains(module))
            {
                Add(module);
            }
            return module;
        }

        internal void Add(IModule module)
        {
            lock (m_modules)
            {
                m_modules.Add(module);
                // Only the first module's type is kept; later modules of other types do not change
                // it.
                m_moduleType = m_moduleType ?? module.GetType();
            }
        }

        internal void Remove(IModule module)
        {
            lock (m_modules)
            {
                // Removing a module that is not in the list does nothing.
                m_modules.Remove(module);
            }
        }
    }

    public class EventModule
    {
        /// <summary>
        /// A list rather than a dictionary, so one key can have many handlers. A handler added
        /// twice runs twice.
        /// </summary>
        private readonly List<KeyValuePair<string, ActionHandler>> m_handlers = new List<KeyValuePair<string, ActionHandler>>();

        public void AddSupportedEvent(string key, ActionHandler handler)
        {
            lock (m_handlers)
            {
                m_handlers.Add(new KeyValuePair<string, ActionHandler>(key, handler));
            }
        }

        public void RaiseEvent(string key, object sender, EventArgs e)
        {
            List<ActionHandler> handlers;
            lock (m_handlers)
            {
                // Matching handlers are copied under the lock and called outside it, so a handler
                // can add or remove handlers without blocking.
                handlers = m_handlers.Where(h => h.Key == key).Select(h => h.Value).ToList();
            }
            foreach (var handler in handlers)
            {
                // A handler bound to a Control runs on that control's thread; any other handler
                // goes through Post's main-window fallback.
                ModuleExtensions.Post(handler.Target as Control, () => handler(key, sender, e));
            }
        }

        public void RemoveHandlers(object target)
        {
            lock (m_handlers)
            {
                // Matches on each delegate's Target, so it removes the handlers built from that
                // object's instance methods.
                m_handlers.RemoveAll(h => h.Value.Target == target);
            }
        }
    }

    public class ModuleInfoCollection
    {
        private static readonly ModuleInfoCollection s_instance = new ModuleInfoCollection();
        private readonly Dictionary<string, ModuleEntry> m_entries = new Dictionary<string, ModuleEntry>();

        public static EventModule DefaultModule { get; } = new EventModule();

        public static ModuleInfoCollection InstanceOf()
        {
            return s_instance;
        }

        /// <summary>
        /// An unknown name gets a new empty entry that is stored, so the indexer never returns
        /// null.
        /// </summary>
        public ModuleEntry this[string name]
        {
            get
            {
                lock (m_entries)
                {
                    if (!m_entries.TryGetValue(name, out var entry))
                    {
                        entry = new ModuleEntry();
                        m_entries.Add(name, entry);
                    }
                    return entry;
                }
            }
        }

        public void Register(string name, IModule module)
        {
            this[name].Add(module);
        }

        public void Unregister(IModule module)
        {
            // Takes the map's lock and then each entry's own lock, so it removes the module from
            // every name it was registered under.
            lock (m_entries)
            {
                foreach (var entry in m_entries.Values)
                {
                    entry.Remove(module);
                }
            }
        }
    }
}

namespace PELDEBEX.Client.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleAttribute : Attribute
    {
        /// <summary>
        /// The name a BaseUserControl registers under and the scope that PerformAction looks up.
        /// </summary>
        public ModuleAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
