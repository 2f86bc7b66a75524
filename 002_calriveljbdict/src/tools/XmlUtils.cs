/*
 * Adds an attribute to an element, creating it through the element's owner document so it belongs
 * to the same document.
 */
using System;
using System.Xml;

namespace calrivel.jbdict.tools
{
	public class XmlUtils
	{
		public static void SetAttribute(XmlElement el, string sName, string sValue)
		{
			XmlAttribute attr = el.OwnerDocument.CreateAttribute(sName);
			attr.Value = sValue;
			el.Attributes.Append(attr);
		}
	}
}
