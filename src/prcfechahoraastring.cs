/*
 * Turns a DateTime into xs:dateTime-style text in the invariant culture. execute stores the input,
 * initialize clears the result, executePrivate formats it, and execute hands the text back through
 * its out parameter.
 */
using System;
using System.Globalization;
using GeneXus.Application;
using GeneXus.Procedure;

namespace GeneXus.Programs
{
	/// <summary>
	/// Gives the date and time as xs:dateTime text, yyyy-MM-ddTHH:mm:ss, in the invariant culture.
	/// </summary>
	public class prcfechahoraastring : GXProcedure
	{
		public prcfechahoraastring( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( DateTime aP0_FechaHora ,
								out string aP1_FechaHoraString )
		{
			this.AV8FechaHora = aP0_FechaHora;
			initialize();
			executePrivate();
			aP1_FechaHoraString=this.AV9FechaHoraString;
		}

		void executePrivate( )
		{
			// Quoting T makes it a literal. Fractions of a second and any offset are dropped.
			AV9FechaHoraString = AV8FechaHora.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
			exitApplication();
		}

		public override void initialize( )
		{
			AV9FechaHoraString = "";
		}

		private DateTime AV8FechaHora ;
		private string AV9FechaHoraString ;
	}

}
