using Creatures;
using Xunit;

namespace Creatures.Tests
{
	public class TableRowTests
	{
		// A bot row keeps only the creature slots that are not "-1".
		[Fact]
		public void AiBotDummyRowSkipsEmptySlots()
		{
			string[] row = "7\t3\t1000\t50\t2\t101\t5\t1\t0\t-1\t-1\t-1\t-1\t102\t6\t2\t1\t-1\t-1\t-1\t-1".Split('\t');
			TableAiBotDummyData data = new TableAiBotDummyData(row);
			Assert.Equal(7, data.no);
			Assert.Equal(new[] { 101, 102 }, data.creatureNoList);
			Assert.Equal(new[] { 5, 6 }, data.creatureLevelList);
		}
	}
}
