/*
 * Looks up one FECab row by company, date and key, and writes its FECFE text to a file named
 * EmpresaId_FECabId.xml in the folder held by the DIRECTORIOCFE parameter. execute stores the
 * three keys. initialize builds the data provider around a one-element buffer. executePrivate runs
 * the cursor and copies each row's text out of that buffer. The helper class holds the SQL and
 * maps column 1 of each row into the buffer. Its definitions are built once and then shared by
 * every instance through a static field.
 */
using System;
using System.IO;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;

namespace GeneXus.Programs
{
	/// <summary>
	/// Generates the document of the FECab row with the given key: its FECFE, written to
	/// EmpresaId_FECabId.xml in the folder that parameter DIRECTORIOCFE names. Writes nothing when
	/// no row has that key.
	/// </summary>
	public class prcgenerarcfe : GXProcedure
	{
		public prcgenerarcfe( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( long aP0_EmpresaId ,
								DateTime aP1_FEFechaAlta ,
								long aP2_FECabId )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9FEFechaAlta = aP1_FEFechaAlta;
			this.AV10FECabId = aP2_FECabId;
			initialize();
			executePrivate();
		}

		void executePrivate( )
		{
			/* Using cursor P00032 */
			pr_default.execute(0, new Object[] {AV8EmpresaId, AV9FEFechaAlta, AV10FECabId});
			// The provider reports 101 once no row is left, so when the key matches nothing the
			// loop body never runs and no file is written.
			while ( (pr_default.getStatus(0) != 101) )
			{
				A4FECFE = P00032_A4FECFE[0];
				// The folder is looked up inside the loop, so the parameter is read only when a
				// row matched. CreateDirectory does nothing when the folder already exists.
				new prcgetparm(context ).execute( "DIRECTORIOCFE", out  AV11DirectorioCFE) ;
				Directory.CreateDirectory(AV11DirectorioCFE);
				// For company 2 and key 7 the file is 2_7.xml. An existing file of that name is
				// overwritten.
				File.WriteAllText(Path.Combine(AV11DirectorioCFE, AV8EmpresaId + "_" + AV10FECabId + ".xml"), A4FECFE);
				pr_default.readNext(0);
			}
			pr_default.close(0);
			exitApplication();
		}

		public override void initialize( )
		{
			A4FECFE = "";
			P00032_A4FECFE = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new prcgenerarcfe__default(),
				new Object[][] {
					new Object[] {
					P00032_A4FECFE
					}
				}
			);
		}

		private long AV8EmpresaId ;
		private long AV10FECabId ;
		private DateTime AV9FEFechaAlta ;
		private string AV11DirectorioCFE ;
		private string A4FECFE ;
		private IDataStoreProvider pr_default ;
		private string[] P00032_A4FECFE ;
	}

	public class prcgenerarcfe__default : DataStoreHelperBase, IDataStoreHelper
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
				Object[] prmP00032;
				prmP00032 = new Object[] {
				new ParDef("AV8EmpresaId",GXType.Int64,12,0) ,
				new ParDef("AV9FEFechaAlta",GXType.Date,8,0) ,
				new ParDef("AV10FECabId",GXType.Int64,12,0)
				};
				def= new CursorDef[] {
					new CursorDef("P00032", "SELECT FECFE FROM FECab WHERE EmpresaId = :AV8EmpresaId and FEFechaAlta = :AV9FEFechaAlta and FECabId = :AV10FECabId ",true, GxErrorMask.GX_NOMASK, false, this,prmP00032,1, GxCacheFrequency.OFF ,false,false )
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
							((string[]) buf[0])[0] = rslt.getLongVarchar(1);
							return;
			}
		}

	}

}
