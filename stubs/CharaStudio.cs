// Stand-in for CharaStudio's Assembly-CSharp: the studio menu that the plug-in looks up, the character and its
// coordinate. A coordinate file is the JSON form of ChaFileCoordinate; drawing the character is the renderer's part.
using MessagePack;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Studio
{
	public class StudioScene : MonoBehaviour
	{
		private void Awake()
		{
			GameObject canvas = Child(gameObject, "Canvas Main Menu");
			GameObject animeControl = Child(canvas, "03_00_Anime Control");
			animeControl.AddComponent<AnimeControl>();
			animeControl.AddComponent<Image>();
			Child(animeControl, "TextMeshPro Option Item").AddComponent<TextMeshProUGUI>();
			Child(animeControl, "Toggle Option Item").AddComponent<Toggle>().isOn = true;
			GameObject chara = Child(Child(canvas, "02_Manipulate"), "00_Chara");
			chara.AddComponent<MPCharCtrl>();
			Child(Child(chara, "05_Costume"), "Image Thumbnail image");
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform);
			return go;
		}
	}

	public class AnimeControl : MonoBehaviour
	{
	}

	public class MPCharCtrl : MonoBehaviour
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnClickRoot(int _idx)
		{
		}
	}

	public class OCIChar
	{
		public ChaControl charInfo;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadClothesFile(string _path)
		{
			charInfo.nowCoordinate.LoadFile(_path);
			charInfo.AssignCoordinate((ChaFileDefine.CoordinateType)charInfo.fileStatus.coordinateType);
			charInfo.Reload(false, true, true, true);
		}
	}
}

public static class ChaFileDefine
{
	public enum CoordinateType
	{
	}
}

public class ChaFileStatus
{
	public int coordinateType;
}

public class ChaControl : MonoBehaviour
{
	public ChaFileCoordinate nowCoordinate = new ChaFileCoordinate();
	public ChaFileStatus fileStatus = new ChaFileStatus();
	public Dictionary<ChaFileDefine.CoordinateType, ChaFileCoordinate> coordinate = new Dictionary<ChaFileDefine.CoordinateType, ChaFileCoordinate>();

	public void AssignCoordinate(ChaFileDefine.CoordinateType type)
	{
		coordinate[type] = MessagePackSerializer.Deserialize<ChaFileCoordinate>(MessagePackSerializer.Serialize(nowCoordinate));
	}

	/// <summary>
	/// Reload does nothing in this stub, while the game's ChaControl.Reload rebuilds the
	/// character's look from the current coordinate.
	/// </summary>
	public void Reload(bool noChangeClothes, bool noChangeHead, bool noChangeHair, bool noChangeBody)
	{
	}
}

[MessagePackObject(true)]
public class ChaFileCoordinate
{
	public ChaFileClothes clothes = new ChaFileClothes();
	public ChaFileAccessory accessory = new ChaFileAccessory();

	/// <summary>
	/// This stub reads the file as JSON text, unlike the game, whose coordinate files are PNG cards
	/// carrying binary data.
	/// </summary>
	public bool LoadFile(string path)
	{
		if (!File.Exists(path))
			return false;
		ChaFileCoordinate file = MessagePackSerializer.Deserialize<ChaFileCoordinate>(MessagePackSerializer.ConvertFromJson(File.ReadAllText(path)));
		clothes = file.clothes;
		accessory = file.accessory;
		return true;
	}
}

[MessagePackObject(true)]
public class ChaFileClothes
{
	public PartsInfo[] parts = new PartsInfo[9];
	public int[] subPartsId = new int[3];

	[MessagePackObject(true)]
	public class PartsInfo
	{
		public int id;
	}
}

[MessagePackObject(true)]
public class ChaFileAccessory
{
	public PartsInfo[] parts = new PartsInfo[0];

	[MessagePackObject(true)]
	public class PartsInfo
	{
		public int id;
	}
}

public static class Extension
{
	public static T GetOrAddComponent<T>(this GameObject self) where T : Component, new()
	{
		return self.GetComponent<T>() ?? self.AddComponent<T>();
	}

	public static T GetOrAddComponent<T>(this Component self) where T : Component, new()
	{
		return self.gameObject.GetOrAddComponent<T>();
	}
}
