// Stand-in for BepInEx: the plug-in's base class and attribute; the loader's part is the host's AddComponent.
using System;
using UnityEngine;

namespace BepInEx
{
	public abstract class BaseUnityPlugin : MonoBehaviour
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute
	{
		/// <summary>
		/// The arguments are dropped here; BepInEx keeps them as the attribute's GUID, Name and
		/// Version.
		/// </summary>
		public BepInPlugin(string GUID, string Name, string Version)
		{
		}
	}
}
