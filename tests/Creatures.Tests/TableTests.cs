using System;
using System.Collections.Generic;
using System.Linq;
using Creatures;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The table loaders over the shipped files in src/Resources (and, for a second language, the
	/// files in this folder's Resources). In the engine's collection: the tables load through its
	/// Resources, which the other tests reset.
	/// </summary>
	[Collection("Engine")]
	public class TableTests
	{
		static void SetLanguage(LocalizingNations nation)
		{
			GSingleton<StringTableLoader>.instance.ChangeLocalizeNation(nation);
		}

		public TableTests()
		{
			SetLanguage(LocalizingNations.USA);
		}

		// Every loader reads its file; a header row that were parsed would throw FormatException.
		[Fact]
		public void EveryTableLoadsFromItsFile()
		{
			List<Type> tables = typeof(TableCreature).Assembly.GetTypes().Where(t => t.Name.StartsWith("Table") && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(GSingleton<>)).ToList();
			Assert.NotEmpty(tables);
			foreach (Type table in tables)
			{
				Exception error = Record.Exception(() => table.BaseType.GetProperty("instance").GetValue(null));
				Assert.True(error == null, table.Name + ": " + error?.InnerException);
			}
			Assert.Equal(5, TableUserRank.GetTableCount());
		}

		// "-1" leaves a slot out of its list but keeps the later columns in place.
		[Fact]
		public void EmptySlotsAreLeftOut()
		{
			Assert.Equal(new[] { 1, 2 }, TableDungeon.GetAreaNoList(1));
			Assert.Equal("bgm_dungeon_01", TableDungeon.GetDungeonBgmName(1));
			Assert.Equal(new[] { 101, 102, 103 }, TableStartSetting.GetCreatureList(1));
			Assert.Equal(new[] { 1, 2 }, TableFixedRaidList.GetFixedRaidNoList(1));
		}

		// Text comes from the language file, follows a language change and a repeated key throws.
		[Fact]
		public void LocalizedTextFollowsTheLanguage()
		{
			Assert.Equal("Monthly Gems", TableRetentionItem.GetName(1));
			try
			{
				SetLanguage(LocalizingNations.KOR);
				Assert.Equal("월간 보석", TableRetentionItem.GetName(1));
				SetLanguage(LocalizingNations.TWN);
				Assert.Throws<ArgumentException>(() => TableRetentionItem.GetName(1));
			}
			finally
			{
				SetLanguage(LocalizingNations.USA);
			}
			Assert.Equal("Monthly Gems", TableRetentionItem.GetName(1));
			Assert.Equal(25, TableRetentionItem.GetRetentionDay(1));
		}

		// A run draws areaCount - 1 areas of the dungeon in random order and ends in its boss area.
		[Fact]
		public void ComposeRandomAreaEndsInTheBossArea()
		{
			for (int i = 0; i < 20; ++i)
			{
				List<int> areas = TableDungeon.ComposeRandomArea(1);
				Assert.Equal(3, areas.Count);
				Assert.Equal(new[] { 1, 2 }, areas.Take(2).OrderBy(a => a));
				Assert.Equal(3, areas[2]);
			}
			Assert.Equal(new[] { 1, 2 }, TableDungeon.ComposeRandomArea(2).OrderBy(a => a));
		}

		// Stats grow per level and reinforcement; exp to the next level comes from the exp table.
		[Fact]
		public void CreatureStatsGrowWithLevel()
		{
			// HP truncates each term: 300 + (int)37.5 + 30.
			Assert.Equal(367, TableCreature.GetCreatureHP(101, 3, 1));
			Assert.Equal(64f, TableCreature.GetCreatureAttack(101, 3, 1));
			Assert.Equal(8, TableCreature.GetCreatureCritical(101, 3, 0));
			Assert.Equal(300L, TableCreature.GetExpFromExpTable(101, 3));
			Assert.Equal(-1L, TableCreature.GetExpFromExpTable(101, 10));
			Assert.Equal(300, TableCreature.GetSellGoldWithLevel(101, 11));
		}

		// A cash product's price: product -> store row -> "TierN" -> the tier's price.
		[Fact]
		public void CashProductsResolveToATierPrice()
		{
			foreach (int product in new[] { 10, 11 })
			{
				Assert.Equal(ItemType.Cash, TableShop.GetBuyCostType(product));
				string tier = TableStoreInfo.GetPriceTier(TableShop.GetBuyCostAmount(product));
				int tierNo = Convert.ToInt32(tier.Split(new[] { "Tier" }, StringSplitOptions.RemoveEmptyEntries)[0]);
				Assert.True(TableTierPrice.GetCurrencyUSD(tierNo) > 0f);
			}
			Assert.Equal(4.99f, TableTierPrice.GetCurrencyUSD(2));
		}

		// The rows the jobs follow from one table into another all exist.
		[Fact]
		public void RowsPointAtRowsThatExist()
		{
			foreach (int creature in new[] { 101, 102, 103, 104, 201 })
			{
				TableCreatureSkill.GetName(TableCreature.GetUnitSkill(creature));
				foreach (int ability in TableCreature.GetAbilityList(creature))
					TableCreatureSkill.GetRange(ability);
				foreach (int material in TableCreature.GetEvoMaterialList(creature))
					TableCreature.GetName(material);
				TableDirection.GetDirectionT(TableCreature.GetAttackDirection(creature));
			}
			foreach (int dungeon in new[] { 1, 2, 3, 4, 5, 6, 7, 8 })
			{
				foreach (int area in TableDungeon.ComposeRandomArea(dungeon))
				{
					TableCreatureSpawnPoint.GetSpawnPointName(TableArea.GetSpawnPointNo(area));
					foreach (int objectSet in new[] { TableArea.GetConstructObjectSet(area), TableArea.GetConsumableObjectSet(area) })
					{
						if (objectSet == -1)
							continue;
						List<int> objects = TableObjectSet.GetObjectNoList(objectSet);
						Assert.Equal(objects.Count, TableObjectSet.GetObjectSpawnPointList(objectSet).Count);
						foreach (int obj in objects)
							TableObject.GetObjectPrefabName(obj);
					}
				}
			}
			foreach (int raid in TableFixedRaidList.GetFixedRaidNoList(TableInitData.GetFixedRaidListNo(1)))
				TableRegion.GetStartDungeonNo(TableRaidList.GetRaidRegionNo(raid));
		}
	}
}
