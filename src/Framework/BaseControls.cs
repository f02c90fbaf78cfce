/*
 * Gives DevExpress user controls the module wiring. Each control keeps its own table of action
 * handlers. At construction it registers itself under its class's name. On disposal it leaves
 * every registry entry and drops the event handlers that target it, then runs its own cleanup.
 */
using System;
using DevExpress.XtraEditors;
using PELDEBEX.Client.Framework.Attributes;

namespace PELDEBEX.Client.Framework
{
    // A control that is a module: registered under its class's [Module] name while it lives.
    public class BaseUserControl : XtraUserControl, IModule
    {
        private readonly SupportedActions m_actions = new SupportedActions();

        public BaseUserControl()
        {
            // The attribute is read from the runtime type, so a subclass's [Module] name counts. A
            // control with no attribute is not registered, though it can still answer
            // PerformAction.
            var module = (ModuleAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ModuleAttribute));
            if (module != null)
            {
                ModuleInfoCollection.InstanceOf().Register(module.Name, this);
            }
        }

        /// <summary>
        /// An empty hook for subclasses to add their handlers; nothing here calls it.
        /// </summary>
        public virtual void RegisterHandlers()
        {
        }

        protected virtual void DisposeModule()
        {
        }

        /// <summary>
        /// Adding a key that is already there replaces its handler.
        /// </summary>
        protected void AddSupportedAction(string key, ActionHandler handler)
        {
            m_actions.Add(key, handler);
        }

        public bool SupportsAction(string key)
        {
            return m_actions.Supports(key);
        }

        public EventArgs PerformAction(string key, object sender, EventArgs e)
        {
            // An unsupported key returns null.
            return m_actions.Perform(key, sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The control leaves the registries before DisposeModule runs, so no later
                // dispatch or raised event reaches it during teardown.
                ModuleInfoCollection.InstanceOf().Unregister(this);
                ModuleInfoCollection.DefaultModule.RemoveHandlers(this);
                DisposeModule();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Adds nothing to XtraForm.
    /// </summary>
    public class BaseForm : XtraForm
    {
    }
}
