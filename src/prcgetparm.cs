/*
 * Reads a named setting from the Parametros table. execute takes the name. initialize resets the
 * result and wires the provider to a one-element buffer. executePrivate runs the query and copies
 * each row's value out. The helper class supplies the SQL with the name bound as text, and reads
 * column 1 into that buffer as a string.
 */
using System;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;

namespace GeneXus.Programs
{
	/// <summary>
	/// Gives the value of the Parametros row with the given name, or "" when there is none.
	/// </summary>
	public class prcgetparm : GXProcedure
	{
		public prcgetparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_ParametroNombre ,
								out string aP1_ParametroValor )
		{
			this.AV8ParametroNombre = aP0_ParametroNombre;
			initialize();
			executePrivate();
			aP1_ParametroValor=this.AV9ParametroValor;
		}

		void executePrivate( )
		{
			/* Using cursor P00012 */
			pr_default.execute(0, new Object[] {AV8ParametroNombre});
			// Each row overwrites the result. When several rows share the name, the last one read
			// wins. With no row, the value stays as initialize left it.
			while ( (pr_default.getStatus(0) != 101) )
			{
				A501ParametroValor = P00012_A501ParametroValor[0];
				AV9ParametroValor = A501ParametroValor;
				pr_default.readNext(0);
			}
			pr_default.close(0);
			exitApplication();
		}

		public override void initialize( )
		{
			// execute calls initialize before each run, so a reused instance starts from an empty
			// result instead of the previous value.
			AV9ParametroValor = "";
			A501ParametroValor = "";
			P00012_A501ParametroValor = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new prcgetparm__default(),
				new Object[][] {
					new Object[] {
					P00012_A501ParametroValor
					}
				}
			);
		}

		private string AV8ParametroNombre ;
		private string AV9ParametroValor ;
		private string A501ParametroValor ;
		private IDataStoreProvider pr_default ;
		private string[] P00012_A501ParametroValor ;
	}

	public class prcgetparm__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
				new ForEachCursor(def[0])
			};
		}

		private static CursorDef[] def;
		private void cursorDefinitions( )
		{
			if ( def == null )
			{
				Object[] prmP00012;
				prmP00012 = new Object[] {
				new ParDef("AV8ParametroNombre",GXType.VarChar,40,0)
				};
				def= new CursorDef[] {
					new CursorDef("P00012", "SELECT ParametroValor FROM Parametros WHERE ParametroNombre = :AV8ParametroNombre ",true, GxErrorMask.GX_NOMASK, false, this,prmP00012,1, GxCacheFrequency.OFF ,false,true )
				};
			}
		}

		public void getResults( int cursor ,
															 IFieldGetter rslt ,
															 Object[] buf )
		{
			switch ( cursor )
			{
						case 0 :
							((string[]) buf[0])[0] = rslt.getVarchar(1);
							return;
			}
		}

	}

}
