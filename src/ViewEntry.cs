/*
 * Describes a labelled entry with text lines. Setting Name lowercases it and strips trailing
 * colons, so "Status:" is stored as "status". Two subclasses add public fields: an icon index and
 * property type, or a percent value.
 */
using System;
using System.Collections.Generic;

namespace PELDEBEX.Client.Entity
{
    public class ViewEntry
    {
        string m_name;
        public String Name
        {
            get
            {
                return m_name;
            }

            set
            {
                // A null value throws here; TrimEnd removes every trailing colon, e.g. "Due::"
                // becomes "due".
                m_name = value.ToLower().TrimEnd(':');
            }
        }

        public List<String> Lines { get; private set; }

        public ViewEntry()
        {
            Lines = new List<string>();
        }

        public ViewEntry(String name, params String[] lines)
        {
            Lines = new List<String>();

            Name = name;
            Lines.AddRange(lines);
        }
    }


    public class ProjectPropertyViewEntry : ViewEntry
    {
        /// <summary>
        /// Starts at -1 until a caller assigns an index.
        /// </summary>
        public int IconIndex = -1;
        public PELDEBEX.ServerCluster.Entity.ProjectPropertyType PropertyType;

        public ProjectPropertyViewEntry()
            : base()
        {
        }
    }

    public class ProjectPercentCompleteViewEntry : ViewEntry
    {
        public int PercentComplete = 0;

        public ProjectPercentCompleteViewEntry()
            : base()
        {
        }
    }
}
