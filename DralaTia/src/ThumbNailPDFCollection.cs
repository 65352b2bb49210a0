/*
 * A serializable list of ThumbNailPDF entries, plus a delegate for looking up a resource string by
 * key.
 */
using System;
using System.Collections.ObjectModel;

namespace DralaTia
{
	[Serializable]
	public class ThumbNailPDFCollection	: Collection<ThumbNailPDF>
	{
		public ThumbNailPDFCollection()
		{
		}
	}

	public delegate string GetResourceStringDelegate(string resourceKey);
}
