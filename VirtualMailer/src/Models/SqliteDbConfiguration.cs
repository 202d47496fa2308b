using System;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace VirtualMailer.Models
{
    /// <summary>
    /// Registers the SQLite provider for Entity Framework in code. EF finds this class because it
    /// sits in the same assembly as ZenvaNoMailerEntities, so no config file entries are needed.
    /// </summary>
    public class SqliteDbConfiguration : DbConfiguration
    {
        public SqliteDbConfiguration()
        {
            var services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", services);
            SetProviderServices("System.Data.SQLite.EF6", services);
            // EF's SQLite SQL generator emits CHARINDEX (Contains, IndexOf) and REVERSE (EndsWith),
            // which the bundled SQLite library lacks; they attach to every connection opened later.
            SQLiteFunction.RegisterFunction(typeof(CharIndexFunction));
            SQLiteFunction.RegisterFunction(typeof(ReverseFunction));
        }

        /// <summary>CHARINDEX(needle, haystack [, start]): 1-based position, 0 if absent, NULL for a NULL argument.</summary>
        [SQLiteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
        public sealed class CharIndexFunction : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args.Length < 2 || args[0] == null || args[1] == null || args[0] is DBNull || args[1] is DBNull) return DBNull.Value;
                string needle = Convert.ToString(args[0]), haystack = Convert.ToString(args[1]);
                int start = args.Length > 2 && !(args[2] is DBNull) ? Math.Max(1, Convert.ToInt32(args[2])) : 1;
                if (start > haystack.Length + 1) return 0L;
                return (long)(haystack.IndexOf(needle, start - 1, StringComparison.Ordinal) + 1);
            }
        }

        /// <summary>REVERSE(s): the characters of s in reverse order.</summary>
        [SQLiteFunction(Name = "REVERSE", Arguments = 1, FuncType = FunctionType.Scalar)]
        public sealed class ReverseFunction : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull) return DBNull.Value;
                char[] chars = Convert.ToString(args[0]).ToCharArray();
                Array.Reverse(chars);
                return new string(chars);
            }
        }
    }
}
