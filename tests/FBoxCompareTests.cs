using System.IO;
using ElveRo.PG5.OnlineWindow;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FBoxCompareTests
{
	[Fact]
	public void ChangeListNamesEachDifferingSingleValue()
	{
		FBoxCompare fb = new FBoxCompare();
		string sList = fb.GetChangeList("width=3\nface=HEAT\nstretch=1\n", "width=4\nface=HEAT\nstretch=2\n", false);
		Assert.Equal("Changed: Width, Stretch", sList);
	}
}
