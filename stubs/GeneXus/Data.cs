// Stand-in for the data layer of the runtime that the generated procedures are written against,
// written from their calls. It hands the data work on to Npgsql and PostgreSQL.
using System;
using System.Collections.Generic;
using System.Configuration;
using GeneXus.Application;
using Npgsql;
using NpgsqlTypes;

namespace GeneXus.Data
{
	public interface IGxDataStore
	{
		SmartCacheProvider SmartCacheProvider { get; }
		NpgsqlCommand Command( string sql );
		void Commit( );
		void Close( );
	}

	// Records when each table was last changed. There is no query cache to drop: every cursor has
	// GxCacheFrequency.OFF.
	public class SmartCacheProvider
	{
		public readonly Dictionary<string, DateTime> Updated = new Dictionary<string, DateTime>();

		public void SetUpdated( string table )
		{
			Updated[table] = DateTime.Now;
		}
	}

	// One connection, opened on first use, with a transaction begun on first use after each commit,
	// shared by every procedure on the context.
	public class GxDataStore : IGxDataStore
	{
		readonly string connectionString;
		NpgsqlConnection connection;
		NpgsqlTransaction transaction;

		public GxDataStore( string connectionString )
		{
			this.connectionString = connectionString;
		}

		public SmartCacheProvider SmartCacheProvider { get; } = new SmartCacheProvider();

		public NpgsqlCommand Command( string sql )
		{
			if ( connection == null )
			{
				connection = new NpgsqlConnection(connectionString);
				connection.Open();
			}
			if ( transaction == null )
				transaction = connection.BeginTransaction();
			return new NpgsqlCommand(sql, connection, transaction);
		}

		public void Commit( )
		{
			transaction?.Commit();
			transaction = null;
		}

		// What is not committed is rolled back.
		public void Close( )
		{
			connection?.Dispose();
			connection = null;
			transaction = null;
		}
	}

	public static class DataStoreUtil
	{
		public static void LoadDataStores( IGxContext context )
		{
			context.DataStores["Default"] = new GxDataStore(ConfigurationManager.ConnectionStrings["Default"].ConnectionString);
		}
	}

	// Each type binds as its PostgreSQL type.
	public enum GXType
	{
		Int16 = (int)NpgsqlDbType.Smallint,
		Int64 = (int)NpgsqlDbType.Bigint,
		DateTime = (int)NpgsqlDbType.Timestamp,
		Date = (int)NpgsqlDbType.Date,
		NChar = (int)NpgsqlDbType.Char,
		VarChar = (int)NpgsqlDbType.Text,
		Text = (int)NpgsqlDbType.Text
	}
}

namespace GeneXus.Data.NTier
{
	public enum GxErrorMask { GX_NOMASK }

	public enum GxCacheFrequency { OFF }

	public class ConnectionInfo
	{
	}

	public class ParDef
	{
		public readonly string Name;
		public readonly GXType Type;
		public bool Nullable;

		public ParDef( string name, GXType type, int length, int decimals )
		{
			Name = name;
			Type = type;
		}
	}

	public class CursorDef
	{
		public readonly string Statement;
		public readonly Object[] Parms;

		public CursorDef( string name, string statement, bool option1, GxErrorMask errorMask, bool option2, IDataStoreHelper helper, Object[] parms, int fetchSize, GxCacheFrequency cacheFrequency, bool option3, bool option4 )
			: this(name, statement, errorMask, parms)
		{
		}

		public CursorDef( string name, string statement, GxErrorMask errorMask, Object[] parms )
		{
			Statement = statement;
			Parms = parms;
		}
	}

	public interface ICursor
	{
		CursorDef Def { get; }
	}

	public abstract class Cursor : ICursor
	{
		protected Cursor( CursorDef def )
		{
			Def = def;
		}

		public CursorDef Def { get; }
	}

	// Reads all its rows when it executes.
	public class ForEachCursor : Cursor
	{
		public ForEachCursor( CursorDef def ) : base(def) { }
		public ForEachCursor( CursorDef def, ConnectionInfo connection ) : base(def) { }
	}

	// Executes and returns no rows.
	public class UpdateCursor : Cursor
	{
		public UpdateCursor( CursorDef def ) : base(def) { }
		public UpdateCursor( CursorDef def, ConnectionInfo connection ) : base(def) { }
	}

	public interface IDataStoreHelper
	{
		ICursor[] getCursors( );
		void getResults( int cursor, IFieldGetter rslt, Object[] buf );
	}

	public abstract class DataStoreHelperBase
	{
		public virtual ICursor[] getCursors( ConnectionInfo connection ) => ((IDataStoreHelper)this).getCursors();
	}

	// Over the current row, columns counted from 1.
	public interface IFieldGetter
	{
		short getShort( int column );
		long getLong( int column );
		string getString( int column, int length );
		string getVarchar( int column );
		string getLongVarchar( int column );
		DateTime getGXDate( int column );
		DateTime getGXDateTime( int column );
		bool wasNull( int column );
	}

	// A NULL column reads as 0, "" or DateTime.MinValue.
	class FieldGetter : IFieldGetter
	{
		readonly object[] row;

		public FieldGetter( object[] row )
		{
			this.row = row;
		}

		object Value( int column ) => wasNull(column) ? null : row[column - 1];
		public short getShort( int column ) => Convert.ToInt16(Value(column));
		public long getLong( int column ) => Convert.ToInt64(Value(column));
		public string getString( int column, int length ) => getVarchar(column).PadRight(length);
		public string getVarchar( int column ) => Convert.ToString(Value(column));
		public string getLongVarchar( int column ) => getVarchar(column);
		public DateTime getGXDate( int column ) => getGXDateTime(column).Date;
		public DateTime getGXDateTime( int column ) => Convert.ToDateTime(Value(column));
		public bool wasNull( int column ) => row[column - 1] is DBNull;
	}

	public interface IDataStoreProvider
	{
		void execute( int cursor );
		void execute( int cursor, Object[] parms );
		int getStatus( int cursor );
		void readNext( int cursor );
		void close( int cursor );
	}

	// Runs the helper's cursors on the context's Default data store, in its transaction, and puts
	// the current row of each into its buffers through the helper's getResults.
	public class DataStoreProvider : IDataStoreProvider
	{
		readonly IGxDataStore dataStore;
		readonly IDataStoreHelper helper;
		readonly Object[][] buffers;
		readonly ICursor[] cursors;
		readonly Queue<object[]>[] rows;

		public DataStoreProvider( IGxContext context, IDataStoreHelper helper, Object[][] buffers )
		{
			dataStore = context.GetDataStore("Default");
			this.helper = helper;
			this.buffers = buffers;
			cursors = helper.getCursors();
			rows = new Queue<object[]>[cursors.Length];
		}

		public void execute( int cursor )
		{
			execute(cursor, new Object[0]);
		}

		public void execute( int cursor, Object[] parms )
		{
			CursorDef def = cursors[cursor].Def;
			using ( NpgsqlCommand command = dataStore.Command(def.Statement) )
			{
				for ( int i = 0; i < def.Parms.Length; i++ )
				{
					ParDef parDef = (ParDef)def.Parms[i];
					object value = parms[i];
					// A Nullable ParDef followed by one of the same name is a pair: the null flag, then
					// the value, bound once.
					if ( parDef.Nullable && i + 1 < def.Parms.Length && ((ParDef)def.Parms[i + 1]).Name == parDef.Name )
					{
						i++;
						value = (bool)value ? DBNull.Value : parms[i];
					}
					command.Parameters.Add(new NpgsqlParameter(parDef.Name, (NpgsqlDbType)parDef.Type) { Value = value });
				}
				if ( !(cursors[cursor] is ForEachCursor) )
				{
					command.ExecuteNonQuery();
					return;
				}
				// All rows are read now: an update may run on the same connection inside the loop,
				// and a connection has one open reader at a time.
				rows[cursor] = new Queue<object[]>();
				using ( NpgsqlDataReader reader = command.ExecuteReader() )
				{
					while ( reader.Read() )
					{
						object[] row = new object[reader.FieldCount];
						reader.GetValues(row);
						rows[cursor].Enqueue(row);
					}
				}
			}
			fetch(cursor);
		}

		public int getStatus( int cursor ) => rows[cursor] != null && rows[cursor].Count > 0 ? 0 : 101;

		public void readNext( int cursor )
		{
			rows[cursor].Dequeue();
			fetch(cursor);
		}

		public void close( int cursor )
		{
			rows[cursor] = null;
		}

		void fetch( int cursor )
		{
			if ( getStatus(cursor) == 0 )
				helper.getResults(cursor, new FieldGetter(rows[cursor].Peek()), buffers[cursor]);
		}
	}
}
