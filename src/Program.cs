using System;

namespace GeneXus.Programs
{
	public static class Program
	{
		/// <summary>
		/// Processes the receipts of the company whose RUC is the one argument, and prints FEError.
		/// </summary>
		public static int Main( string[] args )
		{
			long EmpresaRUC;
			if ( args.Length == 0 || ! long.TryParse(args[0], out EmpresaRUC) )
			{
				Console.Error.WriteLine("usage: procesartabladecomprobantes <EmpresaRUC>");
				return 1;
			}
			string FEError;
			new procesartabladecomprobantes().execute( EmpresaRUC, out FEError) ;
			Console.WriteLine(FEError);
			return 0;
		}
	}
}
