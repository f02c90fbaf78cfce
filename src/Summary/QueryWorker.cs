/*
 * Builds the ViewContent summary for a selected category, company, contact or project. _Run
 * overrides the AsyncWorker base, switches on the item's EntityType and passes it to one of four
 * Query overloads; any other type yields null. Each overload reads the full record through its DB
 * class, sets the header name and icon, then adds ViewBlocks of labelled ViewEntry rows. For
 * contacts, companies and projects it also adds activity rows through content.AddItem. For those
 * three types the matching SummaryConfig singleton decides which units appear, in what order, how
 * many rows each may list and whether two columns are used; most blocks are parked in a per-unit
 * dictionary and appended in the configured order near the end. The static helpers format postal
 * addresses, contact names and multi-line comments, and _parentEntity, set once by the
 * constructor, is passed to every email and calendar lookup.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Email;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Entity.Summary
{
    using Entity = PELDEBEX.ServerCluster.Object.Entity;
    using Calendar = PELDEBEX.ServerCluster.Calendar.Calendar;
    using Email = PELDEBEX.ServerCluster.Email.Email;
    using Contact = PELDEBEX.ServerCluster.Entity.Contact;
    using PhoneNumber = PELDEBEX.ServerCluster.Property.PhoneNumber;

    public partial class QueryWorker : AsyncWorker<IEntityItem, ViewContent>
    {
        /// <summary>
        /// Context entity set by the constructor and never changed. It is passed as the second
        /// argument to every EmailDB.ReadTopLatest and CalendarDB.ReadTopLatest call, in the
        /// contact, company and project summaries alike, and nowhere else.
        /// </summary>
        private readonly Entity _parentEntity;

        public QueryWorker(Entity parentEntity)
        {
            _parentEntity = parentEntity;
        }

        /// <summary>
        /// Dispatches on EntityType and casts the item to the matching concrete type. The cast
        /// assumes that EntityType agrees with the runtime class; a mismatch would throw
        /// InvalidCastException. Types without a case fall through the switch, so the result stays
        /// null and the caller receives no content.
        /// </summary>
        protected override ViewContent _Run(IEntityItem entity)
        {
            ViewContent content = null;

            switch (entity.EntityType)
            {
                case EntityType.Category:
                    content = Query((CategoryItem)entity);
                    break;

                case EntityType.Company:
                    content = Query((CompanyItem)entity);
                    break;

                case EntityType.Contact:
                    content = Query((ContactItem)entity);
                    break;

                case EntityType.Project:
                    content = Query((ProjectItem)entity);
                    break;
            }

            return content;
        }

        /// <summary>
        /// Category summary. It uses no summary config and adds no activity items: only an
        /// owner/created/modified block, an optional shared-users block and an optional comment
        /// block, always in that order.
        /// </summary>
        private static ViewContent Query(CategoryItem e)
        {
            // The header name comes from the list item e, not from the freshly read record, so it
            // shows whatever name the caller's item held.
            CategoryLong category = CategoryDB.Read(e.Id);
            ViewContent content = new ViewContent { Name = e.Name, Icon = Control96IconList.ImageList.Images[Control96IconList.Category] };

            ViewBlock block = new ViewBlock();

            // The root and public categories belong to no real user, so they get the fixed label
            // C599 instead of an owner lookup. Every other category resolves OwnerId through
            // UserDB.
            if (category.Category.Id != Constants.RootCategoryId && category.Category.Id != Constants.PublicCategoryId)
            {
                // An owner id that UserDB cannot resolve is shown as the C015 text rather than
                // being omitted, so the owner row is always present.
                UserItem user = UserDB.UserFromUserId(category.Category.OwnerId);

                if (user != null)
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C93), new[] { user.Name }));
                }
                else
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C93), new[] { LanguageService.GetString(LanguageConstant.C015) }));
                }
            }
            else
            {
                block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C93), new[] { LanguageService.GetString(LanguageConstant.C599) }));
            }
            // Timestamps are converted with ToLocalTime and formatted with the current culture's
            // general pattern, so the same record renders differently on machines with different
            // time zones or cultures.
            block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C288), new[] { category.Category.CreatedOn.ToLocalTime().ToString(CultureInfo.CurrentCulture) }));
            block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C358), new[] { category.Category.ModifiedOn.ToLocalTime().ToString(CultureInfo.CurrentCulture) }));

            // This block always holds three entries (owner, created, modified), so it is always
            // added and always comes first.
            content.Blocks.Add(block);

            // Shared user ids that UserDB cannot resolve are dropped silently. If none resolve, no
            // sharing block is added at all, even though SharedToUsers was non-empty.
            if (category.SharedToUsers.Count > 0)
            {
                ViewBlock details = new ViewBlock();
                List<UserItem> users = category.SharedToUsers.Select(UserDB.UserFromUserId).Where(u => u != null).ToList();

                if (users.Count > 0)
                {
                    // Names are sorted and joined into one line, so three shared users become a
                    // single entry such as "A, B, C" rather than three rows.
                    IEnumerable<string> names = users.OrderBy(u => u.Name).Select(u => u.Name);

                    details.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C198), new[] { string.Join(", ", names) }));
                    content.Blocks.Add(details);
                }
            }

            // A comment made only of whitespace fails the trimmed test and adds no block. A real
            // comment is split into paragraphs by ToParagraphs, one line per non-empty line of
            // text.
            if (!string.IsNullOrEmpty(category.Category.Comment) && !string.IsNullOrEmpty(category.Category.Comment.Trim()))
            {
                ViewBlock details = new ViewBlock();
                details.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C232), ToParagraphs(category.Category.Comment)));
                content.Blocks.Add(details);
            }

            return content;
        }

        /// <summary>
        /// Contact summary. Property units (details, category, sharing, custom fields, projects)
        /// fill blocks in unitDic, and those blocks are appended in the configured unit order.
        /// Activity items (opportunities, emails, calls, tasks, calendar, notes, waybills, tickets,
        /// invoices, SMS) are then added through AddItem, each capped by its unit's Max.
        /// </summary>
        private ViewContent Query(ContactItem e)
        {
            // The visible unit list fixes both which units may show and the order of their blocks.
            // A null list returns the header only, before any photo or relation is loaded.
            IList<GeneralUnit> visibleUnitArray = ContactSummaryConfig.InstanceOf().GetVisibleUnitList();
            ContactLong contact = ContactDB.Read(e.Id);
            // The header name is built from prefix, first name, last name and job title by
            // GetContactFormattedName, not taken from e.Name as in the other overloads.
            string contactFormattedName = GetContactFormattedName(contact.Contact);
            ViewContent content = new ViewContent { Name = contactFormattedName };

            if (visibleUnitArray == null)
            {
                return content;
            }

            // Every visible unit starts with an empty block, so the final loop can index
            // unitDic[s] without a missing-key check. Units that produce nothing simply keep their
            // empty block and are skipped. ToDictionary throws if the config lists the same unit
            // twice.
            Dictionary<GeneralUnit, ViewBlock> unitDic = visibleUnitArray.ToDictionary(unit => unit, unit => new ViewBlock());

            // Only the first photo is used, decoded from its raw bytes with Image.FromStream.
            if (contact.Photos.Count > 0)
            {
                try
                {
                    MemoryStream stream = new MemoryStream(contact.Photos[0].PictureStream);
                    content.Icon = Image.FromStream(stream);
                }
                catch (Exception ex)
                {
                    // If decoding fails, the error is logged and a warning box built from C031 and
                    // C706 is shown, but the summary is still built. Icon stays null, and the
                    // fallback below assigns the stock contact image.
                    m_logger.LogError(ex, "Error parsing contact photo");

                    PELDEBEXMessageBox.Show(
                        LanguageService.GetString(LanguageConstant.C031),
                        LanguageService.GetString(LanguageConstant.C706),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }

            // This covers both a contact with no photos and a photo that failed to decode.
            if (content.Icon == null)
            {
                content.Icon = Control96IconList.ImageList.Images[Control96IconList.Contact];
            }

            // The cached ContactItem is required for the relation, date-range and activity queries
            // below. If the cache has no entry for this id, the content returned has only the name
            // and icon.
            ContactItem contactItem = ContactDB.ContactFromContactId(contact.Contact.Id);

            if (contactItem == null)
            {
                return content;
            }

            // Column index for the later custom-field and project blocks. It becomes 1 once the
            // details, category or sharing unit produces entries, and is forced back to 0 below
            // when the config does not use two columns.
            int isDetailsAddToCenterColumnOrLeftColumn = 0;

            // The details block collects linked companies, phone numbers, email addresses, postal
            // addresses, comment, homepage, birthday and optionally priority, in that fixed order,
            // whatever the order of the labels or defaults.
            if (ContactSummaryConfig.InstanceOf().Details.Visible)
            {
                ViewBlock block = new ViewBlock();

                // Lists ids of companies linked to this contact through the Contact relation type.
                // Ids that CompanyDB cannot resolve are dropped by the dictionary step.
                Guid[] array = EntityRelationDB.ListAllIds(e.EntityType, e.Id, EntityType.Company, EntityRelationType.Contact);
                IDictionary<Guid, CompanyItem> iDictionary = new Dictionary<Guid, CompanyItem>();

                foreach (Guid guid in array)
                {
                    CompanyItem companyItem = CompanyDB.CompanyFromCompanyId(guid);
                    if (companyItem != null)
                    {
                        iDictionary[guid] = companyItem;
                    }
                }

                // Reorders the resolved ids alphabetically by company name, so the company rows
                // appear in name order regardless of relation order.
                array = iDictionary.OrderBy(m => m.Value.Name).Select(m => m.Key).ToArray();

                IList<ContactToCompanyDateRange> contactToCompanyDateRanges = new List<ContactToCompanyDateRange>();

                // Date ranges are fetched once for the contact, and only when the global setting
                // is on and at least one company is linked. Otherwise the empty list stands, so
                // every entry gets an empty DateRanges.
                if (Global.Global.ShowContactToCompanyDateRange && array.Length > 0)
                {
                    contactToCompanyDateRanges = ServerProvider.Server.ContactToCompanyDateRangeDB.LoadAllByContactId(contactItem.Id);
                }

                // set associated company with date relationship
                foreach (Guid guid in array)
                {
                    // Each company row carries the contact id, the company id and the date ranges
                    // belonging to that company, so the entry can display or edit the
                    // contact-to-company ranges itself.
                    CompanyViewEntry entry = new CompanyViewEntry { Name = EntityName.Company, CompanyId = guid };

                    entry.ShowDateRange = Global.Global.ShowContactToCompanyDateRange;
                    entry.ContactId = contactItem.Id;
                    // Filters the contact's ranges down to this company; a contact linked to two
                    // companies gets disjoint subsets.
                    entry.DateRanges = contactToCompanyDateRanges.Where(m => m.CompanyId == guid).ToList();

                    // Re-reads the company item; only companies that resolve at this point become
                    // rows.
                    CompanyItem companyItem = CompanyDB.CompanyFromCompanyId(guid);

                    if (companyItem != null)
                    {
                        entry.Company = companyItem.Name;

                        block.Entries.Add(entry);
                    }
                }

                // Default numbers come first, because OrderByDescending on a bool puts true before
                // false; the rest follow in label order.
                foreach (PhoneNumber phoneNumber in contact.PhoneNumbers.OrderByDescending(p => p.IsDefault).ThenBy(p => p.Label))
                {
                    string name = LanguageService.GetString(LanguageConstant.C880);
                    // A custom label replaces the generic C880 name after lowercasing and trimming
                    // colons at both ends, so "Mobile:" becomes "mobile". An empty or null label
                    // keeps C880.
                    if (!string.IsNullOrEmpty(phoneNumber.Label))
                        name = phoneNumber.Label.ToLower().Trim(':') ?? "";
                    // Display text comes from the client library's PhoneNumber.FormatPhoneNumber,
                    // while the raw PhoneNumber and the list item are kept on the entry for any
                    // action the view performs.
                    string formatPhoneNumber = PELDEBEX.Library.ClientLibrary.PhoneNumber.FormatPhoneNumber(phoneNumber);
                    PhoneNumberViewEntry entry = new PhoneNumberViewEntry { Name = name, FormatPhoneNumber = formatPhoneNumber, PhoneNumber = phoneNumber, EntityItem = e };
                    block.Entries.Add(entry);
                }

                // Same default-first, then-by-label order and label rule as phone numbers, with
                // C879 as the generic name. ToName is the list item's name, carried on the entry
                // alongside the address.
                foreach (EmailAddress emailAddress in contact.EmailAddresses.OrderByDescending(p => p.IsDefault).ThenBy(p => p.Label))
                {
                    string name = LanguageService.GetString(LanguageConstant.C879);
                    if (!string.IsNullOrEmpty(emailAddress.Label))
                        name = emailAddress.Label.ToLower().Trim(':') ?? "";
                    EmailViewEntry entry = new EmailViewEntry { Name = name, Email = emailAddress.Email, ToName = e.Name };
                    block.Entries.Add(entry);
                }

                // Same ordering rule again. An address whose ToString is empty or whitespace is
                // skipped, so blank address records add no row.
                foreach (PostAddress postAddress in contact.PostAddresses.OrderByDescending(p => p.IsDefault).ThenBy(p => p.Label))
                {
                    if (!string.IsNullOrEmpty(postAddress.ToString().Trim()))
                    {
                        string name = LanguageService.GetString(LanguageConstant.C881);
                        if (!string.IsNullOrEmpty(postAddress.Label))
                            name = postAddress.Label.ToLower().Trim(':') ?? "";
                        ViewEntry entry = new ViewEntry { Name = name };
                        // The whole address becomes a single line string from
                        // PostAddressToParagraphs, which keeps street lines separated by newlines
                        // inside that one string.
                        entry.Lines.Add(PostAddressToParagraphs(postAddress));
                        block.Entries.Add(entry);
                    }
                }

                // The test here is only IsNullOrEmpty, so a whitespace-only comment still adds an
                // entry, unlike the trimmed test used for categories, companies and projects.
                if (!string.IsNullOrEmpty(contact.Contact.Comment))
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C232), ToParagraphs(contact.Contact.Comment)));
                }

                // A homepage equal to Habitat under StringUtils.EqualsInvariant adds no row, nor
                // does a null or empty one.
                if (!string.IsNullOrEmpty(contact.Contact.Homepage) && !StringUtils.EqualsInvariant(contact.Contact.Homepage, Habitat))
                {
                    string name = LanguageService.GetString(LanguageConstant.C394);
                    HomePageViewEntry entry = new HomePageViewEntry { Name = name, HomePage = contact.Contact.Homepage };
                    block.Entries.Add(entry);
                }

                // DateTime.MinValue marks an unset birthday. The "d" format is the current
                // culture's short date pattern, and no time-zone conversion is applied, unlike the
                // created and modified stamps.
                if (contact.Contact.Birthday != DateTime.MinValue)
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C060), new[] { contact.Contact.Birthday.ToString("d") }));
                }

                if (Global.Global.ShowPriority)
                {
                    // The "#.00#" format shows two to three decimals and drops a zero integer
                    // part: 3.5 shows as "3.50", 2.125 as "2.125" and 0.25 as ".25".
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C358) + " ", new[] { contact.Contact.Priority.ToString("#.00#") }));
                }

                // An empty details block leaves the placeholder from unitDic in place and does not
                // move later blocks to column 1.
                if (block.Entries.Count > 0)
                {
                    unitDic[ContactSummaryConfig.InstanceOf().Details] = block;
                    isDetailsAddToCenterColumnOrLeftColumn = 1;
                }
            }
            // Category unit: linked categories sorted by path, capped at Category.Max, with an
            // overflow row counting the rest.
            if (ContactSummaryConfig.InstanceOf().Category.Visible)
            {
                Guid[] array = EntityRelationDB.ListAllIds(e.EntityType, e.Id, EntityType.Category, EntityRelationType.Contact);
                IDictionary<Guid, CategoryItem> iDictionary = new Dictionary<Guid, CategoryItem>();

                foreach (Guid guid in array)
                {
                    CategoryItem categoryItem = CategoryDB.CategoryFromCategoryId(guid);

                    if (categoryItem != null)
                    {
                        iDictionary[guid] = categoryItem;
                    }
                }

                // Sorting by Path keeps categories of the same branch together; only ids that
                // resolved in the loop above remain.
                array = iDictionary.OrderBy(m => m.Value.Path).Select(m => m.Key).ToArray();

                if (array.Length > 0)
                {
                    ViewBlock block = new ViewBlock();
                    int num = 0;
                    bool viewEntryExceedMaxCount = false;

                    foreach (Guid guid in array)
                    {
                        // The cap check runs before each entry is built. With Max 5 and 7
                        // categories, five rows are added and the sixth pass sets the flag. With
                        // exactly 5, the loop ends normally and no overflow row appears. With Max
                        // 0, the first pass sets the flag.
                        if (num >= ContactSummaryConfig.InstanceOf().Category.Max)
                        {
                            viewEntryExceedMaxCount = true;

                            break;
                        }

                        CategoryViewEntry entry = new CategoryViewEntry { Name = EntityName.Category, CategoryId = guid };
                        CategoryItem categoryItem = CategoryDB.CategoryFromCategoryId(guid);
                        if (categoryItem != null)
                        {
                            entry.Category = categoryItem.FullPathWithoutAllCategories;
                            block.Entries.Add(entry);

                            num++;
                        }
                    }
                    if (viewEntryExceedMaxCount)
                    {
                        // The remainder is the resolved total minus the rows shown: 7 categories
                        // with Max 5 gives 2, and the C528 text receives 2 with the plural
                        // category word. A remainder of 1 picks the singular word.
                        int num2 = array.Length - num;
                        ViewEntry entry = new ViewEntry { Name = Ellipsis };
                        entry.Lines.Add(LanguageService.GetString(LanguageConstant.C528, num2, (num2 == 1) ? EntityName.Category.ToLower() : EntityName.CategoryPlural.ToLower()));
                        block.Entries.Add(entry);
                    }
                    // The block is only stored when it has rows, but a non-empty array always
                    // yields at least one row or the overflow row.
                    if (block.Entries.Count > 0)
                    {
                        unitDic[ContactSummaryConfig.InstanceOf().Category] = block;
                        isDetailsAddToCenterColumnOrLeftColumn = 1;
                    }
                }
            }
            // Sharing unit: last activity (when set), owner, created and modified times, and
            // shared users.
            if (ContactSummaryConfig.InstanceOf().Sharing.Visible)
            {
                ViewBlock block = new ViewBlock();

                // DateTime.MinValue marks a contact with no recorded activity, and no row is added
                // for it.
                if (contact.Contact.LastActivityTime != DateTime.MinValue)
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C261), new[] { contact.Contact.LastActivityTime.ToLocalTime().ToString(CultureInfo.CurrentCulture) }));
                }

                // As in the category summary, an unresolved owner shows as C015 rather than being
                // left out.
                UserItem userItem = UserDB.UserFromUserId(contact.Contact.OwnerId);

                if (userItem != null)
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C93), new[] { userItem.Name }));
                }
                else
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C93), new[] { LanguageService.GetString(LanguageConstant.C015) }));
                }

                block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C288), new[] { contact.Contact.CreatedOn.ToLocalTime().ToString(CultureInfo.CurrentCulture) }));
                block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C358), new[] { contact.Contact.ModifiedOn.ToLocalTime().ToString(CultureInfo.CurrentCulture) }));

                if (contact.SharedToUsers.Count > 0)
                {
                    // Shared user ids that UserDB cannot resolve are dropped; if none resolve, the
                    // shared-users row is omitted while the rest of the block remains.
                    var users = contact.SharedToUsers.Select(UserDB.UserFromUserId).Where(m => m != null).ToList();

                    if (users.Count > 0)
                    {
                        IEnumerable<string> names = users.OrderBy(m => m.Name).Select(m => m.Name);

                        block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C198), new[] { string.Join(", ", names) }));
                    }
                }
                // Owner, created and modified rows are always added above, so this check always
                // passes, and a visible sharing unit always sets the column flag to 1.
                if (block.Entries.Count > 0)
                {
                    unitDic[ContactSummaryConfig.InstanceOf().Sharing] = block;
                    isDetailsAddToCenterColumnOrLeftColumn = 1;
                }
            }

            // With a single-column layout, the custom-field and project blocks get ColumnIndex 0
            // whatever was shown before.
            if (!ContactSummaryConfig.InstanceOf().UseTwoColumns)
            {
                isDetailsAddToCenterColumnOrLeftColumn = 0;
            }

            if (ContactSummaryConfig.InstanceOf().CustomFields.Visible)
            {
                SpecialExtensionContainer extension = contact.Extension;
                // A custom-field block is built only when the extension container holds more than
                // one value; a container with zero or one extension adds nothing.
                if (extension != null && extension.Extensions.Count > 1)
                {
                    // Only this block and the project block take the computed column index. The
                    // details, category and sharing blocks keep ViewBlock's default ColumnIndex.
                    ViewBlock block = new ViewBlock { ColumnIndex = isDetailsAddToCenterColumnOrLeftColumn };

                    var metaList = contact.ContactMetas.ToList();

                    // EntityMetaComparer fixes the display order of the custom fields before both
                    // passes, so the label width and the row order come from the same sequence.
                    EntityMetaComparer comparer = new EntityMetaComparer();
                    metaList.Sort(comparer);

                    // Two passes over the same fields: the first finds the longest description
                    // among fields that will actually be shown, and the second builds rows that
                    // all carry that width, so labels can be aligned.
                    int labelMaxLength = 0;

                    foreach (var metaField in metaList)
                    {
                        // A field is shown only if its value is non-null and not a whitespace-only
                        // string. The two checks below also skip lists of strings and date values
                        // that carry no content.
                        if (extension.Extensions[metaField.Name] != null && extension.Extensions[metaField.Name] != null
                            && !(extension.Extensions[metaField.Name] is string
                            && extension.Extensions[metaField.Name].ToString().Trim() == ""))
                        {
                            var aryItems = extension.Extensions[metaField.Name] as IList<string>;

                            // All returns true on an empty sequence, so an empty string list is
                            // skipped as well as one whose items are all blank.
                            if (aryItems != null && aryItems.All(string.IsNullOrWhiteSpace))
                                continue;

                            // A DateTime equal to SqlDateTime.MinValue is the database's smallest
                            // date and is treated as no value.
                            if (extension.Extensions[metaField.Name] is DateTime && (DateTime)extension.Extensions[metaField.Name] == SqlDateTime.MinValue)
                                continue;

                            // Only shown fields widen the label column. A long description on a
                            // hidden field does not affect labelMaxLength.
                            labelMaxLength = metaField.Description.Length > labelMaxLength ? metaField.Description.Length : labelMaxLength;
                        }
                    }

                    foreach (var metaField in metaList)
                    {
                        if (extension.Extensions[metaField.Name] != null && extension.Extensions[metaField.Name] != null
                            && !(extension.Extensions[metaField.Name] is string
                            && extension.Extensions[metaField.Name].ToString().Trim() == ""))
                        {
                            var aryItems = extension.Extensions[metaField.Name] as IList<string>;

                            if (aryItems != null && aryItems.All(string.IsNullOrWhiteSpace))
                                continue;

                            if (extension.Extensions[metaField.Name] is DateTime && (DateTime)extension.Extensions[metaField.Name] == SqlDateTime.MinValue)
                                continue;

                            // CustomField.GetValue turns the stored object into display text
                            // according to the meta field. The skip tests must match those of the
                            // first pass, or labelMaxLength would no longer fit the rows shown.
                            var value = CustomField.GetValue(metaField, extension.Extensions[metaField.Name]);

                            if (metaField.DataType == DataType.URL || metaField.DataType == DataType.Email)
                            {
                                if (!string.IsNullOrWhiteSpace(value))
                                {
                                    // For URL and email fields, only values starting with Habitat
                                    // or _prefix, compared ordinal and case-insensitively, become
                                    // clickable HomePageViewEntry rows. Any other value, including
                                    // a URL without either prefix, falls through to a plain text
                                    // row.
                                    if (value.StartsWith(Habitat, StringComparison.OrdinalIgnoreCase)
                                        || value.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase))
                                    {
                                        HomePageViewEntry entry = new HomePageViewEntry { Name = metaField.Description, HomePage = value, LabelMaxLength = labelMaxLength };
                                        block.Entries.Add(entry);
                                        continue;
                                    }
                                }
                            }

                            block.Entries.Add(new ViewEntry(metaField.Description, labelMaxLength, new[] { value }));
                        }
                    }
                    // The block is stored even if every field was skipped; the final loop then
                    // drops it because it has no entries.
                    unitDic[ContactSummaryConfig.InstanceOf().CustomFields] = block;
                }
            }
            if (ContactSummaryConfig.InstanceOf().Project.Visible)
            {
                // For a system contact the relation lookup uses ContactSystemId instead of the
                // contact's own id, so linked projects are found under the system identifier.
                var projectIdArray = EntityRelationDB.ListAllIds(EntityType.Contact, contactItem.IfSystem ? contactItem.ContactSystemId : contact.Contact.Id, EntityType.Project, EntityRelationType.Project);
                IDictionary<Guid, ProjectItem> projectIdDic = new Dictionary<Guid, ProjectItem>();

                foreach (Guid guid in projectIdArray)
                {
                    ProjectItem projectItem = ProjectDB.ProjectFromProjectId(guid);

                    if (projectItem != null)
                    {
                        projectIdDic[guid] = projectItem;
                    }
                }

                // Keeps only projects that ProjectDB resolved and orders them by name.
                projectIdArray = projectIdDic.OrderBy(m => m.Value.Name).Select(m => m.Key).ToArray();

                int num = 0;
                bool viewEntryExceedMaxCount = false;
                // Unlike the category block, this block is built even when there are no projects;
                // an empty block is stored and later dropped by the final loop.
                ViewBlock block = new ViewBlock { ColumnIndex = isDetailsAddToCenterColumnOrLeftColumn };
                foreach (Guid id in projectIdArray)
                {
                    // Same cap rule as categories: rows stop at Project.Max, and the flag is set
                    // only when at least one more project exists.
                    if (num >= ContactSummaryConfig.InstanceOf().Project.Max)
                    {
                        viewEntryExceedMaxCount = true;
                        break;
                    }

                    // Each project is read again by id; the name shown is taken from this second
                    // read.
                    ProjectItem projectItem = ProjectDB.ProjectFromProjectId(id);

                    ProjectViewEntry entry = new ProjectViewEntry { Name = EntityName.Project, ProjectId = id };
                    entry.Project = projectItem.Name;
                    block.Entries.Add(entry);
                    num++;
                }
                // The remainder is the number of resolved projects left out, e.g. 12 projects with
                // Max 10 shows 2 and the plural project word.
                if (viewEntryExceedMaxCount)
                {
                    int num2 = projectIdArray.Length - num;
                    ViewEntry entry = new ViewEntry { Name = Ellipsis };
                    entry.Lines.Add(LanguageService.GetString(LanguageConstant.C528, num2, (num2 == 1) ? EntityName.Project.ToLower() : EntityName.ProjectPlural.ToLower()));
                    block.Entries.Add(entry);
                }
                unitDic[ContactSummaryConfig.InstanceOf().Project] = block;
            }

            // Appends unit blocks in the configured order, not in the order they were built. Units
            // with no entries, including units this overload never fills, are skipped.
            foreach (GeneralUnit s in visibleUnitArray)
            {
                if (unitDic[s] != null && unitDic[s].Entries.Count > 0)
                {
                    content.Blocks.Add(unitDic[s]);
                }
            }

            // Activity items follow the blocks. Each kind is fetched with its own Max as a
            // top-latest query and added through AddItem with the local time used for that kind.
            if (ContactSummaryConfig.InstanceOf().Opportunity.Visible)
            {
                // Opportunities are loaded for the contact's entity with the shared flag fixed to
                // false; the company summary derives that flag from ItemList.
                OpportunityListViewSet opportunities = ServerProvider.Server.OpportunityDB.LoadAllTopLatest(contactItem.Entity, false, ContactSummaryConfig.InstanceOf().Opportunity.Max);

                foreach (OpportunityListView o in opportunities.Data)
                {
                    // An opportunity with no stage counts as not won.
                    bool isWon = o.Stage?.IsCompletedWon ?? false;
                    content.AddItem(new ViewItem(o.Id, ItemType.Opportunity, o.Name, o.ModifiedOn.ToLocalTime(), o.OwnerId, isWon));
                }
            }

            // Incoming and outgoing emails are separate queries with separate caps, both using the
            // contact entity, _parentEntity and the entity level ItemList.Email reports for
            // contacts.
            if (ContactSummaryConfig.InstanceOf().IncomingEmail.Visible)
            {
                Entity contactEntity = new Entity(EntityType.Contact, contactItem.Id);
                EntityLevel entityLevel = ItemList.Email.GetEntityLevel(EntityType.Contact);

                foreach (Email email in ServerProvider.Server.EmailDB.ReadTopLatest(contactEntity, _parentEntity, entityLevel, ItemDirection.Incoming, ContactSummaryConfig.InstanceOf().IncomingEmail.Max))
                {
                    // Emails are dated by SentOn, and their direction is passed to the item.
                    content.AddItem(new ViewItem(email.Id, ItemType.Email, email.Subject, email.SentOn.ToLocalTime(), email.OwnerId, email.Direction));
                }
            }

            // Mirror of the incoming query with ItemDirection.Outgoing and the OutgoingEmail cap.
            if (ContactSummaryConfig.InstanceOf().OutgoingEmail.Visible)
            {
                Entity contactEntity = new Entity(EntityType.Contact, contactItem.Id);
                EntityLevel entityLevel = ItemList.Email.GetEntityLevel(EntityType.Contact);

                foreach (Email email in ServerProvider.Server.EmailDB.ReadTopLatest(contactEntity, _parentEntity, entityLevel, ItemDirection.Outgoing, ContactSummaryConfig.InstanceOf().OutgoingEmail.Max))
                {
                    content.AddItem(new ViewItem(email.Id, ItemType.Email, email.Subject, email.SentOn.ToLocalTime(), email.OwnerId, email.Direction));
                }
            }

            if (ContactSummaryConfig.InstanceOf().Call.Visible)
            {
                PhoneListViewSet calls = ServerProvider.Server.PhoneDB.LoadAllTopLatest(contactItem.Entity, false, ContactSummaryConfig.InstanceOf().Call.Max);

                // The other party's name and number are chosen by direction: caller fields for
                // incoming calls and callee fields for all others.
                foreach (PhoneListView c in calls.Data)
                {
                    string item;

                    if (c.Direction == ItemDirection.Incoming)
                    {
                        // A blank name shows the number alone, a blank number shows the name
                        // alone, and both give "Name (Number)", so name N and number 1 render as
                        // "N (1)".
                        item = string.IsNullOrWhiteSpace(c.CallerName) ? c.CallerNumber : string.IsNullOrWhiteSpace(c.CallerNumber) ? c.CallerName : c.CallerName + " (" + c.CallerNumber + ")";
                    }
                    else
                    {
                        item = string.IsNullOrWhiteSpace(c.CalleeName) ? c.CalleeNumber : string.IsNullOrWhiteSpace(c.CalleeNumber) ? c.CalleeName : c.CalleeName + " (" + c.CalleeNumber + ")";
                    }

                    // Calls are dated by StartTime and carry direction, recording and voicemail
                    // flags.
                    content.AddItem(new ViewItem(c.Id, ItemType.PhoneCall, item, c.StartTime.ToLocalTime(), c.OwnerId, c.Direction, c.HasRecording, c.HasVoicemail));
                }
            }

            if (ContactSummaryConfig.InstanceOf().Task.Visible)
            {
                // Tasks, notes, waybills, tickets and invoices for the contact all pass false as
                // the shared flag, and all except calls are dated by ModifiedOn.
                TaskListViewSet tasks = ServerProvider.Server.TaskDB.LoadAllTopLatest(contactItem.Entity, false, ContactSummaryConfig.InstanceOf().Task.Max);

                foreach (TaskListView t in tasks.Data)
                {
                    content.AddItem(new ViewItem(t.Id, ItemType.Task, t.Subject, t.ModifiedOn.ToLocalTime(), t.OwnerId));
                }
            }

            if (ContactSummaryConfig.InstanceOf().Calendar.Visible)
            {
                Entity contactEntity = new Entity(EntityType.Contact, contactItem.Id);

                foreach (Calendar calendar in ServerProvider.Server.CalendarDB.ReadTopLatest(contactEntity, _parentEntity, ContactSummaryConfig.InstanceOf().Calendar.Max))
                {
                    // The title is C197 used as a composite format string with the subject and the
                    // local start time; the item itself is dated by ModifiedOn, not by the start
                    // time.
                    content.AddItem(new ViewItem(calendar.Id, ItemType.Calendar, string.Format(LanguageService.GetString(LanguageConstant.C197), calendar.Subject, calendar.StartTime.ToLocalTime()), calendar.ModifiedOn.ToLocalTime(), calendar.OwnerId));
                }
            }

            if (ContactSummaryConfig.InstanceOf().Note.Visible)
            {
                Entity contactEntity = new Entity(EntityType.Contact, contactItem.Id);
                // Notes use a freshly built contact Entity, while the other LoadAllTopLatest calls
                // pass contactItem.Entity.
                NoteListViewSet notes = ServerProvider.Server.NoteDB.LoadAllTopLatest(contactEntity, false, ContactSummaryConfig.InstanceOf().Note.Max);

                foreach (NoteListView n in notes.Data)
                {
                    content.AddItem(new ViewItem(n.Id, ItemType.Note, n.Subject, n.ModifiedOn.ToLocalTime(), n.OwnerId));
                }
            }

            if (ContactSummaryConfig.InstanceOf().Waybill.Visible)
            {
                WaybillListViewSet waybills = ServerProvider.Server.WaybillDB.LoadAllTopLatest(contactItem.Entity, false, ContactSummaryConfig.InstanceOf().Waybill.Max);

                foreach (WaybillListView w in waybills.Data)
                {
                    // The waybill number is shown as the item title.
                    content.AddItem(new ViewItem(w.Id, ItemType.Waybill, w.WaybillNumber.ToString(), w.ModifiedOn.ToLocalTime(), w.OwnerId));
                }
            }

            if (ContactSummaryConfig.InstanceOf().Ticket.Visible)
            {
                TicketListViewSet tickets = ServerProvider.Server.TicketDB.LoadAllTopLatest(contactItem.Entity, false, ContactSummaryConfig.InstanceOf().Ticket.Max);

                foreach (TicketListView t in tickets.Data)
                {
                    content.AddItem(new ViewItem(t.Id, ItemType.Ticket, t.Subject, t.ModifiedOn.ToLocalTime(), t.OwnerId));
                }
            }

            if (ContactSummaryConfig.InstanceOf().Invoice.Visible)
            {
                InvoiceBaseListViewSet invoices = ServerProvider.Server.InvoiceBaseDB.LoadAllTopLatest(contactItem.Entity, false, ContactSummaryConfig.InstanceOf().Invoice.Max);

                foreach (InvoiceBaseListView i in invoices.Data)
                {
                    // Credit notes are marked by the second flag; all invoice types are added as
                    // ItemType.Sales.
                    bool isCredit = i.Type == InvoiceType.CreditNote;

                    content.AddItem(new ViewItem(i.Id, ItemType.Sales, i.InvoiceNumber, i.ModifiedOn.ToLocalTime(), i.OwnerId, false, isCredit));
                }
            }
            if (ContactSummaryConfig.InstanceOf().SMS.Visible)
            {
                SMSMainListViewSet messages = ServerProvider.Server.SMSMainDB.LoadAllTopLatest(contactItem.Entity, false, ContactSummaryConfig.InstanceOf().SMS.Max);
                foreach (var m in messages.Data)
                {
                    // If the customer name or number is blank, the text is "number(time)";
                    // otherwise "name(number, time)", so name N, number 1 and time T give "N(1,
                    // T)".
                    var message = (string.IsNullOrWhiteSpace(m.CustomerName) || string.IsNullOrWhiteSpace(m.CustomerNumber)) ? string.Format("{0}({1})", m.CustomerNumber, m.LastMessageTime.ToLocalTime()) : string.Format("{0}({1}, {2})", m.CustomerName, m.CustomerNumber, m.LastMessageTime.ToLocalTime());

                    content.AddItem(new ViewItem(m.Id, ItemType.SMS, message, m.ModifiedOn.ToLocalTime(), m.OwnerId));
                }
            }

            return content;
        }

        #region Company

        /// <summary>
        /// Company summary. It follows the contact overload's structure without a photo, adds a
        /// contacts unit, and derives a shared flag per activity type from ItemList.
        /// </summary>
        private ViewContent Query(CompanyItem e)
        {
            IList<GeneralUnit> visibleUnitArray = CompanySummaryConfig.InstanceOf().GetVisibleUnitList();
            CompanyLong company = CompanyDB.Read(e.Id);
            // The header name comes from the list item, and the icon from the stock company image.
            ViewContent content = new ViewContent { Name = e.Name, Icon = Control96IconList.ImageList.Images[Control96IconList.Company] };

            if (visibleUnitArray == null)
            {
                return content;
            }

            // Same placeholder scheme as for contacts: every visible unit starts with an empty
            // block, and a duplicated unit in the config makes ToDictionary throw.
            Dictionary<GeneralUnit, ViewBlock> unitDic = visibleUnitArray.ToDictionary(unit => unit, unit => new ViewBlock());

            // Only reached if the company image lookup returned null, in which case the stock
            // contact image is used instead.
            if (content.Icon == null)
            {
                content.Icon = Control96IconList.ImageList.Images[Control96IconList.Contact];
            }

            // The cached CompanyItem supplies the ids and entity used by the relation and activity
            // queries. A missing item returns the header only.
            CompanyItem companyItem = CompanyDB.CompanyFromCompanyId(company.Company.Id);

            if (companyItem == null)
            {
                return content;
            }

            int isDetailsAddToCenterColumnOrLeftColumn = 0;

            // The details block has no linked-company or birthday rows. Phone numbers, emails and
            // addresses use the same default-first ordering and label rules as contacts.
            if (CompanySummaryConfig.InstanceOf().Details.Visible)
            {
                ViewBlock block = new ViewBlock();

                if (company.PhoneNumbers.Count > 0)
                {
                    foreach (PhoneNumber phoneNumber in company.PhoneNumbers.OrderByDescending(p => p.IsDefault).ThenBy(p => p.Label))
                    {
                        string name = LanguageService.GetString(LanguageConstant.C880);
                        if (!string.IsNullOrEmpty(phoneNumber.Label))
                            name = phoneNumber.Label.ToLower().Trim(':') ?? "";
                        string formatPhoneNumber = PELDEBEX.Library.ClientLibrary.PhoneNumber.FormatPhoneNumber(phoneNumber);
                        PhoneNumberViewEntry entry = new PhoneNumberViewEntry { Name = name, FormatPhoneNumber = formatPhoneNumber, PhoneNumber = phoneNumber, EntityItem = e };
                        block.Entries.Add(entry);
                    }
                }

                if (company.EmailAddresses.Count > 0)
                {
                    foreach (EmailAddress emailAddress in company.EmailAddresses.OrderByDescending(p => p.IsDefault).ThenBy(p => p.Label))
                    {
                        string name = LanguageService.GetString(LanguageConstant.C879);
                        if (!string.IsNullOrEmpty(emailAddress.Label))
                            name = emailAddress.Label.ToLower().Trim(':') ?? "";
                        var entry = new EmailViewEntry { Name = name, Email = emailAddress.Email, ToName = e.Name };
                        block.Entries.Add(entry);
                    }
                }

                if (company.PostAddresses.Count > 0)
                {
                    // Unlike the contact summary, addresses are not checked for blank content, so
                    // an empty address record still adds a row with an empty line.
                    foreach (PostAddress postAddress in company.PostAddresses.OrderByDescending(p => p.IsDefault).ThenBy(p => p.Label))
                    {
                        string name = LanguageService.GetString(LanguageConstant.C881);
                        if (!string.IsNullOrEmpty(postAddress.Label))
                            name = postAddress.Label.ToLower().Trim(':') ?? "";

                        ViewEntry entry = new ViewEntry { Name = name };
                        entry.Lines.Add(PostAddressToParagraphs(postAddress));
                        block.Entries.Add(entry);
                    }
                }

                // Here the comment must contain non-whitespace text, so a comment of spaces adds
                // no row.
                if (!string.IsNullOrEmpty(company.Company.Comment) && !string.IsNullOrEmpty(company.Company.Comment.Trim()))
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C232), ToParagraphs(company.Company.Comment)));
                }

                if (!string.IsNullOrEmpty(company.Company.Homepage) && !StringUtils.EqualsInvariant(company.Company.Homepage, Habitat))
                {
                    string name = LanguageService.GetString(LanguageConstant.C394);
                    HomePageViewEntry entry = new HomePageViewEntry { Name = name, HomePage = company.Company.Homepage };
                    block.Entries.Add(entry);
                }

                // The same "#.00#" priority format as for contacts, e.g. 4 shows as "4.00".
                if (Global.Global.ShowPriority)
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C358) + " ", new[] { company.Company.Priority.ToString("#.00#") }));
                }

                if (block.Entries.Count > 0)
                {
                    unitDic[CompanySummaryConfig.InstanceOf().Details] = block;
                    isDetailsAddToCenterColumnOrLeftColumn = 1;
                }
            }

            if (CompanySummaryConfig.InstanceOf().Category.Visible)
            {
                // Category links for a company are listed with EntityRelationType.Contact, the
                // same relation type the contact summary uses for its categories.
                Guid[] array = EntityRelationDB.ListAllIds(e.EntityType, e.Id, EntityType.Category, EntityRelationType.Contact);
                IDictionary<Guid, CategoryItem> iDictionary = new Dictionary<Guid, CategoryItem>();

                foreach (Guid guid in array)
                {
                    CategoryItem categoryItem = CategoryDB.CategoryFromCategoryId(guid);

                    if (categoryItem != null)
                    {
                        iDictionary[guid] = categoryItem;
                    }
                }

                array = iDictionary.OrderBy(m => m.Value.Path).Select(m => m.Key).ToArray();

                if (array.Length > 0)
                {
                    ViewBlock block = new ViewBlock();
                    int num = 0;
                    bool viewEntryExceedMaxCount = false;

                    foreach (Guid guid in array)
                    {
                        // Cap and overflow rules match the contact category unit: rows stop at
                        // Category.Max, and the overflow row reports how many resolved categories
                        // were left out.
                        if (num >= CompanySummaryConfig.InstanceOf().Category.Max)
                        {
                            viewEntryExceedMaxCount = true;

                            break;
                        }
                        CategoryViewEntry entry = new CategoryViewEntry { Name = EntityName.Category, CategoryId = guid };
                        CategoryItem categoryItem = CategoryDB.CategoryFromCategoryId(guid);
                        if (categoryItem != null)
                        {
                            entry.Category = categoryItem.FullPathWithoutAllCategories;
                            block.Entries.Add(entry);

                            num++;
                        }
                    }
                    if (viewEntryExceedMaxCount)
                    {
                        int num2 = array.Length - num;
                        ViewEntry entry = new ViewEntry { Name = Ellipsis };
                        entry.Lines.Add(LanguageService.GetString(LanguageConstant.C528, num2, (num2 == 1) ? EntityName.Category.ToLower() : EntityName.CategoryPlural.ToLower()));
                        block.Entries.Add(entry);
                    }
                    if (block.Entries.Count > 0)
                    {
                        unitDic[CompanySummaryConfig.InstanceOf().Category] = block;
                        isDetailsAddToCenterColumnOrLeftColumn = 1;
                    }
                }
            }
            if (CompanySummaryConfig.InstanceOf().Sharing.Visible)
            {
                // Mirror of the contact sharing block; owner, created and modified rows are always
                // present, so a visible sharing unit always sets the column flag to 1.
                ViewBlock block = new ViewBlock();

                if (company.Company.LastActivityTime != DateTime.MinValue)
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C261), new[] { company.Company.LastActivityTime.ToLocalTime().ToString(CultureInfo.CurrentCulture) }));
                }

                UserItem userItem = UserDB.UserFromUserId(company.Company.OwnerId);

                if (userItem != null)
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C93), new[] { userItem.Name }));
                }
                else
                {
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C93), new[] { LanguageService.GetString(LanguageConstant.C015) }));
                }

                block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C288), new[] { company.Company.CreatedOn.ToLocalTime().ToString(CultureInfo.CurrentCulture) }));
                block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C358), new[] { company.Company.ModifiedOn.ToLocalTime().ToString(CultureInfo.CurrentCulture) }));

                if (company.SharedToUsers.Count > 0)
                {
                    var users = company.SharedToUsers.Select(UserDB.UserFromUserId).Where(m => m != null).ToList();

                    if (users.Count > 0)
                    {
                        IEnumerable<string> names = users.OrderBy(m => m.Name).Select(m => m.Name);

                        block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C198), new[] { string.Join(", ", names) }));
                    }
                }
                if (block.Entries.Count > 0)
                {
                    unitDic[CompanySummaryConfig.InstanceOf().Sharing] = block;
                    isDetailsAddToCenterColumnOrLeftColumn = 1;
                }
            }

            if (!CompanySummaryConfig.InstanceOf().UseTwoColumns)
            {
                isDetailsAddToCenterColumnOrLeftColumn = 0;
            }

            if (CompanySummaryConfig.InstanceOf().CustomFields.Visible)
            {
                SpecialExtensionContainer customFields = company.Extension;
                // Needs more than one extension value, as for contacts; company metas are sorted
                // with the same comparer and filtered by the same skip rules in both passes.
                if (customFields != null && customFields.Extensions.Count > 1)
                {
                    ViewBlock block = new ViewBlock { ColumnIndex = isDetailsAddToCenterColumnOrLeftColumn };

                    var metaList = company.CompanyMetas.ToList();

                    EntityMetaComparer comparer = new EntityMetaComparer();
                    metaList.Sort(comparer);

                    int labelMaxLength = 0;

                    foreach (var metaField in metaList)
                    {
                        if (customFields.Extensions[metaField.Name] != null && customFields.Extensions[metaField.Name] != null
                            && !(customFields.Extensions[metaField.Name] is string
                            && customFields.Extensions[metaField.Name].ToString().Trim() == ""))
                        {
                            var aryItems = customFields.Extensions[metaField.Name] as IList<string>;

                            if (aryItems != null && aryItems.All(string.IsNullOrWhiteSpace))
                                continue;

                            if (customFields.Extensions[metaField.Name] is DateTime && (DateTime)customFields.Extensions[metaField.Name] == SqlDateTime.MinValue)
                                continue;

                            labelMaxLength = metaField.Description.Length > labelMaxLength ? metaField.Description.Length : labelMaxLength;
                        }
                    }

                    foreach (var metaField in metaList)
                    {
                        if (customFields.Extensions[metaField.Name] != null && customFields.Extensions[metaField.Name] != null
                            && !(customFields.Extensions[metaField.Name] is string
                            && customFields.Extensions[metaField.Name].ToString().Trim() == ""))
                        {
                            var aryItems = customFields.Extensions[metaField.Name] as IList<string>;

                            if (aryItems != null && aryItems.All(string.IsNullOrWhiteSpace))
                                continue;

                            if (customFields.Extensions[metaField.Name] is DateTime && (DateTime)customFields.Extensions[metaField.Name] == SqlDateTime.MinValue)
                                continue;

                            string value = CustomField.GetValue(metaField, customFields.Extensions[metaField.Name]);

                            if (metaField.DataType == DataType.URL || metaField.DataType == DataType.Email)
                            {
                                if (!string.IsNullOrWhiteSpace(value))
                                {
                                    if (value.StartsWith(Habitat, StringComparison.OrdinalIgnoreCase)
                                        || value.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase))
                                    {
                                        HomePageViewEntry entry = new HomePageViewEntry { Name = metaField.Description, HomePage = value, LabelMaxLength = labelMaxLength };
                                        block.Entries.Add(entry);
                                        continue;
                                    }
                                }
                            }

                            block.Entries.Add(new ViewEntry(metaField.Description, labelMaxLength, new[] { value }));
                        }
                    }
                    unitDic[CompanySummaryConfig.InstanceOf().CustomFields] = block;
                }
            }
            if (CompanySummaryConfig.InstanceOf().Project.Visible)
            {
                // For a system company the project relations are looked up under CompanySystemId
                // instead of the company's own id.
                var projectIdArray = EntityRelationDB.ListAllIds(EntityType.Company, companyItem.IfSystem ? companyItem.CompanySystemId : company.Company.Id, EntityType.Project, EntityRelationType.Project);
                IDictionary<Guid, ProjectItem> projectIdDic = new Dictionary<Guid, ProjectItem>();

                foreach (Guid guid in projectIdArray)
                {
                    ProjectItem projectItem = ProjectDB.ProjectFromProjectId(guid);

                    if (projectItem != null)
                    {
                        projectIdDic[guid] = projectItem;
                    }
                }

                projectIdArray = projectIdDic.OrderBy(m => m.Value.Name).Select(m => m.Key).ToArray();

                int num = 0;
                bool viewEntryExceedMaxCount = false;
                ViewBlock block = new ViewBlock { ColumnIndex = isDetailsAddToCenterColumnOrLeftColumn };
                foreach (Guid id in projectIdArray)
                {
                    if (num >= CompanySummaryConfig.InstanceOf().Project.Max)
                    {
                        viewEntryExceedMaxCount = true;
                        break;
                    }
                    ProjectItem projectItem = ProjectDB.ProjectFromProjectId(id);
                    ProjectViewEntry entry = new ProjectViewEntry { Name = EntityName.Project, ProjectId = id };
                    entry.Project = projectItem.Name;
                    block.Entries.Add(entry);
                    num++;
                }
                if (viewEntryExceedMaxCount)
                {
                    int num2 = projectIdArray.Length - num;
                    ViewEntry entry = new ViewEntry { Name = Ellipsis };
                    entry.Lines.Add(LanguageService.GetString(LanguageConstant.C528, num2, (num2 == 1) ? EntityName.Project.ToLower() : EntityName.ProjectPlural.ToLower()));
                    block.Entries.Add(entry);
                }
                unitDic[CompanySummaryConfig.InstanceOf().Project] = block;
            }

            if (CompanySummaryConfig.InstanceOf().Contact.Visible)
            {
                // Linked contacts use the same system-id rule and the Contact relation type, and
                // unresolved ids are dropped.
                var contactIdArray = EntityRelationDB.ListAllIds(EntityType.Company, companyItem.IfSystem ? companyItem.CompanySystemId : company.Company.Id, EntityType.Contact, EntityRelationType.Contact);
                IDictionary<Guid, ContactItem> contactIdDic = new Dictionary<Guid, ContactItem>();

                foreach (Guid guid in contactIdArray)
                {
                    ContactItem contactItem = ContactDB.ContactFromContactId(guid);

                    if (contactItem != null)
                    {
                        contactIdDic[guid] = contactItem;
                    }
                }

                // The global name-order setting picks first-then-last or last-then-first sorting,
                // so the list follows the way contact names are displayed.
                if (Global.Global.ContactDisplayFirstLast)
                {
                    contactIdArray = contactIdDic.OrderBy(m => m.Value.FirstName).ThenBy(m => m.Value.LastName).Select(m => m.Key).ToArray();
                }
                else
                {
                    contactIdArray = contactIdDic.OrderBy(m => m.Value.LastName).ThenBy(m => m.Value.FirstName).Select(m => m.Key).ToArray();
                }

                IList<ContactToCompanyDateRange> contactToCompanyDateRanges = new List<ContactToCompanyDateRange>();

                // Date ranges are loaded once per company, only when the setting is on and at
                // least one contact is linked, and then filtered per contact by ContactId.
                if (Global.Global.ShowContactToCompanyDateRange && contactIdArray.Length > 0)
                {
                    contactToCompanyDateRanges = ServerProvider.Server.ContactToCompanyDateRangeDB.LoadAllByCompanyId(companyItem.Id);
                }

                int num = 0;
                bool viewEntryExceedMaxCount = false;
                ViewBlock block = new ViewBlock { ColumnIndex = isDetailsAddToCenterColumnOrLeftColumn };
                foreach (Guid id in contactIdArray)
                {
                    // Cap and overflow as for projects; each contact row also carries the company
                    // id for its date ranges.
                    if (num >= CompanySummaryConfig.InstanceOf().Contact.Max)
                    {
                        viewEntryExceedMaxCount = true;
                        break;
                    }
                    ContactItem contactItem = ContactDB.ContactFromContactId(id);

                    if (contactItem != null)
                    {
                        ContactViewEntry entry = new ContactViewEntry { Name = EntityName.Contact, ContactId = id };

                        entry.ShowDateRange = Global.Global.ShowContactToCompanyDateRange;
                        entry.CompanyId = companyItem.Id;
                        entry.DateRanges = contactToCompanyDateRanges.Where(m => m.ContactId == id).ToList();

                        entry.Contact = contactItem.Name;
                        block.Entries.Add(entry);
                        num++;
                    }
                }
                if (viewEntryExceedMaxCount)
                {
                    int num2 = contactIdArray.Length - num;
                    ViewEntry entry = new ViewEntry { Name = Ellipsis };
                    entry.Lines.Add(LanguageService.GetString(LanguageConstant.C528, num2, (num2 == 1) ? EntityName.Contact.ToLower() : EntityName.ContactPlural.ToLower()));
                    block.Entries.Add(entry);
                }
                // Stored even when empty; the final loop drops empty blocks.
                unitDic[CompanySummaryConfig.InstanceOf().Contact] = block;
            }

            // Appends the company's unit blocks in configured order, skipping empty ones, before
            // any activity items.
            foreach (GeneralUnit s in visibleUnitArray)
            {
                if (unitDic[s] != null && unitDic[s].Entries.Count > 0)
                {
                    content.Blocks.Add(unitDic[s]);
                }
            }

            if (CompanySummaryConfig.InstanceOf().Opportunity.Visible)
            {
                // The shared flag is true only when ItemList reports EntityLevel.Company for this
                // item type and companies. The same pattern is used for calls, tasks, notes,
                // waybills, tickets, invoices and SMS below.
                bool isShared = ItemList.Opportunity.GetEntityLevel(EntityType.Company) == EntityLevel.Company;
                OpportunityListViewSet opportunities = ServerProvider.Server.OpportunityDB.LoadAllTopLatest(companyItem.Entity, isShared, CompanySummaryConfig.InstanceOf().Opportunity.Max);
                foreach (OpportunityListView o in opportunities.Data)
                {
                    bool isWon = o.Stage?.IsCompletedWon ?? false;
                    content.AddItem(new ViewItem(o.Id, ItemType.Opportunity, o.Name, o.ModifiedOn.ToLocalTime(), o.OwnerId, isWon));
                }
            }

            if (CompanySummaryConfig.InstanceOf().IncomingEmail.Visible)
            {
                // Emails and calendar entries do not take a shared flag; they pass the company
                // entity, _parentEntity and, for emails, the company entity level.
                Entity companyEntity = new Entity(EntityType.Company, companyItem.Id);
                EntityLevel entityLevel = ItemList.Email.GetEntityLevel(EntityType.Company);
                foreach (Email email in ServerProvider.Server.EmailDB.ReadTopLatest(companyEntity, _parentEntity, entityLevel, ItemDirection.Incoming, CompanySummaryConfig.InstanceOf().IncomingEmail.Max))
                {
                    content.AddItem(new ViewItem(email.Id, ItemType.Email, email.Subject, email.SentOn.ToLocalTime(), email.OwnerId, email.Direction));
                }
            }

            if (CompanySummaryConfig.InstanceOf().OutgoingEmail.Visible)
            {
                Entity companyEntity = new Entity(EntityType.Company, companyItem.Id);
                EntityLevel entityLevel = ItemList.Email.GetEntityLevel(EntityType.Company);
                foreach (Email email in ServerProvider.Server.EmailDB.ReadTopLatest(companyEntity, _parentEntity, entityLevel, ItemDirection.Outgoing, CompanySummaryConfig.InstanceOf().OutgoingEmail.Max))
                {
                    content.AddItem(new ViewItem(email.Id, ItemType.Email, email.Subject, email.SentOn.ToLocalTime(), email.OwnerId, email.Direction));
                }
            }

            if (CompanySummaryConfig.InstanceOf().Call.Visible)
            {
                bool isShared = ItemList.Phone.GetEntityLevel(EntityType.Company) == EntityLevel.Company;
                PhoneListViewSet calls = ServerProvider.Server.PhoneDB.LoadAllTopLatest(companyItem.Entity, isShared, CompanySummaryConfig.InstanceOf().Call.Max);
                foreach (PhoneListView c in calls.Data)
                {
                    string item;
                    if (c.Direction == ItemDirection.Incoming)
                    {
                        // Same name-and-number rule as for contact calls, e.g. a blank caller name
                        // shows only the caller number.
                        item = string.IsNullOrWhiteSpace(c.CallerName) ? c.CallerNumber : string.IsNullOrWhiteSpace(c.CallerNumber) ? c.CallerName : c.CallerName + " (" + c.CallerNumber + ")";
                    }
                    else
                    {
                        item = string.IsNullOrWhiteSpace(c.CalleeName) ? c.CalleeNumber : string.IsNullOrWhiteSpace(c.CalleeNumber) ? c.CalleeName : c.CalleeName + " (" + c.CalleeNumber + ")";
                    }

                    content.AddItem(new ViewItem(c.Id, ItemType.PhoneCall, item, c.StartTime.ToLocalTime(), c.OwnerId, c.Direction, c.HasRecording, c.HasVoicemail));
                }
            }

            if (CompanySummaryConfig.InstanceOf().Task.Visible)
            {
                bool isShared = ItemList.Task.GetEntityLevel(EntityType.Company) == EntityLevel.Company;
                TaskListViewSet tasks = ServerProvider.Server.TaskDB.LoadAllTopLatest(companyItem.Entity, isShared, CompanySummaryConfig.InstanceOf().Task.Max);
                foreach (TaskListView t in tasks.Data)
                {
                    content.AddItem(new ViewItem(t.Id, ItemType.Task, t.Subject, t.ModifiedOn.ToLocalTime(), t.OwnerId));
                }
            }

            if (CompanySummaryConfig.InstanceOf().Calendar.Visible)
            {
                Entity companyEntity = new Entity(EntityType.Company, companyItem.Id);
                foreach (Calendar calendar in ServerProvider.Server.CalendarDB.ReadTopLatest(companyEntity, _parentEntity, CompanySummaryConfig.InstanceOf().Calendar.Max))
                {
                    content.AddItem(new ViewItem(calendar.Id, ItemType.Calendar, string.Format(LanguageService.GetString(LanguageConstant.C197), calendar.Subject, calendar.StartTime.ToLocalTime()), calendar.ModifiedOn.ToLocalTime(), calendar.OwnerId));
                }
            }

            if (CompanySummaryConfig.InstanceOf().Note.Visible)
            {
                Entity companyEntity = new Entity(EntityType.Company, companyItem.Id);
                bool isShared = ItemList.Note.GetEntityLevel(EntityType.Company) == EntityLevel.Company;
                NoteListViewSet notes = ServerProvider.Server.NoteDB.LoadAllTopLatest(companyEntity, isShared, CompanySummaryConfig.InstanceOf().Note.Max);
                foreach (NoteListView n in notes.Data)
                {
                    // Company notes are dated by CreatedOn, whereas the contact and project
                    // summaries date notes by ModifiedOn.
                    content.AddItem(new ViewItem(n.Id, ItemType.Note, n.Subject, n.CreatedOn.ToLocalTime(), n.OwnerId));
                }
            }

            if (CompanySummaryConfig.InstanceOf().Waybill.Visible)
            {
                bool isShared = ItemList.Waybill.GetEntityLevel(EntityType.Company) == EntityLevel.Company;
                WaybillListViewSet waybills = ServerProvider.Server.WaybillDB.LoadAllTopLatest(companyItem.Entity, isShared, CompanySummaryConfig.InstanceOf().Waybill.Max);
                foreach (WaybillListView w in waybills.Data)
                {
                    content.AddItem(new ViewItem(w.Id, ItemType.Waybill, w.WaybillNumber.ToString(), w.ModifiedOn.ToLocalTime(), w.OwnerId));
                }
            }

            if (CompanySummaryConfig.InstanceOf().Ticket.Visible)
            {
                bool isShared = ItemList.Ticket.GetEntityLevel(EntityType.Company) == EntityLevel.Company;
                TicketListViewSet tickets = ServerProvider.Server.TicketDB.LoadAllTopLatest(companyItem.Entity, isShared, CompanySummaryConfig.InstanceOf().Ticket.Max);
                foreach (TicketListView t in tickets.Data)
                {
                    content.AddItem(new ViewItem(t.Id, ItemType.Ticket, t.Subject, t.ModifiedOn.ToLocalTime(), t.OwnerId));
                }
            }

            if (CompanySummaryConfig.InstanceOf().Invoice.Visible)
            {
                bool isShared = ItemList.Invoice.GetEntityLevel(EntityType.Company) == EntityLevel.Company;
                InvoiceBaseListViewSet invoices = ServerProvider.Server.InvoiceBaseDB.LoadAllTopLatest(companyItem.Entity, isShared, CompanySummaryConfig.InstanceOf().Invoice.Max);
                foreach (InvoiceBaseListView i in invoices.Data)
                {
                    // Credit notes are flagged for the view; every invoice is added as
                    // ItemType.Sales with the first flag false.
                    bool isCredit = i.Type == InvoiceType.CreditNote;

                    content.AddItem(new ViewItem(i.Id, ItemType.Sales, i.InvoiceNumber, i.ModifiedOn.ToLocalTime(), i.OwnerId, false, isCredit));
                }
            }

            if (CompanySummaryConfig.InstanceOf().SMS.Visible)
            {
                bool isShared = ItemList.SMS.GetEntityLevel(EntityType.Company) == EntityLevel.Company;
                SMSMainListViewSet messages = ServerProvider.Server.SMSMainDB.LoadAllTopLatest(companyItem.Entity, isShared, CompanySummaryConfig.InstanceOf().SMS.Max);
                foreach (var m in messages.Data)
                {
                    // Same text rule as for contact SMS: the number-and-time form unless both name
                    // and number are present.
                    var message = (string.IsNullOrWhiteSpace(m.CustomerName) || string.IsNullOrWhiteSpace(m.CustomerNumber)) ? string.Format("{0}({1})", m.CustomerNumber, m.LastMessageTime.ToLocalTime()) : string.Format("{0}({1}, {2})", m.CustomerName, m.CustomerNumber, m.LastMessageTime.ToLocalTime());

                    content.AddItem(new ViewItem(m.Id, ItemType.SMS, message, m.ModifiedOn.ToLocalTime(), m.OwnerId));
                }
            }

            return content;
        }

        #endregion

        #region Project

        /// <summary>
        /// Project summary. The details, status, comment, custom-field and sharing blocks go
        /// straight into content.Blocks; only the category, company and contact units go through
        /// unitDic. The direct blocks therefore always precede the unit blocks, whatever order the
        /// config lists.
        /// </summary>
        private ViewContent Query(ProjectItem e)
        {
            ProjectLong project = ProjectDB.Read(e.Id);
            ViewContent content = new ViewContent { Name = e.Name, Icon = Control96IconList.ImageList.Images[Control96IconList.Project] };
            IList<GeneralUnit> visibleUnitArray = ProjectSummaryConfig.InstanceOf().GetVisibleUnitList();
            // As for contacts and companies, a null unit list shows only the header content.
            if (visibleUnitArray == null)
            {
                return content;
            }

            // ToDictionary throws on duplicate units.
            Dictionary<GeneralUnit, ViewBlock> unitDic = visibleUnitArray.ToDictionary(unit => unit, unit => new ViewBlock());

            // Checked after the config and dictionary steps; a project that cannot be read returns
            // the header name and icon only.
            if (project == null || project.Project == null)
            {
                return content;
            }

            int isDetailsAddToCenterColumnOrLeftColumn = 0;

            // The first block always holds owner, created and modified rows, so whenever Details
            // is visible it is added first, followed by the optional ticket and type rows.
            if (ProjectSummaryConfig.InstanceOf().Details.Visible)
            {
                ViewBlock block = new ViewBlock();
                // An unresolved owner falls back to the C015 text.
                UserItem userItem = UserDB.UserFromUserId(project.Project.OwnerId);
                string owner = userItem != null ? userItem.Name : LanguageService.GetString(LanguageConstant.C015);
                block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C93), new[] { owner }));
                block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C288), new[] { project.Project.CreatedOn.ToLocalTime().ToString(CultureInfo.CurrentCulture) }));
                block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C358), new[] { project.Project.ModifiedOn.ToLocalTime().ToString(CultureInfo.CurrentCulture) }));

                // Row labels for project fields come from ProjectFieldsConfig's field ToString,
                // and each row appears only when that field is marked visible.
                if (ProjectFieldsConfig.InstanceOf().TicketIDField.IsVisible)
                {
                    block.Entries.Add(new ViewEntry(ProjectFieldsConfig.InstanceOf().TicketIDField.ToString(), new[] { project.Project.TicketId }));
                }

                if (ProjectFieldsConfig.InstanceOf().TypeField.IsVisible)
                {
                    // The type is read from the list item e, not from the loaded record. An empty
                    // type id shows the C813 text, while a non-empty id is looked up among all
                    // project types loaded from the server.
                    if (e.TypeId != Guid.Empty)
                    {
                        ProjectPropertyViewEntry entry = new ProjectPropertyViewEntry { Name = ProjectFieldsConfig.InstanceOf().TypeField.ToString() };
                        // As for status and priority, a type id that no loaded project type has
                        // adds nothing.
                        ProjectType type = ServerProvider.Server.ProjectTypeDB.LoadAll().FirstOrDefault(t => t.Id == e.TypeId);
                        if (type != null)
                        {
                            entry.IconIndex = type.IconIndex;
                            entry.PropertyType = ProjectPropertyType.Type;
                            entry.Lines.Add(type.Name);
                            block.Entries.Add(entry);
                        }
                    }
                    else
                    {
                        block.Entries.Add(new ViewEntry(ProjectFieldsConfig.InstanceOf().TypeField.ToString(), new[] { LanguageService.GetString(LanguageConstant.C813) }));
                    }
                }

                content.Blocks.Add(block);

                // A second block holds status, priority, start date, end date and percent
                // complete, each controlled by its own field visibility flag.
                block = new ViewBlock();
                if (ProjectFieldsConfig.InstanceOf().StatusField.IsVisible)
                {
                    ViewEntry entry = new ProjectPropertyViewEntry { Name = ProjectFieldsConfig.InstanceOf().StatusField.ToString() };
                    // An empty status id shows C813. A non-empty id is looked up in the project's
                    // own Properties, and a null lookup result adds no row.
                    if (project.Project.Status != Guid.Empty)
                    {
                        ProjectProperty property = project.Properties[project.Project.Status];
                        if (property != null)
                        {
                            ((ProjectPropertyViewEntry)entry).IconIndex = property.IconIndex;
                            ((ProjectPropertyViewEntry)entry).PropertyType = ProjectPropertyType.Status;
                            entry.Lines.Add(property.Name);
                            block.Entries.Add(entry);
                        }
                    }
                    else
                    {
                        entry.Lines.Add(LanguageService.GetString(LanguageConstant.C813));
                        block.Entries.Add(entry);
                    }
                }

                if (ProjectFieldsConfig.InstanceOf().PriorityField.IsVisible)
                {
                    ViewEntry entry = new ProjectPropertyViewEntry() { Name = ProjectFieldsConfig.InstanceOf().PriorityField.ToString() };
                    // Same rule as status: an empty id shows C813, and a non-empty id with no
                    // matching property adds nothing.
                    if (project.Project.Priority != Guid.Empty)
                    {
                        ProjectProperty property = project.Properties[project.Project.Priority];
                        if (property != null)
                        {
                            ((ProjectPropertyViewEntry)entry).IconIndex = property.IconIndex;
                            ((ProjectPropertyViewEntry)entry).PropertyType = ProjectPropertyType.Priority;
                            entry.Lines.Add(property.Name);
                            block.Entries.Add(entry);
                        }
                    }
                    else
                    {
                        entry.Lines.Add(LanguageService.GetString(LanguageConstant.C813));
                        block.Entries.Add(entry);
                    }
                }

                if (ProjectFieldsConfig.InstanceOf().StartDateField.IsVisible)
                {
                    ViewEntry entry = new ViewEntry() { Name = ProjectFieldsConfig.InstanceOf().StartDateField.ToString() };
                    // Both DateTime.MinValue and SQL Server's minimum date count as unset and show
                    // C813. Otherwise only the date part is shown in the short date format.
                    if (project.Project.StartDate != DateTime.MinValue && project.Project.StartDate != SqlDateTime.MinValue.Value)
                        entry.Lines.Add(project.Project.StartDate.Date.ToShortDateString());
                    else
                        entry.Lines.Add(LanguageService.GetString(LanguageConstant.C813));
                    block.Entries.Add(entry);
                }

                if (ProjectFieldsConfig.InstanceOf().EndDateField.IsVisible)
                {
                    ViewEntry entry = new ViewEntry() { Name = ProjectFieldsConfig.InstanceOf().EndDateField.ToString() };
                    // Same unset rule for the due date, which is shown under the end-date field
                    // label.
                    if (project.Project.DueDate != DateTime.MinValue && project.Project.DueDate != SqlDateTime.MinValue.Value)
                        entry.Lines.Add(project.Project.DueDate.Date.ToShortDateString());
                    else
                        entry.Lines.Add(LanguageService.GetString(LanguageConstant.C813));
                    block.Entries.Add(entry);
                }

                if (ProjectFieldsConfig.InstanceOf().CompleteField.IsVisible)
                {
                    // The percentage is cast to int for the entry's PercentComplete. If the value
                    // carries a fraction, the cast truncates it, while the text line keeps the
                    // full value: 42.7 gives 42 and "42.7%".
                    ViewEntry entry = new ProjectPercentCompleteViewEntry() { Name = ProjectFieldsConfig.InstanceOf().CompleteField.ToString(), PercentComplete = (int)project.Project.PercentComplete };
                    entry.Lines.Add(String.Format(@"{0}%", project.Project.PercentComplete));
                    block.Entries.Add(entry);
                }

                // This block can be empty when every field is hidden; only a non-empty block is
                // added, and only then does it move later blocks to column 1.
                if (block.Entries.Count > 0)
                {
                    content.Blocks.Add(block);
                    isDetailsAddToCenterColumnOrLeftColumn = 1;
                }

                // A comment with non-whitespace text gets its own block after the details and also
                // sets the column flag.
                if (!string.IsNullOrEmpty(project.Project.Comment) && !string.IsNullOrEmpty(project.Project.Comment.Trim()))
                {
                    ViewBlock details = new ViewBlock();
                    details.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C232), ToParagraphs(project.Project.Comment)));
                    content.Blocks.Add(details);
                    isDetailsAddToCenterColumnOrLeftColumn = 1;
                }
            }

            if (ProjectSummaryConfig.InstanceOf().Category.Visible)
            {
                // Project categories come from the project's BusinessEntities ids rather than from
                // EntityRelationDB, and are resolved, sorted by path and capped like the contact
                // categories.
                if (project.BusinessEntities.Count > 0)
                {
                    ViewBlock block = new ViewBlock { ColumnIndex = isDetailsAddToCenterColumnOrLeftColumn };
                    IDictionary<Guid, CategoryItem> categoryIdDic = new Dictionary<Guid, CategoryItem>();

                    foreach (Guid guid in project.BusinessEntities.Select(m => m.Id))
                    {
                        CategoryItem categoryItem = CategoryDB.CategoryFromCategoryId(guid);

                        if (categoryItem != null)
                        {
                            categoryIdDic[guid] = categoryItem;
                        }
                    }

                    var categoryIdArray = categoryIdDic.OrderBy(m => m.Value.Path).Select(m => m.Key).ToArray();

                    // With CategoriesField hidden, the block is built but never stored, so no
                    // categories show even when the unit is visible.
                    if (ProjectFieldsConfig.InstanceOf().CategoriesField.IsVisible)
                    {
                        int num = 0;
                        bool viewEntryExceedMaxCount = false;
                        foreach (Guid categoryId in categoryIdArray)
                        {
                            if (num >= ProjectSummaryConfig.InstanceOf().Category.Max)
                            {
                                viewEntryExceedMaxCount = true;
                                break;
                            }

                            CategoryViewEntry entry = new CategoryViewEntry { Name = ProjectFieldsConfig.InstanceOf().CategoriesField.ToString(), CategoryId = categoryId };
                            CategoryItem category = CategoryDB.CategoryFromCategoryId(categoryId);
                            if (category != null)
                            {
                                entry.Category = category.FullPathWithoutAllCategories;
                                block.Entries.Add(entry);
                                num++;
                            }
                        }
                        if (viewEntryExceedMaxCount)
                        {
                            // The remainder counts only the categories that CategoryDB resolved.
                            // For example, with 10 entities, 8 resolvable and a Max of 5, the text
                            // reports 3 more.
                            int num2 = categoryIdArray.Length - num;
                            ViewEntry entry = new ViewEntry { Name = Ellipsis };
                            entry.Lines.Add(LanguageService.GetString(LanguageConstant.C528, num2, (num2 == 1) ? EntityName.Category.ToLower() : EntityName.CategoryPlural.ToLower()));
                            block.Entries.Add(entry);
                        }
                        if (block.Entries.Count > 0)
                        {
                            unitDic[ProjectSummaryConfig.InstanceOf().Category] = block;
                            isDetailsAddToCenterColumnOrLeftColumn = 1;
                        }
                    }
                }
            }

            if (ProjectSummaryConfig.InstanceOf().Company.Visible)
            {
                // Companies linked through the Project relation type are resolved, sorted by name
                // and capped at Company.Max, with an overflow row for the remainder.
                var companyIdArray = EntityRelationDB.ListAllIds(e.EntityType, e.Id, EntityType.Company, EntityRelationType.Project);
                IDictionary<Guid, CompanyItem> companyIdDic = new Dictionary<Guid, CompanyItem>();

                foreach (Guid guid in companyIdArray)
                {
                    CompanyItem companyItem = CompanyDB.CompanyFromCompanyId(guid);

                    if (companyItem != null)
                    {
                        companyIdDic[guid] = companyItem;
                    }
                }

                companyIdArray = companyIdDic.OrderBy(m => m.Value.Name).Select(m => m.Key).ToArray();

                if (companyIdArray.Length > 0)
                {
                    ViewBlock block = new ViewBlock { ColumnIndex = isDetailsAddToCenterColumnOrLeftColumn };
                    int num = 0;
                    bool viewEntryExceedMaxCount = false;
                    foreach (Guid companyId in companyIdArray)
                    {
                        // With Max 3 and 5 resolved companies, three rows are added and the
                        // overflow row reports 2 with the plural company word.
                        if (num >= ProjectSummaryConfig.InstanceOf().Company.Max)
                        {
                            viewEntryExceedMaxCount = true;
                            break;
                        }
                        var company = new CompanyViewEntry
                        {
                            Name = EntityName.Company,
                            CompanyId = companyId
                        };
                        CompanyItem companyItem = CompanyDB.CompanyFromCompanyId(companyId);
                        if (companyItem != null)
                        {
                            company.Company = companyItem.Name;
                            block.Entries.Add(company);
                            num++;
                        }
                    }
                    if (viewEntryExceedMaxCount)
                    {
                        int num2 = companyIdArray.Length - num;
                        ViewEntry entry = new ViewEntry { Name = Ellipsis };
                        entry.Lines.Add(LanguageService.GetString(LanguageConstant.C528, num2, (num2 == 1) ? EntityName.Company.ToLower() : EntityName.CompanyPlural.ToLower()));
                        block.Entries.Add(entry);
                    }
                    if (block.Entries.Count > 0)
                    {
                        unitDic[ProjectSummaryConfig.InstanceOf().Company] = block;
                        isDetailsAddToCenterColumnOrLeftColumn = 1;
                    }
                }
            }

            if (ProjectSummaryConfig.InstanceOf().Contact.Visible)
            {
                // Contacts linked through the Project relation type follow the same rules as the
                // company contact unit, but their rows carry no date ranges.
                Guid[] contactIdArray = EntityRelationDB.ListAllIds(e.EntityType, e.Id, EntityType.Contact, EntityRelationType.Project);
                IDictionary<Guid, ContactItem> contactIdDic = new Dictionary<Guid, ContactItem>();

                foreach (Guid guid in contactIdArray)
                {
                    ContactItem contactItem = ContactDB.ContactFromContactId(guid);

                    if (contactItem != null)
                    {
                        contactIdDic[guid] = contactItem;
                    }
                }

                // The sort order follows the global first-last display setting, as in the company
                // summary.
                if (Global.Global.ContactDisplayFirstLast)
                {
                    contactIdArray = contactIdDic.OrderBy(m => m.Value.FirstName).ThenBy(m => m.Value.LastName).Select(m => m.Key).ToArray();
                }
                else
                {
                    contactIdArray = contactIdDic.OrderBy(m => m.Value.LastName).ThenBy(m => m.Value.FirstName).Select(m => m.Key).ToArray();
                }

                if (contactIdArray.Length > 0)
                {
                    ViewBlock block = new ViewBlock { ColumnIndex = isDetailsAddToCenterColumnOrLeftColumn };
                    int num = 0;
                    bool viewEntryExceedMaxCount = false;
                    foreach (Guid contactId in contactIdArray)
                    {
                        if (num >= ProjectSummaryConfig.InstanceOf().Contact.Max)
                        {
                            viewEntryExceedMaxCount = true;
                            break;
                        }
                        var contact = new ContactViewEntry
                        {
                            Name = EntityName.Contact,
                            ContactId = contactId
                        };
                        ContactItem contactItem = ContactDB.ContactFromContactId(contactId);
                        if (contactItem != null)
                        {
                            contact.Contact = contactItem.Name;
                            block.Entries.Add(contact);
                            num++;
                        }
                    }
                    if (viewEntryExceedMaxCount)
                    {
                        int num2 = contactIdArray.Length - num;
                        ViewEntry entry = new ViewEntry { Name = Ellipsis };
                        entry.Lines.Add(LanguageService.GetString(LanguageConstant.C528, num2, (num2 == 1) ? EntityName.Contact.ToLower() : EntityName.ContactPlural.ToLower()));
                        block.Entries.Add(entry);
                    }
                    if (block.Entries.Count > 0)
                    {
                        unitDic[ProjectSummaryConfig.InstanceOf().Contact] = block;
                        isDetailsAddToCenterColumnOrLeftColumn = 1;
                    }
                }
            }

            // As for contacts and companies, a single-column layout forces the custom-field block
            // into column 0.
            if (!ProjectSummaryConfig.InstanceOf().UseTwoColumns)
            {
                isDetailsAddToCenterColumnOrLeftColumn = 0;
            }

            if (ProjectSummaryConfig.InstanceOf().CustomFields.Visible)
            {
                SpecialExtensionContainer customFields = project.Extension;
                // Requires more than one extension value. The resulting block is added directly to
                // content.Blocks when non-empty, so it appears after the details blocks and before
                // the unit blocks.
                if (customFields != null && customFields.Extensions.Count > 1)
                {
                    ViewBlock block = new ViewBlock { ColumnIndex = isDetailsAddToCenterColumnOrLeftColumn };

                    // Fields whose MetaTypes list is non-empty are kept only if it includes the
                    // project's type. A field limited to type A is dropped for a type-B project.
                    // Fields with no MetaTypes, and all fields on a project without a type, are
                    // kept.
                    var metaList = new List<ProjectMeta>();
                    foreach (ProjectMeta metaField in project.ProjectMetas)
                    {
                        // Skip custom fields not wanted for current project type
                        if ((metaField.MetaTypes.Count != 0) && project.Project.TypeId != Guid.Empty)
                        {
                            if (!metaField.MetaTypes.Any(m => m.Id == project.Project.TypeId))
                                continue;
                        }

                        metaList.Add(metaField);
                    }

                    // The filtered list is sorted with the same comparer as contacts and
                    // companies, then run through the same two passes: width first, then rows.
                    EntityMetaComparer comparer = new EntityMetaComparer();
                    metaList.Sort(comparer);

                    int labelMaxLength = 0;

                    foreach (var metaField in metaList)
                    {
                        if (customFields.Extensions[metaField.Name] != null && customFields.Extensions[metaField.Name] != null
                            && !(customFields.Extensions[metaField.Name] is string
                            && customFields.Extensions[metaField.Name].ToString().Trim() == ""))
                        {
                            var aryItems = customFields.Extensions[metaField.Name] as IList<string>;

                            if (aryItems != null && aryItems.All(string.IsNullOrWhiteSpace))
                                continue;

                            if (customFields.Extensions[metaField.Name] is DateTime && (DateTime)customFields.Extensions[metaField.Name] == SqlDateTime.MinValue)
                                continue;

                            labelMaxLength = metaField.Description.Length > labelMaxLength ? metaField.Description.Length : labelMaxLength;
                        }
                    }

                    foreach (var metaField in metaList)
                    {
                        if (customFields.Extensions[metaField.Name] != null && customFields.Extensions[metaField.Name] != null
                        && !(customFields.Extensions[metaField.Name] is string
                        && customFields.Extensions[metaField.Name].ToString().Trim() == ""))
                        {
                            var aryItems = customFields.Extensions[metaField.Name] as IList<string>;

                            if (aryItems != null && aryItems.All(string.IsNullOrWhiteSpace))
                                continue;

                            if (customFields.Extensions[metaField.Name] is DateTime && (DateTime)customFields.Extensions[metaField.Name] == SqlDateTime.MinValue)
                                continue;

                            string value = CustomField.GetValue(metaField, customFields.Extensions[metaField.Name]);

                            if (metaField.DataType == DataType.URL || metaField.DataType == DataType.Email)
                            {
                                if (!string.IsNullOrWhiteSpace(value))
                                {
                                    if (value.StartsWith(Habitat, StringComparison.OrdinalIgnoreCase)
                                        || value.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase))
                                    {
                                        HomePageViewEntry entry = new HomePageViewEntry { Name = metaField.Description, HomePage = value, LabelMaxLength = labelMaxLength };
                                        block.Entries.Add(entry);
                                        continue;
                                    }
                                }
                            }

                            block.Entries.Add(new ViewEntry(metaField.Description, labelMaxLength, new[] { value }));
                        }
                    }
                    // Unlike the other summaries, this block bypasses unitDic and is added only
                    // when at least one field produced a row.
                    if (block.Entries.Count != 0)
                    {
                        content.Blocks.Add(block);
                    }
                }
            }

            // For projects, sharing shows only the shared-users row, and only if at least one
            // shared id resolves to a user; owner and dates are already in the details block.
            if (ProjectSummaryConfig.InstanceOf().Sharing.Visible && project.SharedToUsers.Count > 0)
            {
                ViewBlock block = new ViewBlock();
                List<UserItem> users = project.SharedToUsers.Select(UserDB.UserFromUserId).Where(u => u != null).ToList();

                if (users.Count > 0)
                {
                    IEnumerable<string> names = users.OrderBy(u => u.Name).Select(u => u.Name);
                    block.Entries.Add(new ViewEntry(LanguageService.GetString(LanguageConstant.C198), new[] { string.Join(", ", names) }));
                    content.Blocks.Add(block);
                }
            }
            // The unit blocks (categories, companies, contacts) follow all the directly added
            // blocks, in configured order, skipping empty ones, including the unused placeholders
            // for details, custom fields and sharing.
            foreach (GeneralUnit s in visibleUnitArray)
            {
                if (unitDic[s] != null && unitDic[s].Entries.Count > 0)
                {
                    content.Blocks.Add(unitDic[s]);
                }
            }

            if (ProjectSummaryConfig.InstanceOf().IncomingEmail.Visible)
            {
                Entity projectEntity = new Entity(EntityType.Project, project.Project.Id);
                // Project emails are incoming only, and they use the entity level ItemList.Email
                // reports for EntityType.Contact together with the project entity and
                // _parentEntity.
                EntityLevel entityLevel = ItemList.Email.GetEntityLevel(EntityType.Contact);
                foreach (Email email in ServerProvider.Server.EmailDB.ReadTopLatest(projectEntity, _parentEntity, entityLevel, ItemDirection.Incoming, ProjectSummaryConfig.InstanceOf().IncomingEmail.Max))
                {
                    content.AddItem(new ViewItem(email.Id, ItemType.Email, email.Subject, email.SentOn.ToLocalTime(), email.OwnerId, email.Direction));
                }
            }

            if (ProjectSummaryConfig.InstanceOf().Calendar.Visible)
            {
                Entity projectEntity = new Entity(EntityType.Project, project.Project.Id);
                // The calendar title uses the C197 format with subject and local start time, and
                // the item is dated by ModifiedOn, as in the other summaries.
                foreach (Calendar calendar in ServerProvider.Server.CalendarDB.ReadTopLatest(projectEntity, _parentEntity, ProjectSummaryConfig.InstanceOf().Calendar.Max))
                {
                    content.AddItem(new ViewItem(calendar.Id, ItemType.Calendar, string.Format(LanguageService.GetString(LanguageConstant.C197), calendar.Subject, calendar.StartTime.ToLocalTime()), calendar.ModifiedOn.ToLocalTime(), calendar.OwnerId));
                }
            }

            if (ProjectSummaryConfig.InstanceOf().Note.Visible)
            {
                var projectEntity = new Entity(EntityType.Project, project.Project.Id);
                // Notes, tasks and opportunities for a project all pass false as the shared flag.
                NoteListViewSet notes = ServerProvider.Server.NoteDB.LoadAllTopLatest(projectEntity, false, ProjectSummaryConfig.InstanceOf().Note.Max);
                foreach (NoteListView n in notes.Data)
                {
                    content.AddItem(new ViewItem(n.Id, ItemType.Note, n.Subject, n.ModifiedOn.ToLocalTime(), n.OwnerId));
                }
            }

            if (ProjectSummaryConfig.InstanceOf().Task.Visible)
            {
                var projectEntity = new Entity(EntityType.Project, project.Project.Id);
                TaskListViewSet tasks = ServerProvider.Server.TaskDB.LoadAllTopLatest(projectEntity, false, ProjectSummaryConfig.InstanceOf().Task.Max);
                foreach (TaskListView t in tasks.Data)
                {
                    content.AddItem(new ViewItem(t.Id, ItemType.Task, t.Subject, t.ModifiedOn.ToLocalTime(), t.OwnerId));
                }
            }

            if (ProjectSummaryConfig.InstanceOf().Opportunity.Visible)
            {
                var projectEntity = new Entity(EntityType.Project, project.Project.Id);
                OpportunityListViewSet opportunities = ServerProvider.Server.OpportunityDB.LoadAllTopLatest(projectEntity, false, ProjectSummaryConfig.InstanceOf().Opportunity.Max);

                foreach (OpportunityListView o in opportunities.Data)
                {
                    // A missing stage counts as not won.
                    bool isWon = o.Stage?.IsCompletedWon ?? false;
                    content.AddItem(new ViewItem(o.Id, ItemType.Opportunity, o.Name, o.ModifiedOn.ToLocalTime(), o.OwnerId, isWon));
                }
            }

            return content;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Formats one postal address as a single string: each non-blank street line followed by a
        /// newline, then city, region, country and zip on the last line, separated by ", ".
        /// </summary>
        private static string PostAddressToParagraphs(PostAddress address)
        {
            string line = Environment.NewLine;

            var value = new[]
                            {
                                string.IsNullOrWhiteSpace(address.Street1) ? string.Empty : address.Street1 + line,
                                string.IsNullOrWhiteSpace(address.Street2) ? string.Empty : address.Street2 + line,
                                string.IsNullOrWhiteSpace(address.Street3) ? string.Empty : address.Street3 + line,
                                string.IsNullOrWhiteSpace(address.Street4) ? string.Empty : address.Street4 + line,
                                string.IsNullOrWhiteSpace(address.City) ? string.Empty : address.City ?? "",
                                string.IsNullOrWhiteSpace(address.Region) ? string.Empty : ", " + address.Region,
                                string.IsNullOrWhiteSpace(address.Country) ? string.Empty : ", " + address.Country,
                                string.IsNullOrWhiteSpace(address.Zip) ? string.Empty : ", " + address.Zip
                            };

            // Trimming removes the comma and space left at the start when city is blank: region R
            // and zip Z with no street or city give ", R, Z", which becomes "R, Z". Trim does not
            // remove newlines, so an address with only street lines keeps its trailing newline.
            return string.Concat(value).Trim(',', ' ');
        }

        /// <summary>
        /// Joins prefix, first name, last name and job title with single spaces, trimming each
        /// part, so "Dr", "F", "L" and "J" give "Dr F L J". A space is added only when something
        /// precedes the part, so missing parts leave no leading or doubled spaces.
        /// </summary>
        private static string GetContactFormattedName(Contact contact)
        {
            StringBuilder containerName = new StringBuilder();

            if (!string.IsNullOrEmpty(contact.Prefix))
            {
                containerName.Append(contact.Prefix.Trim());
            }

            if (!string.IsNullOrEmpty(contact.FirstName))
            {
                if (containerName.Length > 0)
                {
                    containerName.Append(' ');
                }
                containerName.Append(contact.FirstName.Trim());
            }

            if (!string.IsNullOrEmpty(contact.LastName))
            {
                if (containerName.Length > 0)
                {
                    containerName.Append(' ');
                }
                containerName.Append(contact.LastName.Trim());
            }

            if (!string.IsNullOrEmpty(contact.JobTitle))
            {
                if (containerName.Length > 0)
                {
                    containerName.Append(' ');
                }
                containerName.Append(contact.JobTitle.Trim());
            }

            return containerName.ToString();
        }

        /// <summary>
        /// Splits on both CR and LF and drops empty pieces, so "a\r\n\r\nb" becomes ["a", "b"] and
        /// blank lines vanish. Null or empty text yields an empty array rather than throwing.
        /// </summary>
        private static string[] ToParagraphs(string text)
        {
            if (string.IsNullOrEmpty(text)) return new string[0];
            return text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion
    }
}
