/*
 * Defines an exception hierarchy where a base class carries an integer severity level, a text name
 * derived from it, and optional job manager ID and job ticket strings. Six subclasses each fix
 * that level to one constant from 0 to 5. Every subclass constructor only forwards its arguments
 * plus its constant to the matching protected base constructor, so the level is chosen by which
 * subclass is thrown. The base class turns the level into a name through its Severity property and
 * stores that name too. It writes and reads all four values by key during serialization, so the
 * key strings in both places must stay identical.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Microsoft.ApplicationBlocks.ExceptionManagement;

namespace CalteNor
{
	[Serializable]
	public class PSWSBaseException : BaseApplicationException
	{
		/// <summary>
		/// Starts at -1, outside the 0 to 5 range the Severity switch knows, so a level that was
		/// never set maps to "None", matching severity_'s initial value.
		/// </summary>
		private int severityLevel_ = -1;
		private string severity_ = "None";
		/// <summary>
		/// Constructor overloads that take no job manager ID or ticket leave these as empty strings
		/// rather than null.
		/// </summary>
		private string jobManagerID_ = string.Empty;
		private string jobTicket_ = string.Empty;

		protected PSWSBaseException( int severityLevel, string message )
			: base( message )
		{
		    this.severityLevel_ = severityLevel;
		    // Must follow the assignment above because Severity reads severityLevel_; in reverse
		    // order it would still see -1 and store "None", so a level of 4 would yield "None"
		    // instead of "Warning".
		    this.severity_ = this.Severity; 
		}

		protected PSWSBaseException( int severityLevel, string message, Exception inner )
			: base( message, inner )
		{
            this.severityLevel_ = severityLevel;
		    this.severity_ = this.Severity; 
		}

		/// <summary>
		/// The single string before the message is taken as the job manager ID, so a caller wanting
		/// a ticket must also supply an ID through a longer overload.
		/// </summary>
		protected PSWSBaseException( int severityLevel, string jobManagerID, string message )
			: base( message )
		{
            this.severityLevel_ = severityLevel;
		    this.severity_ = this.Severity; 
			this.jobManagerID_ = jobManagerID;
		}

		protected PSWSBaseException( int severityLevel, string jobManagerID, string message, Exception inner )
			: base( message, inner )
		{
			this.severityLevel_ = severityLevel;
		    this.severity_ = this.Severity;
			this.jobManagerID_ = jobManagerID;

		}

		protected PSWSBaseException( int severityLevel, string jobManagerID, string jobTicket, string message )
			: base( message )
		{
			this.severityLevel_ = severityLevel;
		    this.severity_ = this.Severity;
			this.jobManagerID_ = jobManagerID;
			this.jobTicket_ = jobTicket;
		}

		protected PSWSBaseException( int severityLevel, string jobManagerID, string jobTicket, string message, Exception inner )
			: base( message, inner )
		{
			this.severityLevel_ = severityLevel;
		    this.severity_ = this.Severity;
			this.jobManagerID_ = jobManagerID;
			this.jobTicket_ = jobTicket;
		}

		/// <summary>
		/// Restores the four values under the same keys GetObjectData writes; a renamed key on
		/// either side makes GetInt32 or GetString throw when an instance is read back.
		/// </summary>
		protected PSWSBaseException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
          this.severityLevel_ = info.GetInt32("severityLevel_");
			this.severity_ = info.GetString("severity_");
			this.jobManagerID_ = info.GetString("jobManagerID_");
			this.jobTicket_ = info.GetString("jobTicket_");
		}

		public override void GetObjectData(
			SerializationInfo info,
			StreamingContext context )
		{
			// Adds this class's four values before letting the base class add its own; the keys
			// are the field names and are read back by the serialization constructor.
			info.AddValue( "severityLevel_", this.severityLevel_,typeof(int) );
			info.AddValue( "severity_", this.severity_, typeof(string) );
			info.AddValue( "jobManagerID_", jobManagerID_, typeof(string) );
			info.AddValue( "jobTicket_", this.jobTicket_, typeof(string) );

			base.GetObjectData( info, context );
		}

		/// <summary>
		/// Returns the raw number passed up by the subclass constructor, or the value restored by
		/// deserialization.
		/// </summary>
		public int SeverityLevel
		{
			get {return severityLevel_;}
		}

		/// <summary>
		/// Computed from severityLevel_ on every call rather than returning severity_, so the
		/// stored text is used only by serialization.
		/// </summary>
		public string Severity
		{
			get 
			{
				
			    // Maps each level to its name: for example a PSWSLogException passes 2 and gets
			    // "Log"; any value outside 0 to 5, including the initial -1, falls to "None".
			    switch (this.severityLevel_)
			    {
			        case 0:
			            return "Procedure";
			        case 1:
			            return "Block";
			        case 2:
			            return "Log";
			        case 3:
			            return "Information";
			        case 4:
			            return "Warning";
			        case 5:
			            return "Fatal";

				    default:
			            return "None";
			    }
            }
		}

		public string JobManagerID
		{
			get {return jobManagerID_;}
		}

		public string JobTicket
		{
			get {return jobTicket_;}
		}
	}

	/// <summary>
	/// Fixes the level at 0, which Severity reports as "Procedure"; the six overloads mirror the
	/// base constructors one for one.
	/// </summary>
	public class PSWSProcException : PSWSBaseException
	{
		public PSWSProcException( string message )
			: base( 0, message ) {}

		public PSWSProcException (string message, Exception inner)
			: base ( 0, message, inner ){}

		public PSWSProcException( string jobManagerID, string message )
			: base( 0, jobManagerID, message ) {}

		public PSWSProcException (string jobManagerID, string message, Exception inner)
			: base ( 0, jobManagerID, message, inner ){}

		public PSWSProcException( string jobManagerID, string jobTicket, string message )
			: base( 0, jobManagerID, jobTicket, message ) {}

		public PSWSProcException (string jobManagerID, string jobTicket, string message, Exception inner)
			: base ( 0, jobManagerID, jobTicket, message, inner ){}

	}

	/// <summary>
	/// Fixes the level at 1, reported as "Block"; the overload set matches the other subclasses.
	/// </summary>
	public class PSWSBlockException : PSWSBaseException
	{
		public PSWSBlockException( string message )
			: base( 1, message ) {}

		public PSWSBlockException (string message, Exception inner)
			: base ( 1, message, inner ){}

		public PSWSBlockException( string jobManagerID, string message )
			: base( 1, jobManagerID, message ) {}

		public PSWSBlockException (string jobManagerID, string message, Exception inner)
			: base ( 1, jobManagerID, message, inner ){}

		public PSWSBlockException( string jobManagerID, string jobTicket, string message )
			: base( 1, jobManagerID, jobTicket, message ) {}

		public PSWSBlockException (string jobManagerID, string jobTicket, string message, Exception inner)
			: base ( 1, jobManagerID, jobTicket, message, inner ){}
	}

	/// <summary>
	/// Fixes the level at 2, reported as "Log".
	/// </summary>
	public class PSWSLogException : PSWSBaseException
	{
		public PSWSLogException( string message )
			: base( 2, message ) {}

		public PSWSLogException (string message, Exception inner)
			: base ( 2, message, inner ){}

		public PSWSLogException( string jobManagerID, string message )
			: base( 2, jobManagerID, message ) {}

		public PSWSLogException (string jobManagerID, string message, Exception inner)
			: base ( 2, jobManagerID, message, inner ){}

		public PSWSLogException( string jobManagerID, string jobTicket, string message )
			: base( 2, jobManagerID, jobTicket, message ) {}

		public PSWSLogException (string jobManagerID, string jobTicket, string message, Exception inner)
			: base ( 2, jobManagerID, jobTicket, message, inner ){}
	}

	/// <summary>
	/// Fixes the level at 3, reported as "Information".
	/// </summary>
	public class PSWSInfoException : PSWSBaseException
	{
		public PSWSInfoException( string message )
			: base( 3, message ) {}

		public PSWSInfoException (string message, Exception inner)
			: base ( 3, message, inner ){}

		public PSWSInfoException( string jobManagerID, string message )
			: base( 3, jobManagerID, message ) {}

		public PSWSInfoException (string jobManagerID, string message, Exception inner)
			: base ( 3, jobManagerID, message, inner ){}

		public PSWSInfoException( string jobManagerID, string jobTicket, string message )
			: base( 3, jobManagerID, jobTicket, message ) {}

		public PSWSInfoException (string jobManagerID, string jobTicket, string message, Exception inner)
			: base ( 3, jobManagerID, jobTicket, message, inner ){}
	}

	/// <summary>
	/// Fixes the level at 4, reported as "Warning".
	/// </summary>
	public class PSWSWarningException : PSWSBaseException
	{
		public PSWSWarningException( string message )
			: base( 4, message ) {}

		public PSWSWarningException (string message, Exception inner)
			: base ( 4, message, inner ){}

		public PSWSWarningException( string jobManagerID, string message )
			: base( 4, jobManagerID, message ) {}

		public PSWSWarningException (string jobManagerID, string message, Exception inner)
			: base ( 4, jobManagerID, message, inner ){}

		public PSWSWarningException( string jobManagerID, string jobTicket, string message )
			: base( 4, jobManagerID, jobTicket, message ) {}

		public PSWSWarningException (string jobManagerID, string jobTicket, string message, Exception inner)
			: base ( 4, jobManagerID, jobTicket, message, inner ){}
	}

	/// <summary>
	/// Fixes the level at 5, reported as "Fatal", the highest level the Severity switch names.
	/// </summary>
	public class PSWSFatalException : PSWSBaseException
	{
		public PSWSFatalException( string message )
			: base( 5, message ) {}

		public PSWSFatalException (string message, Exception inner)
			: base ( 5, message, inner ){}

		public PSWSFatalException( string jobManagerID, string message )
			: base( 5, jobManagerID, message ) {}

		public PSWSFatalException (string jobManagerID, string message, Exception inner)
			: base ( 5, jobManagerID, message, inner ){}

		public PSWSFatalException( string jobManagerID, string jobTicket, string message )
			: base( 5, jobManagerID, jobTicket, message ) {}

		public PSWSFatalException (string jobManagerID, string jobTicket, string message, Exception inner)
			: base ( 5, jobManagerID, jobTicket, message, inner ){}
	}

}
