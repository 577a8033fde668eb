/*
 * Forwards every argument unchanged to sobreabasededatos, so its outputs and ref values are
 * exactly those that procedure sets.
 */
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Utils;

namespace GeneXus.Programs
{
	/// <summary>
	/// The loader that parameter SobreTemp "1" selects. It takes the arguments of sobreabasededatos
	/// and loads through it.
	/// </summary>
	public class sobreabasededatostemp : GXProcedure
	{
		public sobreabasededatostemp( IGxContext context )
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
			// The same context is passed on, so the load runs on that context's shared Default
			// connection and its open transaction.
			new sobreabasededatos(context ).execute(  aP0_Parm1,  aP1_Parm2,  aP2_ContenidoSobre, out  aP3_colFecabid, out  aP4_FEError, out  aP5_error, ref  aP6_Parm3, ref  aP7_ComprobanteIDUnico, ref  aP8_Parm4, ref  aP9_Parm5) ;
			// The base exitApplication does nothing, so nothing is committed or closed here.
			exitApplication();
		}
	}

}
