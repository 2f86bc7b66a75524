using System;
using System.Windows.Forms;

namespace calrivel.jbdict.tools
{
	public class FormUtils
	{
		/// <summary>
		/// Adds the control in front of its siblings, so that of the controls docked to one side the
		/// newest comes after the others.
		/// </summary>
		public static void InsertControl(Control parent, Control child)
		{
			parent.Controls.Add(child);
			parent.Controls.SetChildIndex(child, 0);
		}
	}
}
