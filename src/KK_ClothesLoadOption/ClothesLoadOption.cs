/*
 * Applies every Harmony patch in this assembly, then adds ClothesLoadOptionStudio to the plug-in's
 * own GameObject.
 */
using BepInEx;
using HarmonyLib;

namespace KK_ClothesLoadOption
{
	[BepInPlugin(GUID, "ClothesLoadOption", "1.0.0")]
	public class ClothesLoadOption : BaseUnityPlugin
	{
		public const string GUID = "KK_ClothesLoadOption";

		public void Awake()
		{
			new Harmony(GUID).PatchAll();
			gameObject.AddComponent<ClothesLoadOptionStudio>();
		}
	}
}
