/*
 * Dresses a character in a coordinate whose ids start at 100, then loads a card whose ids start at
 * 0. Each id in the result therefore shows whether the worn part or the loaded part was kept. The
 * checkboxes are set at the start of each test because every test shares one panel.
 */
using MessagePack;
using Studio;
using UnityEngine;
using Xunit;

namespace KK_ClothesLoadOption.Tests
{
	public class LoadTests
	{
		// The panel index of the category that each of the nine clothes parts belongs to.
		private static readonly int[] categoryOfPart = { 0, 0, 1, 1, 2, 3, 4, 5, 5 };

		private static OCIChar Wearing(string worn)
		{
			OCIChar chara = new OCIChar { charInfo = new GameObject("chaF_001").AddComponent<ChaControl>() };
			// Slot 2 is the key under which the first test later looks up the stored copy in the
			// coordinate dictionary.
			chara.charInfo.fileStatus.coordinateType = 2;
			chara.charInfo.nowCoordinate.LoadFile(worn);
			return chara;
		}

		[Theory]
		[InlineData("Wears", "Gloves", "Socks", "Accessory")]
		[InlineData("UnderWears", "Panst", "Shoes")]
		public void UncheckedCategoriesKeepWhatIsWorn(params string[] unchecking)
		{
			CharaStudio.Check(unchecking);
			OCIChar chara = Wearing(CharaStudio.Coordinate(100, 9));
			chara.LoadClothesFile(CharaStudio.Coordinate(0, 9));

			ChaFileCoordinate result = chara.charInfo.nowCoordinate;
			bool Kept(int category) => !CharaStudio.Toggle(CharaStudio.names[category]).isOn;
			for (int i = 0; i < 9; ++i)
				Assert.Equal((Kept(categoryOfPart[i]) ? 100 : 0) + i, result.clothes.parts[i].id);
			Assert.Equal(Kept(0) ? new[] { 100, 101, 102 } : new[] { 0, 1, 2 }, result.clothes.subPartsId);
			Assert.Equal(Kept(6) ? 100 : 0, Assert.Single(result.accessory.parts).id);
			// The copy stored for the character's coordinate slot must match what is worn, not
			// just nowCoordinate.
			Assert.Equal(MessagePackSerializer.SerializeToJson(result), MessagePackSerializer.SerializeToJson(chara.charInfo.coordinate[(ChaFileDefine.CoordinateType)2]));
		}

		[Theory]
		[InlineData(9)]
		[InlineData(8)]
		public void GameLoadsTheWholeCard(int wornParts)
		{
			// With nine parts worn every box is checked; with eight, one is unchecked and the plug-in still steps aside.
			CharaStudio.Check(wornParts == 9 ? new string[0] : new[] { "Shoes" });
			OCIChar chara = Wearing(CharaStudio.Coordinate(100, wornParts));
			string card = CharaStudio.Coordinate(0, 9);
			chara.LoadClothesFile(card);

			ChaFileCoordinate expected = new ChaFileCoordinate();
			expected.LoadFile(card);
			Assert.Equal(MessagePackSerializer.SerializeToJson(expected), MessagePackSerializer.SerializeToJson(chara.charInfo.nowCoordinate));
		}
	}
}
