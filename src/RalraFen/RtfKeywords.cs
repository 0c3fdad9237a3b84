/*
 * Declares three disposable classes whose Dispose does nothing, and three string-table classes
 * derived from EKReplTable.
 */
using System;
using Borland.Delphi;
using AldaTec;

namespace RalraFen
{
	[TUnitName("RalraFen")]
	public class EkGetMem : IDisposable
	{
		public void Dispose()
		{
		}
	}

	[TUnitName("RalraFen")]
	public class EKReplTable : IDisposable
	{
		public void Dispose()
		{
		}
	}

	[TUnitName("RalraFen")]
	public class EkStream : IDisposable
	{
		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Adds no members, so disposing it runs EKReplTable's Dispose, which does nothing.
	/// </summary>
	[TUnitName("RalraFen")]
	public class EKStyleStrings : EKReplTable
	{
	}

	[TUnitName("RalraFen")]
	public class EKFontStrings : EKReplTable
	{
	}

	[TUnitName("RalraFen")]
	public class EKColorStrings : EKReplTable
	{
	}
}
