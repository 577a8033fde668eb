/*
 * Resolves a company id from a RUC, then builds an internal XML envelope around each of that
 * company's stored receipts. Each envelope is checked against a schema, passed to a loader on
 * success, and the outcome is written back to the row. A second pass then hands error-free pending
 * rows to a generator. The three public entry points set the RUC, clear the error text, call
 * initialize and then executePrivate, which calls cleanup at its end. initialize must run first
 * because it builds the one-element buffers and the DataStoreProvider that the companion helper
 * class fills. The current row's values are held in instance fields between each read and the
 * matching UPDATE.
 */
using System;
using System.Security;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using GeneXus;
using GeneXus.Application;
using GeneXus.Cryptography;
using GeneXus.Http.Client;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Mail;
using GeneXus.Messaging;
using GeneXus.Notifications;
using GeneXus.Procedure;
using GeneXus.Reorg;
using GeneXus.Resources;
using GeneXus.Search;
using GeneXus.Services;
using GeneXus.Storage;
using GeneXus.Utils;
using GeneXus.Web;
using GeneXus.Web.Notifications;
using GeneXus.Web.Security;
using GeneXus.WebControls;
using GeneXus.Http;
using GeneXus.Serialization;
using GeneXus.WebServer;
using System.Threading;

namespace GeneXus.Programs
{
	/// <summary>
	/// Validates and loads the pending XML receipts of the company with the given RUC, then
	/// generates documents for all rows still at status 0 or 1 with no error. Rows are picked at
	/// ComprobanteProcesado 1, stay at 1 after validation with the result recorded, and move to 2
	/// after generation.
	/// </summary>
	public class procesartabladecomprobantes : GXProcedure
	{
		/// <summary>
		/// Standalone use: creates its own context and loads the data stores; IsMain true makes
		/// cleanup close the connections afterwards.
		/// </summary>
		public procesartabladecomprobantes()
		{
			context = new GxContext(  );
			DataStoreUtil.LoadDataStores( context);
			dsDefault = context.GetDataStore("Default");
			IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		/// <summary>
		/// Nested use: shares the caller's context, so IsMain false leaves the caller's connections
		/// open at cleanup.
		/// </summary>
		public procesartabladecomprobantes( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsDefault = context.GetDataStore("Default");
		}

		public void release( )
		{
		}

		/// <summary>
		/// The error text is reset to empty before the run, so an empty result means no step
		/// reported an error.
		/// </summary>
		public void execute( long aP0_EmpresaRUC ,
								out string aP1_FEError )
		{
			this.AV82EmpresaRUC = aP0_EmpresaRUC;
			this.AV23FEError = "" ;
			initialize();
			executePrivate();
			aP1_FEError=this.AV23FEError;
		}

		/// <summary>
		/// Same run as execute, but it returns the final error text instead of using an out
		/// parameter.
		/// </summary>
		public string executeUdp( long aP0_EmpresaRUC )
		{
			this.AV82EmpresaRUC = aP0_EmpresaRUC;
			this.AV23FEError = "" ;
			initialize();
			executePrivate();
			aP1_FEError=this.AV23FEError;
			return AV23FEError ;
		}

		public void executeSubmit( long aP0_EmpresaRUC ,
								   out string aP1_FEError )
		{
			procesartabladecomprobantes objprocesartabladecomprobantes;
			objprocesartabladecomprobantes = new procesartabladecomprobantes();
			objprocesartabladecomprobantes.AV82EmpresaRUC = aP0_EmpresaRUC;
			objprocesartabladecomprobantes.AV23FEError = "" ;
			// The new instance takes its configuration from this context before it is queued,
			// since it runs on a pool thread with its own context.
			objprocesartabladecomprobantes.context.SetSubmitInitialConfig(context);
			objprocesartabladecomprobantes.initialize();
			// Queues the work and returns without waiting; the run happens on a thread-pool thread
			// through executePrivateCatch.
			ThreadPool.QueueUserWorkItem( new WaitCallback( executePrivateCatch ), objprocesartabladecomprobantes);
			// This value comes from this instance, not the queued one, so it never carries the
			// background run's result.
			aP1_FEError=this.AV23FEError;
		}

		/// <summary>
		/// Thread-pool entry point: stateInfo is the instance prepared in executeSubmit.
		/// </summary>
		void executePrivateCatch( object stateInfo )
		{
			try
			{
				((procesartabladecomprobantes)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				// The exception is written to the event log and then rethrown, so it is not
				// swallowed here.
				GXUtil.SaveToEventLog("Design", e);
				throw;
			}
		}

		/// <summary>
		/// The two passes share one set of row fields and commit separately, so a failure in the
		/// second pass leaves the first pass's updates committed.
		/// </summary>
		void executePrivate( )
		{
			// Flag set to 1 once any Empresa row matches the RUC; it decides the fallback below.
			AV88GXLvl1 = 0;
			/* Using cursor P007H2 */
			pr_default.execute(0, new Object[] {AV82EmpresaRUC});
			// Cursors are read until getStatus reports 101. Rows come ordered by EmpresaId and
			// each one overwrites the id, so with duplicate RUCs the last, highest id is kept.
			while ( (pr_default.getStatus(0) != 101) )
			{
				A169EmpresaRUC = P007H2_A169EmpresaRUC[0];
				A1EmpresaId = P007H2_A1EmpresaId[0];
				AV88GXLvl1 = 1;
				AV19EmpresaID = A1EmpresaId;
				pr_default.readNext(0);
			}
			pr_default.close(0);
			// With no matching company the id becomes 0, and the receipt cursor below still runs
			// with that value.
			if ( AV88GXLvl1 == 0 )
			{
				AV19EmpresaID = 0;
			}
			/* Using cursor P007H3 */
			pr_default.execute(1, new Object[] {AV19EmpresaID});
			// Loads only the company's rows at ComprobanteProcesado 1; the column and null-flag
			// pairs are copied from the buffers that getResults filled.
			while ( (pr_default.getStatus(1) != 101) )
			{
				A1EmpresaId = P007H3_A1EmpresaId[0];
				A456ComprobanteProcesado = P007H3_A456ComprobanteProcesado[0];
				A459ComprobanteAdenda = P007H3_A459ComprobanteAdenda[0];
				n459ComprobanteAdenda = P007H3_n459ComprobanteAdenda[0];
				A455ComprobanteXML = P007H3_A455ComprobanteXML[0];
				A454ComprobanteIDUnico = P007H3_A454ComprobanteIDUnico[0];
				A458ComprobanteAUXFEFechaAlta = P007H3_A458ComprobanteAUXFEFechaAlta[0];
				n458ComprobanteAUXFEFechaAlta = P007H3_n458ComprobanteAUXFEFechaAlta[0];
				A457ComprobanteAUXFECabID = P007H3_A457ComprobanteAUXFECabID[0];
				n457ComprobanteAUXFECabID = P007H3_n457ComprobanteAUXFECabID[0];
				A460ComprobanteError = P007H3_A460ComprobanteError[0];
				n460ComprobanteError = P007H3_n460ComprobanteError[0];
				A461ComprobanteErrorDescripcion = P007H3_A461ComprobanteErrorDescripcion[0];
				n461ComprobanteErrorDescripcion = P007H3_n461ComprobanteErrorDescripcion[0];
				// The current server time is taken again for every row and formatted by
				// prcfechahoraastring for the Fecha element.
				AV22FechaHoraActual = DateTimeUtil.ServerNow( context, "DEFAULT");
				GXt_char1 = AV79ContenidoSobre;
				new prcfechahoraastring(context ).execute(  AV22FechaHoraActual, out  GXt_char1) ;
				// The Caratula holds fixed zeros; only Fecha varies. The stored XML and the Adenda
				// are appended inside CFE_Adenda.
				AV79ContenidoSobre = "<EnvioCFE_Interno><Caratula><RutReceptor>0</RutReceptor><RUCEmisor>0</RUCEmisor><Idemisor>0</Idemisor><CantCFE>0</CantCFE><Fecha>" + StringUtil.Trim( GXt_char1) + "</Fecha></Caratula>";
				AV79ContenidoSobre += "<CFE_Adenda>"+A455ComprobanteXML+"<Adenda>"+A459ComprobanteAdenda+"</Adenda></CFE_Adenda>";
				AV79ContenidoSobre += "</EnvioCFE_Interno>";
				GXt_char1 = AV9archivoDelEsquema;
				new prcgetparm(context ).execute( "DIRECTORIOESQUEMAS", out  GXt_char1) ;
				// The schema path is built from the trimmed parameter. For example, a
				// DIRECTORIOESQUEMAS value of "dir " gives "dir\LOCALES\CFEDGI.xsd". The
				// parameters are reread on every row.
				AV9archivoDelEsquema = StringUtil.Trim( GXt_char1) + "\\LOCALES\\";
				GXt_char1 = AV31namespace;
				new prcgetparm(context ).execute( "NAMESPACECFE", out  GXt_char1) ;
				AV31namespace = GXt_char1;
				AV9archivoDelEsquema = StringUtil.Trim( AV9archivoDelEsquema) + "CFEDGI.xsd";
				// The verifier writes its message straight into AV23FEError, replacing any
				// previous row's text.
				GXt_boolean2 = AV21error;
				new verificarelesquema(context ).execute(  AV9archivoDelEsquema,  AV31namespace,  AV79ContenidoSobre, out  AV23FEError, out  GXt_boolean2) ;
				AV21error = GXt_boolean2;
				AV51errorMsg = AV23FEError;
				// The returned flag is replaced by a test on the message: text that is non-blank
				// after trimming marks an error, while "   " counts as success.
				if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV23FEError)) )
				{
					AV21error = true;
				}
				else
				{
					AV21error = false;
				}
				if ( ! AV21error )
				{
					GXt_char1 = AV85sobreTemp;
					// Only the exact value "1" selects the temp loader; any other value, including
					// empty, uses sobreabasededatos.
					new prcgetparm(context ).execute( "SobreTemp", out  GXt_char1) ;
					AV85sobreTemp = GXt_char1;
					if ( StringUtil.StrCmp(AV85sobreTemp, "1") == 0 )
					{
						GXt_int3 = 2;
						GXt_int4 = 0;
						GXt_char1 = "";
						// Both loaders get identical arguments. They overwrite AV23FEError and
						// AV21error with their own outcome, and the unique id goes by ref, so the
						// UPDATE below matches on whatever value the loader leaves in it.
						new sobreabasededatostemp(context ).execute(  1,  0,  AV79ContenidoSobre, out  AV74colFecabid, out  AV23FEError, out  AV21error, ref  GXt_int3, ref  A454ComprobanteIDUnico, ref  GXt_int4, ref  GXt_char1) ;
					}
					else
					{
						GXt_int5 = 2;
						GXt_int6 = 0;
						GXt_char7 = "";
						new sobreabasededatos(context ).execute(  1,  0,  AV79ContenidoSobre, out  AV74colFecabid, out  AV23FEError, out  AV21error, ref  GXt_int5, ref  A454ComprobanteIDUnico, ref  GXt_int6, ref  GXt_char7) ;
					}
					// AUX values are looked up only when exactly one FECab id comes back. Otherwise,
					// or when no FECab row of this company matches, the row gets DateTime.MinValue
					// and 0.
					AV83ComprobanteAUXFEFechaAlta = DateTime.MinValue;
					AV84ComprobanteAUXFECabID = 0;
					// Ids come back in AV74colFecabid; a count of 0 or of 2 or more skips the
					// lookup.
					if ( AV74colFecabid.Count == 1 )
					{
						// GxSimpleCollection indexes from 1; the stored double is cast to long.
						AV73fecabid = (long)(AV74colFecabid.GetNumeric(1));
						/* Using cursor P007H4 */
						pr_default.execute(2, new Object[] {A1EmpresaId, AV73fecabid});
						while ( (pr_default.getStatus(2) != 101) )
						{
							A3FECabId = P007H4_A3FECabId[0];
							A2FEFechaAlta = P007H4_A2FEFechaAlta[0];
							AV83ComprobanteAUXFEFechaAlta = A2FEFechaAlta;
							AV84ComprobanteAUXFECabID = A3FECabId;
							pr_default.readNext(2);
						}
						pr_default.close(2);
					}
					// AUX fields are set non-null only on this success branch. After a validation
					// error they keep the values and null flags read from the row.
					A458ComprobanteAUXFEFechaAlta = AV83ComprobanteAUXFEFechaAlta;
					n458ComprobanteAUXFEFechaAlta = false;
					A457ComprobanteAUXFECabID = AV84ComprobanteAUXFECabID;
					n457ComprobanteAUXFECabID = false;
				}
				// Convert.ToInt16(true) is 1, so the row keeps status 1 and pass two can pick it
				// up.
				A456ComprobanteProcesado = Convert.ToInt16(true);
				// AV21error here may come from either the schema check or the loader, and the
				// description records whichever message was set last.
				if ( AV21error )
				{
					A460ComprobanteError = 1;
					n460ComprobanteError = false;
					A461ComprobanteErrorDescripcion = AV23FEError;
					n461ComprobanteErrorDescripcion = false;
				}
				else
				{
					// On success only the error code is cleared; the description and its null flag
					// keep the values read from the row.
					A460ComprobanteError = 0;
					n460ComprobanteError = false;
				}
				/* Using cursor P007H6 */
				pr_default.execute(3, new Object[] {A456ComprobanteProcesado, n458ComprobanteAUXFEFechaAlta, A458ComprobanteAUXFEFechaAlta, n457ComprobanteAUXFECabID, A457ComprobanteAUXFECabID, n460ComprobanteError, A460ComprobanteError, n461ComprobanteErrorDescripcion, A461ComprobanteErrorDescripcion, A1EmpresaId, A454ComprobanteIDUnico});
				pr_default.close(3);
				// Marks the table as changed in the smart cache after each update.
				dsDefault.SmartCacheProvider.SetUpdated("ComprobantesXML");
				pr_default.readNext(1);
			}
			pr_default.close(1);
			// Commits pass one before pass two starts, so validation results persist even if
			// generation fails.
			context.CommitDataStores("procesarTablaDeComprobantes");
			/* Using cursor P007H7 */
			pr_default.execute(4);
			// This pass is filtered only by ComprobanteProcesado, not by company. Every row at 0
			// or 1 in the table with ComprobanteError 0 goes to prcgenerarcfe and is then set to 2
			// so a later run skips it. A failed row stays, and the next run checks it again.
			while ( (pr_default.getStatus(4) != 101) )
			{
				A460ComprobanteError = P007H7_A460ComprobanteError[0];
				n460ComprobanteError = P007H7_n460ComprobanteError[0];
				A456ComprobanteProcesado = P007H7_A456ComprobanteProcesado[0];
				A457ComprobanteAUXFECabID = P007H7_A457ComprobanteAUXFECabID[0];
				n457ComprobanteAUXFECabID = P007H7_n457ComprobanteAUXFECabID[0];
				A458ComprobanteAUXFEFechaAlta = P007H7_A458ComprobanteAUXFEFechaAlta[0];
				n458ComprobanteAUXFEFechaAlta = P007H7_n458ComprobanteAUXFEFechaAlta[0];
				A1EmpresaId = P007H7_A1EmpresaId[0];
				A454ComprobanteIDUnico = P007H7_A454ComprobanteIDUnico[0];
				// Rows whose error code is not 0 are skipped and keep their status. Rows at status
				// 0, which pass one never reads, are generated here when their code is 0.
				if ( A460ComprobanteError == 0 )
				{
					// The generator gets the AUX date and FECab id stored by pass one, which may
					// be DateTime.MinValue and 0 when no single FECab id was found.
					new prcgenerarcfe(context ).execute(  A1EmpresaId,  A458ComprobanteAUXFEFechaAlta,  A457ComprobanteAUXFECabID) ;
					// Status 2 is written only after prcgenerarcfe returns; if it throws, this row
					// is not updated and the closing commit is not reached.
					A456ComprobanteProcesado = 2;
					/* Using cursor P007H8 */
					pr_default.execute(5, new Object[] {A456ComprobanteProcesado, A1EmpresaId, A454ComprobanteIDUnico});
					pr_default.close(5);
					dsDefault.SmartCacheProvider.SetUpdated("ComprobantesXML");
				}
				pr_default.readNext(4);
			}
			pr_default.close(4);
			// Second commit covers all the status-2 updates from this pass.
			context.CommitDataStores("procesarTablaDeComprobantes");
			cleanup();
		}

		/// <summary>
		/// Runs at the end of executePrivate; exitApplication follows whether or not connections
		/// were closed.
		/// </summary>
		public void cleanup( )
		{
			CloseOpenCursors();
			// Only a standalone instance owns its connections.
			if ( IsMain )
			{
				context.CloseConnections();
			}
			exitApplication();
		}

		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Each P007H* array holds one element that is overwritten for every fetched row. Its
		/// position in the Object[][] below must match the cursor index and the buf index used in
		/// getResults.
		/// </summary>
		public override void initialize( )
		{
			scmdbuf = "";
			P007H2_A169EmpresaRUC = new long[1] ;
			P007H2_A1EmpresaId = new long[1] ;
			P007H3_A1EmpresaId = new long[1] ;
			P007H3_A456ComprobanteProcesado = new short[1] ;
			P007H3_A459ComprobanteAdenda = new string[] {""} ;
			P007H3_n459ComprobanteAdenda = new bool[] {false} ;
			P007H3_A455ComprobanteXML = new string[] {""} ;
			P007H3_A454ComprobanteIDUnico = new string[] {""} ;
			P007H3_A458ComprobanteAUXFEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			P007H3_n458ComprobanteAUXFEFechaAlta = new bool[] {false} ;
			P007H3_A457ComprobanteAUXFECabID = new long[1] ;
			P007H3_n457ComprobanteAUXFECabID = new bool[] {false} ;
			P007H3_A460ComprobanteError = new short[1] ;
			P007H3_n460ComprobanteError = new bool[] {false} ;
			P007H3_A461ComprobanteErrorDescripcion = new string[] {""} ;
			P007H3_n461ComprobanteErrorDescripcion = new bool[] {false} ;
			A459ComprobanteAdenda = "";
			A455ComprobanteXML = "";
			A454ComprobanteIDUnico = "";
			A458ComprobanteAUXFEFechaAlta = DateTime.MinValue;
			A461ComprobanteErrorDescripcion = "";
			AV22FechaHoraActual = DateTime.MinValue;
			AV79ContenidoSobre = "";
			AV9archivoDelEsquema = "";
			AV31namespace = "";
			AV51errorMsg = "";
			AV85sobreTemp = "";
			AV74colFecabid = new GxSimpleCollection();
			GXt_char1 = "";
			GXt_char7 = "";
			P007H4_A1EmpresaId = new long[1] ;
			P007H4_A3FECabId = new long[1] ;
			P007H4_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			A2FEFechaAlta = DateTime.MinValue;
			AV83ComprobanteAUXFEFechaAlta = DateTime.MinValue;
			P007H7_A460ComprobanteError = new short[1] ;
			P007H7_n460ComprobanteError = new bool[] {false} ;
			P007H7_A456ComprobanteProcesado = new short[1] ;
			P007H7_A457ComprobanteAUXFECabID = new long[1] ;
			P007H7_n457ComprobanteAUXFECabID = new bool[] {false} ;
			P007H7_A458ComprobanteAUXFEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			P007H7_n458ComprobanteAUXFEFechaAlta = new bool[] {false} ;
			P007H7_A1EmpresaId = new long[1] ;
			P007H7_A454ComprobanteIDUnico = new string[] {""} ;
			// Cursors 3 and 5 are UPDATEs and return no columns, so their buffer lists are empty.
			pr_default = new DataStoreProvider(context, new procesartabladecomprobantes__default(),
				new Object[][] {
					new Object[] {
					P007H2_A169EmpresaRUC, P007H2_A1EmpresaId
					}
					, new Object[] {
					P007H3_A1EmpresaId, P007H3_A456ComprobanteProcesado, P007H3_A459ComprobanteAdenda, P007H3_n459ComprobanteAdenda, P007H3_A455ComprobanteXML, P007H3_A454ComprobanteIDUnico, P007H3_A458ComprobanteAUXFEFechaAlta, P007H3_n458ComprobanteAUXFEFechaAlta, P007H3_A457ComprobanteAUXFECabID, P007H3_n457ComprobanteAUXFECabID,
					P007H3_A460ComprobanteError, P007H3_n460ComprobanteError, P007H3_A461ComprobanteErrorDescripcion, P007H3_n461ComprobanteErrorDescripcion
					}
					, new Object[] {
					P007H4_A1EmpresaId, P007H4_A3FECabId, P007H4_A2FEFechaAlta
					}
					, new Object[] {
					}
					, new Object[] {
					P007H7_A460ComprobanteError, P007H7_n460ComprobanteError, P007H7_A456ComprobanteProcesado, P007H7_A457ComprobanteAUXFECabID, P007H7_n457ComprobanteAUXFECabID, P007H7_A458ComprobanteAUXFEFechaAlta, P007H7_n458ComprobanteAUXFEFechaAlta, P007H7_A1EmpresaId, P007H7_A454ComprobanteIDUnico
					}
					, new Object[] {
					}
				}
			);
			/* GeneXus formulas. */
			context.Gx_err = 0;
		}

		private short AV88GXLvl1 ;
		private short A456ComprobanteProcesado ;
		private short A460ComprobanteError ;
		private short GXt_int3 ;
		private short GXt_int5 ;
		private long AV82EmpresaRUC ;
		private long A169EmpresaRUC ;
		private long A1EmpresaId ;
		private long AV19EmpresaID ;
		private long A457ComprobanteAUXFECabID ;
		private long GXt_int4 ;
		private long GXt_int6 ;
		private long AV73fecabid ;
		private long A3FECabId ;
		private long AV84ComprobanteAUXFECabID ;
		private string scmdbuf ;
		private string GXt_char1 ;
		private string GXt_char7 ;
		private DateTime AV22FechaHoraActual ;
		private DateTime A458ComprobanteAUXFEFechaAlta ;
		private DateTime A2FEFechaAlta ;
		private DateTime AV83ComprobanteAUXFEFechaAlta ;
		private bool n459ComprobanteAdenda ;
		private bool n458ComprobanteAUXFEFechaAlta ;
		private bool n457ComprobanteAUXFECabID ;
		private bool n460ComprobanteError ;
		private bool n461ComprobanteErrorDescripcion ;
		private bool AV21error ;
		private bool GXt_boolean2 ;
		private string A459ComprobanteAdenda ;
		private string A455ComprobanteXML ;
		private string A461ComprobanteErrorDescripcion ;
		private string AV79ContenidoSobre ;
		private string AV51errorMsg ;
		private string AV23FEError ;
		private string A454ComprobanteIDUnico ;
		private string AV9archivoDelEsquema ;
		private string AV31namespace ;
		private string AV85sobreTemp ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
		private long[] P007H2_A169EmpresaRUC ;
		private long[] P007H2_A1EmpresaId ;
		private long[] P007H3_A1EmpresaId ;
		private short[] P007H3_A456ComprobanteProcesado ;
		private string[] P007H3_A459ComprobanteAdenda ;
		private bool[] P007H3_n459ComprobanteAdenda ;
		private string[] P007H3_A455ComprobanteXML ;
		private string[] P007H3_A454ComprobanteIDUnico ;
		private DateTime[] P007H3_A458ComprobanteAUXFEFechaAlta ;
		private bool[] P007H3_n458ComprobanteAUXFEFechaAlta ;
		private long[] P007H3_A457ComprobanteAUXFECabID ;
		private bool[] P007H3_n457ComprobanteAUXFECabID ;
		private short[] P007H3_A460ComprobanteError ;
		private bool[] P007H3_n460ComprobanteError ;
		private string[] P007H3_A461ComprobanteErrorDescripcion ;
		private bool[] P007H3_n461ComprobanteErrorDescripcion ;
		private long[] P007H4_A1EmpresaId ;
		private long[] P007H4_A3FECabId ;
		private DateTime[] P007H4_A2FEFechaAlta ;
		private short[] P007H7_A460ComprobanteError ;
		private bool[] P007H7_n460ComprobanteError ;
		private short[] P007H7_A456ComprobanteProcesado ;
		private long[] P007H7_A457ComprobanteAUXFECabID ;
		private bool[] P007H7_n457ComprobanteAUXFECabID ;
		private DateTime[] P007H7_A458ComprobanteAUXFEFechaAlta ;
		private bool[] P007H7_n458ComprobanteAUXFEFechaAlta ;
		private long[] P007H7_A1EmpresaId ;
		private string[] P007H7_A454ComprobanteIDUnico ;
		private string aP1_FEError ;
		/// <summary>
		/// The collection holds the FECab ids returned by the loaders as doubles.
		/// </summary>
		[ObjectCollection(ItemType=typeof( double ))]
		private IGxCollection AV74colFecabid ;
	}

	/// <summary>
	/// Supplies the SQL, the parameter definitions and the column-to-buffer mapping for the six
	/// cursors used by procesartabladecomprobantes.
	/// </summary>
	public class procesartabladecomprobantes__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
				new ForEachCursor(def[0])
				,new ForEachCursor(def[1])
				,new ForEachCursor(def[2])
				,new UpdateCursor(def[3])
				,new ForEachCursor(def[4])
				,new UpdateCursor(def[5])
			};
		}

		public override ICursor[] getCursors( ConnectionInfo connection )
		{
			cursorDefinitions();
			return new Cursor[] {
				new ForEachCursor(def[0], connection)
				,new ForEachCursor(def[1], connection)
				,new ForEachCursor(def[2], connection)
				,new UpdateCursor(def[3], connection)
				,new ForEachCursor(def[4], connection)
				,new UpdateCursor(def[5], connection)
			};
		}

		/// <summary>
		/// Static, so the definitions are built once and shared by every instance.
		/// </summary>
		private static CursorDef[] def;
		private void cursorDefinitions( )
		{
			// Built lazily on the first getCursors call.
			if ( def == null )
			{
				Object[] prmP007H2;
				prmP007H2 = new Object[] {
				new ParDef("AV82EmpresaRUC",GXType.Int64,12,0)
				};
				Object[] prmP007H3;
				prmP007H3 = new Object[] {
				new ParDef("AV19EmpresaID",GXType.Int64,12,0)
				};
				Object[] prmP007H4;
				prmP007H4 = new Object[] {
				new ParDef("EmpresaId",GXType.Int64,12,0) ,
				new ParDef("AV73fecabid",GXType.Int64,12,0)
				};
				// Names are doubled for each nullable column: the first of each pair receives the
				// null flag, the second the value.
				Object[] prmP007H6;
				prmP007H6 = new Object[] {
				new ParDef("ComprobanteProcesado",GXType.Int16,4,0) ,
				new ParDef("ComprobanteAUXFEFechaAlta",GXType.DateTime,8,5){Nullable=true} ,
				new ParDef("ComprobanteAUXFEFechaAlta",GXType.DateTime,8,5){Nullable=true} ,
				new ParDef("ComprobanteAUXFECabID",GXType.Int64,12,0){Nullable=true} ,
				new ParDef("ComprobanteAUXFECabID",GXType.Int64,12,0){Nullable=true} ,
				new ParDef("ComprobanteError",GXType.Int16,4,0){Nullable=true} ,
				new ParDef("ComprobanteError",GXType.Int16,4,0){Nullable=true} ,
				new ParDef("ComprobanteErrorDescripcion",GXType.Text,2097152,0){Nullable=true} ,
				new ParDef("ComprobanteErrorDescripcion",GXType.Text,2097152,0){Nullable=true} ,
				new ParDef("EmpresaId",GXType.Int64,12,0) ,
				new ParDef("ComprobanteIDUnico",GXType.NChar,36,0)
				};
				Object[] prmP007H7;
				prmP007H7 = new Object[] {
				};
				Object[] prmP007H8;
				prmP007H8 = new Object[] {
				new ParDef("ComprobanteProcesado",GXType.Int16,4,0) ,
				new ParDef("EmpresaId",GXType.Int64,12,0) ,
				new ParDef("ComprobanteIDUnico",GXType.NChar,36,0)
				};
				// Array order sets the cursor numbers used in executePrivate: 0 company, 1
				// status-1 receipts, 2 FECab lookup, 3 result update, 4 pending rows, 5 status-2
				// update.
				def= new CursorDef[] {
					new CursorDef("P007H2", "SELECT EmpresaRUC, EmpresaId FROM Empresa WHERE EmpresaRUC = :AV82EmpresaRUC ORDER BY EmpresaId ",true, GxErrorMask.GX_NOMASK, false, this,prmP007H2,1, GxCacheFrequency.OFF ,false,false )
					,new CursorDef("P007H3", "SELECT EmpresaId, ComprobanteProcesado, ComprobanteAdenda, ComprobanteXML, ComprobanteIDUnico, ComprobanteAUXFEFechaAlta, ComprobanteAUXFECabID, ComprobanteError, ComprobanteErrorDescripcion FROM ComprobantesXML WHERE EmpresaId = :AV19EmpresaID and ComprobanteProcesado = 1 ORDER BY EmpresaId, ComprobanteIDUnico ",true, GxErrorMask.GX_NOMASK, false, this,prmP007H3,100, GxCacheFrequency.OFF ,true,false )
					,new CursorDef("P007H4", "SELECT EmpresaId, FECabId, FEFechaAlta FROM FECab WHERE (EmpresaId = :EmpresaId) AND (FECabId = :AV73fecabid) ORDER BY EmpresaId, FECabId ",true, GxErrorMask.GX_NOMASK, false, this,prmP007H4,1, GxCacheFrequency.OFF ,false,false )
					,new CursorDef("P007H6", "UPDATE ComprobantesXML SET ComprobanteProcesado=:ComprobanteProcesado, ComprobanteAUXFEFechaAlta=:ComprobanteAUXFEFechaAlta, ComprobanteAUXFECabID=:ComprobanteAUXFECabID, ComprobanteError=:ComprobanteError, ComprobanteErrorDescripcion=:ComprobanteErrorDescripcion  WHERE EmpresaId = :EmpresaId and ComprobanteIDUnico = :ComprobanteIDUnico", GxErrorMask.GX_NOMASK,prmP007H6)
					,new CursorDef("P007H7", "SELECT ComprobanteError, ComprobanteProcesado, ComprobanteAUXFECabID, ComprobanteAUXFEFechaAlta, EmpresaId, ComprobanteIDUnico FROM ComprobantesXML WHERE ComprobanteProcesado = 0 OR ComprobanteProcesado = 1 ORDER BY EmpresaId, ComprobanteIDUnico ",true, GxErrorMask.GX_NOMASK, false, this,prmP007H7,100, GxCacheFrequency.OFF ,true,false )
					,new CursorDef("P007H8", "UPDATE ComprobantesXML SET ComprobanteProcesado=:ComprobanteProcesado  WHERE EmpresaId = :EmpresaId and ComprobanteIDUnico = :ComprobanteIDUnico", GxErrorMask.GX_NOMASK,prmP007H8)
				};
			}
		}

		/// <summary>
		/// Column indexes are 1-based. Each wasNull call follows the read of the same column and
		/// fills the matching null-flag buffer.
		/// </summary>
		public void getResults( int cursor ,
															 IFieldGetter rslt ,
															 Object[] buf )
		{
			switch ( cursor )
			{
						case 0 :
							((long[]) buf[0])[0] = rslt.getLong(1);
							((long[]) buf[1])[0] = rslt.getLong(2);
							return;
						case 1 :
							((long[]) buf[0])[0] = rslt.getLong(1);
							((short[]) buf[1])[0] = rslt.getShort(2);
							((string[]) buf[2])[0] = rslt.getVarchar(3);
							((bool[]) buf[3])[0] = rslt.wasNull(3);
							((string[]) buf[4])[0] = rslt.getVarchar(4);
							((string[]) buf[5])[0] = rslt.getString(5, 36);
							((DateTime[]) buf[6])[0] = rslt.getGXDateTime(6);
							((bool[]) buf[7])[0] = rslt.wasNull(6);
							((long[]) buf[8])[0] = rslt.getLong(7);
							((bool[]) buf[9])[0] = rslt.wasNull(7);
							((short[]) buf[10])[0] = rslt.getShort(8);
							((bool[]) buf[11])[0] = rslt.wasNull(8);
							((string[]) buf[12])[0] = rslt.getLongVarchar(9);
							((bool[]) buf[13])[0] = rslt.wasNull(9);
							return;
						// FEFechaAlta is read with getGXDate, unlike the DateTime reads used for
						// the other cursors.
						case 2 :
							((long[]) buf[0])[0] = rslt.getLong(1);
							((long[]) buf[1])[0] = rslt.getLong(2);
							((DateTime[]) buf[2])[0] = rslt.getGXDate(3);
							return;
						// ComprobanteIDUnico is read as a fixed 36-character string, matching its
						// NChar(36) key parameter.
						case 4 :
							((short[]) buf[0])[0] = rslt.getShort(1);
							((bool[]) buf[1])[0] = rslt.wasNull(1);
							((short[]) buf[2])[0] = rslt.getShort(2);
							((long[]) buf[3])[0] = rslt.getLong(3);
							((bool[]) buf[4])[0] = rslt.wasNull(3);
							((DateTime[]) buf[5])[0] = rslt.getGXDateTime(4);
							((bool[]) buf[6])[0] = rslt.wasNull(4);
							((long[]) buf[7])[0] = rslt.getLong(5);
							((string[]) buf[8])[0] = rslt.getString(6, 36);
							return;
			}
		}

	}

}
