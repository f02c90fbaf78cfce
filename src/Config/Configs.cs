/*
 * Holds in-memory display settings for entity summaries, project fields and the soft phone. Each
 * settings class exposes one shared instance through a settable static Current, and InstanceOf
 * simply returns it. Every summary config has the same set of units, and each subclass's
 * constructor chooses which of them form Units and in what order. GetVisibleUnitList then filters
 * that order by each unit's Visible flag. Soft phone values are read from appSettings when an
 * instance is created.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// One block of a summary view; it starts visible, with the item limit passed in.
    /// </summary>
    public class GeneralUnit
    {
        public GeneralUnit(int max)
        {
            Max = max;
        }

        public bool Visible { get; set; } = true;
        public int Max { get; set; }
    }

    // The units shared by the summary configs; Max is 10 for related entities and 20 for items.
    public abstract class SummaryConfig
    {
        public GeneralUnit Details { get; } = new GeneralUnit(0);
        public GeneralUnit Category { get; } = new GeneralUnit(10);
        public GeneralUnit Sharing { get; } = new GeneralUnit(0);
        public GeneralUnit CustomFields { get; } = new GeneralUnit(0);
        public GeneralUnit Project { get; } = new GeneralUnit(10);
        public GeneralUnit Contact { get; } = new GeneralUnit(10);
        /// <summary>
        /// Opportunity through SMS belong to none of the Units lists set by the subclasses below,
        /// so GetVisibleUnitList never returns them for these summaries.
        /// </summary>
        public GeneralUnit Opportunity { get; } = new GeneralUnit(20);
        public GeneralUnit IncomingEmail { get; } = new GeneralUnit(20);
        public GeneralUnit OutgoingEmail { get; } = new GeneralUnit(20);
        public GeneralUnit Call { get; } = new GeneralUnit(20);
        public GeneralUnit Task { get; } = new GeneralUnit(20);
        public GeneralUnit Calendar { get; } = new GeneralUnit(20);
        public GeneralUnit Note { get; } = new GeneralUnit(20);
        public GeneralUnit Waybill { get; } = new GeneralUnit(20);
        public GeneralUnit Ticket { get; } = new GeneralUnit(20);
        public GeneralUnit Invoice { get; } = new GeneralUnit(20);
        public GeneralUnit SMS { get; } = new GeneralUnit(20);
        public bool UseTwoColumns { get; set; } = true;

        // The block units in the order their blocks are shown; tests may reorder it.
        public List<GeneralUnit> Units { get; protected set; }

        /// <summary>
        /// Returns a new list in Units order. Units stays null until a subclass constructor sets
        /// it, so a subclass must assign it before this is called.
        /// </summary>
        public IList<GeneralUnit> GetVisibleUnitList()
        {
            return Units.Where(u => u.Visible).ToList();
        }
    }

    public class ContactSummaryConfig : SummaryConfig
    {
        public ContactSummaryConfig()
        {
            // Contact summaries show Details, Category, Sharing, CustomFields and Project, in that
            // order.
            Units = new List<GeneralUnit> { Details, Category, Sharing, CustomFields, Project };
        }

        /// <summary>
        /// One shared instance; assigning a new one changes what InstanceOf returns to every caller
        /// from then on.
        /// </summary>
        public static ContactSummaryConfig Current { get; set; } = new ContactSummaryConfig();

        public static ContactSummaryConfig InstanceOf()
        {
            return Current;
        }
    }

    public class CompanySummaryConfig : SummaryConfig
    {
        public CompanySummaryConfig()
        {
            Units = new List<GeneralUnit> { Details, Category, Sharing, CustomFields, Project, Contact };
        }

        public static CompanySummaryConfig Current { get; set; } = new CompanySummaryConfig();

        public static CompanySummaryConfig InstanceOf()
        {
            return Current;
        }
    }

    public class ProjectSummaryConfig : SummaryConfig
    {
        /// <summary>
        /// Only project summaries have a Company unit; it comes third in their order.
        /// </summary>
        public GeneralUnit Company { get; } = new GeneralUnit(10);

        public ProjectSummaryConfig()
        {
            // Unlike the contact and company order, Sharing is last here.
            Units = new List<GeneralUnit> { Details, Category, Company, Contact, CustomFields, Sharing };
        }

        public static ProjectSummaryConfig Current { get; set; } = new ProjectSummaryConfig();

        public static ProjectSummaryConfig InstanceOf()
        {
            return Current;
        }
    }

    public class ProjectField
    {
        private readonly string m_caption;

        public ProjectField(string caption)
        {
            m_caption = caption;
        }

        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Returns the caption, so any display that calls ToString shows the field by its caption.
        /// </summary>
        public override string ToString()
        {
            return m_caption;
        }
    }

    public class ProjectFieldsConfig
    {
        public ProjectField TicketIDField { get; } = new ProjectField("Ticket ID");
        public ProjectField TypeField { get; } = new ProjectField("Type");
        public ProjectField StatusField { get; } = new ProjectField("Status");
        public ProjectField PriorityField { get; } = new ProjectField("Priority");
        public ProjectField StartDateField { get; } = new ProjectField("Start date");
        public ProjectField EndDateField { get; } = new ProjectField("End date");
        public ProjectField CompleteField { get; } = new ProjectField("Complete");
        public ProjectField CategoriesField { get; } = new ProjectField("Categories");

        public static ProjectFieldsConfig Current { get; set; } = new ProjectFieldsConfig();

        public static ProjectFieldsConfig InstanceOf()
        {
            return Current;
        }
    }

    public class SoftPhoneConfig
    {
        /// <summary>
        /// Read once, when the instance is built; a missing key leaves the value null.
        /// </summary>
        public string CurrentCountryCode { get; set; } = ConfigurationManager.AppSettings["SoftPhone.CurrentCountryCode"];
        public string InternationalCallPrefix { get; set; } = ConfigurationManager.AppSettings["SoftPhone.InternationalCallPrefix"];

        public static SoftPhoneConfig Current { get; set; } = new SoftPhoneConfig();

        public static SoftPhoneConfig InstanceOf()
        {
            return Current;
        }
    }
}
