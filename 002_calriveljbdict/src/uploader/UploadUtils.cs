/*
 * Opens and closes uploader sessions through the CheckUpdates web service, using a proxy when one
 * is configured. Both calls base64-decode the reply and split it with ParseResponse into a status
 * and a message. NewSessionID returns that message as the session id on success, and an empty
 * string after showing the error otherwise. CloseSessionID returns whether the server answered OK.
 */
using System;
using calrivel.jbdict.settings;

namespace calrivel.jbdict.uploader
{
	/// <summary>
	/// Session helpers for the uploader.
	/// </summary>
	public class UploadUtils
	{
		/// <summary>
		/// Open a new session with the server
		/// </summary>
		public  static string NewSessionID( string sDescription, string sSettingsXml )
		{
			try
			{
				service.update.CheckUpdates wsUpdate = new calrivel.jbdict.service.update.CheckUpdates();
				
				System.Net.IWebProxy proxy = tools.NetUtils.GetWebProxy();
				if ( proxy != null )
					wsUpdate.Proxy = proxy;
				
				long iVendorID = DictSettings.ProVendorID;
				// The server splits the identity string on '|', so pipes in the order number
				// become spaces, and a blank number is sent as "*".
				string sProOrderNumber = DictSettings.ProOrderNumber.Replace( '|', ' ' ).Trim();
				if ( sProOrderNumber == null || sProOrderNumber.Length == 0 )
					sProOrderNumber = "*";
				
		
				System.Version vrsn = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
				string sClientVersion = vrsn.ToString();
				
				string sIdString = sProOrderNumber + "|" + tools.NetUtils.GetLocalHostIP() + "|" + tools.NetUtils.GetLocalHostName() + "|" + sClientVersion + "|" +"en";
			
				// at this stage we are ready to open new session
				string sCreateSessionResponse = tools.StringUtils.DecodeBase64( wsUpdate.NewSessionID( 2 /*	client type is 2 - working client - uploader */, iVendorID, sIdString, sDescription, sSettingsXml ) );
				
				// parse the response
				string sMessage = string.Empty;
				bool bOK = ParseResponse( sCreateSessionResponse, out sMessage );
				
				// On an error reply the server's text becomes the exception message, which the
				// catch below shows.
				if ( !bOK )
				    throw new Exception( sMessage );
				
	            return sMessage;
			}
			catch( Exception ex )
			{
				tools.Globals.ShowError( ex );
			}
			return string.Empty;
		}
		/// <summary>
		/// Close an open session with the server
		/// </summary>
		public static bool CloseSessionID( string sSessionID )
		{
			try
			{
				// An empty id returns false without contacting the server.
				if ( sSessionID == null || sSessionID.Length == 0 )
					return false;
				
				calrivel.jbdict.service.update.CheckUpdates wsUpdate = new calrivel.jbdict.service.update.CheckUpdates();
				
				System.Net.IWebProxy proxy = tools.NetUtils.GetWebProxy();
				if ( proxy != null )
					wsUpdate.Proxy = proxy;
				
				string sClientName = tools.NetUtils.GetLocalHostName();
				
				string sCloseSessionResponse = tools.StringUtils.DecodeBase64( wsUpdate.CloseSession( sClientName, sSessionID ) );
				string sMessage = string.Empty;
				bool bOK = ParseResponse( sCloseSessionResponse, out sMessage );
				// A refused close is only logged, while exceptions are shown to the user.
				if ( !bOK )
				    tools.Globals.LogMessage( sMessage );
					
				return bOK;
			}
			catch ( Exception ex )
			{
				tools.Globals.ShowError( ex );
			}
			return false;
		}
		
		/// <summary>
	    /// Parse server response. Format: OK|message or ERROR|message
	    /// </summary>
	    public static bool ParseResponse( string sResponse, out string sMessage )
	    {
		    if ( sResponse == null || sResponse.Length == 0 )
		        throw new Exception( "No response from server!" );
		    
		    // The text is split at the first pipe only: "OK|a|b" gives true and "a|b", "ERROR|x"
		    // gives false, and a reply with no pipe is returned whole with false.
		    int iIndex = sResponse.IndexOf( '|' );
		    if ( iIndex < 0 )
		    {
			    sMessage = sResponse;
			    return false;
		    }
		    
		    string sStatus = sResponse.Substring( 0, iIndex );
		    sMessage = sResponse.Substring( iIndex + 1 );
		    
		    // The comparison is case-sensitive, so "ok|..." counts as a failure.
		    return ( sStatus == "OK" );
	    }
	}
}
