using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Creatures;
using Xunit;

namespace Creatures.Tests
{
	/// <summary>
	/// The table loaders over the shipped files in src/Resources (and, for a second language, the
	/// files in this folder's Resources). The loaders are internal, so they are reached by name.
	/// </summary>
	public class TableTests
	{
		static readonly Assembly Game = typeof(GSingleton<>).Assembly;

		static object Call(string type, string method, params object[] args)
		{
			MethodInfo info = Game.GetType("Creatures." + type, true).GetMethod(method, BindingFlags.Public | BindingFlags.Static, null, args.Select(a => a.GetType()).ToArray(), null);
			try
			{
				return info.Invoke(null, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		static object Instance(Type table)
		{
			try
			{
				return table.BaseType.GetProperty("instance").GetValue(null);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		static void SetLanguage(string nation)
		{
			Type loader = Game.GetType("Creatures.StringTableLoader", true);
			object value = Enum.Parse(Game.GetType("Creatures.LocalizingNations", true), nation);
			loader.GetMethod("ChangeLocalizeNation").Invoke(Instance(loader), new[] { value });
		}

		static List<int> Ints(object list)
		{
			return ((IEnumerable)list).Cast<object>().Select(Convert.ToInt32).ToList();
		}

		public TableTests()
		{
			SetLanguage("USA");
		}

		// Every loader reads its file; a header row that were parsed would throw FormatException.
		[Fact]
		public void EveryTableLoadsFromItsFile()
		{
			List<Type> tables = Game.GetTypes().Where(t => t.Name.StartsWith("Table") && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(GSingleton<>)).ToList();
			Assert.NotEmpty(tables);
			foreach (Type table in tables)
			{
				Exception error = Record.Exception(() => Instance(table));
				Assert.True(error == null, table.Name + ": " + error);
			}
			Assert.Equal(5, Call("TableUserRank", "GetTableCount"));
		}

		// "-1" leaves a slot out of its list but keeps the later columns in place.
		[Fact]
		public void EmptySlotsAreLeftOut()
		{
			Assert.Equal(new[] { 1, 2 }, Ints(Call("TableDungeon", "GetAreaNoList", 1)));
			Assert.Equal("bgm_dungeon_01", Call("TableDungeon", "GetDungeonBgmName", 1));
			Assert.Equal(new[] { 101, 102, 103 }, Ints(Call("TableStartSetting", "GetCreatureList", 1)));
			Assert.Equal(new[] { 1, 2 }, Ints(Call("TableFixedRaidList", "GetFixedRaidNoList", 1)));
		}

		// Text comes from the language file, follows a language change and a repeated key throws.
		[Fact]
		public void LocalizedTextFollowsTheLanguage()
		{
			Assert.Equal("Monthly Gems", Call("TableRetentionItem", "GetName", 1));
			try
			{
				SetLanguage("KOR");
				Assert.Equal("월간 보석", Call("TableRetentionItem", "GetName", 1));
				SetLanguage("TWN");
				Assert.Throws<ArgumentException>(() => Call("TableRetentionItem", "GetName", 1));
			}
			finally
			{
				SetLanguage("USA");
			}
			Assert.Equal("Monthly Gems", Call("TableRetentionItem", "GetName", 1));
			Assert.Equal(25, Call("TableRetentionItem", "GetRetentionDay", 1));
		}

		// A run draws areaCount - 1 areas of the dungeon in random order and ends in its boss area.
		[Fact]
		public void ComposeRandomAreaEndsInTheBossArea()
		{
			for (int i = 0; i < 20; ++i)
			{
				List<int> areas = Ints(Call("TableDungeon", "ComposeRandomArea", 1));
				Assert.Equal(3, areas.Count);
				Assert.Equal(new[] { 1, 2 }, areas.Take(2).OrderBy(a => a));
				Assert.Equal(3, areas[2]);
			}
			Assert.Equal(new[] { 1, 2 }, Ints(Call("TableDungeon", "ComposeRandomArea", 2)).OrderBy(a => a));
		}

		// Stats grow per level and reinforcement; exp to the next level comes from the exp table.
		[Fact]
		public void CreatureStatsGrowWithLevel()
		{
			// HP truncates each term: 300 + (int)37.5 + 30.
			Assert.Equal(367, Call("TableCreature", "GetCreatureHP", 101, 3, 1));
			Assert.Equal(64f, Call("TableCreature", "GetCreatureAttack", 101, 3, 1));
			Assert.Equal(8, Call("TableCreature", "GetCreatureCritical", 101, 3, 0));
			Assert.Equal(300L, Call("TableCreature", "GetExpFromExpTable", 101, 3));
			Assert.Equal(-1L, Call("TableCreature", "GetExpFromExpTable", 101, 10));
			Assert.Equal(300, Call("TableCreature", "GetSellGoldWithLevel", 101, 11));
		}

		// A cash product's price: product -> store row -> "TierN" -> the tier's price.
		[Fact]
		public void CashProductsResolveToATierPrice()
		{
			foreach (int product in new[] { 10, 11 })
			{
				Assert.Equal("Cash", Call("TableShop", "GetBuyCostType", product).ToString());
				string tier = (string)Call("TableStoreInfo", "GetPriceTier", (int)Call("TableShop", "GetBuyCostAmount", product));
				int tierNo = Convert.ToInt32(tier.Split(new[] { "Tier" }, StringSplitOptions.RemoveEmptyEntries)[0]);
				Assert.True((float)Call("TableTierPrice", "GetCurrencyUSD", tierNo) > 0f);
			}
			Assert.Equal(4.99f, Call("TableTierPrice", "GetCurrencyUSD", 2));
		}

		// The rows the jobs follow from one table into another all exist.
		[Fact]
		public void RowsPointAtRowsThatExist()
		{
			foreach (int creature in new[] { 101, 102, 103, 104, 201 })
			{
				Call("TableCreatureSkill", "GetName", (int)Call("TableCreature", "GetUnitSkill", creature));
				foreach (int ability in Ints(Call("TableCreature", "GetAbilityList", creature)))
					Call("TableCreatureSkill", "GetRange", ability);
				foreach (int material in Ints(Call("TableCreature", "GetEvoMaterialList", creature)))
					Call("TableCreature", "GetName", material);
				Call("TableDirection", "GetDirectionT", (int)Call("TableCreature", "GetAttackDirection", creature));
			}
			foreach (int dungeon in new[] { 1, 2, 3, 4, 5, 6, 7, 8 })
			{
				foreach (int area in Ints(Call("TableDungeon", "ComposeRandomArea", dungeon)))
				{
					Call("TableCreatureSpawnPoint", "GetSpawnPointName", (int)Call("TableArea", "GetSpawnPointNo", area));
					foreach (int objectSet in new[] { (int)Call("TableArea", "GetConstructObjectSet", area), (int)Call("TableArea", "GetConsumableObjectSet", area) })
					{
						if (objectSet == -1)
							continue;
						List<int> objects = Ints(Call("TableObjectSet", "GetObjectNoList", objectSet));
						Assert.Equal(objects.Count, Ints(Call("TableObjectSet", "GetObjectSpawnPointList", objectSet)).Count);
						foreach (int obj in objects)
							Call("TableObject", "GetObjectPrefabName", obj);
					}
				}
			}
			foreach (int raid in Ints(Call("TableFixedRaidList", "GetFixedRaidNoList", (int)Call("TableInitData", "GetFixedRaidListNo", 1))))
				Call("TableRegion", "GetStartDungeonNo", (int)Call("TableRaidList", "GetRaidRegionNo", raid));
		}
	}
}
