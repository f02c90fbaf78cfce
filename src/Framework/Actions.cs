/*
 * Defines the string keys that address actions and the dispatcher that delivers them.
 * PerformAction takes the module entry registered under a scope name and posts the call to every
 * module in it that supports the key. The nested Action class and Strings give the same strings
 * under other names, so any spelling reaches the same modules. The GUID strings name an entity
 * summary action, a font action and an entity refresh event.
 */
using System;

namespace PELDEBEX.Client.Framework
{
    public static class Actions
    {
        // Scope and key of "show nav bar item"; the other spellings below hold the same values.
        public const string Shell_Ribbon = "Shell.Ribbon";
        public const string ShowNavBarItem = "Shell.ShowNavBarItem";
        // Scope and key of "select items".
        public const string Commmon_ActivateItems_Funtion = "Common.ActivateItems.Function";
        public const string Common_ActivateItems = "Common.ActivateItems";
        public const string Email_New = "Email.New";
        public const string LineManager_PhoneCall = "LineManager.PhoneCall";
        public const string LineManager_PhoneNumberLoad = "LineManager.PhoneNumberLoad";
        public const string SMS = "SMS";
        public const string SMSTemplate_New = "SMSTemplate.New";

        public static class Action
        {
            /// <summary>
            /// These aliases are compile-time constants, so they are equal strings to the names
            /// they copy.
            /// </summary>
            public const string cgCommonFrame = Shell_Ribbon;
            public const string cgactNavbar_Activate = ShowNavBarItem;
            public const string cgBusinessObjects = Commmon_ActivateItems_Funtion;
            public const string cgactBusinessObjects_Select = Common_ActivateItems;
        }

        public static void PerformAction(string scope, string key, object sender, EventArgs e)
        {
            // An unknown scope creates an empty entry, so the loop does nothing. Modules returns a
            // copy, so modules added or removed during the loop do not affect it.
            foreach (var module in ModuleInfoCollection.InstanceOf()[scope].Modules)
            {
                if (module.SupportsAction(key))
                {
                    // A module that is not a Control is cast to null, and Post then uses the main
                    // window's thread. The handler's return value is discarded because the call
                    // may run later.
                    ModuleExtensions.Post(module as System.Windows.Forms.Control, () => module.PerformAction(key, sender, e));
                }
            }
        }
    }

    public static class Strings
    {
        public const string Scope_ShellView = Actions.Shell_Ribbon;
        public const string Action_UI_ShowNavBarItem = Actions.ShowNavBarItem;
        public const string Action_Scope_UI_SelectItem_BusinessPanel = Actions.Commmon_ActivateItems_Funtion;
        public const string Action_UI_SelectItem = Actions.Common_ActivateItems;
    }

    public static class ActionGUIDs
    {
        public const string ACTION_ENTITY_SUMMARY_SHOW = "5a6f3f46-1ac1-48b0-9ce5-fa0419589814";
        public const string ACTION_ENTITY_SUMMARY_SETFONT = "c4bbb456-93f5-424b-9382-d0ccb22f1616";
    }

    public static class EventGUIDs
    {
        public const string GUID_EVENT_MODULE_ENTITY_REFRESH = "b370d2cc-9962-465f-b814-9d815f0e5fad";
    }
}

namespace PELDEBEX.Client.Framework.Action
{
    public enum AppActionType
    {
        /// <summary>
        /// The only application action; ModuleExtensions maps it to the select-items key.
        /// </summary>
        Select
    }
}
