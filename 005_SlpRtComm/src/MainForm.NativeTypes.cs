/*
 * Defines types nested in MainForm for serial port configuration: a Dcb struct whose single
 * BitVector32 packs thirteen options into bit positions, a COMMCONFIG struct that embeds a Dcb,
 * and small enums for DTR, RTS and Bluetooth association choices. The static constructors run
 * before first use: MainForm's sets ValueSentinel, and Dcb's derives every mask and section once,
 * in strict bit order. As a result, the flag properties read and write Flags without any bit
 * arithmetic of their own.
 */
using System;
using System.Windows.Forms;

namespace BelreNia
{
	public partial class MainForm : Form
	{
		static MainForm()
		{
			ValueSentinel = new UIntPtr(2147483650u);
		}

		/// <summary>
		/// Dcb is a value type, so setting a flag property on a copy, such as one returned from a
		/// method, changes only that copy; set it on a local or directly on a field such as
		/// COMMCONFIG.dcb.
		/// </summary>
		public struct Dcb
		{
			internal uint StructLength;

			internal uint BaudRate;

			/// <summary>
			/// Holds all thirteen packed options; the masks and sections below give each its bits,
			/// and bits 15 and above are never assigned by this struct.
			/// </summary>
			private System.Collections.Specialized.BitVector32 Flags;

			private ushort Reserved;

			internal ushort XonLimit;

			internal ushort XoffLimit;

			internal byte ByteSize;

			internal System.IO.Ports.Parity Parity;

			internal System.IO.Ports.StopBits StopBits;

			internal sbyte XonChar;

			internal sbyte XoffChar;

			internal sbyte ErrorChar;

			internal sbyte EofChar;

			internal sbyte EvtChar;

			private ushort Reserved2;

			private static readonly int BinaryMask;

			private static readonly int CheckParityMask;

			private static readonly int OutxCtsFlowMask;

			private static readonly int OutxDsrFlowMask;

			private static readonly System.Collections.Specialized.BitVector32.Section DtrControlSection;

			private static readonly int DsrSensitivityMask;

			private static readonly int TxContinueOnXoffMask;

			private static readonly int OutXMask;

			private static readonly int InXMask;

			private static readonly int ReplaceErrorCharMask;

			private static readonly int NullMask;

			private static readonly System.Collections.Specialized.BitVector32.Section RtsControlSection;

			private static readonly int AbortOnErrorMask;

			static Dcb()
			{
				// CreateMask() returns 1 and each CreateMask(previous) doubles it, so Binary is 1,
				// CheckParity 2, OutxCtsFlow 4 and OutxDsrFlow 8.
				BinaryMask = System.Collections.Specialized.BitVector32.CreateMask();
				CheckParityMask = System.Collections.Specialized.BitVector32.CreateMask(BinaryMask);
				OutxCtsFlowMask = System.Collections.Specialized.BitVector32.CreateMask(CheckParityMask);
				OutxDsrFlowMask = System.Collections.Specialized.BitVector32.CreateMask(OutxCtsFlowMask);
				// The two throwaway masks 16 and 32 skip bits 4 and 5, which DtrControlSection
				// occupies; DsrSensitivity then lands on 64.
				int value = System.Collections.Specialized.BitVector32.CreateMask(OutxDsrFlowMask);
				value = System.Collections.Specialized.BitVector32.CreateMask(value);
				DsrSensitivityMask = System.Collections.Specialized.BitVector32.CreateMask(value);
				TxContinueOnXoffMask = System.Collections.Specialized.BitVector32.CreateMask(DsrSensitivityMask);
				OutXMask = System.Collections.Specialized.BitVector32.CreateMask(TxContinueOnXoffMask);
				InXMask = System.Collections.Specialized.BitVector32.CreateMask(OutXMask);
				ReplaceErrorCharMask = System.Collections.Specialized.BitVector32.CreateMask(InXMask);
				NullMask = System.Collections.Specialized.BitVector32.CreateMask(ReplaceErrorCharMask);
				// The same skip covers bits 12 and 13 (4096 and 8192), which RtsControlSection
				// occupies, leaving AbortOnError at 16384, bit 14.
				value = System.Collections.Specialized.BitVector32.CreateMask(NullMask);
				value = System.Collections.Specialized.BitVector32.CreateMask(value);
				AbortOnErrorMask = System.Collections.Specialized.BitVector32.CreateMask(value);
				// Sections chain the same way: four one-bit sections cover bits 0 to 3, and a
				// section with maximum 2 needs two bits, so DtrControlSection sits at bits 4 and
				// 5, matching the mask gap above. Reordering either chain would make masks and
				// sections overlap.
				System.Collections.Specialized.BitVector32.Section section = System.Collections.Specialized.BitVector32.CreateSection(1);
				section = System.Collections.Specialized.BitVector32.CreateSection((short) 1, section);
				section = System.Collections.Specialized.BitVector32.CreateSection((short) 1, section);
				section = System.Collections.Specialized.BitVector32.CreateSection((short) 1, section);
				DtrControlSection = System.Collections.Specialized.BitVector32.CreateSection((short) 2, section);
				// Six one-bit placeholders cover bits 6 to 11, then maximum 3 takes two bits,
				// putting RtsControlSection at bits 12 and 13.
				section = System.Collections.Specialized.BitVector32.CreateSection((short) 1, DtrControlSection);
				section = System.Collections.Specialized.BitVector32.CreateSection((short) 1, section);
				section = System.Collections.Specialized.BitVector32.CreateSection((short) 1, section);
				section = System.Collections.Specialized.BitVector32.CreateSection((short) 1, section);
				section = System.Collections.Specialized.BitVector32.CreateSection((short) 1, section);
				section = System.Collections.Specialized.BitVector32.CreateSection((short) 1, section);
				RtsControlSection = System.Collections.Specialized.BitVector32.CreateSection((short) 3, section);
			}

			public bool Binary
			{
				get
				{
					return Flags[BinaryMask];
				}
				set
				{
					Flags[BinaryMask] = value;
				}
			}

			public bool CheckParity
			{
				get
				{
					return Flags[CheckParityMask];
				}
				set
				{
					Flags[CheckParityMask] = value;
				}
			}

			public bool OutxCtsFlow
			{
				get
				{
					return Flags[OutxCtsFlowMask];
				}
				set
				{
					Flags[OutxCtsFlowMask] = value;
				}
			}

			public bool OutxDsrFlow
			{
				get
				{
					return Flags[OutxDsrFlowMask];
				}
				set
				{
					Flags[OutxDsrFlowMask] = value;
				}
			}

			public MainForm.DtrControl DtrControl
			{
				get
				{
					// The two-bit section can hold 0 to 3, while DtrControl names only 0 to 2; the
					// cast passes a stored 3 through unchanged.
					return (MainForm.DtrControl) Flags[DtrControlSection];
				}
				set
				{
					Flags[DtrControlSection] = (int) value;
				}
			}

			public bool DsrSensitivity
			{
				get
				{
					return Flags[DsrSensitivityMask];
				}
				set
				{
					Flags[DsrSensitivityMask] = value;
				}
			}

			public bool TxContinueOnXoff
			{
				get
				{
					return Flags[TxContinueOnXoffMask];
				}
				set
				{
					Flags[TxContinueOnXoffMask] = value;
				}
			}

			public bool OutX
			{
				get
				{
					return Flags[OutXMask];
				}
				set
				{
					Flags[OutXMask] = value;
				}
			}

			public bool InX
			{
				get
				{
					return Flags[InXMask];
				}
				set
				{
					Flags[InXMask] = value;
				}
			}

			public bool ReplaceErrorChar
			{
				get
				{
					return Flags[ReplaceErrorCharMask];
				}
				set
				{
					Flags[ReplaceErrorCharMask] = value;
				}
			}

			public bool Null
			{
				get
				{
					return Flags[NullMask];
				}
				set
				{
					Flags[NullMask] = value;
				}
			}

			public MainForm.RtsControl RtsControl
			{
				get
				{
					return (MainForm.RtsControl) Flags[RtsControlSection];
				}
				set
				{
					// Writing Handshake (2) sets bit 13 and clears bit 12 of Flags; Toggle (3)
					// sets both.
					Flags[RtsControlSection] = (int) value;
				}
			}

			public bool AbortOnError
			{
				get
				{
					return Flags[AbortOnErrorMask];
				}
				set
				{
					Flags[AbortOnErrorMask] = value;
				}
			}
		}

		/// <summary>
		/// Justworks is 0 and Numeric is 1, the same keys FullConnectivityProfile uses for its
		/// association model labels.
		/// </summary>
		public enum BtAssociationModel
		{
			Justworks,
			Numeric
		}

		public struct COMMCONFIG
		{
			public int dwSize;

			public short wVersion;

			public short wReserved;

			public Dcb dcb;

			public int dwProviderSubType;

			public int dwProviderOffset;

			public int dwProviderSize;

			public byte wcProviderData;
		}

		public enum DtrControl
		{
			Disable,
			Enable,
			Handshake
		}

		public enum RtsControl
		{
			Disable,
			Enable,
			Handshake,
			Toggle
		}
	}
}
