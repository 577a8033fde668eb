// Stand-in for the runtime that the generated procedures are written against, written from their
// calls: the context, the procedure base and the utilities they call. Its data layer is in Data.cs.
using System;
using System.Collections.Generic;
using GeneXus.Data;

namespace GeneXus.Application
{
	public interface IGxContext
	{
		short Gx_err { get; set; }
		string Theme { get; }
		IDictionary<string, IGxDataStore> DataStores { get; }
		IGxDataStore GetDataStore( string name );
		void SetDefaultTheme( string theme );
		void SetSubmitInitialConfig( IGxContext context );
		void CommitDataStores( string callerName );
		void CloseConnections( );
	}

	public class GxContext : IGxContext
	{
		public short Gx_err { get; set; }
		public string Theme { get; private set; }
		// Names are matched without case: the procedures ask for "Default" and "DEFAULT".
		public IDictionary<string, IGxDataStore> DataStores { get; } = new Dictionary<string, IGxDataStore>(StringComparer.OrdinalIgnoreCase);

		public IGxDataStore GetDataStore( string name ) => DataStores[name];

		public void SetDefaultTheme( string theme )
		{
			Theme = theme;
		}

		// A submitted run's context takes the caller's settings.
		public void SetSubmitInitialConfig( IGxContext context )
		{
			Theme = context.Theme;
		}

		public void CommitDataStores( string callerName )
		{
			foreach ( IGxDataStore dataStore in DataStores.Values )
				dataStore.Commit();
		}

		public void CloseConnections( )
		{
			foreach ( IGxDataStore dataStore in DataStores.Values )
				dataStore.Close();
		}
	}
}

namespace GeneXus.Procedure
{
	using GeneXus.Application;

	public abstract class GXProcedure
	{
		protected IGxContext context;
		protected bool IsMain;

		public virtual void initialize( )
		{
		}

		// Nothing is left to do here: cleanup has closed the connections of a procedure that owns them.
		protected void exitApplication( )
		{
		}
	}
}

namespace GeneXus.Utils
{
	using GeneXus.Application;

	public static class StringUtil
	{
		public static string Trim( string text ) => text.Trim();
		public static string RTrim( string text ) => text.TrimEnd();
		public static int StrCmp( string left, string right ) => string.CompareOrdinal(left, right);
	}

	public static class DateTimeUtil
	{
		// The data store's server time.
		public static DateTime ServerNow( IGxContext context, string dataStore ) =>
			(DateTime)context.GetDataStore(dataStore).Command("SELECT LOCALTIMESTAMP").ExecuteScalar();
	}

	public static class GXUtil
	{
		public static void SaveToEventLog( string source, Exception exception )
		{
			Console.Error.WriteLine(source + ": " + exception);
		}
	}

	public interface IGxCollection
	{
		int Count { get; }
		double GetNumeric( int index );
		void Add( object item );
	}

	public class GxSimpleCollection : List<object>, IGxCollection
	{
		// Indexes start at 1.
		public double GetNumeric( int index ) => Convert.ToDouble(this[index - 1]);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class ObjectCollectionAttribute : Attribute
	{
		public Type ItemType { get; set; }
	}
}

// Named by the procedures' using lines; nothing in them is used.
namespace GeneXus.Cryptography { }
namespace GeneXus.Http.Client { }
namespace GeneXus.Mail { }
namespace GeneXus.Messaging { }
namespace GeneXus.Notifications { }
namespace GeneXus.Reorg { }
namespace GeneXus.Resources { }
namespace GeneXus.Search { }
namespace GeneXus.Services { }
namespace GeneXus.Storage { }
namespace GeneXus.Web.Notifications { }
namespace GeneXus.Web.Security { }
namespace GeneXus.WebControls { }
namespace GeneXus.Serialization { }
namespace GeneXus.WebServer { }
