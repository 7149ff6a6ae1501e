/*
 * Runs SQL text or stored procedures through one SqlConnection and SqlCommand that every method on
 * an instance reuses. Each call starts with Create, which disposes a leftover reader, clears old
 * parameters and opens the connection from util.ConnectionString if it is closed. The non-query,
 * scalar and fill methods close the connection before they return. The two reader methods leave it
 * open for the caller, who then calls CloseReader and CloseConnection.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using BrivaLin.BusinessLogicLayer;

namespace BrivaLin.DataLayer
{
	/// <summary>
	/// This class handle the SQL processes.
	/// </summary>

	public class SqlHandler
	{
 
		/// <summary>
		/// All calls on one instance share these objects, so an instance can run only one command
		/// at a time.
		/// </summary>
		SqlConnection DBConnection = new SqlConnection();
		SqlCommand DBCommand = new SqlCommand();  
		SqlDataAdapter DBAdapter = new SqlDataAdapter();       

		SqlDataReader DBReader;
		DataSet DBDataset = new DataSet();

		int RowsAffected;
		object ObjectToReturn;

		utilities util = new utilities();

		public void Create()
		{
			// A reader that an earlier call left open is disposed, because the connection cannot run
			// a new command while one is open.
			if (DBReader != null)
				DBReader.Dispose();
			// Parameters of an earlier call are cleared before a call adds its own.
			DBCommand.Parameters.Clear();
			if (DBConnection.State==ConnectionState.Closed) 
			{
				DBConnection.ConnectionString = util.ConnectionString;
				DBConnection.Open();
			}
		}

		public int ExecuteNonQuery(string query,string TypeOfCommand ,Hashtable HashtableForParameters)
		{
			Create();
			DBCommand.Connection=DBConnection;

			// Only the exact, case-sensitive string "query" gives text SQL; any other value, null
			// included, runs query as a stored procedure name.
			if (TypeOfCommand=="query")
				DBCommand.CommandType=CommandType.Text;
			else
				DBCommand.CommandType=CommandType.StoredProcedure;
            
			DBCommand.CommandText = query;  

			foreach(DictionaryEntry ParameterLoop in HashtableForParameters)
			{           
				// Each key gets an "@" prefix, so a key of "id" binds to @id in the SQL.
				DBCommand.Parameters.Add("@" + ParameterLoop.Key, ParameterLoop.Value);
			}

			RowsAffected = DBCommand.ExecuteNonQuery();

			CloseConnection();

			return RowsAffected;
			
		}
		
		public SqlDataReader ExecuteReader(string query, string TypeOfCommand)
		{
			Create();

			DBCommand.Connection=DBConnection;
			
			if (TypeOfCommand=="query")
				DBCommand.CommandType=CommandType.Text;
			else
				DBCommand.CommandType=CommandType.StoredProcedure;
         
			DBCommand.CommandText = query;  
			// The connection stays open because the returned reader still reads through it.
			DBReader = DBCommand.ExecuteReader();    

			return DBReader;  
		}

		public SqlDataReader ExecuteReaderWithParameters(string query, string TypeOfCommand, Hashtable HashtableForParameters)
		{
			Create();
			
			DBCommand.Connection=DBConnection;

			if (TypeOfCommand=="query")
				DBCommand.CommandType=CommandType.Text;
			else
				DBCommand.CommandType=CommandType.StoredProcedure;

			DBCommand.CommandText = query;  

			foreach(DictionaryEntry ParameterLoop in HashtableForParameters)
			{           
				DBCommand.Parameters.Add("@" + ParameterLoop.Key, ParameterLoop.Value);
			}

			DBReader = DBCommand.ExecuteReader();    

			return DBReader;  
		}
		
		public object ExecuteScalar(string QueryToExecute)
		{
			Create();

			DBCommand.Connection=DBConnection;
			DBCommand.CommandType=CommandType.Text;
        
			DBCommand.CommandText = QueryToExecute;
			// Gives the first column of the first row, or null when there are no rows; this method
			// takes no parameters.
			ObjectToReturn = DBCommand.ExecuteScalar();
			CloseConnection();

			return ObjectToReturn;
		}
		
		public DataSet Fill(string query)
		{
			Create();
            
			DBAdapter=new SqlDataAdapter(query,DBConnection);
			// Every call fills a new DataSet, so it returns only this query's rows.
			DBDataset = new DataSet();
			DBAdapter.Fill(DBDataset);
			CloseConnection();

			return DBDataset;
		}
		
		/// <summary>
		/// Call this only after a reader method, because DBReader is null until one has run.
		/// </summary>
		public void CloseReader()
		{
			DBReader.Dispose();
		}
		
		public void CloseConnection()
		{
			DBConnection.Close();
		}
	}
} 
