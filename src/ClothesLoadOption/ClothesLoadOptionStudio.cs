/*
 * Adds a toggle panel to the Studio main menu so that loading a clothes file into a character can
 * keep chosen parts of the current outfit. Start finds the StudioScene, builds the panel once,
 * then registers two callbacks in Hooks. The OnClickRoot postfix shows the panel only for menu
 * index 4. When any toggle is off, the LoadClothesFile prefix snapshots the current parts,
 * subPartsId and accessories, loads the file, and restores the unchecked groups. It then reloads
 * the character and reports the load as handled, so the game's own load is skipped.
 */
using HarmonyLib;
using Studio;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace KK_ClothesLoadOption
{
	public class ClothesLoadOptionStudio : MonoBehaviour
	{
		/// <summary>
		/// PANEL_NAMES and PANEL_DISPLAYS are parallel arrays: index i names and labels toggle i.
		/// LoadClothesFile_Prefix maps toggle indices 0 to 6 to fixed clothes slots, so reordering
		/// these breaks that mapping.
		/// </summary>
		private static readonly string[] PANEL_NAMES = new string[] { "Wears", "UnderWears", "Gloves", "Panst", "Socks", "Shoes", "Accessory" };
		private static readonly string[] PANEL_DISPLAYS = new string[] { "服上下", "下着", "手袋", "パンスト", "靴下", "靴", "アクセサリ" };

		private StudioScene studioScene;

		/// <summary>
		/// Filled only by CreatePanel; while null, LoadClothesFile_Prefix returns false and the
		/// normal load runs.
		/// </summary>
		private Toggle[] tgls;
		private TMPro.TextMeshProUGUI[] txts;
		private GameObject goPanel;

		public void Start()
		{
			studioScene = FindObjectOfType<StudioScene>();
			if (studioScene == null)
			{
				// With no studio scene, no hooks are registered, so both patches stay
				// pass-through.
				enabled = false;
				return;
			}
			// CreatePanel returns false once tgls exists, so the callbacks are not assigned again.
			if ( !CreatePanel() )
				return;

			// The hooks are set only after goPanel exists, so OnClickRoot_Postfix never touches a
			// null panel.
			Hooks.funcLoadClothesFilePrefix = LoadClothesFile_Prefix;
			Hooks.actOnClickRootPostfix = OnClickRoot_Postfix;
		}


		private bool CreatePanel()
		{
			if(tgls != null)
				return false;

			// The Anime Control menu is cloned as a template so the new panel reuses its toggle
			// and text styling.
			GameObject goAnimControl = studioScene.transform.Find("Canvas Main Menu/03_00_Anime Control").gameObject;

			goPanel = Object.Instantiate(goAnimControl);
			// The templates are copied out before the clone's children are destroyed, so they
			// survive the cleanup.
			GameObject goTextTemp = Object.Instantiate(goPanel.transform.Find("TextMeshPro Option Item").gameObject);
			GameObject goToggleTemp = Object.Instantiate(goPanel.transform.Find("Toggle Option Item").gameObject);
			foreach (Transform child in goPanel.transform)
				Object.Destroy(child.gameObject);
			Object.Destroy(goPanel.GetComponent<AnimeControl>());
			// DestroyImmediate is needed because an Image is added to the same object below, and a
			// GameObject can hold only one Graphic; a deferred Destroy would still be present at
			// that point.
			Object.DestroyImmediate(goPanel.GetComponent<Image>());



			//帯付きのpng読むと出力したpngが大きくなるので....
			Texture2D t2dTitle = new Texture2D(190, 30);
			// The sizes given here are replaced, since LoadImage resizes the texture to the PNG's
			// own dimensions.
			Texture2D t2dBg = new Texture2D(190, 240);
			System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			using (Stream myStream = myAssembly.GetManifestResourceStream("KK_ClothesLoadOption.Resources.OptionPanelTitle.png"))
			{
				int length = (int)myStream.Length;
				BinaryReader br = new BinaryReader(myStream);
				t2dTitle.LoadImage(br.ReadBytes(length));
			}
			using (Stream myStream = myAssembly.GetManifestResourceStream("KK_ClothesLoadOption.Resources.OptionPanelBackground.png"))
			{
				int length = (int)myStream.Length;
				BinaryReader br = new BinaryReader(myStream);
				t2dBg.LoadImage(br.ReadBytes(length));
			}
			
			t2dTitle.wrapMode = TextureWrapMode.Clamp;
			Sprite sprTitle = Sprite.Create(t2dTitle, new Rect(0, 0, t2dTitle.width, t2dTitle.height), new Vector2(.5f, .5f), 100, 0, SpriteMeshType.FullRect, Vector4.one);
			t2dBg.wrapMode = TextureWrapMode.Clamp;
			Sprite sprBg = Sprite.Create(t2dBg, new Rect(0, 0, t2dBg.width, t2dBg.height), new Vector2(.5f, .5f), 100, 0, SpriteMeshType.FullRect, Vector4.one);

			
			Image cImgTitle = goPanel.AddComponent<Image>();
			cImgTitle.sprite = sprTitle;
			cImgTitle.type = Image.Type.Simple;
			cImgTitle.color = Color.white;
			goPanel.name = "ClosesLoadOption Panel";

			
			GameObject goBg = new GameObject();
			Image cImgBg = goBg.AddComponent<Image>();
			cImgBg.sprite = sprBg;
			cImgBg.type = Image.Type.Sliced;
			cImgBg.color = new Color(1, 1, 1, .75f);
			goBg.name = "Background";
			goBg.transform.SetParent(goPanel.transform);
			RectTransform rtfBg = goBg.GetComponent<RectTransform>();
			rtfBg.anchorMin = rtfBg.anchorMax = Vector2.up;
			rtfBg.pivot = Vector2.up;
			// Height is 7 * 30 + 50 = 260, enough for seven rows plus the select-all button. It is
			// anchored top-left and sits 30 below the title strip.
			rtfBg.sizeDelta = new Vector2(190, PANEL_NAMES.Length * 30 + 50);
			rtfBg.anchoredPosition = new Vector2(0, -30);



			tgls = new Toggle[PANEL_NAMES.Length];
			txts = new TMPro.TextMeshProUGUI[tgls.Length];

			// The template instances serve as row 0; rows 1 to 6 are copies of them.
			tgls[0] = goToggleTemp.GetComponent<Toggle>();
			txts[0] = goTextTemp.GetComponent<TMPro.TextMeshProUGUI>();
			for (int i = 1; i < tgls.Length; ++i)
			{
				tgls[i] = Object.Instantiate(goToggleTemp).GetComponent<Toggle>();
				txts[i] = Object.Instantiate(goTextTemp).GetComponent<TMPro.TextMeshProUGUI>();
			}

			for (int i = 0; i < tgls.Length; ++i)
			{
				tgls[i].gameObject.name = "Toggle " + PANEL_NAMES[i];
				txts[i].gameObject.name = "TextMeshPro " + PANEL_NAMES[i];

				txts[i].text = PANEL_DISPLAYS[i];

				tgls[i].transform.SetParent(goPanel.transform);
				txts[i].transform.SetParent(goPanel.transform);

				RectTransform rtfTgl = tgls[i].gameObject.GetComponent<RectTransform>();
				rtfTgl.anchorMin = rtfTgl.anchorMax = Vector2.up;
				rtfTgl.pivot = Vector2.up;
				rtfTgl.sizeDelta = new Vector2(20, 20);
				// Rows are 30 apart: the toggle sits at y -45 for row 0 and -75 for row 1. Each
				// 30-high label starts 5 higher, which centres it against the 20-high toggle.
				rtfTgl.anchoredPosition = new Vector2(10, -30 * i - 45);


				RectTransform rtfTxt = txts[i].gameObject.GetComponent<RectTransform>();
				rtfTxt.anchorMin = rtfTxt.anchorMax = Vector2.up;
				rtfTxt.pivot = Vector2.up;
				rtfTxt.sizeDelta = new Vector2(140, 30);
				rtfTxt.anchoredPosition = new Vector2(40, -30 * i - 40);
			}

			GameObject goSelectAll = new GameObject();
			goSelectAll.name = "Btn SelectAll";
			Button btn = goSelectAll.AddComponent<Button>();
			// If any toggle is off, the button turns all of them on; if all were already on, it
			// turns all of them off.
			btn.onClick.AddListener( () =>
			{
				bool bHasDiff = false;
				for (int i = 0; i < tgls.Length; ++i)
				{
					if (!tgls[i].isOn)
						bHasDiff = true;
					tgls[i].isOn = true;
				}
				if (!bHasDiff)
				{
					for (int i = 0; i < tgls.Length; ++i)
						tgls[i].isOn = false;
				}
			} );

			Image btnImg = new GameObject().AddComponent<Image>();
			
			btnImg.sprite = sprBg;
			btnImg.type = Image.Type.Simple;
			btnImg.color = Color.white;
			btnImg.gameObject.name = "Background";

			GameObject goSelectAllText = Object.Instantiate(goTextTemp);
			goSelectAllText.name = "Text";
			TMPro.TextMeshProUGUI txtProSelectAllText = goSelectAllText.GetComponent<TMPro.TextMeshProUGUI>();
			txtProSelectAllText.text = "全選択";
			txtProSelectAllText.alignment = TMPro.TextAlignmentOptions.Center;

			
			btnImg.transform.SetParent(goSelectAll.transform);
			goSelectAllText.transform.SetParent(goSelectAll.transform);
			goSelectAll.transform.SetParent(goPanel.transform);

			var rtfSelectAll = goSelectAll.GetOrAddComponent<RectTransform>();
			rtfSelectAll.anchorMin = rtfSelectAll.anchorMax = Vector2.up;
			rtfSelectAll.pivot = Vector2.up;
			rtfSelectAll.sizeDelta = new Vector2(170, 30);
			// y = 7 * -30 - 40 = -250, directly below the last label, which spans -220 to -250.
			rtfSelectAll.anchoredPosition = new Vector2(10, PANEL_NAMES.Length * -30 - 40);


			var rtfSelectAllBtnBg = btnImg.GetOrAddComponent<RectTransform>();
			// Zero sizeDelta with full-stretch anchors makes the background fill the button.
			rtfSelectAllBtnBg.anchorMin = Vector2.zero;
			rtfSelectAllBtnBg.anchorMax = Vector2.one;
			rtfSelectAllBtnBg.pivot = Vector2.up;
			rtfSelectAllBtnBg.sizeDelta = Vector2.zero;
			rtfSelectAllBtnBg.anchoredPosition = Vector2.zero;

			var rtfSelectAllText = goSelectAllText.GetOrAddComponent<RectTransform>();
			rtfSelectAllText.anchorMin = Vector2.zero;
			rtfSelectAllText.anchorMax = Vector2.one;
			rtfSelectAllText.pivot = Vector2.up;
			rtfSelectAllText.sizeDelta = Vector2.zero;
			rtfSelectAllText.anchoredPosition = Vector2.zero;
			
			

			GameObject goClothes = studioScene.transform.Find("Canvas Main Menu/02_Manipulate/00_Chara/05_Costume").gameObject;
			// Passing false keeps the local layout values rather than preserving world position.
			goPanel.transform.SetParent(studioScene.transform.Find("Canvas Main Menu"), false);
			RectTransform rtfThumbnail = goClothes.transform.Find("Image Thumbnail image").gameObject.GetComponent<RectTransform>();
			RectTransform rtfPanel = goPanel.GetComponent<RectTransform>();
			rtfPanel.sizeDelta = new Vector2(190, 30);
			// The panel is parented to Canvas Main Menu, not the costume panel. Its x therefore
			// sums the thumbnail's position and width with the left offsets of the costume panel
			// and its parent, placing it just right of the thumbnail.
			rtfPanel.anchoredPosition = new Vector2(
				rtfThumbnail.anchoredPosition.x
				+ rtfThumbnail.sizeDelta.x
				+ goClothes.GetComponent<RectTransform>().offsetMin.x
				+ goClothes.transform.parent.GetComponent<RectTransform>().offsetMin.x,
				rtfThumbnail.anchoredPosition.y
			);
			// The panel stays hidden until OnClickRoot_Postfix receives index 4.
			goPanel.SetActive(false);

			return true;
		}


		/// <summary>
		/// Returns true when it performed the load itself, which Hooks turns into skipping the
		/// original. It returns false when there is nothing to filter.
		/// </summary>
		private bool LoadClothesFile_Prefix( string _path, OCIChar __instance )
		{
			if (tgls == null)
				return false;

			bool bHasfalse = false;
			foreach (var toggle in tgls)
			{
				if (!toggle.isOn)
				{
					bHasfalse = true;
					break;
				}
			}
			// All toggles on means a full load, so the original method runs unchanged.
			if (!bHasfalse)
				return false;

			ChaFileClothes backup_clothes = __instance.charInfo.nowCoordinate.clothes;
			// Restoration uses fixed slots 0 to 8; any other part count falls back to the normal
			// load.
			if (backup_clothes.parts.Length != 9)
				return false;

			// Each part is serialized to bytes, so the snapshot does not depend on what LoadFile
			// does to the existing part objects.
			byte[][] backup_part = new byte[9][];
			for (int i = 0; i < 9; ++i)
				backup_part[i] = MessagePack.MessagePackSerializer.Serialize(backup_clothes.parts[i]);

			int[] backup_subPartsId = new int[3];
			for (int i = 0; i < 3; ++i)
				backup_subPartsId[i] = backup_clothes.subPartsId[i];

			byte[] backup_accessory = MessagePack.MessagePackSerializer.Serialize(__instance.charInfo.nowCoordinate.accessory);
			
			// Loads the whole file into the current coordinate; the unchecked groups are then
			// overwritten from the snapshot.
			__instance.charInfo.nowCoordinate.LoadFile( _path );

			// Toggle 0 covers slots 0 and 1 plus all three subPartsId entries. With only it off,
			// those come back from the snapshot and every other slot comes from the file.
			if ( !tgls[0].isOn )
			{
				__instance.charInfo.nowCoordinate.clothes.parts[0] = MessagePack.MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo>(backup_part[0]);
				__instance.charInfo.nowCoordinate.clothes.parts[1] = MessagePack.MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo>(backup_part[1]);
				for ( int i = 0; i < 3; ++i )
					__instance.charInfo.nowCoordinate.clothes.subPartsId[i] = backup_subPartsId[i];
			}

			if ( !tgls[1].isOn )
			{
				__instance.charInfo.nowCoordinate.clothes.parts[2] = MessagePack.MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo>(backup_part[2]);
				__instance.charInfo.nowCoordinate.clothes.parts[3] = MessagePack.MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo>(backup_part[3]);
			}
			if ( !tgls[2].isOn )
			{
				__instance.charInfo.nowCoordinate.clothes.parts[4] = MessagePack.MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo>(backup_part[4]);
			}
			if ( !tgls[3].isOn )
			{
				__instance.charInfo.nowCoordinate.clothes.parts[5] = MessagePack.MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo>(backup_part[5]);
			}
			if ( !tgls[4].isOn )
			{
				__instance.charInfo.nowCoordinate.clothes.parts[6] = MessagePack.MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo>(backup_part[6]);
			}
			if ( !tgls[5].isOn )
			{
				__instance.charInfo.nowCoordinate.clothes.parts[7] = MessagePack.MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo>(backup_part[7]);
				__instance.charInfo.nowCoordinate.clothes.parts[8] = MessagePack.MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo>(backup_part[8]);
			}
			if ( !tgls[6].isOn )
			{
				__instance.charInfo.nowCoordinate.accessory = MessagePack.MessagePackSerializer.Deserialize<ChaFileAccessory>(backup_accessory);
			}

			// Reassigns the coordinate of the current type before reloading, so the merged data is
			// what gets displayed.
			__instance.charInfo.AssignCoordinate((ChaFileDefine.CoordinateType)__instance.charInfo.fileStatus.coordinateType);
			__instance.charInfo.Reload(false, true, true, true);

			return true;
		}

		public void OnClickRoot_Postfix( int _idx )
		{
			// Shows the panel for index 4 and hides it for every other index.
			goPanel.SetActive( _idx == 4 );
		}
	}
}
