/*
 * Defines the mailing-list membership entity and the Entity Framework context over the SQLite
 * database. Each member joins one list to one address and carries unsubscribe and disabled state.
 * The context exposes one DbSet per entity and turns on proxies and lazy loading, so virtual
 * navigation properties load on first access. When the model is built, it maps VersionInfo to its
 * existing table and registers an initializer that creates the database only when it is absent.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using SQLite.CodeFirst;
using VirtualMailer.Models;

namespace VirtualMailer
{    
    [Serializable]
    public class MailingListMember
    {
        public int ID { get; set; }

        public bool Unsubscribe { get; set; }
        public DateTime? UnsubscribeDate { get; set; }
        public int? UnsubscribedFromSentMessageId { get; set; }
        public bool Disabled { get; set; }
        public DateTime Created { get; set; }

        public int MailingListID { get; set; }
        public int MailingListAddressID { get; set; }

        public virtual MailingListAddress MailingListAddress { get; set; }
        public virtual MailingList MailingList { get; set; }

        /// <summary>
        /// Leaves Created at DateTime.MinValue, because the property is non-nullable. Entity
        /// Framework uses this parameterless constructor to materialize rows.
        /// </summary>
        public MailingListMember()
        {
            
        }

        /// <summary>
        /// Sets both foreign keys and stamps Created with local time. Unsubscribe and Disabled stay
        /// false and the nullable fields stay null, so a new member starts subscribed and enabled.
        /// </summary>
        public MailingListMember(int listID, int addressID)
        {
            MailingListID = listID;
            MailingListAddressID = addressID;
            Created = DateTime.Now;
        }
    }

    public class ZenvaNoMailerEntities : DbContext
    {
        /// <summary>
        /// Gets its connection from the factory. Because contextOwnsConnection is true, disposing
        /// the context also disposes that connection.
        /// </summary>
        public ZenvaNoMailerEntities()
            : base(Models.DbFactory.CreateConnection(), contextOwnsConnection: true)
        {
            Configuration.ProxyCreationEnabled = true;
            Configuration.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Applies the same proxy and lazy-loading settings as the default constructor. The caller
        /// decides through contextOwnsConnection whether disposing the context also closes the
        /// given connection.
        /// </summary>
        public ZenvaNoMailerEntities(System.Data.Common.DbConnection existingConnection, bool contextOwnsConnection)
            : base(existingConnection, contextOwnsConnection)
        {
            Configuration.ProxyCreationEnabled = true;
            Configuration.LazyLoadingEnabled = true;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            //the ToTable method is essential to use the existing VersionInfo table in the SQLite database
            modelBuilder.Entity<VersionInfo>()
                .ToTable("VersionInfo")
                .HasKey(v => v.Key);

            // The initializer is registered here because it needs the configured model builder. It
            // creates the schema from this model only when the database does not already exist.
            Database.SetInitializer(new SqliteCreateDatabaseIfNotExists<ZenvaNoMailerEntities>(modelBuilder));
        }

        public virtual System.Data.Entity.DbSet<Campaign> Campaigns { get; set; }
        public virtual System.Data.Entity.DbSet<BounceEvent> BounceEvents { get; set; }
        public virtual System.Data.Entity.DbSet<CampaignListsSelected> CampaignListsSelecteds { get; set; }
        public virtual System.Data.Entity.DbSet<CampaignPass> CampaignPasses { get; set; }
        public virtual System.Data.Entity.DbSet<FileAttachment> FileAttachments { get; set; }
        public virtual System.Data.Entity.DbSet<MailAccount> MailAccounts { get; set; }
        public virtual System.Data.Entity.DbSet<MailingList> MailingLists { get; set; }
        public virtual System.Data.Entity.DbSet<MailingListAddress> MailingListAddresses { get; set; }
        public virtual System.Data.Entity.DbSet<MailingListMember> MailingListMembers { get; set; }
        public virtual System.Data.Entity.DbSet<RecurrenceException> RecurrenceExceptions { get; set; }
        public virtual System.Data.Entity.DbSet<SentMessage> SentMessages { get; set; }
        public virtual System.Data.Entity.DbSet<TrackingLog> TrackingLogs { get; set; }
        public virtual System.Data.Entity.DbSet<VersionInfo> VersionInfos { get; set; }
        public virtual System.Data.Entity.DbSet<Template> Templates { get; set; }
        public virtual System.Data.Entity.DbSet<TemplateAttachment> TemplateAttachments { get; set; }
        public virtual System.Data.Entity.DbSet<CampaignImage> CampaignImages { get; set; }
    }
}
