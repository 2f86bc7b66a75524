using System;
using System.Collections.Generic;

namespace calrivel.jbdict.tools
{
	/// <summary>
	/// Tools for working with combo boxes
	/// </summary>
	public class ComboUtils
	{
		/// <summary>
		/// Generates list from pairs "Value-Text" (for a combo box)
		/// </summary>
		/// <param name="asValue"></param>
		/// <param name="asChoice"></param>
		/// <returns></returns>
		public static List<ComboData> GetComboData( string[] asValue, string[] asChoice )
		{
			// Only null arrays are rejected here; empty arrays produce an empty list.
			if( asValue == null || asChoice == null )
				throw new Exception( "Neither values' nor choices' array can be empty!" );
			
			// Values and texts are paired by index, so both arrays must match in length.
			if( asValue.Length != asChoice.Length )
				throw new Exception( "Values' and choices' arrays have different lengths!" );
				
			List<ComboData> alRet = new List<ComboData>();
			
			for( int i = 0; i < asValue.Length; i++ ) {
				ComboData cd = new ComboData( asValue[i], asChoice[i] );
				
				alRet.Add( cd );
			}
				
			return alRet;
		}
	}
}
