/*
 * Builds two WinForms image lists of blank 32-bit images and maps icon kinds to positions in them.
 * In the 16-pixel list, fixed kinds take indices 0 to 20, and priority, status and project-type
 * ranges follow. The Get...IconIndex methods clamp a per-kind icon number into its range and add
 * the range start. The 96-pixel list holds four images, one per entity constant.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELDEBEX.Client.Icon
{
    // Image lists of blank placeholder images, one per index.
    public static class ControlIconList
    {
        public const int Calendar = 0;
        public const int Note = 1;
        public const int Task = 2;
        public const int Waybill = 3;
        public const int Ticket = 4;
        public const int Estimate = 5;
        public const int Invoice = 6;
        public const int EmailIncoming = 7;
        public const int EmailOutgoing = 8;
        public const int Email = 9;
        public const int Sales = 10;
        public const int Opportunity = 11;
        public const int VoicemailList = 12;
        public const int CallIncomingRecording = 13;
        public const int CallIncoming = 14;
        public const int CallOutgoingRecording = 15;
        public const int CallOutgoing = 16;
        public const int SMS = 17;
        public const int Send = 18;
        public const int Internet = 19;
        public const int PhoneCall = 20;
        /// <summary>
        /// Priority icons take indices 21 to 25 and status icons 26 to 30. Each range begins where
        /// the previous one ends, so changing a count shifts every later range and the list size.
        /// </summary>
        private const int PriorityFirst = 21, PriorityCount = 5;
        private const int StatusFirst = PriorityFirst + PriorityCount, StatusCount = 5;
        // Project type icons: one range for open projects, then the same range for closed ones.
        private const int ProjectTypeFirst = StatusFirst + StatusCount, ProjectTypeCount = 10;

        /// <summary>
        /// 31 + 2 × 10 = 51 images at indices 0 to 50: open project types at 31 to 40, closed ones
        /// at 41 to 50.
        /// </summary>
        public static ImageList ImageList { get; } = IconLists.Create(ProjectTypeFirst + 2 * ProjectTypeCount, 16);

        public static int GetPriorityIconIndex(int iconIndex)
        {
            // Out-of-range numbers are clamped, not rejected: 7 gives 21 + 4 = 25, and -3 gives
            // 21.
            return PriorityFirst + IconLists.Clamp(iconIndex, PriorityCount);
        }

        public static int GetStatusIconIndex(int iconIndex)
        {
            return StatusFirst + IconLists.Clamp(iconIndex, StatusCount);
        }

        public static int GetProjectTypeIconIndex(int iconIndex, bool closed)
        {
            // Type 2 gives 31 + 2 = 33 when open and 31 + 10 + 2 = 43 when closed.
            return ProjectTypeFirst + (closed ? ProjectTypeCount : 0) + IconLists.Clamp(iconIndex, ProjectTypeCount);
        }
    }

    public static class Control96IconList
    {
        public const int Category = 0;
        public const int Contact = 1;
        public const int Company = 2;
        public const int Project = 3;

        public static ImageList ImageList { get; } = IconLists.Create(4, 96);
    }

    internal static class IconLists
    {
        internal static ImageList Create(int count, int size)
        {
            var list = new ImageList { ImageSize = new Size(size, size), ColorDepth = ColorDepth.Depth32Bit };
            for (var i = 0; i < count; i++)
            {
                list.Images.Add(new Bitmap(size, size));
            }
            return list;
        }

        internal static int Clamp(int value, int count)
        {
            // Keeps value within 0 to count - 1; a count of 0 or less yields 0.
            return Math.Max(0, Math.Min(value, count - 1));
        }
    }
}
