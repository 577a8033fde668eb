using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using GeneXus.Application;
using GeneXus.Procedure;

namespace GeneXus.Programs
{
	/// <summary>
	/// Validates the xml text against the schema file, added under the given namespace. FEError is
	/// the first validation message, or the message of the error met on the way (a malformed text,
	/// a missing schema file), "" when the text is valid; error is FEError not empty.
	/// </summary>
	public class verificarelesquema : GXProcedure
	{
		public verificarelesquema( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_archivoDelEsquema ,
								string aP1_namespace ,
								string aP2_xml ,
								out string aP3_FEError ,
								out bool aP4_error )
		{
			this.AV8archivoDelEsquema = aP0_archivoDelEsquema;
			this.AV9namespace = aP1_namespace;
			this.AV10xml = aP2_xml;
			initialize();
			executePrivate();
			aP3_FEError=this.AV11FEError;
			aP4_error=this.AV12error;
		}

		void executePrivate( )
		{
			try
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.Schemas.Add(AV9namespace, AV8archivoDelEsquema);
				settings.ValidationType = ValidationType.Schema;
				settings.ValidationEventHandler += (sender, e) => {
					if ( String.IsNullOrEmpty(AV11FEError) )
					{
						AV11FEError = e.Message;
					}
				};
				using ( XmlReader reader = XmlReader.Create(new StringReader(AV10xml), settings) )
				{
					while ( reader.Read() )
					{
					}
				}
			}
			catch ( Exception e ) when ( e is XmlException || e is XmlSchemaException || e is IOException )
			{
				AV11FEError = e.Message;
			}
			AV12error = ! String.IsNullOrEmpty(AV11FEError);
			exitApplication();
		}

		public override void initialize( )
		{
			AV11FEError = "";
		}

		private string AV8archivoDelEsquema ;
		private string AV9namespace ;
		private string AV10xml ;
		private string AV11FEError ;
		private bool AV12error ;
	}

}
