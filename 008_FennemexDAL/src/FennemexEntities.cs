/*
 * Provides one SQLite-backed Entity Framework context and raw-SQL helpers that all share a single
 * connection. A caller first runs Init with the database file path. The first read of Instance
 * then builds a connection string, opens and prepares the connection, and creates the context,
 * which OnConfiguring binds to that same connection. RawQuery and RawExecute run SQL text directly
 * on the shared connection, outside change tracking. SaveChanges wraps the base save and, when an
 * update fails, returns the failed entries to their pre-change tracking state before rethrowing.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using SQLitePCL;
using System;
using System.Data;
using Fennemex.DAL;

namespace Fennemex.DAL
{
    public class FennemexEntities : DbContext
    {
        /// <summary>
        /// Set only by Init; while it is null or empty, Instance returns null.
        /// </summary>
        private static string dbFileName;
        private static SqliteConnection dbConn;

        public static SqliteConnection DbConnection
        {
            get { return FennemexEntities.dbConn; }
            set { FennemexEntities.dbConn = value; }
        }
        //单例模式
        private static FennemexEntities dbEntities;
        /// <summary>
        /// Creates the shared context on the first read; later reads return the stored object
        /// without reopening the connection.
        /// </summary>
        public static FennemexEntities Instance
        {
            get
            {
                if (dbEntities == null)
                {
                        if (string.IsNullOrEmpty(dbFileName))
                        {
                            return null;
                        }
                        SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
                        builder.DataSource = dbFileName;
                        // ReadWriteCreate creates the database file if it does not exist yet.
                        builder.Mode = SqliteOpenMode.ReadWriteCreate;
                        // Turns on SQLite foreign key enforcement for this connection.
                        builder.ForeignKeys = true;
                        string connString = builder.ToString();
                        initDatabaseConnection(connString);
                        dbEntities = new FennemexEntities();
                }

                return dbEntities;
            }
        }

        //初始化数据库连接库函数
        public static void Init(string dbFileFullName)
        {
            // Batteries_V2.Init sets up the native SQLite provider that SQLitePCL needs before any
            // connection is opened.
            FennemexEntities.dbFileName = dbFileFullName;
            Batteries_V2.Init();
        }

        //数据库实例初始化
        private static void initDatabaseConnection(object connString)
        {
            // The parameter is typed object, so the caller must pass a string or this cast throws.
            dbConn = new SqliteConnection((string)connString);
            dbConn.Open();
            using (SqliteCommand cmd = dbConn.CreateCommand())
            {
                cmd.CommandText = "select 1";
                cmd.ExecuteNonQuery();
                // Makes LIKE case-sensitive on this connection, which affects LIKE queries from
                // the context and from the raw helpers alike.
                cmd.CommandText = "PRAGMA case_sensitive_like=true;";
                cmd.ExecuteNonQuery();
            }
            // Writes each table name to the console, as a check that the opened file can be read.
            SqliteCommand sqlCommand = new SqliteCommand($"select name from sqlite_master where type='table' order by name", dbConn);
            try
            {
                try
                {
                    using (SqliteDataReader reader = sqlCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Console.WriteLine(reader["name"]);
                        }
                    }
                }
                catch (SqliteException ex)
                {
                    // The connection is closed and the exception does not propagate, so Instance
                    // still goes on to create the context.
                    dbConn.Close();
                }
                catch (Exception ex)
                {
                    dbConn.Close();
                }
            }
            finally
            {
                if (sqlCommand != null )
                {
                    sqlCommand.Dispose();
                }
            }
        }

        /// <summary>
        /// 必须添加此构造函数
        /// </summary>
        public FennemexEntities() : base()
        {
            // Any construction, not only the one in Instance, replaces the stored singleton with
            // the new object.
            dbEntities = this;
        }

        //配置工厂
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Binds the context to the already opened shared connection instead of a connection
            // string.
            optionsBuilder.UseSqlite(dbConn);
        }

        //必须重载以让属性配置Table
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // Each entity type maps to a table named exactly like its class, e.g. user maps to
            // table "user".
            modelBuilder.Entity<ecgreport>().ToTable("ecgreport");
            modelBuilder.Entity<ecgdiagnosis>().ToTable("ecgdiagnosis");
            modelBuilder.Entity<user>().ToTable("user");
            modelBuilder.Entity<basedict>().ToTable("basedict");
            modelBuilder.Entity<log>().ToTable("log");
            modelBuilder.Entity<advancefeature>().ToTable("advancefeature");
        }
        /// <summary>
        /// 执行Select语句
        /// 返回DataTable
        /// 请自行释放
        /// </summary>
        public static DataTable RawQuery(string sql)
        {
            DataTable dt = new DataTable();
            // Runs on the shared connection, so Instance or the DbConnection setter must have
            // supplied it first.
            SqliteCommand cmd = new SqliteCommand(sql, dbConn);
            try
            {
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    dt.Load(reader);
                }
            }
            catch
            {
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return dt;
        }
        /// <summary>
        /// 执行语句，可用于增删改
        /// </summary>
        public static int RawExecute(string sql, SqliteTransaction tran = null)
        {
            int res;
            SqliteCommand cmd = new SqliteCommand(sql, dbConn);
            try
            {
                // A transaction is attached only when one is given; otherwise the statement runs
                // on its own.
                if (null != tran)
                {
                    cmd.Transaction = tran;
                }
                res = cmd.ExecuteNonQuery();
            }
            catch (SqliteException e)
            {
                // Only the message is kept; the SqliteException is not passed on as an inner
                // exception.
                throw new Exception(e.Message);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return res;
        }
        public override int SaveChanges()
        {
            var resault = 0;
            try
            {
                resault = base.SaveChanges();
            }
            catch(Exception ex)
            {
                if (ex is DbUpdateException)
                {
                    // Entries holds the tracked entities involved in the failed update.
                    using (var entries = (ex as DbUpdateException).Entries.GetEnumerator())
                    {
                        while (entries.MoveNext())
                        {
                            var entry = entries.Current;
                            switch (entry.State)
                            {
                                case EntityState.Deleted:
                                    // Undoes a failed delete so the entity stays tracked as still
                                    // present.
                                    entry.State = EntityState.Unchanged;
                                    break;
                                case EntityState.Modified:
                                    // Copies the original values over the current ones, e.g. a
                                    // field changed from A to B goes back to A in memory, before
                                    // the entry is marked unchanged.
                                    entry.CurrentValues.SetValues(entry.OriginalValues);
                                    entry.State = EntityState.Unchanged;
                                    break;
                                case EntityState.Added:
                                    // Detaches a failed insert so that a later SaveChanges does
                                    // not try to insert it again.
                                    entry.State = EntityState.Detached;
                                    break;
                                default:
                                    break;
                            }
                            
                        }
                    }

                }
                // Any failure, whether or not it was a DbUpdateException, is rethrown as a general
                // exception with the original one as its inner exception.
                throw new Exception("保存数据出错!", ex);

            }
            

            // On success, this is the count that base.SaveChanges reports.
            return resault;

        }
        public DbSet<ecgreport> EcgReport { get; set; }
        public DbSet<ecgdiagnosis> EcgDiagnosis { get; set; }
        public DbSet<user> User { get; set; }
        public DbSet<basedict> BaseDict { get; set; }
        public DbSet<log> log { get; set; }
        public DbSet<advancefeature> AdvanceFeature { get; set; }
    }
}
