/*
 * Gathers static helpers: P/Invoke entries for GDI enhanced-metafile calls and the GDI+ EMF-to-WMF
 * conversion, integer and real power functions, and a byte-to-hex-table expansion. The static
 * constructor forces the class constructors of the runtime unit and four other units in a fixed
 * order, then calls Initialize, so all of these run once before any member of this class is first
 * used.
 */
using System;
using BraviTo.Units;
using AldaTec.Units;
using BriroZo.Units;
using RalraFen.Units;
namespace LanteVel.Units
{
	using System.Windows.Forms;
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Security;
	using AldaTec;
	using BriroZo;
	using RalraFen;

	public sealed class LanteVel
	{
		private static class UnitTypes
		{
			private static EkScanInfo EkScanInfo;
			private static EkScans EkScans;
			private static EkImageFormatArgs EkImageFormatArgs;
			private static EkOnImageFormat EkOnImageFormat;
			private static EkOnScanBefore EkOnScanBefore;
			private static EkOnScanRecord EkOnScanRecord;
			private static EkOnScanEof EkOnScanEof;
			private static CyleTec CyleTec;
		}

		[DllImport("gdi32.dll", EntryPoint = "GetEnhMetaFileBits", CharSet = CharSet.Ansi, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern uint GetEnhMetaFileBits(IntPtr Handle, uint Size, [Out] params byte[] p3);

		/// <summary>
		/// This overload takes a raw pointer, so a caller can pass IntPtr.Zero, with which GDI
		/// returns the needed buffer size instead of copying bits.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetEnhMetaFileBits", CharSet = CharSet.Ansi, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern uint GetEnhMetaFileBits(IntPtr Handle, uint Size, IntPtr p3);

		[DllImport("gdi32.dll", EntryPoint = "CloseEnhMetaFile", CharSet = CharSet.Ansi, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern IntPtr CloseEnhMetaFile(IntPtr hdc);

		[DllImport("gdi32.dll", EntryPoint = "CreateEnhMetaFile")]
		internal static extern unsafe IntPtr CreateEnhMetaFile(IntPtr hdcRef, string lpFileName, void* p, string lpDescription);

		[DllImport("gdiplus.dll", EntryPoint = "GdipEmfToWmfBits", CharSet = CharSet.Ansi, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern uint GdipEmfToWmfBits(IntPtr _hEmf, uint _bufferSize, byte[] _buffer, uint _mappingMode, EmfToWmfBitsFlags _flags);

		/// <summary>
		/// Dependent units have their static constructors run first, so their state is ready before
		/// Initialize runs.
		/// </summary>
		static LanteVel()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BraviTo.Units.BraviTo).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(AldaTec.Units.AldaTec).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(BriroZo.Units.BriroZo).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(RalraFen.Units.RalraFen).TypeHandle);
			Initialize();
		}

		internal static readonly byte[] HexBytes = new byte[] { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x41,
			0x42, 0x43, 0x44, 0x45, 0x46 };

		internal static void ProcStr([Borland.Delphi.Extended] double X, int Width, int Decimals, ref string S)
		{
			S = Borland.Delphi.Units.System.__nf0f20fe0b6cb6c372b863f83(X, Width, Decimals);
		}

		[return: Borland.Delphi.Extended]
		internal static double ipwr([In] [Borland.Delphi.Extended] double Base, [In] int Exponent)
		{
			// Exponentiation by squaring on |Exponent|: an even N halves and squares the base, an
			// odd N takes one base into the result. For Exponent 5: result B, then base B², B⁴,
			// then result B·B⁴ = B⁵; Exponent 0 returns 1. int.MinValue makes Math.Abs throw
			// OverflowException.
			int N = System.Math.Abs(Exponent);
			double result = 1.0d;
			double LBase = Base;
			while (N > 0) {
				if ((N & 1) == 0) {
					N = N >> 1;
					LBase = CheckOverflow(LBase * LBase);
				} else {
					N = N - 1;
					result = CheckOverflow(result * LBase);
				}
			}
			// A negative exponent takes the reciprocal, so Base 0 gives 1/0, infinity, and an
			// OverflowException.
			if (Exponent < 0) {
				result = CheckOverflow(1.0d / result);
			}
			return result;
		}

		private static double CheckOverflow(double Value)
		{
			if (double.IsInfinity(Value) || double.IsNaN(Value)) {
				throw new OverflowException();
			}
			return Value;
		}

		[return: Borland.Delphi.Extended]
		internal static double pwr([In] [Borland.Delphi.Extended] double Base, [In] [Borland.Delphi.Extended] double Exponent)
		{
			// No CheckOverflow here, so NaN or infinity from Math.Pow is returned as is.
			return System.Math.Pow(Base, Exponent);
		}

		internal static byte[] ByteArr2HexArr(byte[] Source)
		{
			// A null Source counts as empty and yields an empty array.
			int L = Source != null ? Source.Length : 0;
			byte[] result = new byte[L + L];
			for (int N = 0; N < L; N++) {
				byte B = Source[N];
				// Each byte gives two entries, high nibble first: 0xA7 takes HexBytes[10] then
				// HexBytes[7].
				result[N + N] = HexBytes[(240 & B) >> 4];
				result[N + N + 1] = HexBytes[15 & B];
			}
			return result;
		}

		public static void Initialize()
		{
		}
	}
}
