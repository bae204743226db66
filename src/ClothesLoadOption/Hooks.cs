/*
 * Harmony patches that forward to delegates set by ClothesLoadOptionStudio; while the delegates
 * are null, both patches leave the game's behaviour unchanged.
 */
using HarmonyLib;
using Studio;
using System;

namespace KK_ClothesLoadOption
{
	[HarmonyPatch]
	public static class Hooks
	{
		internal static Func<string, OCIChar, bool> funcLoadClothesFilePrefix = null;
		internal static Action<int> actOnClickRootPostfix = null;


		[HarmonyPrefix]
		[HarmonyPatch(typeof(Studio.OCIChar), "LoadClothesFile", new Type[] { typeof(string) })]
		public static bool LoadClothesFilePrefix(string _path, OCIChar __instance)
		{
			if ( funcLoadClothesFilePrefix == null )
				return true;

			// The delegate returns true when it handled the load, so it is negated to make Harmony
			// skip the original.
			return !funcLoadClothesFilePrefix(_path, __instance);
		}


		[HarmonyPostfix]
		[HarmonyPatch(typeof(Studio.MPCharCtrl), "OnClickRoot", new Type[] { typeof(int) })]
		public static void OnClickRootPostfix(int _idx)
		{
			if ( actOnClickRootPostfix != null )
				actOnClickRootPostfix( _idx );
		}

	}
}
