/*
 * Declares the callback shape for reporting a progress message with a percentage.
 */
using System;
using System.Windows.Forms;

namespace calrivel.jbdict.factory.providers
{
	public delegate void WriteAction(String sMsg, int iPercent);

}
