/*
 * Carries a command's outcome: an ExecutionResult code, a message, a resource map and a time
 * value, with factory methods for Done and MiscError.
 */
using System.Collections.Generic;
using Shared.Constants;

namespace Common
{
	public class CommandExecutionResult
	{
		private string message;
		private ExecutionResult result;
		
		/// <summary>
		/// Starts as an empty dictionary; SetResources replaces the reference, so the caller's
		/// dictionary is shared, not copied.
		/// </summary>
		public Dictionary<string, int> resources;
		
		public long time;
		
		public CommandExecutionResult ( ExecutionResult res )
		{
			result = res;
			message = string.Empty;
			
			resources = new Dictionary<string, int>();
			time = 0;
		}
		
		public CommandExecutionResult ( ExecutionResult res, string msg )
		{
			result = res;
			message = msg;
			
			resources = new Dictionary<string, int>();
			time = 0;
		}
		
		public string GetMessage()
		{
			return message;
		}
		
		public ExecutionResult GetResult()
		{
			return result;
		}
		
		public void SetResources( Dictionary <string, int> res )
		{
			resources = res;
		}
		
		public Dictionary <string, int> GetResources()
		{
			return resources;
		}
		
		public void SetTime( long time )
		{
			this.time = time;
		}
		
		public long GetTime()
		{
			return time;
		}
		
		public static CommandExecutionResult Done()
		{
			return new CommandExecutionResult( ExecutionResult.Done );
		}
		
		public static CommandExecutionResult Error()
		{
			return new CommandExecutionResult( ExecutionResult.MiscError );
		}
		
		public static CommandExecutionResult Error( string msg )
		{
			return new CommandExecutionResult( ExecutionResult.MiscError, msg );
		}
		
		/// <summary>
		/// Used only when format arguments follow; Error(msg) alone binds to the overload above, so
		/// braces in it are not read as placeholders.
		/// </summary>
		public static CommandExecutionResult Error( string msg, params object[] args ) 
		{
			return new CommandExecutionResult( ExecutionResult.MiscError, string.Format( msg, args ) );
		}
		
		public override string ToString() 
		{ 
			return "CommandExecutionResult[ Result = " + result + "; Message = " + message + "; Time = " + time + "; ]";
		}
	}
}
