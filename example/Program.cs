// Plays CharaStudio: loads the studio and the plug-in, puts on a character wearing args[0], opens the costume tab,
// clicks the panel options args[2..], loads args[1] onto the character, and prints the panel and the coordinate.
using KK_ClothesLoadOption;
using MessagePack;
using Studio;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

StudioScene studio = new GameObject("StudioScene").AddComponent<StudioScene>();
// After the studio: AddComponent runs Awake and Start at once, and the panel goes under the
// studio's menu.
new GameObject("BepInEx_Manager").AddComponent<ClothesLoadOption>();
OCIChar chara = new OCIChar { charInfo = new GameObject("chaF_001").AddComponent<ChaControl>() };
chara.charInfo.nowCoordinate.LoadFile(args[0]);
studio.transform.Find("Canvas Main Menu/02_Manipulate/00_Chara").GetComponent<MPCharCtrl>().OnClickRoot(4);

Transform panel = studio.transform.Find("Canvas Main Menu/ClosesLoadOption Panel");
foreach (string option in args.Skip(2))
{
	// Checks every box, or unchecks them all when pressed with all already checked.
	if (option == "SelectAll")
		panel.Find("Btn SelectAll").GetComponent<Button>().onClick.Invoke();
	else
	{
		Toggle toggle = panel.Find("Toggle " + option).GetComponent<Toggle>();
		// Each naming flips the box, so an option named twice ends as it began.
		toggle.isOn = !toggle.isOn;
	}
}
chara.LoadClothesFile(args[1]);

Console.WriteLine("panel shown: " + panel.gameObject.activeSelf);
foreach (Transform child in panel)
{
	Toggle toggle = child.GetComponent<Toggle>();
	if (toggle != null)
		Console.WriteLine(child.gameObject.name + " " + panel.Find(child.gameObject.name.Replace("Toggle", "TextMeshPro")).GetComponent<TextMeshProUGUI>().text + ": " + (toggle.isOn ? "on" : "off"));
}
Console.WriteLine(MessagePackSerializer.SerializeToJson(chara.charInfo.nowCoordinate));
