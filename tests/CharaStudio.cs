using KK_ClothesLoadOption;
using Studio;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Harmony's patches and the panel last for the whole process: one studio and one plug-in, shared by tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KK_ClothesLoadOption.Tests
{
	internal static class CharaStudio
	{
		/// <summary>
		/// Static fields start in textual order; the panel exists only after the plug-in joins the
		/// studio.
		/// </summary>
		internal static readonly StudioScene studio = new GameObject("StudioScene").AddComponent<StudioScene>();
		internal static readonly ClothesLoadOption plugin = new GameObject("BepInEx_Manager").AddComponent<ClothesLoadOption>();
		internal static readonly Transform panel = studio.transform.Find("Canvas Main Menu/ClosesLoadOption Panel");
		internal static readonly string[] names = { "Wears", "UnderWears", "Gloves", "Panst", "Socks", "Shoes", "Accessory" };

		internal static Toggle Toggle(string name)
		{
			return panel.Find("Toggle " + name).GetComponent<Toggle>();
		}

		/// <summary>
		/// Sets every box, so nothing carries over from an earlier test; an empty list checks all.
		/// </summary>
		internal static void Check(params string[] unchecking)
		{
			foreach (string name in names)
				Toggle(name).isOn = !unchecking.Contains(name);
		}

		// A coordinate file whose ids all start at firstId.
		internal static string Coordinate(int firstId, int parts)
		{
			string path = Path.GetTempFileName();
			// Coordinate(100, 3) gives part ids 100, 101, 102, the same sub-part ids, and one
			// accessory id 100.
			string ids = string.Join(",", Enumerable.Range(firstId, parts).Select(id => "{\"id\":" + id + "}"));
			File.WriteAllText(path, "{\"clothes\":{\"parts\":[" + ids + "],\"subPartsId\":[" + firstId + "," + (firstId + 1) + "," + (firstId + 2) + "]},\"accessory\":{\"parts\":[{\"id\":" + firstId + "}]}}");
			return path;
		}
	}
}
