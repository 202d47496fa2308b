// Stand-in for SQLite.CodeFirst's SqliteCreateDatabaseIfNotExists<TContext> (the library is not served by a
// package registry). Written from its one caller, ZenvaNoMailerEntities.OnModelCreating: on a SQLite database
// without tables it creates every table of the context's EF6 model (columns with their store types and
// nullability, primary keys, identity columns, foreign keys); a database that has tables is left alone.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace SQLite.CodeFirst
{
    public class SqliteCreateDatabaseIfNotExists<TContext> : IDatabaseInitializer<TContext> where TContext : DbContext
    {
        private readonly DbModelBuilder modelBuilder;

        public SqliteCreateDatabaseIfNotExists(DbModelBuilder modelBuilder)
        {
            this.modelBuilder = modelBuilder;
        }

        public void InitializeDatabase(TContext context)
        {
            DbConnection connection = context.Database.Connection;
            bool wasClosed = connection.State != ConnectionState.Open;
            if (wasClosed) connection.Open();
            try
            {
                // This stub decides whether to create the schema by checking if any table exists.
                // SQLite.CodeFirst decides by checking if the database file exists.
                using (DbCommand count = connection.CreateCommand())
                {
                    count.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'";
                    if ((long)count.ExecuteScalar() > 0) return;
                }

                // This stub creates tables only. SQLite.CodeFirst also writes CREATE INDEX
                // statements for properties marked with an Index attribute.
                EdmModel store = modelBuilder.Build(connection).StoreModel;
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    foreach (EntitySet table in store.Container.EntitySets)
                    {
                        using (DbCommand create = connection.CreateCommand())
                        {
                            create.Transaction = transaction;
                            create.CommandText = CreateTableSql(table, store.Container.AssociationSets);
                            create.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
            finally
            {
                if (wasClosed) connection.Close();
            }
        }

        private static string CreateTableSql(EntitySet table, IEnumerable<AssociationSet> associations)
        {
            EntityType type = table.ElementType;
            var lines = new List<string>();
            bool hasIdentityKey = false;

            foreach (EdmProperty column in type.Properties)
            {
                // SQLite makes only an "INTEGER PRIMARY KEY" column the auto-numbered row id.
                if (column.IsStoreGeneratedIdentity && type.KeyProperties.Count == 1 && type.KeyProperties[0] == column)
                {
                    hasIdentityKey = true;
                    lines.Add($"[{column.Name}] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL");
                }
                else
                {
                    lines.Add($"[{column.Name}] {column.TypeName}" + (column.Nullable ? " NULL" : " NOT NULL"));
                }
            }

            if (!hasIdentityKey)
            {
                lines.Add($"PRIMARY KEY ({Columns(type.KeyProperties)})");
            }

            foreach (AssociationSet association in associations)
            {
                ReferentialConstraint constraint = association.ElementType.Constraint;
                EntitySet dependent = association.AssociationSetEnds[constraint.ToRole.Name].EntitySet;
                if (dependent != table) continue;

                EntitySet principal = association.AssociationSetEnds[constraint.FromRole.Name].EntitySet;
                lines.Add($"FOREIGN KEY ({Columns(constraint.ToProperties)}) REFERENCES [{TableName(principal)}] ({Columns(constraint.FromProperties)})"
                    + (constraint.FromRole.DeleteBehavior == OperationAction.Cascade ? " ON DELETE CASCADE" : ""));
            }

            return $"CREATE TABLE [{TableName(table)}] (\n    {string.Join(",\n    ", lines)}\n)";
        }

        private static string TableName(EntitySet set)
        {
            return set.Table ?? set.Name;
        }

        private static string Columns(IEnumerable<EdmProperty> columns)
        {
            return string.Join(", ", columns.Select(c => $"[{c.Name}]"));
        }
    }
}
