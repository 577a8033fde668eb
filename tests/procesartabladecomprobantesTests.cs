/*
 * Runs the receipt processor against the PostgreSQL database named by the Default connection
 * string. The constructor runs db/schema.sql, points DIRECTORIOESQUEMAS and DIRECTORIOCFE at the
 * esquemas folder and a fresh temporary folder, and adds company 1. Each test then inserts
 * ComprobantesXML rows, runs the processor directly, through Main or submitted, and checks the
 * rows, FECab and the written files.
 */
using System;
using System.Configuration;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Npgsql;
using Xunit;

namespace GeneXus.Programs.Tests
{
	// The tests share one database: being in one class, they do not run in parallel.
	public class procesartabladecomprobantesTests
	{
		const long EmpresaRUC = 210000000018;
		const string Valido = "<CFE><Emisor><RUCEmisor>210000000018</RUCEmisor></Emisor></CFE>";
		/// <summary>
		/// xUnit makes a new instance per test, so each test writes to a folder of its own and the
		/// single-file checks see only that test's output.
		/// </summary>
		readonly string cfe = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		public procesartabladecomprobantesTests( )
		{
			Sql(File.ReadAllText(Path.Combine(Root(), "db", "schema.sql")));
			Sql("UPDATE Parametros SET ParametroValor = $1 WHERE ParametroNombre = 'DIRECTORIOESQUEMAS'", Path.Combine(Root(), "esquemas"));
			Sql("UPDATE Parametros SET ParametroValor = $1 WHERE ParametroNombre = 'DIRECTORIOCFE'", cfe);
			Sql("INSERT INTO Empresa VALUES (1, $1)", EmpresaRUC);
		}

		[Fact]
		public void LoadsTheValidReceiptAndRecordsTheMalformedOne( )
		{
			Receipt(1, "a", 1, Valido);
			Receipt(1, "b", 1, "<CFE>");
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			// Main prints FEError to standard output, so it is captured here and compared with the
			// error stored on receipt b.
			Console.SetOut(output);
			Assert.Equal(0, Program.Main(new[] { EmpresaRUC.ToString() }));
			Console.SetOut(stdout);
			AssertLoaded();
			string FEError = output.ToString().Trim();
			Assert.NotEqual("", FEError);
			Assert.Equal("1|1|" + FEError, Row("b"));
		}

		[Fact]
		public void SubmittedRunLeavesTheSameResultsOnItsOwn( )
		{
			Receipt(1, "a", 1, Valido);
			Receipt(1, "b", 1, "<CFE>");
			using ( NpgsqlConnection locker = Connect() )
			using ( locker.BeginTransaction() )
			{
				// The lock is held until the transaction is disposed. It blocks the submitted
				// run's work on ComprobantesXML, so Join succeeding shows that executeSubmit
				// returned without waiting for that work.
				new NpgsqlCommand("LOCK TABLE ComprobantesXML", locker).ExecuteNonQuery();
				// It returns while the queued run waits for the table.
				Thread submit = new Thread(() => new procesartabladecomprobantes().executeSubmit(EmpresaRUC, out _));
				submit.Start();
				Assert.True(submit.Join(10000));
			}
			// Polls every 100 ms, for up to 60 seconds, until a receipt reaches
			// ComprobanteProcesado 2.
			for ( int waited = 0; waited < 600 && (long)Sql("SELECT count(*) FROM ComprobantesXML WHERE ComprobanteProcesado = 2") < 1; waited++ )
				Thread.Sleep(100);
			AssertLoaded();
			Assert.StartsWith("1|1|", Row("b"));
		}

		[Fact]
		public void SobreTemp1LoadsThroughTheTempLoader( )
		{
			Sql("UPDATE Parametros SET ParametroValor = '1' WHERE ParametroNombre = 'SobreTemp'");
			Receipt(1, "a", 1, Valido);
			Assert.Equal("", Run());
			AssertLoaded();
		}

		[Fact]
		public void ACFEOfNoCompanysRUCIsAnError( )
		{
			Receipt(1, "a", 1, "<CFE><RUCEmisor>99</RUCEmisor></CFE>");
			Assert.Equal("No existe la empresa con RUC 99", Run());
			Assert.Equal("1|1|No existe la empresa con RUC 99", Row("a"));
			Assert.Equal(0L, Sql("SELECT count(*) FROM FECab"));
		}

		[Fact]
		public void ACFEOfAnotherCompanyGetsNoKeyOfAnEarlierReceipt( )
		{
			Sql("INSERT INTO Empresa VALUES (2, 210000000026)");
			Receipt(1, "a", 1, Valido);
			Receipt(1, "c", 1, "<CFE><RUCEmisor>210000000026</RUCEmisor></CFE>");
			Run();
			// Receipt c is stored under company 1, but its CFE names company 2. Its AUX key must
			// stay 0 rather than carry receipt a's key.
			Assert.Equal(0L, Sql("SELECT ComprobanteAUXFECabID FROM ComprobantesXML WHERE ComprobanteIDUnico = 'c'"));
		}

		[Fact]
		public void SecondPassTakesRowsAt0AndOfOtherCompanies( )
		{
			// The preset FECab row and AUX columns send receipt b, of company 2 and at state 1, to
			// the second pass. Receipt a starts at 0. Both end at 2, and only 2_7.xml is written.
			Sql("INSERT INTO FECab (EmpresaId, FEFechaAlta, FECabId, FECFE) VALUES (2, '2026-01-02', 7, '<CFE_Adenda/>')");
			Receipt(1, "a", 0, Valido);
			Receipt(2, "b", 1, Valido);
			Sql("UPDATE ComprobantesXML SET ComprobanteAUXFEFechaAlta = '2026-01-02', ComprobanteAUXFECabID = 7 WHERE EmpresaId = 2");
			Run();
			Assert.Equal("2", Row("a"));
			Assert.Equal("2", Row("b"));
			Assert.Equal("2_7.xml", Path.GetFileName(Assert.Single(Directory.GetFiles(cfe))));
		}

		// The valid receipt "a": its FECab row, the AUX columns holding its key, and its document.
		void AssertLoaded( )
		{
			Assert.Equal(1L, Sql("SELECT count(*) FROM ComprobantesXML c JOIN FECab f ON (f.EmpresaId, f.FEFechaAlta, f.FECabId) = (c.EmpresaId, c.ComprobanteAUXFEFechaAlta, c.ComprobanteAUXFECabID) WHERE c.ComprobanteIDUnico = 'a'"));
			// concat_ws skips NULLs, so "0|2" means no error, state 2 and a NULL description.
			Assert.Equal("0|2", Row("a"));
			string document = Assert.Single(Directory.GetFiles(cfe));
			Assert.Equal(Sql("SELECT EmpresaId || '_' || FECabId || '.xml' FROM FECab"), Path.GetFileName(document));
			Assert.Contains(Valido, File.ReadAllText(document));
		}

		static string Run( )
		{
			string FEError;
			new procesartabladecomprobantes().execute(EmpresaRUC, out FEError);
			return FEError;
		}

		static void Receipt( long EmpresaId, string ComprobanteIDUnico, short ComprobanteProcesado, string ComprobanteXML )
		{
			Sql("INSERT INTO ComprobantesXML (EmpresaId, ComprobanteIDUnico, ComprobanteProcesado, ComprobanteXML, ComprobanteAdenda) VALUES ($1, $2, $3, $4, '')", EmpresaId, ComprobanteIDUnico, ComprobanteProcesado, ComprobanteXML);
		}

		static string Row( string ComprobanteIDUnico ) =>
			(string)Sql("SELECT concat_ws('|', ComprobanteError, ComprobanteProcesado, ComprobanteErrorDescripcion) FROM ComprobantesXML WHERE ComprobanteIDUnico = $1", ComprobanteIDUnico);

		static object Sql( string sql, params object[] values )
		{
			using ( NpgsqlConnection connection = Connect() )
			{
				NpgsqlCommand command = new NpgsqlCommand(sql, connection);
				// Parameters are positional and fill $1, $2 and so on in the order given. Npgsql
				// infers each type from the value.
				foreach ( object value in values )
					command.Parameters.Add(new NpgsqlParameter { Value = value });
				return command.ExecuteScalar();
			}
		}

		static NpgsqlConnection Connect( )
		{
			NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Default"].ConnectionString);
			connection.Open();
			return connection;
		}

		/// <summary>
		/// CallerFilePath gives this source file's path at compile time. Two levels up is the
		/// folder that holds db and esquemas.
		/// </summary>
		static string Root( [CallerFilePath] string file = "" ) => Path.GetDirectoryName(Path.GetDirectoryName(file));
	}
}
