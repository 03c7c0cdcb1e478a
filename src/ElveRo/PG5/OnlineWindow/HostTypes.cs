/*
 * Declares the callback signatures used by the online window and the records exchanged about
 * FBoxes. StFBox and StAdjust use sequential layout packed to one byte. Every string field is
 * marshalled as an inline buffer of SizeConst characters, terminator included, so each record has
 * a fixed native layout.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ElveRo.PG5.OnlineWindow
{
    public delegate void CallbackDelegate(int fbox, int index);
    public delegate void CallbackObjectDelegate(object tag, object reftag);
    public delegate void VoidFunction();

	/// <summary>
	/// Active is 0 and the others follow in order from 1 to 7; StFBox.UpdateStatus carries these
	/// values as a plain int.
	/// </summary>
	public enum MacroStatus
	{
		Active = 0,
		Replaced,
		Disabled,
		Obsoleted,
		Removed,
		MustBeReplaced,
		Renamed,			/* The old name is going to be replaced */
		BuesConvert			/* The macro will be replaced by building a rung for it */
	}
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct StFBox
	{
		public int				FBoxID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=200)]
		public string			Description;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=200)]
		public string			Position;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=80)]
		public string			MacroName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=80)]
		public string			Name;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=80)]
		public string			Family;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=80)]
		public string			Library;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
		public string			LibraryPath;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
		public string			FamilyPath;
		public int				Block;
		public int				Page;
		public int				Version;
		public int				LibVersion;
		public int				UpdateStatus; //MacroStatus
		public object			Tag;
	}
	/// <summary>
	/// With no StructLayout attribute, this struct gets the C# default of sequential layout with
	/// default packing.
	/// </summary>
	public struct StConst
	{
		public int                  FBoxID;
		public int                  Index;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=200)] 
		public string				sValue;
		public int					iValue;
	};
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct StAdjust
	{
		public int					FBoxID;
		public int					Index;
		public int					OwnerID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=200)] 
		public string				Description;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=200)] 
		public string				Text;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=80)] 
		public string				Symbol;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=20)] 
		public string				Online;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
		public string Offline;
		/// <summary>
		/// By default these flags are marshalled as 4-byte Win32 BOOL values, not single bytes.
		/// </summary>
		public bool					Combo;
		public bool					Button;
		public bool					Comment;
		public bool					ViewOnly;
		public bool					Parameter;
		public object				Tag;
		public object				WriteAccess;
	};
}
