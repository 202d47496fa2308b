using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Windows.Forms;
using VirtualMailer.Helpers;

namespace VirtualMailer
{
    /// <summary>
    /// Represents a mailing list in the system.
    /// A mailing list is a collection of members that can be used for email campaigns.
    /// </summary>
    [Serializable]
    public class MailingList
	{
        /// <summary>
        /// Excluded from serialization and mapping, so a deserialized or freshly materialized list
        /// has no baseline until IsDirty is set to false.
        /// </summary>
        [NonSerialized]
        [NotMapped]
        private string _cleanHash = null; 
        protected string CleanHash { get => _cleanHash;  }

		/// <summary>
		/// Indicates whether the mailing list has unsaved changes.
		/// When setting to false, stores the current hash as the clean state.
		/// </summary>
		public bool IsDirty
        {
            get
            {
                // Check if the object is dirty by comparing the current hash with the stored clean hash.
                if (string.IsNullOrEmpty(CleanHash))
                {
                    // With no baseline captured, a list never reports changes.
                    return false; // If not set, assume it is not dirty.
                }
                else
				{
                    // Any change to state covered by GetHash counts, including a change and its
                    // undo only if the hash differs.
                    return Encryption.GetHash(this) != CleanHash;
                }

            }
            set
            {
                // Setting true has no effect; only false captures the baseline.
                if (!value)
                {
                    _cleanHash = Encryption.GetHash(this); // Store the current hash as the clean hash.
                }
            }
        }

        #region Properties

		/// <summary>
		/// Gets the total number of members in this mailing list.
		/// Returns 0 if an error occurs while querying the database.
		/// </summary>
		internal int MemberCount
        {
            get
            {
                int result = 0;

                try
                {
                    using (ZenvaNoMailerEntities dbContext = new ZenvaNoMailerEntities())
                    {
                        // Each read opens its own context and queries again, so repeated reads hit
                        // the database each time.
                        result = dbContext.MailingListMembers.Where(x => x.MailingListID == this.ID).ToList().Count();
                    } // using
                }
                catch (Exception ex)
                {
						Logging.ErrLogger(ex, "");
                }

                return result;
            }
        } // prop

		/// <summary>
		/// Gets the count of disabled/inactive members in this mailing list.
		/// Returns 0 if an error occurs while querying the database.
		/// </summary>
		internal int DisabledCount
		{
			get
			{
				int result = 0;

				try
				{
					using (ZenvaNoMailerEntities dbContext = new ZenvaNoMailerEntities())
					{
						result = dbContext.MailingListMembers
							.Where(x => x.MailingListID == this.ID)
							.Where(y => y.Disabled == true)
							.ToList()
							.Count();
					} // using
				}
				catch (Exception ex)
				{
					Logging.ErrLogger(ex, "");
				}

				return result;
			}
		} // prop

		/// <summary>
		/// Gets the count of members who have unsubscribed from this mailing list.
		/// Returns 0 if an error occurs while querying the database.
		/// </summary>
		internal int UnsubCount
		{
			get
			{
				int result = 0;

				try
				{
					using (ZenvaNoMailerEntities dbContext = new ZenvaNoMailerEntities())
					{
						result = dbContext.MailingListMembers
							.Where(x => x.MailingListID == this.ID)
							.Where(y => y.Unsubscribe == true)
							.ToList()
							.Count();
					} // using
				}
				catch (Exception ex)
				{
					Logging.ErrLogger(ex, "");
				}

				return result;
			}
		} // prop

		/// <summary>
		/// Gets the count of campaigns that have this mailing list selected.
		/// This indicates how many campaigns are using this list for distribution.
		/// Returns 0 if an error occurs while querying the database.
		/// </summary>
		internal int CampaignCount
		{
			get
			{
				int result = 0;

				try
				{
					using (ZenvaNoMailerEntities dbContext = new ZenvaNoMailerEntities())
					{
						// A count above zero makes Delete refuse the list.
						result = dbContext.CampaignListsSelecteds.Where(x => x.MailingListID == this.ID).ToList().Count();
					} // using
				}
				catch (Exception ex)
				{
					Logging.ErrLogger(ex, "");
				}

				return result;
			}
		} // prop


		#endregion

		#region Methods

		/// <summary>
		/// Retrieves all mailing lists from the database, ordered by name.
		/// </summary>
		/// <returns>List of all mailing lists, or empty list if error occurs.</returns>
		public static List<MailingList> GetMailingLists()
		{
			List<MailingList> result = new List<MailingList>();

			try
			{
				using (ZenvaNoMailerEntities dbContext = new ZenvaNoMailerEntities())
				{
					result = dbContext.MailingLists
						.OrderBy(c => c.Name)
						.ToList();
				}
			}
			catch (Exception ex)
			{
				Logging.ErrLogger(ex, "");
			}

			return result;
		} // GetMailingLists()

		/// <summary>
		/// Updates this mailing list in the database.
		/// For new lists (ID < 1), adds to database. For existing lists, updates the record.
		/// </summary>
		/// <returns>True if update was successful, false otherwise.</returns>
		public bool Update()
        {
            bool result = false;
            bool isNew = false;

            try
            {
                using (ZenvaNoMailerEntities dbContext = new ZenvaNoMailerEntities())
                {
                    // Entity Framework assigns the ID during SaveChanges, so a new list gets a
                    // positive ID after this call.
                    if (ID < 1) // true when this is a new list that has not yet been saved to the database
                    {
						dbContext.MailingLists.Add(this);
                        isNew = true;
					}
					else // not a new list
					{
						// Attaching and then marking the entry Modified writes every column,
						// whether or not it changed.
						dbContext.Set<MailingList>().Attach(this);

						var entry = 
							dbContext.ChangeTracker
								.Entries<MailingList>()
								.FirstOrDefault(e => e.Entity == this);

						if (entry != null)
							entry.State = System.Data.Entity.EntityState.Modified;
					}

					dbContext.SaveChanges();

					// The baseline is taken only after the save succeeds, so a failed save leaves
					// the list dirty.
					this.IsDirty = false; //set hash to current state now saved in db.

					// Only new lists are added to the main grid.
					if (isNew)
                        Program.MainMailingLists.PopulateMailListGridItem(this, false, true, null);
                
                    result = true;
                } // using
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "");
            }

            return result;
        } // Update()

		/// <summary>
		/// Retrieves a specific mailing list by ID.
		/// </summary>
		/// <param name="listID">The ID of the mailing list to retrieve.</param>
		/// <returns>The mailing list object, or null if error occurs or not found.</returns>
		internal static MailingList GetMailingList(int listID)
        {
            MailingList list = null;

            try
            {
                using (ZenvaNoMailerEntities dbContext = new ZenvaNoMailerEntities())
                {
                    // Single throws when no list has this ID. The error is logged and null is
                    // returned.
                    list = dbContext.MailingLists.Where(x => x.ID == listID).Single();
                    list.IsDirty = false;
                } // using
            }
            catch (Exception ex)
            {
                Logging.ErrLogger(ex, "");
            }

            return list;
        }

		/// <summary>
		/// accountID is compared against the edited list's ID. Editors are found by form Name, so
		/// the form must keep the name "frmMailListEditor".
		/// </summary>
		internal static frmMailListEditor OpenInEditor(int accountID)
		{
			frmMailListEditor listEditor = null;

			try
			{
				if (accountID > 0)
				{
					// if there's already an open editor for the mailing list
					// then bring that to the front instead of opening a new editor.
					foreach (Form Form in Program.MainForm.OwnedForms)
					{
						if (Form.Name == "frmMailListEditor")
						{
							listEditor = (frmMailListEditor)Form;

							if (listEditor.EditList.ID == accountID)
								break;
							else
								listEditor = null;
						}
					} // foreach
				} // if ( accountID > 0)
			}
			catch (Exception ex)
			{
				Logging.ErrLogger(ex, "");
			} // try catch

			return listEditor;
		} // OpenInEditor()

		/// <summary>
		/// Deletes a mailing list from the database along with its members.
		/// Prevents deletion if the list is associated with campaigns.
		/// </summary>
		/// <param name="listID">The ID of the mailing list to delete.</param>
		/// <param name="errorMessage">Output parameter containing error message if deletion fails.</param>
		/// <returns>True if deletion was successful, false otherwise.</returns>
		internal static bool Delete(int listID, out string errorMessage)
		{
			errorMessage = string.Empty;

			try
			{
				using (ZenvaNoMailerEntities dbContext = new ZenvaNoMailerEntities())
				{
					MailingList list = dbContext.MailingLists.Where(x => x.ID == listID).SingleOrDefault();

					if (list == null)
					{
						errorMessage = "List not found.";
						return false;
					}

					// validate that the mailing list is not tied to any campaigns
					int campaignCount = dbContext.CampaignListsSelecteds.Where(x => x.MailingListID == listID).Count();

					// Lists used by any campaign are refused, and the message is handed back to
					// the caller.
					if (campaignCount > 0)
					{
						errorMessage = "Cannot delete a Mailing List that is currently associated with a Campaign.";
						return false;
					}

					// remove all members of this list
					var members = dbContext.MailingListMembers.Where(m => m.MailingListID == listID);
					// Members and the list go out in one SaveChanges, so both are removed or
					// neither.
					dbContext.MailingListMembers.RemoveRange(members);

					// remove the list itself
					dbContext.MailingLists.Remove(list);

					dbContext.SaveChanges();

					return true;
				}
			}
			catch (Exception ex)
			{
				Logging.ErrLogger(ex, "");
				// The caller gets the exception text as the error message.
				errorMessage = ex.Message;
				return false;
			}
		} // Delete()

		#endregion

		#region Constructor

		internal MailingList(string name, string description) : this()
		{
			this.Name = name;
			this.Description = description;
			// Created uses local time.
			this.Created = System.DateTime.Now;
		} // ctor()

		// added by Entity Framework
		public MailingList()
        {
            // Collections start empty so members and campaign selections can be added without null
            // checks.
            this.CampaignListsSelecteds = new HashSet<CampaignListsSelected>();
            this.MailingListMembers = new HashSet<MailingListMember>();
        } // added by Entity Framework

		#endregion

		// added by Entity Framework
		public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public System.DateTime Created { get; set; }

		public virtual ICollection<CampaignListsSelected> CampaignListsSelecteds { get; set; }
		public virtual ICollection<MailingListMember> MailingListMembers { get; set; }
    }
}
