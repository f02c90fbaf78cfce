/*
 * Adds private static string fields to the partial class CtrlItemsView. Each field is set with
 * nameof, which the compiler turns into the field's own identifier. The value of s_12 is therefore
 * the text "s_12", and renaming a field through refactoring changes its value with it.
 */
namespace PELDEBEX.Client.Entity.Summary
{
    // The original texts of these fields are hidden; each holds only its own name as a placeholder.
    public partial class CtrlItemsView
    {
        /// <summary>
        /// s_ is the shortest of these names, so its value is just the two characters "s_".
        /// </summary>
        private static readonly string s_ = nameof(s_);
        private static readonly string s_1 = nameof(s_1);
        private static readonly string s_2 = nameof(s_2);
        private static readonly string s_3 = nameof(s_3);
        private static readonly string s_4 = nameof(s_4);
        private static readonly string s_5 = nameof(s_5);
        private static readonly string s_6 = nameof(s_6);
        private static readonly string s_7 = nameof(s_7);
        private static readonly string s_8 = nameof(s_8);
        private static readonly string s_9 = nameof(s_9);
        private static readonly string s_10 = nameof(s_10);
        private static readonly string s_11 = nameof(s_11);
        private static readonly string s_12 = nameof(s_12);
        private static readonly string s_14 = nameof(s_14);
        private static readonly string s_15 = nameof(s_15);
        private static readonly string s_16 = nameof(s_16);
        private static readonly string s_17 = nameof(s_17);
        private static readonly string s_18 = nameof(s_18);
        private static readonly string s_19 = nameof(s_19);
        private static readonly string s_20 = nameof(s_20);
        private static readonly string s_21 = nameof(s_21);
        private static readonly string s_22 = nameof(s_22);
        private static readonly string s_23 = nameof(s_23);
        private static readonly string s_24 = nameof(s_24);
        private static readonly string s_25 = nameof(s_25);
        private static readonly string s_26 = nameof(s_26);
        private static readonly string s_27 = nameof(s_27);
        private static readonly string s_28 = nameof(s_28);
        private static readonly string s_29 = nameof(s_29);
        private static readonly string s_30 = nameof(s_30);
        private static readonly string s_31 = nameof(s_31);
        private static readonly string s_32 = nameof(s_32);
        private static readonly string s_33 = nameof(s_33);
        private static readonly string s_34 = nameof(s_34);
        private static readonly string s_35 = nameof(s_35);
        private static readonly string s_36 = nameof(s_36);
        private static readonly string s_37 = nameof(s_37);
        private static readonly string s_38 = nameof(s_38);
        private static readonly string s_39 = nameof(s_39);
        private static readonly string s_40 = nameof(s_40);
        private static readonly string s_41 = nameof(s_41);
        private static readonly string s_42 = nameof(s_42);
        private static readonly string s_43 = nameof(s_43);
        private static readonly string s_44 = nameof(s_44);
        private static readonly string s_45 = nameof(s_45);
        private static readonly string s_46 = nameof(s_46);
        private static readonly string s_47 = nameof(s_47);
        private static readonly string s_48 = nameof(s_48);
        private static readonly string s_49 = nameof(s_49);
        private static readonly string s_50 = nameof(s_50);
        private static readonly string s_51 = nameof(s_51);
        private static readonly string s_52 = nameof(s_52);
        private static readonly string s_53 = nameof(s_53);
        private static readonly string s_54 = nameof(s_54);
        /// <summary>
        /// These are static readonly fields rather than constants. They are set when the type is
        /// initialized, and their values are not copied into code that uses them at compile time.
        /// </summary>
        private static readonly string s_55 = nameof(s_55);
    }
}
