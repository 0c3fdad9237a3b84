/*
 * Declares two byte-sized enums, keyword kinds and action methods, with no other code.
 */
using BraviTo.Units;
namespace RalraFen
{
	using System.Windows.Forms;
	public enum EKkwType : byte
	{
		kwNone,kwOpen,kwClose,kwKeyDest,kwKeyWord,kwKeyChar,kwHexChar,kwChar
	}

	public enum EKkwActionMethod : byte
	{
		amSkip,amSave,amSaveChange,amSaveRun,amSkipRun,amSkipBlock,amSaveBlock,amReadBlockRun,amSkipInTable
	}
}
