/*
 * Runs SQL text or stored procedures over one SQL Server connection and one command object, both
 * shared by every call on an instance. Each execute or fill call first goes through Create, which
 * disposes any open reader, clears old parameters and opens the connection if it is closed.
 * ExecuteNonQuery, ExecuteScalar and Fill close the connection before returning. The two reader
 * methods leave it open so the caller can read, then end with CloseReader and CloseConnection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Cyrifen.BusinessLogicLayer;
using System.Collections;

namespace Cyrifen.DataLayer
{
    public class SqlHandler
    {
        String con = "Data Source=.\\SQLExpress; Integrated Security=true; Database=realasn_new;";
        SqlConnection DBConnection = new SqlConnection("Data Source=.\\SQLExpress; Integrated Security=true; Database=realasn_new;");
        SqlCommand DBCommand = new SqlCommand();
        SqlDataAdapter DBAdapter = new SqlDataAdapter();
        

        DataSet DBDataset = new DataSet();

        utilities util = new utilities();

        SqlDataReader DBReader;
        int RowsAffected;
        object ObjectToReturn;

        


        public void Create()
        {
            // Any earlier reader on this connection is disposed first, because the connection
            // cannot run a new command while one is open.
            if (DBReader != null)
                DBReader.Dispose();
            // Parameters persist on the shared command between calls, so they are cleared here
            // before a call adds its own.
            DBCommand.Parameters.Clear();
            if (DBConnection.State == ConnectionState.Closed) 
            {
                // The connection string set at construction is replaced from util on each reopen,
                // so util.ConnectionString decides which database is used.
                DBConnection.ConnectionString = util.ConnectionString;
                DBConnection.Open();
            }
        }

        public int ExecuteNonQuery(String query, String TypeOfCommand)
        {
            Create();
            
            DBCommand.Connection = DBConnection;

            // Only the exact, case-sensitive string "query" runs the text as SQL; any other value,
            // such as "Query" or "proc", runs it as a stored procedure name.
            if (TypeOfCommand == "query")
                DBCommand.CommandType = CommandType.Text;
            else
                DBCommand.CommandType = CommandType.StoredProcedure;

            DBCommand.CommandText = query;

            // Returns the rows changed by INSERT, UPDATE or DELETE; for other statements
            // SqlCommand reports -1.
            RowsAffected=DBCommand.ExecuteNonQuery();

            CloseConnection();

            return RowsAffected;
        }

        public SqlDataReader ExecuteReader(String query, String TypeOfCommand)
        {
            Create();
            
            DBCommand.Connection = DBConnection;

            if (TypeOfCommand == "query")
                DBCommand.CommandType = CommandType.Text;
            else
                DBCommand.CommandType = CommandType.StoredProcedure;

            DBCommand.CommandText = query;
            // The connection stays open because the reader needs it until it is read through; the
            // next Create call disposes this reader.
            DBReader=DBCommand.ExecuteReader();

            return DBReader;
        }

        public SqlDataReader ExecuteReaderWithParameters(String query, String TypeOfCommand, Hashtable HashtableForParameters)
        {
            Create();

            DBCommand.Connection = DBConnection;

            if (TypeOfCommand == "query")
                DBCommand.CommandType = CommandType.Text;
            else
                DBCommand.CommandType = CommandType.StoredProcedure;

            DBCommand.CommandText = query;

            // Each key gets an "@" prefix, so key "id" with value 5 binds @id = 5; an empty table
            // adds no parameters and a null table throws.
            foreach(DictionaryEntry de in HashtableForParameters)
            {
                DBCommand.Parameters.Add("@"+de.Key, de.Value);
            }

            DBReader=DBCommand.ExecuteReader();

            return DBReader;
        }

        public object ExecuteScalar(String QueryToExecute)
        {
            Create();

            DBCommand.Connection = DBConnection;

            DBCommand.CommandType = CommandType.Text;
            DBCommand.CommandText = QueryToExecute;
            // Gives the first column of the first row, or null when the query returns no rows.
            ObjectToReturn=DBCommand.ExecuteScalar();

            CloseConnection();

            return ObjectToReturn;
        }

        public DataSet Fill(String query)
        {
            Create();

            DBAdapter = new SqlDataAdapter(query, DBConnection);
            // Each call fills a new DataSet, so it returns only this query's rows.
            DBDataset = new DataSet();
            DBAdapter.Fill(DBDataset);

            CloseConnection();

            return DBDataset;
        }

        public void CloseReader()
        {
            // Call only after a reader method has run, since DBReader is null until then.
            DBReader.Dispose();
        }

        public void CloseConnection()
        {
            DBConnection.Close();
        }
    }
}
