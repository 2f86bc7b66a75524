using System;
using System.Collections;
using System.Drawing;
using System.Reflection;

namespace calrivel.jbdict.tools
{
	public class ResUtils
	{
		private static Icon appIcon;

		/// <summary>
		/// The application icon, embedded in the program as app.ico.
		/// </summary>
		public static Icon GetApplicationIcon()
		{
			if (appIcon == null)
			{
				appIcon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("calrivel.jbdict.app.ico"));
			}
			return appIcon;
		}

		/// <summary>
		/// The types of this program declared in the namespace itself, its sub-namespaces left out.
		/// </summary>
		public static ArrayList GetTypesInPackage(string sNamespace)
		{
			ArrayList types = new ArrayList();
			foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
			{
				if (type.Namespace == sNamespace)
				{
					types.Add(type);
				}
			}
			return types;
		}
	}
}
