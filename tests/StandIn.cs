using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using SqlServerStandIn;
using Xunit;

// The business classes keep static state, so one test class runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the SQL Server stand-in once for the whole run, with Database/schema.sql, on the port of "cn".
public class StandIn : IDisposable
{
    public static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["cn"].ConnectionString;
    static readonly int Port = int.Parse(new SqlConnectionStringBuilder(ConnectionString).DataSource.Split(',')[1]);
    readonly TdsServer server;

    public StandIn()
    {
        server = new TdsServer(Port);
        server.RunScript(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
        server.Start();
    }

    public void Dispose()
    {
        server.Stop();
    }

    // Puts a test's own data in first.
    public static void Run(string sql)
    {
        Scalar(sql);
    }

    // Reads what a job stored.
    public static object Scalar(string sql)
    {
        using (var connection = new SqlConnection(ConnectionString))
        {
            connection.Open();
            return new SqlCommand(sql, connection).ExecuteScalar();
        }
    }

    // Counts the connections that this process holds open to the stand-in, once idle pooled ones are closed.
    public static int OpenConnections()
    {
        SqlConnection.ClearAllPools();
        string port = ":" + Port.ToString("X4");
        return File.ReadLines("/proc/net/tcp").Select(line => line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            .Count(fields => fields[2].EndsWith(port) && fields[3] == "01");
    }
}

[CollectionDefinition("Database")]
public class Database : ICollectionFixture<StandIn>
{
}
