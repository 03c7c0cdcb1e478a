/*
 * Checks how FBoxCompare compares two FBox definitions given as key=value lines, how it reads
 * macro states from .sxg section files and how it takes descriptions from a section text file. The
 * change list names each kind of difference once, in a fixed order; skipped fields and
 * library-only default values do not count. Tests that need files write them to a fresh temporary
 * folder and delete it in finally. Parallel runs are disabled for the whole assembly, since these
 * tests share the clipboard, open forms and fixed user files.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ElveRo.PG5.OnlineWindow;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FBoxCompareTests
{
	/// <summary>
	/// A new GUID-named folder for each test, so tests never see each other's files.
	/// </summary>
	static string NewTempDir()
	{
		string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(sDir);
		return sDir;
	}

	[Fact]
	public void ChangeListNamesEachDifferingSingleValue()
	{
		FBoxCompare fb = new FBoxCompare();
		// The names follow the line order of the second argument: in the second check the library
		// order stretch, width, face, and so on gives Stretch first.
		Assert.Equal("Changed: Width, Stretch", fb.GetChangeList("width=3\nface=HEAT\nstretch=1\n", "width=4\nface=HEAT\nstretch=2\n", false));
		string sLib = "stretch=1\nwidth=4\nface=HEAT\nfaceposi=c\ngivestretch=0\nacceptname=0\naref=0\ninit=y\n";
		string sFup = "init=n\naref=1\nacceptname=1\ngivestretch=1\nfaceposi=l\nface=COOL\nwidth=3\nstretch=2\n";
		Assert.Equal("Changed: Stretch, Width, Face, Face position, Give stretch, Accept name, Accept reference, Init", fb.GetChangeList(sFup, sLib, false));
	}

	[Fact]
	public void EqualDefinitionsAndSkippedFieldsGiveEmptyString()
	{
		FBoxCompare fb = new FBoxCompare();
		// The av1 line is identical on both sides, so only the skipped fields below differ.
		string sDef = "width=4\nface=HEAT\nin=A_b B_w\nav1=R Speed %d {0..10}\n";
		// vers, posi, fam, ref, uname, folder, picture, intnames and intrefs all differ between
		// the two sides, yet none of them is reported.
		string sLib = sDef + "vers=1\nposi=1\nfam=A\nref=X\nuname=U\nfolder=F\npicture=P\nintnames=N\nintrefs=R\n";
		string sFup = sDef + "vers=2\nposi=2\nfam=B\nref=Y\nuname=V\nfolder=G\npicture=Q\nintnames=M\nintrefs=S\n";
		Assert.Equal(String.Empty, fb.GetChangeList(sDef, sDef, false));
		Assert.Equal(String.Empty, fb.GetChangeList(sFup, sLib, false));
	}

	[Fact]
	public void ChangeListNamesParameterChanges()
	{
		FBoxCompare fb = new FBoxCompare();
		// A count change is named before any other parameter difference; the second check has the
		// same labels in a new order on both the in and the out line.
		Assert.Equal("Changed: Parameter count", fb.GetChangeList("in=A_b B_b", "in=A_b", false));
		Assert.Equal("Changed: Parameter order", fb.GetChangeList("in=B_b C_b A_b\nout=Q_b P_b", "in=A_b B_b C_b\nout=P_b Q_b", false));
		Assert.Equal("Changed: Parameter label", fb.GetChangeList("in=A_b C_b", "in=A_b B_b", false));
		// A "=neg" suffix on a parameter is not counted as a change.
		Assert.Equal(String.Empty, fb.GetChangeList("in=A_b=neg B_w", "in=A_b B_w", false));
		// For each parameter line kind, B_w on one side and B_f=1 on the other is a type change.
		foreach (string sTitle in new string[] { "in=", "out=", "c=", "d=", "s=" })
			Assert.Equal("Changed: Parameter type", fb.GetChangeList(sTitle + "A_b B_f=1", sTitle + "A_b B_w", false));
	}

	[Fact]
	public void AdjustLineReportsOnlyFirstDifferenceOfChain()
	{
		FBoxCompare fb = new FBoxCompare();
		// An adjust line is compared as label, type, format and range, and only the first
		// difference in that order is named; a trailing "=value" default is not compared.
		string sLib = "av1=R Speed %d {0..10} =5";
		// Both label and type differ here, and only the label is named, even though the type comes
		// first in the text.
		Assert.Equal("Changed: Adjust label", fb.GetChangeList("av1=K Flow %x {0..20}", sLib, false));
		Assert.Equal("Changed: Adjust type", fb.GetChangeList("av1=K Speed %x {0..20}", sLib, false));
		Assert.Equal("Changed: Adjust format", fb.GetChangeList("av1=R Speed %x {0..20}", sLib, false));
		Assert.Equal("Changed: Adjust range", fb.GetChangeList("av1=R Speed %d {0..20}", sLib, false));
		Assert.Equal(String.Empty, fb.GetChangeList("av1=R Speed %d {0..10} =7", sLib, false));
	}

	[Fact]
	public void LibraryOnlySingleValueIsReportedUnlessDefaultOrEmpty()
	{
		FBoxCompare fb = new FBoxCompare();
		// Library-only keys with their default value or an empty value are ignored; init=Y with a
		// capital counts as default.
		Assert.Equal(String.Empty, fb.GetChangeList("width=3", "width=3\nacceptname=0\naref=0\ninit=Y\nfaceposi=c\nface=\nstretch=", false));
		// width=3 is missing on the first side and is named, like every library-only key whose
		// value is not the default.
		Assert.Equal("Changed: Width, Accept name, Accept reference, Init, Face position", fb.GetChangeList("face=A", "width=3\nface=A\nacceptname=1\naref=1\ninit=n\nfaceposi=l", false));
	}

	[Fact]
	public void DisplayShowsDifferingAndFuplaOnlyLinesRed()
	{
		using (FBoxCompare fb = new FBoxCompare())
		{
			// The first text goes to rtLib and the second to rtFup; lines that differ, and lines
			// found on one side only that are not skipped fields, are red.
			fb.DisplayDifferences("width=3\nface=HEAT\nvers=1\nfam=A\ninit=n", "width=4\nface=HEAT\nvers=2\nuname=U\nstretch=1");
			RichTextBox rtLib = TestHost.Field<RichTextBox>(fb, "rtLib"), rtFup = TestHost.Field<RichTextBox>(fb, "rtFup");
			// Triples of box, line text and expected colour.
			object[] expected = { rtLib, "width=3", Color.Red, rtLib, "face=HEAT", Color.Black, rtLib, "vers=1", Color.Black,
				rtLib, "fam=A", Color.Black, rtLib, "init=n", Color.Red, rtFup, "width=4", Color.Red, rtFup, "face=HEAT", Color.Black,
				rtFup, "vers=2", Color.Black, rtFup, "uname=U", Color.Black, rtFup, "stretch=1", Color.Red };
			for (int i = 0; i < expected.Length; i += 3)
			{
				RichTextBox rt = (RichTextBox)expected[i];
				string sText = (string)expected[i + 1];
				// Selects the line's text so that SelectionColor gives the colour of that text.
				rt.Select(rt.Text.IndexOf(sText), sText.Length);
				Assert.True(((Color)expected[i + 2]).ToArgb() == rt.SelectionColor.ToArgb(), sText);
			}
		}
	}

	[Fact]
	public void MacroStatusFollowsSxgSection()
	{
		string sDir = NewTempDir();
		try
		{
			string sSxg = Path.Combine(sDir, "lib.sxg");
			// One section for each state; the Removed entry has no new name.
			File.WriteAllText(sSxg, "[FBox::Replaced]\nOLD_Pump=NEW_Pump\n[FBox::Disabled]\nDis=DisNew\n[FBox::Obsolete]\nObs=ObsNew\n"
				+ "[FBox::Renamed]\nRen=RenNew\n[FBox::MustBeReplaced]\nMbr=MbrNew\n[FBox::Removed]\nRem=\n[FBox::BUES1toBUES1++]\nBues=BuesNew\n");
			FBoxCompare fb = new FBoxCompare();
			// A trailing FBox number such as " 15" is cut off: the new name for an active macro is
			// the bare name, and a removed macro with no new name returns its own name.
			string[] macros = { "OLD_Pump 15", "Dis", "Obs", "Ren", "Mbr", "Rem", "Bues", "Other 2" };
			string[] newMacros = { "NEW_Pump", "DisNew", "ObsNew", "RenNew", "MbrNew", "Rem", "BuesNew", "Other" };
			// The BUES section counts as Removed but still gives its new name.
			MacroStatus[] states = { MacroStatus.Replaced, MacroStatus.Disabled, MacroStatus.Obsoleted, MacroStatus.Renamed,
				MacroStatus.MustBeReplaced, MacroStatus.Removed, MacroStatus.Removed, MacroStatus.Active };
			for (int i = 0; i < macros.Length; i++)
			{
				string sNew = null;
				Assert.Equal(states[i], fb.GetMacroStatus(sSxg, macros[i], ref sNew));
				Assert.Equal(newMacros[i], sNew);
			}
		}
		finally
		{
			Directory.Delete(sDir, true);
		}
	}

	[Fact]
	public void MacroStatusFallsBackToHeavacSxg()
	{
		string sDir = NewTempDir();
		try
		{
			FBoxCompare fb = new FBoxCompare();
			string sNew = null;
			// A missing .sxg file falls back to HEAVAC.SXG in the same folder; without that file
			// the macro is Active and keeps its own name.
			File.WriteAllText(Path.Combine(sDir, "HEAVAC.SXG"), "[FBox::Replaced]\nOLD=NEW\n");
			Assert.Equal(MacroStatus.Replaced, fb.GetMacroStatus(Path.Combine(sDir, "missing.sxg"), "OLD", ref sNew));
			Assert.Equal("NEW", sNew);
			File.Delete(Path.Combine(sDir, "HEAVAC.SXG"));
			Assert.Equal(MacroStatus.Active, fb.GetMacroStatus(Path.Combine(sDir, "missing.sxg"), "OLD", ref sNew));
			Assert.Equal("OLD", sNew);
		}
		finally
		{
			Directory.Delete(sDir, true);
		}
	}

	[Fact]
	public void MacroDescrReturnsSectionLinesWithoutComments()
	{
		string sDir = NewTempDir();
		try
		{
			string sFile = Path.Combine(sDir, "descr.txt");
			// Section names are matched without regard to case, and lines starting with ";;" are
			// left out. The ";;[Note]" line still ends the Valve section, so V2 is not returned.
			File.WriteAllText(sFile, "[Other]\nx\n[PUMP]\nLine 1\n;;comment\nLine 2\n[Next]\nLine 3\n[Valve]\nV1\n;;[Note]\nV2\n");
			FBoxCompare fb = new FBoxCompare();
			string nl = Environment.NewLine;
			Assert.Equal("Line 1" + nl + "Line 2" + nl, fb.GetMacroDescr("[Pump]", sFile));
			Assert.Equal("V1" + nl, fb.GetMacroDescr("[valve]", sFile));
			// An unknown section and a missing file both give an empty string.
			Assert.Equal("", fb.GetMacroDescr("[Missing]", sFile));
			Assert.Equal("", fb.GetMacroDescr("[Pump]", Path.Combine(sDir, "none.txt")));
		}
		finally
		{
			Directory.Delete(sDir, true);
		}
	}
}
