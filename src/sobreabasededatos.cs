/*
 * Parses an envelope of XML text and, for each CFE_Adenda element in it, finds the company by the
 * first RUCEmisor inside that element. It then inserts the element's markup into FECab and
 * collects the new key. Each element goes through two cursors on one provider: the company lookup,
 * then the insert that returns the generated FECabId. When the RUC is not numeric or matches no
 * company, the error text and flag are set and the element is skipped, but later elements are
 * still processed. The error text keeps the last failing RUC. Inserts join the context's open
 * transaction, and nothing here commits them.
 */
using System;
using System.Xml;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs
{
	/// <summary>
	/// Loads the envelope into FECab: a row for each CFE_Adenda, under the company whose RUC is the
	/// first RUCEmisor inside it, and its FECabId in colFecabid. When no company has that RUC,
	/// FEError says so, error is true and nothing is added for that CFE. The other arguments stay
	/// as passed.
	/// </summary>
	public class sobreabasededatos : GXProcedure
	{
		public sobreabasededatos( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( short aP0_Parm1 ,
								short aP1_Parm2 ,
								string aP2_ContenidoSobre ,
								out IGxCollection aP3_colFecabid ,
								out string aP4_FEError ,
								out bool aP5_error ,
								ref short aP6_Parm3 ,
								ref string aP7_ComprobanteIDUnico ,
								ref long aP8_Parm4 ,
								ref string aP9_Parm5 )
		{
			this.AV10ContenidoSobre = aP2_ContenidoSobre;
			initialize();
			executePrivate();
			aP3_colFecabid=this.AV13colFecabid;
			aP4_FEError=this.AV11FEError;
			aP5_error=this.AV12error;
		}

		void executePrivate( )
		{
			// LoadXml throws on malformed text and nothing here catches it, so such input ends the
			// run before any row is inserted.
			AV20Sobre.LoadXml(AV10ContenidoSobre);
			foreach ( XmlElement AV21CFE_Adenda in AV20Sobre.GetElementsByTagName("CFE_Adenda") )
			{
				// The Caratula's RUCEmisor is always 0, so the company is the CFE's own emitter.
				XmlNode AV22RUCEmisor = AV21CFE_Adenda.GetElementsByTagName("RUCEmisor")[0];
				// An element with no RUCEmisor gives an empty RUC. That fails the parse below and
				// is reported as an unknown company.
				AV15RUCEmisor = (AV22RUCEmisor == null) ? "" : StringUtil.Trim( AV22RUCEmisor.InnerText);
				// Reset for each element because it records whether the lookup found a company, so
				// a hit on an earlier element cannot carry over.
				AV16GXLvl = 0;
				if ( long.TryParse(AV15RUCEmisor, out AV14EmpresaRUC) )
				{
					/* Using cursor P00022 */
					pr_default.execute(0, new Object[] {AV14EmpresaRUC});
					// Rows come ordered by EmpresaId and each one overwrites the id. If several
					// companies share the RUC, the highest id is used.
					while ( (pr_default.getStatus(0) != 101) )
					{
						A1EmpresaId = P00022_A1EmpresaId[0];
						AV16GXLvl = 1;
						AV17EmpresaId = A1EmpresaId;
						pr_default.readNext(0);
					}
					pr_default.close(0);
				}
				if ( AV16GXLvl == 0 )
				{
					AV11FEError = "No existe la empresa con RUC " + AV15RUCEmisor;
					AV12error = true;
				}
				else
				{
					A1EmpresaId = AV17EmpresaId;
					// FEFechaAlta takes the date part of the database server's clock, read again
					// for each element.
					A2FEFechaAlta = DateTimeUtil.ServerNow( context, "DEFAULT").Date;
					A4FECFE = AV21CFE_Adenda.OuterXml;
					/* Using cursor P00023: FECabId is numbered by the database and returned. */
					pr_default.execute(1, new Object[] {A1EmpresaId, A2FEFechaAlta, A4FECFE});
					// The insert is declared as a ForEachCursor, so the provider reads its
					// RETURNING row and copies FECabId into this buffer as soon as it executes.
					A3FECabId = P00023_A3FECabId[0];
					pr_default.close(1);
					// Keys are stored as doubles, the collection's declared item type, in the
					// order the elements appear. Readers use GetNumeric, whose indexes start at 1.
					AV13colFecabid.Add((double)A3FECabId);
				}
			}
			exitApplication();
		}

		public override void initialize( )
		{
			AV11FEError = "";
			AV13colFecabid = new GxSimpleCollection();
			AV15RUCEmisor = "";
			AV20Sobre = new XmlDocument();
			A4FECFE = "";
			P00022_A1EmpresaId = new long[1] ;
			P00023_A3FECabId = new long[1] ;
			pr_default = new DataStoreProvider(context, new sobreabasededatos__default(),
				new Object[][] {
					new Object[] {
					P00022_A1EmpresaId
					}
					, new Object[] {
					P00023_A3FECabId
					}
				}
			);
		}

		private short AV16GXLvl ;
		private long AV14EmpresaRUC ;
		private long AV17EmpresaId ;
		private long A1EmpresaId ;
		private long A3FECabId ;
		private DateTime A2FEFechaAlta ;
		private bool AV12error ;
		private string AV10ContenidoSobre ;
		private string AV11FEError ;
		private string AV15RUCEmisor ;
		private string A4FECFE ;
		private XmlDocument AV20Sobre ;
		private IDataStoreProvider pr_default ;
		private long[] P00022_A1EmpresaId ;
		private long[] P00023_A3FECabId ;
		[ObjectCollection(ItemType=typeof( double ))]
		private IGxCollection AV13colFecabid ;
	}

	public class sobreabasededatos__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
				new ForEachCursor(def[0])
				,new ForEachCursor(def[1])
			};
		}

		private static CursorDef[] def;
		private void cursorDefinitions( )
		{
			if ( def == null )
			{
				Object[] prmP00022;
				prmP00022 = new Object[] {
				new ParDef("AV14EmpresaRUC",GXType.Int64,12,0)
				};
				Object[] prmP00023;
				prmP00023 = new Object[] {
				new ParDef("EmpresaId",GXType.Int64,12,0) ,
				new ParDef("FEFechaAlta",GXType.Date,8,0) ,
				new ParDef("FECFE",GXType.Text,2097152,0)
				};
				def= new CursorDef[] {
					new CursorDef("P00022", "SELECT EmpresaId FROM Empresa WHERE EmpresaRUC = :AV14EmpresaRUC ORDER BY EmpresaId ",true, GxErrorMask.GX_NOMASK, false, this,prmP00022,100, GxCacheFrequency.OFF ,false,false )
					,new CursorDef("P00023", "INSERT INTO FECab(EmpresaId, FEFechaAlta, FECFE) VALUES(:EmpresaId, :FEFechaAlta, :FECFE) RETURNING FECabId", true, GxErrorMask.GX_NOMASK, false, this,prmP00023,1, GxCacheFrequency.OFF ,false,false )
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
						// Both cursors return one bigint in column 1, so they share a single
						// mapping into the first buffer of their own set.
						case 1 :
							((long[]) buf[0])[0] = rslt.getLong(1);
							return;
			}
		}

	}

}
